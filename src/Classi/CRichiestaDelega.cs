using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace SolteDex.Classi
{
    public class CRichiestaDelega
    {
    }

    /// <summary>
    /// Parameters chosen for one launch. Several members share names and defaults with
    /// CUltimiParametriLancio, which keeps the last values per operation. Anno 0 means no year
    /// chosen yet. dallaData defaults to one month before creation, time of day included, while
    /// CConfigurazione.dallaData starts at midnight.
    /// </summary>
    public class CRispostaParametriLancio
    {
        public List<CRichiestaDelega> listaRichiesteDelega = new List<CRichiestaDelega>();
        /// <summary>
        /// Tipo File inviato alla Agenzia delle Entrate è uno dei seguenti: file CU,file 770 Ordinario, Modello a 56
        /// </summary>
        public TipoFileFiscaleEnum tipoFileFiscale { get; set; } = TipoFileFiscaleEnum.nonDefinito; // file CU,file 770 Ordinario, Modello a 56, 
        /// <summary>
        /// Stays nonDefinito until set, and its description is then "Non definito".
        /// </summary>
        public TipoFatturazioneEnum tipoFatturazione { get; set; } = TipoFatturazioneEnum.nonDefinito; // file intestati al condiminio o allo studio

        /// <summary>
        /// Cartella destinazione per i file di output scaricati
        /// </summary>
        public string Cartella { get; set; } = "";
        /// <summary>
        /// Flag di creazione cartelle per soggetto
        /// </summary>
        public bool CreaCartellaPerSoggetto { get; set; } = true;
        /// <summary>
        /// Indica se visualizzare soltanto i soggetti aderenti al servizio corrente
        /// </summary>
        public bool AdesioneAutomatica { get; set; } = true;
        public bool EscludiSDIDalrinix { get; set; } = false;
        /// <summary>
        /// per i servizi in cui è prevista la verifica del DURC ne indica la sua esecuzione
        /// </summary>
        public bool VerificaDurc { get; set; } = false;

        public bool SuddividiPerSDI { get; set; } = false;

        public bool SalvaPDF { get; set; } = false;

        /// <summary>
        /// Indica se effettuare le verifiche sulle fatture emesse
        /// </summary>
        public bool FattureEmesse { get; set; } = false;

        /// <summary>
        /// Percorso file di importazione telematico del 770
        /// </summary>
        public string FileTelematico { get; set; } = "";
        /// <summary>
        /// Dati da passare se si ha da generare un ticket
        /// </summary>
        public string OggettoTicket { get; set; } = "";
        public string MessaggioTicket { get; set; } = "";
        /// <summary>
        /// Starts empty, so attachments can be added without a null check.
        /// </summary>
        public List<string> AllegatiTicket { get; set; } = new List<string>();

        #region Pubbliche

        public string PercorsoFileCLPCImportObridex { get; set; } = "";

        /// <summary>
        /// Anno selezionato dall'utente (dall'elenco una lista di anni a partire dall'anno corrente)
        /// </summary>
        public int Anno { get; set; } = 0;
        /// <summary>
        /// Flag download file, in fase di impostazione parametri da parte dell'utente dichiara che
        /// se va scaricato il file o se interessa soltanto in debug confrontare su due profili diversi gli stessi dati
        /// </summary>
        public bool DownloadFile { get; set; } = false;
        /// <summary>
        /// Data da interrogazione F24, impostata inizialmente a ieri, ma il programma in automatico compilerà qui
        /// l'ultima data utile nell'invio email F24
        /// </summary>
        public DateTime dallaData { get; set; } = DateTime.Now.AddMonths(-1);
        /// <summary>
        /// La data massima viene letta in fase di inizializzazione del programma dal file di stato dove nell'ultima invio F24 viene memorizzato questo dato
        /// </summary>
        public DateTime allaData { get; set; } = DateTime.Now;

        /// <summary>
        /// Defaults to Versamenti, while CUltimiParametriLancio.tipoFileF24 has no initializer.
        /// </summary>
        public TipoFileF24Enum tipoFileF24 { get; set; } = TipoFileF24Enum.Versamenti;
        #endregion Pubbliche
    }

    /// <summary>
    /// Tipo del file: file CU,file 770 Ordinario, Modello a 56
    /// </summary>
    public static class TipoFileFiscaleEnum_EnumExtensions
    {
        /// <summary>
        /// Values outside the listed cases, such as an integer cast to the enum, also give "Non
        /// definito". fileModelloA56 is shown as "Modello AA5/6".
        /// </summary>
        public static String DescrizioneTipoFileFiscale(this TipoFileFiscaleEnum pValoreEnum)
        {
            string resp = "";
            switch (pValoreEnum)
            {
                case TipoFileFiscaleEnum.nonDefinito: resp = "Non definito";break;
                case TipoFileFiscaleEnum.fileCU: resp = "File CU";break;
                case TipoFileFiscaleEnum.file770: resp = "File 770"; break;
                case TipoFileFiscaleEnum.fileLavoriStraordinari: resp = "File lavori straordinari"; break;
                case TipoFileFiscaleEnum.fileModelloA56: resp = "Modello AA5/6"; break;
                default: resp = "Non definito"; break;
            }
            return resp;
        }
    }
    /// <summary>
    /// Attributi disponibili su ogni richiesta delega per definire ulteriori elaborazioni dopo 
    /// </summary>
    public static class TipoFatturazioneEnum_EnumExtensions
    {
        /// <summary>
        /// Any value other than the two billing targets maps to "Non definito".
        /// </summary>
        public static String DescrizioneTipoFatturazione(this TipoFatturazioneEnum pValoreEnum)
        {
            string resp = "";
            switch (pValoreEnum)
            {
                case TipoFatturazioneEnum.nonDefinito: resp = "Non definito"; break;
                case TipoFatturazioneEnum.fatturaAlloStudio: resp = "Fattura allo studio"; break;
                case TipoFatturazioneEnum.fatturaAlCondominio: resp = "Fattura al condominio"; break;
                default: resp = "Non definito"; break;
            }
            return resp;
        }
    }

    /// <summary>
    /// Address parts, all null by default.
    /// </summary>
    public class CDatiIndirizzo
    {
        public string comune { get; set; }
        public string codice_catastale_comune { get; set; }
        public string provincia { get; set; }
        public string sigla_provincia { get; set; }
        public string indirizzo { get; set; }
        public string civico { get; set; }
        public string piano { get; set; }

        /// <summary>
        /// Parts are joined with single spaces and missing ones are not skipped. A null piano
        /// leaves two spaces before the comune, and a null sigla_provincia ends the text with "()".
        /// </summary>
        public string GetIndirizzoCompleto()
        {
            string resp = indirizzo + " " + civico + " " + piano + " " + comune + " (" + sigla_provincia + ")";
            return resp;
        }
    }
}

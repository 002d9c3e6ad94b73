using System;
using System.Collections.Generic;

namespace SolteDex.Classi
{
    /// <summary>
    /// Stored per operation in CConfigurazione.dictUltimiParametriLancio and saved with the
    /// configuration JSON. dataDa and dataA have no initializer, so an entry without them reads as
    /// DateTime.MinValue. Cartella is null unless set, while CRispostaParametriLancio starts it as
    /// "".
    /// </summary>
    public class CUltimiParametriLancio
    {
        /// <summary>
        /// Data dell'ultima esecuzione F24 da
        /// </summary>
        public DateTime dataDa { get; set; }

        /// <summary>
        /// Data dell'ultima esecuzione F24 a
        /// </summary>
        public DateTime dataA { get; set; }

        /// <summary>
        /// Anno dell'ultima esecuzione CLPC/LIPE
        /// </summary>
        public int Anno { get; set; }
        public TipoFileF24Enum tipoFileF24 { get; set; }
        /// <summary>
        /// Download File, opzione letta dall'ultima esecuzione di Versamenti F24, CLPC/LIPE, o Dati fiscali 
        /// </summary>
        public bool DownloadFile { get; set; }
        /// <summary>
        /// Cartella destinazione per i file di output scaricati
        /// </summary>
        public string Cartella { get; set; }
        /// <summary>
        /// Elenco nomi profili selezionati per le ultime esecuzioni
        /// </summary>
        public List<string> listaNomiProfili { get; set; } = new List<string>();

        public List<string> listaCfSoggetti { get; set; } = new List<string>();
        /// <summary>
        /// Flag di creazione cartelle per soggetto
        /// </summary>
        public bool CreaCartellaPerSoggetto { get; set; } = true;
        /// <summary>
        /// Indica se visualizzare soltanto i soggetti aderenti al servizio corrente
        /// </summary>
        public bool AdesioneAutomatica { get; set; } = true;
        /// <summary>
        /// per il Modello AA5/6 indica se va effettuata la verifica DURC (Durata circa 2 minuti)
        /// </summary>
        public bool VerificaDurc { get; set; } = false;


        public bool EscludiSDIDalrinix { get; set; } = false;

        public bool SuddividiPerSDI { get; set; } = false;

        public bool SalvaPDF { get; set; } = false;

        /// <summary>
        /// Parameterless constructor used when Json.NET reads the stored entries.
        /// </summary>
        public CUltimiParametriLancio() { }
    }
}

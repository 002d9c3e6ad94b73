using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.Caching;
using System.Web;
using System.Windows.Forms;

// Questa classe contiene costanti cui fare riferimento nelle varie 
// parti dell'applicativo

namespace SolteDex.Classi
{
    public static class CIstanza
    {
        #region Costanti per i servizi installati a livello di applicazione
        public const string CODICE_SERVIZIO_CARONTE = "CAR";
        public const string CODICE_VARIANTE_AMMCOND = "CARAMM";
        public const string CODICE_VARIANTE_COMMERCIALISTI = "CARCOM";
        public const string CODICE_VARIANTE_FORNITORI = "CARFOR";
        public const string CODICE_VARIANTE_DEMO = "DEMOCAR";
        public const string CodiceVarianteAmmCond = CODICE_VARIANTE_AMMCOND;
        public const string CodiceVarianteCommercialisti = CODICE_VARIANTE_COMMERCIALISTI;
        public const string CodiceVarianteFornitori = CODICE_VARIANTE_FORNITORI;
        /// <summary>
        /// Compared by exact string match in IsCafDalrinix, so leading zeros count: "640" does not
        /// match.
        /// </summary>
        public const string CODICE_LICENZA_CAF_DALRINIX = "000640";

        /// <summary>
        /// Viene parvalorata con la configurazione utente del programma
        /// in fase di inizializzazione del form principale
        /// </summary>
        public static CConfigurazione settings;
        #endregion

        #region Attributi per l'utilizzo del sistema di caching in memoria dei dati temporanei
        public static MemoryCache CacheDati { get; set; } = new MemoryCache("CacheDati");
        #endregion

        #region Attributi per l'esecuzione in modalità debug e per la visualizzazione di messaggi informativi utenti
        /// <summary>
        /// Indica se il programma è in esecuzione in modalità Debug
        /// </summary>
        public static bool IsDebugging { get; set; } = false;

        /// <summary>
        /// Indica se il programma è in esecuzione sulla macchina del tecnico
        /// </summary>
        public static bool attivaGestioneLicenze = true;

        /// <summary>
        /// Indica se il programma è in esecuzione in modalità Debug
        /// </summary>
        public static bool modalitaDebug = false;

        /// <summary>
        /// True only when both debug flags are false.
        /// </summary>
        public static bool EsecuzioneInRelease()
        {
            return !(IsDebugging || modalitaDebug);
        }
        /// <summary>
        /// Milliseconds since the Unix epoch in UTC, as text. One second after the epoch gives
        /// "1000".
        /// </summary>
        public static string GetUnixTime()
        {
            return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds).ToString();
        }
        /// <summary>
        /// A null profile throws NullReferenceException.
        /// </summary>
        public static bool IsCafDalrinix(CConfigurazioneProfilo pProfilo)
        {
            return pProfilo.codice_licenza == CODICE_LICENZA_CAF_DALRINIX;
        }
        /// <summary>
        /// Se è in fase di debug ecco come eventualmente impostare un url per reindirizzare il traffico
        /// al server di debug in locale lanciato con node ./server.js
        /// </summary>
        public static string urlWebServiceDebug = "";

        public static void LogIfDebugging(string pMessaggio)
        {
            if (IsDebugging)
            {
            }
        }
        #endregion

        #region Attributi e metodi gestire i comuni d'Italia
        public static List<CComune_Italia> comuniItalia = new List<CComune_Italia>();

        /// <summary>
        /// Reads Dati/comuni.json next to the executable and throws if the file is missing. The
        /// list is replaced, not appended to, so repeated calls keep a single empty comune. Names
        /// are uppercased once here. The empty comune added last is what lookups with codice
        /// catastale "" find.
        /// </summary>
        public static void CaricaComuni()
        {
            var subPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dati");
            subPath = Path.Combine(subPath, "comuni.json");
            comuniItalia = JsonConvert.DeserializeObject<List<CComune_Italia>>(File.ReadAllText(subPath));
            comuniItalia.ForEach(c => c.nome = c.nome.ToUpper());
            comuniItalia.Add(creaComuneVuoto());
        }

        #endregion

        #region Servizi caricati dai dati crm
        public static List<CServizio> serviziCrm = new List<CServizio>();

        /// <summary>
        /// Returns null if no service has that code, and the first match if several do.
        /// </summary>
        public static CServizio getServizio(string pCodiceServizio)
        {
            return serviziCrm.Where(x => x.codice == pCodiceServizio).FirstOrDefault();
        }
        #endregion

        #region Metodi di utilità per comuni italiani
        /// <summary>
        /// Crea un comune vuoto
        /// </summary>
        public static CComune_Italia creaComuneVuoto()
        {
            CComune_Italia resp = new CComune_Italia();
            resp.nome = "";
            resp.codice = "";
            resp.sigla = "";
            resp.codiceCatastale = "";
            resp.popolazione = 0;
            resp.cap = new List<string>();
            // zona, regione and provincia share this one instance, so changing one changes all
            // three.
            CCodiceNome codiceNomeVuoto = new CCodiceNome() { codice = "", nome = "" };
            resp.zona = codiceNomeVuoto;
            resp.regione = codiceNomeVuoto;
            resp.provincia = codiceNomeVuoto;
            return resp;
        }

        /// <summary>
        /// The first element is the empty comune, or null if CaricaComuni has not run. Up to
        /// pDimensionePaginazione case-insensitive matches follow. With pTesto empty every name
        /// matches, so the empty comune appears twice. A null pTesto throws.
        /// </summary>
        public static List<CComune_Italia> GetComuniItaliaFiltered(string pTesto, bool pCominciaPer = true, int pDimensionePaginazione = 200)
        {
            List<CComune_Italia> resp = new List<CComune_Italia>();
            resp.Add(comuniItalia.Where(x => x.codiceCatastale == "").FirstOrDefault());
            resp.AddRange(comuniItalia.Where(c => (pCominciaPer && c.nome.ToUpper().StartsWith(pTesto.ToUpper())) || (!pCominciaPer && c.nome.ToUpper().Contains(pTesto.ToUpper()))).Take(pDimensionePaginazione).ToList());
            return resp;
        }
        /// <summary>
        /// Utilizzato per impostare i dati nella combobox
        /// </summary>
        /// <param name="pCombo"></param>
        /// <param name="pComune"></param>
        public static void ComuniItaliaImpostaSelectedItem(ComboBox pCombo, CComune_Italia pComune)
        {
            // Binds a one-item list, so the combo only offers the given comune. With null it
            // offers the empty comune. BeginUpdate and EndUpdate stop redrawing while the binding
            // changes.
            pCombo.BeginUpdate();
            string nomeComune = "";
            if (pComune != null)
            {
                nomeComune = pComune.nome;
                List<CComune_Italia> listaComune = new List<CComune_Italia>();
                listaComune.Add(pComune);
                pCombo.DataSource = new BindingSource(listaComune, null);
            }
            else
            {
                pCombo.DataSource = new BindingSource(comuniItalia.Where(x=> x.codiceCatastale == "").ToList(), null);
            }
            pCombo.DisplayMember = "nome";
            pCombo.ValueMember = "codiceCatastale";
            pCombo.EndUpdate();
        }

        /// <summary>
        /// Returns null when no comune matches. "" returns the empty comune.
        /// </summary>
        public static CComune_Italia getComuneDaCodiceCatastale(string pCodiceCatastale)
        {
            return comuniItalia.Where(c => c.codiceCatastale == pCodiceCatastale).FirstOrDefault();
        }

        /// <summary>
        /// Case-insensitive match. Null or unknown names return "", the same code as the empty
        /// comune.
        /// </summary>
        public static string OttieniCodiceCatastaleDaNome(string pNomeComune)
        {
            string resp = "";
            if (pNomeComune != null)
            {
                CComune_Italia comune = comuniItalia.Where(x => x.nome.ToUpper() == pNomeComune.ToUpper()).FirstOrDefault();
                if (comune != null) resp = comune.codiceCatastale;
            }
            return resp;
        }
        #endregion


        #region Colori
        // colore in cui vengono visualizzati i servizi di un soggetto non licenziato
        public static Color coloreNonLicenziati = ColorTranslator.FromHtml("#9aaeb5");
        // colore in cui viene visualizzato il form principale nella applicazione (per omogeneizzare tutti quelli esterni)
        public static Color colorePrincipaleInterfacciaUI = ColorTranslator.FromHtml("#ffffff");
        #endregion

        #region Parametri di stato dell'applicazione

        public static bool eseguitoDaObridex = true;
        /// <summary>
        /// Defaults to false. CConfigurazione has its own field with this name that defaults to
        /// true.
        /// </summary>
        public static bool usaAttesaDOMInveceDiCompleted = false;

        public static bool applicazioneInChiusura = false;

        public static string nomeProdotto = "Caronte";
        #endregion Parametri di stato dell'applicazione

    }
}

using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolteDex.Classi
{

    //-----------------------------------------------------------------
    public class CRispostaInfoLicenza
    {
        // è tornato un esito chiaro?
        public bool esito { get; set; } = false;
        // che tipo di esito ha avuto la verifica della licenza
        public CEsitoVerificaLicenzaEnum esitoVerificaLicenza { get; set; } = CEsitoVerificaLicenzaEnum.nonPresente;
        // la ragione sociale torna per migliorare la ricerca licenza su files obridex
        public string ragioneSociale { get; set; }
        public string situazioneContabile { get; set; } 
        // lista dei servizi presenti ed eventualmente attivi
        public List<CDatiServizio> lstServizi {  get; set; } = new List<CDatiServizio>();
        // se tutto ok, allora sono carichi i dati, altriementi è fallita la chiamata di webservice
        public bool datiLicenzaCaricati { get; set; } = false;
    }

    //-----------------------------------------------------------------
    public class CDatiServizio
    {
        // esito delle informazioni per il servizio di OBRIDEX
        public bool esito { get; set; } = false;
        // codice del servizio
        public string codiceServizio { get; set; }
        //data di attivazione
        public DateTime dataAttivazione { get; set; }
        //anno validità
        public int annoValidita { get; set; }
        // data di scadenza
        public DateTime dataScadenza { get; set; }
        //se stà attiva
        public bool attivo { get; set; }
        // se è sospeso
        public bool sospeso { get; set; }
        //versione minima
        public string versioneMinima { get; set; }
        //giorni di tolleranza dopo scadenza
        public int giorniTolleranza { get; set; }
        // riferimento a chi ha venduto la licenza
        public CRivenditoreEnum rivenditore { get; set; } = CRivenditoreEnum.NonDefinito;
        // lista dei condomini del servizio OBRIDEX SL
        public List<CDatiCondominio> lstCondomini { get; set; } = new List<CDatiCondominio>();

        //numero del contratto
        public string contratto { get; set; }
        //numero dell'acconto
        public string acconto { get; set; }
        //numero del saldo
        public string saldo { get; set; }

        //---------------------------------------------------------------
        public StatoScadenzaServizioEnum getStato()
        {
            // se non attivo
            if (!attivo)
                return StatoScadenzaServizioEnum.nonAttivo;
            // Order matters. An inactive service reports nonAttivo even if it is also suspended,
            // and suspension outranks any expiry state.
            if (this.sospeso)
                return StatoScadenzaServizioEnum.sospeso;
            // The tolerance window runs from just after dataScadenza up to dataScadenza plus
            // giorniTolleranza days, inclusive. With 5 it lasts five days, then becomes scaduto.
            // With 0 or a negative value the window is empty and expiry goes straight to scaduto.
            if (DateTime.Now > dataScadenza && DateTime.Now <= dataScadenza.AddDays(giorniTolleranza)) // siamo nel periodo di tolleranza
                return StatoScadenzaServizioEnum.scadutoInTolleranza;
            if (DateTime.Now > dataScadenza) // siamo scaduti anche i giorni di tolleranza
                return StatoScadenzaServizioEnum.scaduto;
            // An expiry instant equal to the current time still counts as tuttoOK.
            return StatoScadenzaServizioEnum.tuttoOK;
        }

        //---------------------------------------------------------------
        public string MessaggioStato()
        {
            return GetMessaggioDaStato(getStato());
        }

        //---------------------------------------------------------------
        public static string GetMessaggioDaStato(StatoScadenzaServizioEnum pEnumStato)
        {
            // Values not listed below get the generic "not processed" text.
            switch (pEnumStato)
            {
                case StatoScadenzaServizioEnum.tuttoOK:
                    return "Servizio attivo";
                case StatoScadenzaServizioEnum.nonAttivo:
                    return "Servizio non attivo";
                case StatoScadenzaServizioEnum.sospeso:
                    return "Servizio sospeso";
                case StatoScadenzaServizioEnum.scaduto:
                    return "Servizio scaduto";
                case StatoScadenzaServizioEnum.scadutoInTolleranza:
                    return "Servizio scaduto, ma entro i giorni di tolleranza";
                case StatoScadenzaServizioEnum.inScadenza:
                    return "Servizio scadrà a breve";
                default: return "stato non elaborato";
            }
        }

        //---------------------------------------------------------------
        public bool VerificaSeAttivo()
        {
            // A service within its tolerance days counts as usable. Suspended, inactive and fully
            // expired services do not.
            if (getStato() == StatoScadenzaServizioEnum.tuttoOK || getStato() == StatoScadenzaServizioEnum.scadutoInTolleranza || getStato() == StatoScadenzaServizioEnum.inScadenza)
            {
                return true;
            }
            return false;
        }

    }

    //-----------------------------------------------------------------
    public class CDatiCondominio
    {
        // esito delle informazioni per i condomini del servizio OBRIDEX SL
        public bool esito { get; set; } = false;
        //codice fiscale del condominio
        public string codiceFiscale { get; set; }
        //nome del condominio
        public string nomeCondominio { get; set; }
        // codice del servizio OBRIDEX SL
        public string codiceServizio { get; set; }
        //data di attivazione
        public DateTime dataAttivazione { get; set; }
        //anno validità
        public int annoValidita { get; set; }
        // data di scadenza
        public DateTime dataScadenza { get; set; }
        //se stà attiva
        public bool attivo { get; set; }
        //se è fatturato
        public string fatturaCondominio { get; set; }
        //codice fiscale legale rappresentante
        public string codiceFiscaleLegaleRappresentante { get; set; }

        public bool VerificaSeAttivo()
        {
            // Unlike CDatiServizio there are no tolerance days here. The condominium is active up
            // to and including its exact expiry instant.
            if (attivo && DateTime.Now <= dataScadenza)
            {
                return true;
            }
            return false;
        }

    }

    //-------------------------------------------------------
    [XmlType(TypeName = "root")]
    public class AttivazioneLicenzeXML
    {
        // dati della licenza
        public LicenzaXML licenza { get; set; }
        /// <summary>
        /// XmlArray keeps the property name for the wrapper element. Each item is written under the
        /// element name the serializer derives for CSoggettoFiscale.
        /// </summary>
        [XmlArray]
        [XmlArrayItem(typeof(CSoggettoFiscale))]
        public List<CSoggettoFiscale> condomini { get; set; } = new List<CSoggettoFiscale>();
    }

    //-------------------------------------------------------
    public class LicenzaXML
    {
        public string codice { get; set; }
        public string password { get; set; }
        public string ragionesociale { get; set; }
    }

    //-------------------------------------------------------
    public class CDatiPostazioni
    {
        //esito scrittura in memoria delle postazioni collegate
        public bool esito { get; set; } = false;
        // numero di postazioni già attive
        public int numeroPostazioni { get; set; }
        //descrizione di come è arrivato il risultato
        public string descrizione { get; set; }
        // lista postazioni già presenti
        public List<CDatiPostazione> lstPostazioni { get; set; } = new List<CDatiPostazione>();
    }

    //-------------------------------------------------------
    public class CDatiPostazione
    {
        //nome della macchina
        public string nomeMacchina { get; set; }
        //codice della macchina
        public string codiceMacchina { get; set; }
        //data attivazione
        public DateTime dataAttivazione { get; set; }
        // data dell'ultimo accesso
        public DateTime dataUltimoAccesso { get; set; }
        // versione sistema operativo
        public string sistemaOperativo { get; set; }
        // versione programma
        public string versioneProgramma { get; set; }
        // versione DB
        public string versioneDB { get; set; }
        // se è attiva o disattivata
        public bool attiva { get; set;}
        // messaggio di debug in caso di errori
        public string debug { get; set; }
    }

    //-------------------------------------------------------
    public class CRichiestaWebService
    {
        // tipi di servizi richiamabili
        public const string C_SERVIZIO_VERIFICASERVIZIO = "/script/verifica_servizio.php";
        // servizio di registrazione delle licenze
        public const string C_SERVIZIO_REGISTRAEVENTO = "/script/registra_evento.php";
        // servizio di ricezione della lista dei condomini
        public const string C_SERVIZIO_LISTA_CONDOMINI = "/api/lista_condomini.php";
        // servizio di ricezione delle informazioni di un certo soggetto del file block note excel
        public const string C_SERVIZIO_INVIO_SOGGETTI = "/api/filexml_condomini.php";
        // servizio di ricezione del DURC
        public const string C_RICHIESTA_INFO_DURC = "/durc";
        // servizio di ricezione richiesta anagrafica CRM under new paradigm
        public const string C_SERVIZIO_CHIEDI_ANAGRAFICA_CRM = "/api/dati_anagrafica.php";
        // servizio di ricezione pacchetto di files telematici fiscali (sliders prospetti corrispettivi e liquidazione iva)
        public const string C_SERVIZIO_INVIO_FILETELEMATICI = "/api/fiscali.php";
        // servizio per la creazione di un ticket dal programma OBRIDEX
        public const string C_SERVIZIO_CREA_TICKET = "/api/crea_ticket.php";
        // servizio per la richiesta di ottenimento dei listini
        public const string C_SERVIZIO_GET_LISTINI = "/api/listini.php";
        // servizio per la richiesta di ottenimento dei servizi CRM
        public const string C_SERVIZIO_GET_SERVIZI = "/api/servizi.php";
        // servizio per la creazione di un ordine da OBRIDEX
        public const string C_SERVIZIO_CREA_ORDINE = "/api/crea_ordine.php";
        // servizio per la creazione di un cliente demo
        public const string C_SERVIZIO_INSERIMENTO_CLIENTE_DEMO = "/api/inserimento_cliente_demo.php";



        // indirizzo base del CRM
        string _urlBase = "https://servizi.crm.example";

        // lista di parametri passati alla API
        private List<CParametroRichiestaWebService> parametri { get; set; } = new List<CParametroRichiestaWebService>();

        //---------------------------------------------------------------
        public CRichiestaWebService(string pNomeWebService)
        {
            nomeWebService = pNomeWebService;
            // The base address always comes from GetPathCrm, so the field initializer value never
            // survives construction. Use ImpostaUrlBasePersonalizzato or urlBase afterwards to
            // override it.
            _urlBase = GetPathCrm();
        }

        //---------------------------------------------------------------
        public static string GetPathCrm()
        {
            // Priority is modalitaDebug first (with an optional console-set address), then
            // IsDebugging, then the production address.
            string url = "";
            if (CIstanza.modalitaDebug) // se sono in modalità debug (attivata dal comando console DEBUG:SI oppure ALERT:SI oppure ALERTBUT:SI
            {
                // controlla se è stato impostato un URL attraverso la console di GECOSERVIZI
                if (!string.IsNullOrEmpty(CIstanza.urlWebServiceDebug))
                    url = CIstanza.urlWebServiceDebug;
                else
                    url = "http://sviluppo.crm.example/servizi";
            }
            else
            {
                if (CIstanza.IsDebugging) // se sono in modalità debugging
                {
                    url = "http://sviluppo.crm.example/servizi";
                    // One specific machine uses the production address even while debugging.
                    if (Environment.MachineName == "DEV-PC-01")
                        url = "https://servizi.crm.example";
                }
                else
                {
                    url = "https://servizi.crm.example";
                }
            }
            return url;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// indirizzo del dominio web dove sta appoggiato il CRM
        /// </summary>
        public string urlBase
        {
            get { return _urlBase; }
            set { _urlBase = value; }
        }

        public void ImpostaUrlBasePersonalizzato(string pUrlBase)
        {
            _urlBase = pUrlBase;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// nome del programma che il servizio deve controllare
        /// </summary>
        public string nomeWebService { get; set; }

        //---------------------------------------------------------------
        /// <summary>
        /// ottiene l'url completo con le querystring
        /// </summary>
        public string urlCompleto
        {
            get
            {
                // The "?" is always appended, even with no parameters. nomeWebService starts with
                // "/", so urlBase must not end with one, or the path gets "//".
                return urlBase + nomeWebService + "?" + getQueryString();
            }
        }

        //---------------------------------------------------------------
        /// <summary>
        /// converti in base64 il file passato
        /// </summary>
        public string ConvertiFileBase64(string pFileCompletoDiPath)
        {
            // The whole file is held in memory. Base64 output is 4 characters per 3 bytes, so a
            // 300 KB file becomes about 400 KB of text.
            byte[] bytes = System.IO.File.ReadAllBytes(pFileCompletoDiPath);
            return Convert.ToBase64String(bytes);
        }

        //---------------------------------------------------------------
        /// <summary>
        /// ottiene la querystring inpaccheta per il servizio
        /// </summary>
        private string getQueryString()
        {
            System.Collections.Specialized.NameValueCollection nvc = System.Web.HttpUtility.ParseQueryString(string.Empty);
            foreach (CParametroRichiestaWebService par in parametri)
            {
                // The collection URL-encodes values when converted to text. List parameters
                // (fileArray) are not strings, so their value becomes null here.
                nvc.Add(par.chiave, par.valore as string);
            }
            return nvc.ToString();
        }

        //---------------------------------------------------------------
        /// <summary>
        /// ottiene la querystring inpaccheta per il servizio POST
        /// </summary>
        private string getPostString()
        {
            System.Collections.Specialized.NameValueCollection nvc = System.Web.HttpUtility.ParseQueryString(string.Empty);
            foreach (CParametroRichiestaWebService par in parametri)
            {
                nvc.Add(par.chiave, par.valore as string);
            }
            return nvc.ToString();
        }

        //---------------------------------------------------------------
        /// <summary>
        /// aggiunge un parametro alla richiesta
        /// </summary>
        public CRichiestaWebService AggiungiParametro(string pChiave, string pValore, TipoParametroEnum pTipo = TipoParametroEnum.normale)
        {
            try
            {
                CParametroRichiestaWebService p = new CParametroRichiestaWebService(pChiave, pValore, pTipo);
                parametri.Add(p);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Errore imprevisto in AggiungiParametro: {0}", ex.Message));
            }

            // Returns the same instance so calls can be chained.
            return this;
        }

        //---------------------------------------------------------------
        public CRichiestaWebService AggiungiParametroListaFiles(string pChiave, List<string> pValore)
        {
            try
            {
                CParametroRichiestaWebService p = new CParametroRichiestaWebService(pChiave, pValore, TipoParametroEnum.fileArray);
                parametri.Add(p);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Errore imprevisto in AggiungiParametro: {0}", ex.Message));
            }

            return this;
        }

        public void MostraParametri()
        {
            string msg = "";
            foreach(CParametroRichiestaWebService np in parametri)
            {
                msg += np.chiave + ":" + np.valore?.ToString() + Environment.NewLine;
            }
        }

        //---------------------------------------------------------------
        /// <summary>
        /// esegue la chiamata all'API e restituisca la lista delle informazioni ricevute
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetAsync()
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(urlCompleto);
            request.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
            try
            {
                // A non-success HTTP status raises WebException, which lands in the catch below.
                using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)await request.GetResponseAsync())
                {
                    using (System.IO.Stream stream = response.GetResponseStream())
                    {
                        using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
                        {
                            return await reader.ReadToEndAsync();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure shows a message box and returns an empty string, so callers cannot
                // tell a failed call from an empty body.
                MessageBox.Show(string.Format("Si è verificato un errore imprevisto in 'HttpRequest/GetAsync' \n\rDettagli: {0}", ex.Message));
                return "";
            }
        }

        //---------------------------------------------------------------
        /// <summary>
        /// genera un mime-multipart dal contenuto dei parametri
        /// </summary>
        private Dictionary<String, Object> getPostParameters()
        {
            //prepariamo la richiesta
            Dictionary<String, Object> postParameters = new Dictionary<String, Object>();
            // Dictionary.Add throws on a repeated key, so each key may appear only once in a POST
            // body. A parameter whose tipo matches none of the branches below is left out.
            foreach (CParametroRichiestaWebService par in parametri)
            {
                if (par.tipo == TipoParametroEnum.normale)
                {
                    postParameters.Add(par.chiave, par.valore);
                }
                else
                // carica un file zippando il contenuto
                if(par.tipo == TipoParametroEnum.fileZippato)
                {
                    string cartellaTemporanea = CUtility.GetPercorsoTemporaneo();
                    string percorsoFileZippato = System.IO.Path.Combine(cartellaTemporanea, "richiestaHelp_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".zip");
                    string filePath = par.valore as string;
                    // CreateNew throws if a file with this name already exists. The name changes
                    // only once per second, so two zipped parameters built in the same second
                    // collide.
                    using (System.IO.FileStream zipFile = new System.IO.FileStream(percorsoFileZippato, System.IO.FileMode.CreateNew))
                    {
                        // leaveOpen is true, so the outer using closes the file. The archive must
                        // be disposed before the file is reopened below, because only then is the
                        // zip complete on disk.
                        using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(zipFile, System.IO.Compression.ZipArchiveMode.Create, true))
                        {
                            // The entry inside the zip always has this fixed name, whatever the
                            // source file is called.
                            System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(archive, filePath, "ObridexWebScraper.log", System.IO.Compression.CompressionLevel.Fastest);
                        }
                    }
                    System.IO.FileStream fileStream = new System.IO.FileStream(percorsoFileZippato, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    byte[] bytes = new byte[fileStream.Length];
                    fileStream.Read(bytes, 0, bytes.Length);
                    fileStream.Close();
                    postParameters.Add(par.chiave, new FileParameter(bytes, System.IO.Path.GetFileName(percorsoFileZippato)));
                }
                else
                if (par.tipo == TipoParametroEnum.file)
                {
                    System.IO.FileStream fileStream = new System.IO.FileStream(par.valore as string, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    byte[] bytes = new byte[fileStream.Length];
                    fileStream.Read(bytes, 0, bytes.Length);
                    fileStream.Close();
                    postParameters.Add(par.chiave, new FileParameter(bytes, System.IO.Path.GetFileName(par.valore as string)));
                }
                else // invio multifile
                if (par.tipo == TipoParametroEnum.fileArray)
                {
                    List<CRichiestaWebService.FileParameter> listaParametri = new List<FileParameter>();
                    foreach (string nomeFile in par.files)
                    {
                        System.IO.FileStream fileStream = new System.IO.FileStream(nomeFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                        byte[] bytes = new byte[fileStream.Length];
                        fileStream.Read(bytes, 0, bytes.Length);
                        fileStream.Close();
                        listaParametri.Add(new FileParameter(bytes, System.IO.Path.GetFileName(nomeFile)));
                    }
                    // valore is overwritten with the loaded contents. par.files is still the
                    // source, so each call re-reads the files from disk.
                    par.valore = listaParametri;
                    postParameters.Add(par.chiave, par.valore);
                }
            }
            return postParameters;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// esegue la chiamata all'API e restituisca la lista delle informazioni ricevute
        /// </summary>
        public async System.Threading.Tasks.Task<string> PostAsync()
        {
            // Parameters travel in the multipart body, not in a query string. Errors are not
            // caught here and propagate to the caller.
            string postURL = urlBase + nomeWebService;
            string userAgent = "Someone";

            System.Net.HttpWebResponse webResponse = await MultipartFormDataPost(postURL, userAgent);
            System.IO.StreamReader responseReader = new System.IO.StreamReader(webResponse.GetResponseStream());
            string fullResponse = responseReader.ReadToEnd();
            webResponse.Close();
            return fullResponse;
        }

        //---------------------------------------------------------------
        public async System.Threading.Tasks.Task<string> PostXMLSoggettiAsync(string pPathCompletoFile)
        {
            string postURL = urlBase + nomeWebService;
            string userAgent = "Someone";

            System.Net.HttpWebResponse webResponse = await MultipartFormDataPost(postURL, userAgent);
            System.IO.StreamReader responseReader = new System.IO.StreamReader(webResponse.GetResponseStream());
            string fullResponse = responseReader.ReadToEnd();
            webResponse.Close();
            return fullResponse;
        }

        //---------------------------------------------------------------
        public async System.Threading.Tasks.Task<string> PostJSONAsync(string datiJSON)
        {
            // Only datiJSON is sent; the parameter list is ignored. PostAPI shows its own error
            // box and returns an empty string on failure.
            string postURL = urlBase + nomeWebService;
            // la chiamata sincrona va fuori dal thread chiamante, per non bloccare l'interfaccia
            return await System.Threading.Tasks.Task.Run(() => this.PostAPI(postURL, datiJSON, "Someone", "application/json"));
        }

        //---------------------------------------------------------------
        public async System.Threading.Tasks.Task<System.Net.HttpWebResponse> MultipartFormDataPost(string postUrl, string userAgent)
        {
            // Example: "----------" followed by the 32 hex digits of the Guid, 42 characters in
            // all. Each part is then introduced by "--" plus this value.
            string formDataBoundary = String.Format("----------{0:N}", Guid.NewGuid());
            string contentType = "multipart/form-data; boundary=" + formDataBoundary;

            // Files are read here, before any connection is opened, so missing-file errors surface
            // before the request exists.
            byte[] formData = GetMultipartFormData(getPostParameters(), formDataBoundary);

            return await PostForm(postUrl, userAgent, contentType, formData);
        }

        //---------------------------------------------------------------
        /// <exception cref="NullReferenceException"></exception>
        private async System.Threading.Tasks.Task<System.Net.HttpWebResponse> PostForm(string postUrl, string userAgent, string contentType, byte[] formData)
        {
            // WebRequest.Create returns a non-HTTP request for other schemes such as file, and the
            // cast then yields null.
            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(postUrl) as System.Net.HttpWebRequest;

            if (request == null)
            {
                throw new NullReferenceException("request is not a http request");
            }

            // Add these, as we're doing a POST
            request.Method = "POST";
            request.ContentType = contentType;
            request.UserAgent = userAgent;
            // A fresh cookie container per request means no cookies carry over between calls.
            request.CookieContainer = new System.Net.CookieContainer();
            // We need to count how many bytes we're sending. 
            request.ContentLength = formData.Length;

            // Since ContentLength is fixed beforehand, exactly formData.Length bytes must be
            // written, or the request fails.
            using (System.IO.Stream requestStream = await request.GetRequestStreamAsync())
            {
                // Write the data to the request stream.
                requestStream.Write(formData, 0, formData.Length);
                requestStream.Close();
            }
            // anche fuori dal debug l'errore va al chiamante: una risposta nulla non si può leggere
            return await request.GetResponseAsync() as System.Net.HttpWebResponse;
        }

        //---------------------------------------------------------------
        /// <exception cref="NullReferenceException"></exception>
        private string PostAPI(string postUrl, string datiJSON, string userAgent = "Someone", string contentType = "application/json")
        {
            System.Net.HttpWebRequest request = System.Net.WebRequest.Create(postUrl) as System.Net.HttpWebRequest;

            if (request == null)
                throw new NullReferenceException("request is not a http request");

            // Add these, as we're doing a POST
            request.Method = "POST";
            request.ContentType = contentType;
            request.UserAgent = userAgent;
            request.CookieContainer = new System.Net.CookieContainer();
            // We need to count how many bytes we're sending. 
            request.ContentLength = System.Text.Encoding.UTF8.GetByteCount(datiJSON);

            // UTF8Encoding(false) writes no byte order mark. A BOM would add 3 bytes beyond the
            // ContentLength computed above, and the request would not match its declared length.
            System.IO.StreamWriter swJSON = new System.IO.StreamWriter(request.GetRequestStream(), new System.Text.UTF8Encoding(false));
            swJSON.Write(datiJSON);
            swJSON.Close();

            string Response = string.Empty;
            try
            {
                System.Net.HttpWebResponse webResponse = request.GetResponse() as System.Net.HttpWebResponse;
                System.IO.Stream receiveStream = webResponse.GetResponseStream();
                System.IO.StreamReader readStream = new System.IO.StreamReader(receiveStream);
                Response = readStream.ReadToEnd();
                readStream.Close();
            }
            catch (Exception ex)
            {
                CUtility.CaronteMessageBox(string.Format("Errore imprevisto in chiamata API '{0}' errore '{1}'", urlCompleto, ex.Message), "Errore API", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return Response;
        }

        private static readonly Encoding encoding = Encoding.UTF8;
        //---------------------------------------------------------------
        private byte[] GetMultipartFormData(Dictionary<string, object> postParameters, string boundary)
        {
            Stream formDataStream = new System.IO.MemoryStream();
            // The CRLF written before every part but the first is the line break that must precede
            // the next delimiter. For example, two text fields give
            // "--B\r\n...a\r\n--B\r\n...b\r\n--B--\r\n".
            bool needsCLRF = false;

            foreach (var param in postParameters)
            {
                // Add a CRLF to allow multiple parameters to be added.
                // Skip it on the first parameter, add it to subsequent parameters.
                if (needsCLRF)
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                needsCLRF = true;
                //controlla se è un file o se è un dato configuratio
                if (param.Value is FileParameter)
                {
                    FileParameter fileToUpload = (FileParameter)param.Value;

                    // Add just the first part of this param, since we will write the file data directly to the Stream
                    string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                        boundary,
                        param.Key,
                        fileToUpload.FileName ?? param.Key,
                        fileToUpload.ContentType ?? "application/octet-stream");

                    formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));

                    // Write the file data directly to the Stream, rather than serializing it to a string.
                    formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                }
                else
                    // controlla se è una lista di files
                    if(param.Value is List<CRichiestaWebService.FileParameter>)
                {
                    List<CRichiestaWebService.FileParameter> listaFiles = (List<CRichiestaWebService.FileParameter>)param.Value;
                    foreach(FileParameter fileToUpload in listaFiles)
                    {
                        // ogni file dopo il primo va separato dal precedente con un CRLF
                        if (fileToUpload != listaFiles[0])
                            formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));
                        // Add just the first part of this param, since we will write the file data directly to the Stream
                        string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                            boundary,
                            param.Key,
                            fileToUpload.FileName ?? param.Key,
                            fileToUpload.ContentType ?? "application/octet-stream");

                        formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));

                        // Write the file data directly to the Stream, rather than serializing it to a string.
                        formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                    }
                }
                else
                {
                    // Non-string values are formatted through ToString(); a null value becomes an
                    // empty field.
                    string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                        boundary,
                        param.Key,
                        param.Value);
                    formDataStream.Write(encoding.GetBytes(postData), 0, encoding.GetByteCount(postData));
                }
            }

            // Add the end of the request.  Start with a newline
            string footer = "\r\n--" + boundary + "--\r\n";
            formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

            // Dump the Stream into a byte[]
            formDataStream.Position = 0;
            byte[] formData = new byte[formDataStream.Length];
            formDataStream.Read(formData, 0, formData.Length);
            formDataStream.Close();

            return formData;
        }

        //---------------------------------------------------------------
        public static string UploadFilesToRemoteUrl(string url, string[] files, System.Collections.Specialized.NameValueCollection formFields = null)
        {
            string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");
            System.Net.HttpWebRequest httpWebRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            httpWebRequest.Method = "POST";
            httpWebRequest.KeepAlive = true;

            Stream memStream = new System.IO.MemoryStream();

            var boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
            // The closing delimiter ends with "--" and no trailing CRLF.
            var endBoundaryBytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--");


            // Each field starts with CRLF, so the body opens with a CRLF before the first
            // delimiter. Multipart treats text before the first boundary as ignorable preamble.
            string formdataTemplate = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";
            if (formFields != null)
            {
                foreach (string key in formFields.Keys)
                {
                    string formitem = string.Format(formdataTemplate, key, formFields[key]);
                    byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                    memStream.Write(formitembytes, 0, formitembytes.Length);
                }
            }

            string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";

            for (int i = 0; i < files.Length; i++)
            {

                memStream.Write(boundarybytes, 0, boundarybytes.Length);
                // Every file goes under the same field name, and filename carries files[i] exactly
                // as passed, including any directory part.
                string header = string.Format(headerTemplate, "allegato[]", files[i]);
                byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);

                memStream.Write(headerbytes, 0, headerbytes.Length);

                using (var fileStream = new System.IO.FileStream(files[i], System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    var buffer = new byte[1024];
                    var bytesRead = 0;
                    while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                    {
                        memStream.Write(buffer, 0, bytesRead);
                    }
                }
            }

            memStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            // The whole body is built in memory first so its length can be declared before
            // sending.
            httpWebRequest.ContentLength = memStream.Length;


            using (System.IO.Stream requestStream = httpWebRequest.GetRequestStream())
            {
                memStream.Position = 0;
                byte[] tempBuffer = new byte[memStream.Length];
                memStream.Read(tempBuffer, 0, tempBuffer.Length);
                memStream.Close();
                requestStream.Write(tempBuffer, 0, tempBuffer.Length);
            }

            using (System.Net.WebResponse webResponse = httpWebRequest.GetResponse())
            {
                System.IO.Stream stream = webResponse.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(stream);

                return reader.ReadToEnd();
            }
        }

        //---------------------------------------------------------------
        private byte[] GetMultipartFormData(string boundary)
        {
            Stream formDataStream = new System.IO.MemoryStream();
            bool needsCLRF = false;

            foreach (var param in parametri)
            {
                // Add a CRLF to allow multiple parameters to be added.
                // Skip it on the first parameter, add it to subsequent parameters.
                if (needsCLRF)
                    formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                needsCLRF = true;
                //controlla se è un file o se è un dato configuratio
                if (param.valore is FileParameter)
                {
                    FileParameter fileToUpload = (FileParameter)param.valore;

                    // Add just the first part of this param, since we will write the file data directly to the Stream
                    string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                        boundary,
                        param.chiave,
                        fileToUpload.FileName ?? param.chiave,
                        fileToUpload.ContentType ?? "application/octet-stream");

                    formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));

                    // Write the file data directly to the Stream, rather than serializing it to a string.
                    formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                }
                else
                {
                    string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                        boundary,
                        param.chiave,
                        param.valore);
                    formDataStream.Write(encoding.GetBytes(postData), 0, encoding.GetByteCount(postData));
                }
            }

            // Add the end of the request.  Start with a newline
            string footer = "\r\n--" + boundary + "--\r\n";
            formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

            // Dump the Stream into a byte[]
            formDataStream.Position = 0;
            byte[] formData = new byte[formDataStream.Length];
            formDataStream.Read(formData, 0, formData.Length);
            formDataStream.Close();

            return formData;
        }


        //---------------------------------------------------------------
        /// <summary>
        /// richiede tutte le anagrafiche dei servizi presenti su CRM (nuovo paradigma) - API_OBRIDEX
        /// </summary>
        public static async System.Threading.Tasks.Task<CEsitoOperazione> GetAnagraficaServizi()
        {
            // The result starts as ok and is switched to errore only in the catch.
            CEsitoOperazione esito = new CEsitoOperazione { codiceErrore = TipoErroreEnum.nonDefinito, esito = EsitoOperazioneEnum.ok, descrizione = "" };
            string rispostaWS = "";
            CRispostaJsonAnagraficaServizi risposta;

            try
            {
                //impacchetta la richiesta per l'API del CRM
                CRichiestaWebService webServiceReq = new CRichiestaWebService(CRichiestaWebService.C_SERVIZIO_GET_SERVIZI);
                webServiceReq.AggiungiParametro("whois", "caronte");

                if (CIstanza.modalitaDebug)
                    webServiceReq.MostraParametri();

                //esegue la chiamata al webservice
                //risposta sotto forma di stringa JSON
                rispostaWS = await webServiceReq.PostAsync();

                //qua abbiamo la nostra risposta in JSON
                risposta = JsonConvert.DeserializeObject<CRispostaJsonAnagraficaServizi>(rispostaWS);

                esito.esito = EsitoOperazioneEnum.ok;

                // The list is replaced only after the call and deserialization have succeeded, so
                // a failure there leaves the previous list in place. A failure inside the loop
                // leaves a partial list together with the error result.
                CIstanza.serviziCrm = new List<CServizio>();

                //carica la lista dei servizi
                foreach (var item in risposta.Servizi)
                {
                    CServizio servizio = new CServizio();
                    servizio.codice = item.Key;
                    servizio.nome = item.Value.Nome;
                    //il campo DESCR del servizio combacia con il NOME del servizio
                    servizio.descr = servizio.nome;
                    // Each flag is true only for the exact string "1". Values such as "01", "true"
                    // or null give false.
                    servizio.ha_gestione_condomini = item.Value.Condomini == "1";
                    servizio.ha_gestione_fiscali = item.Value.Fiscali == "1";
                    servizio.ha_gestione_ratei = item.Value.Rateo == "1";
                    // Only the service whose code equals CODICE_SERVIZIO_CARONTE keeps variants
                    // whose code contains "DEMO". The match is a case-sensitive substring test. A
                    // null variant list throws and is reported as an error.
                    if (servizio.codice == CIstanza.CODICE_SERVIZIO_CARONTE)
                        servizio.varianti = item.Value.Varianti.ToList();
                    else
                        servizio.varianti = item.Value.Varianti.Where(v => !v.CodiceVariante.Contains("DEMO")).ToList();
                    CIstanza.serviziCrm.Add(servizio);
                }

            }
            catch (Exception ex)
            {
                esito.esito = EsitoOperazioneEnum.errore;
                // The whole exception, including its stack trace, goes into the description.
                esito.descrizione = string.Format("Errore durante la chiamata API che riceve dati anagrafiche servizi. ({0})", ex);
                return esito;
            }

            return esito;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// INVIA INFORMAZIONI PER LA COSTRUZIONE DELL'ANAGRAFICA DEL CLIENTE DEMO
        /// </summary>
        public static async System.Threading.Tasks.Task<CEsitoOperazione> InserimentoClienteDemo(CConfigurazioneProfilo pProfilo)
        {
            CEsitoOperazione esito = new CEsitoOperazione { codiceErrore = TipoErroreEnum.nonDefinito, esito = EsitoOperazioneEnum.ok, descrizione = "" };
            string rispostaWS = "";
            CRispostaJsonApiInserimentoDemo risposta;
            try
            {
                //impacchetta la richiesta per l'API del CRM
                CRichiestaWebService webServiceReq = new CRichiestaWebService(CRichiestaWebService.C_SERVIZIO_INSERIMENTO_CLIENTE_DEMO);
                webServiceReq.AggiungiParametro("whois", "caronte");
                webServiceReq.AggiungiParametro("codice_societa", "TML");
                webServiceReq.AggiungiParametro("cf", pProfilo.cf_piva_fatturazione);
                webServiceReq.AggiungiParametro("piva", pProfilo.piva_fatturazione);
                webServiceReq.AggiungiParametro("sdi", pProfilo.sdi_fatturazione);
                webServiceReq.AggiungiParametro("ragione_sociale", pProfilo.ragsoc_fatturazione);
                webServiceReq.AggiungiParametro("telefono", pProfilo.telefono_fatturazione);
                webServiceReq.AggiungiParametro("cell", pProfilo.telefono_fatturazione);
                webServiceReq.AggiungiParametro("email", pProfilo.email_fatturazione);
                webServiceReq.AggiungiParametro("pec", pProfilo.pec_fatturazione);
                webServiceReq.AggiungiParametro("indirizzo", pProfilo.indirizzo_fatturazione);
                webServiceReq.AggiungiParametro("civico", pProfilo.civico_fatturazione);
                webServiceReq.AggiungiParametro("cap", pProfilo.cap_fatturazione);
                webServiceReq.AggiungiParametro("codice_istat_comune", pProfilo.codice_istat_comune_fatturazione);

                if (CIstanza.modalitaDebug)
                    webServiceReq.MostraParametri();
                //esegue la chiamata al webservice
                //risposta sotto forma di stringa JSON
                rispostaWS = await webServiceReq.PostAsync();

                //qua abbiamo la nostra risposta in JSON
                risposta = JsonConvert.DeserializeObject<CRispostaJsonApiInserimentoDemo>(rispostaWS);
                // A negative return_code means failure, and contents becomes the description. Zero
                // or positive is success, and the whole response is attached.
                if (risposta.return_code < 0)
                {
                    esito.esito = EsitoOperazioneEnum.errore;
                    esito.descrizione = risposta.contents;
                }
                else
                {
                    esito.datoAggiuntivo = risposta;
                }

            }
            catch (Exception ex)
            {
                esito.esito = EsitoOperazioneEnum.errore;
                esito.descrizione = string.Format("Errore durante la chiamata API che riceve dati anagrafiche servizi. ({0})", ex);
                return esito;
            }

            return esito;
        }

        //---------------------------------------------------------------
        public CRispostaJsonApiCrm DeserializzaRispostaAPI(string pStringaRisposta)
        {
            CRispostaJsonApiCrm risposta = JsonConvert.DeserializeObject<CRispostaJsonApiCrm>(pStringaRisposta);
            // An empty input string deserializes to null, which is returned as is. contents is
            // HTML-decoded, e.g. "&amp;" becomes "&".
            if(risposta != null)
            {
                risposta.contents = System.Web.HttpUtility.HtmlDecode(risposta.contents);
            }
            return risposta;
        }

        /// <summary>
        /// One file for a multipart body. A null FileName falls back to the field name, and a null
        /// ContentType to application/octet-stream, when the body is written.
        /// </summary>
        public class FileParameter
        {
            public byte[] File { get; set; }
            public string FileName { get; set; }
            public string ContentType { get; set; }
            public FileParameter(byte[] file) : this(file, null) { }
            public FileParameter(byte[] file, string filename) : this(file, filename, null) { }
            public FileParameter(byte[] file, string filename, string contenttype)
            {
                File = file;
                FileName = filename;
                ContentType = contenttype;
            }
        }
    }

    

}

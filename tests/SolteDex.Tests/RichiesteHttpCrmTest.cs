/*
 * Runs the CRM request methods against a real HttpListener on a free local address, so the exact
 * method, path, content type and body that reach the wire can be asserted. The constructor starts
 * a background loop that stores the last request in the shared fields and answers each one with
 * {"return":1}, while CCrmDiProva points the CRM base path at that listener. The rilascioRisposta
 * gate lets a test hold the answer and observe a request in flight. Parti splits the stored
 * multipart body into name, file name and bytes, and Dispose stops the listener and deletes the
 * temporary files the tests created.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SolteDex.Classi;
using Xunit;

namespace SolteDex.Tests
{
    public class RichiesteHttpCrmTest : IDisposable
    {
        // ultima richiesta ricevuta dall'ascoltatore di prova
        private string metodo, percorsoEQuery, contentType;
        /// <summary>
        /// Raw request body, kept as bytes so zipped parts can be compared exactly.
        /// </summary>
        private byte[] corpo;
        private readonly HttpListener listener = new HttpListener();
        private readonly CCrmDiProva crm;
        /// <summary>
        /// Files made by FileTemporaneo plus the zip produced by the request, all deleted in
        /// Dispose.
        /// </summary>
        private readonly List<string> fileTemporanei = new List<string>();
        // finché non è impostato l'ascoltatore trattiene la risposta (al più 10 secondi)
        private readonly ManualResetEventSlim rilascioRisposta = new ManualResetEventSlim(true);

        public RichiesteHttpCrmTest()
        {
            string indirizzo = CCrmDiProva.IndirizzoLibero();
            listener.Prefixes.Add(indirizzo + "/");
            listener.Start();
            // The loop serves one request at a time, so each request overwrites the fields before
            // the test reads them after awaiting the reply.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext contesto = listener.GetContext();
                    MemoryStream ricevuto = new MemoryStream();
                    // The body is read fully before the fields are set and before replying, so the
                    // fields describe a complete request by the time the client gets its answer.
                    contesto.Request.InputStream.CopyTo(ricevuto);
                    metodo = contesto.Request.HttpMethod;
                    percorsoEQuery = contesto.Request.Url.PathAndQuery;
                    contentType = contesto.Request.ContentType;
                    corpo = ricevuto.ToArray();
                    // Blocks only while a test has reset the gate; after 10 seconds the answer
                    // goes out anyway.
                    rilascioRisposta.Wait(10000);
                    byte[] risposta = Encoding.UTF8.GetBytes("{\"return\":1}");
                    contesto.Response.OutputStream.Write(risposta, 0, risposta.Length);
                    contesto.Response.Close();
                }
            });
            crm = new CCrmDiProva(indirizzo);
        }

        public void Dispose()
        {
            // The CRM redirection is undone first. Closing the listener then makes the pending
            // GetContext throw, which ends the background loop.
            crm.Dispose();
            listener.Close();
            fileTemporanei.ForEach(File.Delete);
        }

        private string FileTemporaneo(string pContenuto)
        {
            string resp = Path.GetTempFileName();
            File.WriteAllText(resp, pContenuto);
            fileTemporanei.Add(resp);
            return resp;
        }

        // parti del multipart ricevuto: nome, nome file e contenuto
        private List<Tuple<string, string, byte[]>> Parti()
        {
            // Takes everything after boundary=, which is 9 characters long, in the Content-Type
            // header.
            string boundary = contentType.Substring(contentType.IndexOf("boundary=") + 9);
            Encoding latino = Encoding.GetEncoding("ISO-8859-1");
            // ISO-8859-1 maps each byte to one char and back, so binary zip data survives the
            // string split. A leading CRLF is added so the first delimiter also matches
            // CRLF--boundary. The first block is then the empty preamble, and the last one starts
            // with the closing --.
            string[] blocchi = ("\r\n" + latino.GetString(corpo)).Split(new[] { "\r\n--" + boundary }, StringSplitOptions.None);
            Assert.StartsWith("--", blocchi.Last());
            var resp = new List<Tuple<string, string, byte[]>>();
            // Skips the preamble and the closing block, leaving only the real parts.
            foreach (string blocco in blocchi.Skip(1).Take(blocchi.Length - 2))
            {
                int fineIntestazione = blocco.IndexOf("\r\n\r\n");
                string intestazione = blocco.Substring(0, fineIntestazione);
                Match nomeFile = Regex.Match(intestazione, "filename=\"([^\"]*)\"");
                // The leading space in the name pattern keeps it from matching inside filename=.
                // Parts without a filename get null.
                resp.Add(Tuple.Create(Regex.Match(intestazione, " name=\"([^\"]*)\"").Groups[1].Value, nomeFile.Success ? nomeFile.Groups[1].Value : null,
                    latino.GetBytes(blocco.Substring(fineIntestazione + 4))));
            }
            return resp;
        }

        private static string Testo(Tuple<string, string, byte[]> pParte)
        {
            return Encoding.UTF8.GetString(pParte.Item3);
        }

        [Fact]
        public async Task PostAsync_ParametriNormaliFileZippatiEListe()
        {
            string allegato = FileTemporaneo("contenuto allegato");
            string log = FileTemporaneo("righe di log");
            string primo = FileTemporaneo("primo"), secondo = FileTemporaneo("secondo");
            CRichiestaWebService richiesta = new CRichiestaWebService(CRichiestaWebService.C_SERVIZIO_CREA_TICKET);
            richiesta.AggiungiParametro("whois", "caronte").AggiungiParametro("oggetto", "Città");
            richiesta.AggiungiParametro("allegato", allegato, TipoParametroEnum.file);
            richiesta.AggiungiParametro("log", log, TipoParametroEnum.fileZippato);
            // Two files under one list name become two parts with the same name, in list order.
            richiesta.AggiungiParametroListaFiles("allegati[]", new List<string> { primo, secondo });

            Assert.Equal("{\"return\":1}", await richiesta.PostAsync());
            Assert.Equal("POST", metodo);
            Assert.Equal("/api/crea_ticket.php", percorsoEQuery);
            var parti = Parti();
            // Parts arrive in the order the parameters were added.
            Assert.Equal(new[] { "whois", "oggetto", "allegato", "log", "allegati[]", "allegati[]" }, parti.Select(p => p.Item1));
            Assert.Equal("Città", Testo(parti[1]));
            // For a plain file, the part's file name is the bare name, not the full path.
            Assert.Equal(Path.GetFileName(allegato), parti[2].Item2);
            Assert.Equal("contenuto allegato", Testo(parti[2]));
            Assert.EndsWith(".zip", parti[3].Item2);
            // The zipped log is expected as a file of that name under the CUtility temp folder, so
            // it is queued for deletion.
            fileTemporanei.Add(Path.Combine(CUtility.GetPercorsoTemporaneo(), parti[3].Item2));
            using (ZipArchive zip = new ZipArchive(new MemoryStream(parti[3].Item3)))
            using (StreamReader lettore = new StreamReader(zip.GetEntry("ObridexWebScraper.log").Open()))
                Assert.Equal("righe di log", lettore.ReadToEnd());
            Assert.Equal(new[] { Path.GetFileName(primo), Path.GetFileName(secondo) }, parti.Skip(4).Select(p => p.Item2));
            Assert.Equal(new[] { "primo", "secondo" }, parti.Skip(4).Select(Testo));
        }

        [Fact]
        public async Task GetAsyncEPostJSONAsync()
        {
            CRichiestaWebService richiesta = new CRichiestaWebService(CRichiestaWebService.C_SERVIZIO_GET_LISTINI);
            richiesta.AggiungiParametro("whois", "caronte");
            Assert.Equal("{\"return\":1}", await richiesta.GetAsync());
            Assert.Equal("GET", metodo);
            Assert.Equal("/api/listini.php?whois=caronte", percorsoEQuery);

            // Holding the reply proves that PostJSONAsync returns an incomplete task instead of
            // blocking until the server answers.
            rilascioRisposta.Reset();
            Task<string> invio = richiesta.PostJSONAsync("{\"cod_cliente\":\"000123\",\"comune\":\"Forlì\"}");
            Assert.False(invio.IsCompleted);
            rilascioRisposta.Set();
            Assert.Equal("{\"return\":1}", await invio);
            Assert.Equal("POST", metodo);
            // Unlike GET, the JSON post sends no query string. The body is the JSON text in UTF-8,
            // accented letters included.
            Assert.Equal("/api/listini.php", percorsoEQuery);
            Assert.Equal("application/json", contentType);
            Assert.Equal("{\"cod_cliente\":\"000123\",\"comune\":\"Forlì\"}", Encoding.UTF8.GetString(corpo));
        }

        [Fact]
        public void UploadFilesToRemoteUrl_CampiEAllegati()
        {
            string primo = FileTemporaneo("primo"), secondo = FileTemporaneo("secondo");
            string url = CRichiestaWebService.GetPathCrm() + CRichiestaWebService.C_SERVIZIO_INVIO_FILETELEMATICI;
            string risposta = CRichiestaWebService.UploadFilesToRemoteUrl(url, new[] { primo, secondo }, new NameValueCollection { { "cod_cliente", "000123" } });
            Assert.Equal("{\"return\":1}", risposta);
            Assert.Equal("/api/fiscali.php", percorsoEQuery);
            var parti = Parti();
            Assert.Equal(new[] { "cod_cliente", "allegato[]", "allegato[]" }, parti.Select(p => p.Item1));
            Assert.Equal("000123", Testo(parti[0]));
            // Here the part file names are the full local paths, unlike PostAsync, which sends
            // only the file name.
            Assert.Equal(new[] { primo, secondo }, parti.Skip(1).Select(p => p.Item2));
            Assert.Equal(new[] { "primo", "secondo" }, parti.Skip(1).Select(Testo));
        }
    }
}

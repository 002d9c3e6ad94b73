// STAND-IN DEL CRM: non è il crm del produttore (server delle licenze, degli account demo e del catalogo servizi),
// che qui non si può avere. È un semplice HttpListener su loopback perché SolteDex giri:
// - /api/servizi.php risponde con il catalogo dei servizi letto dal file indicato, a ogni richiesta;
// - rifiuta sempre ogni licenza: /script/verifica_servizio.php risponde licenza non presente, senza servizi;
//   /api/dati_anagrafica.php, /api/lista_condomini.php e /api/inserimento_cliente_demo.php rispondono return -1;
// - ogni altro indirizzo: 404.
// Uso: CrmStandIn.exe [prefisso, predefinito http://127.0.0.1:8089/] [catalogo, predefinito servizi.json accanto al programma]
// SolteDex lo raggiunge con CIstanza.modalitaDebug = true e CIstanza.urlWebServiceDebug = prefisso senza la barra finale.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace CrmStandIn
{
    public class CCrmStandIn : IDisposable
    {
        public const string PREFISSO_PREDEFINITO = "http://127.0.0.1:8089/";

        // risposte alle chiamate di licenza: tutte rifiutano
        private static readonly Dictionary<string, string> risposteLicenza = new Dictionary<string, string>
        {
            { "/script/verifica_servizio.php", "{\"esito\":true,\"esitoVerificaLicenza\":0,\"lstServizi\":[]}" },
            { "/api/dati_anagrafica.php", Rifiuto("Licenza non presente") },
            { "/api/lista_condomini.php", Rifiuto("Licenza non presente, nessun condominio") },
            { "/api/inserimento_cliente_demo.php", Rifiuto("Inserimento cliente demo non consentito") },
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly string percorsoCatalogo;

        private static string Rifiuto(string pMotivo)
        {
            return "{\"return\":-1,\"contents\":\"" + pMotivo + "\"}";
        }

        public CCrmStandIn(string pPrefisso, string pPercorsoCatalogo)
        {
            percorsoCatalogo = pPercorsoCatalogo;
            listener.Prefixes.Add(pPrefisso);
            listener.Start();
            new Thread(Ascolta) { IsBackground = true }.Start();
        }

        private void Ascolta()
        {
            while (true)
            {
                HttpListenerContext contesto;
                try
                {
                    contesto = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // listener chiuso
                }
                try
                {
                    Rispondi(contesto);
                }
                catch (Exception)
                {
                    contesto.Response.Abort(); // richiesta non servibile: si chiude la connessione
                }
            }
        }

        private void Rispondi(HttpListenerContext pContesto)
        {
            pContesto.Request.InputStream.CopyTo(Stream.Null);
            string percorso = pContesto.Request.Url.AbsolutePath;
            string resp;
            if (percorso == "/api/servizi.php")
                resp = File.ReadAllText(percorsoCatalogo);
            else if (!risposteLicenza.TryGetValue(percorso, out resp))
            {
                pContesto.Response.StatusCode = 404;
                resp = Rifiuto("Servizio non trovato");
            }
            Scrivi(pContesto.Response, resp);
        }

        private static void Scrivi(HttpListenerResponse pRisposta, string pTesto)
        {
            byte[] corpo = Encoding.UTF8.GetBytes(pTesto);
            pRisposta.ContentType = "application/json; charset=utf-8";
            pRisposta.OutputStream.Write(corpo, 0, corpo.Length);
            pRisposta.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            string prefisso = args.Length > 0 ? args[0] : PREFISSO_PREDEFINITO;
            string catalogo = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servizi.json");
            using (new CCrmStandIn(prefisso, catalogo))
            {
                Console.WriteLine("Stand-in del crm in ascolto su {0} (catalogo {1}), Ctrl+C per terminare", prefisso, catalogo);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

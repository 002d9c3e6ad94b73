/*
 * Checks the CRM request helpers without any network traffic. It covers building a URL from a
 * service constant plus query parameters, choosing the CRM base path from the CIstanza debug
 * settings, decoding API JSON replies, replacing a query key on a Uri, and the BoolConverter that
 * maps JSON 1/0 to bool.
 */
using System;
using Newtonsoft.Json;
using SolteDex.Classi;
using Xunit;

namespace SolteDex.Tests
{
    public class RichiestaCrmTest
    {
        [Fact]
        public void UrlCompleto_IndirizzoDelCrmConQueryString()
        {
            // Inside this block CCrmDiProva makes the CRM base path the given local address, which
            // is why the next URL starts with it.
            using (new CCrmDiProva("http://127.0.0.1:8089"))
            {
                CRichiestaWebService richiesta = new CRichiestaWebService(CRichiestaWebService.C_SERVIZIO_GET_LISTINI);
                // AggiungiParametro returns the request itself, so calls can be chained.
                richiesta.AggiungiParametro("whois", "caronte").AggiungiParametro("nome", "Città & co");
                // The expected URL shows UTF-8 percent-encoding with + for spaces. à becomes
                // %c3%a0 and & becomes %26, so a value cannot split the query.
                Assert.Equal("http://127.0.0.1:8089/api/listini.php?whois=caronte&nome=Citt%c3%a0+%26+co", richiesta.urlCompleto);

                // With the debug URL emptied while still in debug mode, GetPathCrm must fall back
                // to the development path. Turning debug off must then give the production path.
                CIstanza.urlWebServiceDebug = "";
                Assert.Equal("http://sviluppo.crm.example/servizi", CRichiestaWebService.GetPathCrm());
                CIstanza.modalitaDebug = false;
                Assert.Equal("https://servizi.crm.example", CRichiestaWebService.GetPathCrm());
            }
        }

        [Fact]
        public void DeserializzaRispostaAPI_DecodificaIlContenuto()
        {
            CRichiestaWebService richiesta = new CRichiestaWebService(CRichiestaWebService.C_SERVIZIO_LISTA_CONDOMINI);
            // The JSON key return lands in return_code, and HTML entities in contents are decoded,
            // &egrave; to è and &quot; to a quote.
            CRispostaJsonApiCrm risposta = richiesta.DeserializzaRispostaAPI(@"{""return"":-1,""contents"":""Licenza non presente &egrave; &quot;000123&quot;"",""cod_cliente"":""000123"",""pwd"":""x""}");
            Assert.Equal(-1, risposta.return_code);
            Assert.Equal("Licenza non presente è \"000123\"", risposta.contents);
            Assert.Equal("000123", risposta.cod_cliente);
            // A literal JSON null yields a null response rather than an empty object.
            Assert.Null(richiesta.DeserializzaRispostaAPI("null"));
        }

        [Fact]
        public void AddQuery_SostituisceIlParametro()
        {
            // Replacing a key that is already present drops the old a=1 and appends the new value
            // at the end, encoding the space as +.
            Uri uri = new Uri("http://127.0.0.1/api/servizi.php?a=1&b=2").AddQuery("a", "3 4");
            Assert.Equal("?b=2&a=3+4", uri.Query);
        }

        private class CFlag
        {
            [JsonConverter(typeof(BoolConverter))]
            public bool attivo { get; set; }
        }

        [Fact]
        public void BoolConverter_UnoEZero()
        {
            // Both the number 1 and the string "1" read as true. Writing emits the numbers 1 and
            // 0, not JSON booleans.
            Assert.True(JsonConvert.DeserializeObject<CFlag>(@"{""attivo"":1}").attivo);
            Assert.True(JsonConvert.DeserializeObject<CFlag>(@"{""attivo"":""1""}").attivo);
            Assert.False(JsonConvert.DeserializeObject<CFlag>(@"{""attivo"":0}").attivo);
            Assert.Equal(@"{""attivo"":1}", JsonConvert.SerializeObject(new CFlag { attivo = true }));
            Assert.Equal(@"{""attivo"":0}", JsonConvert.SerializeObject(new CFlag { attivo = false }));
        }
    }
}

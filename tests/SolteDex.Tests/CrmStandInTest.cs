/*
 * Exercises the CRM client of the library against CCrmStandIn, an HttpListener on a loopback port
 * that serves the service catalogue from servizi.json and answers every licence call with a
 * refusal. CCrmDiProva switches CIstanza into debug mode and points urlWebServiceDebug at the
 * listener. Each test gets a new port, listener and redirection from the constructor, and Dispose
 * undoes them and turns licence handling back on. Because these settings are static, the tests
 * rely on the assembly-wide ban on parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CrmStandIn;
using SolteDex.Classi;
using Xunit;

namespace SolteDex.Tests
{
    // punta il crm della libreria (modalità debug) a un indirizzo di loopback su una porta libera
    public sealed class CCrmDiProva : IDisposable
    {
        public static string IndirizzoLibero()
        {
            // Binding port 0 lets the system pick a free port; the socket is released at once so
            // the address can go to the listener or, with nothing bound to it, stand for an
            // unreachable CRM.
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int porta = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            // The address has no trailing slash, which is the form urlWebServiceDebug is given.
            return "http://127.0.0.1:" + porta;
        }

        public CCrmDiProva(string pIndirizzo)
        {
            CIstanza.modalitaDebug = true;
            CIstanza.urlWebServiceDebug = pIndirizzo;
        }

        public void Dispose()
        {
            // Switches debug mode off and empties the debug address, so later tests start without
            // the redirection.
            CIstanza.modalitaDebug = false;
            CIstanza.urlWebServiceDebug = "";
        }
    }

    public class CrmStandInTest : IDisposable
    {
        private readonly CCrmStandIn standIn;
        private readonly CCrmDiProva crm;

        public CrmStandInTest()
        {
            string indirizzo = CCrmDiProva.IndirizzoLibero();
            // HttpListener prefixes must end with a slash, so it is added here and not to the
            // address handed to CCrmDiProva.
            standIn = new CCrmStandIn(indirizzo + "/", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "servizi.json"));
            crm = new CCrmDiProva(indirizzo);
        }

        public void Dispose()
        {
            crm.Dispose();
            standIn.Dispose();
            // One test switches licence handling off; restoring it here keeps later tests from
            // inheriting that setting.
            CIstanza.attivaGestioneLicenze = true;
        }

        private static CConfigurazione ConfigurazioneConDueProfili()
        {
            CConfigurazione conf = new CConfigurazione();
            conf.lstProfili.Add(new CConfigurazioneProfilo { codice_licenza = "000123", password_licenza = "segreta", email_utente = "studio@example.it" });
            conf.lstProfili.Add(new CConfigurazioneProfilo { codice_licenza = "000456", password_licenza = "altra" });
            return conf;
        }

        [Fact]
        public async Task CaricaDatiLicenza_LicenzeRifiutate()
        {
            CConfigurazione conf = ConfigurazioneConDueProfili();
            // The listener refuses both licences, so no condominiums come back.
            var condomini = await conf.CaricaDatiLicenza();
            Assert.Empty(condomini);
            foreach (CConfigurazioneProfilo profilo in conf.lstProfili)
            {
                // datiLicenzaCaricati is copied from the reply's esito, which the listener sends
                // as true while the licence is not present; true therefore means the call
                // succeeded, not that the licence is valid.
                Assert.True(profilo.gestoreLicenza.datiLicenza.datiLicenzaCaricati);
                Assert.Equal(CEsitoVerificaLicenzaEnum.nonPresente, profilo.gestoreLicenza.datiLicenza.esitoVerificaLicenza);
                Assert.Empty(profilo.gestoreLicenza.datiLicenza.lstServizi);
                Assert.Equal("", profilo.codice_variante_caronte);
                Assert.Equal("", profilo.email_fatturazione);
            }
            Assert.All(conf.lstProfili, p => Assert.False(p.demo));
            Assert.Equal("studio@example.it", conf.lstProfili[0].email_utente);
            // A refused profile shows its service in the colour kept for unlicensed services.
            Assert.Equal(CIstanza.coloreNonLicenziati, new CServizio("CAR", "Caronte").getColoreSfondoServizio(conf.lstProfili[0]));
        }

        [Fact]
        public async Task CaricaDatiLicenza_GestioneLicenzeDisattivata()
        {
            CIstanza.attivaGestioneLicenze = false;
            CConfigurazione conf = ConfigurazioneConDueProfili();
            // With licence handling off no gestoreLicenza is created for any profile, and the
            // condominium list is empty.
            Assert.Empty(await conf.CaricaDatiLicenza());
            Assert.All(conf.lstProfili, p => Assert.Null(p.gestoreLicenza));
        }

        [Fact]
        public async Task GestoreLicenze_RisposteDelCrm()
        {
            CGestoreLicenze gestore = new CGestoreLicenze("000123", "segreta", true);
            var anagrafica = await gestore.GetDatiAnagraficiDaLicenzaCrmTupla("000123", "segreta");
            // The listener answers return -1, so the call counts as ok but the registry is
            // discarded and returned as null.
            Assert.Equal(EsitoOperazioneEnum.ok, anagrafica.Item1.esito);
            Assert.Null(anagrafica.Item2);

            // Nothing listens on the new address, so each call fails inside the client: the
            // registry call reports errore with its context in the description, infoLicenza leaves
            // the data unloaded, and the condominium list comes back empty.
            CIstanza.urlWebServiceDebug = CCrmDiProva.IndirizzoLibero(); // crm irraggiungibile
            anagrafica = await gestore.GetDatiAnagraficiDaLicenzaCrmTupla("000123", "segreta");
            Assert.Equal(EsitoOperazioneEnum.errore, anagrafica.Item1.esito);
            Assert.Contains("GetDatiAnagraficiDaLicenzaCrmTupla", anagrafica.Item1.descrizione);
            await gestore.infoLicenza(true, true);
            Assert.False(gestore.datiLicenza.datiLicenzaCaricati);
            Assert.Empty(await gestore.AggiornaListaCondominiDaCrm(new CConfigurazioneProfilo(), ""));
        }

        [Fact]
        public async Task GetAnagraficaServizi_CatalogoDelCrm()
        {
            CEsitoOperazione esito = await CRichiestaWebService.GetAnagraficaServizi();
            Assert.Equal(EsitoOperazioneEnum.ok, esito.esito);
            // The codes and their order come from servizi.json in the test output folder, read by
            // the listener on each request.
            Assert.Equal(new[] { "CAR", "FEL", "DURC" }, CIstanza.serviziCrm.Select(s => s.codice));
            CServizio caronte = CIstanza.getServizio(CIstanza.CODICE_SERVIZIO_CARONTE);
            Assert.Equal("Caronte", caronte.descr);
            Assert.True(caronte.ha_gestione_condomini);
            Assert.False(caronte.ha_gestione_fiscali);
            Assert.Contains(caronte.varianti, v => v.CodiceVariante == CIstanza.CODICE_VARIANTE_DEMO);
            CServizio fatture = CIstanza.getServizio("FEL");
            Assert.True(fatture.ha_gestione_ratei);
            Assert.Equal(new[] { "FELBASE" }, fatture.varianti.Select(v => v.CodiceVariante));
            Assert.Null(CIstanza.getServizio("XXX"));
        }

        [Fact]
        public async Task GetAnagraficaServizi_CrmIrraggiungibile()
        {
            CIstanza.urlWebServiceDebug = CCrmDiProva.IndirizzoLibero();
            // With nothing listening the catalogue cannot be loaded, and the result carries errore
            // with a description that names the service registries.
            CEsitoOperazione esito = await CRichiestaWebService.GetAnagraficaServizi();
            Assert.Equal(EsitoOperazioneEnum.errore, esito.esito);
            Assert.Contains("anagrafiche servizi", esito.descrizione);
        }

        [Fact]
        public async Task PostAsync_ErroreHttpFuoriDalDebug()
        {
            // This path has no entry in the listener, which answers 404.
            CRichiestaWebService richiesta = new CRichiestaWebService("/api/sconosciuto.php");
            // With debug mode off, the test expects the HTTP error to reach the caller as a
            // WebException thrown by PostAsync.
            CIstanza.modalitaDebug = false;
            await Assert.ThrowsAsync<WebException>(() => richiesta.PostAsync());
        }

        [Fact]
        public async Task InserimentoClienteDemo_Rifiutato()
        {
            CConfigurazioneProfilo profilo = new CConfigurazioneProfilo { ragsoc_fatturazione = "Studio Rossi", cf_piva_fatturazione = "01234567890", email_fatturazione = "studio@example.it" };
            // The listener refuses the demo customer: its contents text becomes the description
            // and no extra datum is returned.
            CEsitoOperazione esito = await CRichiestaWebService.InserimentoClienteDemo(profilo);
            Assert.Equal(EsitoOperazioneEnum.errore, esito.esito);
            Assert.Equal("Inserimento cliente demo non consentito", esito.descrizione);
            Assert.Null(esito.datoAggiuntivo);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace SolteDex.Classi
{
    /// <summary>
    /// Gestisce la licenza di un profilo interrogando il crm
    /// </summary>
    public class CGestoreLicenze
    {
        private readonly string codiceLicenza;
        private readonly string passwordLicenza;
        private readonly bool attivaGestioneLicenze;

        /// <summary>
        /// Dati della licenza letti dal crm, vuoti finché la verifica non va a buon fine
        /// </summary>
        public CRispostaInfoLicenza datiLicenza { get; set; } = new CRispostaInfoLicenza();

        public CGestoreLicenze(string pCodiceLicenza, string pPasswordLicenza, bool pAttivaGestioneLicenze)
        {
            codiceLicenza = pCodiceLicenza;
            passwordLicenza = pPasswordLicenza;
            attivaGestioneLicenze = pAttivaGestioneLicenze;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// prepara la richiesta al crm con le credenziali della licenza
        /// </summary>
        private static CRichiestaWebService CreaRichiesta(string pNomeWebService, string pCodiceLicenza, string pPasswordLicenza)
        {
            CRichiestaWebService resp = new CRichiestaWebService(pNomeWebService);
            resp.AggiungiParametro("whois", "caronte");
            resp.AggiungiParametro("cod_cliente", pCodiceLicenza);
            resp.AggiungiParametro("pwd", pPasswordLicenza);
            return resp;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// verifica la licenza sul crm e carica i servizi e i relativi condomini in datiLicenza
        /// </summary>
        /// <param name="pCaricaServizi">richiede la lista dei servizi della licenza</param>
        /// <param name="pCaricaCondomini">richiede per ogni servizio la lista dei condomini</param>
        public async Task infoLicenza(bool pCaricaServizi, bool pCaricaCondomini)
        {
            if (!attivaGestioneLicenze)
                return;
            try
            {
                CRichiestaWebService webServiceReq = CreaRichiesta(CRichiestaWebService.C_SERVIZIO_VERIFICASERVIZIO, codiceLicenza, passwordLicenza);
                webServiceReq.AggiungiParametro("servizi", pCaricaServizi ? "1" : "0");
                webServiceReq.AggiungiParametro("condomini", pCaricaCondomini ? "1" : "0");
                string rispostaWS = await webServiceReq.PostAsync();
                CRispostaInfoLicenza resp = JsonConvert.DeserializeObject<CRispostaInfoLicenza>(rispostaWS);
                resp.datiLicenzaCaricati = resp.esito;
                datiLicenza = resp;
            }
            catch (Exception)
            {
                // chiamata fallita: i dati della licenza restano non caricati
                datiLicenza = new CRispostaInfoLicenza();
            }
        }

        //---------------------------------------------------------------
        /// <summary>
        /// restituisce i condomini della licenza del profilo presenti sul crm, eventualmente filtrati per codice fiscale
        /// </summary>
        public async Task<List<CSoggettoFiscale>> AggiornaListaCondominiDaCrm(CConfigurazioneProfilo pProfilo, string pCodiceFiscale)
        {
            List<CSoggettoFiscale> resp = new List<CSoggettoFiscale>();
            try
            {
                CRichiestaWebService webServiceReq = CreaRichiesta(CRichiestaWebService.C_SERVIZIO_LISTA_CONDOMINI, pProfilo.codice_licenza, pProfilo.password_licenza);
                webServiceReq.AggiungiParametro("cf", pCodiceFiscale);
                string rispostaWS = await webServiceReq.PostAsync();
                CRispostaJsonApiCrmCondomini risposta = JsonConvert.DeserializeObject<CRispostaJsonApiCrmCondomini>(rispostaWS);
                // licenza rifiutata: nessun condominio
                if (risposta.return_code >= 0 && risposta.condomini != null)
                {
                    foreach (CCondominiDaCrm condominio in risposta.condomini)
                        resp.Add(new CSoggettoFiscale { codiceFiscale = condominio.cf, nome = condominio.nome });
                }
            }
            catch (Exception)
            {
                // chiamata fallita: nessun condominio
            }
            return resp;
        }

        //---------------------------------------------------------------
        /// <summary>
        /// richiede al crm l'anagrafica della licenza: esito ok e anagrafica nulla se la licenza non è presente,
        /// esito errore se la chiamata fallisce
        /// </summary>
        public async Task<Tuple<CEsitoOperazione, CRispostaJsonApiGetAnagraficaDaCrm>> GetDatiAnagraficiDaLicenzaCrmTupla(string pCodiceLicenza, string pPasswordLicenza)
        {
            CEsitoOperazione esito = new CEsitoOperazione(EsitoOperazioneEnum.ok, TipoErroreEnum.nonDefinito, "");
            CRispostaJsonApiGetAnagraficaDaCrm anagrafica = null;
            try
            {
                CRichiestaWebService webServiceReq = CreaRichiesta(CRichiestaWebService.C_SERVIZIO_CHIEDI_ANAGRAFICA_CRM, pCodiceLicenza, pPasswordLicenza);
                string rispostaWS = await webServiceReq.PostAsync();
                anagrafica = JsonConvert.DeserializeObject<CRispostaJsonApiGetAnagraficaDaCrm>(rispostaWS);
                if (anagrafica.@return < 0)
                    anagrafica = null;
            }
            catch (Exception ex)
            {
                esito.AssegnaEsitoDaEccezione(ex, "CGestoreLicenze - GetDatiAnagraficiDaLicenzaCrmTupla");
            }
            return Tuple.Create(esito, anagrafica);
        }
    }
}

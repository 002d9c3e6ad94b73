using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace SolteDex.Classi
{
    /// <summary>
    /// Rappresenta i profili caricabili nell'applicativo
    /// </summary>
    public class AppSettings<T> where T : new()
    {
        /// <summary>
        /// Computed on every access from the user folder.
        /// </summary>
        public static string PercorsoFileConfigurazione { get { return Path.Combine(CUtility.GetPercorsoCartellaUtenteWindows(), "configurazione.json"); } }
        /// <summary>
        /// With no file, the defaults of a new T are returned. Malformed JSON makes Load throw, and
        /// nothing here catches it.
        /// </summary>
        public static T Load()
        {
            var resp = new T();

            if (File.Exists(PercorsoFileConfigurazione))
            {
                resp = JsonConvert.DeserializeObject<T>(File.ReadAllText(PercorsoFileConfigurazione));
            }
            return resp;
        }
    }
    /// <summary>
    /// Contiene la configurazione complessiva caricata dal file di configurazione utente
    /// </summary>
    public class CConfigurazione : AppSettings<CConfigurazione>
    {
        /// <summary>
        /// timeout in minuti del programma
        /// </summary>
        public int timeout { get; set; } = 30;

        /// <summary>
        /// Data di inzio impostata dall'utente
        /// </summary>
        public DateTime dallaData { get; set; } = DateTime.Today.AddMonths(-1);

        /// <summary>
        /// Data di fine impostata dall'utente
        /// </summary>
        public DateTime allaData { get; set; } = DateTime.Today;


        /// <summary>
        /// Abilita la console di debug
        /// </summary>
        public bool debug_console { get; set; } = false;

        /// <summary>
        /// Visualizza il browser
        /// </summary>
        public bool mostra_browser { get; set; } = false;

        /// <summary>
        /// Svuota cache ad ogni avvio
        /// </summary>
        public bool svuota_cache { get; set; } = false;

        /// <summary>
        /// Se abilitato esporta in ogni cartella gli stati degli F24 letti per ciascun profilo
        /// </summary>
        public bool log_dettagliato { get; set; } = false;

        /// <summary>
        /// Indica se si tratta di uno scarico massivo su tutti i profili
        /// </summary>
        public bool tutti_profili { get; set; } = false;

        /// <summary>
        /// Last launch parameters, at most one entry per operation. As a public field it is written
        /// to and read from the JSON file with the rest.
        /// </summary>
        public Dictionary<OperazioniDisponibiliEnum, CUltimiParametriLancio> dictUltimiParametriLancio = new Dictionary<OperazioniDisponibiliEnum, CUltimiParametriLancio>();


        /// <summary>
        /// Lista di N profili, ciascuno con le proprie configurazioni
        /// </summary>
        public List<CConfigurazioneProfilo> lstProfili = new List<CConfigurazioneProfilo>();

        /// <summary>
        /// Instance field, separate from the static CIstanza.usaAttesaDOMInveceDiCompleted, which
        /// defaults to false.
        /// </summary>
        public bool usaAttesaDOMInveceDiCompleted = true;
        #region Utility di gestione profili
        /// <summary>
        /// Se è attiva la gestione Licenze, viene aggiornata chiamando il metodo AggiornaDatiLicenza di ogni profilo
        /// </summary>
        /// <param name="pForzaRicaricaDati">Se è vero forza il download dei dati dal crm anche se sono già caricati</param>
        public async Task<List<CSoggettoFiscale>> CaricaDatiLicenza(bool pForzaRicaricaDati = false)
        {
            if (CIstanza.attivaGestioneLicenze)
            {
                List<Task> lTasks = new List<Task>();
                List<CSoggettoFiscale> listaCondomini = new List<CSoggettoFiscale>();
                foreach (var prof in lstProfili)
                {
                    // The gestore is created once per profile and reused on later calls.
                    if (prof.gestoreLicenza == null)
                    {
                        prof.gestoreLicenza = new CGestoreLicenze(prof.codice_licenza, prof.password_licenza, CIstanza.attivaGestioneLicenze);
                    }
                    // Profiles whose license data are already loaded are skipped unless reload is
                    // forced. Both operands are always evaluated here.
                    if (!prof.gestoreLicenza.datiLicenza.datiLicenzaCaricati | pForzaRicaricaDati)
                    {
                        var t = prof.gestoreLicenza.infoLicenza(true, true);
                        lTasks.Add(t);
                        await t;
                        var condomini = await prof.gestoreLicenza.AggiornaListaCondominiDaCrm(prof, "");
                        listaCondomini.AddRange(condomini);
                        // impostiamo se è un profilo demo o meno, verificandolo dalla variante per il servizio caronte letta dai dati del crm
                        var resp = await prof.gestoreLicenza.GetDatiAnagraficiDaLicenzaCrmTupla(prof.codice_licenza, prof.password_licenza);
                        var esito = resp.Item1;
                        var datiAnagrafici = resp.Item2;
                        if (esito.esito == EsitoOperazioneEnum.ok)
                        {
                            if (datiAnagrafici != null)
                            {
                                prof.codice_variante_caronte = datiAnagrafici.profilo;
                                // A profile is demo when its variant code is the demo one or when
                                // the crm demo value is above zero.
                                prof.demo = datiAnagrafici.profilo == CIstanza.CODICE_VARIANTE_DEMO || datiAnagrafici.demo > 0;
                                // se non è impostata la mail di invio compilata, viene impostata con la mail impostata nel crm, se presente
                                if (string.IsNullOrEmpty(prof.email_utente)) prof.email_utente = datiAnagrafici.email;
                                if (string.IsNullOrEmpty(prof.email_fatturazione)) prof.email_fatturazione = datiAnagrafici.email;
                            }
                        }
                        else
                        {
                            // On error the message is shown and the loop moves on to the next
                            // profile, leaving this profile's variant and demo flag unchanged.
                            CUtility.CaronteMessageBox("Si è verificato un errore durante la comunicazione con il crm /api/dati_anagrafica.php, dettaglio errore: " + esito.descrizione, "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
                await Task.WhenAll(lTasks.ToArray());
                return listaCondomini;
            } else
            {
                return new List<CSoggettoFiscale>();
            }
        }
        #endregion Utility di gestione profili
    }
}

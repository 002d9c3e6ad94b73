/*
 * Holds a service's codes, flags, prices, variants and linked fiscal subjects, plus a plain record
 * for condominium data from the crm. getColoreSfondoServizio takes its color from a profile's
 * license: it finds the entry whose code matches this service and passes its expiry state to
 * CUtility.GetColoreStatoServizio. When no entry matches, it uses the nonAttivo color instead.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SolteDex.Classi
{
    public class CServizio
    {
        public string codice { get; set; }
        public string nome { get; set; }
        public string descr { get; set; }

        public int annofiscale { get; set; }
        public int generazionefile { get; set; }
        public int inviofile { get; set; }
        public int ft_condominio { get; set; }

        public bool abilitato { get; set; }
        public bool ha_gestione_condomini { get; set; }
        public bool ha_gestione_fiscali { get; set; }
        public bool ha_gestione_ratei { get; set; }

        public string note { get; set; } = "";

        public double importo_totale { get; set; } = 0;
        public double importo { get; set; } = 0;
        public double prezzo_utilizzato { get; set; } = 0;
        public List<CServizioCrmVariante> varianti { get; set; } = new List<CServizioCrmVariante>();

        /// <summary>
        /// Quando il servizio è erogato è utilizzabile con più soggetti
        /// vi è un apposito riferimento alla lista dei soggetti fiscali per ordinarli, è un sistema di collegamento inverso
        /// contiene l'elenco dei soggetti fiscali corrispondenti
        /// </summary>
        public List<CSoggettoFiscale> soggettiPerOrdine { get; set; } = new List<CSoggettoFiscale>();

        public bool ok_listino { get; set; } = false;

        public CServizio(string pCodice, string pNome, bool ha_gestione_condomini)
        {
            this.nome = pNome;
            this.codice = pCodice;
            this.ha_gestione_condomini = ha_gestione_condomini;
        }

        /// <summary>
        /// Leaves ha_gestione_condomini at its default false.
        /// </summary>
        public CServizio(string pCodice, string pNome)
        {
            this.nome = pNome;
            this.codice = pCodice;
        }

        /// <summary>
        /// Leaves codice and nome null, so ToString then yields "() - ".
        /// </summary>
        public CServizio() { }

        public override string ToString()
        {
            // For example, codice "CAR" and nome "Caronte" give "(CAR) - Caronte".
            return string.Format("({0}) - {1}", codice, nome);
        }
        /// <summary>
        /// Rewstituisce il colore del servizio dato il profilo
        /// </summary>
        /// <param name="pProfilo"></param>
        /// <returns></returns>
        public Color getColoreSfondoServizio(CConfigurazioneProfilo pProfilo)
        {
            // White is only a starting value, since both branches below overwrite it.
            Color resp = Color.White;
            // pProfilo.gestoreLicenza must already be set, as CaricaDatiLicenza does. Otherwise
            // this line throws. Only the first entry with a matching code is used.
            CDatiServizio datiServizio = pProfilo.gestoreLicenza.datiLicenza.lstServizi.Where(x => x.codiceServizio == this.codice).FirstOrDefault();
            if (datiServizio != null)
            {
                StatoScadenzaServizioEnum stato = datiServizio.getStato();
                resp = CUtility.GetColoreStatoServizio(stato);
            }
            else
            {
                // A service missing from the profile's license is colored as not active.
                resp = CUtility.GetColoreStatoServizio(StatoScadenzaServizioEnum.nonAttivo);
            }
            return resp;
        }

    }

    /// <summary>
    /// Elenco dei condomini già caricati per un determinato CF che non devono ricaricati di nuovo
    /// </summary>
    public class CCondominiDaCrm
    {
        public int idcondominio { get; set; }
        public string cf { get; set; }
        public string piva { get; set; }
        public string nome { get; set; }
        public string indirizzo { get; set; }
        public string civico { get; set; }
        public string cap { get; set; }
        public string localita { get; set; }
        public string comune { get; set; }
        public string provincia { get; set; }
        public string presso { get; set; }
        public string lat { get; set; }
        public string lng { get; set; }
        public int attivo { get; set; }
        public int archiviato { get; set; }

        public CCondominiDaCrm() { }
    }
}

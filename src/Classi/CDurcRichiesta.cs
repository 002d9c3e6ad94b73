/*
 * Data shapes for a DURC exchange: a request carrying client credentials and a list of tax codes,
 * and a reply that holds one request result per tax code.
 */
using System.Collections.Generic;

namespace SolteDex.Classi.Dati
{
    #region Classi richieste e rispose per il DURC

    #region Richiesta
    public class CRichiestaDurcAPI
    {
        public string cod_cliente { get; set; }
        public string password { get; set; }
        /// <summary>
        /// Starts as an empty list, so codes can be added without creating the list first.
        /// </summary>
        public List<string> cod_fiscale { get; set; } = new List<string>();
    }
    #endregion
    #region Risposta
    public class CDurc
    {
        public string file { get; set; }
        public string data_scadenza { get; set; }
        public string nome_file { get; set; }
    }

    public class CRichiestaDurc
    {
        public int esito { get; set; }
        public CDurc durc { get; set; } = new CDurc();
        public string data_richiesta { get; set; }
    }

    public class CRichiedentiDurcApi
    {
        public string cf { get; set; }
        /// <summary>
        /// Starts as an empty object, so a newly built reply can be read without null checks.
        /// </summary>
        public CRichiestaDurc richiesta { get; set; } = new CRichiestaDurc();
    }

    public class CRispostaDurcAPI
    {
        public string licenza { get; set; }
        public List<CRichiedentiDurcApi> richiedenti { get; set; } = new List<CRichiedentiDurcApi>();
    }
    #endregion
    #endregion
}

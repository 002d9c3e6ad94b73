namespace SolteDex.Classi
{
    /// <summary>
    /// Profilo utente: licenza del crm, gestore della licenza e dati di fatturazione
    /// </summary>
    public class CConfigurazioneProfilo
    {
        public string codice_licenza { get; set; } = "";
        public string password_licenza { get; set; } = "";
        /// <summary>
        /// Gestore della licenza del profilo, creato al caricamento dei dati licenza
        /// </summary>
        public CGestoreLicenze gestoreLicenza { get; set; }
        /// <summary>
        /// Variante del servizio caronte letta dai dati del crm
        /// </summary>
        public string codice_variante_caronte { get; set; } = "";
        public bool demo { get; set; } = false;
        public string email_utente { get; set; } = "";

        #region Dati di fatturazione
        public string cf_piva_fatturazione { get; set; } = "";
        public string piva_fatturazione { get; set; } = "";
        public string sdi_fatturazione { get; set; } = "";
        public string ragsoc_fatturazione { get; set; } = "";
        public string telefono_fatturazione { get; set; } = "";
        public string email_fatturazione { get; set; } = "";
        public string pec_fatturazione { get; set; } = "";
        public string indirizzo_fatturazione { get; set; } = "";
        public string civico_fatturazione { get; set; } = "";
        public string cap_fatturazione { get; set; } = "";
        public string codice_istat_comune_fatturazione { get; set; } = "";
        #endregion Dati di fatturazione
    }
}

namespace SolteDex.Classi
{
    /// <summary>
    /// Soggetto fiscale (condominio) licenziato, come letto dal crm
    /// </summary>
    public class CSoggettoFiscale
    {
        public string codiceFiscale { get; set; }
        public string nome { get; set; }
    }
}

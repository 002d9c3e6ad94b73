namespace SolteDex.Classi
{
    /// <summary>
    /// Coppia codice e nome (zona, regione e provincia di un comune)
    /// </summary>
    public class CCodiceNome
    {
        public string codice { get; set; }
        public string nome { get; set; }
    }
}

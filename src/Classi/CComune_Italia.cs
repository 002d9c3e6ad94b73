/*
 * Holds one Italian municipality, with its codes, population and postal codes, and its zone,
 * region and province each given as a code and name pair.
 */
using System.Collections.Generic;

namespace SolteDex.Classi
{
    /// <summary>
    /// Comune italiano come letto da Dati/comuni.json
    /// </summary>
    public class CComune_Italia
    {
        public string nome { get; set; }
        public string codice { get; set; }
        public string sigla { get; set; }
        public string codiceCatastale { get; set; }
        public int popolazione { get; set; }
        /// <summary>
        /// Starts as an empty list because a municipality can have several postal codes.
        /// </summary>
        public List<string> cap { get; set; } = new List<string>();
        public CCodiceNome zona { get; set; }
        public CCodiceNome regione { get; set; }
        public CCodiceNome provincia { get; set; }
    }
}

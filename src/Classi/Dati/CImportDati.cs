/*
 * Pairs a reflected property with the column title it is listed under, as built by
 * GetProprietaConTitoloOrdinate.
 */
using SolteDex.Classi.Dati.ImportDati;
using System.Reflection;

namespace SolteDex.Classi.Dati.ImportDati
{
    public class CProprietaConTitolo
    {
        public PropertyInfo property { get; set; }
        public string titolo { get; set; }

        public CProprietaConTitolo(PropertyInfo property, string titolo)
        {
            this.property = property;
            this.titolo = titolo;
        }
    }
}

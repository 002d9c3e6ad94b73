using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolteDex.Classi.Dati.ImportDati;

namespace CodicePerDLL.Classi.Dati.ImportDati.TracciatiFiles
{
    public static class CUtilityImportazione
    {
        /// <summary>
        /// Scrive il file csv: la riga dei titoli e una riga per ogni oggetto con i valori delle proprietà indicate
        /// </summary>
        public static void CreateCsvFromClass<T>(List<T> pListaOggetti, string pPercorsoFile, List<CProprietaConTitolo> pProprieta, string pSeparatore)
        {
            // With an empty object list the file holds only the title row.
            List<string> righe = new List<string>();
            righe.Add(string.Join(pSeparatore, pProprieta.Select(p => p.titolo)));
            foreach (T oggetto in pListaOggetti)
            {
                // A null property value gives an empty cell. With separator ";", the value 5"x
                // becomes "5""x".
                righe.Add(string.Join(pSeparatore, pProprieta.Select(p => p.property.GetValue(oggetto)?.ToString() ?? "")
                    // un valore con separatore, virgolette o a capo va tra virgolette, con le virgolette raddoppiate
                    .Select(v => v.Contains(pSeparatore) || v.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0 ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)));
            }
            // Creates the file or overwrites it, in UTF-8 without a byte order mark.
            File.WriteAllLines(pPercorsoFile, righe);
        }
    }
}

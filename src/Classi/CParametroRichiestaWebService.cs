/*
 * Holds one request parameter: a key with either a string value, or a list of file paths kept in
 * files while valore is empty. The constructor used picks the default tipo, which decides how the
 * parameter is encoded.
 */
using System.Collections.Generic;


namespace SolteDex.Classi
{
    public class CParametroRichiestaWebService
    {
        public string chiave { get; set; }
        public object valore { get; set; }
        public List<string> files { get; set; }
        public TipoParametroEnum tipo { get; set; }
        public CParametroRichiestaWebService(string pChiave, string pValore, TipoParametroEnum pTipo = TipoParametroEnum.normale)
        {
            chiave = pChiave;
            valore = pValore;
            tipo = pTipo;
        }

        public CParametroRichiestaWebService(string pChiave, List<string> pValore, TipoParametroEnum pTipo = TipoParametroEnum.fileArray)
        {
            chiave = pChiave;
            // Kept as an empty string rather than the list, so code that reads valore as a string
            // gets "" for file-list parameters.
            valore = "";
            files = pValore;
            tipo = pTipo;
        }
    }
}

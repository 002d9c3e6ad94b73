/*
 * Checks the municipality lookups of CIstanza against the file loaded in the constructor: lookup
 * by cadastral code, filtering by prefix or substring with a limit, code from name, and binding
 * one municipality into a ComboBox. Every expectation depends on that file holding exactly the 13
 * entries counted below, one of them with an empty name.
 */
using System.Linq;
using System.Windows.Forms;
using SolteDex.Classi;
using Xunit;

namespace SolteDex.Tests
{
    public class ComuniTest
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so CaricaComuni runs before every test in
        /// the class.
        /// </summary>
        public ComuniTest()
        {
            CIstanza.CaricaComuni();
        }

        [Fact]
        public void CaricaComuni_LeggeIlFileInMaiuscoloConIlComuneVuoto()
        {
            Assert.Equal(13, CIstanza.comuniItalia.Count);
            CComune_Italia padova = CIstanza.getComuneDaCodiceCatastale("G224");
            Assert.Equal("PADOVA", padova.nome);
            Assert.Equal("PD", padova.sigla);
            Assert.Equal("Veneto", padova.regione.nome);
            Assert.Contains("35121", padova.cap);
            Assert.True(padova.popolazione > 0);
            Assert.Null(CIstanza.getComuneDaCodiceCatastale("Z999"));
        }

        [Fact]
        public void GetComuniItaliaFiltered_IniziaPerContienePaginazione()
        {
            var inizia = CIstanza.GetComuniItaliaFiltered("pa");
            // The entry with the empty name comes first in each filtered result, followed by the
            // matches in list order; the prefix pa keeps PAVIA and PADOVA.
            Assert.Equal(new[] { "", "PAVIA", "PADOVA" }, inizia.Select(c => c.nome));
            var contiene = CIstanza.GetComuniItaliaFiltered("ova", false);
            Assert.Equal(new[] { "", "MANTOVA", "PADOVA" }, contiene.Select(c => c.nome));
            // Without the second argument the search is by prefix, so ova matches nothing but the
            // empty entry.
            Assert.Equal(new[] { "" }, CIstanza.GetComuniItaliaFiltered("ova").Select(c => c.nome));
            // The third argument caps the matches at one, so PADOVA is dropped; the empty entry
            // does not count toward the cap.
            Assert.Equal(new[] { "", "PAVIA" }, CIstanza.GetComuniItaliaFiltered("pa", true, 1).Select(c => c.nome));
        }

        [Fact]
        public void OttieniCodiceCatastaleDaNome_SconosciutoONulloVuoto()
        {
            Assert.Equal("G224", CIstanza.OttieniCodiceCatastaleDaNome("Padova"));
            Assert.Equal("", CIstanza.OttieniCodiceCatastaleDaNome("Atlantide"));
            Assert.Equal("", CIstanza.OttieniCodiceCatastaleDaNome(null));
        }

        [Fact]
        public void ComuniItaliaImpostaSelectedItem_ComuneENullo()
        {
            using (ComboBox combo = new ComboBox { BindingContext = new BindingContext() })
            {
                CIstanza.ComuniItaliaImpostaSelectedItem(combo, CIstanza.getComuneDaCodiceCatastale("I726"));
                Assert.Single(combo.Items);
                Assert.Equal("I726", combo.SelectedValue);
                Assert.Equal("SIENA", combo.Text);

                // A null municipality still leaves a single item in the combo, and its value is
                // the empty string.
                CIstanza.ComuniItaliaImpostaSelectedItem(combo, null);
                Assert.Single(combo.Items);
                Assert.Equal("", combo.SelectedValue);
            }
        }
    }
}

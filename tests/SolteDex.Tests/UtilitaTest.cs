/*
 * Checks small shared helpers: the pro-rata amount over a date range, the ListView column sorter,
 * and several static CIstanza members (millisecond Unix time, the licence-code check and release
 * detection). The CIstanza test changes static debug flags and restores them in a finally block,
 * so later tests see both flags off.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SolteDex.Classi;
using Xunit;

namespace SolteDex.Tests
{
    public class UtilitaTest
    {
        [Fact]
        public void CalcolaRateo_TraDueDateEFinoAFineAnno()
        {
            // 10 days at 100 per 365 days gives 100 × 10 / 365 = 2.7397, expected rounded to 2.74.
            Assert.Equal(2.74, CServizioListino.CalcolaRateo(100, new DateTime(2026, 3, 1), new DateTime(2026, 3, 11)));
            DateTime primoDicembre = new DateTime(DateTime.Now.Year, 12, 1);
            // With an amount of 365 the result equals the day count. From December 1 to the end of
            // the year, the expected count is 30.
            Assert.Equal(30, CServizioListino.CalcolaRateo(365, primoDicembre));
            // With no start date and an end of tomorrow, the expected count is 1.
            Assert.Equal(1, CServizioListino.CalcolaRateo(365, null, DateTime.Today.AddDays(1)));
        }

        [Fact]
        public void ListViewColumnSorter_CrescenteDecrescenteNessuno()
        {
            using (ListView lista = new ListView { View = View.Details })
            {
                foreach (string[] riga in new[] { new[] { "1", "Borea" }, new[] { "2", "aurora" }, new[] { "3", "Cirene" } })
                    lista.Items.Add(new ListViewItem(riga));
                Assert.NotEqual(IntPtr.Zero, lista.Handle); // l'ordinamento avviene sulla lista già creata
                ListViewColumnSorter ordinatore = new ListViewColumnSorter { SortColumn = 1, Order = SortOrder.Ascending };
                lista.ListViewItemSorter = ordinatore;
                lista.Sort();
                // The comparison ignores case: ordinally B would sort before a, but aurora comes
                // first.
                Assert.Equal(new[] { "aurora", "Borea", "Cirene" }, lista.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

                ordinatore.Order = SortOrder.Descending;
                lista.Sort();
                Assert.Equal(new[] { "Cirene", "Borea", "aurora" }, lista.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

                ordinatore.Order = SortOrder.None;
                // With no order set, any two items compare as equal.
                Assert.Equal(0, ordinatore.Compare(lista.Items[0], lista.Items[2]));
            }
        }

        [Fact]
        public void Istanza_UnixTimeCafDalrinixEsecuzioneInRelease()
        {
            // Milliseconds since the Unix epoch, taken before the call. The returned string must
            // parse to a value no more than 5 seconds later.
            long prima = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            long unix = long.Parse(CIstanza.GetUnixTime());
            Assert.InRange(unix, prima, prima + 5000);

            // Code 000640 is accepted and the next code, 000641, is not.
            Assert.True(CIstanza.IsCafDalrinix(new CConfigurazioneProfilo { codice_licenza = "000640" }));
            Assert.False(CIstanza.IsCafDalrinix(new CConfigurazioneProfilo { codice_licenza = "000641" }));

            try
            {
                CIstanza.modalitaDebug = false;
                Assert.True(CIstanza.EsecuzioneInRelease());
                CIstanza.modalitaDebug = true;
                Assert.False(CIstanza.EsecuzioneInRelease());
                CIstanza.modalitaDebug = false;
                CIstanza.IsDebugging = true;
                // Either flag set on its own makes EsecuzioneInRelease false; it is true only with
                // both flags off in these cases.
                Assert.False(CIstanza.EsecuzioneInRelease());
            }
            finally
            {
                CIstanza.modalitaDebug = false;
                CIstanza.IsDebugging = false;
            }
        }
    }
}

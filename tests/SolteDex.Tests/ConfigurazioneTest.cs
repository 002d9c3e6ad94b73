/*
 * Tests loading of the user configuration file and the descriptions of enum values.
 * ConFileConfigurazione writes or deletes the real file at
 * CConfigurazione.PercorsoFileConfigurazione, runs the assertions, then restores the earlier
 * content, or deletes the file if none existed, so a failing assertion still leaves the user's
 * file as it was. Parallel test runs are turned off for the whole assembly because these tests
 * touch that shared file and other classes change static settings of CIstanza.
 */
using System;
using System.IO;
using SolteDex.Classi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolteDex.Tests
{
    public class ConfigurazioneTest
    {
        // scrive configurazione.json nella cartella utente, esegue la verifica e rimette quanto c'era
        private static void ConFileConfigurazione(string pContenuto, Action pVerifica)
        {
            string percorso = CConfigurazione.PercorsoFileConfigurazione;
            // A null here records that no file existed, so the finally block deletes the file
            // instead of rewriting it.
            string precedente = File.Exists(percorso) ? File.ReadAllText(percorso) : null;
            try
            {
                // Passing null content means running the check with no configuration file at all.
                if (pContenuto == null) File.Delete(percorso); else File.WriteAllText(percorso, pContenuto);
                pVerifica();
            }
            finally
            {
                if (precedente == null) File.Delete(percorso); else File.WriteAllText(percorso, precedente);
            }
        }

        [Fact]
        public void Load_LeggeProfiliDateEParametriDiLancio()
        {
            // The second profile carries only its licence code, and the launch parameters leave
            // out tipoFileF24, so the assertions also cover the values a missing field takes after
            // deserialization.
            string json = @"{ ""timeout"": 45, ""dallaData"": ""2026-01-01T00:00:00"", ""allaData"": ""2026-03-31T00:00:00"",
                ""lstProfili"": [ { ""codice_licenza"": ""000123"", ""password_licenza"": ""segreta"", ""email_utente"": ""studio@example.it"" }, { ""codice_licenza"": ""000456"" } ],
                ""dictUltimiParametriLancio"": { ""verificaDurc"": { ""Anno"": 2025, ""listaNomiProfili"": [ ""Studio"" ] } } }";
            ConFileConfigurazione(json, () =>
            {
                CConfigurazione conf = CConfigurazione.Load();
                Assert.Equal(45, conf.timeout);
                Assert.Equal(new DateTime(2026, 3, 31), conf.allaData);
                Assert.Equal(new[] { "000123", "000456" }, conf.lstProfili.ConvertAll(p => p.codice_licenza));
                Assert.Equal("studio@example.it", conf.lstProfili[0].email_utente);
                Assert.Equal(2025, conf.dictUltimiParametriLancio[OperazioniDisponibiliEnum.verificaDurc].Anno);
                // tipoFileF24 is absent from the JSON, so this checks that it defaults to
                // Versamenti.
                Assert.Equal(TipoFileF24Enum.Versamenti, conf.dictUltimiParametriLancio[OperazioniDisponibiliEnum.verificaDurc].tipoFileF24);
            });
        }

        [Fact]
        public void Load_SenzaFileDaIValoriPredefiniti()
        {
            ConFileConfigurazione(null, () =>
            {
                // With no file Load falls back to defaults: timeout 30, a date range from one
                // month before today up to today, and an empty profile list and parameter
                // dictionary.
                CConfigurazione conf = CConfigurazione.Load();
                Assert.Equal(30, conf.timeout);
                Assert.Equal(DateTime.Today, conf.allaData);
                Assert.Equal(DateTime.Today.AddMonths(-1), conf.dallaData);
                Assert.Empty(conf.lstProfili);
                Assert.Empty(conf.dictUltimiParametriLancio);
            });
        }

        [Fact]
        public void Descrizioni_DegliEnumerativi()
        {
            Assert.Equal("Modello AA5/6", TipoFileFiscaleEnum.fileModelloA56.DescrizioneTipoFileFiscale());
            // A value outside the enum, here 99, gets the description Non definito instead of an
            // exception.
            Assert.Equal("Non definito", ((TipoFileFiscaleEnum)99).DescrizioneTipoFileFiscale());
            Assert.Equal("Fattura al condominio", TipoFatturazioneEnum.fatturaAlCondominio.DescrizioneTipoFatturazione());
            Assert.Equal("Non definito", ((TipoFatturazioneEnum)99).DescrizioneTipoFatturazione());
            CRispostaParametriLancio parametri = new CRispostaParametriLancio();
            // A freshly built CRispostaParametriLancio has a tipoFileFiscale whose description is
            // also Non definito.
            Assert.Equal("Non definito", parametri.tipoFileFiscale.DescrizioneTipoFileFiscale());
        }
    }
}

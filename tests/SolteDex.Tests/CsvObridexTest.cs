/*
 * Checks the CSV files that CGeneratoreCsvImportObridex writes for condominiums and property
 * units, and the key and address helpers of the data classes. Genera writes into a temporary file,
 * requires an ok result, reads the lines back and deletes the file even when an assertion fails.
 */
using System.Collections.Generic;
using System.IO;
using CodicePerDLL.Classi.Dati.ImportDati.TracciatiFiles.CsvPerObridex;
using SolteDex.Classi;
using SolteDex.Classi.Dati.ImportDati;
using Xunit;

namespace SolteDex.Tests
{
    public class CsvObridexTest
    {
        private static string[] Genera<T>(List<T> pRighe, string pSeparatore = ";")
        {
            // GetTempFileName creates an empty file, so the generator has to overwrite a file that
            // already exists.
            string percorso = Path.GetTempFileName();
            try
            {
                CEsitoOperazione esito = CGeneratoreCsvImportObridex.GeneraCsvPerObridex(pRighe, percorso, pSeparatore);
                Assert.Equal(EsitoOperazioneEnum.ok, esito.esito);
                return File.ReadAllLines(percorso);
            }
            finally
            {
                File.Delete(percorso);
            }
        }

        [Fact]
        public void GeneraCsvPerObridex_Condomini()
        {
            var righe = Genera(new List<CCondominio>
            {
                new CCondominio { codice = "C1", nome = "Condominio Aurora", c_fisc = "80012345678", comune = "Siena", codice_catastale_comune = "I726" },
                new CCondominio { codice = "C2", nome = "Condominio \"Borea\"; scala B" },
            });
            // One header line plus one line for each condominium.
            Assert.Equal(3, righe.Length);
            Assert.StartsWith("CODICE;NOME;C_FISC;INDIRIZZO;CIVICO;CAP;COMUNE;PROVINCIA;IBAN1;SIA;CUC;IBAN2;SIA;CUC;", righe[0]);
            // The header ends with a separator, so splitting gives 20 fields; the first data line
            // below has the same 20.
            Assert.Equal(20, righe[0].Split(';').Length);
            // codice_catastale_comune is not among the exported columns; only the town name is
            // written.
            Assert.DoesNotContain("I726", righe[1]);
            Assert.Equal("C1;Condominio Aurora;80012345678;;;;Siena;;;;;;;;;;;;;", righe[1]);
            // The name contains quotes and the separator, so it is wrapped in quotes and its inner
            // quotes are doubled.
            Assert.StartsWith("C2;\"Condominio \"\"Borea\"\"; scala B\";;", righe[2]);
        }

        [Fact]
        public void GeneraCsvPerObridex_UnitaOrdinatePerOrdine()
        {
            var righe = Genera(new List<CUnitaImmobiliareCSV> { new CUnitaImmobiliareCSV { Id = "7", id_condominio = "C1", foglio = "12", importo_spesa = 5 } }, ",");
            Assert.StartsWith("Id,Id_Condominio,Cod_Edificio,nome_edificio,Cod_Scala,", righe[0]);
            Assert.EndsWith("CodiceUnita,Categoria,Classe,Consistenza,Rendita,PartitaCatastale", righe[0]);
            // Unset identifying columns are written as ?? and their names as Da specificare, while
            // other unset fields stay empty.
            Assert.StartsWith("7,C1,??,Da specificare,??,Da specificare,,", righe[1]);
            // Header and row have the same field count, so no value introduces an extra comma.
            Assert.Equal(righe[0].Split(',').Length, righe[1].Split(',').Length);
        }

        [Fact]
        public void GeneraCsvPerObridex_PercorsoNonScrivibileDaErrore()
        {
            string percorso = Path.Combine(Path.GetTempPath(), "cartella_inesistente_soltedex", "out.csv");
            // The folder does not exist, so the write fails and the result names the method and
            // the row type instead of throwing.
            CEsitoOperazione esito = CGeneratoreCsvImportObridex.GeneraCsvPerObridex(new List<CCondominio>(), percorso);
            Assert.Equal(EsitoOperazioneEnum.errore, esito.esito);
            Assert.Contains("GeneraCsvPerObridex - CCondominio", esito.descrizione);
        }

        [Fact]
        public void ChiaviEIndirizzo()
        {
            Assert.Equal("RSSMRA80A01I726X|A|12|345|6", new CUnitaImmobiliare { codice_fiscale = "RSSMRA80A01I726X", sezione = "A", foglio = "12", particella = "345", sub = "6" }.GetChiave());
            // GetChiave joins codice fiscale, sezione, foglio, particella and sub with a vertical
            // bar; missing parts stay as empty fields.
            Assert.Equal("|A|12||6", new CUnitaImmobiliareCSV { sezione = "A", foglio = "12", sub = "6" }.GetChiave());
            // GetIndirizzoCompleto joins street, number, floor and town with spaces and adds the
            // province code in brackets.
            Assert.Equal("Via Roma 3 2 Siena (SI)", new CDatiIndirizzo { indirizzo = "Via Roma", civico = "3", piano = "2", comune = "Siena", sigla_provincia = "SI" }.GetIndirizzoCompleto());
        }
    }
}

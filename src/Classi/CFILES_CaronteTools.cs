/*
 * Maps the rows of several delimited import files onto classes of string properties, and writes
 * lists of them out as CSV. Each column is a public property tagged with CAnnotationPerCsv: its
 * Ordine fixes the column position and its Titolo gives the column title.
 * GetProprietaConTitoloOrdinate reads those tags by reflection into an ordered list of
 * property/title pairs. GeneraCsvPerObridex passes that list, the rows and the separator to
 * CUtilityImportazione.CreateCsvFromClass, and turns any exception into a failed CEsitoOperazione.
 * Untagged properties are left out of that list.
 */
using System;
using static SolteDex.Classi.CEnumerativi;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodicePerDLL.Classi.Dati.ImportDati.TracciatiFiles;


namespace SolteDex.Classi.Dati.ImportDati
{
    /// <summary>
    /// Marks a property as one CSV column; AllowMultiple = false allows at most one tag per
    /// property, so the single-attribute lookup in GetProprietaConTitoloOrdinate finds it without
    /// an ambiguity error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CAnnotationPerCsv : Attribute
    {
        /// <summary>
        /// Ascending sort key for the column position; the numbers need not be contiguous, and a
        /// tag left without Ordine gets 0 and sorts before column 1.
        /// </summary>
        public int Ordine { get; set; }
        /// <summary>
        /// Title for the column; titles may repeat within a class, as SIA, CUC, %PR and mill. do,
        /// because the position comes from Ordine alone.
        /// </summary>
        public string Titolo { get; set; }
    }


    #region Condomini

    /// <summary>
    /// One condominium row with 20 tagged columns, Ordine 1 to 20; the two bank account blocks
    /// reuse the titles SIA and CUC at positions 10/13 and 11/14, so only the properties tell them
    /// apart.
    /// </summary>
    public class CCondominio
    {
        [CAnnotationPerCsv(Ordine = 1, Titolo = "CODICE")]
        public string codice { get; set; } //valore univoco
        [CAnnotationPerCsv(Ordine = 2, Titolo = "NOME")]
        public string nome { get; set; }//valore univoco
        [CAnnotationPerCsv(Ordine = 3, Titolo = "C_FISC")]
        public string c_fisc { get; set; }//valore univoco
        [CAnnotationPerCsv(Ordine = 4, Titolo = "INDIRIZZO")]
        public string indirizzo { get; set; }
        [CAnnotationPerCsv(Ordine = 5, Titolo = "CIVICO")]
        public string civico { get; set; }
        [CAnnotationPerCsv(Ordine = 6, Titolo = "CAP")]
        public string cap { get; set; }
        [CAnnotationPerCsv(Ordine = 7, Titolo = "COMUNE")]
        public string comune { get; set; }
        [CAnnotationPerCsv(Ordine = 8, Titolo = "PROVINCIA")]
        public string provincia { get; set; }
        [CAnnotationPerCsv(Ordine = 9, Titolo = "IBAN1")]
        public string iban1 { get; set; }
        [CAnnotationPerCsv(Ordine = 10, Titolo = "SIA")]
        public string sia1 { get; set; }
        [CAnnotationPerCsv(Ordine = 11, Titolo = "CUC")]
        public string cuc1 { get; set; }
        [CAnnotationPerCsv(Ordine = 12, Titolo = "IBAN2")]
        public string iban2 { get; set; }
        [CAnnotationPerCsv(Ordine = 13, Titolo = "SIA")]
        public string sia2 { get; set; }
        [CAnnotationPerCsv(Ordine = 14, Titolo = "CUC")]
        public string cuc2 { get; set; }
        [CAnnotationPerCsv(Ordine = 15, Titolo = "NOME_CASSA1")]
        public string nome_cassa1 { get; set; }
        [CAnnotationPerCsv(Ordine = 16, Titolo = "NOME_CASSA2")]
        public string nome_cassa2 { get; set; }
        [CAnnotationPerCsv(Ordine = 17, Titolo = "NOME_FONDO1")]
        public string nome_fondo1 { get; set; }
        /// <summary>
        /// Titles mix naming styles (DescrizioneFondo1 beside NOME_FONDO1) and are passed on
        /// exactly as given, so editing one changes the expected column title.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 18, Titolo = "DescrizioneFondo1")]
        public string descrizione_fondo1 { get; set; }
        [CAnnotationPerCsv(Ordine = 19, Titolo = "NOME_FONDO2")]
        public string nome_fondo2 { get; set; }
        [CAnnotationPerCsv(Ordine = 20, Titolo = "DescrizioneFondo2")]
        public string descrizione_fondo2 { get; set; }

        //--- Ora campi non importati nel file
        /// <summary>
        /// Da cercare nella tabella comuni di OBRIDEX con il nome del comune
        /// </summary>
        public string codice_catastale_comune { get; set; }
        /// <summary>
        /// Da cercare nella tabella comuni di OBRIDEX con il nome del comune e il relativo codice_catastale_comune associato
        /// </summary>
        public string sigla_provincia { get; set; }
    }
    #endregion

    #region Unita immobiliari

    /// <summary>
    /// One real-estate unit row with 26 tagged text columns, Ordine 1 to 26, covering building and
    /// stair codes, cadastral data, share percentages and the owner's identity; every value stays a
    /// string as read.
    /// </summary>
    public class CUnitaImmobiliare
    {
        [CAnnotationPerCsv(Ordine = 1, Titolo = "Cod_Condominio")]
        public string cod_condominio { get; set; }
        [CAnnotationPerCsv(Ordine = 2, Titolo = "Cod_Edificio")]
        public string cod_edificio { get; set; }
        [CAnnotationPerCsv(Ordine = 3, Titolo = "nome_edificio")]
        public string nome_edificio { get; set; }
        [CAnnotationPerCsv(Ordine = 4, Titolo = "Cod_Scala")]
        public string cod_scala { get; set; }
        [CAnnotationPerCsv(Ordine = 5, Titolo = "nome_scala")]
        public string nome_scala { get; set; }
        [CAnnotationPerCsv(Ordine = 6, Titolo = "Interno")]
        public string interno { get; set; }
        /// <summary>
        /// Titles may contain spaces, dots and percent signs, such as "Tipo cat." and "% reg"; they
        /// are copied verbatim into the column list, with no escaping at this level.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 7, Titolo = "Tipo cat.")]
        public string tipo_cat { get; set; }
        [CAnnotationPerCsv(Ordine = 8, Titolo = "Tipo UI")]
        public string tipo_ui { get; set; }
        [CAnnotationPerCsv(Ordine = 9, Titolo = "Piano")]
        public string piano { get; set; }
        [CAnnotationPerCsv(Ordine = 10, Titolo = "Tipo Abit.")]
        public string tipo_abit { get; set; }
        /// <summary>
        /// ATTENZIONE: nel file originale ci sono due colonne con nomi uguali ma dati differenti.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 11, Titolo = "mill. PR")]
        public string mill_pr { get; set; }
        [CAnnotationPerCsv(Ordine = 12, Titolo = "Sezione")]
        public string sezione { get; set; }
        [CAnnotationPerCsv(Ordine =13, Titolo = "Foglio")]
        public string foglio { get; set; }
        [CAnnotationPerCsv(Ordine = 14, Titolo = "Particella")]
        public string particella { get; set; }
        [CAnnotationPerCsv(Ordine = 15, Titolo = "Est_particella")]
        public string est_particella { get; set; }
        [CAnnotationPerCsv(Ordine = 16, Titolo = "Sub.")]
        public string sub { get; set; }
        [CAnnotationPerCsv(Ordine = 17, Titolo = "Ruolo")]
        public string ruolo { get; set; }
        [CAnnotationPerCsv(Ordine = 18, Titolo = "% reg")]
        public string percent_reg { get; set; }
        [CAnnotationPerCsv(Ordine = 19, Titolo = "% det")]
        public string percent_det { get; set; }
        [CAnnotationPerCsv(Ordine = 20, Titolo = "% bil")]
        public string percent_bil { get; set; }
        [CAnnotationPerCsv(Ordine = 21, Titolo = "CodiceNominativo")]
        public string codice_nominativo { get; set; }
        [CAnnotationPerCsv(Ordine = 22, Titolo = "Cognome")]
        public string cognome { get; set; }
        [CAnnotationPerCsv(Ordine = 23, Titolo = "Nome")]
        public string nome { get; set; }
        [CAnnotationPerCsv(Ordine = 24, Titolo = "Ragione sociale")]
        public string ragione_sociale { get; set; }
        /// <summary>
        /// This tax code is the first part of the GetChiave key.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 25, Titolo = "Codice fiscale")]
        public string codice_fiscale { get; set; }
        [CAnnotationPerCsv(Ordine = 26, Titolo = "Partita Iva")]
        public string partita_iva { get; set; }


        //--- Ora campi non importati nel file
        public decimal importo_spesa { get; set; }
        /// <summary>
        /// Like importo_spesa, this property carries no CAnnotationPerCsv, so
        /// GetProprietaConTitoloOrdinate skips it and it never appears among the CSV columns.
        /// </summary>
        public decimal percentuale_proprieta { get; set; }


        /// <summary>
        /// Builds a pipe-joined key from the tax code, sezione, foglio, particella and sub. For
        /// example, codice_fiscale "AB1", sezione null, foglio "12", particella "345" and sub "6"
        /// give "AB1||12|345|6". A null part becomes an empty field because string concatenation
        /// treats null as empty, and two units with the same five values get the same key.
        /// </summary>
        public string GetChiave()
        {
            return codice_fiscale
            + "|" + sezione
            + "|" + foglio
            + "|" + particella
            + "|" + sub;
        }

    }
    #endregion

    #region Nominativi

    /// <summary>
    /// One contact row with 32 tagged columns, Ordine 1 to 32; tax rates, flags and bank codes are
    /// all kept as unparsed text.
    /// </summary>
    public class CNominativo
    {
        //--------------------------------
        //Nominativo

        [CAnnotationPerCsv(Ordine = 1, Titolo = "Titolo")]
        public string Titolo { get; set; }
        [CAnnotationPerCsv(Ordine = 2, Titolo = "Codice")]
        public string Codice { get; set; }//univoco
        [CAnnotationPerCsv(Ordine = 3, Titolo = "Cognome")]
        public string Cognome { get; set; }
        [CAnnotationPerCsv(Ordine = 4, Titolo = "Nome")]
        public string Nome { get; set; }
        [CAnnotationPerCsv(Ordine = 5, Titolo = "Ragione sociale")]
        public string RagioneSociale { get; set; }
        [CAnnotationPerCsv(Ordine = 6, Titolo = "Codice fiscale")]
        public string CodiceFiscale { get; set; }
        [CAnnotationPerCsv(Ordine = 7, Titolo = "Partita Iva")]
        public string PartitaIva { get; set; }
        [CAnnotationPerCsv(Ordine = 8, Titolo = "Presso")]
        public string Presso { get; set; }
        [CAnnotationPerCsv(Ordine = 9, Titolo = "Indirizzo")]
        public string Indirizzo { get; set; }
        [CAnnotationPerCsv(Ordine = 10, Titolo = "NumeroCivico")]
        public string NumeroCivico { get; set; }
        [CAnnotationPerCsv(Ordine = 11, Titolo = "cap")]
        public string Cap { get; set; }
        [CAnnotationPerCsv(Ordine = 12, Titolo = "Città")]
        public string Citta { get; set; }
        [CAnnotationPerCsv(Ordine = 13, Titolo = "Località")]
        public string Localita { get; set; }
        [CAnnotationPerCsv(Ordine = 14, Titolo = "Provincia")]
        public string Provincia { get; set; }
        [CAnnotationPerCsv(Ordine = 15, Titolo = "Codice nazione")]
        public string CodiceNazione { get; set; }
        [CAnnotationPerCsv(Ordine = 16, Titolo = "Regime Fiscale")]
        public string RegimeFiscale { get; set; }
        [CAnnotationPerCsv(Ordine = 17, Titolo = "Codice Tributo F24")]
        public string CodiceTributoF24 { get; set; }
        [CAnnotationPerCsv(Ordine = 18, Titolo = "PercentualeRA")]
        public string PercentualeRA { get; set; }
        [CAnnotationPerCsv(Ordine = 19, Titolo = "PercentualeIVA")]
        public string PercentualeIVA { get; set; }
        [CAnnotationPerCsv(Ordine = 20, Titolo = "PercentualeRP")]
        public string PercentualeRP { get; set; }
        [CAnnotationPerCsv(Ordine = 21, Titolo = "ApplicaRASuRP")]
        public string ApplicaRASuRP { get; set; }
        [CAnnotationPerCsv(Ordine = 22, Titolo = "Tel1")]
        public string Tel1 { get; set; }
        [CAnnotationPerCsv(Ordine = 23, Titolo = "Tel2")]
        public string Tel2 { get; set; }
        [CAnnotationPerCsv(Ordine = 24, Titolo = "Cell1")]
        public string Cell1 { get; set; }
        [CAnnotationPerCsv(Ordine = 25, Titolo = "Cell2")]
        public string Cell2 { get; set; }
        [CAnnotationPerCsv(Ordine = 26, Titolo = "Fax")]
        public string Fax { get; set; }
        [CAnnotationPerCsv(Ordine = 27, Titolo = "Email1")]
        public string Email1 { get; set; }
        [CAnnotationPerCsv(Ordine = 28, Titolo = "Email2")]
        public string Email2 { get; set; }
        [CAnnotationPerCsv(Ordine = 29, Titolo = "www")]
        public string Www { get; set; }
        [CAnnotationPerCsv(Ordine = 30, Titolo = "iban1")]
        public string Iban1 { get; set; }
        [CAnnotationPerCsv(Ordine = 31, Titolo = "iban2")]
        public string Iban2 { get; set; }
        [CAnnotationPerCsv(Ordine = 32, Titolo = "whatsapp")]
        public string Whatsapp { get; set; }
    }

    #endregion

    /// <summary>
    /// Thousandths row: five identifying columns (Ordine 1 to 5), then five repeated table blocks
    /// of seven columns each. Block k starts at Ordine 6 + 7 × (k − 1), so block 3 spans 20 to 26
    /// and block 5 spans 34 to 40.
    /// </summary>
    public class CMillesimi
    {
        [CAnnotationPerCsv(Ordine = 1, Titolo = "Cod_Condominio")]
        public string CodCond { get; set; }
        [CAnnotationPerCsv(Ordine = 2, Titolo = "NomeBreveEsercizio")]
        public string NomeEsercizio { get; set; }
        [CAnnotationPerCsv(Ordine = 3, Titolo = "Cod_Edificio")]
        public string CodEdificio { get; set; }
        [CAnnotationPerCsv(Ordine = 4, Titolo = "Cod_Scala")]
        public string CodScala { get; set; }
        [CAnnotationPerCsv(Ordine = 5, Titolo = "Interno")]
        public string Interno { get; set; }



        /// <summary>
        /// Every block repeats the titles %PR, %IN, %USU, %NP and mill.; only Nome_Tab and Cod_Tab
        /// carry the block number, so renumbering any Ordine moves that column into another block's
        /// place.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 6, Titolo = "Nome_Tab1")]
        public string NomeTab1 { get; set; }
        [CAnnotationPerCsv(Ordine = 7, Titolo = "Cod_Tab1")]
        public string CodTab1 { get; set; }
        [CAnnotationPerCsv(Ordine = 8, Titolo = "%PR")]
        public string PercentPR1 { get; set; }
        [CAnnotationPerCsv(Ordine = 9, Titolo = "%IN")]
        public string PercentIN1 { get; set; }
        [CAnnotationPerCsv(Ordine = 10, Titolo = "%USU")]
        public string PercentUSU1 { get; set; }
        [CAnnotationPerCsv(Ordine = 11, Titolo = "%NP")]
        public string PercentNP1 { get; set; }
        [CAnnotationPerCsv(Ordine = 12, Titolo = "mill.")]
        public string Mill1 { get; set; }



        [CAnnotationPerCsv(Ordine = 13, Titolo = "Nome_Tab2")]
        public string NomeTab2 { get; set; }
        [CAnnotationPerCsv(Ordine = 14, Titolo = "Cod_Tab2")]
        public string CodTab2 { get; set; }
        [CAnnotationPerCsv(Ordine = 15, Titolo = "%PR")]
        public string PercentPR2 { get; set; }
        [CAnnotationPerCsv(Ordine = 16, Titolo = "%IN")]
        public string PercentIN2 { get; set; }
        [CAnnotationPerCsv(Ordine = 17, Titolo = "%USU")]
        public string PercentUSU2 { get; set; }
        [CAnnotationPerCsv(Ordine = 18, Titolo = "%NP")]
        public string PercentNP2 { get; set; }
        [CAnnotationPerCsv(Ordine = 19, Titolo = "mill.")]
        public string Mill2 { get; set; }


        [CAnnotationPerCsv(Ordine = 20, Titolo = "Nome_Tab3")]
        public string NomeTab3 { get; set; }
        [CAnnotationPerCsv(Ordine = 21, Titolo = "Cod_Tab3")]
        public string CodTab3 { get; set; }
        [CAnnotationPerCsv(Ordine = 22, Titolo = "%PR")]
        public string PercentPR3 { get; set; }
        [CAnnotationPerCsv(Ordine = 23, Titolo = "%IN")]
        public string PercentIN3 { get; set; }
        [CAnnotationPerCsv(Ordine = 24, Titolo = "%USU")]
        public string PercentUSU3 { get; set; }
        [CAnnotationPerCsv(Ordine = 25, Titolo = "%NP")]
        public string PercentNP3 { get; set; }
        [CAnnotationPerCsv(Ordine = 26, Titolo = "mill.")]
        public string Mill3 { get; set; }


        [CAnnotationPerCsv(Ordine = 27, Titolo = "Nome_Tab4")]
        public string NomeTab4 { get; set; }
        [CAnnotationPerCsv(Ordine = 28, Titolo = "Cod_Tab4")]
        public string CodTab4 { get; set; }
        [CAnnotationPerCsv(Ordine = 29, Titolo = "%PR")]
        public string PercentPR4 { get; set; }
        [CAnnotationPerCsv(Ordine = 30, Titolo = "%IN")]
        public string PercentIN4 { get; set; }
        [CAnnotationPerCsv(Ordine = 31, Titolo = "%USU")]
        public string PercentUSU4 { get; set; }
        [CAnnotationPerCsv(Ordine = 32, Titolo = "%NP")]
        public string PercentNP4 { get; set; }
        [CAnnotationPerCsv(Ordine = 33, Titolo = "mill.")]
        public string Mill4 { get; set; }


        [CAnnotationPerCsv(Ordine = 34, Titolo = "Nome_Tab5")]
        public string NomeTab5 { get; set; }
        [CAnnotationPerCsv(Ordine = 35, Titolo = "Cod_Tab5")]
        public string CodTab5 { get; set; }
        [CAnnotationPerCsv(Ordine = 36, Titolo = "%PR")]
        public string PercentPR5 { get; set; }
        [CAnnotationPerCsv(Ordine = 37, Titolo = "%IN")]
        public string PercentIN5 { get; set; }
        [CAnnotationPerCsv(Ordine = 38, Titolo = "%USU")]
        public string PercentUSU5 { get; set; }
        [CAnnotationPerCsv(Ordine = 39, Titolo = "%NP")]
        public string PercentNP5 { get; set; }
        [CAnnotationPerCsv(Ordine = 40, Titolo = "mill.")]
        public string Mill5 { get; set; }

    }


    #region Piano dei conti

    /// <summary>
    /// Financial year row with six text columns; the start and end dates are kept as strings and
    /// are not parsed here.
    /// </summary>
    public class CEsercizio
    {
        [CAnnotationPerCsv(Ordine = 1, Titolo = "Cod. Cond")]
        public string CodCond { get; set; }
        [CAnnotationPerCsv(Ordine = 2, Titolo = "Tipo ES.")]
        public string TipoEs { get; set; }// consuntivo # preventivo
        [CAnnotationPerCsv(Ordine = 3, Titolo = "Nome breve")]
        public string NomeBreve { get; set; }
        [CAnnotationPerCsv(Ordine = 4, Titolo = "Nome esteso")]
        public string NomeEsteso { get; set; }
        [CAnnotationPerCsv(Ordine = 5, Titolo = "Data inizio")]
        public string DataInizio { get; set; }
        [CAnnotationPerCsv(Ordine = 6, Titolo = "Data fine")]
        public string DataFine { get; set; }
    }

    /// <summary>
    /// Chart-of-accounts row of nine columns; Ordine 4 and 7 share the title Codice and are kept
    /// apart only by the properties Codice and CodiceSottocapitolo.
    /// </summary>
    public class CPianoDeiConti
    {
        [CAnnotationPerCsv(Ordine = 1, Titolo = "Cod. Cond")]
        public string CodCond { get; set; }
        [CAnnotationPerCsv(Ordine = 2, Titolo = "Nome breve")]
        public string NomeBreve { get; set; }
        [CAnnotationPerCsv(Ordine = 3, Titolo = "Tipo")]
        public string Tipo { get; set; }
        [CAnnotationPerCsv(Ordine = 4, Titolo = "Codice")]
        public string Codice { get; set; }
        [CAnnotationPerCsv(Ordine = 5, Titolo = "Nome Capitolo")]
        public string NomeCapitolo { get; set; }
        [CAnnotationPerCsv(Ordine = 6, Titolo = "Tab. Mill")]
        public string TabMill { get; set; }
        [CAnnotationPerCsv(Ordine = 7, Titolo = "Codice")]
        public string CodiceSottocapitolo { get; set; }
        [CAnnotationPerCsv(Ordine = 8, Titolo = "Nome sottocapitolo")]
        public string NomeSottocapitolo { get; set; }
        /// <summary>
        /// The forecast amount is kept as text, so its decimal separator is not interpreted here.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 9, Titolo = "Importo prev.")]
        public string ImportoPrev { get; set; }
    }

    #endregion

    #region Generatore CSV per partita doppia
    /// <summary>
    /// Stateless helpers that turn a list of tagged row objects into a CSV file; the column list is
    /// rebuilt by reflection on every call.
    /// </summary>
    public static class CGeneratoreCsvImportObridex
    {
        /// <summary>
        /// Ritorna l'esito dell'operazione e crea un file .csv para a pNomeFileCsvDaGenerare
        /// </summary>
        public static CEsitoOperazione GeneraCsvPerObridex<T>(List<T> pListaOggettiRigaCSV, string pNomeFileCsvDaGenerare, string pSeparatore = ";")
        {
            // Starts as success with an empty message and an undefined error type; only the catch
            // below changes it, so a run without exceptions reports ok.
            var esito = new CEsitoOperazione(EsitoOperazioneEnum.ok, TipoErroreEnum.nonDefinito, "");

            try
            {
                // The column list is computed as an argument inside the try, so a reflection
                // failure is caught and reported the same way as a write failure.
                CUtilityImportazione.CreateCsvFromClass(pListaOggettiRigaCSV, pNomeFileCsvDaGenerare, GetProprietaConTitoloOrdinate<T>(), pSeparatore);
            }
            catch (Exception ex)
            {
                // Records the exception with a context string ending in the row type's name, for
                // example "... - CCondominio" for a list of CCondominio, instead of rethrowing;
                // callers must check the returned result.
                esito.AssegnaEsitoDaEccezione(ex, "CGeneratoreCsvImportObridex - GeneraCsvPerObridex - " + typeof(T).Name);
            }


            // Returns ok when the write completed, otherwise the outcome filled in from the caught
            // exception.
            return esito;
        }



        /// <summary>
        /// Ritorna il nome delle proprietà che hanno CAnnotationPerCsv ordinati per l'ordine assegnato
        /// </summary>
        public static List<CProprietaConTitolo> GetProprietaConTitoloOrdinate<T>()
        {
            // Filled in the same order as the sorted properties. The filter drops untagged members
            // such as percentuale_proprieta, and OrderBy is stable, so two tags with the same
            // Ordine keep the order in which reflection returned them.
            var proprietaConTitolo = new List<CProprietaConTitolo>();
            // Restituisce i nomi di tutte le proprietà della classe che hanno un'annotazione CAnnotationPerCsv ordinati per l'ordine
            var proprieta = typeof(T).GetProperties()
            .Where(p => p.GetCustomAttributes(typeof(CAnnotationPerCsv), true).Any())
            .OrderBy(p => (p.GetCustomAttributes(typeof(CAnnotationPerCsv), true).FirstOrDefault() as CAnnotationPerCsv)?.Ordine ?? int.MaxValue)
            .ToList();

            CAnnotationPerCsv attribute;

            // Reads each property's tag a second time to fetch its Titolo; the sort above used
            // only Ordine.
            foreach (var property in proprieta)
            {
                // Cannot be null here: every property in the list passed the tag filter, and
                // AllowMultiple = false rules out a second tag.
                attribute = property.GetCustomAttribute<CAnnotationPerCsv>();

                // Pairs the property with its title only; Ordine is not stored, because the
                // position in the list already encodes it.
                proprietaConTitolo.Add(new CProprietaConTitolo(property, attribute.Titolo));
            }

            // If T has no tagged properties the list is empty, and that is not treated as an error
            // here.
            return proprietaConTitolo;
        }

    }
    #endregion
}

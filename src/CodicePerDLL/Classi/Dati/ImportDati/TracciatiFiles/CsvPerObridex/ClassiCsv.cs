/*
 * Declares plain row classes for two CSV layouts and one small record. Each annotated property
 * pairs an Ordine number with a Titolo column heading through CAnnotationPerCsv. CPianoDeiContiCSV
 * holds one row of a chart-of-accounts export. CUnitaImmobiliareCSV holds one property-unit row,
 * plus working fields without the attribute and a composite key method. CUITipo links a unit id of
 * type object to two integer values. The classes do not reference each other; only the
 * IdUnitaImmobiliare property name and type match between the unit row and CUITipo.
 */
using System;
using SolteDex.Classi.Dati.ImportDati;


namespace CodicePerDLL.Classi.Dati.ImportDati.TracciatiFiles.CsvPerObridex
{
    /// <summary>
    /// One chart-of-accounts row. Most columns are strings, so identifiers and amounts stay as raw
    /// text here.
    /// </summary>
    public class CPianoDeiContiCSV
    {
        [CAnnotationPerCsv(Ordine = 10, Titolo = "Id_Bilancio")]
        public string id_bilancio { get; set; }

        [CAnnotationPerCsv(Ordine = 20, Titolo = "Cod. Cond")]
        public string CodCond { get; set; }

        [CAnnotationPerCsv(Ordine = 30, Titolo = "Nome breve esercizio")]
        public string NomeBreve { get; set; }

        [CAnnotationPerCsv(Ordine = 35, Titolo = "Id_Capitolo")]
        public string id_capitolo { get; set; }

        [CAnnotationPerCsv(Ordine = 40, Titolo = "Tipo")]
        public string Tipo { get; set; }

        /// <summary>
        /// Codice is one of only two numeric columns in this class, so a value read into it must
        /// fit an Int32 rather than stay as text.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 50, Titolo = "Codice capitolo")]
        public Int32 Codice { get; set; }

        [CAnnotationPerCsv(Ordine = 60, Titolo = "Nome capitolo")]
        public string NomeCapitolo { get; set; }

        [CAnnotationPerCsv(Ordine = 65, Titolo = "Id_Tabella")]
        public string id_tabella { get; set; }

        [CAnnotationPerCsv(Ordine = 70, Titolo = "Codice tabella")]
        public string TabMill { get; set; }

        [CAnnotationPerCsv(Ordine = 80, Titolo = "Id_Sottocapitolo")]
        public string id_sottocapitolo { get; set; }

        [CAnnotationPerCsv(Ordine = 80, Titolo = "Codice sottocapitolo")]
        public int CodiceSottocapitolo { get; set; }

        [CAnnotationPerCsv(Ordine = 90, Titolo = "Nome sottocapitolo")]
        public string NomeSottocapitolo { get; set; }

        /// <summary>
        /// ImportoPrev is a string, so nothing in this class parses or checks the amount's number
        /// format.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 100, Titolo = "Importo prev.")]
        public string ImportoPrev { get; set; }
    }


    /// <summary>
    /// One property-unit row. It combines building, stair, cadastral, ownership and owner-identity
    /// columns with extra fields that carry no CSV attribute.
    /// </summary>
    public class CUnitaImmobiliareCSV
    {
        [CAnnotationPerCsv(Ordine = 0, Titolo = "Id")]
        public string Id { get; set; }

        [CAnnotationPerCsv(Ordine = 10, Titolo = "Id_Condominio")]
        public string id_condominio { get; set; }
        /// <summary>
        /// The building and stair code and name properties start with fixed placeholder text. A new
        /// instance keeps that text until a value is assigned, instead of null.
        /// </summary>
        [CAnnotationPerCsv(Ordine = 30, Titolo = "Cod_Edificio")]
        public string cod_edificio { get; set; } = "??";

        [CAnnotationPerCsv(Ordine = 40, Titolo = "nome_edificio")]
        public string nome_edificio { get; set; } = "Da specificare";

        [CAnnotationPerCsv(Ordine = 50, Titolo = "Cod_Scala")]
        public string cod_scala { get; set; } = "??";

        [CAnnotationPerCsv(Ordine = 60, Titolo = "nome_scala")]
        public string nome_scala { get; set; } = "Da specificare";
        [CAnnotationPerCsv(Ordine = 70, Titolo = "Interno")]
        public string interno { get; set; }

        [CAnnotationPerCsv(Ordine = 80, Titolo = "Tipo cat.")]
        public string tipo_cat { get; set; }

        [CAnnotationPerCsv(Ordine = 90, Titolo = "Tipo UI")]
        public string tipo_ui { get; set; }

        [CAnnotationPerCsv(Ordine = 100, Titolo = "Piano")]
        public string piano { get; set; }

        [CAnnotationPerCsv(Ordine = 110, Titolo = "Tipo Abit.")]
        public string tipo_abit { get; set; }

        [CAnnotationPerCsv(Ordine = 120, Titolo = "mill. PR")]
        public string mill_pr { get; set; }

        [CAnnotationPerCsv(Ordine = 130, Titolo = "Sezione")]
        public string sezione { get; set; }

        [CAnnotationPerCsv(Ordine = 140, Titolo = "Foglio")]
        public string foglio { get; set; }

        [CAnnotationPerCsv(Ordine = 150, Titolo = "Particella")]
        public string particella { get; set; }

        [CAnnotationPerCsv(Ordine = 160, Titolo = "Est_particella")]
        public string est_particella { get; set; }

        [CAnnotationPerCsv(Ordine = 170, Titolo = "Sub.")]
        public string sub { get; set; }

        [CAnnotationPerCsv(Ordine = 180, Titolo = "Ruolo")]
        public string ruolo { get; set; }

        [CAnnotationPerCsv(Ordine = 190, Titolo = "% reg")]
        public string percent_reg { get; set; }

        [CAnnotationPerCsv(Ordine = 200, Titolo = "% det")]
        public string percent_det { get; set; }

        [CAnnotationPerCsv(Ordine = 210, Titolo = "% bil")]
        public string percent_bil { get; set; }

        [CAnnotationPerCsv(Ordine = 230, Titolo = "Id_Nominativo")]
        public string id_nominativo { get; set; }

        [CAnnotationPerCsv(Ordine = 240, Titolo = "Cognome")]
        public string cognome { get; set; }

        [CAnnotationPerCsv(Ordine = 250, Titolo = "Nome")]
        public string nome { get; set; }

        [CAnnotationPerCsv(Ordine = 260, Titolo = "Ragione sociale")]
        public string ragione_sociale { get; set; }

        [CAnnotationPerCsv(Ordine = 270, Titolo = "Codice fiscale")]
        public string codice_fiscale { get; set; }

        [CAnnotationPerCsv(Ordine = 280, Titolo = "Partita Iva")]
        public string partita_iva { get; set; }

        [CAnnotationPerCsv(Ordine = 290, Titolo = "CodiceUnita")]
        public string codice_unita { get; set; }


        [CAnnotationPerCsv(Ordine = 290, Titolo = "Categoria")]
        public string categoria { get; set; }

        [CAnnotationPerCsv(Ordine = 300, Titolo = "Classe")]
        public string classe { get; set; }

        [CAnnotationPerCsv(Ordine = 310, Titolo = "Consistenza")]
        public string consistenza { get; set; }

        [CAnnotationPerCsv(Ordine = 320, Titolo = "Rendita")]
        public string rendita { get; set; }

        [CAnnotationPerCsv(Ordine = 320, Titolo = "PartitaCatastale")]
        public string partita_catastale { get; set; }
        /// <summary>
        /// This property and the four after it have no CAnnotationPerCsv attribute, so they carry
        /// no Ordine or Titolo column mapping.
        /// </summary>
        public decimal importo_spesa { get; set; }
        public decimal percentuale_proprieta { get; set; }

        /// <summary>
        /// Joins five fields with '|' in a fixed order: codice_fiscale, sezione, foglio,
        /// particella, sub. For example, "X1", null, "12", "345", "6" gives "X1||12|345|6", because
        /// C# concatenation treats null as empty. Two rows that match in all five fields produce
        /// the same key.
        /// </summary>
        public string GetChiave() { return codice_fiscale + "|" + sezione + "|" + foglio + "|" + particella + "|" + sub;}

        /// <summary>
        /// Both ids are typed object, so the class puts no rule on the id's runtime type.
        /// </summary>
        public object IdCondominio { get; set; }
        public object IdUnitaImmobiliare { get; set; }

        /// <summary>
        /// A plain flag with no CSV attribute, so it carries no column mapping; it defaults to
        /// false until assigned.
        /// </summary>
        public bool CodiceFiscalePresente { get; set; }
    }

    /// <summary>
    /// Pairs a unit id with two integers, Tipologia and PresenzaNonPrincipali. The id has the same
    /// name and object type as CUnitaImmobiliareCSV.IdUnitaImmobiliare.
    /// </summary>
    public class CUITipo
    {
        public object IdUnitaImmobiliare { get; set; }

        public int Tipologia { get; set; }

        public int PresenzaNonPrincipali { get; set; }
    }


}

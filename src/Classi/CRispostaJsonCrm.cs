/*
 * Json.NET data shapes for replies from a CRM API: a generic reply with a return code and
 * contents, a customer-record reply, a demo-registration reply, a list of condominiums, and a
 * services catalogue with priced variants. Property names mirror the JSON keys, and JsonProperty
 * is used where a key cannot be a plain C# name.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace SolteDex.Classi
{
    public class CRispostaJsonApiCrm
    {
        /// <summary>
        /// The JSON key return is a C# keyword, so it is mapped onto return_code; the other
        /// properties bind by their own names.
        /// </summary>
        [JsonProperty("return")]
        public int return_code { get; set; }
        public string contents { get; set; }
        public string cod_cliente { get; set; }
        public string pwd { get; set; }
    }

    public class CRispostaJsonApiGetAnagraficaDaCrm
    {
        public string ragione_sociale { get; set; }
        public string iva { get; set; }
        public string cf { get; set; }
        public string email { get; set; }
        public string pec { get; set; }
        public string sdi { get; set; }
        public string indirizzo { get; set; }
        public string civico { get; set; }
        public string cap { get; set; }
        public string comune { get; set; }
        public string provincia { get; set; }
        public string telefono { get; set; }
        public string cellulare { get; set; }
        public int demo { get; set; }
        public string profilo { get; set; }
        public string data_inserimento { get; set; }
        /// <summary>
        /// Here the same key is bound to a property written with the @ escape, so in code it reads
        /// as return.
        /// </summary>
        [JsonProperty("return")]
        public int @return { get; set; }
    }

    public class CRispostaJsonApiInserimentoDemo
    {
        [JsonProperty("return")]
        public int return_code { get; set; }
        public string contents { get; set; }
        public string ragione_sociale { get; set; }
        public string iva { get; set; }
        public string cf { get; set; }
        public string email { get; set; }
        public string pec { get; set; }
        public string sdi { get; set; }
        public string indirizzo { get; set; }
        public string civico { get; set; }
        public string cap { get; set; }
        public string comune { get; set; }
        public string provincia { get; set; }
        public string telefono { get; set; }
        public string cellulare { get; set; }
        public string data_inserimento { get; set; }
        public int demo { get; set; }
        public string username { get; set; }
        public string pwd { get; set; }
    }

    public class CRispostaJsonApiCrmCondomini
    {
        [JsonProperty("return")]
        public int return_code { get; set; }
        public string contents { get; set; }
        public List<CCondominiDaCrm> condomini { get; set; }
    }

    public class CServizioCrmVariante
    {
        public string CodiceVariante { get; set; }
        public string NomeVariante { get; set; }
        /// <summary>
        /// The price and the Default flag arrive as strings, not as numbers or bools.
        /// </summary>
        public string Prezzo { get; set; }
        public string Default { get; set; }
    }

    public class CServizioCrm
    {
        public string Nome { get; set; }
        public string Condomini { get; set; }
        public string Fiscali { get; set; }
        public string Rateo { get; set; }
        public List<CServizioCrmVariante> Varianti { get; set; }
    }

    public class CRispostaJsonAnagraficaServizi
    {
        /// <summary>
        /// This reply uses the key Return with a capital R; Json.NET falls back to a
        /// case-insensitive match when there is no exact one, so either spelling binds.
        /// </summary>
        [JsonProperty("Return")]
        public int return_code { get; set; }
        /// <summary>
        /// Services keyed by the property names of the JSON object, each with its own list of
        /// variants.
        /// </summary>
        public Dictionary<string,CServizioCrm> Servizi { get; set; }
    }
}

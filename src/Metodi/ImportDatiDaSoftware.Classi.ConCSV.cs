/*
 * Carries the settings and imported rows of one data import request, and decides whether subaltern
 * handling can be turned on. That decision applies only to Danea_1 registry imports. It is enabled
 * only when no owner record repeats a subaltern value.
 */
using CodicePerDLL.Classi.Dati.ImportDati.TracciatiFiles.CsvPerObridex;
using SolteDex.Classi.Dati.ImportDatiDaGC;
using System.Collections.Generic;
using System.Linq;

namespace SolteDex.Classi
{
    public class CReqImportDatiPerObridex
    {
        public string PercorsoFileDaImportare { get; set; } = "";
        public TipoFileCLPC_MRDOC TipoFile { get; set; } = TipoFileCLPC_MRDOC.NonDefinito;
        public SoftwareImportAnagraficheEnum TipoFileAna { get; set; } = SoftwareImportAnagraficheEnum.NonDefinito;
        public string PercorsoFileComuni { get; set; } = "";
        public bool EffettuaVerificheCatastoAdE { get; set; } = true;
        public bool CreaAnagraficheSenzaCF { get; set; } = false;
        /// <summary>
        /// Unlike the other lists this defaults to null, so it must be assigned before
        /// VerificaSubalterniMultipli runs on a Danea_1 import, since Where is then called on it.
        /// </summary>
        public List<CNominativoCSV> AnagraficheUlteriori { get; set; } = null;
        public List<CCondominioCSV> Condomini { get; set; } = new List<CCondominioCSV>();
        public List<CRigaDettaglioExcelMrDoc> DatiMrDoc { get; set; } = new List<CRigaDettaglioExcelMrDoc>();
        public bool AbilitaGestioneSubalterni { get; set; } = false;

        /// <summary>
        /// Sets AbilitaGestioneSubalterni as the result rather than returning it, and overwrites
        /// any previous value on every call.
        /// </summary>
        public void VerificaSubalterniMultipli()
        {
            if (TipoFileAna != SoftwareImportAnagraficheEnum.Danea_1)
            {
                AbilitaGestioneSubalterni = false;
                return;
            }
            var strjson = Newtonsoft.Json.JsonConvert.SerializeObject(AnagraficheUlteriori);
            var HowSubalternos = new HashSet<string>();
            // Only records with Ruolo "Pr" are checked, and null or empty subalterni are ignored.
            // For example, "1", "2", "1" fails on the second "1" because HashSet.Add returns
            // false, which disables the flag.
            foreach (var ana in AnagraficheUlteriori.Where(x => x.Ruolo == "Pr"))
            {
                if (!string.IsNullOrEmpty(ana.Subalterno))
                {
                    if (!HowSubalternos.Add(ana.Subalterno))
                    {
                        AbilitaGestioneSubalterni = false;
                        return; // Indice esiste già
                    }
                }
            }
            AbilitaGestioneSubalterni = true;
        }
    }

}

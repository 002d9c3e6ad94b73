using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SolteDex.Classi
{
    public class CListino
    {
        public string idlistino { get; set; }
        public string nome { get; set; }
        public string codice { get; set; }
        public string descr_listino { get; set; }
        public string importo_totale { get; set; }
        public string descr_importo_totale { get; set; }
        public string importo_sconto { get; set; }
        public string descr_importo_sconto { get; set; }
        public object data_inizio { get; set; }
        public object data_fine { get; set; }
        public int attivo { get; set; }
        public List<CServizioListino> servizi { get; set; }

    }

    public class CServizioListino
    {
        public string idservizio { get; set; }
        public string idvariante { get; set; }
        public string importo { get; set; }
        public string nomeservizio { get; set; }
        public string nomevariante { get; set; }
        public string ft_codice { get; set; }

        /// <summary>
        /// Richiede Importo ANNUALE del servizio, ritorna il rateo in base alle date.
        /// </summary>
        /// <param name="pDallaData">Tagliare dal giorno in base a cui calcolare l'importo. Null verrà considerato il giorno corrente</param>
        /// <param name="pAllaData">Tagliare al giorno in base a cui calcolare l'importo. Null verrà considerato l'ultimo giorno dell'anno</param>
        public static double CalcolaRateo(double pImporto, DateTime? pDallaData = null, DateTime? pAllaData = null)
        {
            // The default end is 31 December of the current year, whatever year pDallaData falls
            // in.
            DateTime defaultData = new DateTime(DateTime.Now.Year, 12, 31);
            DateTime dataFinale = pAllaData ?? defaultData;
            DateTime dataIniziale = pDallaData ?? DateTime.Today;

            // Daily share is the annual amount over 365, even in leap years, times whole days with
            // the end day excluded. 365.00 from 1 to 31 December gives 30 days, so 30.00; an end
            // before the start gives a negative result.
            var risultato = pImporto / 365 * (dataFinale - dataIniziale).Days;
            risultato = Math.Round(risultato, 2);

            return risultato;
        }
    }
}

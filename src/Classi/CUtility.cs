using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SolteDex.Classi
{
    public static class CUtility
    {
        /// <summary>
        /// Cartella dell'utente Windows (ApplicationData) riservata al prodotto, creata se non esiste
        /// </summary>
        public static string GetPercorsoCartellaUtenteWindows()
        {
            string resp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CIstanza.nomeProdotto);
            Directory.CreateDirectory(resp);
            return resp;
        }

        /// <summary>
        /// Cartella temporanea in cui appoggiare i file di lavoro
        /// </summary>
        public static string GetPercorsoTemporaneo()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Colore con cui visualizzare un servizio nello stato indicato
        /// </summary>
        public static Color GetColoreStatoServizio(StatoScadenzaServizioEnum pStato)
        {
            Color resp;
            switch (pStato)
            {
                case StatoScadenzaServizioEnum.tuttoOK: resp = Color.LightGreen; break;
                case StatoScadenzaServizioEnum.nonAttivo: resp = CIstanza.coloreNonLicenziati; break;
                case StatoScadenzaServizioEnum.sospeso: resp = Color.Orange; break;
                case StatoScadenzaServizioEnum.scaduto: resp = Color.LightCoral; break;
                case StatoScadenzaServizioEnum.scadutoInTolleranza: resp = Color.Gold; break;
                case StatoScadenzaServizioEnum.inScadenza: resp = Color.Khaki; break;
                default: resp = Color.White; break;
            }
            return resp;
        }

        /// <summary>
        /// Mostra un messaggio all'utente e ne restituisce la risposta
        /// </summary>
        /// <param name="pPulsantePredefinito">indice del pulsante predefinito (-1: il primo)</param>
        public static DialogResult CaronteMessageBox(string pTesto, string pTitolo, MessageBoxButtons pPulsanti, MessageBoxIcon pIcona, int pPulsantePredefinito = -1)
        {
            MessageBoxDefaultButton pulsante = pPulsantePredefinito > 0 ? (MessageBoxDefaultButton)(pPulsantePredefinito << 8) : MessageBoxDefaultButton.Button1;
            return MessageBox.Show(pTesto, pTitolo, pPulsanti, pIcona, pulsante);
        }
    }
}

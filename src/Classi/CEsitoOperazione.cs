using System;

namespace SolteDex.Classi
{
    /// <summary>
    /// Esito di un'operazione con l'eventuale errore e un dato aggiuntivo restituito
    /// </summary>
    public class CEsitoOperazione
    {
        public EsitoOperazioneEnum esito { get; set; } = EsitoOperazioneEnum.ok;
        public TipoErroreEnum codiceErrore { get; set; } = TipoErroreEnum.nonDefinito;
        public string descrizione { get; set; } = "";
        public object datoAggiuntivo { get; set; }

        public CEsitoOperazione() { }

        public CEsitoOperazione(EsitoOperazioneEnum pEsito, TipoErroreEnum pCodiceErrore, string pDescrizione)
        {
            esito = pEsito;
            codiceErrore = pCodiceErrore;
            descrizione = pDescrizione;
        }

        /// <summary>
        /// Imposta l'esito in errore riportando il contesto e il messaggio dell'eccezione
        /// </summary>
        public void AssegnaEsitoDaEccezione(Exception pEccezione, string pContesto)
        {
            esito = EsitoOperazioneEnum.errore;
            descrizione = string.Format("Errore in {0}: {1}", pContesto, pEccezione.Message);
        }
    }
}

/*
 * Models request and response trees for Poste BPIOL bank statement retrieval, where each
 * condominium owns a list of current accounts. Each account keeps a back reference to its
 * condominium through SetPadre, which the Aggiungi methods set before adding it. Requests carry
 * date ranges and are checked by Validazione. Responses pair each account with an operation
 * outcome.
 */
using System;
using System.Collections.Generic;

namespace SolteDex.Classi
{
    /// <summary>
    /// Shared identity of a condominium, and ToString formats it for the validation messages.
    /// </summary>
    public abstract class CBPIOLBaseCondominio
    {
        public string CodiceAzienda { get; set; } //Sia in richiesta che risposta
        public string Descrizione { get; set; }
        public string CodiceFiscale { get; set; }

        public override string ToString()
        {
            return $"Codice:{CodiceAzienda} CF:{CodiceFiscale} '{Descrizione}'";
        }
    }

    public abstract class CBPIOLBaseContoCorrente
    {
        /// <summary>
        /// Set only through SetPadre; it stays null for accounts built directly instead of through
        /// an Aggiungi method.
        /// </summary>
        private CBPIOLBaseCondominio _padre;

        public string Iban { get; set; }
        public PosteBPIOLTipoDocumento TipoFile { get; set; }
        public string FileOutput { get; set; }
        public void SetPadre(CBPIOLBaseCondominio pPadre)
        {
            _padre = pPadre;
        }

        public CBPIOLBaseCondominio GetCondominio()
        {
            return _padre;
        }
    }

    public class CBPIOLRichiestaCondominio : CBPIOLBaseCondominio
    {

        /// <summary>
        /// Adds an account of the 896 variant, which also stores which date the movements are
        /// extracted by. It is accepted by ContiCorrenti, so the 896 type derives from
        /// CBPIOLRichiestaContoCorrente.
        /// </summary>
        public CBPIOLRichiestaCondominio AggiungiContoCorrente896(string iban, PosteBPIOLTipoDocumento tipoFile, DateTime dallaData, DateTime allaData, string fileOutput, EnumTipoDataEstrazioneListaMovimenti tipoData = EnumTipoDataEstrazioneListaMovimenti.Data_accredito)
        {

            var cc = new CBPIOLRichiestaContoCorrente896()
            {
                Iban = iban,
                TipoFile = tipoFile,
                DallaData = dallaData,
                AllaData = allaData,
                FileOutput = fileOutput,
                TipoData = tipoData
            };
            cc.SetPadre(this);
            ContiCorrenti.Add(cc);
            // Returning the same instance lets calls be chained to add several accounts.
            return this;
        }

        public CBPIOLRichiestaCondominio AggiungiContoCorrente(string iban, PosteBPIOLTipoDocumento tipoFile, DateTime dallaData, DateTime allaData, string fileOutput)
        {

            var cc = new CBPIOLRichiestaContoCorrente()
            {
                Iban = iban,
                TipoFile = tipoFile,
                DallaData = dallaData,
                AllaData = allaData,
                FileOutput = fileOutput
            };
            cc.SetPadre(this);
            ContiCorrenti.Add(cc);
            return this;
        }

        /// <summary>
        /// Starts from an ok outcome tagged with the company code. It adds a separate error
        /// sub-outcome for a missing code and for a null or empty account list, so both errors can
        /// appear together.
        /// </summary>
        public CEsitoOperazione Validazione()
        {
            var eValidazione = new CEsitoOperazione(EsitoOperazioneEnum.ok, "Validazione condominio");
            eValidazione.identificativo = CodiceAzienda;
            if (string.IsNullOrEmpty(CodiceAzienda)) eValidazione.AggiungiSottoEsito(new CEsitoOperazione(EsitoOperazioneEnum.errore, $"Per il condominio {this} non è stata specificato il codice azienda"), true);
            if (ContiCorrenti == null || ContiCorrenti.Count == 0) eValidazione.AggiungiSottoEsito(new CEsitoOperazione(EsitoOperazioneEnum.errore, $"Per il condominio {this} non sono stati specificati i conti correnti"), true);
            return eValidazione;
        }
        public List<CBPIOLRichiestaContoCorrente> ContiCorrenti { get; set; } = new List<CBPIOLRichiestaContoCorrente>();
    }
    public class CBPIOLRispostaCondominio : CBPIOLBaseCondominio
    {
        /// <summary>
        /// Unlike the request version this returns nothing, so calls cannot be chained. Each
        /// account carries its own outcome.
        /// </summary>
        public void AggiungiContoCorrente(string iban, PosteBPIOLTipoDocumento tipoFile, string fileOutput, CEsitoOperazione pEsito)
        {
            var cc = new CBPIOLRispostaContoCorrente()
            {
                Iban = iban,
                TipoFile = tipoFile,
                FileOutput = fileOutput,
                Esito = pEsito,
            };
            cc.SetPadre(this);
            ContiCorrenti.Add(cc);
        }
        public List<CBPIOLRispostaContoCorrente> ContiCorrenti { get; set; } = new List<CBPIOLRispostaContoCorrente>();
    }

}

/*
 * Defines enumerations for the program with explicit integer values, mostly in steps of ten, and
 * every enum has a member at zero, which is the default value an unassigned field of that type
 * holds.
 */
namespace SolteDex.Classi
{
    /// <summary>
    /// Explicit numbers keep each member's value fixed even if the members are reordered.
    /// </summary>
    public enum StatoScadenzaServizioEnum { tuttoOK = 0, nonAttivo = 20, sospeso = 30, scaduto = 40, scadutoInTolleranza = 50, inScadenza = 60 }

    public enum TipoFatturazioneEnum { nonDefinito = 0, fatturaAlloStudio = 10, fatturaAlCondominio = 20 }

    public enum TipoParametroEnum { normale = 0, file = 10, fileZippato = 20, fileArray = 30 }

    public enum EsitoOperazioneEnum { ok = 0, errore = 10 }

    public enum TipoErroreEnum { nonDefinito = 0 }

    public enum TipoFileFiscaleEnum { nonDefinito = 0, fileCU = 10, file770 = 20, fileLavoriStraordinari = 30, fileModelloA56 = 40 }

    public enum TipoFileF24Enum { Versamenti = 0 }

    public enum CEsitoVerificaLicenzaEnum { nonPresente = 0, presente = 1, presenteMaPasswordErrata = 2 }

    public enum CRivenditoreEnum
    {
        /// <summary>
        /// Casting an integer with no matching member, such as 3, still gives a value of this type,
        /// because C# does not range-check enum casts.
        /// </summary>
        NonDefinito = 0, DALRINIXService = 1, DorriRa = 2, DALRINIXLab = 4, SOLROMEX = 5, BPM = 6, Serena = 7
    }


    public enum OperazioniDisponibiliEnum
    {
        nonDefinito = 0,
        downloadFattureElettroniche = 10, attivazioneSoggettiFiscali = 20, downloadTributiF24 = 30, attivazioneDeleghe = 40,
        certificazioniAU = 50, verificaDurc = 60, h24 = 70, duvri = 80, privacy = 90,
        segnalaErrore = 100, vmeet = 110, rilevatorePresenze = 120, invioTelematicoCU = 130, invioTelematico770 = 140, invioFileLavoriStraordinari = 150,
        /// <summary>
        /// The gaps of ten let 191 and 192 sit between 190 and 200 without renumbering the members
        /// that follow.
        /// </summary>
        cedFiscale = 160, invioModelloA56 = 170, postalizzazione = 180, verificaCatasto = 190, verificheCatastoObridex = 191, importaDatiDaCLPC = 192, ced = 200, pec = 210
    }

}

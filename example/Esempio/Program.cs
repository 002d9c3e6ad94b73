// Esempio d'uso di SolteDex contro lo stand-in del crm (stubs/CrmStandIn), il cui indirizzo è il primo argomento
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SolteDex.Classi;
using SolteDex.Classi.Dati.ImportDati;

public static class Esempio
{
    public static async Task Main(string[] args)
    {
        CIstanza.modalitaDebug = true;
        CIstanza.urlWebServiceDebug = (args.Length > 0 ? args[0] : "http://127.0.0.1:8089").TrimEnd('/');

        CIstanza.CaricaComuni();
        // Skip(1) leaves out the first element of the filtered list before each municipality is
        // printed as its name and cadastral code.
        Console.WriteLine("Comuni che iniziano per 'pa': " + string.Join(", ", CIstanza.GetComuniItaliaFiltered("pa").Skip(1).Select(c => c.nome + " (" + c.codiceCatastale + ")")));

        // The settings must be loaded here, because the license data and the profile list below
        // are both read from them.
        CIstanza.settings = CConfigurazione.Load();
        // profilo di prova se configurazione.json non ne contiene
        if (CIstanza.settings.lstProfili.Count == 0)
            CIstanza.settings.lstProfili.Add(new CConfigurazioneProfilo { codice_licenza = "000123", password_licenza = "prova" });
        // The loop below reads each profile's gestoreLicenza, so it has to run after this call.
        List<CSoggettoFiscale> condomini = await CIstanza.settings.CaricaDatiLicenza();
        foreach (CConfigurazioneProfilo profilo in CIstanza.settings.lstProfili)
        {
            CRispostaInfoLicenza licenza = profilo.gestoreLicenza.datiLicenza;
            Console.WriteLine("Profilo {0}: licenza {1}, servizi {2}, demo {3}", profilo.codice_licenza, licenza.esitoVerificaLicenza, licenza.lstServizi.Count, profilo.demo);
        }
        Console.WriteLine("Condomini licenziati: " + condomini.Count);

        CEsitoOperazione esito = await CRichiestaWebService.GetAnagraficaServizi();
        // The error description is added only when the outcome is not ok.
        Console.WriteLine("Catalogo servizi: {0}{1}", esito.esito, esito.esito == EsitoOperazioneEnum.ok ? "" : ", " + esito.descrizione);
        foreach (CServizio servizio in CIstanza.serviziCrm)
            Console.WriteLine("  {0}: {1}", servizio, string.Join(", ", servizio.varianti.Select(v => v.CodiceVariante)));

        string percorsoCsv = Path.Combine(Path.GetTempPath(), "condomini_obridex.csv");
        // Writes the two sample condomini to a CSV file in the temporary folder, and the outcome
        // is then printed with the file path.
        esito = CGeneratoreCsvImportObridex.GeneraCsvPerObridex(new List<CCondominio>
        {
            new CCondominio { codice = "C1", nome = "Condominio Aurora", c_fisc = "80012345678", comune = "Siena", provincia = "SI" },
            new CCondominio { codice = "C2", nome = "Condominio Borea", c_fisc = "80087654321", comune = "Padova", provincia = "PD" },
        }, percorsoCsv);
        Console.WriteLine("CSV per OBRIDEX: " + esito.esito + " " + percorsoCsv);
    }
}

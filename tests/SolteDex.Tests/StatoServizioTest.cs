/*
 * Checks how a licensed service's state is derived from its active and suspended flags, its expiry
 * date and its grace days. It also checks how that state drives the status message, the
 * VerificaSeAttivo result and a service's background colour within a profile. Condominium records
 * are checked against the simpler rule of active plus future expiry.
 */
using System;
using System.Collections.Generic;
using SolteDex.Classi;
using Xunit;

namespace SolteDex.Tests
{
    public class StatoServizioTest
    {
        /// <summary>
        /// Expiry is relative to now, so a negative day count means already expired. The code CAR
        /// is what links these records to the service built in the colour test.
        /// </summary>
        private static CDatiServizio Servizio(bool pAttivo, bool pSospeso, int pGiorniAllaScadenza, int pGiorniTolleranza = 0)
        {
            return new CDatiServizio { codiceServizio = "CAR", attivo = pAttivo, sospeso = pSospeso, dataScadenza = DateTime.Now.AddDays(pGiorniAllaScadenza), giorniTolleranza = pGiorniTolleranza };
        }

        [Fact]
        public void ServizioAttivo_ColoreDelProfilo()
        {
            CConfigurazioneProfilo profilo = new CConfigurazioneProfilo { codice_licenza = "000123" };
            profilo.gestoreLicenza = new CGestoreLicenze("000123", "segreta", true);
            profilo.gestoreLicenza.datiLicenza.lstServizi.Add(Servizio(true, false, 30));

            Assert.Equal("Servizio attivo", profilo.gestoreLicenza.datiLicenza.lstServizi[0].MessaggioStato());
            // CAR is in the licence's service list and is active, so it gets the tuttoOK colour.
            // OBR is not listed and gets the colour for unlicensed services.
            Assert.Equal(CUtility.GetColoreStatoServizio(StatoScadenzaServizioEnum.tuttoOK), new CServizio("CAR", "Caronte").getColoreSfondoServizio(profilo));
            Assert.Equal(CIstanza.coloreNonLicenziati, new CServizio("OBR", "Obridex").getColoreSfondoServizio(profilo));
        }

        [Fact]
        public void GetStato_SospesoScadutoInTolleranzaNonAttivo()
        {
            var casi = new List<Tuple<CDatiServizio, StatoScadenzaServizioEnum, bool>>
            {
                Tuple.Create(Servizio(true, true, 30), StatoScadenzaServizioEnum.sospeso, false),
                Tuple.Create(Servizio(true, false, -10, 5), StatoScadenzaServizioEnum.scaduto, false),
                Tuple.Create(Servizio(true, false, -3, 5), StatoScadenzaServizioEnum.scadutoInTolleranza, true),
                Tuple.Create(Servizio(false, false, 30), StatoScadenzaServizioEnum.nonAttivo, false),
            };
            foreach (var caso in casi)
            {
                Assert.Equal(caso.Item2, caso.Item1.getStato());
                Assert.Equal(caso.Item3, caso.Item1.VerificaSeAttivo());
                // For every case the message must match the state's own message, so the two stay
                // in step.
                Assert.Equal(CDatiServizio.GetMessaggioDaStato(caso.Item2), caso.Item1.MessaggioStato());
            }
        }

        [Fact]
        public void CondominioVerificaSeAttivo()
        {
            // Active with an expiry in the future passes; failing either condition gives false.
            Assert.True(new CDatiCondominio { attivo = true, dataScadenza = DateTime.Now.AddDays(1) }.VerificaSeAttivo());
            Assert.False(new CDatiCondominio { attivo = true, dataScadenza = DateTime.Now.AddDays(-1) }.VerificaSeAttivo());
            Assert.False(new CDatiCondominio { attivo = false, dataScadenza = DateTime.Now.AddDays(1) }.VerificaSeAttivo());
        }
    }
}

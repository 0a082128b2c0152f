/*
 * Checks that Etappe raises PropertyChanged only when a value really changes and starts as "nicht
 * verrechnet". Also checks the text Abrechnungsstatus gives for each eStatus value.
 */
using System;
using System.Collections.Generic;
using PRIDALOR.LANLAVIK;
using Xunit;

namespace LanlavikTests
{
    public class EtappeTests
    {
        [Fact]
        public void Etappe_NotifiesEachRealChange_StartsNichtVerrechnet()
        {
            var etappe = new Etappe("E1");
            var changed = new List<string>();
            etappe.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            Assert.Equal("nicht verrechnet", etappe.Status.sStatus);

            // The first four sets change values and raise one event each. The next four repeat the
            // same values and must raise none, so exactly four names are recorded in set order.
            // The repeated Status is a new Abrechnungsstatus object with the same status, and it
            // must still count as unchanged.
            etappe.Bezeichnung = "Rohbau";
            etappe.Datum = new DateTime(2024, 3, 1);
            etappe.Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.verrechnet);
            etappe.EtappeNr = "E2";
            etappe.Bezeichnung = "Rohbau";
            etappe.Datum = new DateTime(2024, 3, 1);
            etappe.Status = new Abrechnungsstatus(Abrechnungsstatus.eStatus.verrechnet);
            etappe.EtappeNr = "E2";

            Assert.Equal(new[] { "Bezeichnung", "Datum", "Status", "EtappeNr" }, changed);
            Assert.Equal("verrechnet", etappe.Status.sStatus);
        }

        /// <summary>
        /// A value outside the named ones, here 7, gives "unbekannt" rather than throwing.
        /// </summary>
        [Theory]
        [InlineData(Abrechnungsstatus.eStatus.inaktiv, "inaktiv")]
        [InlineData(Abrechnungsstatus.eStatus.nicht_verrechnet, "nicht verrechnet")]
        [InlineData(Abrechnungsstatus.eStatus.verrechnet, "verrechnet")]
        [InlineData(Abrechnungsstatus.eStatus.geplant, "geplant")]
        [InlineData((Abrechnungsstatus.eStatus)7, "unbekannt")]
        public void Abrechnungsstatus_Text(Abrechnungsstatus.eStatus status, string text)
        {
            Assert.Equal(text, new Abrechnungsstatus(status).sStatus);
        }
    }
}

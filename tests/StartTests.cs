/*
 * Checks the first start without saved settings: the program asks for both settings in turn, shows
 * the period and the number of unprocessed bookings from the test data, and leaves the batch
 * selection empty and disabled.
 */
using System.Windows.Forms;
using Xunit;

namespace AbacusSchnittstelle.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_zeigt_Zeitraum_und_Zahl_der_Buchungen_und_fragt_nach_den_Einstellungen()
        {
            Programm.Ausfuehren(p =>
            {
                p.Starte();
                // Both messages come from the start inside Starte, in this order, and Dialoge has
                // answered each one.
                Assert.Equal(new[] { "Bitte nehmen Sie erst die Grundeinstellungen für den Export vor", "Bitte nehmen Sie erst die Grundeinstellungen des Konterahmens vor" }, p.Dialoge.Meldungen);
                string text = p.Feld<Label>("labelControl1").Text;
                Assert.Matches(@"erster Tag:\s+01\.11\.2026\s+letzter Tag:\s*30\.11\.2026\s+unverarbeitete Buchungen: 5", text);
                Assert.True(p.Form.Visible);
                // With no settings there is nothing to choose, so the list has no items and is
                // switched off.
                Assert.Empty(p.Feld<ComboBox>("cboStapelAuswählen1").Items);
                Assert.False(p.Feld<ComboBox>("cboStapelAuswählen1").Enabled);
            });
        }
    }
}

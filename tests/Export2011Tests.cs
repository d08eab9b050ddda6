/*
 * Tests the booking-batch exports that write Entry elements, along with payment matching, monthly
 * reset and the partial-payment list. Each test starts a configured form with StarteEingerichtet,
 * clicks a button, and inspects the XML captured in p.LetzteDatei. Zeilen flattens each Entry into
 * "Beleg Konto Gegenkonto Betrag", so whole batches compare as string arrays. Probe buttons must
 * leave the data file unchanged. The generating buttons stamp bookings, which the tests read
 * through p.Buchung, so a second run exports nothing. Some tests modify Programm.Testdaten()
 * first, to cover missing ESR flags, doubled credit notes, missing debtors and special characters.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AbacusSchnittstelle.Tests
{
    public class Export2011Tests
    {
        /// <summary>Je Buchungszeile: Text2 (Beleg), Konto, Gegenkonto, Betrag.</summary>
        private static string[] Zeilen(string stapel)
        {
            // Element(...).Value throws as soon as an Entry lacks CollectiveInformation,
            // SingleInformation or one of the read children. A structural change in the export
            // therefore fails here, before any assertion runs.
            return XDocument.Parse(stapel).Descendants("Entry").Select(e =>
            {
                var sammel = e.Element("CollectiveInformation");
                return sammel.Element("Text2").Value + " " + sammel.Element("Account").Value + " " + e.Element("SingleInformation").Element("Account").Value
                    + " " + sammel.Element("AmountData").Element("Amount").Value;
            }).ToArray();
        }

        [Fact]
        public void Buchungsstapel_Probe_schreibt_die_Rechnungen_des_Monats_und_aendert_nichts()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                // Snapshot of the whole data file, so that the final assertion can prove the probe
                // wrote nothing back.
                string vorher = File.ReadAllText(p.Datendatei);
                p.Klicke("btnBuchungsstapelProbe");
                // The first recorded message is the question about moving the invoice date to the
                // central date, which is asked before any file is written.
                Assert.Equal("Möchten Sie das Datum der Rechnungserstellung auf das zentrale Datum verschieben?", p.Dialoge.Meldungen.First());
                // The file name is "AbacusExportProbe", then year and German month name, then a
                // timestamp of eight digits, an underscore and four digits. Single() also asserts
                // that exactly one file was written.
                Assert.Matches(@"AbacusExportProbe2026November\d{8}_\d{4}\.xml$", p.Dialoge.Dateien.Single());
                // Each invoice AR books its net amount to revenue 3200 or 3210 and its VAT to
                // 2200, both against the debtor account. For example, AR5001 books 100.00 plus
                // 8.10 (8.1 percent). The credit note GU7001 reverses the sides: 3200 and 2200
                // stand against debtor 10003, for 50.00 and 4.05.
                Assert.Equal(new[]
                {
                    "AR5001 10001 3200 100.00", "AR5001 10001 2200 8.10",
                    "AR5002 10002 3200 100.00", "AR5002 10002 2200 8.10", "AR5002 10002 3210 100.00", "AR5002 10002 2200 2.60",
                    "AR5003 10003 3200 300.00", "AR5003 10003 2200 24.30",
                    "GU7001 3200 10003 50.00", "GU7001 2200 10003 4.05",
                    "AR5004 10001 3200 500.00", "AR5004 10001 2200 40.50"
                }, Zeilen(p.LetzteDatei));
                Assert.Contains("<Text1>K-2026-11 Yoga Probst, Carla</Text1>", p.LetzteDatei);
                // The captured batch text holds the exact Text1 value shown and a TaskCount of 1.
                Assert.Contains("<TaskCount>1</TaskCount>", p.LetzteDatei);
                // The data file must be byte-for-byte unchanged after the probe.
                Assert.Equal(vorher, File.ReadAllText(p.Datendatei));
            });
        }

        [Fact]
        public void Buchungsstapel_nimmt_nur_Rechnungen_mit_ESR_und_jede_Buchung_einmal()
        {
            var daten = Programm.Testdaten();
            var buchungen = daten.Root.Elements("tblCashTermine").ToList();
            // Without processedSpecialESR the first booking is left out of the export, so the
            // expected list starts at AR5002 instead of AR5001.
            buchungen[0].SetAttributeValue("processedSpecialESR", null);
            // A second booking now carries credit group 7001 as well, but the expected list still
            // holds the GU7001 lines only once.
            buchungen[2].SetAttributeValue("GroupForGutschrift", "7001");
            // The ampersand and the umlaut test XML escaping. XDocument.Parse would fail on a raw
            // "&", and the Text1 value must read back unchanged.
            daten.Root.Elements("tblTeilnehmer").ElementAt(1).SetAttributeValue("DisplayName", "Beispiel & Söhne");
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnBuchungsstapelProbe");
                Assert.Equal(new[]
                {
                    "AR5002 10002 3200 100.00", "AR5002 10002 2200 8.10", "AR5002 10002 3210 100.00", "AR5002 10002 2200 2.60",
                    "AR5003 10003 3200 300.00", "AR5003 10003 2200 24.30",
                    "GU7001 3200 10003 50.00", "GU7001 2200 10003 4.05",
                    "AR5004 10001 3200 500.00", "AR5004 10001 2200 40.50"
                }, Zeilen(p.LetzteDatei));
                Assert.Contains(XDocument.Parse(p.LetzteDatei).Descendants("Text1"), t => t.Value == "Jahresabo Fitness V2 Beispiel & Söhne");
            }, daten);
        }

        [Fact]
        public void Buchungsstapel_erzeugen_stempelt_die_Buchungen_und_exportiert_sie_nur_einmal()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnBuchungsstapelerzeugen");
                // Generating writes all 12 lines. The harness-captured content must equal the copy
                // stored under Programm.Ordner\abacus with the same file name.
                Assert.Equal(12, Zeilen(p.LetzteDatei).Length);
                Assert.Equal(p.LetzteDatei, File.ReadAllText(Path.Combine(Programm.Ordner, "abacus", Path.GetFileName(p.Dialoge.Dateien.Last()))));
                // Bookings 1 to 5 each carry the transfer flag, batch number 1 and a batch date.
                foreach (int id in new[] { 1, 2, 3, 4, 5 })
                {
                    Assert.Equal("true", (string)p.Buchung(id).Attribute("inBuchhaltungUebertragen"));
                    Assert.Equal("1", (string)p.Buchung(id).Attribute("BuchhaltungsstapelNummer"));
                    Assert.NotNull(p.Buchung(id).Attribute("BuchhaltungsstapelDatum"));
                }

                // The second run finds only stamped bookings, so it writes a batch without any
                // Entry.
                p.Klicke("btnBuchungsstapelerzeugen");
                Assert.Empty(Zeilen(p.LetzteDatei));

                p.Neustart();
                // After the restart the batch list holds the single batch number 1 as an int, not
                // as a string, and the list is enabled.
                Assert.Equal(new object[] { 1 }, p.Feld<ComboBox>("cboStapelAuswählen1").Items.Cast<object>());
                Assert.True(p.Feld<ComboBox>("cboStapelAuswählen1").Enabled);
            });
        }

        [Fact]
        public void Letzte_Daten_abholen_Probe_nimmt_den_laufenden_Zeitraum_ohne_Monatswahl()
        {
            Programm.Ausfuehren(p =>
            {
                // With monatWaehlen false, neither year nor month is chosen. The "letzte Daten"
                // probe still exports all 12 lines, its file name carries no month, and the
                // aktuellerMonat field ends up false.
                p.StarteEingerichtet(monatWaehlen: false);
                p.Klicke("btnletzteDatenabholenProbe");
                Assert.Matches(@"AbacusExportProbe\d{8}_\d{4}\.xml$", p.Dialoge.Dateien.Single());
                Assert.Equal(12, Zeilen(p.LetzteDatei).Length);
                Assert.False(p.Feld<bool>("aktuellerMonat"));
            });
        }

        [Fact]
        public void Kontoabgleich_abholen_bucht_die_Zahlungen_und_stempelt_sie()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnKontoAbgleich");
                // Payments are booked as BA from bank account 1020 against the debtor. Invoice
                // 5002 is paid in full with 210.70, which is 108.10 plus 102.60. Invoice 5004 is
                // paid in part with 200.00.
                Assert.Equal(new[] { "BA5002 1020 10002 210.70", "BA5004 1020 10001 200.00" }, Zeilen(p.LetzteDatei));
                Assert.Equal("true", (string)p.Buchung(2).Attribute("inBuchhaltungUebertragenKasse"));
                // The third field of the partial payment's status string turns True once it has
                // been transferred. Before any export it reads False, as the Teilzahlungen test
                // shows.
                Assert.Equal("2026-11-09;200.00;True;01-12345-6;Teilzahlung;Kasse", (string)p.Buchung(5).Attribute("paymentAmountStatus"));

                p.Neustart();
                // After the restart, choosing November 2026 and matching again yields an empty
                // batch, because the payments are already stamped.
                p.Waehle("cboBuchungsJahre", "2026");
                p.Waehle("cboBuchungsMonat", "November");
                p.Klicke("btnKontoAbgleich");
                Assert.Empty(Zeilen(p.LetzteDatei));
            });
        }

        [Fact]
        public void Kontoabgleich_bucht_jede_ausbezahlte_Gutschrift_selbst()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnKontoAbgleich");
                // With this data set, a paid-out credit note is booked as its own BAA line of
                // 21.62 from debtor 10002 to bank 1020, and booking 6 is stamped.
                Assert.Contains("BAA7002 10002 1020 21.62", Zeilen(p.LetzteDatei));
                Assert.Equal("true", (string)p.Buchung(6).Attribute("inBuchhaltungUebertragenKasse"));
            }, Programm.TestdatenMitAusbezahltenGutschriften());
        }

        [Fact]
        public void Stapel_nochmal_holen_schreibt_den_gewaehlten_Stapel_wieder()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnBuchungsstapelerzeugen");
                string erzeugt = p.LetzteDatei;
                p.Neustart();
                p.Waehle("cboBuchungsJahre", "2026");
                p.Waehle("cboBuchungsMonat", "November");
                // Selecting batch 1 shows today's date, because the batch was generated during
                // this test.
                p.Waehle("cboStapelAuswählen1", 1);
                Assert.Equal(System.DateTime.Today.ToShortDateString(), p.Feld<Label>("lblSTapelVom1").Text);
                p.Klicke("btnHoleStapelNAchAuswahl1");
                // The re-fetch writes "AbacusExport Stapel1 - <timestamp>ReExport.xml" with the
                // same lines as the original. It also stores a copy in the abacus folder and keeps
                // batch number 1 on the bookings.
                Assert.Matches(@"AbacusExport Stapel1 - \d{8}_\d{4}ReExport\.xml$", p.Dialoge.Dateien.Last());
                Assert.Equal(Zeilen(erzeugt), Zeilen(p.LetzteDatei));
                Assert.True(File.Exists(Path.Combine(Programm.Ordner, "abacus", Path.GetFileName(p.Dialoge.Dateien.Last()))));
                Assert.Equal("1", (string)p.Buchung(1).Attribute("BuchhaltungsstapelNummer"));
            });
        }

        [Fact]
        public void Monat_zuruecksetzen_gibt_die_Buchungen_nur_nach_Ausfuehrungstermin_wieder_frei()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnBuchungsstapelerzeugen");
                // With the default date mode, the monthly reset answers "nicht möglich!" and
                // leaves the stamps in place.
                p.Klicke("simpleButton1");
                Assert.Equal("nicht möglich!", p.Dialoge.Meldungen.Last());
                Assert.Equal("true", (string)p.Buchung(1).Attribute("inBuchhaltungUebertragen"));

                // The first form is disposed, and a new one is started with
                // nutzeDatumAusfuehrungstermin. The reset then asks for confirmation and removes
                // the transfer flag and batch number, so the probe finds all 12 lines again.
                p.Form.Dispose();
                p.StarteEingerichtet((e, k) => e.SchnittstellenDatumsEintrag = PropertiesForAbacus.rechnungsdatumModus.nutzeDatumAusfuehrungstermin);
                p.Klicke("simpleButton1");
                Assert.Equal("Möchten Sie die Daten des ausgewählten Monats zurücksetzen?", p.Dialoge.Meldungen.Last());
                Assert.Null(p.Buchung(1).Attribute("inBuchhaltungUebertragen"));
                Assert.Null(p.Buchung(1).Attribute("BuchhaltungsstapelNummer"));
                p.Klicke("btnBuchungsstapelProbe");
                Assert.Equal(12, Zeilen(p.LetzteDatei).Length);
            });
        }

        [Fact]
        public void Pruefe_Teilzahlungen_listet_die_Teilzahlungen()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                string[] zeilen = null;
                // The callback flattens each grid row into its formatted cell values joined by
                // ";".
                p.Dialoge.Fenster = f => zeilen = Dialoge.Alle(f).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join(";", r.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue))).ToArray();
                p.Klicke("simpleButton2");
                // There is exactly one partial payment row, with the date formatted as dd.MM.yyyy.
                // Its transfer flag is still False, because nothing was exported.
                Assert.Equal(new[] { "09.11.2026;200.00;False;01-12345-6;Teilzahlung;Kasse" }, zeilen);
            });
        }

        [Fact]
        public void Fehlender_Debitor_bricht_den_Export_ab()
        {
            var daten = Programm.Testdaten();
            // The first debtor record is removed and the abort rule is chosen. The message has
            // nothing between "für:" and "liegt", and booking 1 must stay unstamped.
            daten.Root.Elements("tblDebitorenKreditorenManagement").First().Remove();
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet((e, k) => e.RegelFuerFehlendeDebitorenNummer = PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport);
                p.Klicke("btnBuchungsstapelerzeugen");
                Assert.Contains("Bei der Buchung für:  liegt keine Debitorennummer vor. Der Export wird abgebrochen", p.Dialoge.Meldungen);
                Assert.Null(p.Buchung(1).Attribute("inBuchhaltungUebertragen"));
            }, daten);
        }
    }
}

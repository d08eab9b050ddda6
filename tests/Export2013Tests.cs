/*
 * Tests the exports that write Document and Payment elements: invoice batches, bank and cash
 * matching, payment fetches and credit-note settlement. Xml parses the last captured file.
 * Dokumente and Zahlungen flatten Document and Payment elements into space-joined strings, so
 * whole outputs compare as arrays. Each probe button writes XML without stamping. Its counterpart
 * writes the same content and stamps bookings with inBuchhaltungUebertragen,
 * inBuchhaltungUebertragenKasse or inBuchhaltungUebertragenVerrechnungen. It may also append a
 * line per item to export.log or zahlungen.log in p.Arbeitsordner.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace AbacusSchnittstelle.Tests
{
    public class Export2013Tests
    {
        private static XElement Xml(Programm p)
        {
            return XDocument.Parse(p.LetzteDatei).Root;
        }

        /// <summary>Je Dokument: Code, Kunde, Nummer, Betrag, dann je Position Betrag/Erlöskonto/Kostenstelle/Steuercode.</summary>
        private static string[] Dokumente(XElement container)
        {
            // Element(n).Value throws if a Document lacks one of the four head fields, or a
            // LineItem lacks one of its four fields. Missing output fields therefore fail the test
            // here.
            return container.Descendants("Document").Select(d => string.Join(" ", new[] { "DocumentCode", "CustomerNumber", "Number", "Amount" }.Select(n => d.Element(n).Value)
                .Concat(d.Elements("LineItem").Select(l => l.Element("Amount").Value + "/" + l.Element("CreditAccount").Value + "/" + l.Element("CreditCostCentre1").Value + "/" + l.Element("TaxCode").Value)))).ToArray();
        }

        /// <summary>Je Zahlung: Art, Code, Kunde, Beleg, Datum, Betrag, Bezugsbeleg.</summary>
        private static string[] Zahlungen(XElement container)
        {
            // The ?. operator turns a missing child into null, which string.Join writes as an
            // empty field. A Payment without a reference document still flattens.
            return container.Descendants("Payment").Select(z => string.Join(" ", new[] { "PaymentType", "PaymentCode", "CustomerNumber", "DocumentNumber", "PaymentDate", "KeyAmount", "PaymentReferenceDocumentNumber" }
                .Select(n => z.Element(n)?.Value))).ToArray();
        }

        [Fact]
        public void Dritter_Buchungsstapel_schreibt_die_Dokumente_und_stempelt_sie_erst_endgueltig()
        {
            var daten = Programm.Testdaten();
            // A name containing "&" and an umlaut checks escaping in the Document Text field.
            daten.Root.Elements("tblTeilnehmer").ElementAt(1).SetAttributeValue("DisplayName", "Beispiel & Söhne");
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnProbestapel2013");
                var probe = Xml(p);
                Assert.Equal("VORE|XML Buchungen|AbaDefault|2011.00", string.Join("|", probe.Element("Task").Element("Parameter").Elements().Select(e => e.Value)));
                // Each line reads: code, debtor, document, total, then amount/account/cost
                // centre/tax code per item. AR5001 has one item of 108.10 on 3200/100 with code
                // 11. AR5002 splits into 108.10 with code 11 and 102.60 with code 12. The credit
                // note GU7001 is negative, at -54.05, which is 50.00 plus 4.05 VAT.
                Assert.Equal(new[]
                {
                    "AR 10001 5001 108.10 108.10/3200/100/11",
                    "AR 10002 5002 210.70 108.10/3200/100/11 102.60/3200/100/12",
                    "AR 10003 5003 324.30 324.30/3400/200/11",
                    "GU 10003 7001 -54.05 -54.05/3400/200/11",
                    "AR 10001 5004 540.50 540.50/3200/100/11"
                }, Dokumente(probe));
                Assert.Equal("1", probe.Element("TaskCount").Value);
                Assert.Equal("Jahresabo Fitness V2 Beispiel & Söhne", probe.Descendants("Document").ElementAt(1).Element("Text").Value);
                var erstes = probe.Descendants("Document").First();
                // The first document carries the exact reference line and the address fields of
                // debtor 10001.
                Assert.Equal("000000100100000000000000018", erstes.Element("PaymentReferenceLine").Value);
                Assert.Equal("Muster|Anna|Bahnhofstrasse 12|8001|Zürich|CH", string.Join("|", new[] { "Name", "FirstName", "Line2", "ZIP", "City", "Country" }.Select(n => erstes.Element("AddressData").Element(n).Value)));
                // This is a raw-text check, so the attribute must be written with single quotes.
                Assert.Contains("<Document mode='SAVE'>", p.LetzteDatei);
                // The probe leaves booking 1 unstamped.
                Assert.Null(p.Buchung(1).Attribute("inBuchhaltungUebertragen"));

                // The real run produces the same documents as the probe, stamps booking 4 and
                // gives booking 1 batch number 1.
                p.Klicke("btnDatenAbholen2013");
                Assert.Equal(Dokumente(probe), Dokumente(Xml(p)));
                Assert.Equal("true", (string)p.Buchung(4).Attribute("inBuchhaltungUebertragen"));
                Assert.Equal("1", (string)p.Buchung(1).Attribute("BuchhaltungsstapelNummer"));
                var log = File.ReadAllLines(Path.Combine(p.Arbeitsordner, "export.log"));
                // The log has one line per document, five in all. Each line starts with
                // debtor;document;date as dd.MM.yyyy;amount and ends with ";File:" and the written
                // path.
                Assert.Equal(5, log.Length);
                Assert.StartsWith("10001;5001;02.11.2026;108.10;", log[0]);
                Assert.EndsWith(";File:" + p.Dialoge.Dateien.Last(), log[0]);
            }, daten);
        }

        [Fact]
        public void Dritter_Buchungsstapel_bucht_steuerfreie_Positionen_und_jede_Gutschriftsposition_einmal()
        {
            var daten = Programm.Testdaten();
            var buchungen = daten.Root.Elements("tblCashTermine").ToList();
            // The first booking gets a total of 128.10, split by "|" into two VAT parts of the
            // form rate;gross;net;tax. One part is 8.1 percent on 108.10; the other is 0 percent
            // on 20.00. The expected output is a second item of 20.00 with tax code 0.
            buchungen[0].SetAttributeValue("CashBetrag", "128.10");
            buchungen[0].SetAttributeValue("UmsatzsteuerDetailBetraege", "8.1;108.10;100.00;8.10|0;20.00;20.00;0.00");
            // A second booking in credit group 7001 must not add another GU document.
            buchungen[2].SetAttributeValue("GroupForGutschrift", "7001");
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnProbestapel2013");
                Assert.Equal(new[]
                {
                    "AR 10001 5001 128.10 108.10/3200/100/11 20.00/3200/100/0",
                    "AR 10002 5002 210.70 108.10/3200/100/11 102.60/3200/100/12",
                    "AR 10003 5003 324.30 324.30/3400/200/11",
                    "GU 10003 7001 -54.05 -54.05/3400/200/11",
                    "AR 10001 5004 540.50 540.50/3200/100/11"
                }, Dokumente(Xml(p)));
            }, daten);
        }

        [Fact]
        public void Bank_und_Kassenabgleich_bucht_jede_ausbezahlte_Gutschrift_selbst()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnBankUndKassenabgleich2013");
                // The matching includes a BAA7002 entry for the paid-out credit note and stamps
                // booking 6.
                Assert.Contains("BAA7002", XDocument.Parse(p.LetzteDatei).Descendants("CollectiveInformation").Select(c => c.Element("Text2").Value));
                Assert.Equal("true", (string)p.Buchung(6).Attribute("inBuchhaltungUebertragenKasse"));
            }, Programm.TestdatenMitAusbezahltenGutschriften());
        }

        [Fact]
        public void Exporte_ohne_Logdatei_schreiben_stempeln_und_melden_das()
        {
            Programm.Ausfuehren(p =>
            {
                // Both log paths are null. The document export still writes five documents and
                // stamps them, but records a single message containing "path".
                p.StarteEingerichtet((e, k) => { e.PathToLogFile = null; e.PathToZahlungsLogFile = null; });
                p.Klicke("btnDatenAbholen2013");
                Assert.Equal(5, Xml(p).Descendants("Document").Count());
                Assert.Equal("true", (string)p.Buchung(5).Attribute("inBuchhaltungUebertragen"));
                Assert.Contains("path", p.Dialoge.Meldungen.Single());

                // The payment export likewise writes one payment and stamps it. The total of two
                // messages shows that each of the two exports added exactly one.
                p.Klicke("btnAbacusXMLZahlungenMitEntwertung");
                Assert.Single(Zahlungen(Xml(p)));
                Assert.Equal("true", (string)p.Buchung(2).Attribute("inBuchhaltungUebertragenKasse"));
                Assert.Equal(2, p.Dialoge.Meldungen.Count);
            });
        }

        [Fact]
        public void Bank_und_Kassenabgleich_schreibt_die_Zahlungen_des_Monats()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnKassenUndBankabgleichProbe2013");
                // The probe lists BA5002 and BA5004 and leaves booking 2 unstamped.
                Assert.Equal(new[] { "BA5002", "BA5004" }, XDocument.Parse(p.LetzteDatei).Descendants("CollectiveInformation").Select(c => c.Element("Text2").Value));
                Assert.Null(p.Buchung(2).Attribute("inBuchhaltungUebertragenKasse"));

                // The real run writes the same two entries, stamps booking 2, and sets the
                // transfer flag in booking 5's status string to True.
                p.Klicke("btnBankUndKassenabgleich2013");
                Assert.Equal(2, XDocument.Parse(p.LetzteDatei).Descendants("CollectiveInformation").Count());
                Assert.Equal("true", (string)p.Buchung(2).Attribute("inBuchhaltungUebertragenKasse"));
                Assert.Contains(";True;", (string)p.Buchung(5).Attribute("paymentAmountStatus"));
            });
        }

        [Fact]
        public void Zahlungen_abholen_schreibt_die_bezahlten_Rechnungen_und_stempelt_sie()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnGetZahlungenProbe");
                // Only invoice 5002 appears, as type 1 with code ZE, dated 2026-11-20 for 210.70,
                // with reference 0. The probe does not stamp it.
                Assert.Equal(new[] { "1 ZE 10002 5002 2026-11-20 210.70 0" }, Zahlungen(Xml(p)));
                Assert.Null(p.Buchung(2).Attribute("inBuchhaltungUebertragenKasse"));

                p.Klicke("btnAbacusXMLZahlungenMitEntwertung");
                Assert.Equal(new[] { "1 ZE 10002 5002 2026-11-20 210.70 0" }, Zahlungen(Xml(p)));
                Assert.Equal("true", (string)p.Buchung(2).Attribute("inBuchhaltungUebertragenKasse"));
                // The real run logs exactly one line for this payment in zahlungen.log.
                var log = File.ReadAllLines(Path.Combine(p.Arbeitsordner, "zahlungen.log"));
                Assert.StartsWith("10002;5002;20.11.2026;210.70;", log.Single());
            });
        }

        [Fact]
        public void Zahlungen_abholen_nimmt_die_Kleinstbetraege_einer_Rechnung_einmal()
        {
            var daten = Programm.Testdaten();
            // Adds two tiny payments of 0.03 and 0.02 to group 5005, as bookings 6 and 7.
            foreach (var (id, betrag) in new[] { (6, "0.03"), (7, "0.02") })
                daten.Root.Add(XElement.Parse($"<tblCashTermine AutoIDCashTermin='{id}' Besteller='2' ReferenzTeilnehmerTarif='2' CashBetrag='{betrag}' GroupForSummaryInt='5005' docID='{id + 1}' processedSpecialESR='true' "
                    + "isProcessedCashTermine='true' paymentManuallyDocumented='true' bezahltAm='2026-11-21T00:00:00' dokErstelltAm='2026-11-06T00:00:00' />"));
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnAbacusXMLZahlungenMitEntwertung");
                // The output still holds only the 5002 payment, while booking 7 is stamped anyway.
                Assert.Equal(new[] { "1 ZE 10002 5002 2026-11-20 210.70 0" }, Zahlungen(Xml(p)));
                Assert.Equal("true", (string)p.Buchung(7).Attribute("inBuchhaltungUebertragenKasse"));
            }, daten);
        }

        [Fact]
        public void Gutschriftsverrechnung_verrechnet_die_Gutschrift_mit_ihrer_Rechnung()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnCheckForGutschriftsverrechnungProbe");
                // The credit note 7001 of 54.05 is settled against invoice 5003 as type 2 with
                // code VR, with 7001 as the reference document. The probe leaves booking 4
                // unstamped.
                Assert.Equal(new[] { "2 VR 10003 5003 2026-11-10 54.05 7001" }, Zahlungen(Xml(p)));
                Assert.Null(p.Buchung(4).Attribute("inBuchhaltungUebertragenVerrechnungen"));

                p.Klicke("btnAbacusXMLGutschriftenMitEntwertung");
                Assert.Equal(new[] { "2 VR 10003 5003 2026-11-10 54.05 7001" }, Zahlungen(Xml(p)));
                // The real run stamps the Verrechnungen flag and writes one log line for the
                // settlement.
                Assert.Equal("true", (string)p.Buchung(4).Attribute("inBuchhaltungUebertragenVerrechnungen"));
                Assert.StartsWith("10003;5003;10.11.2026;54.05;", File.ReadAllLines(Path.Combine(p.Arbeitsordner, "zahlungen.log")).Single());
            });
        }

        [Fact]
        public void Gutschriftsverrechnung_mit_einer_Kleinstgutschrift_verrechnet_die_uebrigen()
        {
            var daten = Programm.Testdaten();
            // Adds a 0.05 credit note in group 7002 that refers to booking 2. The settlement is
            // still expected to contain only 7001.
            daten.Root.Add(XElement.Parse("<tblCashTermine AutoIDCashTermin='6' Besteller='2' ReferenzTeilnehmerTarif='2' CashBetrag='0.05' UmsatzsteuerDetailBetraege='8.1;0.05;0.05;0.00' "
                + "IsGutschrift='true' GroupForGutschrift='7002' UrsprungsrechungsID='2' docID='7' processedSpecialESR='true' dokErstelltAm='2026-11-24T00:00:00' Ausfuehrungstermin='2026-11-24T00:00:00' />"));
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnCheckForGutschriftsverrechnungProbe");
                Assert.Equal(new[] { "2 VR 10003 5003 2026-11-10 54.05 7001" }, Zahlungen(Xml(p)));
            }, daten);
        }

        [Fact]
        public void Gutschrift_zu_bezahlter_Rechnung_wird_nicht_verrechnet()
        {
            var daten = Programm.Testdaten();
            // Marking booking 3 as processed must leave the settlement empty.
            daten.Root.Elements("tblCashTermine").Single(e => (string)e.Attribute("AutoIDCashTermin") == "3").SetAttributeValue("isProcessedCashTermine", "true");
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnCheckForGutschriftsverrechnungProbe");
                Assert.Empty(Zahlungen(Xml(p)));
            }, daten);
        }

        [Fact]
        public void Stapel_nochmal_holen_schreibt_den_Stapel_als_XML_ohne_zu_stempeln()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                p.Klicke("btnDatenAbholen2013");
                var erzeugt = Dokumente(Xml(p));
                p.Neustart();
                p.Waehle("cboBuchungsJahre", "2026");
                p.Waehle("cboBuchungsMonat", "November");
                p.Waehle("cboStapelAuswählen", 1);
                p.Klicke("btnHoleStapelNAchAuswahl");
                // The re-fetch writes "AbacusExport" with year, month and a timestamp, ending in
                // "ReExport.xml", and its documents equal the original run.
                Assert.Matches(@"AbacusExport2026November\d{8}_\d{4}ReExport\.xml$", p.Dialoge.Dateien.Last());
                Assert.Equal(erzeugt, Dokumente(Xml(p)));
                Assert.Equal("1", (string)p.Buchung(1).Attribute("BuchhaltungsstapelNummer"));
                // Batch number 1 stays in place, and export.log still holds only one line for
                // 10001;5001, so the re-fetch adds no log entry.
                Assert.Single(File.ReadAllLines(Path.Combine(p.Arbeitsordner, "export.log")), l => l.StartsWith("10001;5001;"));
            });
        }
    }
}

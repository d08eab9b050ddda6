/*
 * Tests importing payment files and generating the master-data text file. Zahlungsdatei writes a
 * payment XML into p.Arbeitsordner and sets p.Dialoge.Oeffnen to it, so the next open dialog
 * returns that file. The import tests then check status strings, processed flags, notes,
 * zahlungseingang.log and the directory dialog. The master-data test compares the EXTF file in the
 * lexware folder with the file the harness recorded.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace AbacusSchnittstelle.Tests
{
    public class ImportUndStammdatenTests
    {
        /// <summary>Eine Zahlungsdatei aus Abacus: je Zahlung Beleg, Datum, Betrag, abgeschlossen (1) oder Teilzahlung (0).</summary>
        private static string Zahlungsdatei(Programm p, params string[] zahlungen)
        {
            string datei = Path.Combine(p.Arbeitsordner, "zahlungen.xml");
            // Each spec is split on single spaces into document number, date, amount and completed
            // flag, and Number is always "1". A spec with fewer than four parts throws
            // IndexOutOfRangeException.
            new XElement("root", zahlungen.Select(z => z.Split(' ')).Select(z => new XElement("Payment",
                new XElement("DocumentNumber", z[0]), new XElement("Number", "1"), new XElement("PaymentDate", z[1]),
                new XElement("Amount", z[2]), new XElement("DocumentCompleted", z[3])))).Save(datei);
            p.Dialoge.Oeffnen = datei;
            return datei;
        }

        [Fact]
        public void Import_bucht_Teilzahlungen_und_schliesst_bezahlte_Rechnungen()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                // Two identical 50.00 partial payments go to 5001, and a full 324.30 goes to 5003.
                // Then 340.50 goes to 5004, which together with the earlier 200.00 partial makes
                // up its 540.50 total.
                Zahlungsdatei(p, "5001 2026-12-01 50.00 0", "5001 2026-12-01 50.00 0", "5003 2026-12-02 324.30 1", "5004 2026-12-03 340.50 1");
                p.Klicke("btnImportZahlungsdaten");

                // The status records one partial payment with the importing user's name, and the
                // invoice stays open.
                Assert.Equal("2026-12-01;50.00;True;01-12345-6;Teilzahlung;AbacusToK3 " + Environment.UserName, (string)p.Buchung(1).Attribute("paymentAmountStatus"));
                Assert.Null(p.Buchung(1).Attribute("isProcessedCashTermine"));
                var rechnung = p.Buchung(3);
                // Invoice 5003 is closed: it is marked processed and transferred, its paid date is
                // set, and its process text carries the payment date.
                Assert.Equal("true|true|2026-12-02T00:00:00|AbacusToK3 02.12.2026 ", string.Join("|", new[] { "isProcessedCashTermine", "inBuchhaltungUebertragenKasse", "bezahltAm", "ProcessIDCashTermine" }.Select(a => (string)rechnung.Attribute(a))));
                Assert.Equal("true", (string)p.Buchung(5).Attribute("isProcessedCashTermine"));
                // The remainder is appended after the earlier partial entry, separated by "|", and
                // marked Restzahlung, which closes booking 5.
                Assert.EndsWith("|2026-12-03;340.50;True;01-12345-6;Restzahlung;AbacusToK3 " + Environment.UserName, (string)p.Buchung(5).Attribute("paymentAmountStatus"));
                // The duplicate 50.00 line is logged only once, and the file ends with an empty
                // line.
                Assert.Equal(new[] { "50.00;5001;teil", "324.30;5003;komplett", "340.50;5004;rest", "" }, File.ReadAllLines(Path.Combine(p.Arbeitsordner, "zahlungseingang.log")));
                // The directory dialog is shown exactly once, for the documents folder.
                Assert.Equal(Path.Combine(Programm.Ordner, "documents"), p.Dialoge.Verzeichnisse.Single());
            });
        }

        [Fact]
        public void Restzahlung_ueber_der_Toleranz_schliesst_die_Rechnung_nicht()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                // The amount is 340.55 against an open 340.50. A surplus of 0.05 is enough to keep
                // the invoice open and to avoid Restzahlung.
                Zahlungsdatei(p, "5004 2026-12-03 340.55 1");
                p.Klicke("btnImportZahlungsdaten");
                Assert.Null(p.Buchung(5).Attribute("isProcessedCashTermine"));
                Assert.DoesNotContain("Restzahlung", (string)p.Buchung(5).Attribute("paymentAmountStatus"));
            });
        }

        [Fact]
        public void Zahlung_fuer_eine_entwertete_Rechnung_legt_eine_Notiz_an()
        {
            var daten = Programm.Testdaten();
            daten.Root.Elements("tblCashTermine").Single(e => (string)e.Attribute("AutoIDCashTermin") == "1").SetAttributeValue("entwertet", "true");
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                Zahlungsdatei(p, "5001 2026-12-01 108.10 1");
                p.Klicke("btnImportZahlungsdaten");
                // A payment for a cancelled invoice creates a single note for booking 1 with the
                // source ZahlungseingangEntwertet. The final message lists the participant.
                var notiz = XDocument.Load(p.Datendatei).Root.Elements("tblNotizen").Single();
                Assert.Equal("1|Zahlungseingang einer Stornierten Rechnung:  5001|ZahlungseingangEntwertet", string.Join("|", new[] { "datensatzID", "Headline", "notizQuelle" }.Select(a => (string)notiz.Attribute(a))));
                Assert.StartsWith("Es wurden Überweisungen von folgenden stornierten Rechnungen registriert", p.Dialoge.Meldungen.Last());
                Assert.Contains("Teilnehmer: Muster, Anna", p.Dialoge.Meldungen.Last());
            }, daten);
        }

        [Fact]
        public void Import_abgebrochen_aendert_nichts()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet();
                string vorher = File.ReadAllText(p.Datendatei);
                // Cancelling the file dialog must leave the data file untouched and must not
                // create zahlungseingang.log.
                p.Dialoge.DateiAbbrechen = true;
                p.Klicke("btnImportZahlungsdaten");
                Assert.Equal(vorher, File.ReadAllText(p.Datendatei));
                Assert.False(File.Exists(Path.Combine(p.Arbeitsordner, "zahlungseingang.log")));
            });
        }

        [Fact]
        public void Stammdaten_erzeugen_schreibt_die_Debitoren()
        {
            Programm.Ausfuehren(p =>
            {
                p.StarteEingerichtet((e, k) => { e.AbacusVersion = "700"; e.BeraterNummer = "1234"; });
                // The lexware folder is deleted first, so the test proves the export creates it.
                if (Directory.Exists(Path.Combine(Programm.Ordner, "lexware"))) Directory.Delete(Path.Combine(Programm.Ordner, "lexware"), true);
                p.Klicke("btnGenerateStammdaten");
                // The file name embeds today's short date with the dots removed, so it follows the
                // current culture's date format.
                string datei = "EXTF_Stammdaten" + DateTime.Today.ToShortDateString().Replace(".", "") + ".txt";
                Assert.EndsWith(datei, p.Dialoge.Dateien.Single());
                string[] zeilen = File.ReadAllLines(Path.Combine(Programm.Ordner, "lexware", datei));
                Assert.Equal(zeilen, File.ReadAllLines(p.Dialoge.Dateien.Single()));
                // The header carries AbacusVersion 700 as the second field. The second line names
                // the columns.
                Assert.StartsWith("\"EXTF\";700;\"16\";Debitoren/Kreditoren;1;", zeilen[0]);
                Assert.StartsWith("Konto;Name (Adressattyp Unternehmen);", zeilen[1]);
                // One row per debtor. The row with a company name (10003) is typed 2, and the rows
                // for persons are typed 1.
                Assert.Equal(new[]
                {
                    "10001;\"\";\"Muster\";\"Anna\";1;\"\";\"\";\"Frau\";\"STR\";\"Bahnhofstrasse 12\";\"8001\";\"Zürich\";\"\";\"1001\";\"\"",
                    "10002;\"\";\"Beispiel\";\"Beat\";1;\"\";\"\";\"Herr\";\"STR\";\"Marktgasse 3a\";\"3011\";\"Bern\";\"\";\"1002\";\"\"",
                    "10003;\"Probst Gartenbau AG\";\"Probst\";\"Carla\";2;\"\";\"CHE-123.456.789\";\"Frau\";\"STR\";\"Seeweg 7\";\"6003\";\"Luzern\";\"\";\"1003\";\"\""
                }, zeilen.Skip(2));
                Assert.Equal("Verarbeitung beendet", p.Dialoge.Meldungen.Last());
            });
        }

        [Fact]
        public void Stammdaten_ohne_Einstellungen_werden_nicht_erzeugt()
        {
            Programm.Ausfuehren(p =>
            {
                // Without StarteEingerichtet the base data is missing, so the button only shows
                // the message and writes no file.
                p.Starte();
                p.Klicke("btnGenerateStammdaten");
                Assert.Equal("Sie müssen erst die Grundlagendaten erstellen", p.Dialoge.Meldungen.Last());
                Assert.Empty(p.Dialoge.Dateien);
            });
        }
    }
}

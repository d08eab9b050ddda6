/*
 * Exercises the settings workflow of the main form through the Programm harness. Each test runs
 * inside Programm.Ausfuehren, starts the form, and clicks buttons by control name. A dialog is
 * answered by assigning a callback to p.Dialoge.Fenster before the click that opens it. Results
 * are read back from the data file, from form fields via p.Feld, from the serialized settings file
 * and from the messages recorded in p.Dialoge.Meldungen. Several tests call p.Neustart to prove
 * that saved values survive a fresh start.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AbacusSchnittstelle.Tests
{
    public class EinstellungenTests
    {
        /// <summary>
        /// The callback has to be assigned before the click, because it receives the window f that
        /// btnLoadProps opens. It edits the PropertiesForAbacus in the window's PropertyGrid and
        /// presses Speichern. Single() throws if there is no PropertyGrid, or more than one, or no
        /// button labelled "Speichern", so a changed dialog layout fails the test here.
        /// </summary>
        private static void SpeichereMandant(Programm p, string mandant)
        {
            p.Dialoge.Fenster = f =>
            {
                var einstellungen = (PropertiesForAbacus)Dialoge.Alle(f).OfType<PropertyGrid>().Single().SelectedObject;
                einstellungen.MandantenNummer = mandant;
                einstellungen.StandardDebitorenKonto = "1190";
                Dialoge.Alle(f).OfType<Button>().Single(b => b.Text == "Speichern").PerformClick();
            };
            p.Klicke("btnLoadProps");
        }

        /// <summary>
        /// Returns every centralStorageEngine element under the data file's root. Tests compare
        /// their VersionsID attributes to count the stored copies and to see which version is
        /// current.
        /// </summary>
        private static XElement[] Gespeichert(Programm p)
        {
            return XDocument.Load(p.Datendatei).Root.Elements("centralStorageEngine").ToArray();
        }

        [Fact]
        public void Einstellungen_Abacus_speichern_Datei_und_Kopie_in_der_Datenbank()
        {
            Programm.Ausfuehren(p =>
            {
                p.Starte();
                SpeichereMandant(p, "77");
                // After the first save there is exactly one stored copy, and its VersionsID is 1.
                Assert.Equal(new[] { "1" }, Gespeichert(p).Select(e => (string)e.Attribute("VersionsID")));
                // The running form already holds the new MandantenNummer in its PropertiesClass
                // field, without a restart.
                Assert.Equal("77", p.Feld<PropertiesForAbacus>("PropertiesClass").MandantenNummer);
                SpeichereMandant(p, "78");
                // After the second save the sequence is just "2": the version number is raised,
                // but the number of stored copies stays at one.
                Assert.Equal(new[] { "2" }, Gespeichert(p).Select(e => (string)e.Attribute("VersionsID")));

                p.Neustart();
                string gezeigt = null;
                // After the restart the callback only records what the dialog shows and saves
                // nothing. "78/1190" therefore proves that both the last MandantenNummer and the
                // debtor account set in SpeichereMandant were loaded back.
                p.Dialoge.Fenster = f => gezeigt = ((PropertiesForAbacus)Dialoge.Alle(f).OfType<PropertyGrid>().Single().SelectedObject).MandantenNummer + "/"
                    + ((PropertiesForAbacus)Dialoge.Alle(f).OfType<PropertyGrid>().Single().SelectedObject).StandardDebitorenKonto;
                p.Klicke("btnLoadProps");
                Assert.Equal("78/1190", gezeigt);
            });
        }

        [Fact]
        public void Einstellungen_Kontenrahmen_speichern_die_Datei_und_geben_die_Exporte_frei()
        {
            Programm.Ausfuehren(p =>
            {
                // Writes default settings and an empty chart of accounts, then deletes the
                // Kontenrahmen file. The start therefore finds no chart and must show exactly the
                // one prompt asserted next.
                Programm.SchreibeEinstellungen(new PropertiesForAbacus(), new CKontenRahmen());
                File.Delete(Programm.Kontenrahmendatei);
                p.Starte();
                Assert.Equal(new[] { "Bitte nehmen Sie erst die Grundeinstellungen des Konterahmens vor" }, p.Dialoge.Meldungen);
                p.Dialoge.Fenster = f =>
                {
                    var kontenrahmen = (CKontenRahmen)Dialoge.Alle(f).OfType<PropertyGrid>().Single().SelectedObject;
                    // Adds a single VAT mapping: rate 8.1 goes to tax code 11 and revenue account
                    // 3200. The callback then saves through the dialog's Speichern button.
                    kontenrahmen.MWSTKontoMapper.Add(new MWSTKontenMapper { MWSTSatz = "8.1", MWSTCode = "11", Erlöskonto = "3200" });
                    Dialoge.Alle(f).OfType<Button>().Single(b => b.Text == "Speichern").PerformClick();
                };
                p.Klicke("btnOpenKontenrahmen");

                p.Neustart();
                // After the restart no prompt appears and the mapping is loaded. The probe export
                // no longer complains about missing base data; it stops only because no year or
                // month was chosen.
                Assert.Empty(p.Dialoge.Meldungen);
                Assert.Equal("11", p.Feld<CKontenRahmen>("Kontenrahmen").MWSTKontoMapper.Single(m => m.MWSTSatz == "8.1").MWSTCode);
                p.Klicke("btnBuchungsstapelProbe");
                Assert.DoesNotContain("Sie müssen erst die Grundlagendaten erstellen", p.Dialoge.Meldungen);
                Assert.Contains("Sie müssen erst das Buchungsjahr und den Monat auswählen", p.Dialoge.Meldungen);
            });
        }

        [Fact]
        public void Buchungsjahr_fuellt_die_Monate_und_zeigt_das_Geschaeftsjahr()
        {
            Programm.Ausfuehren(p =>
            {
                // With the business year starting on 1 January 2024, the year list is expected to
                // hold the strings 2024, 2025 and 2026.
                Programm.SchreibeEinstellungen(new PropertiesForAbacus { BeginnDesGeschaeftsjahres = new DateTime(2024, 1, 1) }, new CKontenRahmen());
                p.Starte();
                Assert.Equal(new object[] { "2024", "2025", "2026" }, p.Feld<ComboBox>("cboBuchungsJahre").Items.Cast<object>());
                p.Waehle("cboBuchungsJahre", "2026");
                Assert.Equal(new[] { "Januar", "Februar", "März", "April", "Mai", "Juni", "Juli", "August", "September", "Oktober", "November", "Dezember" },
                    p.Feld<ComboBox>("cboBuchungsMonat").Items.Cast<string>());
                // The label shows the first and last day of the chosen business year, 01.01.2026
                // and 31.12.2026, followed by five unprocessed bookings from the test data. The
                // \s+ parts allow any spacing or line breaks between the parts.
                Assert.Matches(@"erster Tag:\s+01\.01\.2026\s+letzter Tag:\s*31\.12\.2026\s+unverarbeitete Buchungen: 5", p.Feld<Label>("labelControl1").Text);
            });
        }

        [Fact]
        public void Init_Daten_holt_die_Einstellungen_aus_der_Datenbank()
        {
            Programm.Ausfuehren(p =>
            {
                p.Starte();
                SpeichereMandant(p, "55");
                // The settings file is deleted after saving Mandant 55. btnInitDatabase must
                // rebuild it from the copy stored in the database.
                File.Delete(Programm.Einstellungen);
                p.Klicke("btnInitDatabase");
                // The file is read back with BinaryFormatter, so it must remain a
                // binary-serialized PropertiesForAbacus.
                using (Stream s = File.OpenRead(Programm.Einstellungen))
                    Assert.Equal("55", ((PropertiesForAbacus)new BinaryFormatter().Deserialize(s)).MandantenNummer);
                Assert.Equal("55", p.Feld<PropertiesForAbacus>("PropertiesClass").MandantenNummer);
            });
        }

        [Fact]
        public void Start_auf_leerer_Datenbank_meldet_das_und_zeigt_das_Fenster()
        {
            Programm.Ausfuehren(p =>
            {
                // The data here is a document with only an empty Daten root. The start records a
                // message beginning with "getMetaDataFehler", yet the form stays visible and the
                // year list stays empty.
                p.Starte();
                Assert.Contains(p.Dialoge.Meldungen, m => m.StartsWith("getMetaDataFehler"));
                Assert.True(p.Form.Visible);
                Assert.Empty(p.Feld<ComboBox>("cboBuchungsJahre").Items);
            }, new XDocument(new XElement("Daten")));
        }
    }
}

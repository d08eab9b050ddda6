/*
 * Test helper that runs the main window the way the program starts it, on a fresh XML data file in
 * a temporary work folder, and drives it from the test through reflection. Programm owns the
 * window, the data file and the settings files, and Dialoge answers every modal window that opens
 * while an action runs inside Dialoge.Waehrend. A test normally goes through Ausfuehren, which
 * builds a Programm on an STA thread, optionally writes settings with StarteEingerichtet, then
 * clicks buttons and selects items. The settings folder next to the test assembly is shared by
 * every test, which is why the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using AbacusSchnittstelle;
using K3Daten;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AbacusSchnittstelle.Tests
{
    /// <summary>
    /// Startet das Programm wie Program.Main, auf einer eigenen Datendatei, und bedient es: Knöpfe,
    /// Auswahlfelder und die Dialoge, die es öffnet.
    /// </summary>
    internal sealed class Programm : IDisposable
    {
        /// <summary>
        /// Settings live beside the test assembly rather than in the work folder, so every Programm
        /// deletes this folder and starts without saved settings.
        /// </summary>
        public static readonly string Ordner = streamHelper.AssemblyDirectory;
        public static readonly string Einstellungen = Path.Combine(Ordner, "abacus", "abacus.pop");
        public static readonly string Kontenrahmendatei = Path.Combine(Ordner, "abacus", "KontenrahmenAbacus.Standard");

        /// <summary>
        /// The GUID suffix gives each instance its own folder, so data files and logs of different
        /// tests never mix.
        /// </summary>
        public readonly string Arbeitsordner = Path.Combine(Path.GetTempPath(), "AbacusTest" + Guid.NewGuid().ToString("N"));
        public readonly Dialoge Dialoge;
        public AbacusSchnittstelle Form;

        public Programm(XDocument daten = null)
        {
            Directory.CreateDirectory(Arbeitsordner);
            Dialoge = new Dialoge(Arbeitsordner);
            // Removing the saved settings comes before writing data, so a test that never calls
            // SchreibeEinstellungen always starts unconfigured.
            if (Directory.Exists(Path.Combine(Ordner, "abacus"))) Directory.Delete(Path.Combine(Ordner, "abacus"), true);
            (daten ?? Testdaten()).Save(Datendatei);
            // The global connection is replaced before any window exists, so the program reads and
            // writes only this test's copy of the data.
            globaleWerte.Instance().dbConnect = new DBConnect("XpoProvider=XmlDataSet;Data Source=" + Datendatei);
        }

        public string Datendatei => Path.Combine(Arbeitsordner, "Daten.xml");

        public static XDocument Testdaten()
        {
            return XDocument.Load(Path.Combine(Ordner, "Testdaten.xml"));
        }

        /// <summary>
        /// Die Testdaten, dazu zwei ausbezahlte Gutschriften: die Gutschrift 7001 in einer Teilzahlung im
        /// November, die neue Gutschrift 7002 (Buchung 6) ganz am 25.11.2026
        /// </summary>
        public static XDocument TestdatenMitAusbezahltenGutschriften()
        {
            var daten = Testdaten();
            // Single throws unless exactly one row has id 4, which keeps the test data and this
            // change in step.
            var gutschrift = daten.Root.Elements("tblCashTermine").Single(e => (string)e.Attribute("AutoIDCashTermin") == "4");
            gutschrift.SetAttributeValue("isProcessedCashTermine", "true");
            gutschrift.SetAttributeValue("paymentAmountStatus", "2026-11-12;20.00;False;01-12345-6;Teilrückzahlung;Kasse");
            daten.Root.Add(XElement.Parse("<tblCashTermine AutoIDCashTermin='6' Besteller='2' ReferenzTeilnehmerTarif='2' CashBetrag='21.62' UmsatzsteuerDetailBetraege='8.1;21.62;20.00;1.62' "
                + "IsGutschrift='true' GroupForGutschrift='7002' docID='7' processedSpecialESR='true' isProcessedCashTermine='true' bezahltAm='2026-11-25T00:00:00' dokErstelltAm='2026-11-24T00:00:00' />"));
            return daten;
        }

        /// <summary>Die Buchung mit dieser Nummer in der Datendatei, wie sie jetzt gespeichert ist.</summary>
        public XElement Buchung(int id)
        {
            // The file is reloaded on every call, so the result shows what the program has saved
            // since, not the document the test started with.
            return XDocument.Load(Datendatei).Root.Elements("tblCashTermine").Single(e => (int)e.Attribute("AutoIDCashTermin") == id);
        }

        public static void SchreibeEinstellungen(PropertiesForAbacus einstellungen, CKontenRahmen kontenrahmen)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Einstellungen));
            // Both files are overwritten, so calling this twice keeps only the last settings.
            using (Stream s = File.Create(Einstellungen)) new BinaryFormatter().Serialize(s, einstellungen);
            using (Stream s = File.Create(Kontenrahmendatei)) new BinaryFormatter().Serialize(s, kontenrahmen);
        }

        /// <summary>
        /// Einstellungen mit allem, was die Exporte lesen, dann der Start, mit monatWaehlen das Buchungsjahr
        /// 2026 und der Monat November gewählt
        /// </summary>
        public AbacusSchnittstelle StarteEingerichtet(Action<PropertiesForAbacus, CKontenRahmen> anpassen = null, bool monatWaehlen = true)
        {
            var einstellungen = new PropertiesForAbacus
            {
                BeginnDesGeschaeftsjahres = new DateTime(2026, 1, 1),
                KurzAusgangsrechnung = "AR", KurzStornoAusgangsrechnung = "SAR", KurzGutschrift = "GU", KurzStornoGutschrift = "SGU",
                KurzAusgangsrechnungEntwertet = "ARE", KurzGutschriftEntwertet = "GUE",
                PaymentTypeZahlungen = 1, PaymentCodeZahlungen = "ZE", PaymentTypeVerrechnungen = 2, PaymentCodeVerrechnungen = "VR",
                PathToLogFile = Path.Combine(Arbeitsordner, "export.log"),
                PathToZahlungsLogFile = Path.Combine(Arbeitsordner, "zahlungen.log"),
                PathToAbacusK3ZahlungseingangsLogFile = Path.Combine(Arbeitsordner, "zahlungseingang.log"),
                RegelFuerFehlendeDebitorenNummer = PropertiesForAbacus.fehlendeDebitorenNummer.StandardNummerVerwenden
            };
            var kontenrahmen = new CKontenRahmen { MWSTKonto = 2200, Bankkonto = "1020", KassenKontoBar = "1000" };
            kontenrahmen.MWSTKontoMapper.Add(new MWSTKontenMapper { MWSTSatz = "8.1", MWSTCode = "11", Erlöskonto = "3200" });
            kontenrahmen.MWSTKontoMapper.Add(new MWSTKontenMapper { MWSTSatz = "2.6", MWSTCode = "12", Erlöskonto = "3210" });
            kontenrahmen.MWSTErloesKontenMapper.Add(new MWSTMapper { MWSTSatz = "8.1", Erloeskonto = "3200" });
            kontenrahmen.MWSTErloesKontenMapper.Add(new MWSTMapper { MWSTSatz = "2.6", Erloeskonto = "3210" });
            // The adjustment runs after the defaults are filled in and before they are written, so
            // a test can change or remove any single value.
            anpassen?.Invoke(einstellungen, kontenrahmen);
            SchreibeEinstellungen(einstellungen, kontenrahmen);
            Starte();
            if (monatWaehlen)
            {
                // The year comes first, as the month selection is made after it.
                Waehle("cboBuchungsJahre", "2026");
                Waehle("cboBuchungsMonat", "November");
            }
            return Form;
        }

        /// <summary>Der Inhalt der zuletzt im Dateidialog gewählten Datei.</summary>
        public string LetzteDatei => File.ReadAllText(Dialoge.Dateien.Last());

        /// <summary>Erzeugt das Hauptfenster und zeigt es.</summary>
        public AbacusSchnittstelle Starte()
        {
            // Creating and showing the window inside Waehrend lets Dialoge answer the messages the
            // program shows while it starts.
            Dialoge.Waehrend(() =>
            {
                Form = new AbacusSchnittstelle();
                Form.Show();
            });
            return Form;
        }

        public T Feld<T>(string name)
        {
            // Reads a private instance field of the main window by name; if the name does not
            // exist, GetField returns null and the call fails with a NullReferenceException.
            return (T)typeof(AbacusSchnittstelle).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>Drückt einen Knopf; auch einen, den das Fenster nicht zeigt.</summary>
        public void Klicke(string knopf)
        {
            var button = Feld<Button>(knopf);
            // Calling the protected OnClick raises Click directly, unlike PerformClick, which does
            // nothing for a button that is hidden or disabled.
            Dialoge.Waehrend(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty }));
        }

        public void Waehle(string auswahl, object wert)
        {
            // Selecting runs inside Waehrend because the selection's event handlers can open
            // messages.
            Dialoge.Waehrend(() => Feld<ComboBox>(auswahl).SelectedItem = wert);
        }

        /// <summary>Schliesst das Hauptfenster und startet das Programm neu.</summary>
        public AbacusSchnittstelle Neustart()
        {
            Form.Dispose();
            // Clearing the messages makes later assertions see only what the new start reports;
            // the settings files and data file stay as they are.
            Dialoge.Meldungen.Clear();
            return Starte();
        }

        public void Dispose()
        {
            // The window is disposed before the work folder is deleted, so the program no longer
            // holds its files.
            Form?.Dispose();
            Dialoge.Dispose();
            Directory.Delete(Arbeitsordner, true);
        }

        /// <summary>Führt einen Test auf einem eigenen STA-Thread aus, wie ein Fensterprogramm ihn braucht.</summary>
        public static void Ausfuehren(Action<Programm> test, XDocument daten = null)
        {
            Exception fehler = null;
            // Windows Forms needs a single-threaded apartment thread, and the xUnit thread is not
            // guaranteed to be one.
            var thread = new Thread(() =>
            {
                try
                {
                    using (var programm = new Programm(daten)) test(programm);
                }
                catch (Exception e)
                {
                    // An exception on this thread would otherwise not reach xUnit, so it is kept
                    // and thrown again after Join.
                    fehler = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // A new exception is thrown with the same message and the original as inner exception,
            // keeping its stack trace for the test report.
            if (fehler != null) throw new Exception(fehler.Message, fehler);
        }
    }

    /// <summary>
    /// Beantwortet die Dialoge, die das Programm öffnet: Meldungen mit der vorgegebenen Antwort,
    /// Dateidialoge mit einer Datei im Arbeitsordner, eigene Fenster mit der vorgegebenen Bedienung.
    /// </summary>
    internal sealed class Dialoge : IDisposable
    {
        private readonly string ordner;
        /// <summary>
        /// A Windows Forms timer ticks on this thread's message loop, so it runs while a modal
        /// dialog's own loop blocks the test code.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        /// <summary>
        /// Remembers every form already handled, so a dialog that is still open on the next tick is
        /// not answered a second time.
        /// </summary>
        private readonly HashSet<Form> beantwortet = new HashSet<Form>();
        public readonly List<string> Meldungen = new List<string>();
        public readonly List<string> Dateien = new List<string>();
        public readonly List<string> Verzeichnisse = new List<string>();
        /// <summary>
        /// Compared with the button text of a message box; if no button has this text, the first
        /// button is pressed.
        /// </summary>
        public string Antwort = "Yes";
        /// <summary>
        /// When set, this exact path is typed into every file dialog; when null, the name the
        /// dialog proposes is placed in the work folder.
        /// </summary>
        public string Oeffnen;
        public bool DateiAbbrechen;
        public Action<Form> Fenster;

        public Dialoge(string ordner)
        {
            this.ordner = ordner;
            timer.Tick += (s, e) => Beantworten();
        }

        public void Waehrend(Action aktion)
        {
            timer.Start();
            try
            {
                aktion();
            }
            finally
            {
                // Stopping in finally keeps the timer off between actions, even when the action
                // throws.
                timer.Stop();
            }
        }

        private void Beantworten()
        {
            // Nur das oberste Fenster, und jedes nur einmal. Die Antwort läuft nach dem Takt, denn sie
            // kann ein weiteres Fenster öffnen (Datei überschreiben?), das erst die nächsten Takte beantworten.
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (form != null && beantwortet.Add(form)) form.BeginInvoke((Action)(() => Beantworten(form)));
        }

        private void Beantworten(Form form)
        {
            var steuerelemente = Alle(form).ToList();
            string art = form.GetType().Name;
            if (art == "MessageBoxForm")
            {
                // Message text is read from a private field of the message box form and kept in
                // order for the assertions.
                Meldungen.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                var knoepfe = steuerelemente.OfType<Button>().ToList();
                (knoepfe.FirstOrDefault(b => b.Text == Antwort) ?? knoepfe.First()).PerformClick();
            }
            else if (art == "DialogForm" && DateiAbbrechen)
            {
                steuerelemente.OfType<Button>().First(b => b.Text == "Cancel").PerformClick();
            }
            else if (art == "DialogForm")
            {
                // The file name box is the first control of exactly type ComboBox with an editable
                // drop-down; derived combo boxes such as the folder box are excluded.
                var name = steuerelemente.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                var ordnerAuswahl = steuerelemente.Single(c => c.GetType().Name == "DirComboBox");
                Verzeichnisse.Add((string)ordnerAuswahl.GetType().GetProperty("CurrentFolder").GetValue(ordnerAuswahl));
                // With no Oeffnen, a proposed name such as "x.txt" becomes "x.txt" in the work
                // folder, because Path.Combine joins the two.
                name.Text = Oeffnen ?? Path.Combine(ordner, name.Text);
                Dateien.Add(name.Text);
                // Save and Open dialogs are both confirmed by the one button that carries either
                // caption.
                steuerelemente.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            }
            else
            {
                // Any other modal window is first handed to the test's Fenster action and then
                // always closed, even when no action is set.
                Fenster?.Invoke(form);
                form.Close();
            }
        }

        /// <summary>
        /// Yields the controls depth-first, each parent before its children, and not the starting
        /// control itself.
        /// </summary>
        public static IEnumerable<Control> Alle(Control control)
        {
            foreach (Control c in control.Controls)
            {
                yield return c;
                foreach (var d in Alle(c)) yield return d;
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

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
        public static readonly string Ordner = streamHelper.AssemblyDirectory;
        public static readonly string Einstellungen = Path.Combine(Ordner, "abacus", "abacus.pop");
        public static readonly string Kontenrahmendatei = Path.Combine(Ordner, "abacus", "KontenrahmenAbacus.Standard");

        public readonly string Arbeitsordner = Path.Combine(Path.GetTempPath(), "AbacusTest" + Guid.NewGuid().ToString("N"));
        public readonly Dialoge Dialoge;
        public AbacusSchnittstelle Form;

        public Programm(XDocument daten = null)
        {
            Directory.CreateDirectory(Arbeitsordner);
            Dialoge = new Dialoge(Arbeitsordner);
            if (Directory.Exists(Path.Combine(Ordner, "abacus"))) Directory.Delete(Path.Combine(Ordner, "abacus"), true);
            (daten ?? Testdaten()).Save(Datendatei);
            globaleWerte.Instance().dbConnect = new DBConnect("XpoProvider=XmlDataSet;Data Source=" + Datendatei);
        }

        public string Datendatei => Path.Combine(Arbeitsordner, "Daten.xml");

        public static XDocument Testdaten()
        {
            return XDocument.Load(Path.Combine(Ordner, "Testdaten.xml"));
        }

        /// <summary>Die Buchung mit dieser Nummer in der Datendatei, wie sie jetzt gespeichert ist.</summary>
        public XElement Buchung(int id)
        {
            return XDocument.Load(Datendatei).Root.Elements("tblCashTermine").Single(e => (int)e.Attribute("AutoIDCashTermin") == id);
        }

        public static void SchreibeEinstellungen(PropertiesForAbacus einstellungen, CKontenRahmen kontenrahmen)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Einstellungen));
            using (Stream s = File.Create(Einstellungen)) new BinaryFormatter().Serialize(s, einstellungen);
            using (Stream s = File.Create(Kontenrahmendatei)) new BinaryFormatter().Serialize(s, kontenrahmen);
        }

        /// <summary>Erzeugt das Hauptfenster und zeigt es.</summary>
        public AbacusSchnittstelle Starte()
        {
            Dialoge.Waehrend(() =>
            {
                Form = new AbacusSchnittstelle();
                Form.Show();
            });
            return Form;
        }

        public T Feld<T>(string name)
        {
            return (T)typeof(AbacusSchnittstelle).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        /// <summary>Drückt einen Knopf; auch einen, den das Fenster nicht zeigt.</summary>
        public void Klicke(string knopf)
        {
            var button = Feld<Button>(knopf);
            Dialoge.Waehrend(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button, new object[] { EventArgs.Empty }));
        }

        public void Waehle(string auswahl, object wert)
        {
            Dialoge.Waehrend(() => Feld<ComboBox>(auswahl).SelectedItem = wert);
        }

        /// <summary>Schliesst das Hauptfenster und startet das Programm neu.</summary>
        public AbacusSchnittstelle Neustart()
        {
            Form.Dispose();
            Dialoge.Meldungen.Clear();
            return Starte();
        }

        public void Dispose()
        {
            Form?.Dispose();
            Dialoge.Dispose();
            Directory.Delete(Arbeitsordner, true);
        }

        /// <summary>Führt einen Test auf einem eigenen STA-Thread aus, wie ein Fensterprogramm ihn braucht.</summary>
        public static void Ausfuehren(Action<Programm> test, XDocument daten = null)
        {
            Exception fehler = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (var programm = new Programm(daten)) test(programm);
                }
                catch (Exception e)
                {
                    fehler = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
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
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public readonly List<string> Meldungen = new List<string>();
        public readonly List<string> Dateien = new List<string>();
        public string Antwort = "Yes";
        public string Oeffnen;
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
                timer.Stop();
            }
        }

        private void Beantworten()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                var steuerelemente = Alle(form).ToList();
                string art = form.GetType().Name;
                if (art == "MessageBoxForm")
                {
                    Meldungen.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                    var knoepfe = steuerelemente.OfType<Button>().ToList();
                    (knoepfe.FirstOrDefault(b => b.Text == Antwort) ?? knoepfe.First()).PerformClick();
                }
                else if (art == "DialogForm")
                {
                    var name = steuerelemente.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    name.Text = Oeffnen ?? Path.Combine(ordner, name.Text);
                    Dateien.Add(name.Text);
                    steuerelemente.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
                }
                else
                {
                    Fenster?.Invoke(form);
                    form.Close();
                }
            }
        }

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

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using K3Daten;

namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : XtraForm
    {
        #region Einstellungen

        /// <summary>
        /// Bearbeitet den Kontenrahmen und speichert ihn in die Kontenrahmendatei
        /// </summary>
        private void btnOpenKontenrahmen_Click(object sender, EventArgs e)
        {
            using (XtraForm frm = new XtraForm { Text = "Kontenrahmen Einstellungen", ClientSize = new Size(715, 420) })
            {
                PropertyGridControl propertyGrid = new PropertyGridControl { Dock = DockStyle.Fill, SelectedObject = Kontenrahmen };
                PropertyDescriptionControl beschreibung = new PropertyDescriptionControl { Dock = DockStyle.Bottom, Height = 60, PropertyGrid = propertyGrid };
                SimpleButton btnSave = new SimpleButton { Dock = DockStyle.Bottom, Text = "Speichern" };
                btnSave.Click += (s, a) =>
                {
                    using (Stream stream = File.Open(fileKontenrahmen, FileMode.Create))
                    {
                        new BinaryFormatter().Serialize(stream, Kontenrahmen);
                    }
                };
                frm.Controls.AddRange(new Control[] { propertyGrid, beschreibung, btnSave });
                frm.LocalizeNow();
                frm.ShowDialog(this);
            }
            // Ungespeicherte Änderungen werden verworfen
            loadProps();
        }

        /// <summary>
        /// Holt die in der Datenbank verteilten Einstellungen (Speichern in den Einstellungen Abacus) in die Einstellungsdatei
        /// </summary>
        private void btnInitDatabase_Click(object sender, EventArgs e)
        {
            using (UnitOfWork uow = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (XPCollection<centralStorageEngine> col = new XPCollection<centralStorageEngine>(uow)
                {
                    Criteria = CriteriaOperator.Parse("docExt like 'AbacusProperties'")
                })
                {
                    if (col.Count == 0)
                    {
                        MessageBox.Show(TLS_GrundeinstExport);
                        return;
                    }
                    File.WriteAllBytes(file, streamHelper.convertFromCompressedByte(col[0].doc).ToArray());
                }
            }
            loadProps();
        }

        private void cboBuchungsJahre_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboBuchungsMonat.Properties.Items.Count == 0)
            {
                foreach (string monat in Enum.GetNames(typeof(buchungsMonat)))
                {
                    cboBuchungsMonat.Properties.Items.Add(monat);
                }
            }
            getMetaData(cboBuchungsJahre.SelectedItem.ToString(), PropertiesClass.BeginnDesGeschaeftsjahres);
        }

        private void cboBuchungsMonat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mit der Wahl eines Monats wird wieder nach Monat exportiert, nicht der zuletzt gewählte Stapel
            StapelID = 0;
        }

        #endregion

        #region Version 2011

        private void btnBuchungsstapelProbe_Click(object sender, EventArgs e)
        {
            exportiereBuchungsstapel(false, false, false);
        }

        /// <summary>
        /// letzte Daten abholen (Probe): der laufende Monat
        /// </summary>
        private void btnletzteDatenabholenProbe_Click(object sender, EventArgs e)
        {
            exportiereBuchungsstapel(true, false, false);
        }

        private void btnAktuelleDatenAbholen_Click(object sender, EventArgs e)
        {
            exportiereBuchungsstapel(true, true, false);
        }

        private void btnKontoAbgleichProbe_Click(object sender, EventArgs e)
        {
            exportiereBuchungsstapel(false, false, true);
        }

        private void btnKontoAbgleich_Click(object sender, EventArgs e)
        {
            exportiereBuchungsstapel(false, true, true);
        }

        /// <summary>
        /// Erzeugt den Buchungsstapel für den gewählten oder mit aktuellerMonat den laufenden Monat und
        /// speichert ihn, mit Entwertung endgültig, sonst als Probe
        /// </summary>
        private void exportiereBuchungsstapel(bool aktuellerMonat, bool mitEntwertung, bool nurKontodaten)
        {
            if (!(datev & Kontorahmen))
            {
                MessageBox.Show(TLS_Grundlagendaten);
                return;
            }

            this.aktuellerMonat = aktuellerMonat;
            createBuchungsstapel(mitEntwertung, nurKontodaten);
            this.aktuellerMonat = false;
            if (mitEntwertung)
                btnBuchungsstapelSpeichern_Click(this, EventArgs.Empty);
            else
                btnBuchungsstapelProbeSpeichern_Click(this, EventArgs.Empty);
            MessageBox.Show(TLS_Beendet);
        }

        private void btnBuchungsstapelProbeSpeichern_Click(object sender, EventArgs e)
        {
            speichereBuchungsstapel(getDateiname("AbacusExportProbe"), false);
        }

        /// <summary>
        /// Buchungsstapel Speichern
        /// </summary>
        private void btnBuchungsstapelSpeichern_Click(object sender, EventArgs e)
        {
            speichereBuchungsstapel(getDateiname("AbacusExport"), true);
        }

        /// <summary>
        /// Speichert den Buchungsstapel (allBookingInformation) unter dem im Dialog gewählten Namen, mit
        /// kopieInAbacusOrdner vorher auch in den Ordner abacus
        /// </summary>
        private void speichereBuchungsstapel(string HeadLine, bool kopieInAbacusOrdner)
        {
            // A copy goes into the application's abacus folder before the dialog, so it exists
            // even when the user later picks another location.
            if (kopieInAbacusOrdner)
            {
                using (TextWriter w = new StreamWriter(Path.Combine(streamHelper.AssemblyDirectory, Path.Combine("abacus", HeadLine)), false, Encoding.UTF8))
                {
                    w.WriteLine(allBookingInformation.totalOutput());
                }
            }

            SaveFileDialog dlgSpeichern1 = new SaveFileDialog();
            dlgSpeichern1.Filter = "abacus xml (*.xml|*.xml";
            dlgSpeichern1.FileName = HeadLine;
            while (dlgSpeichern1.ShowDialog() == DialogResult.Cancel)
            {
                MessageBox.Show(TLS_Funktionabbrechen);
            }

            // The file is written in UTF-8 without the quote cleanup used for the serialized
            // exports.
            using (TextWriter w = new StreamWriter(dlgSpeichern1.FileName, false, Encoding.UTF8))
            {
                w.WriteLine(allBookingInformation.totalOutput());
            }
        }

        /// <summary>
        /// Dateiname aus Art, Buchungsjahr, Buchungsmonat und Zeitpunkt, z.B. AbacusExport2024März05032024_1407.xml
        /// </summary>
        private string getDateiname(string art)
        {
            String TimeStamp = DateTime.Today.ToShortDateString().Replace(".", "") + "_" + DateTime.Now.ToShortTimeString().Replace(":", "");
            return art + Convert.ToString(cboBuchungsJahre.SelectedItem) + Convert.ToString(cboBuchungsMonat.SelectedItem) + TimeStamp + ".xml";
        }

        #endregion

        #region Version 2013

        /// <summary>
        /// 3. Buchungsstapel Probe
        /// </summary>
        private void btnProbestapel2013_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            this.createBuchungsstapelXSDSchema(false, false);
            speichereContainer(getDateiname("AbacusExportProbe"));
        }

        private void btnDatenAbholen2013_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            this.createBuchungsstapelXSDSchema(true, false);
            try
            {
                string fileName = speichereContainer(getDateiname("AbacusExport"));
                foreach (AbaConnectContainerTaskTransaction trans in container.Task.Transaction)
                {
                    writeF(trans.Document.CustomerNumber.ToString() + ";" + trans.Document.Number.ToString() + ";" + trans.Document.AccountReceivableDate.ToShortDateString() + ";" +
                        trans.Document.Amount.ToString() + ";" + DateTime.Now.ToString() + ";File:" + fileName);
                }
            }
            catch (NullReferenceException)
            {
                // Without a year or month nothing was built, and the export has said so.
            }
            catch (Exception ex)
            {
                // The bookings are stamped already, so a file or log that could not be written is
                // reported.
                MessageBox.Show(ex.Message);
            }
        }

        private void btnKassenUndBankabgleichProbe2013_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            this.createBuchungsstapelXSDSchema(false, true);
            speichereBuchungsstapel(getDateiname("AbacusExportBankUndKassenabgleichProbe"), false);
        }

        private void btnBankUndKassenabgleich2013_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            this.createBuchungsstapelXSDSchema(true, true);
            speichereBuchungsstapel(getDateiname("AbacusExportBankUndKassenabgleich"), false);
        }

        /// <summary>
        /// Schreibt den AbaConnect-Container in die im Dialog gewählte Datei; die Anführungszeichen um die
        /// Werte in einfachen Anführungszeichen entfallen. Gibt den Dateinamen zurück.
        /// </summary>
        private string speichereContainer(string HeadLine)
        {
            SaveFileDialog dlgSpeichern1 = new SaveFileDialog();
            dlgSpeichern1.Filter = "abacus xml (*.xml|*.xml";
            dlgSpeichern1.FileName = HeadLine;
            // Cancel does not end the function; the dialog comes back until a file is chosen.
            while (dlgSpeichern1.ShowDialog() == DialogResult.Cancel)
            {
                MessageBox.Show(TLS_Funktionabbrechen);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(AbaConnectContainer));
            using (StreamWriter outputStream = new StreamWriter(dlgSpeichern1.FileName))
            {
                serializer.Serialize(outputStream, container);
            }

            // The serializer escapes values that carry single quotes inside double-quoted
            // attributes; this turns "' and '" into a plain ' so those attributes end up
            // single-quoted.
            string xmlString = File.ReadAllText(dlgSpeichern1.FileName);
            Console.WriteLine(xmlString);
            File.WriteAllText(dlgSpeichern1.FileName, xmlString.Replace("\"'", "'").Replace("'\"", "'"));
            return dlgSpeichern1.FileName;
        }

        #endregion

        #region Konten und Texte

        /// <summary>
        /// Setzt debKonto und debLookup: das Konto des Debitors des Bestellers; ohne Debitor mit
        /// Debitorenautomatik das Konto seines Anfangsbuchstabens, sonst 0
        /// </summary>
        private void getDebitorenKonto(tblCashTermine cT)
        {
            debKonto = 0;
            debitorenDict.TryGetValue(cT.Besteller.TNID, out debLookup);
            if (debLookup != null)
            {
                int.TryParse(debLookup.Debitorennummer1, out debKonto);
            }
            else if (Kontenrahmen.nutzeDebitorenAutomatikkonto && !string.IsNullOrEmpty(cT.Besteller.Nachname))
            {
                char buchstabe = char.ToUpper(StringAndMiscExtensions.Umlaute(cT.Besteller.Nachname)[0]);
                string konto = (buchstabe >= 'A' && buchstabe <= 'Z' ? buchstabe.ToString() : "Sonderzeichen") + "_Debitoren";
                debKonto = (int)typeof(CKontenRahmen).GetProperty(konto).GetValue(Kontenrahmen);
            }
        }

        /// <summary>
        /// Die Kundennummer (Debitorennummer) des Teilnehmers mit diesem Namen, ohne Debitor das zuletzt
        /// ermittelte Debitorenkonto
        /// </summary>
        private int getDebitorenNummer(string displayName)
        {
            tblDebitorenKreditorenManagement debitor = debitorenDict.Values.FirstOrDefault(d => d.RefTotblTeilnehmerDeKr.DisplayName == displayName);
            return debitor == null ? debKonto : Convert.ToInt32(debitor.Debitorennummer1);
        }

        /// <summary>
        /// Das Erlöskonto zum Steuersatz: aus der Zuordnung MWSTErloesKontenMapper, sonst ErloesKonto0 für 0 %
        /// und ErloesKontoPauschalMWSt für alle anderen Sätze
        /// </summary>
        private int getErloesKonto(string ust)
        {
            MWSTMapper mapper = Kontenrahmen.MWSTErloesKontenMapper.FirstOrDefault(m => m.MWSTSatz == ust);
            if (mapper != null) return Convert.ToInt32(mapper.Erloeskonto);
            return Convert.ToInt32(Convert.ToDecimal(ust.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture) == 0 ? Kontenrahmen.ErloesKonto0 : Kontenrahmen.ErloesKontoPauschalMWSt);
        }

        /// <summary>
        /// Zahlungen, deren Prozesskennung einen der Indikatoren für Bankbuchungen enthält (oder alle, wenn
        /// keiner eingetragen ist), laufen über das Bankkonto, die übrigen über das Kassenkonto
        /// </summary>
        private int getBankKonto(tblCashTermine cT)
        {
            bool bank = !bankKontoIndikator.Any(i => i.Length > 0) || bankKontoIndikator.Any(i => i.Length > 0 && (cT.ProcessIDCashTermine ?? string.Empty).Contains(i));
            return Convert.ToInt32(bank ? Kontenrahmen.Bankkonto : Kontenrahmen.KassenKontoBar);
        }

        /// <summary>
        /// Das Finanzbuchhaltungskonto zur Bankverbindung einer Teilzahlung (KontonummernOpos), sonst das Bankkonto
        /// </summary>
        private int getBankKonto(string usedAccount)
        {
            CKontonummernOposListe konto = Kontenrahmen.KontonummernOpos.FirstOrDefault(k => k.KontonummerBank == usedAccount);
            return Convert.ToInt32(konto != null ? konto.KontonummerFiBu : Kontenrahmen.Bankkonto);
        }

        /// <summary>
        /// Der Belegkreis des Dokuments einer Buchung: GU für Gutschriften, RE für Rechnungen
        /// </summary>
        private string getBuchungsBelegKreis(tblCashTermine cT)
        {
            return cT.IsGutschrift ? "GU" : "RE";
        }

        /// <summary>
        /// Der Betrag auf zwei Stellen gerundet, als Text der aktuellen Kultur
        /// </summary>
        private string getCurVal(decimal betrag)
        {
            return Math.Round(betrag, 2, MidpointRounding.AwayFromZero).ToString("F2");
        }

        /// <summary>
        /// Text für den Buchungsstapel: bei Kursen und Tarifen nur die erste Zeile, bei Namen Zeilenumbrüche
        /// als Leerzeichen; für XML maskiert wird er beim Schreiben
        /// </summary>
        private string getFormatedString(string text, bool isTarif)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            text = isTarif ? text.Split('\r', '\n')[0] : text.Replace("\r\n", " ").Replace("\n", " ");
            return text.Trim();
        }

        private DateTime FirstDateOfTheMonth(DateTime datum)
        {
            return HelperClassStreamHelper.GetFirstDayOfMonth(datum);
        }

        /// <summary>
        /// Ergänzt eine führende 0, wenn die Ziffernfolge ungerade lang ist: "5" wird "05", "325" (Monat und Jahr) wird "0325"
        /// </summary>
        private string add0IfNeeded(string text)
        {
            return text.Length % 2 == 1 ? "0" + text : text;
        }

        #endregion
    }
}

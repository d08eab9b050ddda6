using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using DevExpress.Xpo;
using K3.classes;

namespace K3Daten
{
    public static class Helpers
    {
        /// <summary>
        /// Die Umsatzsteuertabelle: je Steuersatz Brutto-, Netto- und Steuerbetrag
        /// </summary>
        public static DataTable createdtUmsatzsteuer()
        {
            var dt = new DataTable("Umsatzsteuer");
            foreach (string spalte in new[] { "UST", "BruttoBetrag", "NettoBetrag", "USTBetrag" })
                dt.Columns.Add(spalte, typeof(decimal));
            return dt;
        }

        /// <summary>
        /// Nimmt einen Nettobetrag zum Steuersatz ust in die Tabelle auf; mit zusammenfassen wird er zur
        /// Zeile desselben Satzes addiert.
        /// </summary>
        public static DataTable addRowdtUmsatzsteuer(DataTable dt, decimal netto, decimal ust, bool zusammenfassen, tblCashTermine cash = null)
        {
            decimal brutto = Math.Round(netto * (1 + ust / 100), 2, MidpointRounding.AwayFromZero);
            DataRow row = zusammenfassen ? dt.Rows.Cast<DataRow>().FirstOrDefault(r => (decimal)r["UST"] == ust) : null;
            if (row == null)
            {
                row = dt.NewRow();
                row["UST"] = ust;
                row["BruttoBetrag"] = row["NettoBetrag"] = row["USTBetrag"] = 0m;
                dt.Rows.Add(row);
            }
            row["NettoBetrag"] = (decimal)row["NettoBetrag"] + netto;
            row["BruttoBetrag"] = (decimal)row["BruttoBetrag"] + brutto;
            row["USTBetrag"] = (decimal)row["USTBetrag"] + brutto - netto;
            return dt;
        }

        /// <summary>
        /// Liest die Umsatzsteuerdetails einer Buchung: je Satz "UST;BruttoBetrag;NettoBetrag;USTBetrag", getrennt durch |
        /// </summary>
        public static DataTable getdtUmsatzsteuerFromString(string text)
        {
            return getTabelleFromString(text, createdtUmsatzsteuer());
        }

        /// <summary>
        /// Füllt die Tabelle aus dem Text: Zeilen getrennt durch |, Felder durch ; in der Spaltenfolge,
        /// Zahlen mit Punkt
        /// </summary>
        public static DataTable getTabelleFromString(string text, DataTable tabelle)
        {
            if (string.IsNullOrEmpty(text)) return tabelle;
            foreach (string zeile in text.Split('|'))
            {
                string[] felder = zeile.Split(';');
                DataRow row = tabelle.NewRow();
                for (int i = 0; i < felder.Length && i < tabelle.Columns.Count; i++)
                    row[i] = felder[i] == string.Empty ? DBNull.Value : Convert.ChangeType(felder[i], tabelle.Columns[i].DataType, CultureInfo.InvariantCulture);
                tabelle.Rows.Add(row);
            }
            return tabelle;
        }

        public static string getStringFromTabelle(DataTable tabelle)
        {
            return string.Join("|", tabelle.Rows.Cast<DataRow>().Select(r => string.Join(";", r.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)))));
        }

        /// <summary>
        /// Die nächste freie Buchhaltungsstapelnummer
        /// </summary>
        public static int getBuchhaltungsstapelNummer(Session session)
        {
            return new XPQuery<tblCashTermine>(session).Select(c => c.BuchhaltungsstapelNummer).DefaultIfEmpty(0).Max() + 1;
        }
    }

    public static class BruttoNetto
    {
        public static decimal getCalculatedNettoValue(decimal brutto, decimal ust, PropertiesClassK3 properties)
        {
            return Math.Round(brutto / (1 + ust / 100), 2, MidpointRounding.AwayFromZero);
        }
    }

    /// <summary>
    /// Summen über die Positionen einer Rechnung (GroupForSummaryInt)
    /// </summary>
    public static class procHelper
    {
        public static decimal getTotalAmountOfInvoice(int rechnung)
        {
            return Positionen(rechnung, false).Sum(c => c.CashBetrag);
        }

        public static decimal getTotalAmountOfInvoiceEntwertet(int rechnung)
        {
            return Positionen(rechnung, true).Sum(c => c.CashBetrag);
        }

        public static int getTotalCountOfInvoiceParts(int rechnung)
        {
            return Positionen(rechnung, false).Count();
        }

        private static IQueryable<tblCashTermine> Positionen(int rechnung, bool entwertet)
        {
            return new XPQuery<tblCashTermine>(XpoDefault.Session).Where(c => c.GroupForSummaryInt == rechnung && c.entwertet == entwertet);
        }
    }

    /// <summary>
    /// Datumshilfen und die Zeilen des Einzahlungsscheins mit Referenznummer (ESR)
    /// </summary>
    public static class HelperClassStreamHelper
    {
        public static DateTime GetFirstDayOfMonth(DateTime datum)
        {
            return new DateTime(datum.Year, datum.Month, 1);
        }

        public static DateTime GetTheLastDayOfMonth(DateTime datum)
        {
            return GetFirstDayOfMonth(datum).AddMonths(1).AddDays(-1);
        }

        /// <summary>
        /// Die 27-stellige Referenznummer aus Kundennummer und Buchungsnummer, in Fünfergruppen
        /// </summary>
        public static string ESRKurz(string kundennummer, string buchungsnummer)
        {
            string referenz = Referenznummer(kundennummer, buchungsnummer);
            var gruppen = new StringBuilder(referenz.Substring(0, 2));
            for (int i = 2; i < referenz.Length; i += 5) gruppen.Append(' ').Append(referenz.Substring(i, 5));
            return gruppen.ToString();
        }

        /// <summary>
        /// Die Codierzeile: Belegart, Betrag und Prüfziffer, Referenznummer, ESR-Teilnehmernummer des Kontos
        /// </summary>
        public static string ESRLang(string kundennummer, string buchungsnummer, string betrag, globaleWerteTextEditor.Waehrung waehrung, string konto)
        {
            long rappen = (long)Math.Round(Convert.ToDecimal(betrag) * 100);
            string belegart = (waehrung == globaleWerteTextEditor.Waehrung.EUR ? "21" : "01") + rappen.ToString("D10");
            return belegart + Pruefziffer(belegart) + ">" + Referenznummer(kundennummer, buchungsnummer) + "+ " + Teilnehmernummer(konto) + ">";
        }

        /// <summary>
        /// Die ESR-Teilnehmernummer des eigenen Kontos, neunstellig oder mit Trennzeichen (01-12345-6)
        /// </summary>
        public static string ESREigeneReferenznummer(string konto, globaleWerteTextEditor.Waehrung waehrung, bool mitTrennzeichen)
        {
            string nummer = Teilnehmernummer(konto);
            return mitTrennzeichen ? nummer.Substring(0, 2) + "-" + nummer.Substring(2, 6).TrimStart('0') + "-" + nummer.Substring(8) : nummer;
        }

        private static string Referenznummer(string kundennummer, string buchungsnummer)
        {
            string ziffern = Ziffern(kundennummer, 10) + Ziffern(buchungsnummer, 16);
            return ziffern + Pruefziffer(ziffern);
        }

        private static string Teilnehmernummer(string konto)
        {
            string[] teile = (konto ?? string.Empty).Split('-');
            return teile.Length == 3 ? Ziffern(teile[0], 2) + Ziffern(teile[1], 6) + Ziffern(teile[2], 1) : Ziffern(konto, 9);
        }

        /// <summary>
        /// Die Ziffern des Textes, links mit Nullen auf die Länge gebracht (längere von rechts gekürzt)
        /// </summary>
        private static string Ziffern(string text, int laenge)
        {
            string ziffern = new string((text ?? string.Empty).Where(char.IsDigit).ToArray()).PadLeft(laenge, '0');
            return ziffern.Substring(ziffern.Length - laenge);
        }

        /// <summary>
        /// Prüfziffer nach Modulo 10 rekursiv
        /// </summary>
        private static int Pruefziffer(string ziffern)
        {
            int[] tabelle = { 0, 9, 4, 6, 8, 2, 7, 1, 3, 5 };
            int uebertrag = 0;
            foreach (char c in ziffern) uebertrag = tabelle[(uebertrag + c - '0') % 10];
            return (10 - uebertrag) % 10;
        }
    }

    public static class streamHelper
    {
        /// <summary>
        /// Der Ordner des Programms
        /// </summary>
        public static string AssemblyDirectory => Path.GetDirectoryName(new Uri(typeof(streamHelper).Assembly.CodeBase).LocalPath);

        public static MemoryStream CreateMemoryStream(string datei)
        {
            return new MemoryStream(File.ReadAllBytes(datei));
        }

        public static byte[] convertToCompressedByte(MemoryStream stream)
        {
            using (var ziel = new MemoryStream())
            {
                using (var gzip = new GZipStream(ziel, CompressionMode.Compress))
                    stream.WriteTo(gzip);
                return ziel.ToArray();
            }
        }

        public static MemoryStream convertFromCompressedByte(byte[] daten)
        {
            var ziel = new MemoryStream();
            using (var gzip = new GZipStream(new MemoryStream(daten), CompressionMode.Decompress))
                gzip.CopyTo(ziel);
            ziel.Position = 0;
            return ziel;
        }

        /// <summary>
        /// Merkt eine Änderung für die Replikation vor; ohne Session in der Standardsession
        /// </summary>
        public static void setReplikationsEintraege(replikationsStatus.propClass tabelle, replikationsStatus.repStatus status, Guid repGuid, Session session = null)
        {
            new tblReplikationsEintraege(session ?? XpoDefault.Session) { Tabelle = tabelle, Status = status, repGuid = repGuid, Zeitpunkt = DateTime.Now }.Save();
        }
    }

    public static class replikationsStatus
    {
        /// <summary>
        /// Die Tabelle des Eintrags: Cashtermin für die Buchungen (tblCashTermine)
        /// </summary>
        public enum propClass
        {
            Cashtermin = 0,
        }

        /// <summary>
        /// Die Art der Änderung
        /// </summary>
        public enum repStatus
        {
            neu = 0,
            update = 1,
        }
    }

    public static class dbLookUp
    {
        public static tblCashTermine getCashTerminByID(string id, Session session = null)
        {
            return (session ?? XpoDefault.Session).GetObjectByKey<tblCashTermine>(Convert.ToInt32(id));
        }

        public static tblKursTimelineMainEntry getMaintimelineByGuid(string guid)
        {
            return XpoDefault.Session.GetObjectByKey<tblKursTimelineMainEntry>(new Guid(guid));
        }

        public static tblTeilnehmer getTeilnehmerByID(int id, UnitOfWork unitOfWork)
        {
            return unitOfWork.GetObjectByKey<tblTeilnehmer>(id);
        }
    }

    public static class Crypto
    {
        private static readonly byte[] Salz = Encoding.ASCII.GetBytes("K3Daten.Crypto");

        /// <summary>
        /// Entschlüsselt einen Text (Base64: 16 Byte Initialisierungsvektor, dann AES-256-CBC); der
        /// Schlüssel wird mit PBKDF2 aus dem Kennwort abgeleitet
        /// </summary>
        public static string DecryptStringAES(string verschluesselt, string kennwort)
        {
            byte[] daten = Convert.FromBase64String(verschluesselt);
            using (var aes = Aes.Create())
            using (var ableitung = new Rfc2898DeriveBytes(kennwort, Salz, 1000))
            {
                aes.Key = ableitung.GetBytes(32);
                aes.IV = daten.Take(16).ToArray();
                using (var entschluesseln = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(entschluesseln.TransformFinalBlock(daten, 16, daten.Length - 16));
            }
        }
    }

    public static class StringAndMiscExtensions
    {
        /// <summary>
        /// Schreibt Umlaute und ß aus (ä → ae)
        /// </summary>
        public static string Umlaute(string text)
        {
            return text.Replace("ä", "ae").Replace("ö", "oe").Replace("ü", "ue").Replace("Ä", "Ae").Replace("Ö", "Oe").Replace("Ü", "Ue").Replace("ß", "ss");
        }
    }

    public static class LocalizeExtension
    {
        /// <summary>
        /// Übersetzt die Beschriftungen in die Sprache des Benutzers. Der Übersetzungsdienst hat für
        /// dieses Programm keine Texte, die deutschen Beschriftungen bleiben.
        /// </summary>
        public static void LocalizeNow(this Control control)
        {
        }
    }

    public static class TranslationStrings
    {
        public static string TLS_MessageBoxTitleQ = "Frage";
    }
}

/*
 * Builds semicolon-separated master data records for debtors and creditors. getUeberschrift gives
 * the header row and getDatensatz one record per instance, with the columns in the same fixed
 * order.
 */
using System;

namespace AbacusSchnittstelle
{
    /// <summary>
    /// Ein Datensatz der Debitoren/Kreditoren-Stammdaten: die Felder in fester Spaltenfolge, durch
    /// Semikolon getrennt, Texte in Anführungszeichen. Jeder Datensatz endet mit einem Zeilenumbruch.
    /// </summary>
    class Stammdaten
    {
        public string Kontonummer { get; set; } = string.Empty;
        public string Name_Adressattyp_Unternehmen { get; set; } = string.Empty;
        public string Name_Adresstyp_Natrl_Person { get; set; } = string.Empty;
        public string Vorname_Adresstyp_Natrl_Person { get; set; } = string.Empty;
        public string Adresstyp { get; set; } = string.Empty;
        public string EU_Land { get; set; } = string.Empty;
        public string EU_UStID { get; set; } = string.Empty;
        public string Anrede { get; set; } = string.Empty;
        public string Adressart { get; set; } = string.Empty;
        public string Strasse { get; set; } = string.Empty;
        public string Postleitzahl { get; set; } = string.Empty;
        public string Ort { get; set; } = string.Empty;
        public string Land { get; set; } = string.Empty;
        public string Kundennummer { get; set; } = string.Empty;
        public string Steuernummer { get; set; } = string.Empty;

        /// <summary>
        /// Die Spaltenüberschriften, in der Folge von getDatensatz
        /// </summary>
        public static string getUeberschrift()
        {
            // Fifteen column names, matching getDatensatz field for field; unlike a record, the
            // header ends without a line break.
            return "Konto;Name (Adressattyp Unternehmen);Name (Adressattyp natürl. Person);Vorname (Adressattyp natürl. Person);Adressattyp;"
                + "EU-Land;EU-UStID;Anrede;Adressart;Straße;Postleitzahl;Ort;Land;Kundennummer;Steuernummer";
        }

        /// <summary>
        /// Kontonummer and Adresstyp are written bare, and every other field goes through Text in
        /// quotes; a quoted field set to null throws a NullReferenceException in Text, which the
        /// string.Empty defaults avoid.
        /// </summary>
        public string getDatensatz()
        {
            return Kontonummer + ";" + Text(Name_Adressattyp_Unternehmen) + ";" + Text(Name_Adresstyp_Natrl_Person) + ";"
                + Text(Vorname_Adresstyp_Natrl_Person) + ";" + Adresstyp + ";" + Text(EU_Land) + ";" + Text(EU_UStID) + ";"
                + Text(Anrede) + ";" + Text(Adressart) + ";" + Text(Strasse) + ";" + Text(Postleitzahl) + ";" + Text(Ort) + ";"
                + Text(Land) + ";" + Text(Kundennummer) + ";" + Text(Steuernummer) + "\r\n";
        }

        /// <summary>
        /// Ein Textfeld in Anführungszeichen; Anführungszeichen im Text werden verdoppelt
        /// </summary>
        private static string Text(string wert)
        {
            // For example, Bau "Ost" becomes "Bau ""Ost""" and an empty field becomes "", so a
            // semicolon inside the text stays within the quotes.
            return "\"" + wert.Replace("\"", "\"\"") + "\"";
        }
    }
}

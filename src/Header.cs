/*
 * Builds one semicolon-separated header record from 26 fields, each kept as a string in a private
 * field behind a property. Most setters enforce a maximum length by throwing
 * NotSupportedException, and some also wrap the value in double quotes, so the getters return text
 * ready to be written out. getDatensatz joins the getter results in a fixed order, and
 * getFormatNameText supplies the text for the fourth field. Nothing ties the two enums together,
 * so a caller sets Datenkategorie and FormatName separately before calling getDatensatz.
 */
using System;

namespace AbacusSchnittstelle
{
    class Header
    {

        #region "Private Members"
        /// <summary>
        /// The Reserviert fields have no setter checks and are written out exactly as stored.
        /// </summary>
        private string _Reserviert26 = string.Empty;
        private string _Reserviert25 = string.Empty;
        private string _Reserviert24 = string.Empty;
        private string _Reserviert23 = string.Empty;
        /// <summary>
        /// Fields whose setter adds quotes start as two quote characters, so an unset value still
        /// comes out as an empty quoted field ("").
        /// </summary>
        private string _WKZ = "\"\"";
        private string _Reserviert21 = string.Empty;
        private string _Rechnungslegungszweck = string.Empty;
        private string _Buchungstyp = string.Empty;
        private string _Diktatkuerzel = string.Empty;
        private string _Bezeichnung = "\"\"";
        private string _Datum_bis = string.Empty;
        private string _Datum_von = string.Empty;
        private string _Sachkontenlaenge = string.Empty;
        private string _WJ_Beginn = string.Empty;
        private string _Mandant = string.Empty;
        private string _Berater = string.Empty;
        private string _Importiert_von = "\"\"";
        private string _Exportiert_von = "\"\"";
        private string _Herkunft = "\"\"";
        private string _Importiert = string.Empty;
        private string _Erzeugt_am = string.Empty;
        /// <summary>
        /// Defaults to the category written as "21"; FormatName has no matching default.
        /// </summary>
        private datenkategorie _Datenkategorie = datenkategorie.Buchungsstapel;
        private string _Versionsnummer = string.Empty;
        private string _DATEV_Format_KZ = string.Empty;
        /// <summary>
        /// An int with no range check; getDatensatz writes it unquoted through string
        /// concatenation.
        /// </summary>
        private int _FormatVersion = 1;

        #endregion

        /// <summary>
        /// The explicit numbers are the codes written into the record, e.g. Buchungsstapel becomes
        /// "21" (in quotes) in the third field.
        /// </summary>
        public enum datenkategorie
        {

            Debitoren_Kreditoren = 16,
            Sachkontenbeschriftung = 20,
            Buchungsstapel = 21,
            Textschluessel = 44
        }

        /// <summary>
        /// Has no explicit values, so its numbers have no link to those of datenkategorie; only
        /// getFormatNameText turns it into text.
        /// </summary>
        public enum Formatname
        {
            Debitoren_Kreditoren,
            Kontenbeschriftungen,
            Buchungsstapel,
            Textschluessel
        }

        #region "Public Properties"
        public string DATEV_Format_KZ
        {
            
            get { return _DATEV_Format_KZ; }
            // The limit is checked on the raw value, and getDatensatz adds the surrounding quotes;
            // a null value fails on .Length with a NullReferenceException instead of the
            // NotSupportedException.
            set
            {
                if (value.Length > 4)
                    throw new NotSupportedException("DATEV-Format-KZ zu lang");

                _DATEV_Format_KZ = value;
            }
        }
        public string Versionsnummer
        {
            get { return _Versionsnummer; }
            set
            {
                if (value.Length > 3)
                    throw new NotSupportedException("Versionsnummer zu lang");

                _Versionsnummer = value;
            }
        }
        public datenkategorie Datenkategorie
        {
            get { return _Datenkategorie; }
            set
            {
                _Datenkategorie = value;
            }
        }

        /// <summary>
        /// Maps FormatName to the text for the fourth field; any value outside the four cases, such
        /// as a cast int, gives an empty string.
        /// </summary>
        public string getFormatNameText()
        {
            string Rückgabe = string.Empty;
            switch (FormatName)
            {
                case Formatname.Buchungsstapel: Rückgabe = "Buchungsstapel"; break;
                case Formatname.Debitoren_Kreditoren: Rückgabe = "Debitoren/Kreditoren"; break;
                case Formatname.Kontenbeschriftungen: Rückgabe = "Kontenbeschriftung"; break;
                case Formatname.Textschluessel: Rückgabe = "Textschluessel"; break;
            }

            return Rückgabe;
        }
        /// <summary>
        /// An auto-property, so it starts at the enum's zero member Debitoren_Kreditoren unless
        /// set.
        /// </summary>
        public Formatname FormatName { get; set; }
        public int FormatVersion
        {
            get { return _FormatVersion; }
            set
            {
                _FormatVersion = value;

            }
        }

        public string Erzeugt_am
        {
            get { return _Erzeugt_am; }
            set
            {
                if (value.Length > 17)
                    throw new NotSupportedException("Erzeugt am zu lang");

                _Erzeugt_am = value;
            }
        }
        public string Importiert
        {
            get { return _Importiert; }
            set
            {
                if (value.Length > 17)
                    throw new NotSupportedException("Importiert zu lang");

                _Importiert = value;
            }
        }
        public string Herkunft
        {
            get { return _Herkunft; }
            set
            {
                // The length is checked before quoting, so a two-character input is stored as four
                // characters, quotes included.
                if (value.Length > 2)
                    throw new NotSupportedException("Herkunft zu lang");

                // The getter returns the quoted form, so reading this property and assigning it
                // back adds a second pair of quotes and may exceed the limit.
                _Herkunft = "\"" + value + "\"";
            }
        }
        public string Exportiert_von
        {
            get { return _Exportiert_von; }
            set
            {
                if (value.Length > 10)
                    throw new NotSupportedException("Exportiert von zu lang");

                _Exportiert_von = "\"" + value + "\"";
            }
        }
        public string Importiert_von
        {
            get { return _Importiert_von; }
            set
            {
                if (value.Length > 10)
                    throw new NotSupportedException("Importiert von zu lang");

                _Importiert_von = "\"" + value + "\"";
            }
        }
        public string Berater
        {
            get { return _Berater; }
            set
            {
                if (value.Length > 7)
                    throw new NotSupportedException("Berater zu lang");

                _Berater = value;
            }
        }
        public string Mandant
        {
            get { return _Mandant; }
            set
            {
                if (value.Length > 5)
                    throw new NotSupportedException("Mandant zu lang");

                _Mandant = value;
            }
        }
        public string WJ_Beginn
        {
            get { return _WJ_Beginn; }
            set
            {
                if (value.Length > 8)
                    throw new NotSupportedException("WJ-Beginn zu lang");

                _WJ_Beginn = value;
            }
        }
        public string Sachkontenlaenge
        {
            get { return _Sachkontenlaenge; }
            set
            {
                if (value.Length > 1)
                    throw new NotSupportedException("Sachkontenlänge zu lang");

                _Sachkontenlaenge = value;
            }
        }
        public string Datum_von
        {
            get { return _Datum_von; }
            set
            {
                if (value.Length > 8)
                    throw new NotSupportedException("Datum von zu lang");

                _Datum_von = value;
            }
        }
        public string Datum_bis
        {
            get { return _Datum_bis; }
            set
            {
                if (value.Length > 8)
                    throw new NotSupportedException("Datum bis zu lang");

                _Datum_bis = value;
            }
        }
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set
            {
                if (value.Length > 30)
                    throw new NotSupportedException("Bezeichnung zu lang");

                // E.g. "Stapel" (6 characters, under the 30 limit) is stored and written as
                // "\"Stapel\"".
                _Bezeichnung = "\"" + value + "\"";
            }
        }
        public string Diktatkuerzel
        {
            get { return _Diktatkuerzel; }
            set
            {
                if (value.Length > 2)
                    throw new NotSupportedException("Diktatkürzel zu lang");

                // Unlike the fields that start as "\"\"", this one starts empty, so it writes a
                // blank field until set and a quoted one after.
                _Diktatkuerzel = "\"" + value + "\"";
            }
        }
        public string Buchungstyp
        {
            get { return _Buchungstyp; }
            set
            {
                if (value.Length > 1)
                    throw new NotSupportedException("Buchungstyp zu lang");

                _Buchungstyp = value;
            }
        }
        public string Rechnungslegungszweck
        {
            get { return _Rechnungslegungszweck; }
            set
            {
                if (value.Length > 2)
                    throw new NotSupportedException("Rechnungslegungszweck zu lang");

                _Rechnungslegungszweck = value;
            }
        }
        public string Reserviert21
        {
            get { return _Reserviert21; }
            // Takes any value; a null here is written as an empty field, because string
            // concatenation treats null as empty.
            set { _Reserviert21 = value; }
        }
        public string WKZ
        {
            get { return _WKZ; }
            set
            {
                if (value.Length > 3)
                    throw new NotSupportedException("WKZ zu lang");

                _WKZ = "\"" + value + "\"";
            }
        }
        public string Reserviert23
        {
            get { return _Reserviert23; }
            set { _Reserviert23 = value; }
        }
        public string Reserviert24
        {
            get { return _Reserviert24; }
            set { _Reserviert24 = value; }
        }
        public string Reserviert25
        {
            get { return _Reserviert25; }
            set { _Reserviert25 = value; }
        }
        public string Reserviert26
        {
            get { return _Reserviert26; }
            set { _Reserviert26 = value; }
        }
        #endregion

        /// <summary>
        /// Builds the record with no validation of its own; the limits and quoting come from the
        /// setters that ran earlier.
        /// </summary>
        public string getDatensatz()
        {
            string Rückgabe = string.Empty;


            // The field order is fixed and gives 26 values with 25 semicolons and no trailing one;
            // only DATEV_Format_KZ and the category code get their quotes here, while the other
            // quoted fields already hold them.
            Rückgabe = "\"" + DATEV_Format_KZ + "\"" + ";"
                        + Versionsnummer + ";"
                        + "\"" + Convert.ToInt16(Datenkategorie) + "\"" + ";"
                        + getFormatNameText() + ";"
                        + FormatVersion + ";"
                        + Erzeugt_am + ";"
                        + Importiert + ";"
                        + Herkunft + ";"
                        + Exportiert_von + ";"
                        + Importiert_von + ";"
                        + Berater + ";"
                        + Mandant + ";"
                        + WJ_Beginn + ";"
                        + Sachkontenlaenge + ";"
                        + Datum_von + ";"
                        + Datum_bis + ";"
                        + Bezeichnung + ";"
                        + Diktatkuerzel + ";"
                        + Buchungstyp + ";"
                        + Rechnungslegungszweck + ";"
                        + Reserviert21 + ";"
                        + WKZ + ";"
                        + Reserviert23 + ";"
                        + Reserviert24 + ";"
                        + Reserviert25 + ";"
                        + Reserviert26;

            return Rückgabe;
        }


    }
}

/*
 * Holds an account value, limited to eight characters, together with its caption, and joins the
 * two into one semicolon-separated record.
 */
using System;

namespace AbacusSchnittstelle
{
    class Sachkontenbeschriftungen
    {
        private string _Konto = string.Empty;
        public string Konto
        {
            get { return _Konto; }
            set
            {
                // Exactly eight characters are accepted; a longer value throws
                // NotSupportedException and leaves the previous value unchanged.
                if (value.Length > 8)
                {
                    throw new NotSupportedException("Konto zu lang");
                }
                _Konto = value;
            }
        }
        private string _Kontenbeschriftung = string.Empty;

        public string Kontenbeschriftung
        {
            get { return _Kontenbeschriftung; }
            set { _Kontenbeschriftung = value; }
        }

        public string getDatensatz()
        {
            string strOut = string.Empty;

            // Each field is followed by a semicolon, so Konto "1000" with caption "Bank" gives
            // "1000;Bank;".
            strOut = strOut + Konto + ";" + Kontenbeschriftung + ";";

            return strOut;

        }
    }
}

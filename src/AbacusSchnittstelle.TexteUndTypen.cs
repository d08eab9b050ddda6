/*
 * Gathers the German message texts that the form's handlers show in message boxes, the enums used
 * for choosing bookings and months, and a small value class for special costs.
 */
using System;

namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm
    {
        private static string TLS_Überweisungenregistriert = "Es wurden Überweisungen von folgenden stornierten Rechnungen registriert und entsprechende Notizen zur Verarbeitung erstellt."; 
        private static string TLS_Funktionabbrechen = "Sie können diese Funktion nicht abbrechen";
        /// <summary>
        /// {0} is a format placeholder for the name of the booking, so this text must pass through
        /// string.Format before it is shown.
        /// </summary>
        private static string TLS_Exportabgebrochen = "Bei der Buchung für: {0} liegt keine Debitorennummer vor. Der Export wird abgebrochen";
        private static string TLS_GrundeinstExport = "Bitte nehmen Sie erst die Grundeinstellungen für den Export vor";
        private static string TLS_GrundeinstKonto = "Bitte nehmen Sie erst die Grundeinstellungen des Konterahmens vor";
        private static string TLS_Grundlagendaten = "Sie müssen erst die Grundlagendaten erstellen";
        private static string TLS_Beendet = "Verarbeitung beendet";
        private static string TLS_Datumverschieben = "Möchten Sie das Datum der Rechnungserstellung auf das zentrale Datum verschieben?";
        private static string TLS_Jahrauswählen = "Sie müssen erst das Buchungsjahr und den Monat auswählen";
        private static string TLS_Monatauswählen = "Sie müssen erst einen Buchungsmonat auswählen";

        public enum ladenFuerBuchungsart
        {
            KursBuchung = 0,
            TarifBuchung = 1,
        }
        private enum tarifOderKurs
        {
            Kurs = 0,
            Tarif = 1,
        }

        /// <summary>
        /// Numbered from 1 so that each value equals its calendar month; Enum.GetNames, which fills
        /// the month box, returns the names sorted by value, Januar to Dezember.
        /// </summary>
        public enum buchungsMonat
        {
            Januar =1,
            Februar =2,
            März =3,
            April =4,
            Mai = 5,
            Juni = 6,
            Juli = 7,
            August = 8,
            September = 9,
            Oktober = 10,
            November = 11,
            Dezember = 12

        }
        public enum datensatzVerarbeitung
        {
            normal = 0,
            gedreht = 1,
        }
        private enum internExtern
        {
            intern = 0,
            extern1 = 1,

        }
    }

    /// <summary>
    /// A plain property holder: each property reads and writes its own backing field with no check,
    /// so amount and VAT class keep whatever value is set.
    /// </summary>
    internal class Sonderkosten:IDisposable
    {
        private string _FiBuKonto;

        public string FiBuKonto
        {
            get { return _FiBuKonto; }
            set { _FiBuKonto = value; }
        }
        private decimal _USTKlasse;

        public decimal USTKlasse
        {
            get { return _USTKlasse; }
            set { _USTKlasse = value; }
        }
        private decimal _Betrag;

        public decimal Betrag
        {
            get { return _Betrag; }
            set { _Betrag = value; }
        }
        private string _Sonderkostenname;

        public string Sonderkostenname
        {
            get { return _Sonderkostenname; }
            set { _Sonderkostenname = value; }
        }
        /// <summary>
        /// Dispose does nothing, so wrapping an instance in using releases no resource and only
        /// ends its scope.
        /// </summary>
        public void Dispose()
        {

        }
    }
}

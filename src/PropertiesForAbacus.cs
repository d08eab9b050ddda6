/*
 * Holds the settings for exporting bookings to Abacus. These cover log file paths, payment types
 * and codes, short labels for document kinds, the chart of accounts, the fiscal-year start, client
 * and division numbers, date selection, and a rule for missing debtor numbers. Every property is a
 * plain get/set over a private field, with no validation, and some fields carry defaults. A lazily
 * created shared object is reachable through Instance. The public constructor still allows
 * separate copies that share nothing with it. Dispose does nothing.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace AbacusSchnittstelle
{
    [Serializable]
    public class PropertiesForAbacus : System.IDisposable
    {
        #region Enums

        /// <summary>
        /// The values are numbered explicitly, and keiner is 0. An unset _BWLDefinitionKontenrahmen
        /// is therefore keiner.
        /// </summary>
        public enum KontenRahmenDeutschland
        {
            keiner = 0,
            SKR03 = 1,
            SKR04 = 2,
        }
        /// <summary>
        /// AbbruchExport is 0, so it is the value _RegelFuerFehlendeDebitorenNummer holds when
        /// nothing is assigned.
        /// </summary>
        public enum fehlendeDebitorenNummer
        {
            AbbruchExport=0,
            StandardNummerVerwenden=1,
        }
        /// <summary>
        /// No explicit numbers are given, so nutzeDatumDokumentenErstellung is 0. It becomes the
        /// default of _SchnittstellenDatumsEintrag.
        /// </summary>
        public enum rechnungsdatumModus
        {
            nutzeDatumDokumentenErstellung,
            nutzeDatumAusfuehrungstermin
        }
        #endregion
        #region PathToLogfile
        /// <summary>
        /// None of the three log paths has a default. Each is null until assigned, and nothing here
        /// checks that the path exists.
        /// </summary>
        public string PathToAbacusK3ZahlungseingangsLogFile
        {
            get { return _PathToAbacusK3ZahlungseingangsLogFile; }
            set { _PathToAbacusK3ZahlungseingangsLogFile = value; }
        }
        private string _PathToAbacusK3ZahlungseingangsLogFile;
        #endregion

        #region PathToLogfile
        public string PathToZahlungsLogFile
        {
            get { return _PathToZahlungsLogFile; }
            set { _PathToZahlungsLogFile = value; }
        }
        private string _PathToZahlungsLogFile;
        #endregion

        #region PathToLogfile
        public string PathToLogFile
        {
            get { return _PathToLogFile; }
            set { _PathToLogFile = value; }
        }
        private string _PathToLogFile;
        #endregion

        #region PaymentCodeVerrechnungen
        /// <summary>
        /// The payment types start at 0 and the payment codes start at null. This class does not
        /// link a type to its code.
        /// </summary>
        public int PaymentTypeVerrechnungen
        {
            get { return _PaymentTypeVerrechnungen; }
            set { _PaymentTypeVerrechnungen = value; }
        }
        private int _PaymentTypeVerrechnungen;

        public int PaymentTypeZahlungen
        {
            get { return _PaymentTypeZahlungen; }
            set { _PaymentTypeZahlungen = value; }
        }
        private int _PaymentTypeZahlungen;

        public string PaymentCodeZahlungen
        {
            get { return _PaymentCodeZahlungen; }
            set { _PaymentCodeZahlungen = value; }
        }
        private string _PaymentCodeZahlungen;


        public string PaymentCodeVerrechnungen
        {
            get { return _PaymentCodeVerrechnungen; }
            set { _PaymentCodeVerrechnungen = value; }
        }
        private string _PaymentCodeVerrechnungen;

        #endregion
        #region KurzBezeichnungen
        /// <summary>
        /// All six short labels start as null. A reader must handle an unset label.
        /// </summary>
        public string KurzGutschriftEntwertet
        {
            get { return _KurzGutschriftEntwertet; }
            set { _KurzGutschriftEntwertet = value; }
        }
        private string _KurzGutschriftEntwertet;

        public string KurzAusgangsrechnungEntwertet
        {
            get { return _KurzAusgangsrechnungEntwertet; }
            set { _KurzAusgangsrechnungEntwertet = value; }
        }
        private string _KurzAusgangsrechnungEntwertet;

        public string KurzStornoGutschrift
        {
            get { return _KurzStornoGutschrift; }
            set { _KurzStornoGutschrift = value; }
        }
        private string _KurzStornoGutschrift;

        public string KurzGutschrift
        {
            get { return _KurzGutschrift; }
            set { _KurzGutschrift = value; }
        }
        private string _KurzGutschrift;

        public string KurzStornoAusgangsrechnung
        {
            get { return _KurzStornoAusgangsrechnung; }
            set { _KurzStornoAusgangsrechnung = value; }
        }
        private string _KurzStornoAusgangsrechnung;

        public string KurzAusgangsrechnung
        {
            get { return _KurzAusgangsrechnung; }
            set { _KurzAusgangsrechnung = value; }
        }
        private string _KurzAusgangsrechnung;

        #endregion

        #region Class Members
        /// <summary>
        /// This is a static field, so it is not part of any serialized instance and is not restored
        /// with one.
        /// </summary>
        private static PropertiesForAbacus _instance;


        public PropertiesForAbacus() { }

        /// <summary>
        /// The first read creates the object with the parameterless constructor, and later reads
        /// return that same object. Values set through Instance are seen by every later caller of
        /// Instance. Objects made with new PropertiesForAbacus() remain separate.
        /// </summary>
        public static PropertiesForAbacus Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PropertiesForAbacus();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The default currency key is "CHF". Any string is accepted.
        /// </summary>
        public string AbacusKeyCurrency
        {
            get { return _AbacusKeyCurrency; }
            set { _AbacusKeyCurrency = value; }
        }
        private string _AbacusKeyCurrency = "CHF";

        [Description("Definieren Sie den Kontorahmen Ihres Unternehmens. Mit aktivierter Option und hinterlegten buchhalterischen Kontendaten werden die Buchungen für evtl. Buchhaltungsschnittstellen aufbereitet")]
        public KontenRahmenDeutschland BWLDefinitionKontenrahmen
        {
            get { return _BWLDefinitionKontenrahmen; }
            set { _BWLDefinitionKontenrahmen = value; }
        }
        private KontenRahmenDeutschland _BWLDefinitionKontenrahmen;


        /// <summary>
        /// Per the description, this must be updated yearly for a correct export. Nothing here
        /// enforces that.
        /// </summary>
        [Description("Geben Sie das Datum für den Beginn Ihres Geschäftsjahres ein. Dieses Feld muss einmal jährlich aktualisiert werden, um einen ordnungsgemäßen Export zu gewährleisten")]
        public DateTime BeginnDesGeschaeftsjahres
        {
            get { return _BeginnDesGeschaeftsjahres; }
            set { _BeginnDesGeschaeftsjahres = value; }
        }
        /// <summary>
        /// DateTime.Parse uses the current culture. Day and month are both 01, so cultures that
        /// differ only in day-month order give the same date, 1 January 1990.
        /// </summary>
        private DateTime _BeginnDesGeschaeftsjahres = DateTime.Parse("01.01.1990");

        public string AbacusId
        {
            get { return _AbacusId; }
            set { _AbacusId = value; }
        }
        /// <summary>
        /// The defaults for AbacusId and AbacusApplication are fixed text identifiers, kept as
        /// strings.
        /// </summary>
        private string _AbacusId = "XML Buchungen";

        public string AbacusApplication
        {
            get { return _AbacusApplication; }
            set { _AbacusApplication = value; }
        }
        private string _AbacusApplication = "VORE";

        [Description("Bitte tragen Sie hier die Beraternummer ein, die Ihnen Datev oder Ihr Berater mitgeteilt hat.")]
        public string BeraterNummer
        {
            get { return _BeraterNummer; }
            set { _BeraterNummer = value; }
        }
        private string _BeraterNummer;

        [Description("Bitte tragen Sie hier die Client ID ein")]
        public string MandantenNummer
        {
            get { return _MandantenNummer; }
            set { _MandantenNummer = value; }
        }
        /// <summary>
        /// The client number is stored as a string with default "10". Leading zeros are therefore
        /// kept, and no numeric check is made.
        /// </summary>
        private string _MandantenNummer = "10";

        [Description("Tragen Sie hier die Division ein")]
        public string Division
        {
            get
            {
                return _Division;
            }
            set
            {
                _Division = value;
            }
        }
        /// <summary>
        /// The division is also text, defaulting to "0". It does not go through the same parsing as
        /// an int.
        /// </summary>
        private string _Division = "0";

        [Description("Tragen Sie hier ein welche Sachkontenlänge bei Ihnen zum Einsatz kommt")]
        public int Sachkontenlaenge
        {
            get { return _Sachkontenlaenge; }
            set { _Sachkontenlaenge = value; }
        }
        /// <summary>
        /// The default account length is 4. Any int, including zero or a negative value, is
        /// accepted without a range check.
        /// </summary>
        private int _Sachkontenlaenge = 4;

        [Description("Verändern Sie diesen Wert bitte nur auf ausdrückliche Anweisung.")]
        public string AbacusVersion
        {
            get { return _AbacusVersion; }
            set { _AbacusVersion = value; }
        }
        /// <summary>
        /// The description asks that this be changed only on explicit instruction. The value is
        /// held as plain text with no format check.
        /// </summary>
        private string _AbacusVersion = "2011.00";

        public string AbacusMapID
        {
            get { return _AbacusMapID; }
            set { _AbacusMapID = value; }
        }
        private string _AbacusMapID = "AbaDefault";

        /// <summary>
        /// The choice is between the document creation date and the execution date. The default is
        /// the creation date, the enum's 0 value.
        /// </summary>
        [Description("Wenn Sie die Buchhaltung aufgrund der erstellten Dokumente handhaben, dann nutzen Sie das Datum der DokumentenErstellung. Wenn Sie bspw. nur DTA nutzen, dann benötigen Sie das Datum des Ausfuehrungstermins")]
        public rechnungsdatumModus SchnittstellenDatumsEintrag
        {
            get { return _SchnittstellenDatumsEintrag; }
            set { _SchnittstellenDatumsEintrag = value; }
        }
        private rechnungsdatumModus _SchnittstellenDatumsEintrag;



        public fehlendeDebitorenNummer RegelFuerFehlendeDebitorenNummer
        {
            get { return _RegelFuerFehlendeDebitorenNummer; }
            set { _RegelFuerFehlendeDebitorenNummer = value; }
        }
        /// <summary>
        /// The field is not initialized, so the default is AbbruchExport.
        /// </summary>
        private fehlendeDebitorenNummer _RegelFuerFehlendeDebitorenNummer;

        public string StandardDebitorenKonto
        {
            get { return _StandardDebitorenKonto; }
            set { _StandardDebitorenKonto = value; }
        }
        /// <summary>
        /// The default account is "1147". This class stores it separately from the rule above and
        /// does not tie the two together.
        /// </summary>
        private string _StandardDebitorenKonto = "1147";

        #region IDisposable Members
        /// <summary>
        /// The class holds no resources, so this empty method leaves the object fully usable. That
        /// includes the shared Instance.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}

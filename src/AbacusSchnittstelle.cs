/*
 * Builds a form that loads export settings and an account chart from binary files, writes a text
 * export of participants' debtor master data, and fills the month, year and batch choices used for
 * booking exports. The constructor loads both files through loadProps, which sets PropertiesClass,
 * Kontenrahmen, the bank indicator list and two flags. btnGenerateStammdaten_Click checks those
 * flags before it builds a header record, a heading line and one record per participant into the
 * stammdaten string, which btnSaveStammdaten_Click then writes to disk. startApp reads the month
 * table, the date range and the fiscal years into fields and combo boxes, then lists every batch
 * number already assigned to loaded cash bookings.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.Xpo;
using System.IO;
using K3Daten.Data;
using K3Daten;
using DevExpress.XtraEditors.Controls;
using System.Data;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Globalization;


namespace AbacusSchnittstelle
{
    /// <summary>
    /// Das Hauptformular von Abacus 
    /// </summary>
    public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm
    {
        #region Object Declarations
        // Kontenrahmen des zentralen Buchhaaltungsprogramms
        private CKontenRahmen Kontenrahmen;

        // Einstellungen in Bezug auf die Zielbuchhaltungssoftware
        private PropertiesForAbacus PropertiesClass;

        // Umwandlung aus Binaerdaten zum Laden der Einstellungen
        private BinaryFormatter bformatter;

        // Der Inhalt des letztendlichen Buchungsstapels 
        private string _Buchungsstapel;

        // Buchungen im gültigen Datumsbereich
        private IEnumerable<tblCashTermine> minDate;

        /// <summary>
        /// Account chart file under the "abacus" folder next to the assembly; loadProps reads it
        /// into Kontenrahmen and falls back to an empty CKontenRahmen when it is missing.
        /// </summary>
        private string fileKontenrahmen = Path.Combine(streamHelper.AssemblyDirectory, "abacus\\KontenrahmenAbacus.Standard");
        /// <summary>
        /// Settings file under the same folder; loadProps reads it into PropertiesClass, and only a
        /// successful read sets the datev flag.
        /// </summary>
        private string file = Path.Combine(streamHelper.AssemblyDirectory, "abacus\\abacus.pop");

        // Fallback Kostenstelle 
        private string _GetFallBackKostenstelle;

        // Fallback Bewegungskonto 
        private string _GetFallBackBankKonto;

        private ladenFuerBuchungsart _buchungsart;
        /// <summary>
        /// One string row per fiscal year, from the fiscal year start up to the current year;
        /// getMetaData adds the column on first use and the rows.
        /// </summary>
        private DataTable dtYears = new DataTable();
        #region Preisvariablen 

        private decimal _PreisBrutto;

        private decimal _PreisNetto;

        private decimal _UmsatzSteuerSatz;

        private string _PreisSockelBetragBeschreibung;

        private decimal _PreisSockelBetragBrutto;

        private decimal _PreisSockelBetrag;

        private decimal _PreisSockelBetragBruttoNachAuswahl;

        private decimal _UmsatzSteuerSatzSonderBeitrag;

        private decimal _PreisSockelBetragNettoNachAuswahl;

        private decimal _Rabatt;

        private string _AddRabattText;

        private decimal _EndBetragEnthalteneUST;

        private decimal _EndBetragNetto;

        private decimal _EndBetragBrutto;
        #endregion

        private string val1;

        private RegionInfo ri;

        private bool UsePredefienedStapel;

        #region Form Definition
        private DevExpress.XtraEditors.SimpleButton btnLoadProps;
        private DevExpress.Xpo.XPCollection xpCollection1;
        private DevExpress.XtraEditors.SimpleButton btnGenerateStammdaten;
        private DevExpress.XtraEditors.SimpleButton btnSaveStammdaten;
        private DevExpress.XtraEditors.SimpleButton btnBuchungsstapelerzeugen;
        private DevExpress.XtraEditors.ComboBoxEdit cboBuchungsMonat;
        private DevExpress.XtraEditors.SimpleButton btnBuchungsstapelSpeichern;
        private DevExpress.XtraEditors.ComboBoxEdit cboBuchungsJahre;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.SimpleButton btnBuchungsstapelProbe;
        private DevExpress.XtraEditors.SimpleButton btnBuchungsstapelProbeSpeichern;
        private DevExpress.XtraEditors.SimpleButton btnOpenKontenrahmen;
        private DevExpress.XtraEditors.SimpleButton btnletzteDatenabholenProbe;
        private DevExpress.XtraEditors.SimpleButton btnAktuelleDatenAbholen;
        private DevExpress.XtraEditors.SimpleButton btnKontoAbgleichProbe;
        private DevExpress.XtraEditors.SimpleButton btnKontoAbgleich;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupAbacusAll;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonAccountSettings;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnLoadProps;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemcboBuchungsJahre;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemcboBuchungsMonat;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonSaveBookingStack;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonTestSaveFile;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonSaveCoreData;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonCreateCoreData;
        private DevExpress.XtraEditors.SimpleButton btnInitDatabase;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonInitDatabase;
        private DevExpress.XtraEditors.SimpleButton btnProbestapel2013;
        private DevExpress.XtraEditors.SimpleButton btnKassenUndBankabgleichProbe2013;
        private DevExpress.XtraLayout.TabbedControlGroup tabbedControlGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupVersion2013;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2013TestData;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonTestBankReconciliation;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonTestBookingStack;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroupVersion2011;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2011CollectData;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonGetAccountReconciliation;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnAktuelleDatenAbholen;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnBuchungsstapelerzeugen;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2011TestData;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnKontoAbgleichProbe;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnBuchungsstapelProbe;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonTestGetLatestData;
        private DevExpress.XtraEditors.SimpleButton btnBankUndKassenabgleich2013;
        private DevExpress.XtraEditors.SimpleButton btnDatenAbholen2013;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2013Export;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnBankUndKassenabgleich2013;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonBookingStack;
        private DevExpress.XtraEditors.SimpleButton btnImportZahlungsdaten;
        private DevExpress.XtraEditors.SimpleButton btnGetZahlungenProbe;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnGetZahlungenProbe;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2013PaymentReconciliation;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnImportZahlungsdaten;
        private DevExpress.XtraEditors.SimpleButton btnCheckForGutschriftsverrechnungProbe;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnCheckForGutschriftsverrechnungProbe;
        private DevExpress.XtraEditors.SimpleButton btnAbacusXMLGutschriftenMitEntwertung;
        private DevExpress.XtraEditors.SimpleButton btnAbacusXMLZahlungenMitEntwertung;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnAbacusXMLZahlungenMitEntwertung;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItembtnAbacusXMLGutschriftenMitEntwertung;
        private DevExpress.XtraEditors.SimpleButton btnHoleStapelNAchAuswahl;
        private DevExpress.XtraEditors.ComboBoxEdit cboStapelAuswählen;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraEditors.LabelControl lblSTapelVom;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraEditors.ComboBoxEdit cboStapelAuswählen1;
        private DevExpress.XtraEditors.SimpleButton btnHoleStapelNAchAuswahl1;
        private DevExpress.XtraEditors.LabelControl lblSTapelVom1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
        private DevExpress.XtraLayout.SplitterItem splitterItem1;
        private SimpleButton simpleButton1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;

        #endregion
        #region Dateinamensdefinition für die Versionsflags

        /// <summary>
        /// Becomes true only when loadProps reads the settings file; btnGenerateStammdaten_Click
        /// refuses to run while it is false.
        /// </summary>
        private bool datev = false;

        /// <summary>
        /// Becomes true only when loadProps reads the account chart file; checked together with
        /// datev before any master data is generated.
        /// </summary>
        private bool Kontorahmen = false;

        /// <summary>
        /// Entries of the account chart's semicolon-separated IndikatorenBankkontoBuchung text,
        /// rebuilt on every loadProps call.
        /// </summary>
        List<string> bankKontoIndikator = new List<string>();

        #endregion

        #region Buchungsstapel Metadaten 
        /// <summary>
        /// Accumulates the whole master data text: header, heading line and one record per
        /// participant, without the final line break.
        /// </summary>
        private string _Stammdaten = string.Empty;

        /// <summary>
        /// Twelve rows from createdtMonate, filled when startApp runs.
        /// </summary>
        private DataTable Monate = new DataTable();

        /// <summary>
        /// Copied from PropertiesClass.PathToLogFile each time loadProps runs.
        /// </summary>
        private string fileTracker = string.Empty;

        /// <summary>
        /// Copied from PropertiesClass.PathToZahlungsLogFile each time loadProps runs.
        /// </summary>
        private string fileTrackerZahlungen = string.Empty;

        private string fileZahlungsEingangsDoku = string.Empty;

        private bool _NutzeGroupFunktion = true;

        /// <summary>
        /// Umsatzsteuertabelle übereinstimmend mit der im Basismodul erstellten 
        /// </summary>
        private DataTable dtUST = Helpers.createdtUmsatzsteuer().Clone();

        /// <summary>
        /// Both bounds hold the 1753 value until getMetaData replaces them with the first day of
        /// the earliest month and the last day of the latest month found in the bookings.
        /// </summary>
        DateTime dateMin = DateTime.Parse("01.01.1753");
        DateTime dateMax = DateTime.Parse("01.01.1753");

        /// <summary>
        /// Set by getMetaData to the number of all loaded cash rows, before any date filter, and
        /// shown in labelControl1.
        /// </summary>
        int unverarbeitetInsgesamt = 0;


        /// <summary>
        /// Year strings added by getMetaData and copied into cboBuchungsJahre by startApp.
        /// </summary>
        List<string> BuchungsJahre = new List<string>();

        // wenn noLoad true ist, ist das Formular noch nicht geladen 
        bool noLoad = true;

        // der seitliche Nummerngeber gibt pro Datensatz einen fortlaufende Nummer aus 
        int lfdNummer = 1;

        Dictionary<int, tblDebitorenKreditorenManagement> debitorenDict = new Dictionary<int, tblDebitorenKreditorenManagement>();

        // Alle prozessierten Datensätze aufgeteilt nach den Datensatztypen 
        Dictionary<int, tblCashTermine> processedCash = new Dictionary<int, tblCashTermine>();

        Dictionary<int, tblCashTermine> processedCashKassenbuch = new Dictionary<int, tblCashTermine>();

        Dictionary<int, DataRow> dictKontierung = new Dictionary<int, DataRow>();
        Dictionary<int, tblCashTermine> processedSonderkosten = new Dictionary<int, tblCashTermine>();
        #endregion

        // RECHNUNGSDATUM_SchnittstelleEinstellungen.rechnungsdatumModus
        private bool setInvoiceDateSameAsCentralDate = false;
        #region Service Variablen
        private AbaConnectContainer container = null;

        private int debKonto = 0;
        private tblDebitorenKreditorenManagement debLookup = null;

        private DateTime d1;

        private DateTime d2;

        private bool aktuellerMonat = false; 
        #endregion
        #region Globale Datenbearbeitungsaufarbeitungsobjekte 


        private DataTable dtRabattkartenChangeSpeicher = new DataTable();


        /// <summary>
        /// Umsatzsteuerdatentabelle für die endgueltige Uebergabe an Abacus
        /// </summary>
        private DataTable dtUmsatzsteuer = new DataTable();

        private DataTable dtExtraKosten = new DataTable();


        private DataTable dtRabattkartenTabelle = new DataTable();
        List<tblCashTermine> cashToDel = new List<tblCashTermine>();
        #endregion

        string output = string.Empty;
        string output1 = string.Empty;
        bool Loaded = false;
        int StapelID = 0;

        private IContainer components = null;
        #endregion

        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public AbacusSchnittstelle()
        {
            // Controls have to exist before LocalizeNow runs and before any later handler touches
            // them.
            this.InitializeComponent();
            this.LocalizeNow();
            // Settings load here, so PropertiesClass and Kontenrahmen are set once construction
            // ends; a missing file yields a default object plus a message box for each file.
            this.loadProps();
            // The folder is created only after loadProps has looked for its files, so on a first
            // run both files are reported missing and defaults are used.
            String saveDir = Path.Combine(streamHelper.AssemblyDirectory, "abacus");
            if (!Directory.Exists(saveDir)) Directory.CreateDirectory(saveDir);
        }

        private void startApp()
        {
            try
            {
                // Each step has its own handler, so a failure in the month table is reported and
                // getMetaData still runs.
                this.Monate = this.createdtMonate();
            }
            catch (Exception Exception)
            {
                MessageBox.Show("createMonateFehler" + Exception.Message);
            }
            try
            {
                // If no booking falls inside the date window, Min throws inside getMetaData; the
                // message is shown here, and the year list and the summary label stay unfilled
                // because the exception comes before them.
                this.getMetaData();
            }
            catch (Exception Exception)
            {
                MessageBox.Show("getMetaDataFehler" + Exception.Message);
            }
           
            // BuchungsJahre only holds what getMetaData added, so the year box stays empty when
            // that call failed.
            foreach (string s in this.BuchungsJahre)
            {
                this.cboBuchungsJahre.Properties.Items.Add(s);
            }
            this.noLoad = true;
          
            this.noLoad = false;
            btnletzteDatenabholenProbe.Visible = true;
            btnletzteDatenabholenProbe.Enabled = true;
            // Loads the accounting cash bookings whose batch numbers the query below reads.
            K3Daten.Data.CashLoaders.Instance().loadCashTermineBuchhaltung();
            // Batch numbers are sorted and deduplicated, and each appears once in both selection
            // boxes; bookings not yet in a batch (number 0) add none.
            var stapelnummern= K3Daten.Data.CashLoaders.Instance().cashWrapperList.Where(c => c.BuchhaltungsstapelNummer > 0).OrderBy(c => c.BuchhaltungsstapelNummer).Select(c => c.BuchhaltungsstapelNummer).Distinct();
            foreach (var item in stapelnummern)
            {
                this.cboStapelAuswählen.Properties.Items.Add(item);
                this.cboStapelAuswählen1.Properties.Items.Add(item);
            }
            // Count() runs the deferred query again; with no assigned batch, both batch boxes and
            // both fetch buttons are disabled, so no fetch can start on an empty list.
            if (stapelnummern.Count() == 0)
            {
                cboStapelAuswählen.Enabled = false;
                btnHoleStapelNAchAuswahl.Enabled = false;
                this.cboStapelAuswählen1.Enabled = false;
                btnHoleStapelNAchAuswahl1.Enabled = false;
            }
        }


        #region Stammdatenverwaltung und Einstellungsdatenverwaltung - Basisdaten
        /// <summary>
        /// Einstellungsdatenabgleichbereich
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLoadProps_Click(object sender, EventArgs e)
        {
            // The using block disposes the settings dialog when it closes.
            using (PropertiesAbacus frm = new PropertiesAbacus())
            {

                frm.loadForm();
                frm.ShowDialog();
                // Reloads after the dialog closes whatever its result, so the form uses the
                // current file contents and a rebuilt indicator list.
                this.loadProps();
            }
        }

        /// <summary>
        /// Lädt die Kontenrahmendatei 
        /// </summary>
        private void loadProps()
        {

            FileInfo fileInfo = new FileInfo(this.file);
            if (fileInfo.Exists)
            {
                // Opened read-only with FileShare.Read, so other readers of the file are not
                // blocked during deserialization.
                using (var stream = File.Open(this.file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.bformatter = new BinaryFormatter();
                // The stream must hold a serialized PropertiesForAbacus; any other type makes the
                // cast throw.
                this.PropertiesClass = (PropertiesForAbacus)this.bformatter.Deserialize(stream);
                stream.Close();
                this.datev = true;
            }
            }
            else
            {
                this.PropertiesClass = new PropertiesForAbacus();
                // With defaults, the log paths copied below and all later settings come from a
                // fresh PropertiesForAbacus.
                MessageBox.Show(TLS_GrundeinstExport);
            }
            
            this.fileTracker = this.PropertiesClass.PathToLogFile;
            this.fileTrackerZahlungen = this.PropertiesClass.PathToZahlungsLogFile;
            fileInfo = new FileInfo(fileKontenrahmen);
            if (fileInfo.Exists)
            {
                using (var stream = File.Open(this.fileKontenrahmen, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    this.bformatter = new BinaryFormatter();
                    this.Kontenrahmen = (CKontenRahmen)this.bformatter.Deserialize(stream);
                    stream.Close();
                    this.Kontorahmen = true;
                }
            }
            else
            {
                this.Kontenrahmen = new CKontenRahmen();
                MessageBox.Show(TLS_GrundeinstKonto);
            }
            // Cleared first so repeated reloads from btnLoadProps_Click do not add the same
            // indicators twice.
            bankKontoIndikator.Clear();
            char[] delimiter = { ';' };
            List<string> splitLines = new List<string>();
            if (!string.IsNullOrEmpty(Kontenrahmen.IndikatorenBankkontoBuchung))
            {
                // Split keeps empty parts: "a;b;" gives "a", "b" and an empty string; a null or
                // empty setting adds nothing.
                foreach (var s in Kontenrahmen.IndikatorenBankkontoBuchung.Split(delimiter))
                {
                    bankKontoIndikator.Add(s);
                }
            }
        }

        /// <summary>
        /// Wert der im Buchungsstapel in die Feld "Stammdaten" bzw. "bankkonto" geschrieben wird 
        /// </summary>
        public string stammdaten
        {
            get
            {
                return this._Stammdaten;
            }

            set
            {
                this._Stammdaten = value;
            }
        }

        /// <summary>
        /// Exporter 
        /// </summary>
        private void btnGenerateStammdaten_Click(object sender, EventArgs e)
        {
            // The non-short-circuit | still tests both flags; if either file was not loaded, only
            // a message appears and stammdaten is left as it was.
            if (!this.datev | !this.Kontorahmen)
            {
                MessageBox.Show(TLS_Grundlagendaten);
                return;
            }

            // Starts from an empty string so a second click does not append to the previous
            // export.
            this.stammdaten = string.Empty;

            Header kopf = new Header();
            kopf.DATEV_Format_KZ = "EXTF";
            kopf.Versionsnummer = this.PropertiesClass.AbacusVersion;
            kopf.Datenkategorie = Header.datenkategorie.Debitoren_Kreditoren;
            kopf.FormatName = Header.Formatname.Debitoren_Kreditoren;
            kopf.FormatVersion = 1;

            // Builds a year-month-day stamp with two-digit month and day, so month 3 becomes "03"
            // and day 7 becomes "07".
            string y = DateTime.Today.Year.ToString();
            string m = DateTime.Today.Month.ToString();
            if (m.Length == 1)
                m = "0" + m;
            string d = DateTime.Today.Day.ToString();
            if (d.Length == 1)
                d = "0" + d;
            string j = y + m + d;
            string i = DateTime.Now.ToShortTimeString();
            j = j.Replace(".", string.Empty);
            // The long time string replaces the short one; removing colons turns "14:05:09" into
            // "140509", though the exact form follows the current culture's time format.
            i = DateTime.Now.ToLongTimeString();
            i = i.Replace(":", string.Empty);
            // The creation stamp is date digits, time digits, then the fixed "237" suffix.
            string k = j + i + "237";
            kopf.Erzeugt_am = k;
            kopf.Importiert = string.Empty;
            kopf.Herkunft = "RE";

            kopf.Berater = this.PropertiesClass.BeraterNummer;
            kopf.Mandant = this.PropertiesClass.MandantenNummer;

            // Geschaeftsjahr Beginn
            string J = this.PropertiesClass.BeginnDesGeschaeftsjahres.Year.ToString();
            // Month and day are joined here as plain numbers, with no zero padding as used for the
            // creation stamp above.
            string M = this.PropertiesClass.BeginnDesGeschaeftsjahres.Month.ToString();
            string D = this.PropertiesClass.BeginnDesGeschaeftsjahres.Day.ToString();
            string JMD = J + M + D;
            kopf.WJ_Beginn = JMD;
            kopf.Sachkontenlaenge = this.PropertiesClass.Sachkontenlaenge.ToString();

            // The header record and the column heading each end with "\r\n", so participant
            // records start on the third line.
            this.stammdaten = kopf.getDatensatz() + "\r\n";
           
            this.stammdaten = this.stammdaten + Stammdaten.getUeberschrift() + "\r\n";

            tblAdresse add;
            int length;
            // The unit of work is disposed after the loop, so all participant, address and debtor
            // reads happen inside it.
            using (UnitOfWork unitOfWork1 = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (var teilnehmerXpc = new XPCollection<tblTeilnehmer>(unitOfWork1))
                {
                    foreach (tblTeilnehmer tln in teilnehmerXpc)
                    {
                        // Participants without any debtor/creditor entry are skipped; of several
                        // entries, only the first is exported.
                        if (tln.DebitorenKreditoren.Count > 0)
                        {
                            tblDebitorenKreditorenManagement dk = tln.DebitorenKreditoren[0];
                            // Only debtor numbers longer than three characters produce a record;
                            // null or shorter numbers skip the participant.
                            if ((dk.Debitorennummer1 != null) && dk.Debitorennummer1.Length > 3)
                            {
                                Stammdaten ks = new Stammdaten();

                                #region Debitor 1 für diese Person
                                ks.Kontonummer = dk.Debitorennummer1;
                                if (!String.IsNullOrEmpty(tln.OrganisationName))
                                    ks.Name_Adressattyp_Unternehmen = StringAndMiscExtensions.Umlaute(tln.OrganisationName);
                                if (tln.Nachname != null)
                                    ks.Name_Adresstyp_Natrl_Person = tln.Nachname;
                                if (tln.Vorname != null)
                                {
                                    // A first name longer than 30 characters is cut to its first
                                    // 29, so a 35-character name keeps 29.
                                    if (tln.Vorname.Length > 30)
                                    {
                                        string vorname = tln.Vorname.Substring(0, 29);
                                        ks.Vorname_Adresstyp_Natrl_Person = vorname;
                                    }
                                    else
                                        ks.Vorname_Adresstyp_Natrl_Person = tln.Vorname;
                                }
                                // An organisation name longer than two characters marks the record
                                // as address type "2"; otherwise "1" is used.
                                if (tln.OrganisationName != null && tln.OrganisationName.Length > 2)
                                    ks.Adresstyp = "2";
                                else
                                    ks.Adresstyp = "1";
                                if (dk.Umsatzsteuernummer != null)
                                    ks.EU_UStID = dk.Umsatzsteuernummer;
                                // Country, street, postcode, town, customer number and tax number
                                // come from the first address only; a participant without an
                                // address gets none of them.
                                if (tln.TeilnehmerAdresse.Count > 0)
                                {
                                    add = tln.TeilnehmerAdresse[0];
                                    // Only the codes "D" and "F" set the country fields; any other
                                    // code leaves them unset.
                                    if (add.Landeskennzeichen == "D")
                                    {
                                        ks.EU_Land = "DE";
                                        ks.Land = "DE";
                                    }
                                    if (add.Landeskennzeichen == "F")
                                    {
                                        ks.EU_Land = "FR";
                                        ks.Land = "FR";
                                    }
                                    ks.Adressart = "STR";
                                    if (add.Strasse != null)
                                    {
                                        // Line breaks inside the street are turned into spaces so
                                        // the value stays on the record's own line.
                                        ks.Strasse = add.Strasse + " " + add.Hausnummer;
                                        ks.Strasse = ks.Strasse.Replace("\n", " ");
                                    }
                                    if (add.PLZ != null)
                                        ks.Postleitzahl = add.PLZ;
                                    if (add.Ort != null)
                                    {
                                        // Towns longer than 30 characters are cut to 29
                                        // characters, as with first names.
                                        if (add.Ort.Length > 30)
                                        {
                                            string ort = add.Ort.Substring(0, 29);
                                            ks.Ort = ort;
                                        }
                                        else
                                        {
                                            ks.Ort = add.Ort;
                                        }
                                    }
                                    if (tln.ZusatzID != null)
                                        ks.Kundennummer = tln.ZusatzID;

                                    if (dk.Steuernummer != null)
                                        ks.Steuernummer = dk.Steuernummer;
                                }

                                if (tln.Anrede != null)
                                    ks.Anrede = tln.Anrede;

                                // Line breaks inside both names are replaced by spaces for the
                                // same reason as in the street field.
                                ks.Name_Adressattyp_Unternehmen = ks.Name_Adressattyp_Unternehmen.Replace("\n", " ");
                                ks.Name_Adresstyp_Natrl_Person = ks.Name_Adresstyp_Natrl_Person.Replace("\n", " ");
                                ks.Name_Adressattyp_Unternehmen = StringAndMiscExtensions.Umlaute(ks.Name_Adressattyp_Unternehmen);
                                this.stammdaten = this.stammdaten + ks.getDatensatz();
                                #endregion
                            }
                        }
                    }

                }

            }


            // Letzer Zeilenumbruch soll nicht gesetzt werden !
            this.stammdaten = this.stammdaten.Substring(0, this.stammdaten.Length - 2);
            length = this.stammdaten.Length;
            // Called directly with this form as sender, so saving runs straight after generation,
            // before the completion message.
            this.btnSaveStammdaten_Click(this, EventArgs.Empty);
            MessageBox.Show(TLS_Beendet);
        }

        /// <summary>
        /// Speichert die Stammdaten als Textdatei
        /// </summary>
        private void btnSaveStammdaten_Click(object sender, EventArgs e)
        {
            // The short date loses its dots, so a "dd.MM.yyyy" culture gives "ddMMyyyy"; other
            // separators stay in the name.
            string Datum = System.DateTime.Today.ToShortDateString();
            Datum = Datum.Replace(".", string.Empty);
            string Datei = "EXTF_Stammdaten" + Datum + ".txt";
            string PfadUndDatei = Path.Combine(K3Daten.streamHelper.AssemblyDirectory, Path.Combine("lexware",Datei));
            // A copy is always written to the "lexware" folder under the assembly directory first,
            // created if missing, replacing any file of the same name from the same day.
            // Encoding.Default writes the machine's ANSI code page, not UTF-8.
            Directory.CreateDirectory(Path.GetDirectoryName(PfadUndDatei));
            TextWriter writer = new StreamWriter(PfadUndDatei, false, Encoding.Default);
            writer.WriteLine(this.stammdaten);
            writer.Close();
            // The dialog suggests the same file name as the copy just written.
            SaveFileDialog datei = new SaveFileDialog();
            datei.Filter = "Lexware txt (*.txt|*.txt";
            datei.FileName = Datei;
            // Cancel only shows a message and reopens the dialog, so the loop ends only when the
            // user picks a file.
            while (true)
            {
                if (datei.ShowDialog() != DialogResult.Cancel)
                {
                    break;
                }

                MessageBox.Show(TLS_Funktionabbrechen);
            }

            // The chosen file is overwritten, not appended, using the same ANSI encoding as the
            // first copy.
            TextWriter newwrit = new StreamWriter(datei.FileName, false, Encoding.Default);
            newwrit.WriteLine(this.stammdaten);
            newwrit.Close();
        }

        /// <summary>
        /// AbacusDE eigene Monatstabelle entfernen und nur noch die aus der WissenWBasiskonsolidieren nutzten wo mehr Daten drin stehen
        /// </summary>
        /// <returns> Gibt die Monatstabelle zurück</returns>
        private DataTable createdtMonate()
        {
            // Five string columns: DatumVon and DatumBis as "MMdd", the German month name, and
            // Start and Ende as "dd.MM.".
            DataTable returnStack = new DataTable();
            if (!returnStack.Columns.Contains("DatumVon"))
            {
                returnStack.Columns.Add("DatumVon", typeof(string));
                returnStack.Columns.Add("DatumBis", typeof(string));
                returnStack.Columns.Add("Monat", typeof(string));
                returnStack.Columns.Add("Start", typeof(string));
                returnStack.Columns.Add("Ende", typeof(string));
            }

            // Rows are added in calendar order, so row index 0 is January and index 11 is
            // December.
            DataRow r = returnStack.NewRow();
            r[0] = "0101";
            r[1] = "0131";
            r[2] = "Januar";
            r[3] = "01.01.";
            r[4] = "31.01.";
            returnStack.Rows.Add(r);

            r = returnStack.NewRow();
            // February's end uses the current clock year: in a leap year it ends on the 29th,
            // otherwise the 28th, whatever year the bookings belong to.
            if (System.DateTime.IsLeapYear(System.DateTime.Now.Year))
            {
                r[0] = "0201";
                r[1] = "0229";
                r[2] = "Februar";
                r[3] = "01.02.";
                r[4] = "29.02.";
            }
            else
            {
                r[0] = "0201";
                r[1] = "0228";
                r[2] = "Februar";
                r[3] = "01.02.";
                r[4] = "28.02.";
            }

            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0301";
            r[1] = "0331";
            r[2] = "März";
            r[3] = "01.03.";
            r[4] = "31.03.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0401";
            r[1] = "0430";
            r[2] = "April";
            r[3] = "01.04.";
            r[4] = "30.04.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0501";
            r[1] = "0531";
            r[2] = "Mai";
            r[3] = "01.05.";
            r[4] = "31.05.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0601";
            r[1] = "0630";
            r[2] = "Juni";
            r[3] = "01.06.";
            r[4] = "30.06.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0701";
            r[1] = "0731";
            r[2] = "Juli";
            r[3] = "01.07.";
            r[4] = "31.07.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0801";
            r[1] = "0831";
            r[2] = "August";
            r[3] = "01.08.";
            r[4] = "31.08.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "0901";
            r[1] = "0930";
            r[2] = "September";
            r[3] = "01.09.";
            r[4] = "30.09.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "1001";
            r[1] = "1031";
            r[2] = "Oktober";
            r[3] = "01.10.";
            r[4] = "31.10.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "1101";
            r[1] = "1130";
            r[2] = "November";
            r[3] = "01.11.";
            r[4] = "30.11.";
            returnStack.Rows.Add(r);
            r = returnStack.NewRow();
            r[0] = "1201";
            r[1] = "1231";
            r[2] = "Dezember";
            r[3] = "01.12.";
            r[4] = "31.12.";
            returnStack.Rows.Add(r);

            return returnStack;
        }

        /// <summary>
        /// Wert der im Buchungsstapel in die Feld Buchungsstapel  geschrieben wird
        /// </summary>
        public string buchungsstapel
        {
            get
            {
                return this._Buchungsstapel;
            }

            set
            {
                this._Buchungsstapel = value;
            }
        }


        public bool NutzeGroupFunktion
        {
            get
            {
                return this._NutzeGroupFunktion;
            }

            set
            {
                this._NutzeGroupFunktion = value;
            }
        }

        /// <summary>
        /// Geladen vor dem on Activate
        /// </summary>
        private void getMetaData()
        {
            // Created without an explicit session, and Load below reads every row of the table.
            var daten = new XPCollection<tblCashTermine>();
            if (!this.dtYears.Columns.Contains("Jahr"))
            {
                this.dtYears.Columns.Add("Jahr", typeof(string));
            }

            daten.Load();
            this.unverarbeitetInsgesamt = daten.Count;
            // The setting decides which date bounds the range: document creation date in this
            // branch, execution date in the other.
            if (this.PropertiesClass.SchnittstellenDatumsEintrag == PropertiesForAbacus.rechnungsdatumModus.nutzeDatumDokumentenErstellung)
            {
                DateTime von = this.PropertiesClass.BeginnDesGeschaeftsjahres;
                DateTime letztervorperiode = von.AddDays(-1);
                string monat = von.ToShortDateString().Substring(0, 6);
                string monatpre = letztervorperiode.ToShortDateString().Substring(0, 6);
                // Only rows dated after the 1753 value and before today count; both branches then
                // widen the bounds to whole months, for example a first date of the 14th becomes
                // the 1st of that month.
                this.minDate = (from cash in daten where cash.dokErstelltAm > DateTime.Parse("01.01.1753") && cash.dokErstelltAm < DateTime.Today select cash);
                this.dateMin = this.minDate.Min(x => x.dokErstelltAm);
                this.dateMax = this.minDate.Max(x => x.dokErstelltAm);
                this.dateMin = HelperClassStreamHelper.GetFirstDayOfMonth(this.dateMin);
                this.dateMax = HelperClassStreamHelper.GetTheLastDayOfMonth(this.dateMax);
            }
            else
            {
                this.minDate = (from cash in daten where cash.Ausfuehrungstermin > DateTime.Parse("01.01.1753") && cash.Ausfuehrungstermin < DateTime.Today select cash);
                this.dateMin = (from x in this.minDate select x.Ausfuehrungstermin).Min();
                this.dateMax = (from x in this.minDate select x.Ausfuehrungstermin).Max();
                this.dateMin = HelperClassStreamHelper.GetFirstDayOfMonth(this.dateMin);
                this.dateMax = HelperClassStreamHelper.GetTheLastDayOfMonth(this.dateMax);
            }
            DateTime day = this.PropertiesClass.BeginnDesGeschaeftsjahres;
            // Adds one row per year from the fiscal year start up to the current year inclusive; a
            // start year two years back yields three entries.
            while (day.Year <= DateTime.Today.Year)
            {
                string hayear = day.Year.ToString();
                DataRow yearsRow = this.dtYears.NewRow();
                yearsRow[0] = hayear;
                this.dtYears.Rows.Add(yearsRow);
                this.BuchungsJahre.Add(hayear);
                day = day.AddYears(1);
            }
            this.noLoad = false;
            // The label uses HTML-style markup for bold text and line breaks and shows the window
            // and the unfiltered row count.
            this.labelControl1.Text = "<b>erster Tag: </b> " + this.dateMin.ToShortDateString() + "</br></br><b>letzter Tag: </b>" + this.dateMax.ToShortDateString() + "</br></br><b>unverarbeitete Buchungen: </b>" + this.unverarbeitetInsgesamt.ToString();
        }
        #endregion

    }
}

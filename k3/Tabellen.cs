/*
 * Defines the XPO persistent classes behind the database tables: participants with addresses, bank
 * accounts and debtor data, courses, tariffs and contracts, bookings, notes, stored documents and
 * replication entries. Classes derived from XPLiteObject declare their own key, either a generated
 * int or a guid, while XPObject classes use XPO's built-in Oid key. Each association pairs a
 * collection on tblTeilnehmer with a reference on the child class, linked by the same association
 * name. tblCashTermine keeps its tax details, extra costs and partial payments as delimited text
 * and has methods that parse that text into tables or lists and, for payments, write it back.
 */
using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using DevExpress.Xpo;

namespace K3Daten
{
    #region Teilnehmer

    /// <summary>
    /// Teilnehmer, Besteller und Veranstalter
    /// </summary>
    public class tblTeilnehmer : XPLiteObject
    {
        /// <summary>
        /// Schlüssel für die verschlüsselt gespeicherten Namen (IsMystified), aus der Programmkonfiguration
        /// </summary>
        public static string cryptPWD = ConfigurationManager.AppSettings["cryptPWD"];

        /// <summary>
        /// XPO builds loaded objects through this session constructor; new rows must be created in
        /// the session that later saves them.
        /// </summary>
        public tblTeilnehmer(Session session) : base(session) { }

        /// <summary>
        /// Key(true) lets the database generate the number on the first save, so it stays 0 until
        /// then.
        /// </summary>
        [Key(true)]
        public int TNID { get; set; }
        public string Anrede { get; set; }
        public string Vorname { get; set; }
        public string Nachname { get; set; }
        public string DisplayName { get; set; }
        public string OrganisationName { get; set; }
        public string ZusatzID { get; set; }
        public bool IsMystified { get; set; }

        /// <summary>
        /// The name must match the one on tblAdresse.RefToTeilnehmer; setting that reference adds
        /// the address to this collection.
        /// </summary>
        [Association("Teilnehmer-Adressen")]
        public XPCollection<tblAdresse> TeilnehmerAdresse => GetCollection<tblAdresse>(nameof(TeilnehmerAdresse));

        [Association("Teilnehmer-Banken")]
        public XPCollection<tblBank> TeilnehmerBank => GetCollection<tblBank>(nameof(TeilnehmerBank));

        [Association("Teilnehmer-Debitoren")]
        public XPCollection<tblDebitorenKreditorenManagement> DebitorenKreditoren => GetCollection<tblDebitorenKreditorenManagement>(nameof(DebitorenKreditoren));
    }

    /// <summary>
    /// Key is XPO's generated Oid, not a declared field.
    /// </summary>
    public class tblAdresse : XPObject
    {
        public tblAdresse(Session session) : base(session) { }

        [Association("Teilnehmer-Adressen")]
        public tblTeilnehmer RefToTeilnehmer { get; set; }
        public string Strasse { get; set; }
        public string Hausnummer { get; set; }
        public string PLZ { get; set; }
        public string Ort { get; set; }
        public string Landeskennzeichen { get; set; }
    }

    public class tblBank : XPObject
    {
        public tblBank(Session session) : base(session) { }

        [Association("Teilnehmer-Banken")]
        public tblTeilnehmer RefToTeilnehmer { get; set; }
        public string Konto { get; set; }
    }

    public class tblDebitorenKreditorenManagement : XPObject
    {
        public tblDebitorenKreditorenManagement(Session session) : base(session) { }

        [Association("Teilnehmer-Debitoren")]
        public tblTeilnehmer RefTotblTeilnehmerDeKr { get; set; }
        public string Debitorennummer1 { get; set; }
        public string Steuernummer { get; set; }
        public string Umsatzsteuernummer { get; set; }
    }

    #endregion

    #region Kurse und Tarife

    public class tblKursPool : XPObject
    {
        public tblKursPool(Session session) : base(session) { }

        public string KostenstelleGrundumsatz { get; set; }
        public string ErloeskontoGrundumsatz { get; set; }
    }

    /// <summary>
    /// Key(false) means the guid is not generated: it must be set before saving, and
    /// dbLookUp.getMaintimelineByGuid finds rows by it.
    /// </summary>
    public class tblKursTimelineMainEntry : XPLiteObject
    {
        public tblKursTimelineMainEntry(Session session) : base(session) { }

        [Key(false)]
        public Guid GuidKursID { get; set; }
        public string Kursnummer { get; set; }
        /// <summary>
        /// Reference to the course pool row that carries its cost centre and revenue account.
        /// </summary>
        public tblKursPool KursIDReftblKursPool { get; set; }
    }

    /// <summary>
    /// Ein Termin eines Kurses
    /// </summary>
    public class tblKursTimeline : XPObject
    {
        public tblKursTimeline(Session session) : base(session) { }

        /// <summary>
        /// Despite its name, this holds the main entry object; XPO stores it as that entry's key.
        /// </summary>
        public tblKursTimelineMainEntry GuidKursID { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class tblTarif : XPObject
    {
        public tblTarif(Session session) : base(session) { }

        public string Description { get; set; }
        public bool AsDefinedByCourse { get; set; }
        public bool isPersonalabrechnung { get; set; }
        public string KostenstelleGrundumsatz { get; set; }
        public string ErloeskontoGrundumsatz { get; set; }
    }

    /// <summary>
    /// Vertrag eines Teilnehmers über einen Tarif oder Kurs
    /// </summary>
    public class tblNMTeilnehmerTarife : XPLiteObject
    {
        public tblNMTeilnehmerTarife(Session session) : base(session) { }

        /// <summary>
        /// Generated by the database on the first save.
        /// </summary>
        [Key(true)]
        public int AutoIDNMTeilnehmerTarife { get; set; }
        public tblTeilnehmer RefToTeilnehmer { get; set; }
        public tblTarif RefIDToTarif { get; set; }
        /// <summary>
        /// Reference to the course main entry, kept beside the plain Kursnummer text.
        /// </summary>
        public tblKursTimelineMainEntry GuidIDFromCourse { get; set; }
        public string Kursnummer { get; set; }
        public DateTime ToDate { get; set; }
    }

    #endregion

    #region Buchungen

    /// <summary>
    /// Eine Buchung (Rechnungs- oder Gutschriftsposition) mit Zahlungs- und Exportstatus
    /// </summary>
    public class tblCashTermine : XPLiteObject
    {
        public tblCashTermine(Session session) : base(session) { }

        /// <summary>
        /// dbLookUp.getCashTerminByID converts its string argument to this int before the lookup.
        /// </summary>
        [Key(true)]
        public int AutoIDCashTermin { get; set; }
        public tblTeilnehmer Besteller { get; set; }
        public tblNMTeilnehmerTarife ReferenzTeilnehmerTarif { get; set; }
        public int VeranstalterAdresseID { get; set; }
        public decimal CashBetrag { get; set; }
        public string Waehrung { get; set; }
        public DateTime dateCreateCashTermine { get; set; }
        public DateTime dokErstelltAm { get; set; }
        public DateTime Ausfuehrungstermin { get; set; }
        public DateTime bezahltAm { get; set; }
        public int docID { get; set; }
        /// <summary>
        /// procHelper groups the positions of one invoice by this value and sums CashBetrag over
        /// them.
        /// </summary>
        public int GroupForSummaryInt { get; set; }
        public int GroupForGutschrift { get; set; }
        public int UrsprungsrechungsID { get; set; }
        public bool IsGutschrift { get; set; }
        /// <summary>
        /// procHelper keeps the totals for voided and valid rows apart using this flag.
        /// </summary>
        public bool entwertet { get; set; }
        public int Mahnstufe { get; set; }
        public bool isProcessedCashTermine { get; set; }
        public bool paymentManuallyDocumented { get; set; }
        public string ProcessIDCashTermine { get; set; }
        public bool inBuchhaltungUebertragen { get; set; }
        public bool inBuchhaltungUebertragenKasse { get; set; }
        public bool inBuchhaltungUebertragenVerrechnungen { get; set; }
        /// <summary>
        /// Helpers.getBuchhaltungsstapelNummer hands out the highest stored value plus one, or 1 on
        /// an empty table.
        /// </summary>
        public int BuchhaltungsstapelNummer { get; set; }
        public DateTime BuchhaltungsstapelDatum { get; set; }
        public bool processedSpecialESR { get; set; }
        public string ESRCodierZeileKurz { get; set; }
        public string ESRCodierZeileLang { get; set; }
        public string ESRKontoInformation { get; set; }

        /// <summary>
        /// Umsatzsteuer je Satz, siehe Helpers.getdtUmsatzsteuerFromString
        /// </summary>
        public string UmsatzsteuerDetailBetraege { get; set; }

        /// <summary>
        /// Zusatzkosten (Gebühren), siehe getExtraKostenTabelleFromString
        /// </summary>
        public string ExtraKostenTabelle { get; set; }

        /// <summary>
        /// Teilzahlungen, siehe getPaymentAmountStatusList
        /// </summary>
        public string paymentAmountStatus { get; set; }
        public Guid repGuid { get; set; }

        /// <summary>
        /// Null or empty text gives an empty table with the four decimal columns; "19;119;100;19"
        /// gives one row.
        /// </summary>
        public DataTable getUmsatzsteuerDetailBetraegeFromString()
        {
            return Helpers.getdtUmsatzsteuerFromString(UmsatzsteuerDetailBetraege);
        }

        /// <summary>
        /// Die Zusatzkosten: je Zeile Bezeichnung;Umsatzsteuer;KostenJeEinheit;AnzahlEinheiten;NettoGesamtPreis;BruttoKosten
        /// </summary>
        public DataTable getExtraKostenTabelleFromString()
        {
            // Fields are assigned by position, so the column order here must match the field order
            // in the text.
            var tabelle = new DataTable();
            tabelle.Columns.Add("Bezeichnung", typeof(string));
            foreach (string spalte in new[] { "Umsatzsteuer", "KostenJeEinheit", "AnzahlEinheiten", "NettoGesamtPreis", "BruttoKosten" })
                tabelle.Columns.Add(spalte, typeof(decimal));
            return Helpers.getTabelleFromString(ExtraKostenTabelle, tabelle);
        }

        /// <summary>
        /// Die Zusatzkosten als Preisliste je Produkt
        /// </summary>
        public AdditionalPricesPerProducts GetAdditionalPricesPerProduct()
        {
            var preise = new AdditionalPricesPerProducts();
            // Only the name, gross cost and VAT are taken; for "Gebühr;7.7;10;2;20;21.54" the
            // result is Description "Gebühr", PreisBrutto 21.54 and VAT 7.7.
            foreach (DataRow row in getExtraKostenTabelleFromString().Rows)
            {
                preise.PricesList.Add(new PreisDetailsOnTarifsAndProducts
                {
                    Description = row["Bezeichnung"].ToString(),
                    PreisBrutto = (decimal)row["BruttoKosten"],
                    VAT = (decimal)row["Umsatzsteuer"]
                });
            }
            return preise;
        }

        /// <summary>
        /// Die Teilzahlungen einer Buchung: je Zahlung Datum;Betrag;an die Buchhaltung übertragen;Konto;Beschreibung;erfasst von, getrennt durch |
        /// </summary>
        public CPaymentAmountStatusList getPaymentAmountStatusList(string status)
        {
            var liste = new CPaymentAmountStatusList();
            // Parses its argument rather than the property; callers pass paymentAmountStatus.
            if (string.IsNullOrEmpty(status)) return liste;
            foreach (string eintrag in status.Split('|'))
            {
                // The appended ";;;" lets an entry with only date, amount and flag still yield six
                // fields: "d;12.50;True" splits into those three plus three empty strings.
                string[] f = (eintrag + ";;;").Split(';');
                liste.Data.Add(new paymentAmountStatus
                {
                    dateOfPayment = DateTime.Parse(f[0], CultureInfo.InvariantCulture),
                    payedAmount = decimal.Parse(f[1], CultureInfo.InvariantCulture),
                    isTransferedToAccounting = bool.Parse(f[2]),
                    usedAccount = f[3],
                    additionalDescription = f[4],
                    documentationByUser = f[5]
                });
            }
            return liste;
        }

        /// <summary>
        /// Writes the format that getPaymentAmountStatusList reads: the date without its time, the
        /// amount with a point, and True/False. The text fields must not contain ; or |, since
        /// nothing escapes them. An empty list writes an empty string, which reads back as an empty
        /// list.
        /// </summary>
        public void setPaymentAmountStatusList(CPaymentAmountStatusList liste)
        {
            paymentAmountStatus = string.Join("|", liste.Data.Select(p => string.Join(";",
                p.dateOfPayment.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), p.payedAmount.ToString(CultureInfo.InvariantCulture),
                p.isTransferedToAccounting.ToString(), p.usedAccount, p.additionalDescription, p.documentationByUser)));
        }
    }

    /// <summary>
    /// Notizen und Aufgaben der Startseite
    /// </summary>
    public class tblNotizen : XPObject
    {
        public enum notizGrund
        {
            allgemein = 0,
            ZahlungseingangEntwertet = 1,
        }

        /// <summary>
        /// Uses the default session, so a DBConnect must have been created first.
        /// </summary>
        public tblNotizen() : this(XpoDefault.Session) { }

        public tblNotizen(Session session) : base(session) { }

        public int datensatzID { get; set; }
        public string Headline { get; set; }
        public string Notiz { get; set; }
        public string notizAufgenommenVon { get; set; }
        public notizGrund notizQuelle { get; set; }
        public DateTime notizZeit { get; set; }
        public bool IsStartseitenEintrag { get; set; }
        public int wichtigkeit { get; set; }
        public string assignedTo { get; set; }
        public DateTime deadLineDate { get; set; }
        public bool notizErledigt { get; set; }
    }

    /// <summary>
    /// Zentral in der Datenbank abgelegte Dokumente (komprimiert, siehe streamHelper)
    /// </summary>
    public class centralStorageEngine : XPObject
    {
        public centralStorageEngine(Session session) : base(session) { }

        public byte[] doc { get; set; }
        public string docExt { get; set; }
        public string DocName { get; set; }
        public int VersionsID { get; set; }
    }

    /// <summary>
    /// Für die Replikation vorgemerkte Änderungen
    /// </summary>
    public class tblReplikationsEintraege : XPObject
    {
        /// <summary>
        /// streamHelper.setReplikationsEintraege creates these rows, stamping local time and using
        /// the default session when none is given.
        /// </summary>
        public tblReplikationsEintraege(Session session) : base(session) { }

        public replikationsStatus.propClass Tabelle { get; set; }
        public replikationsStatus.repStatus Status { get; set; }
        public Guid repGuid { get; set; }
        public DateTime Zeitpunkt { get; set; }
    }

    #endregion
}

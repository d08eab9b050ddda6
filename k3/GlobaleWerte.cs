/*
 * Reads typed settings from appSettings and holds the program's shared objects.
 * Konfiguration.Lesen returns a fallback for missing keys, and the settings singletons take their
 * property values from it once, when they are first created. DBConnect points XPO's default data
 * layer and session at a connection string; other code then queries through XpoDefault.Session or
 * new units of work. The payment and price classes carry values parsed out of booking text fields.
 * PropertiesClassK3 copies two editor settings when it is constructed, so later changes to
 * globaleWerteTextEditor do not reach it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using DevExpress.Xpo;

namespace K3Daten
{
    /// <summary>
    /// Die Einstellungen des Programms aus dem Abschnitt appSettings seiner App.config
    /// </summary>
    internal static class Konfiguration
    {
        /// <summary>
        /// Returns vorgabe when the key is missing or empty. An enum is parsed by its name or by
        /// its number, so "EUR" and "1" both give Waehrung.EUR. Any other type goes through
        /// Convert.ChangeType with the current culture. A value that does not parse throws instead
        /// of falling back.
        /// </summary>
        public static T Lesen<T>(string name, T vorgabe)
        {
            string wert = ConfigurationManager.AppSettings[name];
            if (string.IsNullOrEmpty(wert)) return vorgabe;
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), wert) : (T)Convert.ChangeType(wert, typeof(T));
        }
    }

    public class globaleWerte
    {
        private static globaleWerte _instance;

        public static globaleWerte Instance()
        {
            return _instance ?? (_instance = new globaleWerte());
        }

        /// <summary>
        /// Die geöffnete Datenbankverbindung
        /// </summary>
        public DBConnect dbConnect { get; set; }

        /// <summary>
        /// Read once, when the shared instance is created.
        /// </summary>
        public bool nutzeReplikation { get; set; } = Konfiguration.Lesen("nutzeReplikation", false);
    }

    /// <summary>
    /// Verbindung zur Datenbank; sie wird zur Standardverbindung aller Sessions
    /// </summary>
    public class DBConnect
    {
        /// <summary>
        /// Sets process-wide state: the data layer must be set before new Session(), because the
        /// parameterless session binds to XpoDefault.DataLayer. A second DBConnect moves every
        /// later user of the defaults to the new connection.
        /// </summary>
        public DBConnect(string connectionString)
        {
            XpoDefault.DataLayer = XpoDefault.GetDataLayer(connectionString);
            XpoDefault.Session = new Session();
        }

        /// <summary>
        /// Uses the default data layer, not XpoDefault.Session, so its changes stay separate until
        /// the caller commits them.
        /// </summary>
        public UnitOfWork GetNewUnitOfWork()
        {
            return new UnitOfWork();
        }
    }

    /// <summary>
    /// Einstellungen der Buchhaltung und des Zahlungsverkehrs
    /// </summary>
    public class globaleWerteTextEditor
    {
        /// <summary>
        /// The numbers matter because Lesen also accepts a setting written as a number; EUR selects
        /// the "21" document type in the ESR code line, and every other value selects "01".
        /// </summary>
        public enum Waehrung { CHF = 0, EUR = 1 }
        public enum mehrereKonten { Nein = 0, Ja = 1 }
        public enum mehrerVeranstalterAdressen { Nein = 0, Ja = 1 }
        public enum nutzeVeranstalterKonto { Nein = 0, Ja = 1 }

        private static globaleWerteTextEditor _instance;

        public static globaleWerteTextEditor Instance()
        {
            return _instance ?? (_instance = new globaleWerteTextEditor());
        }

        /// <summary>
        /// Each default applies only when the key is absent or empty.
        /// </summary>
        public Waehrung AbrechnungInWaehrung { get; set; } = Konfiguration.Lesen("AbrechnungInWaehrung", Waehrung.CHF);
        public string KontonummerDesUnternehmens { get; set; } = Konfiguration.Lesen("KontonummerDesUnternehmens", string.Empty);
        public mehrereKonten BWLErlaubeMehrereFirmenKonten { get; set; } = Konfiguration.Lesen("BWLErlaubeMehrereFirmenKonten", mehrereKonten.Nein);
        public mehrerVeranstalterAdressen BWLMandantenVeranstalterAdressen { get; set; } = Konfiguration.Lesen("BWLMandantenVeranstalterAdressen", mehrerVeranstalterAdressen.Nein);
        public nutzeVeranstalterKonto BWLNutzeVeranstalterKontoAusAdressbuch { get; set; } = Konfiguration.Lesen("BWLNutzeVeranstalterKontoAusAdressbuch", nutzeVeranstalterKonto.Nein);
    }

    #region Zahlungen

    /// <summary>
    /// Eine (Teil-)Zahlung auf eine Buchung
    /// </summary>
    public class paymentAmountStatus
    {
        public DateTime dateOfPayment { get; set; }
        public decimal payedAmount { get; set; }
        public bool isTransferedToAccounting { get; set; }
        public string usedAccount { get; set; }
        public string additionalDescription { get; set; }
        public string documentationByUser { get; set; }
    }

    public class CPaymentAmountStatusList
    {
        public List<paymentAmountStatus> Data { get; set; } = new List<paymentAmountStatus>();

        /// <summary>
        /// Recomputed on every read; an empty list sums to 0.
        /// </summary>
        public decimal totalPayedAmount => Data.Sum(p => p.payedAmount);
    }

    public class PreisDetailsOnTarifsAndProducts
    {
        public string Description { get; set; }
        public decimal PreisBrutto { get; set; }
        public decimal VAT { get; set; }
    }

    public class AdditionalPricesPerProducts
    {
        public List<PreisDetailsOnTarifsAndProducts> PricesList { get; set; } = new List<PreisDetailsOnTarifsAndProducts>();
    }

    /// <summary>
    /// Eine Buchung des Buchungsstapels der Finanzbuchhaltung
    /// </summary>
    public class Buchungsstapel
    {
    }

    #endregion
}

namespace K3.classes
{
    using K3Daten;

    public class PropertiesClassK3
    {
        /// <summary>
        /// Creating this object also creates the editor singleton if it does not exist yet.
        /// </summary>
        public globaleWerteTextEditor.Waehrung AbrechnungInWaehrung { get; set; } = globaleWerteTextEditor.Instance().AbrechnungInWaehrung;
        public string KontonummerDesUnternehmens { get; set; } = globaleWerteTextEditor.Instance().KontonummerDesUnternehmens;
    }

    public class publicProperties
    {
        private static publicProperties _instance;

        public static publicProperties Instance()
        {
            return _instance ?? (_instance = new publicProperties());
        }

        /// <summary>
        /// Built once together with the shared instance, so its copied settings keep the values
        /// read at that moment.
        /// </summary>
        public PropertiesClassK3 PropertiesClass { get; set; } = new PropertiesClassK3();
    }
}

/*
 * Holds one booking record and turns it into a semicolon-separated text line, plus classes that
 * XmlSerializer maps to a root element holding Payment entries. getUeberschriften gives the header
 * row, and getDatensatz gives one data row per record; both must keep the same ten columns in the
 * same order. The XML classes are separate from the text export and only carry values in and out
 * of XML.
 */
using System;
using System.Windows.Forms;

using System.Xml;
using System.Xml.Serialization;

namespace AbacusSchnittstelle
{
    internal class BuchungsstapelAlt
    {

        private string _Belegnummer;

        /// <summary>
        /// Defaults to EUR, because EUR has the value 0 and a new instance starts with the enum's
        /// zero value.
        /// </summary>
        private währung _Währung;
        private string _Kostenstelle2;
        private string _Kostenstelle1;
        private int _Steuerschlüssel;
        private int _Habenkonto;
        private int _Sollkonto;
        private decimal _Buchungsbetrag;
        private string _Buchungstext;
        private string _Belegnummernkreis;
        private DateTime _Buchungsdatum;
        private DateTime _Belegdatum;

        public DateTime Belegdatum
        {
            get { return _Belegdatum; }
            set { _Belegdatum = value; }
        }
        public DateTime Buchungsdatum
        {
            get { return _Buchungsdatum; }
            set { _Buchungsdatum = value; }
        }
        public string Belegnummernkreis
        {
            get { return _Belegnummernkreis; }
            set { _Belegnummernkreis = value; }
        }
        public string Belegnummer
        {
            get { return _Belegnummer; }
            set { _Belegnummer = value; }
        }
        public string Buchungstext
        {
            get { return _Buchungstext; }
            set { _Buchungstext = value; }
        }
        public decimal Buchungsbetrag
        {
            get { return _Buchungsbetrag; }
            set { _Buchungsbetrag = value; }
        }
        public int Sollkonto
        {
            get { return _Sollkonto; }
            set { _Sollkonto = value; }
        }
        /// <summary>
        /// Turns account 0 into an empty column: 0 gives "", 4000 gives "4000". A record with only
        /// a credit account therefore starts its line with ";".
        /// </summary>
        public string SollkontoString
        {
            get
            {
                if (_Sollkonto == 0)
                    return String.Empty;
                else
                    return _Sollkonto.ToString();
            }
        }
        /// <summary>
        /// Uses the same zero-to-empty rule as SollkontoString, for the credit account column.
        /// </summary>
        public string HabenKontoString
        {
            get
            {
                if (_Habenkonto == 0)
                    return String.Empty;
                else
                    return _Habenkonto.ToString();
            }
        }
        public int Habenkonto
        {
            get { return _Habenkonto; }
            set { _Habenkonto = value; }
        }
        public int Steuerschlüssel
        {
            get { return _Steuerschlüssel; }
            set { _Steuerschlüssel = value; }
        }
        public string Kostenstelle1
        {
            get { return _Kostenstelle1; }
            set { _Kostenstelle1 = value; }
        }
        public string Kostenstelle2
        {
            get { return _Kostenstelle2; }
            set { _Kostenstelle2 = value; }
        }
        public währung Währung
        {
            get { return _Währung; }
            set { _Währung = value; }
        }

        /// <summary>
        /// getDatensatz writes this value by name, so the CURR column holds "EUR" or "DM", not 0 or
        /// 1.
        /// </summary>
        public enum währung
        {
            DM = 1,
            EUR = 0
        }

        /// <summary>
        /// Builds one semicolon-separated line: debit account, credit account, booking date,
        /// document date, amount, "Belegnummernkreis - Buchungstext", document number, tax key,
        /// currency and an empty foreign-currency amount, one field per header column. Dates and
        /// the amount use the current culture, so under a German culture 12.5 is written as "12,5".
        /// </summary>
        public string getDatensatz()
        {
            string sep = ";";
            string ret = String.Empty;
            // Steuerschlüssel is written as a plain integer. The trailing String.Empty leaves the
            // FWBETR column empty, so every line ends with ";". A null Belegnummernkreis or
            // Buchungstext becomes empty text, so the TEXT column is then " - Buchungstext" or
            // "Belegnummernkreis - ".
            ret += SollkontoString + sep + HabenKontoString + sep + Buchungsdatum.ToShortDateString() + sep + 
                Belegdatum.ToShortDateString() + sep 
                + Buchungsbetrag.ToString() + sep + Belegnummernkreis + " - " + Buchungstext + sep
                + Belegnummer + sep + Steuerschlüssel + sep + Währung + sep + String.Empty;
            return ret;
        }
        /// <summary>
        /// Static, so the header can be written before any record exists. It has ten column names;
        /// add or move a column here and in getDatensatz together.
        /// </summary>
        public static string getUeberschriften()
        {
            string sep = ";";
            string ret = "SOKTNR" + sep + "HAKTNR" + sep + "BDAT" + sep + "VALUTA" + sep
                + "BETRAG" + sep + "TEXT" + sep + "BELEG" + sep + "MWST" + sep + "CURR" + sep + "FWBETR";
            return ret;
        }

    }
    #region XML-Schema

    /// <summary>
    /// Maps to a root element with no namespace. Payment elements sit directly under it with no
    /// wrapper element, because the array carries XmlElementAttribute.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class root {
        
        private rootPayment[] paymentField;
        
        [System.Xml.Serialization.XmlElementAttribute("Payment")]
        public rootPayment[] Payment {
            get {
                return this.paymentField;
            }
            set {
                this.paymentField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class rootPayment {
        
        /// <summary>
        /// An unsigned integer, so a negative document number in the XML makes deserialization
        /// fail.
        /// </summary>
        private uint documentNumberField;
        
        /// <summary>
        /// A byte, so only 0 to 255 can be read; a larger value makes deserialization fail.
        /// </summary>
        private byte numberField;
        
        private System.DateTime paymentDateField;
        
        private decimal amountField;
        
        private byte documentCompletedField;
        
        public uint DocumentNumber {
            get {
                return this.documentNumberField;
            }
            set {
                this.documentNumberField = value;
            }
        }
        
        public byte Number {
            get {
                return this.numberField;
            }
            set {
                this.numberField = value;
            }
        }
        
        /// <summary>
        /// Read and written as an XML date, with no time part, in the form year-month-day.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime PaymentDate {
            get {
                return this.paymentDateField;
            }
            set {
                this.paymentDateField = value;
            }
        }
        
        public decimal Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        /// <summary>
        /// A byte, not a bool, so the XML holds a number such as 0 or 1 rather than true or false.
        /// </summary>
        public byte DocumentCompleted {
            get {
                return this.documentCompletedField;
            }
            set {
                this.documentCompletedField = value;
            }
        }
    }
	#endregion
}

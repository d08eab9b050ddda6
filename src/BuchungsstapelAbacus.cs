
/*
 * Builds the XML text for one accounting entry. Each property setter stores a raw string, and each
 * getter returns that value already wrapped in its element tag, with formatting or escaping
 * applied where needed. getCollectiveInformation and getSingleInformation read these getters in a
 * fixed order to build the two halves of an entry. createBookingData then nests both halves inside
 * Transaction and Entry elements. Both halves draw on the same fields, so one instance describes
 * exactly one entry.
 */
using System;
using System.Security;
using DevExpress.Xpo;

namespace AbacusSchnittstelle
{
    /// <summary>
    /// Fields given an initial value below are written with that value unless a caller sets
    /// another; the remaining fields are null until set.
    /// </summary>
    class BuchungsstapelAbacus
    {
        private string _BookingLevel3 = "0";
        private string _BookingLevel2 = "0";
        private string _BookingLevel1 = "0";
        private string _IntercomanyId = "0";
        private string _KeyCurrency = "CHF";
        private string _Client = "10";
        private string _Type = "Normal";
        private string _EntryType = "S";
        private string _EntryLevel = "A";
        private string _GegenKonto;
        private string _NoteData;
        private string _BookingSource;
        private string _SingleCount;
        private string _DocumentNumber;
        private string _Text2;
        private string _Text1;
        private string _IntercomanyCode;
        private string _TaxAccount;
        private string _Account;
        private string _KeyAmount;
        private string _Amount;
        private string _Currency;
        private string _ValueDate;
        private string _EntryDate;
        private string _Division;
        private string _DebitCredit;

        /// <summary>
        /// Every getter returns a finished XML fragment rather than the raw value, so reading a
        /// property back after setting it yields the tagged form. Only the Text and note getters
        /// escape their content; the others insert the value as is.
        /// </summary>
        public string EntryLevel { get => "<EntryLevel>" + _EntryLevel + "</EntryLevel>"; set => _EntryLevel = value; }
        public string EntryType { get => "<EntryType>" + _EntryType + "</EntryType>"; set => _EntryType = value; }
        public string Type { get => "<Type>" + _Type + "</Type>"; set => _Type = value; }
        public string DebitCredit { get => "<DebitCredit>" + _DebitCredit + "</DebitCredit>"; set => _DebitCredit = value; }
        public string Client { get => "<Client>" + _Client + "</Client>"; set => _Client = value; }
        public string Division { get => "<Division>" + _Division + "</Division>"; set => _Division = value; }
        public string KeyCurrency { get => "<KeyCurrency>" + _KeyCurrency + "</KeyCurrency>"; set => _KeyCurrency = value; }
        /// <summary>
        /// Parsed by Convert.ToDateTime under the current culture and rewritten as yyyy-MM-dd. A
        /// null value yields 0001-01-01, and text that does not parse throws FormatException when
        /// the property is read, not when it is set.
        /// </summary>
        public string EntryDate { get => "<EntryDate>" + Convert.ToDateTime(_EntryDate).ToString("yyyy-MM-dd") + "</EntryDate>"; set => _EntryDate = value; }
        public string ValueDate { get => "<ValueDate>" + Convert.ToDateTime(_ValueDate).ToString("yyyy-MM-dd") + "</ValueDate>"; set => _ValueDate = value; }
        /// <summary>
        /// Currency opens the AmountData element and Amount closes it, so the two must be emitted
        /// together and in this order, as both builders do.
        /// </summary>
        public string Currency { get => "<AmountData mode='Save'>" + Environment.NewLine + "<Currency>" + _Currency + "</Currency>"; set => _Currency = value; }
        /// <summary>
        /// A decimal comma becomes a point, so "125,50" is written as 125.50. A null amount throws
        /// NullReferenceException when read.
        /// </summary>
        public string Amount { get => "<Amount>" + _Amount.Replace(",", ".") + "</Amount>" + Environment.NewLine + "</AmountData>"; set => _Amount = value; }
        /// <summary>
        /// Same comma-to-point rule as Amount; null also throws here.
        /// </summary>
        public string KeyAmount { get => "<KeyAmount>" + _KeyAmount.Replace(",", ".") + "</KeyAmount>"; set => _KeyAmount = value; }
        public string Account { get => "<Account>" + _Account + "</Account>"; set => _Account = value; }
        public string TaxAccount { get => "<TaxAccount>" + _TaxAccount + "</TaxAccount>"; set => _TaxAccount = value; }
        public string IntercomanyId { get => "<IntercomanyId>" + _IntercomanyId + "</IntercomanyId>"; set => _IntercomanyId = value; }
        /// <summary>
        /// Emits an empty IntercompanyCode element and then appends the stored value after it,
        /// outside any tag; with no value set, nothing follows the element.
        /// </summary>
        public string IntercomanyCode { get => "<IntercompanyCode />" + _IntercomanyCode; set => _IntercomanyCode = value; }
        public string BookingLevel1 { get => "<BookingLevel1>" + _BookingLevel1 + "</BookingLevel1>"; set => _BookingLevel1 = value; }
        public string BookingLevel2 { get => "<BookingLevel2>" + _BookingLevel2 + "</BookingLevel2>"; set => _BookingLevel2 = value; }
        public string BookingLevel3 { get => "<BookingLevel3>" + _BookingLevel3 + "</BookingLevel3>"; set => _BookingLevel3 = value; }
        /// <summary>
        /// Texts are masked for XML, so an ampersand or angle bracket in a name or note stays text.
        /// </summary>
        public string Text1 { get => "<Text1>" + SecurityElement.Escape(_Text1) + "</Text1>"; set => _Text1 = value; }
        public string Text2 { get => "<Text2>" + SecurityElement.Escape(_Text2) + "</Text2>"; set => _Text2 = value; }
        public string DocumentNumber { get => "<DocumentNumber>" + _DocumentNumber + "</DocumentNumber>"; set => _DocumentNumber = value; }
        public string SingleCount { get => "<SingleCount>" + _SingleCount + "</SingleCount>"; set => _SingleCount = value; }
        /// <summary>
        /// Like IntercomanyCode, this writes an empty element and then places the stored value
        /// after it, untagged.
        /// </summary>
        public string BookingSource { get => "<BookingSource/>" + _BookingSource; set => _BookingSource = value; }
        /// <summary>
        /// Writes an empty Text element and then puts the escaped note directly inside NoteData. A
        /// null note leaves NoteData holding only the empty Text element.
        /// </summary>
        public string NoteData { get => "<NoteData mode='Save'>" + Environment.NewLine + "<Text/>" + Environment.NewLine + SecurityElement.Escape(_NoteData) + "</NoteData>"; set => _NoteData = value; }



        /// <summary>
        /// Uses the Account tag, so in the single part this value fills the same element that
        /// _Account fills in the collective part.
        /// </summary>
        public string GegenKonto { get => "<Account>" + _GegenKonto + "</Account>"; set => _GegenKonto = value; }


        /// <summary>
        /// Calls the getters in fixed element order, so each call re-parses the dates and
        /// re-escapes the texts. A null amount or an unparseable date makes the whole call throw
        /// instead of returning partial XML.
        /// </summary>
        public string getCollectiveInformation()
        {
            string result = string.Empty;
            result += "<CollectiveInformation mode='Save'>" + Environment.NewLine;
            result += this.EntryLevel + Environment.NewLine;
            result += this.EntryType + Environment.NewLine;
            result += this.Type + Environment.NewLine;
            result += this.DebitCredit + Environment.NewLine;
            result += this.Client + Environment.NewLine;
            result += this.Division + Environment.NewLine;
            result += this.KeyCurrency + Environment.NewLine;
            result += this.EntryDate + Environment.NewLine;
            result += this.ValueDate + Environment.NewLine;
            result += this.Currency + Environment.NewLine;
            result += this.Amount + Environment.NewLine;
            result += this.KeyAmount + Environment.NewLine;
            result += this.Account + Environment.NewLine;
            result += this.TaxAccount + Environment.NewLine;
            result += this.Text1 + Environment.NewLine;
            result += this.Text2 + Environment.NewLine;
            result += this.DocumentNumber + Environment.NewLine;
            result += this.SingleCount + Environment.NewLine;
            result += this.BookingSource + Environment.NewLine;
            result += "</CollectiveInformation>";
            return result;
        }
        /// <summary>
        /// Repeats type, debit/credit, dates and amounts from the same instance, but writes
        /// GegenKonto as its account, then adds an empty SelectionCode and the note.
        /// </summary>
        public string getSingleInformation()
        {
            string result = string.Empty;
            result += "<SingleInformation mode='Save'>" + Environment.NewLine;
            result += this.Type + Environment.NewLine;
            result += this.DebitCredit + Environment.NewLine;
            result += this.EntryDate + Environment.NewLine;
            result += this.ValueDate + Environment.NewLine;
            result += this.Currency + Environment.NewLine;
            result += this.Amount + Environment.NewLine;
            result += this.KeyAmount + Environment.NewLine;
            result += this.GegenKonto + Environment.NewLine;
            result += this.TaxAccount + Environment.NewLine;
            result += this.Text1 + Environment.NewLine;
            result += this.Text2 + Environment.NewLine;
            result += this.DocumentNumber + Environment.NewLine;
            result += "<SelectionCode/>" + Environment.NewLine;
            result += this.NoteData + Environment.NewLine;
            result += "</SingleInformation>";
            return result;
        }
        /// <summary>
        /// The result is a fragment with no XML declaration, and it ends with a newline; the
        /// collective part must come before the single part as written here.
        /// </summary>
        public string createBookingData()
        {
            string result = string.Empty;
            result += "<Transaction>" + Environment.NewLine;
            result += "<Entry mode='Save'>" + Environment.NewLine;
            result += getCollectiveInformation() + Environment.NewLine;
            result += getSingleInformation() + Environment.NewLine;
            result += "</Entry>" + Environment.NewLine;
            result += "</Transaction>" + Environment.NewLine;
            return result; 
        }
    }
}

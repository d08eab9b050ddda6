/*
 * Builds the payment export for the accounting interface in one long method of the form. It first
 * fixes a date window from the chosen or current month and loads the debtor records. Depending on
 * nurKontodaten, it then either turns manually documented payments into transactions of an
 * AbaConnectContainer, or walks the cash wrappers and dunned rows to write cash receipts and
 * gather fees. Every handled row is recorded by ID in processedCash, processedCashKassenbuch or
 * processedSonderkosten; these are cleared at the start and keep a row from being booked twice.
 * The debtor account travels through the shared fields debKonto and debLookup, which
 * getDebitorenKonto sets just before each row is written. With mitEntwertung, the recorded rows
 * are finally flagged as transferred under one new batch number and timestamp.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.Data;
using System.Data.Sql;
using System.Configuration;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using DevExpress.Xpo;

using K3;

using System.Globalization;
using System.Data.SqlClient;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms.VisualStyles;
using K3Daten.Data;
using System.ComponentModel;
using K3Daten;

namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : XtraForm
    {
        #region Zahlungen
        /// <summary>
        /// mitEntwertung only matters at the end, where it decides whether handled rows get flagged
        /// as transferred. nurKontodaten switches between the container export of documented
        /// payments and the pass over cash receipts, credit notes and dunning fees. The method
        /// returns nothing. It fills container, the form-wide dictionaries and dtUST, and it can
        /// return early after a message box; in that case no row gets flagged.
        /// </summary>
        private void createBuchungsstapelXSDSchemaZahlungen(bool mitEntwertung, bool nurKontodaten = false)
        {
            // The state of a previous run is reset first: the booking list, the three
            // processed-row dictionaries and the container. The flagging step at the end walks the
            // keys of those dictionaries. Keys left over from an earlier run would therefore mark
            // rows that this run never exported.
            setInvoiceDateSameAsCentralDate = false;
            allBookingInformation.KompletteBuchungen.Clear();
            processedCash.Clear();
            processedCashKassenbuch.Clear();
            processedSonderkosten.Clear();
            container = new AbaConnectContainer();

            // Every transaction produced by erstelleDatenzeileXSDSChemaZahlungen is appended to
            // this list. It becomes the task's array only after the loop over all payments has
            // finished.
            List<AbaConnectContainerTaskTransaction> transactionen = new List<AbaConnectContainerTaskTransaction>();

            string monatVon = string.Empty;
            string monatBis = string.Empty;
            string jahr = string.Empty;
            Header header = new Header();

            // These two bounds filter bezahltAm in both selections below and in the range checks
            // of the cash branches. They start as DateTime's default value and are set by
            // whichever branch follows.
            DateTime dateMinThisYear = new DateTime();
            //Setting up the date boarders
            DateTime dateMaxThisYear = new DateTime();

            //If it's the actual month, take today's date
            if (aktuellerMonat)
            {
                // The current month's row is taken by position, month number minus one. The Monate
                // table must therefore list its months in calendar order starting with January; a
                // table with fewer rows than the current month number throws here.
                DataRow aktuellerMonatsrow = this.Monate.Rows[DateTime.Today.Date.Month - 1];

                string aktuellesJahr = DateTime.Today.Date.Year.ToString();


                // Columns 3 and 4 hold the start and end day and month as text. Appending a dot
                // and the year gives a string that DateTime.Parse reads with the current culture,
                // so a start cell of 01.03 becomes the first of March of this year. d1 and d2 are
                // fields, so the values outlive this method.
                d1 = DateTime.Parse(aktuellerMonatsrow[3].ToString() + "." + aktuellesJahr);
                d2 = DateTime.Parse(aktuellerMonatsrow[4].ToString() + "." + aktuellesJahr);

                monatVon = aktuellerMonatsrow[3].ToString();
                monatBis = aktuellerMonatsrow[4].ToString();

                string year = DateTime.Today.Year.ToString();
                string month = DateTime.Today.Month.ToString();

                if (month.Length == 1)
                    month = "0" + month;

                string day = DateTime.Today.Day.ToString();

                if (day.Length == 1)
                    day = "0" + day;

                string datestring = year + month + day;

                string heutigestaende = DateTime.Today.Date.ToShortDateString();
                heutigestaende = heutigestaende.Replace(aktuellesJahr, "").Replace(".", "");

                header.Datum_von = aktuellesJahr + aktuellerMonatsrow[0].ToString();
                header.Datum_bis = datestring;
                header.Bezeichnung = "RE " + heutigestaende + " " + aktuellesJahr;

                // In current-month mode the lower bound is a fixed early constant, not the start
                // of the month. The window therefore runs from that constant to the end of the
                // current month and takes in every earlier payment that still meets the other
                // filters.
                dateMinThisYear = DateTime.Parse("01.01.2013");
                dateMaxThisYear = DateTime.Parse(monatBis + Convert.ToInt16(aktuellesJahr));
            }
            else
            {
                // Outside current-month mode, both the year and the month combo need a non-empty
                // selection. Otherwise a message is shown and the method returns before any cash
                // data is loaded.
                if (cboBuchungsJahre.SelectedItem == null || cboBuchungsJahre.SelectedItem.ToString() == string.Empty)
                {
                    MessageBox.Show(TLS_Jahrauswählen);
                    return;
                }

                if (cboBuchungsMonat.SelectedItem == null || cboBuchungsMonat.SelectedItem.ToString() == string.Empty)
                {
                    MessageBox.Show(TLS_Monatauswählen);
                    return;
                }

                // The month is found by comparing column 2 with the selected combo text, so the
                // combo must show the same names as the table. Each matching row overwrites d1, d2
                // and the bound texts, so with duplicate names the last match wins.
                foreach (DataRow row in Monate.Rows)
                {
                    //Checking, which month the user is interested in the month vom this year
                    if (row[2].ToString() == cboBuchungsMonat.SelectedItem.ToString())
                    {
                        d1 = DateTime.Parse(row[3].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());
                        // For February in a year that DateTime.IsLeapYear rejects, d2 is forced to
                        // the 28th instead of being read from column 4. In a leap year, column 4
                        // is used as it stands.
                        if (!DateTime.IsLeapYear(Convert.ToInt32(cboBuchungsJahre.SelectedItem.ToString())) && row[2].ToString().ToLower().Contains("februar"))
                            d2 = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                        else
                            d2 = DateTime.Parse(row[4].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());

                        monatVon = row[3].ToString();
                        monatBis = row[4].ToString();

                        header.Datum_von = cboBuchungsJahre.SelectedItem.ToString() + row[0].ToString();
                        header.Datum_bis = cboBuchungsJahre.SelectedItem.ToString() + row[1].ToString();
                        header.Bezeichnung = "RE " + row[2].ToString() + " " + cboBuchungsJahre.SelectedItem.ToString();
                    }
                }

                // These bounds are the range filter used in the queries below. dateMaxThisYear is
                // midnight at the start of the last day, so payments stamped later that day fall
                // outside it; February of a non-leap year ends on the 28th, as d2 does.
                dateMinThisYear = DateTime.Parse(monatVon + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()));
                if (!DateTime.IsLeapYear(Convert.ToInt32(cboBuchungsJahre.SelectedItem.ToString())) && cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar"))
                    dateMaxThisYear = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                else
                    dateMaxThisYear = DateTime.Parse(monatBis + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()));
                
            }

            buchungsstapel = string.Empty;

            string vonjahr = PropertiesClass.BeginnDesGeschaeftsjahres.Year.ToString();
            string bisjahr = PropertiesClass.BeginnDesGeschaeftsjahres.Year.ToString(); ;
            string monatvon = PropertiesClass.BeginnDesGeschaeftsjahres.Month.ToString();
            string tagvon = PropertiesClass.BeginnDesGeschaeftsjahres.Day.ToString();
            string monatbis = string.Empty;

            if (monatvon.Length == 1)
                monatvon = "0" + monatvon;

            if (tagvon.Length == 1)
                tagvon = "0" + tagvon;

            string datumVon = tagvon + "." + monatvon + "." + DateTime.Today.Year.ToString();
            DateTime vonDatumAbrechnungsjahr = DateTime.Parse(datumVon);

            if (vonDatumAbrechnungsjahr >= DateTime.Today)
            {

                vonDatumAbrechnungsjahr = DateTime.Today;
                vonDatumAbrechnungsjahr = vonDatumAbrechnungsjahr.AddYears(-1);
                monatbis = vonDatumAbrechnungsjahr.Year.ToString() + monatvon + tagvon;
            }
            else
            {
                monatbis = DateTime.Today.Year.ToString() + monatvon + tagvon;
            }

            // debitorenDict maps a participant's TNID to its debtor management record. When
            // several records point to the same participant, only the first one enumerated is
            // kept: the key check skips later ones instead of letting Dictionary.Add throw.
            debitorenDict.Clear();

            // Every XPO object read in the two passes below belongs to this unit of work and is
            // disposed with it. The flagging at the end opens its own unit of work and loads the
            // rows again by ID.
            using (UnitOfWork uow = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (XPCollection<tblDebitorenKreditorenManagement> debitorenList = new XPCollection<tblDebitorenKreditorenManagement>(uow))
                {
                    foreach (tblDebitorenKreditorenManagement item in debitorenList)
                    {
                        if (!debitorenDict.ContainsKey(item.RefTotblTeilnehmerDeKr.TNID))
                        {
                            debitorenDict.Add(item.RefTotblTeilnehmerDeKr.TNID, item);
                        }
                    }
                }

                if (nurKontodaten)
                {

                }
                else
                {
                    // All cash rows are loaded, and Reload refreshes the collection from the
                    // database so the selection sees current flags rather than cached ones.
                    var cashterminListe = new XPCollection<tblCashTermine>(uow);
                    cashterminListe.Reload();

                    IEnumerable<tblCashTermine> ausgewaehlteZahlungen = null;

                    // Without a predefined batch, the selection keeps rows that meet all of these:
                    // positive amount, paid inside the window, processed, not yet in the cash
                    // book, and not dunned. The query stays deferred, so every nested foreach over
                    // ausgewaehlteZahlungen runs the filter again over the whole collection. The
                    // batch variant is materialised with ToList and keeps every row of StapelID
                    // whatever its amount, date or flags.
                    if (!UsePredefienedStapel)
                        ausgewaehlteZahlungen = from cash in cashterminListe where cash.CashBetrag > 0 && cash.bezahltAm >= dateMinThisYear && cash.bezahltAm <= dateMaxThisYear && cash.isProcessedCashTermine == true && cash.inBuchhaltungUebertragenKasse == false && cash.Mahnstufe == 0 select cash;
                    else
                        ausgewaehlteZahlungen = (from cash in cashterminListe where cash.BuchhaltungsstapelNummer == StapelID select cash).ToList();


                        // Items are handled in collection order, and the dictionaries filled
                        // inside decide which later items are skipped. The first item of a group
                        // therefore decides which branch books the whole group.
                        foreach (tblCashTermine item in ausgewaehlteZahlungen)
                        {
                            // Each row is refreshed before its flags are read. Only rows marked as
                            // manually documented and not yet in the cash book are booked, which
                            // also skips rows of a batch that were transferred before.
                            item.Reload();
                            if (item.paymentManuallyDocumented && !item.inBuchhaltungUebertragenKasse)
                            {

                                bool isTurnierMeldung = false;
                                string artDerBuchungsstapelId = string.Empty;
                                // dtUST is a form-level table that collects VAT rows for the
                                // current item and is handed to the row writers. Clearing it here
                                // keeps the amounts of the previous item out of this one.
                                this.dtUST.Rows.Clear();
                                string suchnummer = string.Empty;
                                bool isKassenbuchItem = true;


                                // Amounts up to 0.04 take the cash-book path. Each unrecorded,
                                // uncancelled row of the item's summary group is recorded and
                                // contributes a net of 0.01 per VAT detail row; a row without
                                // details contributes one 0.01 row at VAT 0. The stored amounts
                                // are not read. For example, a member whose details list two VAT
                                // rates adds two 0.01 calls, one for each rate.
                                if (item.CashBetrag <= 0.04m)
                                {
                                    foreach (tblCashTermine cashtermin in ausgewaehlteZahlungen)
                                    {
                                        if (cashtermin.GroupForSummaryInt == item.GroupForSummaryInt && !cashtermin.entwertet && !processedCashKassenbuch.ContainsKey(cashtermin.AutoIDCashTermin))
                                        {
                                            // Dictionary.Add throws on a duplicate key; the check
                                            // above skips rows of the group collected before.
                                            processedCashKassenbuch.Add(cashtermin.AutoIDCashTermin, cashtermin);
                                            DataTable dtDetailBetrag = Helpers.getdtUmsatzsteuerFromString(cashtermin.UmsatzsteuerDetailBetraege);

                                            if (dtDetailBetrag.Rows.Count == 0)
                                            {
                                                // The net is parsed from text with the invariant
                                                // culture, so it does not depend on the machine's
                                                // decimal separator.
                                                string data = "0.01";
                                                decimal nettoCash = Convert.ToDecimal(data, CultureInfo.InvariantCulture);
                                                //keine Ust hinterlegt
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, nettoCash, 0m, true, cashtermin);

                                            }
                                            else
                                            {
                                                foreach (DataRow row in dtDetailBetrag.Rows)
                                                {
                                                    string data = "0.01";
                                                    decimal nettoCash = Convert.ToDecimal(data, CultureInfo.InvariantCulture);
                                                    // VAT text may use a comma or a dot. Replacing the
                                                    // comma and parsing with the invariant culture
                                                    // accepts both, so 7,7 and 7.7 both give 7.7.
                                                    string USTstr = row["UST"].ToString().Replace(",", ".");
                                                    decimal ust = Convert.ToDecimal(USTstr, CultureInfo.InvariantCulture);
                                                    dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, nettoCash, ust, true, cashtermin);
                                                }
                                            }
                                        }
                                    }
                                    // Clearing the flag sends this item to the paired
                                    // erstelleDatenzeile calls further down instead of the
                                    // container transaction writer. It also skips the four group
                                    // branches that follow.
                                    isKassenbuchItem = false;
                                }

                                // Four branches follow: a valid invoice group, a valid credit note
                                // group, a cancelled invoice group and a cancelled credit note
                                // group. Each first checks that the item is not yet recorded, and
                                // its group scan records the item itself when the item meets the
                                // scan's condition. Normally only the first branch that fits an
                                // item runs, and items already collected with an earlier group
                                // member skip all four.
                                if (isKassenbuchItem)
                                {


                                    //regulaeres Buchungsjournal
                                    if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForSummaryInt > 0 && !item.entwertet)
                                    {
                                        //check if some items
                                        foreach (tblCashTermine cashtermin in ausgewaehlteZahlungen)
                                        {
                                            // Only uncancelled, unrecorded members of the same
                                            // summary group are collected, and their gross amount
                                            // per VAT rate goes into dtUST together with the
                                            // member row. Recording each member here keeps later
                                            // items of the group from being booked a second time.
                                            if (cashtermin.GroupForSummaryInt == item.GroupForSummaryInt && !cashtermin.entwertet && !processedCashKassenbuch.ContainsKey(cashtermin.AutoIDCashTermin))
                                            {
                                                processedCashKassenbuch.Add(cashtermin.AutoIDCashTermin, cashtermin);
                                                DataTable dtDetailBetrag = Helpers.getdtUmsatzsteuerFromString(cashtermin.UmsatzsteuerDetailBetraege);

                                                foreach (DataRow row in dtDetailBetrag.Rows)
                                                {
                                                    // Gross and VAT are stored as text. The comma
                                                    // replacement plus invariant parsing turns a gross
                                                    // of 107,70 into 107.70m.
                                                    string bruttoStr = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                    string USTstr = row["UST"].ToString().Replace(",", ".");
                                                    decimal ust = Convert.ToDecimal(USTstr, CultureInfo.InvariantCulture);
                                                    decimal bruttobetrag = Convert.ToDecimal(bruttoStr, CultureInfo.InvariantCulture);
                                                    dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, bruttobetrag, ust, true, cashtermin);
                                                }
                                            }
                                        }
                                        suchnummer = "RE" + item.GroupForSummaryInt.ToString();
                                        artDerBuchungsstapelId = "R";
                                    }


                                    //Gutschrift 
                                    if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForGutschrift > 0 && !item.entwertet && !item.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung)
                                    {
                                        //check if some items
                                        foreach (tblCashTermine cashtermin in ausgewaehlteZahlungen)
                                        {
                                            // Credit note groups are matched on GroupForGutschrift
                                            // instead of the summary group. The branch condition
                                            // excludes tariffs marked as personnel billing, and
                                            // the VAT rows are added without a reference to the
                                            // member row.
                                            if (cashtermin.GroupForGutschrift == item.GroupForGutschrift && !cashtermin.entwertet && !processedCashKassenbuch.ContainsKey(cashtermin.AutoIDCashTermin))
                                            {
                                                processedCashKassenbuch.Add(cashtermin.AutoIDCashTermin, cashtermin);
                                                DataTable dtDetailBetrag = Helpers.getdtUmsatzsteuerFromString(cashtermin.UmsatzsteuerDetailBetraege);

                                                foreach (DataRow row in dtDetailBetrag.Rows)
                                                {
                                                    string bruttoStr = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                    decimal bruttocash = Convert.ToDecimal(bruttoStr, CultureInfo.InvariantCulture);
                                                    string USTstr = row["UST"].ToString().Replace(",", ".");
                                                    decimal ust = Convert.ToDecimal(USTstr, CultureInfo.InvariantCulture);
                                                    dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, bruttocash, ust, true, null);
                                                }
                                            }
                                        }
                                        suchnummer = "GU" + item.GroupForGutschrift.ToString();
                                        artDerBuchungsstapelId = "G";
                                    }


                                    if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForSummaryInt > 0 && item.entwertet)
                                    {
                                        //check if some items
                                        foreach (tblCashTermine cashtermin in cashterminListe)
                                        {
                                            // Unlike the other three branches, this scan runs over
                                            // cashterminListe, the full loaded collection.
                                            // Cancelled members of the group are therefore
                                            // collected even when they lie outside the date window
                                            // or the chosen batch.
                                            if (cashtermin.GroupForSummaryInt == item.GroupForSummaryInt && cashtermin.entwertet && !processedCashKassenbuch.ContainsKey(cashtermin.AutoIDCashTermin))
                                            {
                                                processedCashKassenbuch.Add(cashtermin.AutoIDCashTermin, cashtermin);
                                                DataTable dtDetailBetrag = Helpers.getdtUmsatzsteuerFromString(cashtermin.UmsatzsteuerDetailBetraege);

                                                foreach (DataRow row in dtDetailBetrag.Rows)
                                                {
                                                    string bruttoStr = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                    string USTstr = row["UST"].ToString().Replace(",", ".");
                                                    decimal ust = Convert.ToDecimal(USTstr, CultureInfo.InvariantCulture);
                                                    decimal bruttobetrag = Convert.ToDecimal(bruttoStr, CultureInfo.InvariantCulture);
                                                    dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, bruttobetrag, ust, true, null);
                                                }
                                            }
                                        }

                                        suchnummer = "RE" + item.GroupForSummaryInt.ToString();
                                        artDerBuchungsstapelId = "R";
                                    }

                                    // Cancelled credit note group: like the valid credit note
                                    // branch, only the selected rows that are themselves
                                    // cancelled and not yet processed are collected.
                                    if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForGutschrift > 0 && item.entwertet)
                                    {
                                        //check if some items
                                        foreach (tblCashTermine cashtermin in ausgewaehlteZahlungen)
                                        {
                                            if (cashtermin.GroupForGutschrift == item.GroupForGutschrift && cashtermin.entwertet && !processedCashKassenbuch.ContainsKey(cashtermin.AutoIDCashTermin))
                                            {
                                                processedCashKassenbuch.Add(cashtermin.AutoIDCashTermin, cashtermin);
                                                DataTable dtDetailBetrag = Helpers.getdtUmsatzsteuerFromString(cashtermin.UmsatzsteuerDetailBetraege);

                                                foreach (DataRow row in dtDetailBetrag.Rows)
                                                {
                                                    string bruttoStr = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                    decimal bruttobetrag = Convert.ToDecimal(bruttoStr, CultureInfo.InvariantCulture);
                                                    string USTstr = row["UST"].ToString().Replace(",", ".");
                                                    decimal ust = Convert.ToDecimal(USTstr, CultureInfo.InvariantCulture);
                                                    dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, bruttobetrag, ust, true, null);
                                                }
                                            }
                                        }

                                        suchnummer = "GU" + item.GroupForGutschrift.ToString();
                                        artDerBuchungsstapelId = "G";
                                    }
                                }
                                //Sammelkonto
                                string guidIDStr = String.Empty;
                                // The posting text depends on whether the tariff is linked to a
                                // course. guidIDStr starts empty, so the length check against 8
                                // separates a linked course, whose GUID text is longer, from no
                                // course.
                                if (item.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                    guidIDStr = item.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();

                                string rechnungstext = string.Empty;
                                string kursKurztext = string.Empty;

                                if (guidIDStr != null && guidIDStr.Length > 8)
                                {
                                    // A course with a main timeline entry gives the course number
                                    // plus the booker's name and marks the row as a tournament
                                    // entry. If no entry is found, the text stays empty and the
                                    // flag stays false.
                                    tblKursTimelineMainEntry mainCourseEntry = dbLookUp.getMaintimelineByGuid(guidIDStr);

                                    if (mainCourseEntry != null)
                                    {
                                        rechnungstext = getFormatedString(mainCourseEntry.Kursnummer, true);

                                        rechnungstext = rechnungstext + " " + getFormatedString(item.Besteller.DisplayName, false);

                                        isTurnierMeldung = true;
                                    }
                                }
                                else
                                {

                                    // Without a course, the text is the tariff description, the
                                    // letter V with the contract's ID, and the booker's name, each
                                    // passed through getFormatedString. For example, contract 512
                                    // gives a middle part of V512.
                                    string tarifbezeichnung = getFormatedString(item.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                    string teilnehmer = getFormatedString(item.Besteller.DisplayName, false);
                                    string nummerTarif = "V" + item.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                    rechnungstext = tarifbezeichnung + " " + nummerTarif + " " + teilnehmer;
                                }

                                string payment = string.Empty;
                                string paymentFrom = string.Empty;
                                string paymentText = string.Empty;

                                if (!String.IsNullOrEmpty(payment))
                                    paymentText = payment;
                                else
                                    paymentText = paymentFrom;

                                string buchungstext_2 = String.Empty;

                                // A null text is replaced by an empty string, so the writers never
                                // receive null.
                                if (rechnungstext == null)
                                    rechnungstext = String.Empty;

                                #region getDebitorenKonto

                                // getDebitorenKonto works through the shared fields debKonto and
                                // debLookup, not a return value. They must be read right after
                                // this call, before the next item overwrites them.
                                getDebitorenKonto(item);

                                #region fehlendes Abacus Debitorenkonto und keine Regeneriung vom Stammkonto erwünscht
                                // A row with neither a debtor number nor a lookup result is
                                // handled as the settings choose: either the export aborts or the
                                // row goes to the default account. The abort returns from the
                                // whole method. Rows handled so far are then neither put into a
                                // task nor flagged, even though they are already in the
                                // dictionaries.
                                if (debKonto == 0 && debLookup == null)
                                {

                                    if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                    {
                                        MessageBox.Show(String.Format(TLS_Exportabgebrochen, kursKurztext));
                                        return;
                                    }
                                    else
                                    {
                                        // Convert.ToInt32 throws if the configured default debtor
                                        // account is not a whole number, which ends the export
                                        // with an exception instead of a message.
                                        debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                    }
                                }

                                #endregion
                                #endregion

                                // Container rows use the normal direction for invoices and the
                                // turned direction for credit notes. The accounting code comes
                                // from the settings for invoice, cancelled invoice, credit note or
                                // cancelled credit note. The document number is the summary group
                                // for invoices and the credit group for credit notes.
                                // isTurnierMeldung is true only when a course main entry was found
                                // above.
                                if (isKassenbuchItem)
                                {
                                    if (!item.IsGutschrift)
                                    {
                                        if (!item.entwertet)
                                            erstelleDatenzeileXSDSChemaZahlungen(dtUST, item, rechnungstext, datensatzVerarbeitung.normal, PropertiesClass.KurzAusgangsrechnung, item.GroupForSummaryInt.ToString(), transactionen, isTurnierMeldung);
                                        else
                                            erstelleDatenzeileXSDSChemaZahlungen(dtUST, item, rechnungstext, datensatzVerarbeitung.normal, PropertiesClass.KurzStornoAusgangsrechnung, item.GroupForSummaryInt.ToString(), transactionen, isTurnierMeldung);

                                    }
                                    else
                                    {
                                        if (!item.entwertet)
                                            erstelleDatenzeileXSDSChemaZahlungen(dtUST, item, rechnungstext, datensatzVerarbeitung.gedreht, PropertiesClass.KurzGutschrift, item.GroupForGutschrift.ToString(), transactionen, isTurnierMeldung);
                                        else
                                            erstelleDatenzeileXSDSChemaZahlungen(dtUST, item, rechnungstext, datensatzVerarbeitung.gedreht, PropertiesClass.KurzStornoGutschrift, item.GroupForGutschrift.ToString(), transactionen, isTurnierMeldung);

                                    }
                                }
                                else
                                { //Kassenbuch kommt aus einer Bareinnahme
                                    // Items from the cash-book path are written as a pair of rows
                                    // with a fixed code: ARE, Storno-ARE, GUE or Storno-GUE.
                                    // Invoices write the normal row first and the turned row
                                    // second.
                                    if (!item.IsGutschrift)
                                    {
                                        //Rechnung
                                        if (!item.entwertet)
                                        {
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.normal, "ARE", item.GroupForSummaryInt.ToString());
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.gedreht, "ARE", item.GroupForSummaryInt.ToString());
                                        }
                                        else
                                        {
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.normal, "Storno-ARE", item.GroupForSummaryInt.ToString());
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.gedreht, "Storno-ARE", item.GroupForSummaryInt.ToString());
                                        }
                                    }
                                    else
                                    {
                                        if (!item.entwertet)
                                        {
                                            // Credit notes reverse the pair: the turned row comes
                                            // first, then the normal one, both under the credit
                                            // group number.
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.gedreht, "GUE", item.GroupForGutschrift.ToString());
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.normal, "GUE", item.GroupForGutschrift.ToString());
                                        }
                                        else
                                        {
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.gedreht, "Storno-GUE", item.GroupForGutschrift.ToString());
                                            erstelleDatenzeile(dtUST, item, rechnungstext, datensatzVerarbeitung.normal, "Storno-GUE", item.GroupForGutschrift.ToString());
                                        }
                                    }
                                }
                            }
                        }
                        // TaskCount counts the tasks: the single task carries all transactions.
                        container.TaskCount = 1;
                        // The task is built once, after the loop, and receives every collected
                        // transaction as an array. The application and map IDs come from the
                        // settings, and the parameter ID names the payments export. A return
                        // inside the loop skips this step and leaves the fresh container without a
                        // task.
                        AbaConnectContainerTask task = new AbaConnectContainerTask();
                        AbaConnectContainerTaskParameter parameter = new AbaConnectContainerTaskParameter();
                        parameter.Application = PropertiesClass.AbacusApplication;
                        parameter.Id = "Zahlungen";
                        parameter.MapId = PropertiesClass.AbacusMapID;
                        parameter.Version = "2013.00";
                        task.Parameter = parameter;
                        task.Transaction = transactionen.ToArray();
                        container.Task = task;
                }

                #region Termintabelle

                // The account pass reads the wrappers already loaded by CashLoaders instead of
                // querying through the unit of work. Each wrapper's Datensatz is the cash row that
                // gets booked.
                if (nurKontodaten)
                {
                    DateTime festerNeuerZeitpunkt = DateTime.Parse("01.01.2014");

                    IEnumerable<cashTermineWrapper> cashTerminXSDListe = null;

                    // A positive StapelID selects exactly the rows of that batch. Otherwise a row
                    // qualifies when it was paid inside the window or carries payment-amount
                    // items, and it must also be undunned and not yet in the cash book; the
                    // parentheses make the date test and hasPaymentAmountItems two alternatives of
                    // one condition. The query is deferred, so the credit note scan below runs it
                    // again.
                    if (StapelID > 0)
                    {
                        cashTerminXSDListe = from cash in CashLoaders.Instance().cashWrapperListBuchhaltung where cash.BuchhaltungsstapelNummer == StapelID select cash;
                    }
                    else
                        cashTerminXSDListe = from cash in CashLoaders.Instance().cashWrapperListBuchhaltung where (cash.bezahltAm >= dateMinThisYear && cash.bezahltAm <= dateMaxThisYear || cash.hasPaymentAmountItems) && cash.Mahnstufe == 0 && cash.inBuchhaltungUebertragenKasse == false select cash;

                    foreach (cashTermineWrapper itemWrapper in cashTerminXSDListe)
                    {
                        tblCashTermine item = itemWrapper.Datensatz;
                        // The VAT table is emptied for every wrapper, so the credit note block
                        // below starts from nothing.
                        dtUST.Rows.Clear();

                        // Only rows whose document has a creation date are booked;
                        // DateTime.MinValue marks a row without one.
                        if (item.dokErstelltAm != DateTime.MinValue)
                        {
                            // A cash receipt needs a row that is not yet in the cash book, not
                            // cancelled and not on a personnel-billing tariff, and that is either
                            // processed or carries payment-amount status entries. The single |
                            // evaluates getPaymentAmountStatusList even when the row is already
                            // processed.
                            if (item.inBuchhaltungUebertragenKasse == false && (item.isProcessedCashTermine == true | item.getPaymentAmountStatusList(item.paymentAmountStatus).Data.Count > 0) && item.entwertet == false && item.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung == false)
                            {
                                var status = item.getPaymentAmountStatusList(item.paymentAmountStatus);

                                // Rows with payment-amount status entries are written as one BA
                                // receipt under the summary group number. The VAT table is passed
                                // as null, and mitEntwertung is handed on to
                                // erstelleDatenzeileCashEingang.
                                if (status.Data.Count > 0 && !processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin))
                                {
                                    string artDerBuchungsstapel = getBuchungsBelegKreis(item) + item.GroupForSummaryInt.ToString();


                                    string guidIDStr = String.Empty;
                                    if (item.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                        guidIDStr = item.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();

                                    string rechnungstext = string.Empty;
                                    string kursKurztext = string.Empty;
                                    if (guidIDStr != null && guidIDStr.Length > 8)
                                    {
                                        tblKursTimelineMainEntry mainCourseEntry = dbLookUp.getMaintimelineByGuid(guidIDStr);

                                        if (mainCourseEntry != null)
                                        {
                                            rechnungstext = getFormatedString(mainCourseEntry.Kursnummer, true);

                                            rechnungstext = rechnungstext + " " + getFormatedString(item.Besteller.DisplayName, false);
                                        }
                                    }
                                    else
                                    {

                                        string tarifbezeichnung = getFormatedString(item.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                        string teilnehmer = getFormatedString(item.Besteller.DisplayName, false);
                                        string nummerTarif = "V" + item.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                        rechnungstext = tarifbezeichnung + " " + nummerTarif + " " + teilnehmer;
                                    }

                                    #region getDebitorenKonto

                                    getDebitorenKonto(item);

                                    #region fehlendes Abacus Debitorenkonto und keine Regeneriung vom Stammkonto erwünscht
                                    if (debKonto == 0 && debLookup == null)
                                    {

                                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                        {
                                            MessageBox.Show(String.Format(TLS_Exportabgebrochen, kursKurztext));
                                            return;
                                        }
                                        else
                                        {
                                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                        }
                                    }
                                    #endregion
                                    #endregion
                                    erstelleDatenzeileCashEingang(null, item, rechnungstext, datensatzVerarbeitung.normal, "BA", item.GroupForSummaryInt.ToString(), mitEntwertung);
                                }
                                else
                                {

                                    //Rechnung-Kasse-Bar
                                    if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForSummaryInt > 0 && item.bezahltAm <= dateMaxThisYear && item.bezahltAm >= dateMinThisYear)
                                    {
                                        // Rows without status entries are booked only when paid
                                        // inside the window. A row with a summary group becomes a
                                        // BA receipt under that number; otherwise a row with a
                                        // credit group becomes a BAA receipt further down.
                                        string artDerBuchungsstapel = getBuchungsBelegKreis(item) + item.GroupForSummaryInt.ToString();


                                        string guidIDStr = String.Empty;
                                        if (item.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                            guidIDStr = item.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();

                                        string rechnungstext = string.Empty;
                                        string kursKurztext = string.Empty;
                                        if (guidIDStr != null && guidIDStr.Length > 8)
                                        {
                                            tblKursTimelineMainEntry mainCourseEntry = dbLookUp.getMaintimelineByGuid(guidIDStr);

                                            if (mainCourseEntry != null)
                                            {
                                                rechnungstext = getFormatedString(mainCourseEntry.Kursnummer, true);

                                                rechnungstext = rechnungstext + " " + getFormatedString(item.Besteller.DisplayName, false);
                                            }
                                        }
                                        else
                                        {

                                            string tarifbezeichnung = getFormatedString(item.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                            string teilnehmer = getFormatedString(item.Besteller.DisplayName, false);
                                            string nummerTarif = "V" + item.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                            rechnungstext = tarifbezeichnung + " " + nummerTarif + " " + teilnehmer;
                                        }
                                        string payment = string.Empty;

                                        if (rechnungstext == null)
                                            rechnungstext = String.Empty;

                                        #region getDebitorenKonto

                                        getDebitorenKonto(item);

                                        #region fehlendes Abacus Debitorenkonto und keine Regeneriung vom Stammkonto erwünscht
                                        if (debKonto == 0 && debLookup == null)
                                        {

                                            if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                            {
                                                MessageBox.Show(String.Format(TLS_Exportabgebrochen, kursKurztext));
                                                return;
                                            }
                                            else
                                            {
                                                debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                            }
                                        }
                                        #endregion
                                        #endregion

                                        erstelleDatenzeileCashEingang(null, item, rechnungstext, datensatzVerarbeitung.normal, "BA", item.GroupForSummaryInt.ToString(), mitEntwertung);
                                        // Recording the item after writing it keeps both the
                                        // credit branch below and the credit note block after it
                                        // from booking the same row again. For example, an item
                                        // with both group numbers above zero gets only the BA
                                        // receipt.
                                        processedCashKassenbuch.Add(item.AutoIDCashTermin, item);
                                    }

                                    //Rechnung-Kasse-Bar Gutschrift
                                    if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForGutschrift > 0 && item.bezahltAm <= dateMaxThisYear && item.bezahltAm >= dateMinThisYear)
                                    {
                                        string artDerBuchungsstapel = getBuchungsBelegKreis(item) + item.GroupForGutschrift.ToString();

                                        string guidIDStr = String.Empty;
                                        if (item.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                            guidIDStr = item.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();

                                        string rechnungstext = string.Empty;
                                        string kursKurztext = string.Empty;
                                        if (guidIDStr != null && guidIDStr.Length > 8)
                                        {
                                            tblKursTimelineMainEntry mainCourseEntry = dbLookUp.getMaintimelineByGuid(guidIDStr);

                                            if (mainCourseEntry != null)
                                            {
                                                rechnungstext = getFormatedString(mainCourseEntry.Kursnummer, true);

                                                rechnungstext = rechnungstext + " " + getFormatedString(item.Besteller.DisplayName, false);
                                            }
                                        }
                                        else
                                        {

                                            string tarifbezeichnung = getFormatedString(item.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                            string teilnehmer = getFormatedString(item.Besteller.DisplayName, false);
                                            string nummerTarif = "V" + item.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                            rechnungstext = tarifbezeichnung + " " + nummerTarif + " " + teilnehmer;
                                        }
                                        string payment = string.Empty;

                                        if (rechnungstext == null)
                                            rechnungstext = String.Empty;

                                        #region getDebitorenKonto

                                        getDebitorenKonto(item);

                                        #region fehlendes Abacus Debitorenkonto und keine Regeneriung vom Stammkonto erwünscht
                                        if (debKonto == 0 && debLookup == null)
                                        {

                                            if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                            {
                                                MessageBox.Show(String.Format(TLS_Exportabgebrochen, kursKurztext));
                                                return;
                                            }
                                            else
                                            {
                                                debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                            }
                                        }
                                        #endregion
                                        #endregion
                                        // The BAA receipt carries the credit group number as its
                                        // document number and is recorded right after, like the BA
                                        // receipt.
                                        erstelleDatenzeileCashEingang(null, item, rechnungstext, datensatzVerarbeitung.normal, "BAA", item.GroupForGutschrift.ToString(), mitEntwertung);
                                        processedCashKassenbuch.Add(item.AutoIDCashTermin, item);
                                    }
                                }
                            }

                            // Credit note rows in the account-only run collect the net amounts of
                            // their credit-note group; rows already recorded are skipped.
                            if (item.inBuchhaltungUebertragenKasse == false && item.isProcessedCashTermine == true && item.IsGutschrift && item.entwertet == false)
                            {
                                //Gutschrift
                                if (!(processedCashKassenbuch.ContainsKey(item.AutoIDCashTermin)) && item.GroupForGutschrift > 0)
                                {
                                    // The scan runs the selection again and records every
                                    // unrecorded row of the item's credit group, the item
                                    // included. Each row adds its net amount per VAT rate to
                                    // dtUST. Members are matched on the credit group alone, and
                                    // the amounts are parsed with the current culture instead of
                                    // the comma replacement used elsewhere.
                                    foreach (cashTermineWrapper itemWrapper2 in cashTerminXSDListe)
                                    {
                                        tblCashTermine cashtermin = itemWrapper2.Datensatz;

                                        if (cashtermin.GroupForGutschrift == item.GroupForGutschrift && !processedCashKassenbuch.ContainsKey(cashtermin.AutoIDCashTermin))
                                        {
                                            processedCashKassenbuch.Add(cashtermin.AutoIDCashTermin, cashtermin);
                                            DataTable dtDetailBetrag = Helpers.getdtUmsatzsteuerFromString(cashtermin.UmsatzsteuerDetailBetraege);

                                            foreach (DataRow row in dtDetailBetrag.Rows)
                                            {
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, Convert.ToDecimal(row["NettoBetrag"].ToString()), Convert.ToDecimal(row["UST"].ToString()), true, null);
                                            }
                                        }
                                    }

                                    string rechnungstext = "Gut-KA" + item.GroupForGutschrift.ToString();

                                    string guidIDStr = String.Empty;
                                    if (item.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                        guidIDStr = item.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();

                                    string kursKurztext = string.Empty;
                                    string rechnungstext_1 = string.Empty;

                                    if (guidIDStr != null && guidIDStr.Length > 8)
                                    {
                                        tblKursTimelineMainEntry mainCourseEntry = dbLookUp.getMaintimelineByGuid(guidIDStr);

                                        if (mainCourseEntry != null)
                                            kursKurztext = mainCourseEntry.Kursnummer;
                                    }
                                    else
                                    {
                                        kursKurztext = item.ReferenzTeilnehmerTarif.RefIDToTarif.Description + "Vertrag " + item.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                    }
                                    string payment = string.Empty;

                                    if (kursKurztext == null)
                                        kursKurztext = string.Empty;

                                    string datum = item.bezahltAm.Day.ToString();
                                    if (datum.Length == 1)
                                        datum = "0" + datum;

                                    string monat = item.bezahltAm.Month.ToString();
                                    if (monat.Length == 1)
                                        monat = "0" + monat;

                                    payment = datum + monat;
                                    #region getDebitorenKonto

                                    // The same debtor rule applies here: a missing account either
                                    // aborts the whole method before any flag is written or falls
                                    // back to the default account.
                                    getDebitorenKonto(item);

                                    #region fehlendes Abacus Debitorenkonto und keine Regeneriung vom Stammkonto erwünscht
                                    if (debKonto == 0 && debLookup == null)
                                    {

                                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                        {
                                            MessageBox.Show(String.Format(TLS_Exportabgebrochen, rechnungstext_1));
                                            return;
                                        }
                                        else
                                        {
                                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                        }
                                    }
                                    #endregion
                                    #endregion

                                    string enddatekurs = string.Empty;
                                    string enddatekurszeitliste = string.Empty;
                                    try
                                    {
                                        XPQuery<tblKursTimeline> allCourses = new XPQuery<tblKursTimeline>(uow);
                                        IQueryable<tblKursTimeline> maxEndDate = allCourses.Where(c2 => c2.GuidKursID == item.ReferenzTeilnehmerTarif.GuidIDFromCourse);
                                        if (maxEndDate.Count() > 0)
                                        {
                                            DateTime enddate2 = maxEndDate.Max(x => x.EndTime);
                                            DateTime enddate = Convert.ToDateTime(enddate2);
                                            DateTime firstDay = FirstDateOfTheMonth(enddate.AddMonths(1));
                                            DateTime lastDay = firstDay.AddDays(-1);

                                            string year = lastDay.Year.ToString().Substring(2, 2);

                                            enddatekurs = add0IfNeeded(lastDay.Day.ToString()) + add0IfNeeded(lastDay.Month.ToString() + year);
                                        }
                                        else
                                        {
                                            DateTime enddate = item.ReferenzTeilnehmerTarif.ToDate;
                                            DateTime firstDay = FirstDateOfTheMonth(enddate.AddMonths(1));
                                            DateTime lastDay = firstDay.AddDays(-1);

                                            string year = lastDay.Year.ToString().Substring(2, 2);
                                            enddatekurszeitliste = add0IfNeeded(lastDay.Day.ToString()) + add0IfNeeded(lastDay.Month.ToString() + year);
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    string enddatumFuerRechnungUndGutschriften = string.Empty;
                                    if (!string.IsNullOrEmpty(enddatekurs))
                                        enddatumFuerRechnungUndGutschriften = enddatekurs;
                                    else
                                        enddatumFuerRechnungUndGutschriften = enddatekurszeitliste;

                                    foreach (DataRow row in dtUST.Rows)
                                    {
                                        int bankkonto = getBankKonto(item);

                                        Buchungsstapel booking = new Buchungsstapel();
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            #region Mahngebühren
            if (nurKontodaten)
            {
                BindingList<Sonderkosten> sonderkostenListe = new BindingList<Sonderkosten>();

                // Dunning fees are gathered only in the account pass. The unit of work above is
                // disposed by this point, so the query uses XpoDefault.Session. It selects
                // processed, dunned rows not yet transferred, highest dunning level first.
                XPQuery<tblCashTermine> queryForOPMahngebueren = new XPQuery<tblCashTermine>(XpoDefault.Session);
                var selectedts = (from c in queryForOPMahngebueren where c.isProcessedCashTermine == true && c.Mahnstufe > 0 && c.inBuchhaltungUebertragen == false select c).OrderByDescending(c => c.Mahnstufe);

                List<int> processedMahungenEmailRechnung = new List<int>();
                foreach (tblCashTermine itemProcessedCash in selectedts)
                {
                    // Each summary group is handled once, by its first row in the sorted sequence,
                    // which carries the group's highest dunning level. Only rows of that group at
                    // that same level are collected; rows at lower levels later reach the else
                    // branch and are only recorded. For example, group 7 with levels 2, 2 and 1
                    // books the fees of both level-2 rows, and the level-1 row is recorded without
                    // fees.
                    if (!processedSonderkosten.ContainsKey(itemProcessedCash.AutoIDCashTermin) && !processedMahungenEmailRechnung.Contains(itemProcessedCash.GroupForSummaryInt))
                    {
                        processedMahungenEmailRechnung.Add(itemProcessedCash.GroupForSummaryInt);// Mahnung
                        this.dtUST.Rows.Clear();

                        // selectedts is an XPQuery, so this inner loop sends the query to the
                        // database again for every group.
                        foreach (tblCashTermine item in selectedts)
                        {
                            if (item.GroupForSummaryInt == itemProcessedCash.GroupForSummaryInt && item.Mahnstufe == itemProcessedCash.Mahnstufe && !processedSonderkosten.ContainsKey(item.AutoIDCashTermin))
                            {
                                // The key is the member's ID, but the value is the group's leading
                                // row. Only the keys are read when flagging at the end.
                                processedSonderkosten.Add(item.AutoIDCashTermin, itemProcessedCash);//Es kann nur ein Sonderkostenitem geben

                                // Course-defined tariffs keep their extra costs in a table read
                                // from a string; other tariffs keep them in the product price
                                // list. Both paths find fee lines by name.
                                if (item.ReferenzTeilnehmerTarif.RefIDToTarif.AsDefinedByCourse)
                                {
                                    DataTable dte = item.getExtraKostenTabelleFromString();
                                    foreach (DataRow dr in dte.Rows)
                                    {
                                        // Fee lines are found by substring and grouped in
                                        // sonderkostenListe by their exact text. That list lives
                                        // outside the group loop, so equal fee names from
                                        // different groups add up in one entry. For example, two
                                        // groups each charging 20,00 under the same dunning fee
                                        // name give one entry of 40.00.
                                        if (dr[0].ToString().Contains("Mahngebühr Mahnstufe"))
                                        {
                                            //Check if there is an allocation
                                            IEnumerable<Sonderkosten> sonderkostenCounter = from c in sonderkostenListe where c.Sonderkostenname == dr[0].ToString() select c;

                                            if (sonderkostenCounter.Count() == 0)
                                            {
                                                Sonderkosten sonderkosten = new Sonderkosten();
                                                sonderkosten.Sonderkostenname = dr[0].ToString();
                                                sonderkosten.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
                                                string brutto = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal bruttokosten = Convert.ToDecimal(brutto, CultureInfo.InvariantCulture);
                                                sonderkosten.Betrag = bruttokosten;
                                                // The VAT class is taken only from the first line of
                                                // a name, parsed with the current culture. Later
                                                // lines of that name add their gross amount but keep
                                                // this class.
                                                sonderkosten.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());

                                                sonderkostenListe.Add(sonderkosten);
                                            }
                                            else
                                            {
                                                Sonderkosten sonderkosten = sonderkostenCounter.FirstOrDefault();
                                                string brutto = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal bruttokosten = Convert.ToDecimal(brutto, CultureInfo.InvariantCulture);
                                                sonderkosten.Betrag = sonderkosten.Betrag + bruttokosten;
                                            }
                                        }
                                        // Returned-debit fees are accumulated the same way but are
                                        // assigned the returned-debit account.
                                        if (dr[0].ToString().Contains("Gebühr Rücklastschrift"))
                                        {
                                            //Check if there is an allocation
                                            IEnumerable<Sonderkosten> sonderkostenCounter = from c in sonderkostenListe where c.Sonderkostenname == dr[0].ToString() select c;

                                            if (sonderkostenCounter.Count() == 0)
                                            {
                                                Sonderkosten sonderkosten = new Sonderkosten();
                                                sonderkosten.Sonderkostenname = dr[0].ToString();
                                                sonderkosten.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
                                                string brutto = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal bruttokosten = Convert.ToDecimal(brutto, CultureInfo.InvariantCulture);
                                                sonderkosten.Betrag = bruttokosten;
                                                sonderkosten.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());

                                                sonderkostenListe.Add(sonderkosten);
                                            }
                                            else
                                            {
                                                Sonderkosten sonderkosten = sonderkostenCounter.FirstOrDefault();
                                                string brutto = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal bruttokosten = Convert.ToDecimal(brutto, CultureInfo.InvariantCulture);
                                                sonderkosten.Betrag = sonderkosten.Betrag + bruttokosten;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Here the fee amounts arrive as decimals, PreisBrutto and
                                    // VAT, so no text parsing or culture handling is involved.
                                    AdditionalPricesPerProducts zusatzkosten = item.GetAdditionalPricesPerProduct();
                                    foreach (PreisDetailsOnTarifsAndProducts dr in zusatzkosten.PricesList)
                                    {
                                        if (dr.Description.Contains("Mahngebühr Mahnstufe"))
                                        {
                                            //Check if there is an allocation
                                            IEnumerable<Sonderkosten> sonderkostenCounter = from c in sonderkostenListe where c.Sonderkostenname == dr.Description select c;

                                            if (sonderkostenCounter.Count() == 0)
                                            {
                                                Sonderkosten sonderkosten = new Sonderkosten();
                                                sonderkosten.Sonderkostenname = dr.Description;
                                                sonderkosten.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
                                                sonderkosten.Betrag = dr.PreisBrutto;
                                                sonderkosten.USTKlasse = dr.VAT;

                                                sonderkostenListe.Add(sonderkosten);
                                            }
                                            else
                                            {
                                                Sonderkosten sonderkosten = sonderkostenCounter.FirstOrDefault();
                                                sonderkosten.Betrag += dr.PreisBrutto;
                                            }
                                        }
                                        if (dr.Description.Contains("Gebühr Rücklastschrift"))
                                        {
                                            //Check if there is an allocation
                                            IEnumerable<Sonderkosten> sonderkostenCounter = from c in sonderkostenListe where c.Sonderkostenname == dr.Description select c;

                                            if (sonderkostenCounter.Count() == 0)
                                            {
                                                Sonderkosten sonderkosten = new Sonderkosten();
                                                sonderkosten.Sonderkostenname = dr.Description;
                                                sonderkosten.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
                                                sonderkosten.Betrag = dr.PreisBrutto;
                                                sonderkosten.USTKlasse = dr.VAT;

                                                sonderkostenListe.Add(sonderkosten);
                                            }
                                            else
                                            {
                                                Sonderkosten sonderkosten = sonderkostenCounter.FirstOrDefault();
                                                sonderkosten.Betrag += dr.PreisBrutto;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        string suchnummer = "MA" + itemProcessedCash.GroupForSummaryInt.ToString();
                        string guidID = String.Empty;
                        if (itemProcessedCash.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                            guidID = itemProcessedCash.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();

                        string mahungstext = string.Empty;
                        string rechnungstext_1 = string.Empty;

                        if (guidID != null && guidID.Length > 8)
                        {
                            tblKursTimelineMainEntry mainCourseEntry = dbLookUp.getMaintimelineByGuid(guidID);

                            if (mainCourseEntry != null)
                            {
                                string kursKurztext = getFormatedString(mainCourseEntry.Kursnummer, true);
                                string teilnehmer = getFormatedString(itemProcessedCash.Besteller.DisplayName, false);

                                mahungstext = kursKurztext + " " + teilnehmer;
                            }
                        }
                        else
                        {

                            string tarifbezeichnung = getFormatedString(itemProcessedCash.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                            string teilnehmer = getFormatedString(itemProcessedCash.Besteller.DisplayName, false);
                            string nummerTarif = "V" + itemProcessedCash.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                            mahungstext = tarifbezeichnung + " " + nummerTarif + " " + teilnehmer;
                        }
                        //Rechnungstexte

                        string payment = string.Empty;
                        string paymentFrom = string.Empty;
                        string paymentText = string.Empty;

                        if (!String.IsNullOrEmpty(payment))
                            paymentText = payment;
                        else
                            paymentText = paymentFrom;

                        if (mahungstext == null)
                            mahungstext = String.Empty;

                        string bankvon = string.Empty;
                        string buchungmonat = itemProcessedCash.dokErstelltAm.Day.ToString();
                        if (buchungmonat.Length == 1)
                            buchungmonat = "0" + buchungmonat;

                        string monat = itemProcessedCash.dokErstelltAm.Month.ToString();
                        if (monat.Length == 1)
                            monat = "0" + monat;

                        bankvon = buchungmonat + monat;

                        #region getDebitorenKonto

                        // The debtor check runs once per group, using the leading row. It can
                        // abort the whole export before any flag is written.
                        getDebitorenKonto(itemProcessedCash);

                        #region fehlendes Abacus Debitorenkonto und keine Regeneriung vom Stammkonto erwünscht
                        if (debKonto == 0 && debLookup == null)
                        {

                            if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                            {
                                MessageBox.Show(String.Format(TLS_Exportabgebrochen, rechnungstext_1));
                                return;
                            }
                            else
                            {
                                debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                            }
                        }

                        #endregion
                        #endregion
                    }
                    else
                    {
                        //Einzeln, wie bisher
                        if (!processedSonderkosten.ContainsKey(itemProcessedCash.AutoIDCashTermin))
                            processedSonderkosten.Add(itemProcessedCash.AutoIDCashTermin, itemProcessedCash);
                    }
                }
            }
            #endregion


            #region Ende der Tour
            // Flagging happens only with mitEntwertung and only when every pass finished without
            // an early return. All three loops share one batch number and one timestamp; a later
            // run with StapelID or a predefined batch selects rows by that number.
            if (mitEntwertung)
            {
                // A separate unit of work loads each row again by its ID, since the objects read
                // earlier belong to a unit of work that is disposed by now.
                UnitOfWork uowKas = globaleWerte.Instance().dbConnect.GetNewUnitOfWork();

                int buchhaltungsstapel = Helpers.getBuchhaltungsstapelNummer(uowKas);
                DateTime buchungszeitpunkt = DateTime.Now;

                // Rows in processedCash get the general transfer flag, not the cash-book flag.
                foreach (var item in processedCash.Keys)
                {
                    // The dictionary key, the cash row ID, is passed to the lookup as text.
                    tblCashTermine cashTerminDatensatz = dbLookUp.getCashTerminByID(item.ToString(), uowKas);

                    cashTerminDatensatz.inBuchhaltungUebertragen = true;
                    cashTerminDatensatz.BuchhaltungsstapelNummer = buchhaltungsstapel;
                    cashTerminDatensatz.BuchhaltungsstapelDatum = buchungszeitpunkt;

                    //Replication
                    if (globaleWerte.Instance().nutzeReplikation)
                    {
                        // With replication on, every changed row also gets an update entry keyed
                        // by its repGuid.
                        streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cashTerminDatensatz.repGuid, null);
                    }

                    cashTerminDatensatz.Save();
                    // Changes are committed one row at a time. An exception partway through leaves
                    // the rows before it already flagged and assigned to the batch.
                    uowKas.CommitChanges();
                }


                foreach (var item in processedCashKassenbuch.Keys)
                {
                    tblCashTermine cashTerminDatensatz = dbLookUp.getCashTerminByID(item.ToString(), uowKas);

                    // Only processed rows in processedCashKassenbuch get the cash-book flag, the
                    // batch number and the timestamp; other rows in the dictionary are left
                    // unchanged.
                    if (cashTerminDatensatz.isProcessedCashTermine)
                    {
                        cashTerminDatensatz.inBuchhaltungUebertragenKasse = true;
                        cashTerminDatensatz.BuchhaltungsstapelNummer = buchhaltungsstapel;
                        cashTerminDatensatz.BuchhaltungsstapelDatum = buchungszeitpunkt;

                        //Replication
                        if (globaleWerte.Instance().nutzeReplikation)
                        {
                            streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cashTerminDatensatz.repGuid, null);
                        }

                        cashTerminDatensatz.Save();
                        uowKas.CommitChanges();
                    }
                }

                foreach (var item in processedSonderkosten.Keys)
                {
                    // Rows from the dunning pass receive the batch number and timestamp like the
                    // others.
                    tblCashTermine cashTerminDatensatz = dbLookUp.getCashTerminByID(item.ToString(), uowKas);

                    cashTerminDatensatz.inBuchhaltungUebertragen = true;
                    cashTerminDatensatz.inBuchhaltungUebertragenKasse = true;     //Damit der Wert nicht bei kommenden Exporten auftaucht
                    cashTerminDatensatz.BuchhaltungsstapelNummer = buchhaltungsstapel;
                    cashTerminDatensatz.BuchhaltungsstapelDatum = buchungszeitpunkt;

                    //Replication
                    if (globaleWerte.Instance().nutzeReplikation)
                    {
                        streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cashTerminDatensatz.repGuid, null);
                    }

                    cashTerminDatensatz.Save();
                    uowKas.CommitChanges();
                }
            }

                #endregion

        }
        #endregion

    }
}

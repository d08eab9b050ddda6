/*
 * Builds an accounting booking batch from cash schedule entries for one month, or rebuilds an
 * earlier batch when StapelID is above 0, and writes each booking line through erstelleDatenzeile
 * or erstelleDatenzeileCashEingang. With nurKontodaten false it groups invoice and credit-note
 * entries, turns their VAT details into net rows in the shared dtUST table and books them. With it
 * true it books incoming payments and then sums dunning and return-debit fees per fee name.
 * Handled entries are tracked in processedCash, processedCashKassenbuch and processedSonderkosten,
 * which are cleared at the start of every run. When mitEntwertung is set and a new batch is built,
 * the tracked entries are then flagged as transferred and stamped with one new batch number and
 * one timestamp.
 */
using DevExpress.XtraEditors;
using K3Daten;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Xpo;
using System.Globalization;
using K3.classes;
using K3;
using TranslationStrings = K3Daten.TranslationStrings;
using K3Daten.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Data;
using System.Security;

namespace AbacusSchnittstelle
{
  public partial class AbacusSchnittstelle : XtraForm
  {


        /// <summary>
        /// mitEntwertung decides whether tracked entries are flagged at the end, and it is also
        /// handed to every payment line. nurKontodaten chooses the part that runs: the invoice loop
        /// runs only when it is false, and the payment and fee parts run only when it is true.
        /// </summary>
        private void createBuchungsstapel(bool mitEntwertung, bool nurKontodaten=false)
        {
            // These bounds select entries by date. In current-month mode the lower bound is fixed
            // to 1 January 2013 and the upper bound is the month's end. In chosen-month mode both
            // bounds come from the matching Monate row. The upper bound is later moved to 23:59 of
            // its day.
            DateTime dateMinThisYear;
            DateTime dateMaxThisYear;

            // The question is asked before the period is checked. Its answer is therefore stored
            // in the form field even when the run stops later for a missing year or month.
            if (XtraMessageBox.Show(this, TLS_Datumverschieben, TranslationStrings.TLS_MessageBoxTitleQ,
MessageBoxButtons.YesNo) == DialogResult.Yes) setInvoiceDateSameAsCentralDate = true; else setInvoiceDateSameAsCentralDate = false;
            // Clearing the shared collections first keeps entries of a previous run from being
            // booked or flagged again. The processed dictionaries act as duplicate guards during
            // the run and as the lists of entries to flag at the end.
            allBookingInformation.KompletteBuchungen.Clear();
            processedCash.Clear();
            processedCashKassenbuch.Clear();
            processedSonderkosten.Clear();
            dateMinThisYear = new DateTime();
            dateMaxThisYear = new DateTime();
            string monatVon = string.Empty;
            string monatBis = string.Empty;

            // The header receives the period start, the period end and a label text. In both modes
            // the label starts with RE.
            Header h = new Header();


            // Current-month mode takes the Monate row at index month minus one, so the table must
            // hold twelve rows in calendar order. January reads row 0.
            if (aktuellerMonat)
            {
                var row = Monate.Rows[DateTime.Today.Date.Month - 1];
                string year = DateTime.Today.Date.Year.ToString();
                d1 = DateTime.Parse(row[3].ToString() + "." + year);
                d2 = DateTime.Parse(row[4].ToString() + "." + year);
                monatVon = row[3].ToString();
                monatBis = row[4].ToString();
                // The period start is the year followed by the row's first column. The period end
                // is today in yyyyMMdd form, so the header ends at the current day. Example: on 5
                // March 2024 Datum_bis becomes 20240305.
                h.Datum_von = year + row[0].ToString();
                string von = DateTime.Today.Year.ToString();
                string mon = DateTime.Today.Month.ToString();
                if (mon.Length == 1) mon = "0" + mon;
                string day = DateTime.Today.Day.ToString();
                if (day.Length == 1) day = "0" + day;
                string until = von + mon + day;
                h.Datum_bis = until;
                // The label takes today's short date, removes the year and every dot, and appends
                // the year again. With a dd.MM.yyyy culture, 05.03.2024 becomes 05.03., then 0503,
                // giving RE 0503 2024.
                string datumNow = DateTime.Today.Date.ToShortDateString();
                datumNow = datumNow.Replace(year, "").Replace(".", "");
                h.Bezeichnung = "RE "+datumNow+" " + year;
                // In this mode any entry dated from 1 January 2013 up to the end of the current
                // month qualifies, not only entries of this month.
                dateMinThisYear = DateTime.Parse("01.01.2013");
                dateMaxThisYear = DateTime.Parse(monatBis+Convert.ToInt16(year).ToString());

            }
            else
            {
                // Chosen-month mode needs both combo selections. If either is missing, it shows a
                // message and returns before anything is read or written, which leaves the cleared
                // collections empty.
                if (cboBuchungsJahre.SelectedItem == null || cboBuchungsJahre.SelectedItem.ToString() == string.Empty)
                { MessageBox.Show(TLS_Jahrauswählen); return; }
                if (cboBuchungsMonat.SelectedItem == null || cboBuchungsMonat.SelectedItem.ToString() == string.Empty)
                { MessageBox.Show(TLS_Monatauswählen); return; }

                // This looks up the Monate row whose third column equals the selected month text.
                // If several rows match, the last one wins, because later matches overwrite d1, d2
                // and the header. If none matches, monatVon stays empty and the parse after the
                // loop throws.
                foreach (DataRow row in Monate.Rows)
                {
                    if (row[2].ToString() == cboBuchungsMonat.SelectedItem.ToString())
                    {
                        d1 = DateTime.Parse(row[3].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());
                        // For a month text containing februar in a non-leap year, the end is
                        // forced to 28 February. Year 2023 gives 28.02.2023, while 2024 uses the
                        // row's own end value.
                        if (!DateTime.IsLeapYear(Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()))&&cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar")) d2 = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                        else d2 = DateTime.Parse(row[4].ToString() + cboBuchungsJahre.SelectedItem.ToString());
                        monatVon = row[3].ToString();
                        monatBis = row[4].ToString();
                        // In this mode the two header dates are the selected year followed by the
                        // row's first and second columns. The label is RE, then the month text,
                        // then the year.
                        h.Datum_von = cboBuchungsJahre.SelectedItem.ToString() + row[0].ToString();
                        h.Datum_bis = cboBuchungsJahre.SelectedItem.ToString() + row[1].ToString();
                        h.Bezeichnung = "RE " + row[2].ToString() + " " + cboBuchungsJahre.SelectedItem.ToString();
                    }
                }
                // The February rule is repeated for the selection bound so that it agrees with d2.
                dateMinThisYear = DateTime.Parse(monatVon + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());
                if (!DateTime.IsLeapYear(Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()))&&cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar"))dateMaxThisYear = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                else dateMaxThisYear = DateTime.Parse(monatBis + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());

            }
            
             // buchungsstapel is a form field, and it is reset to empty at the start of each run.
             buchungsstapel = string.Empty;
            // The business-year start from the settings is split into a year string and
            // zero-padded month and day strings.
            string gjahrVon =PropertiesClass.BeginnDesGeschaeftsjahres.Year.ToString();
            int startgjahr = PropertiesClass.BeginnDesGeschaeftsjahres.Year;
            string gmonVon = PropertiesClass.BeginnDesGeschaeftsjahres.Month.ToString();
            string gtagVon = PropertiesClass.BeginnDesGeschaeftsjahres.Day.ToString();
            string gjahrAktuell = string.Empty;
            if (gmonVon.Length == 1) gmonVon = "0" + gmonVon;
            if (gtagVon.Length == 1) gtagVon = "0" + gtagVon;
            // gjahrAktuell is the business-year start in yyyyMMdd form. It is placed in last year
            // when this year's start date is today or later. Example: a start of 1 July with today
            // 10 March 2024 gives 01.07.2024, which is not before today, so the result is
            // 20230701.
            DateTime betrachtungsZeitraumVon = DateTime.Parse(gtagVon + "." + gmonVon+ "." + DateTime.Today.Year.ToString());
            if (betrachtungsZeitraumVon >= DateTime.Today)
            {
                gjahrAktuell = DateTime.Today.AddYears(-1).Year.ToString()+gmonVon+gtagVon;
            }
            else
            {
                gjahrAktuell = DateTime.Today.Year.ToString() + gmonVon + gtagVon;
            }
            // debitorenDict is a form field that is rebuilt from the database on every run.
            debitorenDict.Clear();
            // This moves the upper bound from midnight to 23:59 of the last day, so entries
            // stamped during that day are included. For example, 31.03.2024 00:00 becomes
            // 31.03.2024 23:59.
            dateMaxThisYear = dateMaxThisYear.AddHours(23).AddMinutes(59);
            // One unit of work serves the debtor load, the cost-table corrections and the
            // time-line query. It is disposed when the block ends, including on any early return
            // inside it.
            using (UnitOfWork UoW = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (XPCollection<K3Daten.tblDebitorenKreditorenManagement> debitoren = new XPCollection<K3Daten.tblDebitorenKreditorenManagement>(UoW))
                {
                    // Debtor records are keyed by the TNID of their linked participant. When two
                    // records share a participant, only the first one read is kept, because later
                    // ones are skipped rather than overwriting it.
                    foreach (var debitor in debitoren)
                    {
                        if (!debitorenDict.ContainsKey(debitor.RefTotblTeilnehmerDeKr.TNID))
                        {
                            debitorenDict.Add(debitor.RefTotblTeilnehmerDeKr.TNID, debitor);
                        }
                    }
                }

                if (nurKontodaten == false)
                {
                    // Reload fetches the collection from the database before it is filtered.
                    XPCollection<K3Daten.tblCashTermine> cashTermine = new XPCollection<K3Daten.tblCashTermine>(UoW);
                    cashTermine.Reload();
                    IEnumerable<K3Daten.tblCashTermine> dataForExport = null;
                    // With StapelID above 0 an existing batch is rebuilt. The selection then
                    // ignores dates, transfer flags and dunning level, and takes exactly the
                    // entries stamped with that batch number.
                    if (StapelID > 0) {
                        dataForExport = from cash in cashTermine
                                        where cash.BuchhaltungsstapelNummer == StapelID
                                        select cash;
                    }
                    else
                    {
                        // Otherwise the settings decide whether the execution date or the document
                        // creation date places an entry in the period. In both cases only entries
                        // not yet transferred and with dunning level 0 are selected.
                        if (PropertiesClass.SchnittstellenDatumsEintrag== PropertiesForAbacus.rechnungsdatumModus.nutzeDatumAusfuehrungstermin)dataForExport = from cash in cashTermine
                                                                                                      where cash.Ausfuehrungstermin >= dateMinThisYear && cash.Ausfuehrungstermin <= dateMaxThisYear && cash.inBuchhaltungUebertragen == false && cash.Mahnstufe == 0
                                                                                                      select cash;
                        else dataForExport = from cash in cashTermine
                                             where cash.dokErstelltAm >= dateMinThisYear && cash.dokErstelltAm <= dateMaxThisYear && cash.inBuchhaltungUebertragen == false && cash.Mahnstufe == 0
                                             select cash;
                    }
                    // The selection is materialised once, so the group searches inside the loop
                    // walk this fixed list instead of running the query again.
                    var dataList = dataForExport.ToList();
                    foreach (K3Daten.tblCashTermine cashtermin in dataList)
                    {
                        // Each entry is reloaded so its flags and amounts reflect the database
                        // before it is examined.
                        cashtermin.Reload();
                        // For entries of these two invoice groups the extra-cost table is
                        // corrected. A VAT value above 100 is divided by 100, and the row's net
                        // total is recomputed from unit cost times units. Example: 770 becomes
                        // 7.70, and a unit cost of 20 with 3 units gives 60.
                        if (cashtermin.GroupForSummaryInt == 17951|cashtermin.GroupForSummaryInt==13242)
                        {
                            DataTable tableKosten = cashtermin.getExtraKostenTabelleFromString();
                            DataTable tableUST = cashtermin.getUmsatzsteuerDetailBetraegeFromString();
                            bool wasChanged = false;
                            foreach (DataRow rowKosten in tableKosten.Rows)
                            {
                                // Values are parsed with the invariant culture after commas become
                                // dots, so both 7,7 and 7.7 read as 7.7.
                                string s = rowKosten["Umsatzsteuer"].ToString().Replace(",", ".");
                                decimal tmp = System.Convert.ToDecimal(s, CultureInfo.InvariantCulture);
                                decimal UStKlasse;
                                UStKlasse = 0;
                                if (tmp > 100)
                                {
                                    UStKlasse = tmp / 100;
                                    string s2 = rowKosten["KostenJeEinheit"].ToString().Replace(",", ".");
                                    decimal kost = System.Convert.ToDecimal(s2, CultureInfo.InvariantCulture);
                                    string s3 = rowKosten["AnzahlEinheiten"].ToString().Replace(",", ".");
                                    decimal anzahl = System.Convert.ToDecimal(s3, CultureInfo.InvariantCulture);
                                    // The write uses UmsatzSteuer while the read uses
                                    // Umsatzsteuer. DataTable column lookup falls back to a
                                    // case-insensitive match, so both address the same column when
                                    // only one spelling exists.
                                    rowKosten["UmsatzSteuer"] = UStKlasse;
                                    rowKosten["NettoGesamtPreis"] = kost * anzahl;
                                    wasChanged = true;
                                }
                            }
                            // The table is serialised back, saved and committed only when at least
                            // one row changed, so untouched entries cause no write.
                            if (wasChanged)
                            {
                                cashtermin.ExtraKostenTabelle = Helpers.getStringFromTabelle(tableKosten);
                                cashtermin.Save();
                                UoW.CommitChanges();
                                
                            }
                        }
                        // An entry passes when it is not yet transferred, processedSpecialESR is
                        // set, and either docID is above 1 or docID is 0 and the entry is
                        // cancelled. When a batch is rebuilt (StapelID above 0), any entry
                        // belonging to it passes regardless.
                        if (!(cashtermin.inBuchhaltungUebertragen || !cashtermin.processedSpecialESR || (cashtermin.docID <= 1&& (!cashtermin.entwertet||cashtermin.docID!=0))) || (StapelID > 0 && cashtermin.BuchhaltungsstapelNummer == StapelID))
                        {
                            // dtUST is one shared table reused for every entry. Clearing it keeps
                            // the previous entry's rows out. When an entry was already taken in
                            // with an earlier member of its group, the gathering blocks below skip
                            // it and the table can stay empty for it.
                            dtUST.Rows.Clear();
                            string buchungstext = string.Empty;
                            bool isNettoBookable = true;
                            // An invoice group whose total is at most 1.50 is booked with
                            // placeholder amounts. Each not-cancelled, unprocessed entry of the
                            // group in dataList adds one 0.01 net row per VAT detail row, or a
                            // single row at 0 VAT when it has none. Example: two entries, one with
                            // two VAT rows and one with none, yield three rows of 0.01.
                            if (procHelper.getTotalAmountOfInvoice(cashtermin.GroupForSummaryInt) <= 1.50m)
                            {
                                foreach (K3Daten.tblCashTermine cTNettoBookable in dataList)
                                {
                                    if (cTNettoBookable.GroupForSummaryInt == cashtermin.GroupForSummaryInt && !processedCash.ContainsKey(cTNettoBookable.AutoIDCashTermin)&&!cTNettoBookable.entwertet)
                                    {
                                        processedCash.Add(cTNettoBookable.AutoIDCashTermin, cTNettoBookable);
                                        System.Data.DataTable dtNetto = Helpers.getdtUmsatzsteuerFromString(cTNettoBookable.UmsatzsteuerDetailBetraege);
                                        if (dtNetto.Rows.Count == 0)
                                        {
                                            string nettostring = "0.01";
                                            decimal nettobetrag = System.Convert.ToDecimal(nettostring, CultureInfo.InvariantCulture);
                                            dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, nettobetrag, 0m, true, cTNettoBookable);
                                        }
                                        else
                                        {
                                            foreach (DataRow row in dtNetto.Rows)
                                            {
                                                string nettostring = "0.01";
                                                decimal nettobetrag = System.Convert.ToDecimal(nettostring, CultureInfo.InvariantCulture);
                                                string s2 = row["UST"].ToString().Replace(",", ".");
                                                decimal ust = System.Convert.ToDecimal(s2, CultureInfo.InvariantCulture);
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, nettobetrag, ust, true, cTNettoBookable);
                                            }
                                        }
                                    }
                                }
                                // Clearing isNettoBookable sends the entry to the paired bookings
                                // further down, which write the same rows once normal and once
                                // gedreht.
                                isNettoBookable = false;
                            }
                            // The next four blocks each require the current entry not yet to be in
                            // processedCash. Each block that runs adds the entry, so at most one
                            // block gathers rows for a given entry.
                            if (isNettoBookable)
                            {
                                // Invoice group, not cancelled: this gathers the group's
                                // not-cancelled members from the period selection. Each row books
                                // the net value recalculated from the gross amount and VAT rate by
                                // BruttoNetto.getCalculatedNettoValue.
                                if (!processedCash.ContainsKey(cashtermin.AutoIDCashTermin) && cashtermin.GroupForSummaryInt > 0 && !cashtermin.entwertet)
                                {
                                    foreach (K3Daten.tblCashTermine cTSummary in dataList)
                                    {
                                        if (cTSummary.GroupForSummaryInt == cashtermin.GroupForSummaryInt && !cTSummary.entwertet && !processedCash.ContainsKey(cTSummary.AutoIDCashTermin))
                                        {
                                            processedCash.Add(cTSummary.AutoIDCashTermin, cTSummary);
                                            System.Data.DataTable dt = Helpers.getdtUmsatzsteuerFromString(cTSummary.UmsatzsteuerDetailBetraege);
                                            foreach (DataRow row in dt.Rows)
                                            {
                                                string s = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                string s2 = row["UST"].ToString().Replace(",", ".");
                                                decimal ust = System.Convert.ToDecimal(s2, CultureInfo.InvariantCulture);
                                                string netto = row["NettoBetrag"].ToString().Replace(",", ".");
                                                decimal nettobetrag = System.Convert.ToDecimal(netto, CultureInfo.InvariantCulture);
                                                decimal bruttobetrag = System.Convert.ToDecimal(s, CultureInfo.InvariantCulture);
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, BruttoNetto.getCalculatedNettoValue(bruttobetrag, ust, K3.classes.publicProperties.Instance().PropertiesClass), ust, true, cTSummary);
                                            }


                                        }
                                    }
                                    buchungstext = "RE" + cashtermin.GroupForSummaryInt.ToString();
                                }

                                // Credit-note group, not cancelled, and the tariff does not have
                                // isPersonalabrechnung set. Unlike the invoice case, members are
                                // sought in the whole cashTermine collection, so entries outside
                                // the period are pulled in and cancelled members are not excluded.
                                // The rows are added with null in place of an entry.
                                if (!processedCash.ContainsKey(cashtermin.AutoIDCashTermin) && cashtermin.GroupForGutschrift > 0 && !cashtermin.entwertet && !cashtermin.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung)
                                {
                                    foreach (K3Daten.tblCashTermine cTGroup in cashTermine)
                                    {
                                        if (cTGroup.GroupForGutschrift == cashtermin.GroupForGutschrift && !processedCash.ContainsKey(cTGroup.AutoIDCashTermin))
                                        {
                                            processedCash.Add(cTGroup.AutoIDCashTermin, cTGroup);
                                            System.Data.DataTable dt = Helpers.getdtUmsatzsteuerFromString(cTGroup.UmsatzsteuerDetailBetraege);
                                            foreach (DataRow row in dt.Rows)
                                            {
                                                string s = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                decimal bruttobetrag = System.Convert.ToDecimal(s, CultureInfo.InvariantCulture);
                                                string s2 = row["UST"].ToString().Replace(",", ".");
                                                decimal ust = System.Convert.ToDecimal(s2, CultureInfo.InvariantCulture);
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, BruttoNetto.getCalculatedNettoValue(bruttobetrag, ust, K3.classes.publicProperties.Instance().PropertiesClass), ust, true, null);
                                            }
                                        }
                                    }
                                    buchungstext = "GU" + cashtermin.GroupForGutschrift.ToString();
                                }

                                // Cancelled invoice group: this gathers only the cancelled members
                                // of the group, again from the whole collection. The text is
                                // labelled RE with the group number, as for a live invoice.
                                if (!processedCash.ContainsKey(cashtermin.AutoIDCashTermin) && cashtermin.GroupForSummaryInt > 0 && cashtermin.entwertet)
                                {
                                    foreach (K3Daten.tblCashTermine cTGroup in cashTermine)
                                    {
                                        if (cTGroup.GroupForSummaryInt == cashtermin.GroupForSummaryInt && cTGroup.entwertet && !processedCash.ContainsKey(cTGroup.AutoIDCashTermin))
                                        {
                                            processedCash.Add(cTGroup.AutoIDCashTermin, cTGroup);
                                            System.Data.DataTable dt = Helpers.getdtUmsatzsteuerFromString(cTGroup.UmsatzsteuerDetailBetraege);
                                            foreach (DataRow row in dt.Rows)
                                            {
                                                string s = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                decimal bruttobetrag = System.Convert.ToDecimal(s, CultureInfo.InvariantCulture);
                                                string s2 = row["UST"].ToString().Replace(",", ".");
                                                decimal ust = System.Convert.ToDecimal(s2, CultureInfo.InvariantCulture);
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, BruttoNetto.getCalculatedNettoValue(bruttobetrag, ust, K3.classes.publicProperties.Instance().PropertiesClass), ust, true, null);
                                            }
                                        }
                                    }
                                    buchungstext = "RE" + cashtermin.GroupForSummaryInt.ToString();

                                }

                                // Cancelled credit-note group: this gathers every unprocessed
                                // member with the same credit-note group from the whole
                                // collection, cancelled or not.
                                if (!processedCash.ContainsKey(cashtermin.AutoIDCashTermin) && cashtermin.GroupForGutschrift > 0 && cashtermin.entwertet)
                                {
                                    foreach (K3Daten.tblCashTermine cTGroup in cashTermine)
                                    {
                                        if (cTGroup.GroupForGutschrift == cashtermin.GroupForGutschrift && !processedCash.ContainsKey(cTGroup.AutoIDCashTermin))
                                        {
                                            processedCash.Add(cTGroup.AutoIDCashTermin, cTGroup);
                                            System.Data.DataTable dt = Helpers.getdtUmsatzsteuerFromString(cTGroup.UmsatzsteuerDetailBetraege);
                                            foreach (DataRow row in dt.Rows)
                                            {
                                                string s = row["BruttoBetrag"].ToString().Replace(",", ".");
                                                decimal bruttobetrag = System.Convert.ToDecimal(s, CultureInfo.InvariantCulture);
                                                string s2 = row["UST"].ToString().Replace(",", ".");
                                                decimal ust = System.Convert.ToDecimal(s2, CultureInfo.InvariantCulture);
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, BruttoNetto.getCalculatedNettoValue(bruttobetrag, ust, K3.classes.publicProperties.Instance().PropertiesClass), ust, true, null);
                                            }
                                        }
                                    }
                                    buchungstext = "GU" + cashtermin.GroupForGutschrift.ToString();
                                }
                            }
                            // The course GUID string is used only when it is longer than 8
                            // characters, so an entry without a course falls through to the tariff
                            // text. For a course whose main time-line entry is not found, txt
                            // stays empty.
                            string tmpKursGuidID = string.Empty;
                            // GuidIDFromCourse is checked for null before its GuidKursID is read.
                            // When it is null, tmpKursGuidID stays empty.
                            if (cashtermin.ReferenzTeilnehmerTarif.GuidIDFromCourse != null) tmpKursGuidID = cashtermin.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                            string txt = string.Empty;
                            string debitorenNummer = string.Empty;
                            if (tmpKursGuidID != null && tmpKursGuidID.Length > 8)
                            {
                                tblKursTimelineMainEntry mainEntry = dbLookUp.getMaintimelineByGuid(tmpKursGuidID);
                                if (mainEntry != null)
                                {
                                        // For participants with IsMystified set, the stored
                                        // surname and first name are AES-decrypted with
                                        // tblTeilnehmer.cryptPWD and joined as surname, comma,
                                        // first name. If decryption throws, the display name is
                                        // used instead, so a failed decryption does not stop the
                                        // export.
                                        if (cashtermin.Besteller.IsMystified)
                                        {
                                            txt = getFormatedString(mainEntry.Kursnummer, true);
                                            var nachname = string.Empty;
                                            try
                                            {
                                                var tmpn = Crypto.DecryptStringAES(cashtermin.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                var tmpv = Crypto.DecryptStringAES(cashtermin.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                nachname = tmpn + ", " + tmpv;
                                            }
                                            catch
                                            {
                                                nachname = getFormatedString(cashtermin.Besteller.DisplayName, false);
                                            }
                                            txt = txt + " " + getFormatedString(nachname, false);

                                        }
                                        else
                                        {
                                            txt = getFormatedString(mainEntry.Kursnummer, true);
                                            txt = txt + " " + getFormatedString(cashtermin.Besteller.DisplayName, false);
                                        }

                                }
                            }
                            else
                            {
                                // Without a course, the text is the formatted tariff description,
                                // then V with the contract ID, then the name. Example: description
                                // Kurs and contract 1234 give Kurs V1234 followed by the name.
                                string ktx = getFormatedString(cashtermin.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                string tmpnachname = string.Empty;
                                if (cashtermin.Besteller.IsMystified)
                                {
                                    try
                                    {
                                        var tmpn = Crypto.DecryptStringAES(cashtermin.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                        var tmpv = Crypto.DecryptStringAES(cashtermin.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                        tmpnachname = tmpn + ", " + tmpv;
                                    }
                                    catch
                                    {
                                        tmpnachname = getFormatedString(cashtermin.Besteller.DisplayName, false);
                                    }
                                }
                                else tmpnachname = getFormatedString(cashtermin.Besteller.DisplayName, false);
                                string vert = "V" + cashtermin.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                txt = ktx + " " + vert + " " + tmpnachname; ;
                            }
                            if (txt == null) txt = string.Empty;
                            // The check below reads debKonto and debLookup after getDebitorenKonto
                            // has run for this entry, so the call must come first.
                            getDebitorenKonto(cashtermin);
                            // If no debtor account is found, the settings either abort the whole
                            // export or fall back to the configured standard account. Aborting
                            // returns before the flagging step at the end, so no entry of this run
                            // is flagged. Cost-table corrections already committed stay saved.
                            if (debKonto == 0 && debLookup == null)
                            {
                                if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                {
                                    MessageBox.Show(string.Format(TLS_Exportabgebrochen, debitorenNummer));
                                    return;
                                }
                                else
                                {
                                    debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                }
                            }
                            // An invoice books one normal line with prefix AR, and a credit note
                            // books one gedreht line with prefix GU. Cancelled entries use the
                            // Storno- variant. The reference is the invoice group for invoices and
                            // the credit-note group for credit notes.
                            if (isNettoBookable)
                            {
                                if (!cashtermin.IsGutschrift)
                                {
                                    if(!cashtermin.entwertet)erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.normal, "AR", cashtermin.GroupForSummaryInt.ToString());
                                    else erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.normal, "Storno-AR", cashtermin.GroupForSummaryInt.ToString());
                                }
                                else
                                {
                                    if (!cashtermin.entwertet)erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.gedreht, "GU", cashtermin.GroupForGutschrift.ToString());
                                    else erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.gedreht, "Storno-GU", cashtermin.GroupForGutschrift.ToString());
                                }
                            }
                            else
                            {
                                // Small amounts write the same rows twice in opposite directions.
                                // Invoices write normal first and then gedreht, and credit notes
                                // the other way round. Each line uses ARE or GUE, or its Storno-
                                // variant.
                                if (!cashtermin.IsGutschrift)
                                {
                                    if(!cashtermin.entwertet)
                                    {
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.normal, "ARE", cashtermin.GroupForSummaryInt.ToString());
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.gedreht, "ARE", cashtermin.GroupForSummaryInt.ToString());
                                    }
                                     else
                                    {
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.normal, "Storno-ARE", cashtermin.GroupForSummaryInt.ToString());
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.gedreht, "Storno-ARE", cashtermin.GroupForSummaryInt.ToString());
                                    }
                                }
                                else
                                {
                                    if (!cashtermin.entwertet)
                                    {
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.gedreht, "GUE", cashtermin.GroupForGutschrift.ToString());
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.normal, "GUE", cashtermin.GroupForGutschrift.ToString());
                                    }
                                    else
                                    {
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.gedreht, "Storno-GUE", cashtermin.GroupForGutschrift.ToString());
                                        erstelleDatenzeile(dtUST, cashtermin, txt, datensatzVerarbeitung.normal, "Storno-GUE", cashtermin.GroupForGutschrift.ToString());
                                    }
                                }
                            }
                        }
                    }
                }
                // Payment mode reads the in-memory wrapper list from CashLoaders, not the unit of
                // work. The query is deferred, so each enumeration of dataList evaluates it again
                // against that list.
                if (nurKontodaten)
                {
                    IEnumerable<K3Daten.Data.cashTermineWrapper> dataList = null;
                    if (StapelID > 0)
                    {
                        dataList = from cash in CashLoaders.Instance().cashWrapperListBuchhaltung
                                   where cash.BuchhaltungsstapelNummer == StapelID
                                   select cash;
                    }
                    else
                    {
                        // A new batch takes entries with dunning level 0, not yet transferred to
                        // the cash book, that were either paid within the period or have
                        // payment-amount items. The parentheses make the payment-items case count
                        // whatever the payment date.
                        dataList = from cash in CashLoaders.Instance().cashWrapperListBuchhaltung
                                   where (cash.bezahltAm >= dateMinThisYear && cash.bezahltAm <= dateMaxThisYear || cash.hasPaymentAmountItems)&& cash.Mahnstufe == 0 && cash.inBuchhaltungUebertragenKasse == false
                                   select cash;
                    }
                    foreach (var TridataWrap in dataList)
                    {
                        var cT = TridataWrap.Datensatz;
                        dtUST.Rows.Clear();
                        // Entries whose document date is DateTime.MinValue are skipped entirely.
                        if (cT.dokErstelltAm != DateTime.MinValue)
                        {

                            // Because | binds tighter than &&, the test reads as four conditions.
                            // The entry is not yet in the cash book; it is processed or has
                            // payment-status items; it is not cancelled; and its tariff does not
                            // have isPersonalabrechnung set.
                            if (cT.inBuchhaltungUebertragenKasse == false && cT.isProcessedCashTermine | cT.getPaymentAmountStatusList(cT.paymentAmountStatus).Data.Count > 0 && cT.entwertet == false && cT.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung == false)
                            {
                                CPaymentAmountStatusList tmpList = cT.getPaymentAmountStatusList(cT.paymentAmountStatus);
                                // An entry with payment-status items that is not yet in
                                // processedCashKassenbuch books one BA line under its invoice
                                // group.
                                if (tmpList.Data.Count>0 && !processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin))
                                {
                                    string buchungstext = getBuchungsBelegKreis(cT) + cT.GroupForSummaryInt.ToString();
                                    string tmpKursGuidID = string.Empty;
                                    if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null) tmpKursGuidID = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                    string txt = string.Empty;
                                    string debitorenNummer = string.Empty;
                                    if (tmpKursGuidID != null && tmpKursGuidID.Length > 8)
                                    {
                                        tblKursTimelineMainEntry mainEntry = dbLookUp.getMaintimelineByGuid(tmpKursGuidID);
                                        if (mainEntry != null)
                                        {
                                            // In payment mode the course text starts as the
                                            // formatted course number. The display name is
                                            // appended, or for IsMystified participants the
                                            // decrypted name.
                                            string ktx = getFormatedString(mainEntry.Kursnummer, true);
                                            txt = ktx;
                                            if (cT.Besteller.IsMystified)
                                            {
                                                txt = getFormatedString(mainEntry.Kursnummer, true);
                                                var nachname = string.Empty;
                                                try
                                                {
                                                    var tmpn = Crypto.DecryptStringAES(cT.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                    var tmpv = Crypto.DecryptStringAES(cT.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                    nachname = tmpn + ", " + tmpv;
                                                }
                                                catch
                                                {
                                                    nachname = getFormatedString(cT.Besteller.DisplayName, false);
                                                }
                                                txt = txt + " " + getFormatedString(nachname, false);

                                            }
                                            else
                                            {
                                                var nachname = getFormatedString(cT.Besteller.DisplayName, false);

                                                txt = ktx + " " + nachname;
                                            }
                                        }

                                    }
                                    else
                                    {
                                        string ktx = getFormatedString(cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                        string tmpnachname = string.Empty;
                                        if (cT.Besteller.IsMystified)
                                        {
                                            try
                                            {
                                                var tmpn = Crypto.DecryptStringAES(cT.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                var tmpv = Crypto.DecryptStringAES(cT.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                tmpnachname = tmpn + ", " + tmpv;
                                            }
                                            catch
                                            {
                                                tmpnachname = getFormatedString(cT.Besteller.DisplayName, false);
                                            }
                                        }
                                        else tmpnachname = getFormatedString(cT.Besteller.DisplayName, false);
                                        string vert = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                        txt = ktx + " " + vert + " " + tmpnachname; ;
                                    }
                                    if (txt == null) txt = string.Empty;

                                    getDebitorenKonto(cT);
                                    if (debKonto == 0 && debLookup == null)
                                    {
                                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                        {
                                            MessageBox.Show(string.Format(TLS_Exportabgebrochen, debitorenNummer));
                                            return;
                                        }
                                        else
                                        {
                                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                        }
                                    }

                                    // Payment lines are written without a VAT table, and
                                    // mitEntwertung is handed on to the line writer.
                                    erstelleDatenzeileCashEingang(null, cT, txt, datensatzVerarbeitung.normal, "BA", cT.GroupForSummaryInt.ToString(), mitEntwertung);
                                }
                                else
                                {
                                    // Without payment-status items, an entry is booked only if it
                                    // was paid within the period. It is booked first as BA under
                                    // its invoice group.
                                    if (!processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin) && cT.GroupForSummaryInt > 0 && cT.bezahltAm <= dateMaxThisYear && cT.bezahltAm >= dateMinThisYear)
                                    {
                                        string buchungstext = getBuchungsBelegKreis(cT) + cT.GroupForSummaryInt.ToString();


                                        string tmpKursGuidID = string.Empty;
                                        if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null) tmpKursGuidID = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                        string txt = string.Empty;
                                        string debitorenNummer = string.Empty;
                                        // The text follows the same rules as the branch above.
                                        // With a course it is the course number and name; without
                                        // one it is the tariff description, V with the contract
                                        // ID, and the name.
                                        if (tmpKursGuidID != null && tmpKursGuidID.Length > 8)
                                        {
                                            tblKursTimelineMainEntry mainEntry = dbLookUp.getMaintimelineByGuid(tmpKursGuidID);
                                            if (mainEntry != null)
                                            {
                                                string ktx = getFormatedString(mainEntry.Kursnummer, true);
                                                txt = ktx;
                                                if (cT.Besteller.IsMystified)
                                                {
                                                    txt = getFormatedString(mainEntry.Kursnummer, true);
                                                    var nachname = string.Empty;
                                                    try
                                                    {
                                                        var tmpn = Crypto.DecryptStringAES(cT.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                        var tmpv = Crypto.DecryptStringAES(cT.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                        nachname = tmpn + ", " + tmpv;
                                                    }
                                                    catch
                                                    {
                                                        nachname = getFormatedString(cT.Besteller.DisplayName, false);
                                                    }
                                                    txt = txt + " " + getFormatedString(nachname, false);

                                                }
                                                else
                                                {
                                                    var nachname = getFormatedString(cT.Besteller.DisplayName, false);
                                                    
                                                    txt = ktx+ " "+nachname;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            string ktx = getFormatedString(cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                            string tmpnachname = string.Empty;
                                            if (cT.Besteller.IsMystified)
                                            {
                                                try
                                                {
                                                    var tmpn = Crypto.DecryptStringAES(cT.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                    var tmpv = Crypto.DecryptStringAES(cT.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                    tmpnachname = tmpn + ", " + tmpv;
                                                }
                                                catch
                                                {
                                                    tmpnachname = getFormatedString(cT.Besteller.DisplayName, false);
                                                }
                                            }
                                            else tmpnachname = getFormatedString(cT.Besteller.DisplayName, false);
                                            string vert = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                            txt = ktx + " " + vert + " " + tmpnachname; ;
                                        }
                                        if (txt == null) txt = string.Empty;

                                        getDebitorenKonto(cT);
                                        if (debKonto == 0 && debLookup == null)
                                        {
                                            if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                            {
                                                MessageBox.Show(string.Format(TLS_Exportabgebrochen, debitorenNummer));
                                                return;
                                            }
                                            else
                                            {
                                                debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                            }
                                        }

                                        // Recording the entry after its line is written lets the
                                        // flagging step set its cash-book flag. It also stops the
                                        // credit-note case below from booking it a second time.
                                        erstelleDatenzeileCashEingang(null, cT, txt, datensatzVerarbeitung.normal, "BA", cT.GroupForSummaryInt.ToString(), mitEntwertung);
                                        processedCashKassenbuch.Add(cT.AutoIDCashTermin, cT);
                                    }

                                    // This runs only when the invoice-group case did not, for
                                    // example for an entry whose GroupForSummaryInt is 0 but whose
                                    // GroupForGutschrift is set. Such an entry is booked as BAA
                                    // under the credit-note group.
                                    if (!processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin) && cT.GroupForGutschrift > 0 && cT.bezahltAm <= dateMaxThisYear && cT.bezahltAm >= dateMinThisYear)
                                    {
                                        string buchungstext = getBuchungsBelegKreis(cT) + cT.GroupForGutschrift.ToString();

                                        // The text is built the same way as for the BA line. Only
                                        // the prefix BAA and the credit-note group as reference
                                        // differ.
                                        string tmpKursGuidID = string.Empty;
                                        if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null) tmpKursGuidID = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                        string txt = string.Empty;
                                        string debitorenNummer = string.Empty;
                                        if (tmpKursGuidID != null && tmpKursGuidID.Length > 8)
                                        {
                                            tblKursTimelineMainEntry mainEntry = dbLookUp.getMaintimelineByGuid(tmpKursGuidID);
                                            if (mainEntry != null)
                                            {
                                                string ktx = getFormatedString(mainEntry.Kursnummer, true);
                                                txt = ktx;
                                                if (cT.Besteller.IsMystified)
                                                {
                                                    txt = getFormatedString(mainEntry.Kursnummer, true);
                                                    var nachname = string.Empty;
                                                    try
                                                    {
                                                        var tmpn = Crypto.DecryptStringAES(cT.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                        var tmpv = Crypto.DecryptStringAES(cT.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                        nachname = tmpn + ", " + tmpv;
                                                    }
                                                    catch
                                                    {
                                                        nachname = getFormatedString(cT.Besteller.DisplayName, false);
                                                    }
                                                    txt = txt + " " + getFormatedString(nachname, false);

                                                }
                                                else
                                                {
                                                    var nachname = getFormatedString(cT.Besteller.DisplayName, false);

                                                    txt = ktx + " " + nachname;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            string ktx = getFormatedString(cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                            string tmpnachname = string.Empty;
                                            if (cT.Besteller.IsMystified)
                                            {
                                                try
                                                {
                                                    var tmpn = Crypto.DecryptStringAES(cT.Besteller.Nachname, tblTeilnehmer.cryptPWD);
                                                    var tmpv = Crypto.DecryptStringAES(cT.Besteller.Vorname, tblTeilnehmer.cryptPWD);
                                                    tmpnachname = tmpn + ", " + tmpv;
                                                }
                                                catch
                                                {
                                                    tmpnachname = getFormatedString(cT.Besteller.DisplayName, false);
                                                }
                                            }
                                            else tmpnachname = getFormatedString(cT.Besteller.DisplayName, false);
                                            string vert = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                            txt = ktx + " " + vert + " " + tmpnachname; ;
                                        }
                                        if (txt == null) txt = string.Empty;

                                        getDebitorenKonto(cT);
                                        if (debKonto == 0 && debLookup == null)
                                        {
                                            if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                            {
                                                MessageBox.Show(string.Format(TLS_Exportabgebrochen, debitorenNummer));
                                                return;
                                            }
                                            else
                                            {
                                                debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                            }
                                        }

                                        erstelleDatenzeileCashEingang(null, cT, txt, datensatzVerarbeitung.normal, "BAA", cT.GroupForGutschrift.ToString(), mitEntwertung);
                                        processedCashKassenbuch.Add(cT.AutoIDCashTermin, cT);
                                    }
                                }

                            }
                            // This handles credit notes not yet in the cash book, processed and
                            // not cancelled. They gather every unprocessed member of their
                            // credit-note group from dataList into dtUST and
                            // processedCashKassenbuch, labelled Gut-KA with the group number.
                            if (cT.inBuchhaltungUebertragenKasse == false && cT.isProcessedCashTermine && cT.IsGutschrift==true &&cT.entwertet==false)
                            {
                                if (!processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin) && cT.GroupForGutschrift > 0)
                                {
                                    // Enumerating dataList here evaluates the deferred query again
                                    // over the loader's list.
                                    foreach (K3Daten.Data.cashTermineWrapper cTGroup in dataList)
                                    {
                                        var ct = cTGroup.Datensatz;
                                        if (ct.GroupForGutschrift == cT.GroupForGutschrift && !processedCashKassenbuch.ContainsKey(ct.AutoIDCashTermin))
                                        {
                                            processedCashKassenbuch.Add(ct.AutoIDCashTermin, ct);
                                            System.Data.DataTable dt = Helpers.getdtUmsatzsteuerFromString(ct.UmsatzsteuerDetailBetraege);
                                            foreach (DataRow row in dt.Rows)
                                            {
                                                // These values are parsed by Convert.ToDecimal in
                                                // the current culture, without the comma-to-dot step
                                                // used in the invoice part.
                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, Convert.ToDecimal(row["NettoBetrag"].ToString()), Convert.ToDecimal(row["UST"].ToString()), true);

                                            }
                                        }
                                    }
                                    string buchungstext = "Gut-KA" + cT.GroupForGutschrift.ToString();

                                    string tmpKursGuidID = string.Empty;
                                    if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null) tmpKursGuidID = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                    string txt = string.Empty;
                                    string debitorenNummer = string.Empty;
                                    if (tmpKursGuidID != null && tmpKursGuidID.Length > 8)
                                    {
                                        tblKursTimelineMainEntry mainEntry = dbLookUp.getMaintimelineByGuid(tmpKursGuidID);
                                        // With a course, the credit-note text is the course number
                                        // alone, not passed through getFormatedString and without
                                        // a name.
                                        if (mainEntry != null) txt = mainEntry.Kursnummer;
                                    }
                                    else
                                    {
                                        // Without a course, the text is the raw tariff description
                                        // directly followed by Vertrag and the contract ID.
                                        txt = cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description + "Vertrag " + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                    }
                                    string buchungsdatum = string.Empty;
                                    if (txt == null) txt = string.Empty;
                                    string monat;
                                    string tag;
                                    // buchungsdatum is the payment date as zero-padded day then
                                    // month, so 5 March gives 0503.
                                    tag = cT.bezahltAm.Day.ToString();
                                    if (tag.Length == 1) tag = "0" + tag;
                                    monat = cT.bezahltAm.Month.ToString();
                                    if (monat.Length == 1) monat = "0" + monat;

                                    buchungsdatum = tag + monat;
                                    getDebitorenKonto(cT);
                                    if (debKonto == 0 && debLookup == null)
                                    {
                                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                        {
                                            MessageBox.Show(string.Format(TLS_Exportabgebrochen, debitorenNummer));
                                            return;
                                        }
                                        else
                                        {
                                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                        }
                                    }
                                    string leistungszeitraumVon = string.Empty;
                                    string leistungszeitraumBis = string.Empty;
                                    // With time-line rows for the course, the latest EndTime is
                                    // moved one month on, passed through FirstDateOfTheMonth and
                                    // stepped back one day, and the result goes into
                                    // leistungszeitraumVon. Without time-line rows, the tariff's
                                    // ToDate is treated the same way and stored in
                                    // leistungszeitraumBis. Substring(2, 2) of a year such as 2024
                                    // gives 24. Any exception leaves both strings empty.
                                    try
                                    {
                                        XPQuery<tblKursTimeline> KursTimelineQuery = new XPQuery<tblKursTimeline>(UoW);
                                        IQueryable<tblKursTimeline> kursTimeline =
                                            from c2 in KursTimelineQuery
                                            where c2.GuidKursID == cT.ReferenzTeilnehmerTarif.GuidIDFromCourse
                                            select c2;
                                        // Count and Max each run as a separate query through the
                                        // unit of work.
                                        if (kursTimeline.Count() > 0)
                                        {
                                            var dateHighestInTimeline = kursTimeline.Max(x => x.EndTime);
                                            var datekursEnd = Convert.ToDateTime(dateHighestInTimeline);
                                            datekursEnd = FirstDateOfTheMonth(datekursEnd.AddMonths(1));
                                            var firstDay = datekursEnd.AddDays(-1);
                                            string year2 = firstDay.Year.ToString().Substring(2, 2);
                                            leistungszeitraumVon = add0IfNeeded(firstDay.Day.ToString()) + add0IfNeeded(firstDay.Month.ToString() + year2);
                                        }
                                        else
                                        {
                                            var dateHighestInTariff = cT.ReferenzTeilnehmerTarif.ToDate;
                                            dateHighestInTariff = FirstDateOfTheMonth(dateHighestInTariff.AddMonths(1));
                                            var dateVeryLastTariff = dateHighestInTariff.AddDays(-1);
                                            string year2 = dateVeryLastTariff.Year.ToString().Substring(2, 2);
                                            leistungszeitraumBis = add0IfNeeded(dateVeryLastTariff.Day.ToString()) + add0IfNeeded(dateVeryLastTariff.Month.ToString() + year2);

                                        }
                                    }
                                    catch
                                    {

                                    }
                                    // tmpBisZeitraum takes the time-line result when it is
                                    // present, otherwise the tariff result. The block above sets
                                    // at most one of the two.
                                    var tmpBisZeitraum = string.Empty;
                                    if (!string.IsNullOrEmpty(leistungszeitraumVon)) tmpBisZeitraum = leistungszeitraumVon;
                                    else tmpBisZeitraum = leistungszeitraumBis;
                                    // This runs once per VAT row collected for the credit-note
                                    // group and looks up the bank account for the entry on each
                                    // pass.
                                    foreach (DataRow row in dtUST.Rows)
                                    {
                                        int bankkonto = getBankKonto(cT);


                                        Buchungsstapel FibuBuchung = new Buchungsstapel();



                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Fee collection runs only in payment mode. It queries through XpoDefault.Session
            // after the unit of work above has been disposed.
            if (nurKontodaten)
            {
                // sonderkosten is local to this block and holds one summed line per fee name.
                BindingList<Sonderkosten> sonderkosten = new BindingList<Sonderkosten>();
                XPQuery<K3Daten.tblCashTermine> sonderkostenQuery = new XPQuery<K3Daten.tblCashTermine>(XpoDefault.Session);
                // This selects processed entries with a dunning level above 0 that are not yet
                // transferred, highest dunning level first. The date period is not applied here.
                IEnumerable<K3Daten.tblCashTermine> sonderkostenList =
                       from c in sonderkostenQuery
                       where c.isProcessedCashTermine == true && c.Mahnstufe > 0 && c.inBuchhaltungUebertragen == false
                       orderby c.Mahnstufe descending
                       select c;

                // invoiceTest holds the invoice groups already handled. Because of the descending
                // order, the first entry met for a group carries the group's highest dunning
                // level, and only entries at that level contribute fees. Example: for a group with
                // entries at level 2 and level 1, fees come from the level-2 entries, while the
                // level-1 entries fall to the else branch and are only recorded.
                List<int> invoiceTest = new List<int>();

                foreach (K3Daten.tblCashTermine cash in sonderkostenList)
                {
                    if (!processedSonderkosten.ContainsKey(cash.AutoIDCashTermin) && !invoiceTest.Contains(cash.GroupForSummaryInt))
                    {
                        invoiceTest.Add(cash.GroupForSummaryInt);
                        dtUST.Rows.Clear();
                        // Iterating sonderkostenList again runs the database query anew for each
                        // group handled.
                        foreach (K3Daten.tblCashTermine cTsonderkosten in sonderkostenList)
                        {

                            if (cTsonderkosten.GroupForSummaryInt == cash.GroupForSummaryInt && cTsonderkosten.Mahnstufe == cash.Mahnstufe && !processedSonderkosten.ContainsKey(cTsonderkosten.AutoIDCashTermin))
                            {
                                // The key is the matched entry's ID, but the stored value is the
                                // outer entry. The flagging step reads only the keys.
                                processedSonderkosten.Add(cTsonderkosten.AutoIDCashTermin, cash);
                                // Course-defined tariffs read fees from the extra-cost table,
                                // whose first column holds the fee name. Other tariffs read them
                                // from the product price list.
                                if (cTsonderkosten.ReferenzTeilnehmerTarif.RefIDToTarif.AsDefinedByCourse)
                                {
                                    DataTable dtSonderkosten = cTsonderkosten.getExtraKostenTabelleFromString();
                                    foreach (DataRow dr in dtSonderkosten.Rows)
                                    {
                                        // Fees are summed per exact fee name across all invoice
                                        // groups in this run. The first occurrence creates an
                                        // entry with the dunning-fee account, gross amount and VAT
                                        // class, and later ones only add their gross amount, so
                                        // the first VAT class is kept. Example: two invoices each
                                        // with a 5.00 fee of the same name give one entry of
                                        // 10.00.
                                        if (dr[0].ToString().Contains("Mahngebühr Mahnstufe"))
                                        {
                                            var results = from c in sonderkosten
                                                          where c.Sonderkostenname == dr[0].ToString()
                                                          select c;
                                            if (results.Count() == 0)
                                            {
                                                Sonderkosten cashsonderkosten = new Sonderkosten();
                                                cashsonderkosten.Sonderkostenname = dr[0].ToString();
                                                cashsonderkosten.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
                                                string kost = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal betr = System.Convert.ToDecimal(kost, CultureInfo.InvariantCulture);
                                                cashsonderkosten.Betrag = betr;
                                                // The VAT class is parsed in the current culture,
                                                // while the gross amount uses the comma-to-dot
                                                // invariant parse.
                                                cashsonderkosten.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());
                                                sonderkosten.Add(cashsonderkosten);

                                            }
                                            else
                                            {
                                                var cash2 = results.FirstOrDefault();
                                                string kost = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal betr = System.Convert.ToDecimal(kost, CultureInfo.InvariantCulture);
                                                cash2.Betrag = cash2.Betrag + betr;
                                            }
                                        }
                                        // Return-debit fees follow the same rule with the
                                        // return-debit account. The two checks are independent, so
                                        // a name containing both texts is counted under each.
                                        if (dr[0].ToString().Contains("Gebühr Rücklastschrift"))
                                        {

                                            var results = from c in sonderkosten
                                                          where c.Sonderkostenname == dr[0].ToString()
                                                          select c;
                                            if (results.Count() == 0)
                                            {
                                                Sonderkosten cashsonderkosten = new Sonderkosten();
                                                cashsonderkosten.Sonderkostenname = dr[0].ToString();
                                                cashsonderkosten.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
                                                string kost = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal betr = System.Convert.ToDecimal(kost, CultureInfo.InvariantCulture);
                                                cashsonderkosten.Betrag = betr;
                                                cashsonderkosten.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());
                                                sonderkosten.Add(cashsonderkosten);

                                            }
                                            else
                                            {
                                                var cash2 = results.FirstOrDefault();
                                                string kost = dr["BruttoKosten"].ToString().Replace(",", ".");
                                                decimal betr = System.Convert.ToDecimal(kost, CultureInfo.InvariantCulture);
                                                cash2.Betrag = cash2.Betrag + betr;
                                            }
                                        }
                                    }
                                }
                                else
                                {

                                    // For other tariffs the same matching runs on each price's
                                    // Description. PreisBrutto is taken as the amount and VAT as
                                    // the class, with no string parsing.
                                    AdditionalPricesPerProducts tmpProdList = cTsonderkosten.GetAdditionalPricesPerProduct();
                                    foreach(PreisDetailsOnTarifsAndProducts dr in tmpProdList.PricesList)
                                    {
                                        
                                        if (dr.Description.Contains("Mahngebühr Mahnstufe"))
                                        {
                                            var results = from c in sonderkosten
                                                          where c.Sonderkostenname == dr.Description
                                                          select c;
                                            if (results.Count() == 0)
                                            {
                                                Sonderkosten cashsonderkosten = new Sonderkosten();
                                                cashsonderkosten.Sonderkostenname = dr.Description;
                                                cashsonderkosten.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
                                                cashsonderkosten.Betrag = dr.PreisBrutto;
                                                cashsonderkosten.USTKlasse = dr.VAT;
                                                sonderkosten.Add(cashsonderkosten);

                                            }
                                            else
                                            {
                                                var cash2 = results.FirstOrDefault();
                                                cash2.Betrag = cash2.Betrag + dr.PreisBrutto ;
                                            }
                                        }
                                        if (dr.Description.Contains("Gebühr Rücklastschrift"))
                                        {

                                            var results = from c in sonderkosten
                                                          where c.Sonderkostenname == dr.Description
                                                          select c;
                                            if (results.Count() == 0)
                                            {
                                                Sonderkosten cashsonderkosten = new Sonderkosten();
                                                cashsonderkosten.Sonderkostenname = dr.Description;
                                                cashsonderkosten.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
                                                cashsonderkosten.Betrag = dr.PreisBrutto;
                                                cashsonderkosten.USTKlasse = dr.VAT;
                                                sonderkosten.Add(cashsonderkosten);

                                            }
                                            else
                                            {
                                                var cash2 = results.FirstOrDefault();
                                                cash2.Betrag = cash2.Betrag + dr.PreisBrutto;
                                            }
                                        }

                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        // Entries of a group already handled are still recorded, so the flagging
                        // step marks them as transferred even though no fee was taken from them.
                        if (!processedSonderkosten.ContainsKey(cash.AutoIDCashTermin)) processedSonderkosten.Add(cash.AutoIDCashTermin, cash);
                    }
                }
            }
             
            // Flagging happens only when mitEntwertung is set and a new batch was built. A rebuild
            // with StapelID above 0 leaves flags, batch numbers and dates unchanged.
            if (mitEntwertung)
            {

                if (StapelID == 0)
                {
                    // Every entry flagged in this run shares one batch number from
                    // Helpers.getBuchhaltungsstapelNummer and one timestamp, both taken once
                    // before the loops.
                    int stapelNummer = Helpers.getBuchhaltungsstapelNummer(XpoDefault.Session);
                    DateTime stapelDatum = DateTime.Now;
                    // Invoice entries get inBuchhaltungUebertragen. Each entry is fetched again by
                    // ID and saved on its own, and a replication entry is queued first when
                    // replication is on.
                    foreach (int cashTerminID in processedCash.Keys)
                    {
                        K3Daten.tblCashTermine cashnew = dbLookUp.getCashTerminByID(cashTerminID.ToString());
                        cashnew.inBuchhaltungUebertragen = true;
                        cashnew.BuchhaltungsstapelNummer =stapelNummer;
                        cashnew.BuchhaltungsstapelDatum = stapelDatum;
                        if (globaleWerte.Instance().nutzeReplikation)
                        {
                            streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cashnew.repGuid);
                        }
                        cashnew.Save();
                    }
                    foreach (int cashTerminID in processedCashKassenbuch.Keys)
                    {
                        K3Daten.tblCashTermine cashnew = dbLookUp.getCashTerminByID(cashTerminID.ToString());
                        // Cash-book entries are flagged only when isProcessedCashTermine is set.
                        // Others stay unflagged and can be selected again by a later run.
                        if (cashnew.isProcessedCashTermine)
                        {
                            cashnew.inBuchhaltungUebertragenKasse = true;
                            cashnew.BuchhaltungsstapelNummer = stapelNummer;
                            cashnew.BuchhaltungsstapelDatum = stapelDatum;
                            if (globaleWerte.Instance().nutzeReplikation)
                            {
                                streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cashnew.repGuid);
                            }
                            cashnew.Save();
                        }
                    }
                    // Fee entries get both transfer flags, so the fee query, which requires
                    // inBuchhaltungUebertragen to be false, no longer selects them.
                    foreach (int cashTerminID in processedSonderkosten.Keys)
                    {
                        K3Daten.tblCashTermine cashnew = dbLookUp.getCashTerminByID(cashTerminID.ToString());
                        cashnew.inBuchhaltungUebertragen = true;
                        cashnew.inBuchhaltungUebertragenKasse = true;
                        cashnew.BuchhaltungsstapelNummer = stapelNummer;
                        cashnew.BuchhaltungsstapelDatum = stapelDatum;
                        if (globaleWerte.Instance().nutzeReplikation)
                        {
                            streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cashnew.repGuid);
                        }
                        cashnew.Save();
                    }
                }
            }


        }
    }
}

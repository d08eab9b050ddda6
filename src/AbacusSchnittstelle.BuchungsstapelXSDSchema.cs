/*
 * Builds the accounting export of receivable records (tblCashTermine) for one month. It first
 * fixes a date range from the Monate table and loads the debtor records, then runs one of two
 * passes chosen by nurKontodaten. The invoice pass gathers the tax rows of each invoice or
 * credit-note group in the shared dtUST table and turns each group into transactions of one
 * container task. The other pass writes cash-book entries for payments and refunds and sums fee
 * entries from records with a Mahnstufe above zero. The dictionaries processedCash,
 * processedCashKassenbuch and processedSonderkosten record each handled record by
 * AutoIDCashTermin, both to skip group members already taken and, when mitEntwertung is set, to
 * flag them at the end with one shared batch number; an early return ends the run before that
 * step.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using K3Daten;
using System.Collections;
using System.Data.OleDb;
using System.Linq;
using DevExpress.Xpo;
using System.Globalization;
using System.ComponentModel;
using K3Daten.Data;
using System.Xml.Serialization;


namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Runs the whole export in one call. mitEntwertung decides whether the records handled in
        /// this run are flagged as transferred at the end. nurKontodaten selects the pass: false
        /// runs the invoice and credit-note pass and then jumps straight to the flagging step, true
        /// skips that pass and runs the cash-book and fee sections instead. Results land in fields
        /// such as container and the three processed dictionaries, not in a return value.
        /// </summary>
        private void createBuchungsstapelXSDSchema(Boolean mitEntwertung, Boolean nurKontodaten = false)
        {
            //diese Methode darf erst aufgerufen werden, sobald
            //- KursID für den Kursnamen muss gefüllte sein
            //- ReferenzID des Preises muss gefüllt sein
            //- Daten müssen gefüllt sein, also der User muss eingeloggt sein.

            setInvoiceDateSameAsCentralDate = false;

            allBookingInformation.KompletteBuchungen.Clear();

            // All three dictionaries are keyed by AutoIDCashTermin: processedCash for the invoice
            // pass, processedCashKassenbuch for the cash book, processedSonderkosten for fees.
            // They decide which records later loops skip and which records the final step flags,
            // so they are cleared first; otherwise records of an earlier run would be skipped now
            // and flagged a second time.
            processedCash.Clear();
            processedCashKassenbuch.Clear();
            processedSonderkosten.Clear();

            // A new container replaces the previous one on every call; only the invoice pass
            // assigns its Task, so in the nurKontodaten pass or after an early return the
            // container has no task.
            container = new AbaConnectContainer();

            // This list is handed to erstelleDatenzeileXSDSChema for every regularly booked record
            // and later copied with ToArray into the task's Transaction property, so whatever it
            // holds at that point is what the task carries.
            List<AbaConnectContainerTaskTransaction> buchungen = new List<AbaConnectContainerTaskTransaction>();

            DateTime dateMinThisYear;
            DateTime dateMaxThisYear;

            dateMinThisYear = new DateTime();
            dateMaxThisYear = new DateTime();

            // Day.month texts from columns 3 and 4 of the matched Monate row; both period bounds
            // below are parsed by appending the year to them.
            String startDatum = String.Empty;
            String endeDatum = String.Empty;

            Header head = new Header();

            // aktuellerMonat takes the period from today's month; otherwise year and month come
            // from the two combo boxes, which must both hold a value.
            if (aktuellerMonat)
            {
                // The row index is the month minus one, so the rows of Monate are read in calendar
                // order, row 0 for month 1.
                DataRow dr = Monate.Rows[DateTime.Today.Date.Month - 1];
                String aktuellesJahr = DateTime.Today.Date.Year.ToString();

                // d1 and d2 get the first and last day of the period by appending the year to the
                // day.month texts of columns 3 and 4.
                d1 = DateTime.Parse(dr[3].ToString() + "." + aktuellesJahr);
                d2 = DateTime.Parse(dr[4].ToString() + "." + aktuellesJahr);

                startDatum = dr[3].ToString();
                endeDatum = dr[4].ToString();

                // Year, month and day are joined into a yyyyMMdd text; the length checks pad
                // single digits, so day 7 of month 3 gives the year followed by 0307.
                String Year = DateTime.Today.Date.Year.ToString();
                String month = DateTime.Today.Date.Month.ToString();
                if (month.Length == 1) month = "0" + month;
                String day = DateTime.Today.Date.Day.ToString();
                if (day.Length == 1) day = "0" + day;

                string datumAnfang = Year + month + day;
                // With a day.month.year short date format, removing the year and the dots leaves
                // ddMM, so day 7 of month 3 gives 0703; a culture with another short date format
                // gives a different text.
                string datumMonatsLetzer = DateTime.Today.Date.ToShortDateString();
                datumMonatsLetzer = datumMonatsLetzer.Replace(aktuellesJahr, "").Replace(".", "");


                head.Datum_von = aktuellesJahr + dr[0].ToString();
                head.Datum_bis = datumAnfang;
                head.Bezeichnung = "RE " + datumMonatsLetzer + " " + aktuellesJahr;

                // In this mode the range starts at a fixed date instead of the month's first day,
                // so every older record up to the end of the current month falls inside it; the
                // end is the month's last day from column 4.
                dateMinThisYear = DateTime.Parse("01.01.2013");
                dateMaxThisYear = DateTime.Parse(endeDatum + Convert.ToInt16(aktuellesJahr).ToString());
            }
            else
            {
                // Either missing selection shows a message and leaves the method before any record
                // is read; the dictionaries and the container were already reset above, so they
                // stay empty.
                if (cboBuchungsJahre.SelectedItem == null || cboBuchungsJahre.SelectedItem.ToString() == String.Empty)
                {
                    MessageBox.Show(TLS_Jahrauswählen);
                    return;
                }

                if (cboBuchungsMonat.SelectedItem == null || cboBuchungsMonat.SelectedItem.ToString() == String.Empty)
                {
                    MessageBox.Show(TLS_Monatauswählen);
                    return;
                }

                // Every row whose month name in column 2 equals the selected month sets d1, d2 and
                // the two day.month texts; if several rows match, the last one wins.
                foreach (DataRow dr in Monate.Rows)
                {
                    if (dr[2].ToString() == cboBuchungsMonat.SelectedItem.ToString())
                    {
                        d1 = DateTime.Parse(dr[3].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());
                        // The February row in Monate may carry the 29th, so in a non-leap year
                        // the end date is forced to the 28th; dateMaxThisYear below does the same.
                        if (DateTime.IsLeapYear(Convert.ToInt32(cboBuchungsJahre.SelectedItem.ToString())) == false && (dr[2].ToString().ToLower().Contains("februar")))
                            d2 = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                        else
                            d2 = DateTime.Parse(dr[4].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());

                        startDatum = dr[3].ToString();
                        endeDatum = dr[4].ToString();

                        head.Datum_von = cboBuchungsJahre.SelectedItem.ToString() + dr[0].ToString();
                        head.Datum_bis = cboBuchungsJahre.SelectedItem.ToString() + dr[1].ToString();
                        head.Bezeichnung = "RE " + dr[2].ToString() + " " + cboBuchungsJahre.SelectedItem.ToString();
                    }
                }

                // This range comes from the same day.month text without a dot in front of the
                // year, so the values in columns 3 and 4 are expected to end in a dot. February of
                // a non-leap year ends on the 28th, as d2 does.
                dateMinThisYear = DateTime.Parse(startDatum + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());
                if (DateTime.IsLeapYear(Convert.ToInt32(cboBuchungsJahre.SelectedItem.ToString())) == false && cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar"))
                    dateMaxThisYear = DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                else
                    dateMaxThisYear = DateTime.Parse(endeDatum + Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());
            }


            // The upper bound moves from midnight to 23:59 of the last day so that records stamped
            // during that day still pass the <= comparisons below.
            dateMaxThisYear = dateMaxThisYear.AddHours(23).AddMinutes(59);

            //Header Zeile in Buchungsstapel
            buchungsstapel = String.Empty;

            string jahr = PropertiesClass.BeginnDesGeschaeftsjahres.Year.ToString();
            int iJahrFuerVergleich = PropertiesClass.BeginnDesGeschaeftsjahres.Year;
            string monatGeschaeftsjahr = PropertiesClass.BeginnDesGeschaeftsjahres.Month.ToString();
            string tagGeschaeftsjahr = PropertiesClass.BeginnDesGeschaeftsjahres.Day.ToString();
            string datumUmStellen = String.Empty;


            if (monatGeschaeftsjahr.Length == 1) monatGeschaeftsjahr = "0" + monatGeschaeftsjahr;
            if (tagGeschaeftsjahr.Length == 1) tagGeschaeftsjahr = "0" + tagGeschaeftsjahr;

            var GJBeginn = tagGeschaeftsjahr + "." + monatGeschaeftsjahr + "." + DateTime.Today.Year.ToString();

            var dateGueltig = DateTime.Parse(GJBeginn);

            if (dateGueltig >= DateTime.Today)
            {
                datumUmStellen = (DateTime.Today.AddYears(-1).Year.ToString()) + monatGeschaeftsjahr + tagGeschaeftsjahr;
            }
            else
            {
                datumUmStellen = (DateTime.Today.Year.ToString()) + monatGeschaeftsjahr + tagGeschaeftsjahr;
            }

            // Rebuilt on every call with one debtor-management record per participant TNID; when
            // several records belong to the same participant only the first one loaded is kept.
            debitorenDict.Clear();

            

            // Objects of both passes are loaded in this unit of work; it is disposed when the
            // block ends, including when the goto further down jumps out of it.
            using (UnitOfWork unitOfWorkTerm0 = K3Daten.globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                // Loads every debtor-management record; RefTotblTeilnehmerDeKr has to be set on
                // each of them, since its TNID is read without a null check.
                using (XPCollection<tblDebitorenKreditorenManagement> debitoren_c = new XPCollection<tblDebitorenKreditorenManagement>(unitOfWorkTerm0))
                {
                    foreach (tblDebitorenKreditorenManagement debitoren_t in debitoren_c)
                    {
                        if (!debitorenDict.ContainsKey(debitoren_t.RefTotblTeilnehmerDeKr.TNID))
                        {
                            debitorenDict.Add(debitoren_t.RefTotblTeilnehmerDeKr.TNID, debitoren_t);
                        }
                    }
                }


                // Invoice and credit-note pass; with nurKontodaten set the method goes on with the
                // cash-book section instead.
                if (!nurKontodaten)
                {
                    // Reload fetches all tblCashTermine records afresh. The Where calls below run
                    // on this in-memory collection and are lazy, so each foreach over
                    // AlleCashZahlungenIQueryable runs the filter over all records again, the
                    // nested loops inside the main loop included.
                    XPCollection<tblCashTermine> alleCash = new XPCollection<tblCashTermine>(unitOfWorkTerm0);
                    alleCash.Reload();

                    
                    IEnumerable<tblCashTermine> AlleCashZahlungenIQueryable = null;


                    if (!UsePredefienedStapel)
                    {
                        // Execution-date mode takes only positive amounts with Ausfuehrungstermin
                        // inside the period, no payroll tariffs and Mahnstufe 0. In the
                        // creation-date mode && binds tighter than ||, so a cancelled record
                        // passes regardless of its amount and creation date, while the payroll and
                        // Mahnstufe tests still apply to it.
                        if(PropertiesClass.SchnittstellenDatumsEintrag == PropertiesForAbacus.rechnungsdatumModus.nutzeDatumAusfuehrungstermin)
                            AlleCashZahlungenIQueryable = alleCash.Where(cash  => cash.CashBetrag > 0 && cash.Ausfuehrungstermin >= dateMinThisYear && cash.Ausfuehrungstermin <= dateMaxThisYear && cash.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung == false && cash.Mahnstufe == 0);
                        else
                            //In diese Liste kommen die Rechnungen, die in das hier gesetzte Jahres-Datum billden
                            AlleCashZahlungenIQueryable = alleCash.Where(cash => (cash.CashBetrag > 0 && cash.dokErstelltAm >= dateMinThisYear && cash.dokErstelltAm <= dateMaxThisYear || cash.entwertet == true) && cash.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung == false && cash.Mahnstufe == 0);
                    }
                    else
                    {
                        // Re-export of an existing batch: every record carrying batch number
                        // StapelID is taken, with no date, amount or transfer filter.
                        AlleCashZahlungenIQueryable = alleCash.Where(cash => cash.BuchhaltungsstapelNummer == StapelID);
                    }
                    

                    // Main loop; temp is the record whose group gets booked, and records already
                    // pulled in through an earlier record's group are found in processedCash and
                    // not booked regularly again.
                    foreach (tblCashTermine temp in AlleCashZahlungenIQueryable)
                    {
                        // Reloads the record so the flags tested next reflect the database, not
                        // the state loaded with the collection.
                        temp.Reload();

                        // In batch mode every selected record is processed. Otherwise the record
                        // must not be transferred yet and must either be a processedSpecialESR
                        // record with docID above 1 or a cancelled record with docID 0; an
                        // uncancelled record with docID 1, for example, is passed over.
                        if (UsePredefienedStapel || (temp.inBuchhaltungUebertragen == false && ((temp.processedSpecialESR == true && temp.docID > 1) || (temp.entwertet == true && temp.docID == 0))))
                        {
                            Boolean fehlerInKontierung = false;
                            string gutschriftOderRechnung = string.Empty;

                            //beginn dataset
                            dtUST.Rows.Clear();

                            String datumZumAktuellenBuchungsbeleg = string.Empty;
                            // dieBuchunganlegen chooses between the erstelleDatenzeileXSDSChema
                            // path when true and the pair of erstelleDatenzeile calls at the end
                            // when false.
                            bool dieBuchunganlegen = true;


                            // Groups whose total is at most 1.5 get no regular booking: each
                            // uncancelled member not yet processed is marked in processedCash and
                            // adds only rows with a net of 0.01, one per stored tax row with its
                            // UST value. A member with two tax rows thus adds two rows of 0.01; a
                            // member without tax rows adds one 0.01 row with UST 0.
                            if (procHelper.getTotalAmountOfInvoice(temp.GroupForSummaryInt) <= 1.5m)
                            {
                                
                                // The filter is evaluated again for this inner loop, so group
                                // members are searched only among the period selection.
                                foreach (tblCashTermine temp1 in AlleCashZahlungenIQueryable)
                                {
                                    if (temp1.GroupForSummaryInt == temp.GroupForSummaryInt && temp1.entwertet == false && !processedCash.ContainsKey(temp1.AutoIDCashTermin))
                                    {
                                        processedCash.Add(temp1.AutoIDCashTermin, temp1);

                                        DataTable dtUSt = Helpers.getdtUmsatzsteuerFromString(temp1.UmsatzsteuerDetailBetraege);

                                        // A member without stored tax details still adds one row,
                                        // so a processed small group never leaves dtUST without a
                                        // row.
                                        if (dtUSt.Rows.Count == 0)
                                        {
                                            String NettoBetrag = "0.01";
                                            Decimal dnetto1 = Convert.ToDecimal(NettoBetrag, CultureInfo.InvariantCulture);
                                            dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dnetto1, 0m, true, temp1);
                                        }
                                        else
                                        {
                                            foreach (DataRow drUST in dtUSt.Rows)
                                            {
                                                String NettoBetrag = "0.01";

                                                Decimal dnetto1 = Convert.ToDecimal(NettoBetrag, CultureInfo.InvariantCulture);
                                                
                                                String USt = drUST["UST"].ToString().Replace(",", ".");
                                                Decimal dUst1 = Convert.ToDecimal(USt, CultureInfo.InvariantCulture);

                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dnetto1, dUst1, true, temp1);
                                            }
                                        }
                                    }
                                }

                                // The small group is recorded but not booked regularly; the else
                                // branch at the end writes the record through erstelleDatenzeile
                                // instead.
                                dieBuchunganlegen = false;
                            }

                            
                            // A cancelled total of at least 1.5 in the same group turns regular
                            // booking back on even after the check above turned it off. A total of
                            // exactly 1.5 in both sums takes the small path first and is then
                            // re-enabled here.
                            if (procHelper.getTotalAmountOfInvoiceEntwertet(temp.GroupForSummaryInt) >= 1.5m)
                                dieBuchunganlegen = true;

                            // A record already in processedCash, whether added just now by the
                            // small-group loop or earlier as a member of another record's group,
                            // gets no regular booking and is handled by the erstelleDatenzeile
                            // branch at the end.
                            if (processedCash.ContainsKey(temp.AutoIDCashTermin))
                                dieBuchunganlegen = false;

                            // The four cases below gather the tax rows of temp's whole group into
                            // dtUST. Cases two to four scan alleCash, which holds temp itself, so
                            // temp is added to processedCash and the checks of the remaining cases
                            // fail; at most one of those runs per record.
                            if (dieBuchunganlegen)
                            {
                                //Versuch Nr054 -> Rechungsnummer wird mit dtUST zusammengetragen, dtUST wird in Rechnungsnummer resetet dann wird die Rechnungsnummer
                                //bei Gutschrifte wird nur dtUST gesetzt
                               

                                if (!processedCash.ContainsKey(temp.AutoIDCashTermin) && temp.GroupForSummaryInt > 0 && temp.entwertet == false)
                                {
                                    // Invoice case: collects every uncancelled member of the
                                    // invoice group from the period selection, not from the whole
                                    // table, with its full net and UST values.
                                    foreach (tblCashTermine temp1 in AlleCashZahlungenIQueryable)
                                    {
                                        if (temp1.GroupForSummaryInt == temp.GroupForSummaryInt && temp1.entwertet == false && !processedCash.ContainsKey(temp1.AutoIDCashTermin))
                                        {
                                            processedCash.Add(temp1.AutoIDCashTermin, temp1);

                                            DataTable dtUSt = Helpers.getdtUmsatzsteuerFromString(temp1.UmsatzsteuerDetailBetraege);

                                            foreach (DataRow drUST in dtUSt.Rows)
                                            {
                                                // Amounts may be stored with a decimal comma;
                                                // replacing it with a dot before the invariant parse
                                                // reads 12,50 as 12.50.
                                                string strbruttoPosition = drUST["BruttoBetrag"].ToString().Replace(",", ".");
                                                string strustPosition = drUST["UST"].ToString().Replace(",", ".");
                                                Decimal dustPosition = Convert.ToDecimal(strustPosition, CultureInfo.InvariantCulture);
                                                Decimal dbruttoPosition = Convert.ToDecimal(strbruttoPosition, CultureInfo.InvariantCulture);

                                                String strNettoBetrag = drUST["NettoBetrag"].ToString().Replace(",", ".");
                                                Decimal dNettoBetrag = Convert.ToDecimal(strNettoBetrag, CultureInfo.InvariantCulture);

                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dNettoBetrag, dustPosition, true, temp1);
                                            }
                                        }
                                    }

                                    datumZumAktuellenBuchungsbeleg = "RE" + temp.GroupForSummaryInt.ToString();
                                    gutschriftOderRechnung = "R";
                                }

                                // Credit note case: this scans the whole table and not just the
                                // filtered range; a member seen earlier in the run is skipped.
                                if (!processedCash.ContainsKey(temp.AutoIDCashTermin) && temp.GroupForGutschrift > 0 && temp.entwertet == false && temp.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung == false)
                                {
                                    foreach (tblCashTermine temp1 in alleCash)
                                    {
                                        // Unlike the invoice case, credit-note members are matched
                                        // by group number alone, cancelled or not, and their rows
                                        // are added with null instead of the record.
                                        if (temp1.GroupForGutschrift == temp.GroupForGutschrift && !processedCash.ContainsKey(temp1.AutoIDCashTermin))
                                        {
                                            processedCash.Add(temp1.AutoIDCashTermin, temp1);

                                            DataTable dtUSt = Helpers.getdtUmsatzsteuerFromString(temp1.UmsatzsteuerDetailBetraege);

                                            foreach (DataRow drUST in dtUSt.Rows)
                                            {
                                                String NettoBetrag = drUST["NettoBetrag"].ToString().Replace(",", ".");

                                                Decimal dnetto1 = Convert.ToDecimal(NettoBetrag, CultureInfo.InvariantCulture);

                                                String USt = drUST["UST"].ToString().Replace(",", ".");
                                                Decimal dUst1 = Convert.ToDecimal(USt, CultureInfo.InvariantCulture);

                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dnetto1, dUst1, true, null);
                                            }
                                        }
                                    }
                                    datumZumAktuellenBuchungsbeleg = "GU" + temp.GroupForGutschrift.ToString();
                                    gutschriftOderRechnung = "G";
                                }

                                // Cancelled invoice case: collects the cancelled members of the
                                // invoice group from the whole table, so cancelled members outside
                                // the period are included as well.
                                if (!processedCash.ContainsKey(temp.AutoIDCashTermin) && temp.GroupForSummaryInt > 0 && temp.entwertet == true)
                                {
                                    foreach (tblCashTermine temp1 in alleCash)
                                    {
                                        if (temp1.GroupForSummaryInt == temp.GroupForSummaryInt && temp1.entwertet == true && !processedCash.ContainsKey(temp1.AutoIDCashTermin))
                                        {
                                            processedCash.Add(temp1.AutoIDCashTermin, temp1);

                                            DataTable dtUSt = Helpers.getdtUmsatzsteuerFromString(temp1.UmsatzsteuerDetailBetraege);

                                            foreach (DataRow drUST in dtUSt.Rows)
                                            {
                                                String NettoBetrag = drUST["NettoBetrag"].ToString().Replace(",", ".");

                                                Decimal dnetto1 = Convert.ToDecimal(NettoBetrag, CultureInfo.InvariantCulture);

                                                String USt = drUST["UST"].ToString().Replace(",", ".");
                                                Decimal dUst1 = Convert.ToDecimal(USt, CultureInfo.InvariantCulture);

                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dnetto1, dUst1, true, null);
                                            }
                                        }
                                    }

                                    datumZumAktuellenBuchungsbeleg = "RE" + temp.GroupForSummaryInt.ToString();
                                    gutschriftOderRechnung = "R";
                                }

                                // Cancelled credit note case; like the open credit note case it
                                // skips a member seen earlier in the run.
                                if (!processedCash.ContainsKey(temp.AutoIDCashTermin) && temp.GroupForGutschrift > 0 && temp.entwertet == true)
                                {
                                    foreach (tblCashTermine temp1 in alleCash)
                                    {
                                        if (temp1.GroupForGutschrift == temp.GroupForGutschrift && !processedCash.ContainsKey(temp1.AutoIDCashTermin))
                                        {
                                            processedCash.Add(temp1.AutoIDCashTermin, temp1);

                                            DataTable dtUSt = Helpers.getdtUmsatzsteuerFromString(temp1.UmsatzsteuerDetailBetraege);

                                            foreach (DataRow drUST in dtUSt.Rows)
                                            {
                                                String NettoBetrag = drUST["NettoBetrag"].ToString().Replace(",", ".");

                                                Decimal dnetto1 = Convert.ToDecimal(NettoBetrag, CultureInfo.InvariantCulture);

                                                String USt = drUST["UST"].ToString().Replace(",", ".");
                                                Decimal dUst1 = Convert.ToDecimal(USt, CultureInfo.InvariantCulture);

                                                dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dnetto1, dUst1, true, null);
                                            }
                                        }
                                    }
                                    datumZumAktuellenBuchungsbeleg = "GU" + temp.GroupForGutschrift.ToString();
                                    gutschriftOderRechnung = "G";
                                }
                            }

                            string kurzbezeichnung = string.Empty;
                            string guid = string.Empty;
                            // guid stays empty when the contract has no course link, which sends
                            // the record to the tariff-description branch below; a GUID's text is
                            // 36 characters, so any linked course passes the length test.
                            if (temp.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                            {
                                guid = temp.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                            }
                            

                            String kurstext = string.Empty;
                            String kurztextfuer2StelligeZeichen = String.Empty;

                            if (guid != null && guid.Length > 8)
                            {
                                // With a course found, the text is the formatted course number and
                                // orderer name, and fehlerInKontierung is set to true for
                                // erstelleDatenzeileXSDSChema; if the lookup returns null,
                                // kurstext stays empty.
                                tblKursTimelineMainEntry aktuellerKurs = dbLookUp.getMaintimelineByGuid(guid);

                                if (aktuellerKurs != null)
                                {
                                    kurstext = getFormatedString(aktuellerKurs.Kursnummer, true);
                                    kurstext = kurstext + " " + getFormatedString(temp.Besteller.DisplayName, false);

                                    fehlerInKontierung = true;
                                }
                            }
                            else
                            {
                                // Without a course the text is the tariff description, V plus the
                                // contract's AutoIDNMTeilnehmerTarife, and the orderer name;
                                // contract 123 gives the description, then V123, then the name.
                                string kurstext1 = getFormatedString(temp.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                String kurstext2 = getFormatedString(temp.Besteller.DisplayName, false);

                                String Kurztext = "V" + temp.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                kurstext = kurstext1 + " " + Kurztext + " " + kurstext2;
                            }


                            String Buchungstext = string.Empty;

                            if (kurstext == null)
                                kurstext = string.Empty;

                            // getDebitorenKonto works through the fields debKonto and debLookup,
                            // which the check below reads right after the call.
                            getDebitorenKonto(temp);

                            // With neither an account number nor a lookup the rule decides:
                            // AbbruchExport shows a message and returns, which skips the flagging
                            // step so no record of this run is marked as transferred; otherwise
                            // StandardDebitorenKonto is used, and Convert.ToInt32 throws if that
                            // setting is not numeric.
                            if (debKonto == 0 && debLookup == null)
                            {
                                if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                {
                                    MessageBox.Show(String.Format(TLS_Exportabgebrochen, kurztextfuer2StelligeZeichen));
                                    return;
                                }
                                else
                                    debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                            }

                            //(0000848) -> hier nur aufrufen wenn die oben genannte Mindestrechnung erreicht wurde.
                            if (dieBuchunganlegen)
                            {
                                // IsGutschrift, not the case that filled dtUST, picks the variant:
                                // invoices are booked normal under the invoice group, credit notes
                                // gedreht under the credit-note group, and entwertet selects the
                                // Storno setting of each.
                                if (!temp.IsGutschrift)
                                {
                                    if (temp.entwertet == false)
                                        erstelleDatenzeileXSDSChema(dtUST, temp, kurstext, datensatzVerarbeitung.normal, PropertiesClass.KurzAusgangsrechnung, temp.GroupForSummaryInt.ToString(), buchungen, fehlerInKontierung);
                                    else
                                        erstelleDatenzeileXSDSChema(dtUST, temp, kurstext, datensatzVerarbeitung.normal, PropertiesClass.KurzStornoAusgangsrechnung, temp.GroupForSummaryInt.ToString(), buchungen, fehlerInKontierung);
                                }
                                else
                                {
                                    if (temp.entwertet == false)
                                        erstelleDatenzeileXSDSChema(dtUST, temp, kurstext, datensatzVerarbeitung.gedreht, PropertiesClass.KurzGutschrift, temp.GroupForGutschrift.ToString(), buchungen, fehlerInKontierung);
                                    else
                                        erstelleDatenzeileXSDSChema(dtUST, temp, kurstext, datensatzVerarbeitung.gedreht, PropertiesClass.KurzStornoGutschrift, temp.GroupForGutschrift.ToString(), buchungen, fehlerInKontierung);
                                }
                            }
                            else
                            {
                                //Versuch Nr054 -> hier wird die normale Buchung erstellt. 
                                if (!temp.IsGutschrift)
                                {
                                    if (temp.entwertet == false)
                                    {
                                        // Each record on this path is written twice, once normal
                                        // and once gedreht, with fixed kind texts; invoices start
                                        // with normal, credit notes with gedreht.
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.normal, "ARE", temp.GroupForSummaryInt.ToString());
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.gedreht, "ARE", temp.GroupForSummaryInt.ToString());
                                    }
                                    else
                                    {
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.normal, "Storno-ARE", temp.GroupForSummaryInt.ToString());
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.gedreht, "Storno-ARE", temp.GroupForSummaryInt.ToString());
                                    }
                                }
                                else
                                {
                                    if (temp.entwertet == false)
                                    {
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.gedreht, "GUE", temp.GroupForGutschrift.ToString());
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.normal, "GUE", temp.GroupForGutschrift.ToString());
                                    }
                                    else
                                    {
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.gedreht, "Storno-GUE", temp.GroupForGutschrift.ToString());
                                        erstelleDatenzeile(dtUST, temp, kurstext, datensatzVerarbeitung.normal, "Storno-GUE", temp.GroupForGutschrift.ToString());
                                    }
                                }
                            }
                        }
                    }


                    // TaskCount counts the tasks: the single task carries all transactions.
                    container.TaskCount = 1;

                    // Application, Id, MapId and Version all come from the settings in
                    // PropertiesClass; ToArray copies the transactions collected so far, so later
                    // changes to buchungen do not reach the task.
                    var task = new AbaConnectContainerTask();
                    var param = new AbaConnectContainerTaskParameter();
                    param.Application = PropertiesClass.AbacusApplication;
                    param.Id = PropertiesClass.AbacusId;
                    param.MapId = PropertiesClass.AbacusMapID;
                    param.Version = PropertiesClass.AbacusVersion;
                    task.Parameter = param;
                    task.Transaction = buchungen.ToArray();
                    container.Task = task;
                }

                // In the invoice pass the method jumps straight to the flagging step, leaving the
                // using block and disposing its unit of work; the cash-book and fee sections
                // therefore run only when nurKontodaten is true.
                if (nurKontodaten == false)
                    goto TerminesKassenbuchung;

                //Export Cash Einlagen
                //Also die Kassenbuchversion
                //Es gilt das Datum der BuchhaltungsstapelNummer 

                IEnumerable<cashTermineWrapper> AlleCashZahlungenIQueryableKasseCashEingang = null;

                // StapelID above 0 re-reads an existing batch; this pass tests StapelID itself,
                // not UsePredefienedStapel as the invoice pass does, and takes its records from
                // the wrapper list held by CashLoaders.Instance(), not from the unit of work.
                if (StapelID > 0)
                {
                    AlleCashZahlungenIQueryableKasseCashEingang = CashLoaders.Instance().cashWrapperListBuchhaltung.Where(cash => cash.BuchhaltungsstapelNummer == StapelID);
                }
                else
                {
                    // Otherwise a record qualifies if paid in the period or if it has payment
                    // amount items, with Mahnstufe 0 and not yet transferred to the cash book; &&
                    // binds tighter than ||, so records with payment items pass regardless of
                    // payment date.
                    AlleCashZahlungenIQueryableKasseCashEingang = CashLoaders.Instance().cashWrapperListBuchhaltung.Where(cash => (cash.bezahltAm >= dateMinThisYear && cash.bezahltAm <= dateMaxThisYear || cash.hasPaymentAmountItems == true) && cash.Mahnstufe == 0 && cash.inBuchhaltungUebertragenKasse == false);
                }

                //Enter in Cash, probably new payments could be processed

                foreach (cashTermineWrapper temp in AlleCashZahlungenIQueryableKasseCashEingang)
                {
                    // Datensatz is the tblCashTermine behind the wrapper; every test below reads
                    // it, not the wrapper.
                    tblCashTermine cT = temp.Datensatz;

                    //beginn dataset
                    dtUST.Rows.Clear();


                    // Records whose creation date is still DateTime.MinValue are skipped
                    // completely, the refund path further down included.
                    if (cT.dokErstelltAm != DateTime.MinValue)
                    {
                        


                        // The single | is evaluated before the && operators, so the test reads:
                        // not in the cash book yet, either isProcessedCashTermine or at least one
                        // payment amount status, not cancelled and not a payroll tariff. Both
                        // sides of | are evaluated, so getPaymentAmountStatusList runs even for
                        // processed records.
                        if (cT.inBuchhaltungUebertragenKasse == false && cT.isProcessedCashTermine | cT.getPaymentAmountStatusList(cT.paymentAmountStatus).Data.Count > 0 && cT.entwertet == false && cT.ReferenzTeilnehmerTarif.RefIDToTarif.isPersonalabrechnung == false)
                        {
                            CPaymentAmountStatusList fsa = cT.getPaymentAmountStatusList(cT.paymentAmountStatus);

                            // Records with payment amount status entries get a BA entry without
                            // the period check on bezahltAm used in the else branch.
                            if (fsa.Data.Count > 0 && !processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin))
                            {
                                string datumZumAktuellenBuchungsbelegAngedreht = getBuchungsBelegKreis(cT) + cT.GroupForSummaryInt.ToString();


                                string guid = string.Empty;
                                if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                {
                                    guid = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                }

                                String kurstext = string.Empty;


                                // The text follows the same two forms as in the invoice pass,
                                // except that with a course found it carries no contract marker.
                                if (guid != null && guid.Length > 8)
                                {
                                    tblKursTimelineMainEntry aktuellerKurs = dbLookUp.getMaintimelineByGuid(guid);
                                    if(aktuellerKurs != null)
                                    {
                                        String kurstext1 = getFormatedString(aktuellerKurs.Kursnummer, true);
                                        kurstext = kurstext1;
                                        String kurstext2 = getFormatedString(cT.Besteller.DisplayName, false);

                                        String Kurztext = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                        kurstext = kurstext1 + " " + kurstext2;
                                    }


                                }
                                else
                                {
                                    String kurstext1 = getFormatedString(cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                    String kurstext2 = getFormatedString(cT.Besteller.DisplayName, false);

                                    String Kurztext = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                    kurstext = kurstext1 + " " + Kurztext + " " + kurstext2;
                                }

                                String Buchungstext = string.Empty;

                                if (kurstext == null)
                                    kurstext = string.Empty;

                                getDebitorenKonto(cT);

                                if (debKonto == 0 && debLookup == null)
                                {
                                    if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                    {
                                        MessageBox.Show(String.Format(TLS_Exportabgebrochen, Buchungstext));
                                        return;
                                    }
                                    else
                                        debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                }

                                // The entry gets null instead of dtUST, the kind text BA and the
                                // invoice group number; mitEntwertung is passed through unchanged.
                                erstelleDatenzeileCashEingang(null, cT, kurstext, datensatzVerarbeitung.normal, "BA", cT.GroupForSummaryInt.ToString(), mitEntwertung);
                            }
                            else
                            {
                                // Without payment amount items a BA entry needs an invoice group
                                // and a payment date inside the period; the record is then added
                                // to processedCashKassenbuch, which keeps it from a second entry
                                // in this run and lets the flagging step mark it.
                                if (!processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin) && cT.GroupForSummaryInt > 0 && cT.bezahltAm <= dateMaxThisYear && cT.bezahltAm >= dateMinThisYear)
                                {
                                    string datumZumAktuellenBuchungsbelegAngedreht = getBuchungsBelegKreis(cT) + cT.GroupForSummaryInt.ToString();
                                    string guid = string.Empty;
                                    if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                    {
                                        guid = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                    }


                                    

                                    String kurstext = string.Empty;


                                    if (guid != null && guid.Length > 8)
                                    {
                                        tblKursTimelineMainEntry aktuellerKurs = dbLookUp.getMaintimelineByGuid(guid);

                                        if (aktuellerKurs != null)
                                        {
                                            String kurstext1 = getFormatedString(aktuellerKurs.Kursnummer, true);
                                            kurstext = kurstext1;
                                            String kurstext2 = getFormatedString(cT.Besteller.DisplayName, false);

                                            String Kurztext = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                            kurstext = kurstext1 + " " + kurstext2;
                                        }
                                    }
                                    else
                                    {
                                        String kurstext1 = getFormatedString(cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                        String kurstext2 = getFormatedString(cT.Besteller.DisplayName, false);

                                        String Kurztext = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                        kurstext = kurstext1 + " " + Kurztext + " " + kurstext2;
                                    }

                                    String Buchungstext = string.Empty;

                                    if (kurstext == null)
                                        kurstext = string.Empty;


                                    getDebitorenKonto(cT);

                                    if (debKonto == 0 && debLookup == null)
                                    {
                                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                        {
                                            MessageBox.Show(String.Format(TLS_Exportabgebrochen, ""));
                                            return;
                                        }
                                        else
                                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                    }

                                    erstelleDatenzeileCashEingang(null, cT, kurstext, datensatzVerarbeitung.normal, "BA", cT.GroupForSummaryInt.ToString(), mitEntwertung);
                                    processedCashKassenbuch.Add(cT.AutoIDCashTermin, cT);


                                }



                                //Gutschrift ist hier eine Rueckerstattung an den Kunden
                                if (!processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin) && cT.GroupForGutschrift > 0 && cT.bezahltAm <= dateMaxThisYear && cT.bezahltAm >= dateMinThisYear)
                                {
                                    string datumZumAktuellenBuchungsbelegAngedreht = getBuchungsBelegKreis(cT) + cT.GroupForGutschrift.ToString();

                                    string guid = string.Empty;
                                    if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                    {
                                        guid = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                    }


                                    String kurstext = string.Empty;


                                    if (guid != null && guid.Length > 8)
                                    {
                                        tblKursTimelineMainEntry aktuellerKurs = dbLookUp.getMaintimelineByGuid(guid);

                                        if (aktuellerKurs != null)
                                        {
                                            String kurstext1 = getFormatedString(aktuellerKurs.Kursnummer, true);
                                            kurstext = kurstext1;
                                            String kurstext2 = getFormatedString(cT.Besteller.DisplayName, false);

                                            String Kurztext = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                            kurstext = kurstext1 + " " + kurstext2;
                                        }


                                    }
                                    else
                                    {
                                        String kurstext1 = getFormatedString(cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                                        String kurstext2 = getFormatedString(cT.Besteller.DisplayName, false);

                                        String Kurztext = "V" + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                                        kurstext = kurstext1 + " " + Kurztext + " " + kurstext2;
                                    }

                                    String Buchungstext = string.Empty;

                                    if (kurstext == null)
                                        kurstext = string.Empty;


                                    getDebitorenKonto(cT);

                                    if (debKonto == 0 && debLookup == null)
                                    {
                                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                        {
                                            MessageBox.Show(String.Format(TLS_Exportabgebrochen, Buchungstext));
                                            return;
                                        }
                                        else
                                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                    }

                                    // Because the BA branch above adds the record to
                                    // processedCashKassenbuch, a record carrying both an invoice
                                    // group and a credit-note group gets only the BA entry; this
                                    // one is written with the kind text BAA under the credit-note
                                    // group.
                                    erstelleDatenzeileCashEingang(null, cT, kurstext, datensatzVerarbeitung.normal, "BAA", cT.GroupForGutschrift.ToString(), mitEntwertung);
                                    processedCashKassenbuch.Add(cT.AutoIDCashTermin, cT);
                                }
                            }

                        }


                        // Refund path for processed credit notes: collects the tax rows of every
                        // record in the same credit-note group from the cash selection, each once.
                        if (cT.inBuchhaltungUebertragenKasse == false && cT.isProcessedCashTermine && cT.IsGutschrift && cT.entwertet == false)
                        {
                            // Members are taken from the cash selection, not the whole table, and
                            // each is added to processedCashKassenbuch before its rows are read,
                            // so a member met later in the outer loop fails this check.
                            if (!processedCashKassenbuch.ContainsKey(cT.AutoIDCashTermin) && cT.GroupForGutschrift > 0)
                            {
                                foreach (cashTermineWrapper temp1 in AlleCashZahlungenIQueryableKasseCashEingang)
                                {
                                    tblCashTermine tempGutschrift = temp1.Datensatz;
                                    if (tempGutschrift.GroupForGutschrift == cT.GroupForGutschrift && !processedCashKassenbuch.ContainsKey(tempGutschrift.AutoIDCashTermin))
                                    {
                                        processedCashKassenbuch.Add(tempGutschrift.AutoIDCashTermin, tempGutschrift);

                                        DataTable dtUSt = Helpers.getdtUmsatzsteuerFromString(tempGutschrift.UmsatzsteuerDetailBetraege);
                                        foreach (DataRow drUST in dtUSt.Rows)
                                        {
                                            // These parses use the current culture without
                                            // replacing commas, unlike the invoice pass; under a
                                            // decimal-comma culture 12,50 reads as 12.50.
                                            decimal dnetto1 = Convert.ToDecimal(drUST["NettoBetrag"].ToString());
                                            decimal dUst1 = Convert.ToDecimal(drUST["UST"].ToString());

                                            dtUST = Helpers.addRowdtUmsatzsteuer(dtUST, dnetto1, dUst1, true, null);
                                        }
                                    }
                                }

                                var datumZumAktuellenBuchungsbeleg = "Gut-KA" + cT.GroupForGutschrift.ToString();

                                string guid = string.Empty;

                                if (cT.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                                {
                                    guid = cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                                }
                                String Kurztext = string.Empty;
                                if (guid != null && guid.Length > 8)
                                {
                                    tblKursTimelineMainEntry aktuellerKurs = dbLookUp.getMaintimelineByGuid(guid);

                                    if (aktuellerKurs != null)
                                        Kurztext = aktuellerKurs.Kursnummer;
                                }
                                else
                                {
                                    Kurztext = cT.ReferenzTeilnehmerTarif.RefIDToTarif.Description + "Vertrag " + cT.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();
                                }

                                String BuchungsTag = String.Empty;
                                String BuchungsMonat = String.Empty;
                                BuchungsTag = cT.bezahltAm.Day.ToString();

                                if (BuchungsTag.Length == 1) BuchungsTag = "0" + BuchungsTag;

                                BuchungsMonat = cT.bezahltAm.Month.ToString();

                                if (BuchungsMonat.Length == 1) BuchungsMonat = "0" + BuchungsMonat;

                                String buchungtag = BuchungsTag + BuchungsMonat;


                                // Same missing-debtor rule as above; an abort here returns after
                                // earlier records went through erstelleDatenzeileCashEingang but
                                // before any of them is flagged.
                                getDebitorenKonto(cT);

                                if (debKonto == 0 && debLookup == null)
                                {
                                    if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                                    {
                                        MessageBox.Show(String.Format(TLS_Exportabgebrochen, ""));
                                        return;
                                    }
                                    else
                                        debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                                }

                                String erstesDatumInDieserRechnung = String.Empty;
                                String letztesDatumInDieserRechnung = String.Empty;

                                try
                                {
                                    // The course timeline is queried in the pass's unit of work;
                                    // XPQuery turns Where, Count and Max into database queries.
                                    XPQuery<tblKursTimeline> queryKursTimelineTemp = new XPQuery<tblKursTimeline>(unitOfWorkTerm0);

                                    
                                    var kursTimeline = queryKursTimelineTemp.Where(c2 => c2.GuidKursID == cT.ReferenzTeilnehmerTarif.GuidIDFromCourse);
                                    var anzahlWerte = kursTimeline.Count();

                                    if (anzahlWerte > 0)
                                    {
                                        // The latest EndTime of the course, or the contract's
                                        // ToDate when the course has no timeline entries, is moved
                                        // one month on, passed to FirstDateOfTheMonth and moved
                                        // back one day; Substring(2, 2) keeps the last two digits
                                        // of that day's year.
                                        DateTime dEnd = kursTimeline.Max(x => x.EndTime);
                                        dateGueltig = Convert.ToDateTime(dEnd);
                                        dateGueltig = FirstDateOfTheMonth(dateGueltig.AddMonths(1));
                                        var letzterTag = dateGueltig.AddDays(-1);

                                        String endYear = letzterTag.Year.ToString().Substring(2, 2);
                                        erstesDatumInDieserRechnung = add0IfNeeded(letzterTag.Day.ToString()) + add0IfNeeded(letzterTag.Month.ToString() + endYear);
                                    }
                                    else
                                    {
                                        dateGueltig = cT.ReferenzTeilnehmerTarif.ToDate;
                                        dateGueltig = FirstDateOfTheMonth(dateGueltig.AddMonths(1));
                                        var letzterTag1 = dateGueltig.AddDays(-1);

                                        String endYear1 = letzterTag1.Year.ToString().Substring(2, 2);
                                        letztesDatumInDieserRechnung = add0IfNeeded(letzterTag1.Day.ToString()) + add0IfNeeded(letzterTag1.Month.ToString() + endYear1);
                                    }
                                }
                                catch { }


                                String datumOPBuchung = String.Empty;

                                // The course-based text wins; the contract-based one is used only
                                // when the first is empty.
                                if (!String.IsNullOrEmpty(erstesDatumInDieserRechnung))
                                    datumOPBuchung = erstesDatumInDieserRechnung;
                                else
                                    datumOPBuchung = letztesDatumInDieserRechnung;

                                foreach (DataRow dr in dtUST.Rows)
                                {
                                    int iKundenIndex = getBankKonto(cT);

                                    Buchungsstapel b1 = new Buchungsstapel();
                                }
                            }

                        }
                    }
                }

                //bis hier Kassenbuchung
            }




            //SEctionSonderRoutine

            //Erstellt die Einträge für Sonderkosten, also bei Rücklastschriften und Mahnungen


            #region Verbuchung von Sonderkosten

            BindingList<Sonderkosten> Sonderkostenliste = new BindingList<Sonderkosten>();

            // Fee section; it reads through XpoDefault.Session rather than the pass's unit of work
            // and takes only processed records with Mahnstufe above 0 not yet transferred, highest
            // Mahnstufe first, so the first record met for a group carries the group's highest
            // level.
            XPQuery<tblCashTermine> queryForOPMahngebueren = new XPQuery<tblCashTermine>(DevExpress.Xpo.XpoDefault.Session);
            // The cast keeps the query lazy: every foreach over CashForOPMGKosten, the inner one
            // per group included, runs the database query again.
            var CashForOPMGKosten = queryForOPMahngebueren.Where(c => c.isProcessedCashTermine == true && c.Mahnstufe > 0 && c.inBuchhaltungUebertragen == false).OrderByDescending(c => c.Mahnstufe) as IEnumerable<tblCashTermine>;

            // Group numbers already handled; a record whose group is listed goes to the else
            // branch and is only recorded in processedSonderkosten.
            var lii = new List<int>();

            foreach (tblCashTermine temp in CashForOPMGKosten)
            {
                if (!processedSonderkosten.ContainsKey(temp.AutoIDCashTermin) && !lii.Contains(temp.GroupForSummaryInt))
                {
                    lii.Add(temp.GroupForSummaryInt);

                    dtUST.Rows.Clear();

                    foreach (tblCashTermine temp1 in CashForOPMGKosten)
                    {
                        // Only members with the same Mahnstufe as the group's leading record are
                        // summed. For a group with records at levels 2, 2 and 1, the first level-2
                        // record leads, both level-2 records are summed, and the level-1 record
                        // later lands in the else branch; all three end up in
                        // processedSonderkosten. Records with group 0 all count as one group.
                        if (temp1.GroupForSummaryInt == temp.GroupForSummaryInt && temp1.Mahnstufe == temp.Mahnstufe && !processedSonderkosten.ContainsKey(temp1.AutoIDCashTermin))
                        {
                            // Each member is recorded under its own id with the leading record as
                            // value; the flagging step reads only the keys.
                            processedSonderkosten.Add(temp1.AutoIDCashTermin, temp);

                            // AsDefinedByCourse tariffs keep their extra costs in a table read by
                            // getExtraKostenTabelleFromString; other tariffs list them as
                            // additional prices per product. Both branches handle the same two fee
                            // kinds.
                            if (temp1.ReferenzTeilnehmerTarif.RefIDToTarif.AsDefinedByCourse == true)
                            {
                                DataTable dtExtrkosten = temp1.getExtraKostenTabelleFromString();

                                foreach (DataRow dr in dtExtrkosten.Rows)
                                {
                                    // Entries are matched by substring on column 0 but summed by
                                    // exact name in Sonderkostenliste: the first occurrence of a
                                    // name creates an entry with its account and VAT class, later
                                    // ones only add their gross amount, so two records with the
                                    // same 5.00 fee give one entry of 10.00. The list is not
                                    // cleared between groups, so totals run across all groups.
                                    if (dr[0].ToString().Contains("Mahngebühr Mahnstufe"))
                                    {
                                        var pa = Sonderkostenliste.Where(c => c.Sonderkostenname == dr[0].ToString());

                                        if (pa.Count() == 0)
                                        {
                                            Sonderkosten s = new Sonderkosten();
                                            s.Sonderkostenname = dr[0].ToString();
                                            s.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
                                            String pbp = dr["BruttoKosten"].ToString().Replace(",", ".");
                                            decimal bp = Convert.ToDecimal(pbp, CultureInfo.InvariantCulture);
                                            s.Betrag = bp;
                                            // USTKlasse is parsed with the current culture, while
                                            // the gross amount has its comma replaced and is
                                            // parsed invariantly.
                                            s.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());
                                            Sonderkostenliste.Add(s);
                                        }
                                        else
                                        {
                                            Sonderkosten s = pa.FirstOrDefault();
                                            String pbp = dr["BruttoKosten"].ToString().Replace(",", ".");
                                            decimal bp = Convert.ToDecimal(pbp, CultureInfo.InvariantCulture);
                                            s.Betrag = s.Betrag + bp;
                                        }
                                    }

                                    if (dr[0].ToString().Contains("Gebühr Rücklastschrift"))
                                    {
                                        var pa = Sonderkostenliste.Where(c => c.Sonderkostenname == dr[0].ToString());

                                        if (pa.Count() == 0)
                                        {
                                            Sonderkosten s = new Sonderkosten();
                                            s.Sonderkostenname = dr[0].ToString();
                                            s.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
                                            String pbp = dr["BruttoKosten"].ToString().Replace(",", ".");
                                            decimal bp = Convert.ToDecimal(pbp, CultureInfo.InvariantCulture);
                                            s.Betrag = bp;
                                            s.USTKlasse = Convert.ToDecimal(dr["Umsatzsteuer"].ToString());
                                            Sonderkostenliste.Add(s);
                                        }
                                        else
                                        {
                                            Sonderkosten s = pa.FirstOrDefault();
                                            String pbp = dr["BruttoKosten"].ToString().Replace(",", ".");
                                            decimal bp = Convert.ToDecimal(pbp, CultureInfo.InvariantCulture);
                                            s.Betrag = s.Betrag + bp;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Here the amounts are already decimals, PreisBrutto and VAT, so
                                // no text parsing is needed.
                                AdditionalPricesPerProducts aditionalPrices = temp1.GetAdditionalPricesPerProduct();

                                foreach (PreisDetailsOnTarifsAndProducts dr in aditionalPrices.PricesList)
                                {
                                    if (dr.Description.Contains("Mahngebühr Mahnstufe"))
                                    {
                                        var pa = Sonderkostenliste.Where(c => c.Sonderkostenname == dr.Description);

                                        if (pa.Count() == 0)
                                        {
                                            Sonderkosten s = new Sonderkosten();
                                            s.Sonderkostenname = dr.Description;
                                            s.FiBuKonto = Kontenrahmen.KontoMahngebuehren;
                                            decimal bp = dr.PreisBrutto;
                                            s.Betrag = bp;
                                            s.USTKlasse = dr.VAT;
                                            Sonderkostenliste.Add(s);
                                        }
                                        else
                                        {
                                            Sonderkosten s = pa.FirstOrDefault();
                                            s.Betrag = s.Betrag + dr.PreisBrutto;
                                        }
                                    }

                                    if (dr.Description.Contains("Gebühr Rücklastschrift"))
                                    {
                                        var pa = Sonderkostenliste.Where(c => c.Sonderkostenname == dr.Description);

                                        if (pa.Count() == 0)
                                        {
                                            Sonderkosten s = new Sonderkosten();
                                            s.Sonderkostenname = dr.Description;
                                            s.FiBuKonto = Kontenrahmen.KontoRücklastschrift;
                                            decimal bp = dr.PreisBrutto;
                                            s.Betrag = bp;
                                            s.USTKlasse = dr.VAT;
                                            Sonderkostenliste.Add(s);
                                        }
                                        else
                                        {
                                            Sonderkosten s = pa.FirstOrDefault();
                                            s.Betrag = s.Betrag + dr.PreisBrutto;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    String datumZumAktuellenBuchungsbeleg = "MA" + temp.GroupForSummaryInt.ToString();

                    string guid = string.Empty;

                    if (temp.ReferenzTeilnehmerTarif.GuidIDFromCourse != null)
                    {
                        guid = temp.ReferenzTeilnehmerTarif.GuidIDFromCourse.GuidKursID.ToString();
                    }
                    String kurstext = string.Empty;
                    String Buchungstext = string.Empty;

                    if (guid != null && guid.Length > 8)
                    {
                        tblKursTimelineMainEntry aktuellerKurs = dbLookUp.getMaintimelineByGuid(guid);

                        if (aktuellerKurs != null)
                        {
                            String kurstext1 = getFormatedString(aktuellerKurs.Kursnummer, true);
                            kurstext = kurstext1;
                            String kurstext2 = getFormatedString(temp.Besteller.DisplayName, false);

                            kurstext = kurstext1 + " " + kurstext2;
                        }
                    }
                    else
                    {
                        String kurstext1 = getFormatedString(temp.ReferenzTeilnehmerTarif.RefIDToTarif.Description, true);
                        String kurstext2 = getFormatedString(temp.Besteller.DisplayName, false);

                        String Kurztext = "V" + temp.ReferenzTeilnehmerTarif.AutoIDNMTeilnehmerTarife.ToString();

                        kurstext = kurstext1 + " " + Kurztext + " " + kurstext2;
                    }


                    if (kurstext == null)
                        kurstext = string.Empty;


                    // Same missing-debtor rule; an abort here returns after earlier groups were
                    // summed but before any record of the run is flagged.
                    getDebitorenKonto(temp);

                    if (debKonto == 0 && debLookup == null)
                    {
                        if (PropertiesClass.RegelFuerFehlendeDebitorenNummer == PropertiesForAbacus.fehlendeDebitorenNummer.AbbruchExport)
                        {
                            MessageBox.Show(String.Format(TLS_Exportabgebrochen, Buchungstext));
                            return;
                        }
                        else
                            debKonto = Convert.ToInt32(PropertiesClass.StandardDebitorenKonto);
                    }

                    //Datum der Mahnungserstellung in tblCashTermine
                    var buchungstag = String.Empty;

                    var BuchungsTag = temp.dokErstelltAm.Day.ToString();

                    if (BuchungsTag.Length == 1) BuchungsTag = "0" + BuchungsTag;

                    var BuchungsMonat = temp.dokErstelltAm.Month.ToString();

                    if (BuchungsMonat.Length == 1) BuchungsMonat = "0" + BuchungsMonat;

                    buchungstag = BuchungsTag + BuchungsMonat;
                }
                else
                {
                    // Records of a group already handled are recorded as well, so the flagging
                    // step marks them too.
                    if (!processedSonderkosten.ContainsKey(temp.AutoIDCashTermin))
                        processedSonderkosten.Add(temp.AutoIDCashTermin, temp);
                }
            }




            #endregion

        // Reached by the goto in the invoice pass or by falling through after the fee section; the
        // early returns above never get here.
        TerminesKassenbuchung:

            if (mitEntwertung == true)
            {

                // One batch number from getBuchhaltungsstapelNummer and one timestamp are shared
                // by every record flagged in this run; the records are loaded again by id into a
                // new unit of work.
                UnitOfWork unitOfWork1 = K3Daten.globaleWerte.Instance().dbConnect.GetNewUnitOfWork();
                int bsn = K3Daten.Helpers.getBuchhaltungsstapelNummer(unitOfWork1);
                DateTime bsd = DateTime.Now;

                foreach (int iWert in processedCash.Keys)
                {
                    var ta = K3Daten.dbLookUp.getCashTerminByID(iWert.ToString(), unitOfWork1);

                    // Invoice-pass records get the accounting flag. Each record is saved and
                    // committed on its own, so if a later record throws, the ones before it stay
                    // committed with the batch number.
                    ta.inBuchhaltungUebertragen = true;
                    ta.BuchhaltungsstapelNummer = bsn;
                    ta.BuchhaltungsstapelDatum = bsd;

                    // With replication enabled an update entry is recorded for the record's
                    // repGuid before it is saved.
                    if (K3Daten.globaleWerte.Instance().nutzeReplikation)
                    {
                        K3Daten.streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, ta.repGuid);
                    }

                    ta.Save();

                    unitOfWork1.CommitChanges();
                }

                foreach (int iWert in processedCashKassenbuch.Keys)
                {
                    tblCashTermine ta = K3Daten.dbLookUp.getCashTerminByID(iWert.ToString(), unitOfWork1);

                    // Cash-book records are flagged only when isProcessedCashTermine is set; the
                    // others stay in the dictionary but are left unchanged in the database.
                    if (ta.isProcessedCashTermine)
                    {
                        ta.inBuchhaltungUebertragenKasse = true;
                        ta.BuchhaltungsstapelNummer = bsn;
                        ta.BuchhaltungsstapelDatum = bsd;

                        if (K3Daten.globaleWerte.Instance().nutzeReplikation)
                        {
                            K3Daten.streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, ta.repGuid);
                        }

                        ta.Save();

                        unitOfWork1.CommitChanges();
                    }
                }

                foreach (int iWert in processedSonderkosten.Keys)
                {
                    tblCashTermine ta = K3Daten.dbLookUp.getCashTerminByID(iWert.ToString(), unitOfWork1);

                    // Fee records get both transfer flags, which keeps them out of the next fee
                    // section's selection and out of the period-based cash-book selection.
                    ta.inBuchhaltungUebertragen = true;
                    ta.inBuchhaltungUebertragenKasse = true;

                    ta.BuchhaltungsstapelNummer = bsn;
                    ta.BuchhaltungsstapelDatum = bsd;

                    if (K3Daten.globaleWerte.Instance().nutzeReplikation)
                    {
                        K3Daten.streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, ta.repGuid);
                    }

                    ta.Save();

                    unitOfWork1.CommitChanges();
                }
            }
        }
    }
}

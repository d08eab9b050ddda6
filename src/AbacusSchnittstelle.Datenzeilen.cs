/*
 * Builds the data for the Abacus accounting export from the cash entries (tblCashTermine). The
 * metadata methods take the date range and the count of untransferred entries for a year. They
 * store them in the form's fields (dateMin, dateMax, unverarbeitetInsgesamt, BuchungsJahre,
 * minDate) and show them in labelControl1. The button handler checks two setup flags, builds the
 * booking batch and saves it. The row builders turn one entry and its VAT breakdown table (columns
 * UST, BruttoBetrag, USTBetrag) into flat debit/credit bookings collected in
 * allBookingInformation. They can also produce AbaConnect transactions (a document with line items
 * and address, a payment, or an offset) appended to a list the caller passes in.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraVerticalGrid;
using K3.classes;
using K3Daten;

#endregion

namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle :XtraForm
    {
        #region MetaDaten

        /// <summary>
        /// Collects metadata for a calendar year. Only entries not yet transferred to accounting
        /// whose execution date lies between midnight of 1 January and midnight of 31 December
        /// (both inclusive) are loaded. Their count goes to unverarbeitetInsgesamt. The earliest
        /// and latest document dates among them go to dateMin and dateMax. Each call also appends
        /// years to BuchungsJahre and rewrites the label.
        /// </summary>
        private void getMetaData(string year)
        {
            // When noLoad is set, the method returns before any query, so the fields and the label
            // keep their previous values.
            if (noLoad)
            {
                return;
            }

            using (UnitOfWork uow = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (XPCollection<tblCashTermine> collCash = new XPCollection<tblCashTermine>(uow))
                {
                    // The year string must be numeric and fit an Int16, or Convert throws before
                    // any query runs. The date strings are parsed with the current culture, so
                    // they depend on a day.month.year format.
                    DateTime dateMinThisYear = DateTime.Parse("01.01." + Convert.ToInt16(year));
                    DateTime dateMaxThisYear = DateTime.Parse("31.12." + Convert.ToInt16(year));
                    CriteriaOperator criteria = CriteriaOperator.Parse("inBuchhaltungUebertragen = false");
                    criteria = CriteriaOperator.And(criteria,CriteriaOperator.Parse(
                        "([Ausfuehrungstermin] >= ? AND [Ausfuehrungstermin] <= ?)", DateTime.Parse(dateMinThisYear.ToShortDateString()),
                        DateTime.Parse(dateMaxThisYear.ToShortDateString())));
                    collCash.Criteria = criteria;
                    collCash.Load();
                    // This counts every loaded entry. It is not limited to the entries that pass
                    // the document-date filter below.
                    unverarbeitetInsgesamt = collCash.Count;
                    // Document dates are compared strictly. An entry created exactly at midnight
                    // on 1 January, or at any time on 31 December, is left out of the min/max
                    // search.
                    var minDateTmp = from cash in collCash
                        where cash.dokErstelltAm > dateMinThisYear && cash.dokErstelltAm < dateMaxThisYear
                        select cash;
                    // Min and Max throw on an empty sequence. The catch turns "no matching
                    // documents" into the 1753 marker date for both bounds.
                    try
                    {
                        dateMin = minDateTmp.Min(x => x.dokErstelltAm);
                        dateMax = minDateTmp.Max(x => x.dokErstelltAm);
                    }
                    catch
                    {
                        dateMin = DateTime.Parse("01.01.1753");
                        dateMax = DateTime.Parse("01.01.1753");
                    }

                    // One entry is added per year from dateMin up to today, so the first year is
                    // dateMin's year; the 1753 marker of a year without documents adds none.
                    if (dateMin.Year > 1753)
                    for (var i = dateMin; i < DateTime.Today; i = i.AddYears(1))
                    {
                        // Worked example: dateMin 15.03.2019 and today 10.06.2021 give 2019, 2020
                        // and 2021. If today were 01.02.2021, the step to 15.03.2021 is not before
                        // today, so only 2019 and 2020 are added.
                        BuchungsJahre.Add(i.Year.ToString());
                    }
                   // Shows the document-date range, not the year's bounds. With no documents, both
                   // days show the 1753 marker.
                   labelControl1.Text = "<b>erster Tag: </b> " + dateMin.ToShortDateString() + "</br></br>" +
                                         "<b>letzter Tag: </b>" + dateMax.ToShortDateString() +
                                         "</br></br>" + "<b>unverarbeitete Buchungen: </b>" +
                                         unverarbeitetInsgesamt;
                }
            }
        }

        /// <summary>
        /// Booking-year variant of the metadata lookup. The year is anchored on the day and month
        /// of startBuchungsjahr. How dateMin/dateMax and the shared minDate query are taken depends
        /// on the configured date mode.
        /// </summary>
        private void getMetaData(string year, DateTime startBuchungsjahr)
        {
            // Same guard as the calendar-year overload: with noLoad set, nothing is loaded or
            // displayed.
            if (noLoad)
            {
                return;
            }

            // The booking year runs from startBuchungsjahr to the day before it one year later.
            // Only the day and month prefix, the first six characters such as "01.07.", are taken
            // from the start. Example: a start of 01.07. for year 2020 gives 01.07.2020 to
            // 30.06.2021, a start of 01.01. gives 01.01.2020 to 31.12.2020.
            DateTime dateMinTmp = startBuchungsjahr;
            string d1 = startBuchungsjahr.ToShortDateString().Substring(0, 6);
            using (UnitOfWork uow = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (XPCollection<tblCashTermine> collCash = new XPCollection<tblCashTermine>(uow))
                {
                    // The whole table is loaded first. The Filter set afterwards narrows the
                    // loaded collection in memory and does not run a new query.
                    collCash.Load();
                    DateTime dateMinThisYear = DateTime.Parse(d1 + Convert.ToInt16(year));
                    DateTime dateMaxThisYear = dateMinThisYear.AddYears(1).AddDays(-1);
                    CriteriaOperator criteria = CriteriaOperator.Parse("inBuchhaltungUebertragen = false");
                    collCash.Filter = criteria;
                    // Only the transfer flag filters this count, so it covers untransferred
                    // entries of every year, not just the selected booking year.
                    unverarbeitetInsgesamt = collCash.Count;
                    // In document-date mode the range is taken from dokErstelltAm with inclusive
                    // bounds. Otherwise it is taken from Ausfuehrungstermin with strict bounds.
                    if (PropertiesClass.SchnittstellenDatumsEintrag ==
                        PropertiesForAbacus.rechnungsdatumModus.nutzeDatumDokumentenErstellung)
                    {
                        // minDate is a field, so the deferred query stays available to other
                        // members after this method ends. It runs again each time it is
                        // enumerated.
                        minDate = from cash in collCash
                            where cash.dokErstelltAm >= dateMinThisYear && cash.dokErstelltAm <= dateMaxThisYear
                            select cash;
                        // An empty query makes Min throw. The catch sets the 1753 marker for both
                        // bounds.
                        try
                        {
                            dateMin = minDate.Min(x => x.dokErstelltAm);
                            dateMax = minDate.Max(x => x.dokErstelltAm);
                        }
                        catch
                        {
                            dateMin = DateTime.Parse("01.01.1753");
                            dateMax = DateTime.Parse("01.01.1753");
                        }
                    }
                    else
                    {
                        // Strict bounds mean execution dates at exactly midnight on the first or
                        // last day of the booking year are excluded here.
                        minDate = from cash in collCash
                            where cash.Ausfuehrungstermin > dateMinThisYear &&
                                  cash.Ausfuehrungstermin < dateMaxThisYear
                            select cash;
                        try
                        {
                            dateMin = minDate.Min(x => x.Ausfuehrungstermin);
                            dateMax = minDate.Max(x => x.Ausfuehrungstermin);
                        }
                        catch
                        {
                            dateMin = DateTime.Parse("01.01.1753");
                            dateMax = DateTime.Parse("01.01.1753");
                        }
                        // Only in execution-date mode are the bounds passed through the month
                        // helpers. The 1753 marker is passed through them as well.
                        dateMin = HelperClassStreamHelper.GetFirstDayOfMonth(dateMin);
                        dateMax = HelperClassStreamHelper.GetTheLastDayOfMonth(dateMax);
                    }

                    // Unlike the calendar-year overload, the label shows the booking year's own
                    // bounds, not the dates found in the data.
                    labelControl1.Text = "<b>erster Tag: </b> " + dateMinThisYear.ToShortDateString() +
                                         "</br></br>" + "<b>letzter Tag: </b>" + dateMaxThisYear.ToShortDateString() +
                                         "</br></br>" + "<b>unverarbeitete Buchungen: </b>" +
                                         unverarbeitetInsgesamt;
                }
            }
        }

        #endregion

        #region AbaConnectFuncs

        /// <summary>
        /// Button handler for building the booking batch. Both datev and Kontorahmen must be true.
        /// The non-short-circuit &amp; evaluates both before testing. If either is false, the
        /// base-data message is shown and nothing is built.
        /// </summary>
        private void Create_Buchungsstapel(object sender, EventArgs e)
        {
            if (!(datev & Kontorahmen))
            {
                MessageBox.Show(TLS_Grundlagendaten);
                return;
            }

            // aktuellerMonat is cleared before the batch is built, so createBuchungsstapel runs
            // with the flag off.
            aktuellerMonat = false;
            createBuchungsstapel(true, false);
            // The save step runs only after createBuchungsstapel has returned. The completion
            // message follows the save.
            btnBuchungsstapelSpeichern_Click(this, EventArgs.Empty);
            MessageBox.Show(TLS_Beendet);
        }

        #endregion

        #region XML

        /// <summary>
        /// Creates flat debit/credit bookings for one cash entry. Each VAT row yields a net booking
        /// and, when its rate is above 0.01, a VAT booking. All bookings go into a single
        /// oneInvoice. That invoice is added to allBookingInformation once at the end, even when
        /// dtUST has no rows.
        /// </summary>
        private void erstelleDatenzeile(DataTable dtUST, tblCashTermine cT, string ProduktKey,
            datensatzVerarbeitung verarbeitung, string belegkreis, string belegnummer)
        {
            oneInvoice invoiceToCreate = new oneInvoice();
            foreach (DataRow row in dtUST.Rows)
            {
                // Decimal commas are turned into points and parsed invariantly. Example: "7,7"
                // becomes 7.7m.
                string ustString = row["UST"].ToString().Replace(",", ".");
                decimal ust = Convert.ToDecimal(ustString, CultureInfo.InvariantCulture);
                BuchungsstapelAbacus toCreateNetto = new BuchungsstapelAbacus();    //Buchung Nettowert
                string tmp = row["BruttoBetrag"].ToString().Replace(",", ".");

                decimal B = Convert.ToDecimal(tmp, CultureInfo.InvariantCulture);

                if (PropertiesClass.SchnittstellenDatumsEintrag ==
                    PropertiesForAbacus.rechnungsdatumModus.nutzeDatumAusfuehrungstermin)
                {
                    // The value date follows the configured mode. In document mode, an unset
                    // document date (DateTime.MinValue) is replaced by the fixed fallback date
                    // below.
                    toCreateNetto.ValueDate = cT.Ausfuehrungstermin.Date.ToString();
                }
                else
                {
                    if (cT.dokErstelltAm == DateTime.MinValue)
                    {
                        toCreateNetto.ValueDate = DateTime.Parse("01.01.2014").Date.ToString();
                    }
                    else
                    {
                        toCreateNetto.ValueDate = cT.dokErstelltAm.Date.ToString();
                    }
                }

                toCreateNetto.KeyCurrency = PropertiesClass.AbacusKeyCurrency;
                toCreateNetto.Client = PropertiesClass.MandantenNummer;
                toCreateNetto.Division = PropertiesClass.Division;

                toCreateNetto.DebitCredit = "D";
                // Without setInvoiceDateSameAsCentralDate, the entry date is the document date.
                // Documents created strictly within 2013, or with no date, are moved to the
                // fallback date. With the flag set, the execution date is used. Any exception
                // falls back to the document date.
                try
                {
                    if (!setInvoiceDateSameAsCentralDate)
                    {
                        if (cT.dokErstelltAm > DateTime.Parse("01.01.2013") && cT.dokErstelltAm < DateTime.Parse("01.01.2014"))
                        {
                            toCreateNetto.EntryDate = DateTime.Parse("01.01.2014").Date.ToString();
                        }
                        else
                        {
                            if (cT.dokErstelltAm == DateTime.MinValue)
                            {
                                toCreateNetto.EntryDate = DateTime.Parse("01.01.2014").Date.ToString();
                            }
                            else
                            {
                                toCreateNetto.EntryDate = cT.dokErstelltAm.Date.ToString();
                            }
                        }
                    }
                    else
                    {
                        toCreateNetto.EntryDate = cT.Ausfuehrungstermin.Date.ToString();
                    }
                }
                catch
                {
                    toCreateNetto.EntryDate = cT.dokErstelltAm.Date.ToString();
                }

                toCreateNetto.Currency = PropertiesClass.AbacusKeyCurrency;
                // Amounts are always written as positive values. The booking direction is
                // expressed only through the account swap below.
                if (B < 0)
                {
                    B = B * -1;
                }

                // For rates of 0.01 or less, B stays the gross amount. Above that, the net value
                // is derived from gross and rate by the BruttoNetto helper.
                if (ust > 0.01m)
                {
                    B = BruttoNetto.getCalculatedNettoValue(B, ust, K3.classes.publicProperties.Instance().PropertiesClass);
                }

                // Amount and KeyAmount receive the same rounded currency value from getCurVal.
                toCreateNetto.Amount = Convert.ToDecimal(getCurVal(B)).ToString();
                toCreateNetto.KeyAmount = Convert.ToDecimal(getCurVal(B)).ToString();

                toCreateNetto.Account = debKonto.ToString();
                toCreateNetto.BookingLevel1 = "0";
                toCreateNetto.BookingLevel2 = "0";
                toCreateNetto.BookingLevel3 = "0";

                toCreateNetto.Text1 = ProduktKey;
                toCreateNetto.Text2 = belegkreis + belegnummer;
                toCreateNetto.DocumentNumber = belegnummer;
                toCreateNetto.TaxAccount = "0";
                toCreateNetto.SingleCount = "0";

                // In normal processing the debtor account debKonto is the account and the revenue
                // account for the row's rate is the counter account. Any other mode swaps the two.
                // The revenue lookup gets the raw UST text, not the parsed rate.
                if (verarbeitung == datensatzVerarbeitung.normal)
                {
                    toCreateNetto.GegenKonto = getErloesKonto(row["UST"].ToString()).ToString();
                    toCreateNetto.Account = debKonto.ToString();
                }
                else
                {
                    toCreateNetto.GegenKonto = debKonto.ToString();
                    toCreateNetto.Account = getErloesKonto(row["UST"].ToString()).ToString();
                }

                // The booking is converted with createBookingData immediately, so later changes to
                // toCreateNetto would not reach the invoice.
                invoiceToCreate.invoiceDataSet.Add(toCreateNetto.createBookingData());

                if (ust > 0.01m)
                {
                    //Create MWST-Booking
                    BuchungsstapelAbacus toCreateMWST = new BuchungsstapelAbacus();
                    // The VAT amount is taken directly from the row's USTBetrag column and is not
                    // recomputed from the net value.
                    string mwstString = row["USTBetrag"].ToString().Replace(",", ".");
                    decimal mwst = Convert.ToDecimal(mwstString, CultureInfo.InvariantCulture);
                    if (PropertiesClass.SchnittstellenDatumsEintrag ==
                        PropertiesForAbacus.rechnungsdatumModus.nutzeDatumAusfuehrungstermin)
                    {
                        toCreateMWST.ValueDate = cT.Ausfuehrungstermin.Date.ToString();
                    }
                    else
                    {
                        // In document mode the VAT booking uses dokErstelltAm as it is, without
                        // the MinValue replacement applied to the net booking.
                        toCreateMWST.ValueDate = cT.dokErstelltAm.Date.ToString();
                    }

                    toCreateMWST.DebitCredit = "D";
                    try
                    {
                        // Same entry-date rules as the net booking, including the 2013 shift and
                        // the catch fallback, so both bookings of a row share an entry date.
                        if (!setInvoiceDateSameAsCentralDate)
                        {
                            if (cT.dokErstelltAm > DateTime.Parse("01.01.2013") &&
                                cT.dokErstelltAm < DateTime.Parse("01.01.2014"))
                            {
                                toCreateMWST.EntryDate = DateTime.Parse("01.01.2014").Date.ToString();
                            }
                            else
                            {
                                if (cT.dokErstelltAm == DateTime.MinValue)
                                {
                                    toCreateMWST.EntryDate = DateTime.Parse("01.01.2014").Date.ToString();
                                }
                                else
                                {
                                    toCreateMWST.EntryDate = cT.dokErstelltAm.Date.ToString();
                                }
                            }
                        }
                        else
                        {
                            toCreateMWST.EntryDate = cT.Ausfuehrungstermin.Date.ToString();
                        }
                    }
                    catch
                    {
                        toCreateMWST.EntryDate = cT.dokErstelltAm.Date.ToString();
                    }

                    // As with the net amount, the sign is dropped. The direction comes from the
                    // account pair.
                    if (mwst < 0)
                    {
                        mwst = mwst * -1;
                    }

                    toCreateMWST.Currency = PropertiesClass.AbacusKeyCurrency;
                    toCreateMWST.Amount = Convert.ToDecimal(getCurVal(mwst)).ToString();
                    toCreateMWST.KeyAmount = Convert.ToDecimal(getCurVal(mwst)).ToString();
                    toCreateMWST.Account = debKonto.ToString();
                    toCreateMWST.BookingLevel1 = "0";
                    toCreateMWST.BookingLevel2 = "0";
                    toCreateMWST.BookingLevel3 = "0";

                    toCreateMWST.Text1 = ProduktKey;
                    toCreateMWST.Text2 = belegkreis + belegnummer;
                    toCreateMWST.DocumentNumber = belegnummer;
                    toCreateMWST.TaxAccount = "0";
                    toCreateMWST.SingleCount = "0";
                    // The VAT account from Kontenrahmen pairs with debKonto, swapped in the same
                    // way as the net booking for non-normal processing.
                    if (verarbeitung == datensatzVerarbeitung.normal)
                    {
                        toCreateMWST.GegenKonto = Kontenrahmen.MWSTKonto.ToString();
                        toCreateMWST.Account = debKonto.ToString();
                    }
                    else
                    {
                        toCreateMWST.GegenKonto = debKonto.ToString();
                        toCreateMWST.Account = Kontenrahmen.MWSTKonto.ToString();
                    }
                    invoiceToCreate.invoiceDataSet.Add(toCreateMWST.createBookingData());
                }
            }

            // One complete invoice, net and VAT bookings of all rows, is added per call.
            allBookingInformation.KompletteBuchungen.Add(invoiceToCreate.createInvoiceDataSet());
        }

        #endregion

        #region XSD-Schema

        /// <summary>
        /// Builds one AbaConnect document transaction for a cash entry. It sets the header with
        /// number, amounts and payment reference, one line item per VAT row, and address data from
        /// the orderer, then appends it to transactionList. As a side effect it can fill and save
        /// the entry's ESR fields.
        /// </summary>
        private void erstelleDatenzeileXSDSChema(DataTable dtUST, tblCashTermine cT, string ProduktKey,
            datensatzVerarbeitung verarbeitung, string belegkreis, string belegnummer,
            List<AbaConnectContainerTaskTransaction> transactionList, bool isKurs)
        {
            bool isGutschrift = cT.IsGutschrift;

            #region Aufteilung der Buchungssteuer

            AbaConnectContainerTaskTransactionDocument inv = new AbaConnectContainerTaskTransactionDocument();
            inv.mode = "'SAVE'";
            inv.DocumentCode = belegkreis;
            // The debtor number is looked up by the orderer's display name and stored as UInt16.
            inv.CustomerNumber = (UInt16)getDebitorenNummer(cT.Besteller.DisplayName);
            // Credit notes take their document number from GroupForGutschrift and invoices from
            // GroupForSummaryInt. The external number is the docID in both cases.
            if (isGutschrift)
            {
                inv.Number = cT.GroupForGutschrift;
                inv.ExternalDocumentNumber = cT.docID;
            }
            else
            {
                inv.Number = cT.GroupForSummaryInt;
                inv.ExternalDocumentNumber = cT.docID;
            }

            // Texts longer than 60 characters are cut to 59. A text of exactly 60 is kept.
            // Example: a 75-character product key becomes its first 59 characters.
            if (ProduktKey.Length > 60)
            {
                inv.Text = ProduktKey.Substring(0, 59);
            }
            else
            {
                inv.Text = ProduktKey;
            }

            inv.AccountReceivableDate = cT.dokErstelltAm.Date;
            inv.GeneralLedgerDate = cT.dokErstelltAm.Date;
            inv.DispositionDate = cT.dokErstelltAm.Date;
            inv.Currency = PropertiesClass.AbacusKeyCurrency;
            // When the invoice group has more than one part, the header amount is the group's
            // total from procHelper. A credit note still uses only its own CashBetrag, negated, in
            // both branches. All header amounts are rounded to two decimals.
            if (procHelper.getTotalCountOfInvoiceParts(cT.GroupForSummaryInt) > 1)
            {
                if (cT.IsGutschrift)
                {
                    inv.Amount = -1 * Math.Round(cT.CashBetrag, 2);
                    inv.KeyAmount = -1 * Math.Round(cT.CashBetrag, 2);
                }
                else
                {
                    inv.Amount = Math.Round(procHelper.getTotalAmountOfInvoice(cT.GroupForSummaryInt), 2);
                    inv.KeyAmount = Math.Round(procHelper.getTotalAmountOfInvoice(cT.GroupForSummaryInt), 2);
                }
            }
            else
            {
                if (cT.IsGutschrift)
                {
                    inv.Amount = -1 * Math.Round(cT.CashBetrag, 2);
                    inv.KeyAmount = -1 * Math.Round(cT.CashBetrag, 2);
                }
                else
                {
                    inv.Amount = Math.Round(cT.CashBetrag, 2);
                    inv.KeyAmount = Math.Round(cT.CashBetrag, 2);
                }
            }

            inv.PaymentOrderProcedure = 1;
            // Only invoices get a payment reference. Credit notes leave PaymentReferenceLine
            // unset.
            if (!isGutschrift)
            {
                decimal totalAmount = 0;
                totalAmount = cT.CashBetrag;

                // ESR data is generated only when the short coding line is still empty. Once
                // generated and saved, later exports reuse it.
                if (String.IsNullOrEmpty(cT.ESRCodierZeileKurz))
                {
                    globaleWerteTextEditor globTE = globaleWerteTextEditor.Instance();
                    // Only when all three settings are Ja is the organizer's own bank account
                    // used. Even then, this happens only if the address-book entry exists and has
                    // at least one bank entry. In every other case the company's account number is
                    // used.
                    if (globTE.BWLErlaubeMehrereFirmenKonten == globaleWerteTextEditor.mehrereKonten.Ja &&
                        globTE.BWLMandantenVeranstalterAdressen ==
                        globaleWerteTextEditor.mehrerVeranstalterAdressen.Ja && globTE
                            .BWLNutzeVeranstalterKontoAusAdressbuch ==
                        globaleWerteTextEditor.nutzeVeranstalterKonto.Ja)
                    {
                        var currTeilnehmer = dbLookUp.getTeilnehmerByID(cT.VeranstalterAdresseID,
                            globaleWerte.Instance().dbConnect.GetNewUnitOfWork());
                        if (currTeilnehmer != null && currTeilnehmer.TeilnehmerBank.Count > 0)
                        {
                            // The first TeilnehmerBank entry supplies the account. The reference
                            // is built from the participant's ZusatzID and the entry's
                            // AutoIDCashTermin.
                            cT.ESRCodierZeileKurz =
                                HelperClassStreamHelper.ESRKurz(cT.ReferenzTeilnehmerTarif.RefToTeilnehmer
                                        .ZusatzID,
                                    cT.AutoIDCashTermin.ToString());
                            cT.ESRCodierZeileLang = HelperClassStreamHelper.ESRLang(
                                cT.ReferenzTeilnehmerTarif.RefToTeilnehmer.ZusatzID,
                                cT.AutoIDCashTermin.ToString(), totalAmount.ToString(),
                                globTE.AbrechnungInWaehrung,
                                currTeilnehmer.TeilnehmerBank[0].Konto.ToString());
                            cT.ESRKontoInformation = HelperClassStreamHelper.ESREigeneReferenznummer(
                                currTeilnehmer.TeilnehmerBank[0].Konto.ToString(), globTE.AbrechnungInWaehrung,
                                true);
                            // In this branch the currency code comes from publicProperties, while
                            // the other branches take it from the text-editor settings.
                            cT.Waehrung =
                                ((int)publicProperties.Instance().PropertiesClass.AbrechnungInWaehrung)
                                .ToString();
                            cT.processedSpecialESR = true;
                            cT.Save();
                        }
                        else
                        {
                            cT.ESRCodierZeileKurz =
                                HelperClassStreamHelper.ESRKurz(cT.ReferenzTeilnehmerTarif.RefToTeilnehmer
                                        .ZusatzID,
                                    cT.AutoIDCashTermin.ToString());
                            cT.ESRCodierZeileLang = HelperClassStreamHelper.ESRLang(
                                cT.ReferenzTeilnehmerTarif.RefToTeilnehmer.ZusatzID,
                                cT.AutoIDCashTermin.ToString(), totalAmount.ToString(),
                                globTE.AbrechnungInWaehrung, globTE.KontonummerDesUnternehmens.ToString());
                            cT.ESRKontoInformation = HelperClassStreamHelper.ESREigeneReferenznummer(
                                globTE.KontonummerDesUnternehmens.ToString(), globTE.AbrechnungInWaehrung,
                                true);
                            cT.Waehrung = ((int)globTE.AbrechnungInWaehrung).ToString();
                            cT.processedSpecialESR = true;
                            cT.Save();
                        }
                    }
                    else
                    {
                        cT.ESRCodierZeileKurz =
                            HelperClassStreamHelper.ESRKurz(cT.ReferenzTeilnehmerTarif.RefToTeilnehmer.ZusatzID,
                                cT.AutoIDCashTermin.ToString());
                        cT.ESRCodierZeileLang = HelperClassStreamHelper.ESRLang(
                            cT.ReferenzTeilnehmerTarif.RefToTeilnehmer.ZusatzID,
                            cT.AutoIDCashTermin.ToString(), totalAmount.ToString(),
                            globTE.AbrechnungInWaehrung,
                            globTE.KontonummerDesUnternehmens.ToString());
                        cT.ESRKontoInformation = HelperClassStreamHelper.ESREigeneReferenznummer(
                            globTE.KontonummerDesUnternehmens.ToString(), globTE.AbrechnungInWaehrung, true);
                        cT.Waehrung = ((int)globTE.AbrechnungInWaehrung).ToString();
                        cT.processedSpecialESR = true;
                        cT.Save();
                    }

                    // Commits the changes through the entry's own session. Any failure, including
                    // a session that is not a UnitOfWork, is swallowed, so the export goes on with
                    // possibly unsaved ESR data.
                    try
                    {
                        var u = (UnitOfWork)cT.Session;

                        u.CommitChanges();
                    }
                    catch
                    {
                    }
                }

                // Spaces are removed from the short coding line before it goes into the document.
                // This requires the line to be non-null by now.
                inv.PaymentReferenceLine = cT.ESRCodierZeileKurz.Replace(" ", "");
            }

            List<AbaConnectContainerTaskTransactionDocumentLineItem> toSaveList =
                new List<AbaConnectContainerTaskTransactionDocumentLineItem>();
            // Line items are numbered from 1 in the order of the rows in dtUST.
            int lineItemCounter = 1;
            foreach (DataRow row in dtUST.Rows)
            {
                AbaConnectContainerTaskTransactionDocumentLineItem lineItem =
                    new AbaConnectContainerTaskTransactionDocumentLineItem();
                string tmp2 = row["BruttoBetrag"].ToString().Replace(",", ".");
                decimal Bo = Convert.ToDecimal(tmp2, CultureInfo.InvariantCulture);

                lineItem.Number = lineItemCounter;
                // Line amounts are the rounded gross amounts. They are negated for credit notes to
                // match the negated header.
                if (isGutschrift)
                {
                    lineItem.Amount = Math.Round(Bo, 2) * -1;
                    lineItem.KeyAmount = Math.Round(Bo, 2) * -1;
                }
                else
                {
                    lineItem.Amount = Math.Round(Bo, 2);
                    lineItem.KeyAmount = Math.Round(Bo, 2);
                }

                lineItem.mode = "'SAVE'";
                // The cost centre and revenue account come from the course pool when isKurs is
                // set, otherwise from the tariff. On any failure, such as a missing reference or a
                // non-numeric value, the cost centre is set to 0 and CreditAccount keeps whatever
                // it had.
                try
                {
                    if (isKurs)
                    {
                        lineItem.CreditCostCentre1 =
                            Convert.ToInt32(cT.ReferenzTeilnehmerTarif.GuidIDFromCourse.KursIDReftblKursPool
                                .KostenstelleGrundumsatz);
                        lineItem.CreditAccount = (UInt16)Convert.ToInt32(cT.ReferenzTeilnehmerTarif.GuidIDFromCourse
                            .KursIDReftblKursPool.ErloeskontoGrundumsatz);
                    }
                    else
                    {
                        lineItem.CreditCostCentre1 =
                            Convert.ToInt32(cT.ReferenzTeilnehmerTarif.RefIDToTarif.KostenstelleGrundumsatz);
                        lineItem.CreditAccount =
                            (UInt16)Convert.ToInt32(cT.ReferenzTeilnehmerTarif.RefIDToTarif.ErloeskontoGrundumsatz);
                    }
                }
                catch
                {
                    lineItem.CreditCostCentre1 = 0;
                }

                string ust = row["UST"].ToString();
                // The tax code is found by an exact string match of the row's UST text against the
                // mapper's MWSTSatz. The text must be formatted exactly like the mapper entries.
                // If no entry matches, mwst is null and the line gets tax code 0.
                MWSTKontenMapper mwst = Kontenrahmen.MWSTKontoMapper.FirstOrDefault(c => c.MWSTSatz == ust);
                lineItem.TaxMethod = 2;
                lineItem.TaxCode = (UInt16)Convert.ToInt32(mwst?.MWSTCode);
                lineItem.TaxIncluded = 2;
                // The tax validity date is the document date, the same date used for the header's
                // ledger dates.
                lineItem.TaxDateValidFrom = cT.dokErstelltAm.Date;

                if (ProduktKey.Length > 60)
                {
                    lineItem.Text = ProduktKey.Substring(0, 59);
                }
                else
                {
                    lineItem.Text = ProduktKey;
                }

                toSaveList.Add(lineItem);
                lineItemCounter++;
            }

            inv.LineItem = toSaveList.ToArray();

            AbaConnectContainerTaskTransactionDocumentAddressData Adresse =
                new AbaConnectContainerTaskTransactionDocumentAddressData();

            // Address data comes from the orderer's first address entry if one exists. Otherwise
            // only the names are filled and the other fields are blanked.
            if (((XPBaseCollection)cT.Besteller.TeilnehmerAdresse).Count > 0)
            {
                var currUserAdress = cT.Besteller.TeilnehmerAdresse[0];
                // The code name is the first 16 characters with spaces removed afterwards, so it
                // can be shorter. Example: "Van der Berg Müller" gives "Van der Berg Mül" and then
                // "VanderBergMül".
                if (cT.Besteller.Nachname.Length > 16)
                {
                    Adresse.CodeName =
                        cT.Besteller.Nachname.Substring(0, 16)
                            .Replace(" ", "");
                }
                else
                {
                    Adresse.CodeName =
                        cT.Besteller.Nachname
                            .Replace(" ", "");
                }

                Adresse.Name = cT.Besteller.Nachname;
                Adresse.FirstName = cT.Besteller.Vorname;
                Adresse.Line2 = currUserAdress.Strasse + " " + currUserAdress.Hausnummer;

                // Street and house number must fit in 49 characters. The street is cut to 48 minus
                // the house number's length. Example: with "12a", at most 45 street characters
                // plus space plus 3 equals 49. Math.Max keeps the cut length from going negative,
                // and Math.Min keeps it within the street's length.
                if (Adresse.Line2.Length > 49)
                {
                    int lenStrasse = currUserAdress.Strasse.Length;
                    string lenHausnummer = currUserAdress.Hausnummer;
                    string newStrasse = currUserAdress.Strasse
                        .Substring(0, Math.Min(lenStrasse, Math.Max(0, 48 - lenHausnummer.Length)));
                    Adresse.Line2 = newStrasse + " " + lenHausnummer;
                }

                Adresse.Line3 = "";
                try
                {
                    // A postal code that is not numeric or fails conversion becomes 0.
                    Adresse.ZIP = (UInt16)Convert.ToInt32(currUserAdress.PLZ);
                }
                catch
                {
                    Adresse.ZIP = 0;
                }

                // Country and language are fixed values for every address built from an address
                // entry.
                Adresse.Country = "CH";
                Adresse.City = currUserAdress.Ort;
                Adresse.Language = "D";
                Adresse.mode = "'SAVE'";
                inv.AddressData = Adresse;
            }
            else
            {
                if (cT.Besteller.Nachname.Length > 16)
                {
                    Adresse.CodeName =
                        cT.Besteller.Nachname.Substring(0, 16)
                            .Replace(" ", "");
                }
                else
                {
                    Adresse.CodeName =
                        cT.Besteller.Nachname
                            .Replace(" ", "");
                }

                Adresse.Name = cT.Besteller.Nachname;
                Adresse.FirstName = cT.Besteller.Vorname;
                Adresse.Line2 = string.Empty;
                Adresse.Line3 = "";
                Adresse.ZIP = (UInt16)0;
                Adresse.Country = "";
                Adresse.City = "";
                Adresse.Language = "D";
                Adresse.mode = "'SAVE'";
                inv.AddressData = Adresse;
            }

            // Each call adds exactly one transaction, carrying the document.
            AbaConnectContainerTaskTransaction trans = new AbaConnectContainerTaskTransaction();
            trans.Document = inv;
            transactionList.Add(trans);

            #endregion
        }

        /// <summary>
        /// Creates one AbaConnect payment transaction for a paid entry. It is tied to the invoice
        /// by GroupForSummaryInt, dated by bezahltAm and numbered with the shared lfdNummer, which
        /// this method does not advance.
        /// </summary>
        private void erstelleDatenzeileXSDSChemaZahlungen(DataTable dtUST, tblCashTermine cT, string ProduktKey,
            datensatzVerarbeitung verarbeitung, string belegkreis, string belegnummer,
            List<AbaConnectContainerTaskTransaction> transactionList, bool isKurs)
        {
            bool isGutschrift = cT.IsGutschrift;

            AbaConnectContainerTaskTransactionPayment p = new AbaConnectContainerTaskTransactionPayment();
            p.mode = "'SAVE'";
            p.PaymentType = PropertiesClass.PaymentTypeZahlungen;
            p.PaymentCode = PropertiesClass.PaymentCodeZahlungen;
            p.CustomerNumber = (UInt16)getDebitorenNummer(cT.Besteller.DisplayName);
            p.DocumentNumber = cT.GroupForSummaryInt;
            p.Number = lfdNummer;
            p.PaymentDate = cT.bezahltAm.Date;
            p.CompanyPaymentCentreNumber = 3;
            // The payment amount is CashBetrag as it is, without the two-decimal rounding used for
            // document amounts.
            p.KeyAmount = cT.CashBetrag;

            AbaConnectContainerTaskTransaction trans = new AbaConnectContainerTaskTransaction();
            trans.Payment = p;
            transactionList.Add(trans);
        }

        /// <summary>
        /// Creates an offset payment for a credit note. The payment is linked to the original
        /// invoice's document number and references the credit note's own group via
        /// PaymentReferenceDocumentNumber.
        /// </summary>
        private void erstelleDatenzeileXSDSchemaVerrechnungen(DataTable dtUST, tblCashTermine cT, string ProduktKey,
            datensatzVerarbeitung verarbeitung, string belegkreis, string belegnummer,
            List<AbaConnectContainerTaskTransaction> transactionList, bool isKurs)
        {
            bool isGutschrift = cT.IsGutschrift;
            AbaConnectContainerTaskTransactionPayment p = new AbaConnectContainerTaskTransactionPayment();
            p.mode = "'SAVE'";
            p.PaymentType = PropertiesClass.PaymentTypeVerrechnungen;
            p.PaymentCode = PropertiesClass.PaymentCodeVerrechnungen;
            p.CustomerNumber = (UInt16)getDebitorenNummer(cT.Besteller.DisplayName);

            // With no original invoice ID (zero or below), DocumentNumber keeps its default. If
            // the ID is set but the lookup finds nothing, it is set to 0 explicitly.
            if (cT.UrsprungsrechungsID > 0)
            {
                // The original is fetched through XpoDefault.Session, not through the session the
                // credit note was loaded from.
                tblCashTermine GutschriftDerursprungsrechnung =
                    XpoDefault.Session.GetObjectByKey<tblCashTermine>(cT.UrsprungsrechungsID);

                if (GutschriftDerursprungsrechnung != null)
                {
                    p.DocumentNumber = GutschriftDerursprungsrechnung.GroupForSummaryInt;
                }
                else
                {
                    p.DocumentNumber = 0;
                }

                // If the original invoice is already marked processed, no transaction is added at
                // all.
                if (GutschriftDerursprungsrechnung != null && GutschriftDerursprungsrechnung.isProcessedCashTermine)
                {
                    return; //bereits verarbeitet da Gutschrift selber verrechnet wird
                }
            }

            p.Number = lfdNummer;
            // The offset is dated by the entry's creation date, not by a payment date.
            p.PaymentDate = cT.dateCreateCashTermine.Date;
            p.CompanyPaymentCentreNumber = 0;
            p.PaymentReferenceDocumentNumber = cT.GroupForGutschrift;
            p.KeyAmount = cT.CashBetrag;

            AbaConnectContainerTaskTransaction trans = new AbaConnectContainerTaskTransaction();
            trans.Payment = p;
            transactionList.Add(trans);
        }

        #endregion
    }
}

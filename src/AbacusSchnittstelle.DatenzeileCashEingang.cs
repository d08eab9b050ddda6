/*
 * Turns the cash payments of one cash appointment into debit booking rows and adds them, as one
 * invoice, to allBookingInformation. If the appointment holds a list of payment statuses, each
 * status not yet transferred and dated within dateMin to dateMax gives one row. Otherwise a single
 * row is built from the total cash amount and payment date. With Entwertung set, each exported
 * status is flagged, written back and saved, so later runs skip it. Rows collect in a local
 * oneInvoice, which is added only if it holds at least one row.
 */
using System;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Microsoft.Win32;
using DevExpress.XtraEditors.Repository;
using K3Daten;
using DevExpress.Utils;
using DevExpress.Xpo;


namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm
    {

        // Cashzahlung erstellt eine Zeile Eingang im Abacus
        private void erstelleDatenzeileCashEingang(DataTable dtUST, tblCashTermine cT, string ProduktKey, datensatzVerarbeitung verarbeitung, string belegkreis, string belegnummer, bool Entwertung = false)
        {
            oneInvoice oneInvoice = new oneInvoice();
            // The status list is read from cT.paymentAmountStatus; an empty list sends the
            // appointment down the single-row path below instead.
            var payedAmountStatus = cT.getPaymentAmountStatusList(cT.paymentAmountStatus);

            if (payedAmountStatus.Data.Count > 0)
            {
                foreach (var _status in payedAmountStatus.Data)
                {
                    // Skipping payments already flagged keeps a rerun with Entwertung from booking
                    // the same payment twice.
                    if (_status.isTransferedToAccounting == false)
                    {

                        // Both bounds are inclusive, so a payment dated exactly dateMin or dateMax
                        // is exported.
                        if (_status.dateOfPayment >= dateMin && _status.dateOfPayment <= dateMax)
                        {
                            BuchungsstapelAbacus buchungsstapelAbacus = new BuchungsstapelAbacus();


                            // Value date and entry date are both the payment day, turned into text
                            // by DateTime.ToString with the current culture.
                            buchungsstapelAbacus.ValueDate = _status.dateOfPayment.Date.ToString();
                            buchungsstapelAbacus.KeyCurrency = PropertiesClass.AbacusKeyCurrency;
                            buchungsstapelAbacus.Client = PropertiesClass.MandantenNummer;
                            buchungsstapelAbacus.Division = PropertiesClass.Division;
                            buchungsstapelAbacus.DebitCredit = "D";
                            buchungsstapelAbacus.EntryDate = _status.dateOfPayment.Date.ToString();
                            buchungsstapelAbacus.Currency = PropertiesClass.AbacusKeyCurrency;
                            // Amount and KeyAmount carry the same value, since booking currency
                            // and key currency are the same setting.
                            buchungsstapelAbacus.Amount = Convert.ToDecimal(getCurVal(_status.payedAmount)).ToString();
                            buchungsstapelAbacus.KeyAmount = Convert.ToDecimal(getCurVal(_status.payedAmount)).ToString();
                            // The bank account comes from the account used for this single
                            // payment, not from the appointment as in the single-row path.
                            buchungsstapelAbacus.Account = getBankKonto(_status.usedAccount).ToString();

                            buchungsstapelAbacus.BookingLevel1 = "0";
                            buchungsstapelAbacus.BookingLevel2 = "0";
                            buchungsstapelAbacus.BookingLevel3 = "0";

                            buchungsstapelAbacus.Text1 = ProduktKey;
                            buchungsstapelAbacus.Text2 = belegkreis + belegnummer;
                            buchungsstapelAbacus.DocumentNumber = belegnummer;
                            buchungsstapelAbacus.TaxAccount = "0";
                            buchungsstapelAbacus.SingleCount = "0";
                            // debKonto is a form-level field, so every row of the run uses the
                            // counter-account it holds at call time.
                            buchungsstapelAbacus.GegenKonto = debKonto.ToString();

                            oneInvoice.invoiceDataSet.Add(buchungsstapelAbacus.createBookingData());


                            if (Entwertung)
                            {
                                // The flag is set on the item in payedAmountStatus.Data and
                                // reaches the appointment only through the write-back on the next
                                // line.
                                _status.isTransferedToAccounting = true;
                                // The whole list is written back and saved inside the loop, once
                                // for each exported payment.
                                cT.setPaymentAmountStatusList(payedAmountStatus);
                                //Replikation
                                if (globaleWerte.Instance().nutzeReplikation)
                                {
                                    streamHelper.setReplikationsEintraege(replikationsStatus.propClass.Cashtermin, replikationsStatus.repStatus.update, cT.repGuid);
                                }

                                // Saving after each payment keeps a flagged status stored even if
                                // a later payment in the loop fails.
                                cT.Save();
                                // A plain session writes on Save; a UnitOfWork writes on commit,
                                // and a failing commit ends the export rather than leaving the
                                // exported payment unmarked.
                                if (cT.Session is UnitOfWork unitOfWork)
                                    unitOfWork.CommitChanges();
                            }
                        }


                    }
                }
            }
            else
            {


                // Without status entries the appointment is booked once with CashBetrag and
                // bezahltAm, with no date-range check and no transferred flag.
                BuchungsstapelAbacus buchungsstapelAbacus = new BuchungsstapelAbacus();

                buchungsstapelAbacus.ValueDate = cT.bezahltAm.Date.ToString();
                buchungsstapelAbacus.KeyCurrency = PropertiesClass.AbacusKeyCurrency;
                buchungsstapelAbacus.Client = PropertiesClass.MandantenNummer;
                buchungsstapelAbacus.Division = PropertiesClass.Division;
                buchungsstapelAbacus.DebitCredit = "D";
                buchungsstapelAbacus.EntryDate = cT.bezahltAm.Date.ToString();
                buchungsstapelAbacus.Currency = PropertiesClass.AbacusKeyCurrency;
                buchungsstapelAbacus.Amount = Convert.ToDecimal(getCurVal(cT.CashBetrag)).ToString();
                buchungsstapelAbacus.KeyAmount = Convert.ToDecimal(getCurVal(cT.CashBetrag)).ToString();
                buchungsstapelAbacus.Account = getBankKonto(cT).ToString();

                buchungsstapelAbacus.BookingLevel1 = "0";
                buchungsstapelAbacus.BookingLevel2 = "0";
                buchungsstapelAbacus.BookingLevel3 = "0";

                buchungsstapelAbacus.Text1 = ProduktKey;
                buchungsstapelAbacus.Text2 = belegkreis + belegnummer;
                buchungsstapelAbacus.DocumentNumber = belegnummer;
                buchungsstapelAbacus.TaxAccount = "0";
                buchungsstapelAbacus.SingleCount = "0";
                buchungsstapelAbacus.GegenKonto = debKonto.ToString();

                // For a credit note, account and counter-account swap, while DebitCredit stays
                // "D".
                if (cT.IsGutschrift)
                {
                    buchungsstapelAbacus.Account = debKonto.ToString();
                    buchungsstapelAbacus.GegenKonto = getBankKonto(cT).ToString();
                }


                oneInvoice.invoiceDataSet.Add(buchungsstapelAbacus.createBookingData());
            }
            // If every status was skipped or fell outside the range, nothing is added for this
            // appointment.
            if (oneInvoice.invoiceDataSet.Count > 0) allBookingInformation.KompletteBuchungen.Add(oneInvoice.createInvoiceDataSet());




        }
    }
}

/*
 * Resets the accounting-transfer markers of payment records for one chosen booking month and year,
 * and shows a list of partial payments; the partial class also disposes its designer components.
 * The reset handler checks the date mode and the selections, asks for confirmation, then looks up
 * the month's day range in the Monate table. It clears the markers in three passes: records found
 * by batch number or by a date field, wrappers paid in the range, and partial-payment items paid
 * in the range. Each record is saved and committed on its own.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;

namespace AbacusSchnittstelle {
    partial class AbacusSchnittstelle {
        /// <summary>
        /// Designer components are released only on an explicit dispose (disposing is true), while
        /// the base form is always disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace AbacusSchnittstelle {
    
    
    /// <summary>
    ///Schinttstelle zu ABACUS
    ///</summary>
    public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm {
        private void simpleButton1_Click(object sender, System.EventArgs e) {
            // A reset is refused outright when the interface dates invoices by document creation.
            if (PropertiesClass.SchnittstellenDatumsEintrag == PropertiesForAbacus.rechnungsdatumModus.nutzeDatumDokumentenErstellung) {

                DevExpress.XtraEditors.XtraMessageBox.Show(this,"nicht möglich!");
            } else {

                // Answering No leaves every record untouched.
                if (DevExpress.XtraEditors.XtraMessageBox.Show(this, "Möchten Sie die Daten des ausgewählten Monats zurücksetzen?", "FRAGE", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes) {
                    System.DateTime dateMinThisYear;
                    System.DateTime dateMaxThisYear;
                    DevExpress.Xpo.UnitOfWork uow = new DevExpress.Xpo.UnitOfWork();
                    string deltime = string.Empty;
                    string deltimeMax = string.Empty;
                    var h = new Header();

                    // The year is checked before the month, so only one missing selection is
                    // reported per click.
                    if (cboBuchungsJahre.SelectedItem == null || cboBuchungsJahre.SelectedItem.ToString() == string.Empty) {
                        System.Windows.Forms.MessageBox.Show(AbacusSchnittstelle.TLS_Jahrauswählen);
                    } else if (cboBuchungsMonat.SelectedItem == null || cboBuchungsMonat.SelectedItem.ToString() == string.Empty) {
                        System.Windows.Forms.MessageBox.Show(AbacusSchnittstelle.TLS_Monatauswählen);

                        #region --- die Daten des aktuellen Monats  anhand des Buchungsmonats ermitteln ---
                        // die Datumsbereiche aus der Liste ermitteln 
                        // dafür reicht der Monat nicht aus, da der Februar noch nach abgefragt werden muss, 
                        // ob dieser nach 28.02. oder 29.02. endet
                        // in den Zeilen 'd1' und 'd2' habe ich die ermittelte Zeit eingetragen
                    } else {

                        // The loop does not break, so if several rows carry the selected month
                        // name, the values from the last one win.
                        foreach (System.Data.DataRow item in this.Monate.Rows) {
#pragma warning disable PADR002 // Fehlende Verwaltung für ausgelösten Ausnahmen.
                            // Column 2 holds the month name matched against the selection; columns
                            // 3 and 4 hold the start and end day texts, and columns 0 and 1 the
                            // prefixes for the header range.
                            if (item[2].ToString() == cboBuchungsMonat.SelectedItem.ToString()) {
                                // The year is appended after a dot, so a column-3 text of 01.02
                                // with year 2023 is parsed as 01.02.2023 under the current
                                // culture.
                                this.d1 = System.DateTime.Parse(item[3].ToString() + "." + cboBuchungsJahre.SelectedItem.ToString());
                                // For February in a non-leap year the end date is forced to the
                                // 28th: for 2023 it becomes 28.02.2023, while for 2024 the
                                // column-4 text is used.
                                if (!System.DateTime.IsLeapYear(System.Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString())) &&
                                cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar"))
                                    this.d2 = System.DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                                else
                                    this.d2 = System.DateTime.Parse(item[4].ToString() + cboBuchungsJahre.SelectedItem.ToString());

                                deltime = item[3].ToString();
                                deltimeMax = item[4].ToString();
                                // The header range is the year text followed by the row's column 0
                                // or column 1 text, and the label reads "RE", the month name and
                                // the year.
                                h.Datum_von = cboBuchungsJahre.SelectedItem.ToString() + item[0].ToString();
                                h.Datum_bis = cboBuchungsJahre.SelectedItem.ToString() + item[1].ToString();
                                h.Bezeichnung = "RE "
                                + item[2].ToString()
                                + " " + cboBuchungsJahre.SelectedItem.ToString();
                            }
#pragma warning restore PADR002 // Fehlende Verwaltung für ausgelösten Ausnahmen.

                        }
                        // The bounds used by the queries below are rebuilt from the stored day
                        // texts. The year goes through Convert.ToInt16, so a non-numeric year
                        // throws here.
                        dateMinThisYear = System.DateTime.Parse(deltime + System.Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());
                                        if (!System.DateTime.IsLeapYear(System.Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString())) &&
                                        cboBuchungsMonat.SelectedItem.ToString().ToLower().Contains("februar"))
                                            dateMaxThisYear = System.DateTime.Parse("28.02." + cboBuchungsJahre.SelectedItem.ToString());
                                        else
                            dateMaxThisYear = System.DateTime.Parse(deltimeMax + System.Convert.ToInt16(cboBuchungsJahre.SelectedItem.ToString()).ToString());

                        // Reload fetches the current rows from the data store before filtering.
                        var cc = new DevExpress.Xpo.XPCollection<K3Daten.tblCashTermine>(uow);
                        cc.Reload();
                        System.Collections.Generic.IEnumerable<K3Daten.tblCashTermine> cw = null;
                        // With a positive StapelID, every record of that batch is reset, whatever
                        // its date or Mahnstufe.
                        if (this.StapelID > 0) {
                            cw = from cash in cc
                                 where cash.BuchhaltungsstapelNummer == this.StapelID
                                 select cash;
                        } else {
                            // Datum muss nach Abacus-Setting gewählt werden
                            if (this.PropertiesClass.SchnittstellenDatumsEintrag == PropertiesForAbacus.rechnungsdatumModus.nutzeDatumAusfuehrungstermin) {
                                cw = from cash in cc
                                     where cash.Ausfuehrungstermin >= dateMinThisYear
                                     && cash.Ausfuehrungstermin <= dateMaxThisYear
                                     && cash.Mahnstufe == 0
                                     select cash;
                            } else {
                                cw = from cash in cc
                                     where cash.dokErstelltAm >= dateMinThisYear
                                     && cash.dokErstelltAm <= dateMaxThisYear
                                     && cash.Mahnstufe == 0
                                     select cash;
                            }
                        }

                        // ToList takes a snapshot first, so the loop can change the batch number
                        // the filter tests without changing which records are visited.
                        var cashs = cw.ToList();
                        foreach(var cash in cashs) {
                            // The transfer flag, the batch number and the batch date are all
                            // cleared together, so the record no longer belongs to any batch.
                            cash.inBuchhaltungUebertragen = false;
                            cash.BuchhaltungsstapelNummer = 0;
                            cash.BuchhaltungsstapelDatum = System.DateTime.MinValue;
                                cash.Save();
                            uow.CommitChanges();
                        }

                        IEnumerable<K3Daten.Data.cashTermineWrapper> cs = null;
                        // The second pass works on the loader's cached wrapper list and selects
                        // entries paid within the month range.
                        cs = from cash in K3Daten.Data.CashLoaders.Instance().cashWrapperListBuchhaltung
                                 where cash.bezahltAm >= dateMinThisYear
                                 && cash.bezahltAm <= dateMaxThisYear
                                 && cash.Mahnstufe == 0
                                 select cash;
                        foreach (var cash in cs) {
                                // The cash-box flag is cleared on both the wrapper and its record,
                                // then the wrapper is refreshed from the saved record.
                                cash.inBuchhaltungUebertragenKasse = false;
                                cash.Datensatz.inBuchhaltungUebertragenKasse = false;
                                cash.Datensatz.Save();
                                K3Daten.Data.CashLoaders.updateCashTerminToWrapper(cash, cash.Datensatz);
                                uow.CommitChanges();
                            }

                            cs = null;
                        // Wrappers are chosen here without a date filter; the month range is
                        // applied to each partial-payment item instead.
                        cs = from cash in K3Daten.Data.CashLoaders.Instance().cashWrapperListBuchhaltung
                                 where cash.hasPaymentAmountItems == true
                                 && cash.Mahnstufe == 0
                                 select cash;
                        foreach (var cash in cs) {
                                var CPaymentAmountStatusListNew = cash.Datensatz.getPaymentAmountStatusList(cash.Datensatz.paymentAmountStatus);
                                if (CPaymentAmountStatusListNew.Data.Count > 0) {
                                foreach (K3Daten.paymentAmountStatus item in CPaymentAmountStatusListNew.Data) {
                                    // Only items already marked as transferred and paid within the
                                    // range are reset; other items keep their state.
                                    if (item.isTransferedToAccounting && item.dateOfPayment >= dateMinThisYear && item.dateOfPayment <= dateMaxThisYear) {
                                        item.isTransferedToAccounting = false;
                                    }
                                }
                                // The edited list is written back onto the record before saving,
                                // otherwise the item changes would not be stored.
                                cash.Datensatz.setPaymentAmountStatusList(CPaymentAmountStatusListNew);
                                cash.Datensatz.Save();
                                uow.CommitChanges();
                            }
                            // Every matched wrapper is refreshed, including those whose item list
                            // was empty.
                            K3Daten.Data.CashLoaders.updateCashTerminToWrapper(cash, cash.Datensatz);
                        }
                    #endregion
                }
            }
            }
        }

        private void simpleButton2_Click(object sender, System.EventArgs e) {
            IEnumerable<K3Daten.Data.cashTermineWrapper> c = null;
            
            c = from cash in K3Daten.Data.CashLoaders.Instance().cashWrapperListBuchhaltung
                where cash.hasPaymentAmountItems == true
                && cash.Mahnstufe == 0
                select cash;
            // Items from all wrappers with Mahnstufe 0 are collected, with no filter on date or
            // transfer state.
            List<K3Daten.paymentAmountStatus> pList = new List<K3Daten.paymentAmountStatus>();
            foreach (var cash in c) {
                var CPaymentAmountStatusListNew = cash.Datensatz.getPaymentAmountStatusList(cash.Datensatz.paymentAmountStatus);
                    if (CPaymentAmountStatusListNew.Data.Count > 0) {
                    foreach (K3Daten.paymentAmountStatus item in CPaymentAmountStatusListNew.Data) {
                        pList.Add(item);
                    }
                }
            }

            // The dialog is shown modally and disposed by the using block once it closes.
            using (Teilzahlungsliste frm = new Teilzahlungsliste(pList)) {
                frm.ShowDialog(this);
            }
        }
    }
}

#pragma warning restore 1591

/*
 * Imports payment results from an XML file into open cash items and exports payment and
 * credit-offset batches as XML files, all as event handlers of one form. The import matches each
 * payment to unprocessed items by document number, records partial payments or closes the item,
 * writes a semicolon report to a log file and raises notes for items that were already cancelled.
 * Each export handler resets lfdNummer to 1, calls a build method, names the file from the year
 * and month combos plus a timestamp, and passes the name to a save method. The two "MitEntwertung"
 * exports then read the form's container and append one line per transaction to the payments log.
 * Re-exports of a chosen batch set aktuellerMonat, UsePredefienedStapel and StapelID before
 * building and reset the last two afterwards.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using K3Daten;
using K3Daten.Data;
using DevExpress.Xpo;
using System.Linq;
using Datenbank.Login;
using K3.classes;
using System.Collections.Generic;
using System.Text;

namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : XtraForm
    {
        private void btnImportZahlungsdaten_Click(object sender, EventArgs e)
        {
            // Collects matched items whose entwertet flag is set so that notes can be raised after
            // the loop; an item matched by several payments is added once per match.
            List<tblCashTermine> alreadyCanceled = new List<tblCashTermine>();
            root xmlZahlungen = null;
            fileZahlungsEingangsDoku = PropertiesClass.PathToAbacusK3ZahlungseingangsLogFile;

            // Collects one line per booked payment in the form amount;document number;kind, where
            // kind is teil, rest or komplett.
            String csvReport = String.Empty;
            XPQuery<tblCashTermine> pendingCashTermine = new XPQuery<tblCashTermine>(XpoDefault.Session);
            // The unprocessed items are loaded once, before the file is chosen; items closed
            // during the loop below stay in this list.
            List<tblCashTermine> listPendingCashTermine = pendingCashTermine.Where(c => c.isProcessedCashTermine == false).ToList();
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = Path.Combine(streamHelper.AssemblyDirectory, "documents");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(root));

                    // The reader is closed also when Deserialize throws; the exception then leaves
                    // the handler.
                    // DTD processing is ignored and no resolver is set, so the file cannot pull in
                    // external entities or documents.
                    using (StreamReader sr = new StreamReader(dlg.FileName))
                    using (XmlReader xr = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                    {
                        xmlZahlungen = (root)serializer.Deserialize(xr);
                    }
                }
            }

            // Reached with null when the dialog was cancelled, so nothing is changed or logged.
            if (xmlZahlungen == null) return;

            foreach (rootPayment pay in xmlZahlungen.Payment)
            {
                // A payment's document number can match either the summary group or the credit
                // group, so both kinds of item are booked by the same file.
                var entwertungen = listPendingCashTermine.Where(c => c.GroupForSummaryInt == pay.DocumentNumber || c.GroupForGutschrift == pay.DocumentNumber);
                foreach (tblCashTermine cashTermin in entwertungen)
                {
                    // Reload takes the stored state, so the cancelled flag and the payment list
                    // below reflect the database rather than the list loaded above.
                    cashTermin.Reload();
                    // Cancelled items are only noted here; they are still booked by the branches
                    // below.
                    if (cashTermin.entwertet == true)
                    {
                        alreadyCanceled.Add(cashTermin);
                    }
                    // DocumentCompleted 0 books a partial payment; every other value is treated as
                    // the final payment.
                    if (pay.DocumentCompleted == 0)  //Teilzahlung
                    {
                        CPaymentAmountStatusList amountList = cashTermin.getPaymentAmountStatusList(cashTermin.paymentAmountStatus);
                        // An entry with the same date and amount means this payment was imported
                        // before, so importing a file twice adds nothing.
                        var list = amountList.Data.Where(p => p.dateOfPayment == pay.PaymentDate && p.payedAmount == pay.Amount);
                        if (!list.Any())
                        {
                            paymentAmountStatus nPayment = new paymentAmountStatus();
                            nPayment.additionalDescription = "Teilzahlung";
                            nPayment.dateOfPayment = pay.PaymentDate;
                            nPayment.documentationByUser = "AbacusToK3 " + frm_login.Instance().User;
                            nPayment.isTransferedToAccounting = true;
                            nPayment.payedAmount = pay.Amount;
                            nPayment.usedAccount = publicProperties.Instance().PropertiesClass.KontonummerDesUnternehmens;
                            amountList.Data.Add(nPayment);
                            cashTermin.setPaymentAmountStatusList(amountList);
                            cashTermin.Save();
                            // Only newly recorded partial payments reach the report; skipped
                            // duplicates leave no line.
                            csvReport +=pay.Amount.ToString()+ ";" + cashTermin.GroupForSummaryInt.ToString()+";teil" + Environment.NewLine;
                        }
                    }
                    else //Restzahlung
                    {
                        // Earlier partial payments decide whether the final payment is checked
                        // against a remaining sum or closes the item as is.
                        if (cashTermin.getPaymentAmountStatusList(cashTermin.paymentAmountStatus).Data.Count > 0) //Es gibt schon Teilzahlungen!
                        {
                            CPaymentAmountStatusList amountList = cashTermin.getPaymentAmountStatusList(cashTermin.paymentAmountStatus);
                            decimal totalPayedAmount = amountList.totalPayedAmount;
                            decimal remainingSum = cashTermin.CashBetrag - totalPayedAmount;
                            // The payment passes when it exceeds the remaining sum by less than
                            // 0.05. Example: CashBetrag 100, 60 already paid, remaining 40; 40.03
                            // passes, 40.10 does not and the item stays open. Payments below the
                            // remaining sum give a negative difference and also pass.
                            if (pay.Amount- remainingSum < 0.05m)
                            {
                                paymentAmountStatus nPayment = new paymentAmountStatus();
                                nPayment.additionalDescription = "Restzahlung";
                                nPayment.dateOfPayment = pay.PaymentDate;
                                nPayment.documentationByUser = "AbacusToK3 " + frm_login.Instance().User;
                                nPayment.isTransferedToAccounting = true;
                                nPayment.payedAmount = pay.Amount;
                                nPayment.usedAccount = publicProperties.Instance().PropertiesClass.KontonummerDesUnternehmens;
                                amountList.Data.Add(nPayment);
                                cashTermin.setPaymentAmountStatusList(amountList);
                                cashTermin.isProcessedCashTermine = true;
                                cashTermin.inBuchhaltungUebertragenKasse = true;
                                cashTermin.bezahltAm = pay.PaymentDate;
                                // The import marker and payment date are appended to the existing
                                // process text, so earlier markers are kept.
                                cashTermin.ProcessIDCashTermine = cashTermin.ProcessIDCashTermine +  "AbacusToK3 " + pay.PaymentDate.ToShortDateString() + " ";
                                csvReport += pay.Amount.ToString() + ";" + cashTermin.GroupForSummaryInt.ToString() + ";rest" + Environment.NewLine;
                                cashTermin.Save();
                            }                            
                        }
                        else //Es wurde nur eine Restzahlung geleistet
                        {
                            // Without earlier partial payments the item is closed without adding
                            // an entry to its payment list.
                            cashTermin.isProcessedCashTermine = true;
                            cashTermin.bezahltAm = pay.PaymentDate;
                            cashTermin.inBuchhaltungUebertragenKasse = true;
                            cashTermin.ProcessIDCashTermine = cashTermin.ProcessIDCashTermine + "AbacusToK3 " + pay.PaymentDate.ToShortDateString() + " ";
                            // The report takes the item's CashBetrag rather than the paid amount,
                            // and uses the credit group number when it is positive, otherwise the
                            // summary group.
                            if (cashTermin.GroupForGutschrift > 0) csvReport += cashTermin.CashBetrag.ToString() + ";" + cashTermin.GroupForGutschrift.ToString() + ";komplett" + Environment.NewLine;
                            else         csvReport += cashTermin.CashBetrag.ToString() + ";" + cashTermin.GroupForSummaryInt.ToString() + ";komplett" + Environment.NewLine;
                            cashTermin.Save();
                        }
                    }
                }

            }
            // The report is written even when empty; writeFZahlungseingang swallows write errors,
            // so the note step below still runs.
            writeFZahlungseingang(csvReport);

            //hier Stornierte Rechnungen ermitteln
            if (alreadyCanceled.Count > 0)
            {
                // Gathers every note's headline and text for a single message box at the end.
                String notizText=string.Empty;
                foreach (tblCashTermine sel in alreadyCanceled)
                {
                    tblNotizen notiz = new tblNotizen();
                    notiz.datensatzID = sel.AutoIDCashTermin;
                    notiz.Headline = "Zahlungseingang einer Stornierten Rechnung:  " + sel.GroupForSummaryInt.ToString();
                    // Reads participant and course through ReferenzTeilnehmerTarif and
                    // RefToTeilnehmer, so each cancelled item needs both references set.
                    notiz.Notiz = "Teilnehmer: " + sel.ReferenzTeilnehmerTarif.RefToTeilnehmer.DisplayName + "\r\nKursnummer: " + sel.ReferenzTeilnehmerTarif.Kursnummer + "\r\nBitte überprüfen Sie, ob eine Rücküberweisung nötig wird";
                    notiz.notizAufgenommenVon = "AbacusToK3";
                    notiz.notizQuelle = tblNotizen.notizGrund.ZahlungseingangEntwertet;
                    notiz.notizZeit = DateTime.Now;
                    notiz.IsStartseitenEintrag = true;
                    notiz.wichtigkeit = 9;
                    notiz.assignedTo = frm_login.Instance().User;
                    notiz.deadLineDate = DateTime.Now;
                    notiz.Save();
                    // Adding the saved note to the shared note collection makes it visible in
                    // loaded lists without a reload.
                    CashLoaders.Instance().xpNotizen.Add(notiz);
                    notizText = notizText + notiz.Headline + " " + notiz.Notiz + Environment.NewLine;


                    // Every loaded wrapper for the same item gets a marker: 2 if the note is done,
                    // otherwise 1.
                    foreach (cashTermineWrapper cash in CashLoaders.Instance().cashWrapperList.Where(c => c.AutoIDCashTermin == sel.AutoIDCashTermin))
                    {
                        if (notiz.notizErledigt) cash.Hinweis = 2;
                        else cash.Hinweis = 1;
                    }
                }
                if (!string.IsNullOrEmpty(notizText))
                {
                    XtraMessageBox.Show(this, TLS_Überweisungenregistriert + Environment.NewLine + notizText);
                }                
            }
        }

        private void btnCheckForGutschriftsverrechnung_Click(object sender, EventArgs e)
        {
            // The running number restarts at 1 for every export run.
            lfdNummer = 1;
            this.createBuchungsstapelXSDSchemaVerrechnung(false, false);
            // Dots are stripped from the short date and colons from the short time, joined by an
            // underscore; a time of 14:35 becomes 1435.
            String TimeStamp = DateTime.Today.ToShortDateString();
            String TimeStampZeit = DateTime.Now.ToShortTimeString();
            TimeStampZeit = TimeStampZeit.Replace(":", "");
            TimeStamp = TimeStamp.Replace(".", "") + "_" + TimeStampZeit;
            // The empty catch swallows every error, including a missing year or month selection,
            // so nothing is saved and no message appears.
            try
            {
                String HeadLine = "AbacusExportGutschriftsverrechnungProbe" + cboBuchungsJahre.SelectedItem.ToString() + cboBuchungsMonat.SelectedItem.ToString() + TimeStamp + ".xml";

                speichereContainer(HeadLine);
            }
            catch
            { }
        }
        

        private void btnGetZahlungenProbe_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            this.createBuchungsstapelXSDSchemaZahlungen(false, false);
            String TimeStamp = DateTime.Today.ToShortDateString();
            String TimeStampZeit = DateTime.Now.ToShortTimeString();
            TimeStampZeit = TimeStampZeit.Replace(":", "");
            TimeStamp = TimeStamp.Replace(".", "") + "_" + TimeStampZeit;
            try
            {
                String HeadLine = "AbacusExportEingangZahlungenProbe" + cboBuchungsJahre.SelectedItem.ToString() + cboBuchungsMonat.SelectedItem.ToString() + TimeStamp + ".xml";

                speichereContainer(HeadLine);
            }
            catch
            { }
        }

        private void btnAbacusXMLZahlungenMitEntwertung_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            // Clearing both lists before the build leaves them holding only the items of this run.
            processedCash.Clear();
            processedCashKassenbuch.Clear();
            this.createBuchungsstapelXSDSchemaZahlungen(true, false);
            String TimeStamp = DateTime.Today.ToShortDateString();
            String TimeStampZeit = DateTime.Now.ToShortTimeString();
            TimeStampZeit = TimeStampZeit.Replace(":", "");
            TimeStamp = TimeStamp.Replace(".", "") + "_" + TimeStampZeit;
            try
            {
                String HeadLine = "AbacusExportEingangZahlungen" + cboBuchungsJahre.SelectedItem.ToString() + cboBuchungsMonat.SelectedItem.ToString() + TimeStamp + ".xml";

                String fileName = speichereContainer(HeadLine);
                // Reads the form's container after it has been saved, so the log lists the
                // transactions that went into the written file.
                foreach (AbaConnectContainerTaskTransaction trans in container.Task.Transaction)
                {
                    // Log fields: customer number, document number, payment date, key amount,
                    // current time and the saved file name after "File:".
                    string csvLine = trans.Payment.CustomerNumber.ToString() + ";" + trans.Payment.DocumentNumber.ToString() + ";" + trans.Payment.PaymentDate.ToShortDateString() + ";" +
                        trans.Payment.KeyAmount.ToString() + ";" + DateTime.Now.ToString() + ";File:" + fileName;
                    writeFZahlungen(csvLine);
                }
            }
            catch (NullReferenceException)
            {
                // Without a year or month nothing was built, and the export has said so.
            }
            catch (Exception ex)
            {
                // The items are stamped already, so a file or log that could not be written is
                // reported.
                MessageBox.Show(ex.Message);
            }
         }

        private void btnAbacusXMLGutschriftenMitEntwertung_Click(object sender, EventArgs e)
        {
            lfdNummer = 1;
            // The processed lists are not cleared here, unlike the payment export above.
            this.createBuchungsstapelXSDSchemaVerrechnung(true, false);
            String TimeStamp = DateTime.Today.ToShortDateString();
            String TimeStampZeit = DateTime.Now.ToShortTimeString();
            TimeStampZeit = TimeStampZeit.Replace(":", "");
            TimeStamp = TimeStamp.Replace(".", "") + "_" + TimeStampZeit;
            try
            {
                String HeadLine = "AbacusExportGutschriftsverrechnung" + cboBuchungsJahre.SelectedItem.ToString() + cboBuchungsMonat.SelectedItem.ToString() + TimeStamp + ".xml";

                String fileName = speichereContainer(HeadLine);
                foreach (AbaConnectContainerTaskTransaction trans in container.Task.Transaction)
                {
                    string csvLine = trans.Payment.CustomerNumber.ToString() + ";" + trans.Payment.DocumentNumber.ToString() + ";" + trans.Payment.PaymentDate.ToShortDateString() + ";" +
                        trans.Payment.KeyAmount.ToString() + ";" + DateTime.Now.ToString() + ";File:" + fileName;
                    writeFZahlungen(csvLine);
                }
            }
            catch (NullReferenceException)
            {
                // Without a year or month nothing was built, and the export has said so.
            }
            catch (Exception ex)
            {
                // The items are stamped already, so a file or log that could not be written is
                // reported.
                MessageBox.Show(ex.Message);
            }
            
        }


        /// <summary>
        /// File.AppendText creates the log when it is missing; write errors reach the caller.
        /// </summary>
        public void writeF(String text)
        {
            using (StreamWriter w = File.AppendText(fileTracker))
            {
                Log(text, w);
            }
        }

        /// <summary>
        /// Errors reach the export handlers, whose general catch shows the message.
        /// </summary>
        public void writeFZahlungen(String text)
        {
            using (StreamWriter w = File.AppendText(fileTrackerZahlungen))
            {
                Log(text, w);
            }
        }


        

        /// <summary>
        /// Errors are swallowed, so a log that cannot be written never stops the import.
        /// </summary>
        public void writeFZahlungseingang(String text)
        {
            try
            {
                using (StreamWriter w = File.AppendText(fileZahlungsEingangsDoku))
                {
                    Log(text, w);
                }
            }
            catch { }
        }
        /// <summary>
        /// Writes the message followed by a line break; the import report already ends with one, so
        /// a blank line follows each report.
        /// </summary>
        public void Log(String logMessage, TextWriter w)
        {
            w.WriteLine("{0}",  logMessage);
        }
        /// <summary>
        /// Echoes every remaining line of the reader to the console until the end of the stream.
        /// </summary>
        public void DumpLog(StreamReader r)
        {
            string line;
            while ((line = r.ReadLine()) != null)
            {
                Console.WriteLine(line);
            }
        }

        private void AbacusSchnittstelle_VisibleChanged(object sender, EventArgs e)
        {
            // startApp runs only on the first visibility change; later showing or hiding skips it.
            if (!Loaded)
            {
                startApp();
                Loaded = true;
            }
        }


        private void cboStapelAuswählen_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 throws when the combo text is not a number.
            this.StapelID = System.Convert.ToInt32(cboStapelAuswählen.Text);
            // The first wrapper with this batch number supplies the date; with none, the label
            // keeps its previous text.
            var stapelInformation = CashLoaders.Instance().cashWrapperList.Where(c => c.BuchhaltungsstapelNummer == this.StapelID).FirstOrDefault();
            if (stapelInformation != null)
            {
                lblSTapelVom.Text = stapelInformation.BuchhaltungsstapelDatum.ToShortDateString();
            }
        }

        private void btnHoleStapelNAchAuswahl_Click(object sender, EventArgs e)
        {
            // These form fields are set before the build call and reset at the end of the handler.
            aktuellerMonat = false;
            UsePredefienedStapel = true;
            StapelID = System.Convert.ToInt32(cboStapelAuswählen.Text);
            this.createBuchungsstapelXSDSchema(false, false);
            String TimeStamp = DateTime.Today.ToShortDateString();
            String TimeStampZeit = DateTime.Now.ToShortTimeString();
            TimeStampZeit = TimeStampZeit.Replace(":", "");
            TimeStamp = TimeStamp.Replace(".", "") + "_" + TimeStampZeit;
            try
            {
                // The name still uses the year and month combos, so the swallowed error below also
                // covers a missing selection.
                String HeadLine = "AbacusExport" + cboBuchungsJahre.SelectedItem.ToString() + cboBuchungsMonat.SelectedItem.ToString() + TimeStamp + "ReExport" + ".xml";

                speichereContainer(HeadLine);
            }
            catch
            { }
            // Runs after the swallowed save, so the fields return to default whether or not the
            // file was written; an exception from the build above leaves them set.
            UsePredefienedStapel = false;
            StapelID = 0;
        }

        private void btnHoleStapelNAchAuswahl1_Click(object sender, EventArgs e)
        {
            aktuellerMonat = false;
            UsePredefienedStapel = true;
            StapelID = System.Convert.ToInt32(cboStapelAuswählen1.Text);
            // Uses the batch build and save pair, and the file name comes from the batch number,
            // so the year and month combos are not read.
            this.createBuchungsstapel(true, false);
            String TimeStamp = DateTime.Today.ToShortDateString();
            String TimeStampZeit = DateTime.Now.ToShortTimeString();
            TimeStampZeit = TimeStampZeit.Replace(":", "");
            TimeStamp = TimeStamp.Replace(".", "") + "_" + TimeStampZeit;
            try
            {
                String HeadLine = "AbacusExport Stapel" + StapelID.ToString() + " - " + TimeStamp + "ReExport" + ".xml";
                speichereBuchungsstapel(HeadLine, true);
            }
            catch
            { }
            UsePredefienedStapel = false;
            StapelID = 0;
        }
        private void cboStapelAuswählen1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same as the first batch combo, but for the second combo and its label.
            this.StapelID = System.Convert.ToInt32(cboStapelAuswählen1.Text);
            var stapelInformation = CashLoaders.Instance().cashWrapperList.Where(c => c.BuchhaltungsstapelNummer == this.StapelID).FirstOrDefault();
            if (stapelInformation != null)
            {
                lblSTapelVom1.Text = stapelInformation.BuchhaltungsstapelDatum.ToShortDateString();
            }
        }
    }
}

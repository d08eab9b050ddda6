/*
 * Loads every booking row from the default XPO session into display wrappers and loads all notes
 * into a collection. The loaded lists and notes sit on one shared instance, which is created on
 * its first Instance() call. loadCashTermineBuchhaltung queries the rows and hands each one to
 * updateCashTerminToWrapper, which copies the fields the lists show. XpoDefault.Session must
 * already be set up by a DBConnect before loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;

namespace K3Daten.Data
{
    /// <summary>
    /// Eine Buchung mit den Werten, die die Listen des Programms zeigen
    /// </summary>
    public class cashTermineWrapper
    {
        /// <summary>
        /// The row itself; the fields below are snapshots taken by updateCashTerminToWrapper and do
        /// not follow later edits of the row until it is called again.
        /// </summary>
        public tblCashTermine Datensatz { get; set; }
        public int AutoIDCashTermin { get; set; }
        public int BuchhaltungsstapelNummer { get; set; }
        public DateTime BuchhaltungsstapelDatum { get; set; }
        public int Mahnstufe { get; set; }
        public DateTime bezahltAm { get; set; }
        public bool inBuchhaltungUebertragenKasse { get; set; }
        /// <summary>
        /// True when the row's partial-payment text parses to at least one payment; empty or null
        /// text gives false.
        /// </summary>
        public bool hasPaymentAmountItems { get; set; }

        /// <summary>
        /// Hinweis in der Liste: 1 offene Notiz, 2 erledigte Notiz
        /// </summary>
        public int Hinweis { get; set; }
    }

    /// <summary>
    /// Lädt die Buchungen und Notizen für die Listen des Programms
    /// </summary>
    public class CashLoaders
    {
        private static CashLoaders _instance;

        /// <summary>
        /// Created on the first call and returned unchanged afterwards.
        /// </summary>
        public static CashLoaders Instance()
        {
            return _instance ?? (_instance = new CashLoaders());
        }

        public List<cashTermineWrapper> cashWrapperList { get; set; } = new List<cashTermineWrapper>();
        /// <summary>
        /// Filled by copying cashWrapperList, so it is a separate list holding the same wrapper
        /// objects: reordering one list leaves the other alone, but editing a wrapper shows in
        /// both.
        /// </summary>
        public List<cashTermineWrapper> cashWrapperListBuchhaltung { get; set; } = new List<cashTermineWrapper>();
        public XPCollection<tblNotizen> xpNotizen { get; set; }

        /// <summary>
        /// Lädt alle Buchungen in beide Listen und die Notizen
        /// </summary>
        public void loadCashTermineBuchhaltung()
        {
            // ToList runs the query first, so the Select with a statement body runs in memory
            // rather than being translated by XPO.
            cashWrapperList = new XPQuery<tblCashTermine>(XpoDefault.Session).ToList().Select(c =>
            {
                var wrapper = new cashTermineWrapper();
                updateCashTerminToWrapper(wrapper, c);
                return wrapper;
            }).ToList();
            cashWrapperListBuchhaltung = new List<cashTermineWrapper>(cashWrapperList);
            // Replaces the previous collection with an unfiltered one over all notes of the
            // default session.
            xpNotizen = new XPCollection<tblNotizen>(XpoDefault.Session);
        }

        public static void updateCashTerminToWrapper(cashTermineWrapper wrapper, tblCashTermine cash)
        {
            wrapper.Datensatz = cash;
            wrapper.AutoIDCashTermin = cash.AutoIDCashTermin;
            wrapper.BuchhaltungsstapelNummer = cash.BuchhaltungsstapelNummer;
            wrapper.BuchhaltungsstapelDatum = cash.BuchhaltungsstapelDatum;
            wrapper.Mahnstufe = cash.Mahnstufe;
            wrapper.bezahltAm = cash.bezahltAm;
            wrapper.inBuchhaltungUebertragenKasse = cash.inBuchhaltungUebertragenKasse;
            // Parses the payment text here, so an entry that fails to parse throws and stops the
            // whole load.
            wrapper.hasPaymentAmountItems = cash.getPaymentAmountStatusList(cash.paymentAmountStatus).Data.Count > 0;
        }
    }
}

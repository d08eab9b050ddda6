/*
 * Holds process-wide default revenue account numbers for two chart-of-account schemes, grouped by
 * the region names SKR03 and SKR04. Each one is a static string behind a public get/set property.
 * Setting any of them changes the value for every caller in the process, with no check on format
 * or length.
 */
namespace AbacusSchnittstelle
{
    class StandardKontorahmen
    {
        #region SKR03
        /// <summary>
        /// Static, so a value set through ErloesKonto19 stays in place until it is set again, for
        /// all code that reads it.
        /// </summary>
        private static string _ErloesKonto19 = "8400";
        public static string ErloesKonto19
        {
            get { return _ErloesKonto19; }
            set { _ErloesKonto19 = value; }
        }
        private static string _ErloesKonto7 = "8300";
        public static string ErloesKonto7
        {
            get { return _ErloesKonto7; }
            set { _ErloesKonto7 = value; }
        }
        private static string _ErloesKonto0 = "8100";
        public static string ErloesKonto0
        {
            get { return _ErloesKonto0; }
            set { _ErloesKonto0 = value; }
        }
        private static string _ErloesKontoEG = "8125";
        public static string ErloesKontoEG
        {
            get { return _ErloesKontoEG; }
            set { _ErloesKontoEG = value; }
        }
        #endregion
        #region SKR04
        /// <summary>
        /// These SKR04 defaults are the SKR03 numbers with the leading 8 changed to 4, e.g. 8400
        /// becomes 4400; each pair is stored and set on its own.
        /// </summary>
        private static string _ErloesKonto19SKR04 = "4400";
        public static string ErloesKonto19SKR04
        {
            get { return _ErloesKonto19SKR04; }
            set { _ErloesKonto19SKR04 = value; }
        }
        private static string _ErloesKonto7SKR04 = "4300";
        public static string ErloesKonto7SKR04
        {
            get { return _ErloesKonto7SKR04; }
            set { _ErloesKonto7SKR04 = value; }
        }
        private static string _ErloesKonto0SKR04 = "4100";
        public static string ErloesKonto0SKR04
        {
            get { return _ErloesKonto0SKR04; }
            set { _ErloesKonto0SKR04 = value; }
        }
        private static string _ErloesKontoEGSKR04 = "4125";
        public static string ErloesKontoEGSKR04
        {
            get { return _ErloesKontoEGSKR04; }
            set { _ErloesKontoEGSKR04 = value; }
        }
        #endregion
    }
}

/*
 * Holds account-number settings as a plain bag of read/write properties: bank and cash accounts,
 * revenue accounts in a plain and an SKR04-named set, debtor and creditor number ranges, one
 * debtor number per initial letter plus one for special characters, several flags, and three
 * mapping lists. One shared copy is reached through the static Instance property, which creates it
 * on first read, while the public constructor still allows independent copies. Nothing here
 * validates or cross-checks values; callers read and write fields directly through the accessors.
 * Attributes on the lists and the letter properties only affect how designer tools such as a
 * PropertyGrid present them.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;

namespace AbacusSchnittstelle
{
    /// <summary>
    /// With formatter-based serialization every instance field is written, including lists still
    /// null because their getters were never called; the static _instance is not part of the stored
    /// state.
    /// </summary>
    [Serializable]
    public class CKontenRahmen : IDisposable
    {
        private bool _NutzeKontenrahmenErlöskonten = false;
        private string _ErloesKonto8;

        /// <summary>
        /// Stays null until KontonummernOpos is first read, so a serialized copy may carry null
        /// here instead of an empty list.
        /// </summary>
        private System.ComponentModel.BindingList<CKontonummernOposListe> _KontonummernOpos = null;

        /// <summary>
        /// Lets a PropertyGrid open the standard collection editor for adding and removing entries,
        /// instead of showing the list as one read-only value.
        /// </summary>
        [System.ComponentModel.Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
        public System.ComponentModel.BindingList<CKontonummernOposListe> KontonummernOpos
        {
            get
            {
                // A first read creates an empty list. After that, every read returns that same
                // list, so items added through the getter are kept.
                if (_KontonummernOpos == null)
                    _KontonummernOpos = new System.ComponentModel.BindingList<CKontonummernOposListe>();

                return _KontonummernOpos;
            }
            // Null is accepted. The next read then returns a new empty list rather than the one
            // that was replaced.
            set { _KontonummernOpos = value; }
        }

        /// <summary>
        /// These three start as null, while the revenue accounts below start as empty strings. A
        /// check for an unset account must handle both cases.
        /// </summary>
        private string _IndikatorenBankkontoBuchung;
        private string _KontoRücklastschrift;
        private string _KontoMahngebuehren;
        /// <summary>
        /// All 27 per-letter debtor numbers start at 0, and this class never checks or derives
        /// them.
        /// </summary>
        private int _Sonderzeichen_Debitoren = 0;
        private int _Z_Debitoren = 0;
        private int _Y_Debitoren = 0;
        private int _X_Debitoren = 0;
        private int _W_Debitoren = 0;
        private int _V_Debitoren = 0;
        private int _U_Debitoren = 0;
        private int _T_Debitoren = 0;
        private int _S_Debitoren = 0;
        private int _R_Debitoren = 0;
        private int _Q_Debitoren = 0;
        private int _P_Debitoren = 0;
        private int _O_Debitoren = 0;
        private int _N_Debitoren = 0;
        private int _M_Debitoren = 0;
        private int _L_Debitoren = 0;
        private int _K_Debitoren = 0;
        private int _J_Debitoren = 0;
        private int _I_Debitoren = 0;
        private int _H_Debitoren = 0;
        private int _G_Debitoren = 0;
        private int _F_Debitoren = 0;
        private int _E_Debitoren = 0;
        private int _D_Debitoren = 0;
        private int _C_Debitoren = 0;
        private int _B_Debitoren = 0;
        private int _A_Debitoren = 0;
        private bool _NutzeDebitorenAutomatikkonto = false;
        /// <summary>
        /// Static, so it is shared by the whole process and separate from any object made with the
        /// constructor.
        /// </summary>
        private static CKontenRahmen _instance = null;

        private System.ComponentModel.BindingList<MWSTKontenMapper> _MWSTKontoMapper = null;
        private bool _NutzeAutomatischesDebitorenSetzen = false;
        private bool _USTIdAufnahmePflichtBeiInnergemeinschaftlichenAdressen = false;
        /// <summary>
        /// Stored as an int, unlike the string account numbers. A leading zero or a non-numeric
        /// account cannot be kept here, and callers must convert it when comparing with the string
        /// fields.
        /// </summary>
        private int _MWSTKonto = 2007;
        private string _ErloesKontoPauschalMWSt = "3016";
        private string _KassenKontoBar = "1000";
        private string _Bankkonto = "1010";
        /// <summary>
        /// An empty string is the default for several revenue accounts, so they hold no account
        /// until a caller assigns one.
        /// </summary>
        private string _ErloesKonto19 = "";
        private string _ErloesKonto7 = "";
        private string _ErloesKonto0 = "3014";
        private string _ErloesKontoEG = "";
        //SKR04 Konten
        private string _BankkontoSKR04 = "1010";
        private string _ErloesKonto19SKR04 = "";
        private string _ErloesKonto7SKR04 = "";
        private string _ErloesKonto0SKR04 = "";
        private string _ErloesKontoEGSKR04 = "";
        /// <summary>
        /// The range bounds all start at 0, and nothing enforces that a lower bound stays at or
        /// below its upper bound. A range of 0..0 is simply what callers see before setup.
        /// </summary>
        private int _DebitorenKontenUntergrenzeUnternehmensIntern = 0;
        private int _DebitorenKontenObergrenzeUnternehmensIntern = 0;
        private int _DebitorenKontenUntergrenze = 0;
        private int _DebitorenKontenObergrenze = 0;
        private int _KreditorenKontenUntergrenze = 0;
        private int _KreditorenKontenObergrenze = 0;
        private System.ComponentModel.BindingList<MWSTMapper> _MWSTErloesKontenMapper = null;

        /// <summary>
        /// Defaults come only from the field initializers above. The constructor does not touch
        /// _instance, so new CKontenRahmen() never replaces the shared copy.
        /// </summary>
        public CKontenRahmen()
        {
        }

        /// <summary>
        /// The first read creates the shared object with default values. Every later read returns
        /// that same object, so a change made through it is seen by all code using Instance.
        /// </summary>
        public static CKontenRahmen Instance   // Property
        {
            get
            {
                // Creation happens here, on the first read, not at type load.
                if (_instance == null)
                {
                    _instance = new CKontenRahmen();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Same lazy pattern and collection-editor support as KontonummernOpos, holding
        /// MWSTKontenMapper entries.
        /// </summary>
        [System.ComponentModel.Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(UITypeEditor))]
        public System.ComponentModel.BindingList<MWSTKontenMapper> MWSTKontoMapper
        {
            get
            {
                // Null after construction or after assigning null, so a fresh empty list is made
                // and stored.
                if (_MWSTKontoMapper == null)
                    _MWSTKontoMapper = new System.ComponentModel.BindingList<MWSTKontenMapper>();

                return _MWSTKontoMapper;
            }
            set { _MWSTKontoMapper = value; }
        }

        /// <summary>
        /// These accessors pass values straight through. Any string, including null or an empty
        /// string, replaces the default without checks.
        /// </summary>
        public string Bankkonto { get => _Bankkonto; set => _Bankkonto = value; }
        public string KassenKontoBar { get => _KassenKontoBar; set => _KassenKontoBar = value; }
        public string KontoMahngebuehren { get => _KontoMahngebuehren; set => _KontoMahngebuehren = value; }
        public string IndikatorenBankkontoBuchung { get => _IndikatorenBankkontoBuchung; set => _IndikatorenBankkontoBuchung = value; }
        public string KontoRücklastschrift { get => _KontoRücklastschrift; set => _KontoRücklastschrift = value; }
        public string ErloesKonto8 { get => _ErloesKonto8; set => _ErloesKonto8 = value; }
        public int MWSTKonto { get => _MWSTKonto; set => _MWSTKonto = value; }
        public string ErloesKontoPauschalMWSt { get => _ErloesKontoPauschalMWSt; set => _ErloesKontoPauschalMWSt = value; }
        public string ErloesKonto19 { get => _ErloesKonto19; set => _ErloesKonto19 = value; }
        public string ErloesKonto7 { get => _ErloesKonto7; set => _ErloesKonto7 = value; }
        public string ErloesKonto0 { get => _ErloesKonto0; set => _ErloesKonto0 = value; }
        public string ErloesKontoEG { get => _ErloesKontoEG; set => _ErloesKontoEG = value; }
        public string BankkontoSKR04 { get => _BankkontoSKR04; set => _BankkontoSKR04 = value; }
        public string ErloesKonto19SKR04 { get => _ErloesKonto19SKR04; set => _ErloesKonto19SKR04 = value; }
        public string ErloesKonto7SKR04 { get => _ErloesKonto7SKR04; set => _ErloesKonto7SKR04 = value; }
        public string ErloesKonto0SKR04 { get => _ErloesKonto0SKR04; set => _ErloesKonto0SKR04 = value; }
        public string ErloesKontoEGSKR04 { get => _ErloesKontoEGSKR04; set => _ErloesKontoEGSKR04 = value; }
        public int DebitorenKontenUntergrenzeUnternehmensIntern { get => _DebitorenKontenUntergrenzeUnternehmensIntern; set => _DebitorenKontenUntergrenzeUnternehmensIntern = value; }
        public int DebitorenKontenObergrenzeUnternehmensIntern { get => _DebitorenKontenObergrenzeUnternehmensIntern; set => _DebitorenKontenObergrenzeUnternehmensIntern = value; }
        public int DebitorenKontenUntergrenze { get => _DebitorenKontenUntergrenze; set => _DebitorenKontenUntergrenze = value; }
        public int DebitorenKontenObergrenze { get => _DebitorenKontenObergrenze; set => _DebitorenKontenObergrenze = value; }
        public int KreditorenKontenUntergrenze { get => _KreditorenKontenUntergrenze; set => _KreditorenKontenUntergrenze = value; }
        public int KreditorenKontenObergrenze { get => _KreditorenKontenObergrenze; set => _KreditorenKontenObergrenze = value; }
        /// <summary>
        /// Four switches, all false by default. This class only stores them and gives them no
        /// behaviour of its own.
        /// </summary>
        public bool nutzeAutomatischesDebitorenSetzen { get => _NutzeAutomatischesDebitorenSetzen; set => _NutzeAutomatischesDebitorenSetzen = value; }
        public bool USTIdAufnahmePflichtBeiInnergemeinschaftlichenAdressen { get => _USTIdAufnahmePflichtBeiInnergemeinschaftlichenAdressen; set => _USTIdAufnahmePflichtBeiInnergemeinschaftlichenAdressen = value; }
        public bool nutzeDebitorenAutomatikkonto { get => _NutzeDebitorenAutomatikkonto; set => _NutzeDebitorenAutomatikkonto = value; }
        public bool nutzeKontenrahmenErlöskonten { get => _NutzeKontenrahmenErlöskonten; set => _NutzeKontenrahmenErlöskonten = value; }

        #region Debitoren
        #region Debitorenkonten
        /// <summary>
        /// The Category attribute groups the letter properties under one heading in a PropertyGrid.
        /// Properties without it fall into the grid's default group.
        /// </summary>
        [System.ComponentModel.Category("Debitorenkonten")]
        public int A_Debitoren { get => _A_Debitoren; set => _A_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int B_Debitoren { get => _B_Debitoren; set => _B_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int C_Debitoren { get => _C_Debitoren; set => _C_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int D_Debitoren { get => _D_Debitoren; set => _D_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int E_Debitoren { get => _E_Debitoren; set => _E_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int F_Debitoren { get => _F_Debitoren; set => _F_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int G_Debitoren { get => _G_Debitoren; set => _G_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int H_Debitoren { get => _H_Debitoren; set => _H_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int I_Debitoren { get => _I_Debitoren; set => _I_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int J_Debitoren { get => _J_Debitoren; set => _J_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int K_Debitoren { get => _K_Debitoren; set => _K_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int L_Debitoren { get => _L_Debitoren; set => _L_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int M_Debitoren { get => _M_Debitoren; set => _M_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int N_Debitoren { get => _N_Debitoren; set => _N_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int O_Debitoren { get => _O_Debitoren; set => _O_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int P_Debitoren { get => _P_Debitoren; set => _P_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int Q_Debitoren { get => _Q_Debitoren; set => _Q_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int R_Debitoren { get => _R_Debitoren; set => _R_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int S_Debitoren { get => _S_Debitoren; set => _S_Debitoren = value; }
        [System.ComponentModel.Category("Debitorenkonten")]
        public int T_Debitoren { get => _T_Debitoren; set => _T_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int U_Debitoren { get => _U_Debitoren; set => _U_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int V_Debitoren { get => _V_Debitoren; set => _V_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int W_Debitoren { get => _W_Debitoren; set => _W_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int X_Debitoren { get => _X_Debitoren; set => _X_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int Y_Debitoren { get => _Y_Debitoren; set => _Y_Debitoren = value; }

        [System.ComponentModel.Category("Debitorenkonten")]
        public int Z_Debitoren { get => _Z_Debitoren; set => _Z_Debitoren = value; }

        /// <summary>
        /// Holds the number for names outside A to Z, next to the 26 letter entries. Like them, it
        /// starts at 0.
        /// </summary>
        [System.ComponentModel.Category("Debitorenkonten")]
        public int Sonderzeichen_Debitoren { get => _Sonderzeichen_Debitoren; set => _Sonderzeichen_Debitoren = value; }
        #endregion
        #endregion

        /// <summary>
        /// Same lazy creation as the other two lists, but without the Editor attribute, so designer
        /// tools use their default display for it.
        /// </summary>
        public System.ComponentModel.BindingList<MWSTMapper> MWSTErloesKontenMapper
        {
            get
            {
                // Replaces a missing list with an empty one, so reads never return null, even
                // right after a null was assigned.
                if (_MWSTErloesKontenMapper == null)
                    _MWSTErloesKontenMapper = new System.ComponentModel.BindingList<MWSTMapper>();
                return _MWSTErloesKontenMapper;
            }
            set { _MWSTErloesKontenMapper = value; }
        }

        /// <summary>
        /// Empty, so disposing releases nothing and resets no values. Disposing the shared Instance
        /// leaves it fully usable and still returned by later reads.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

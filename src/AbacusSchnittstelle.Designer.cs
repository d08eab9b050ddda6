using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

using DevExpress.Xpo;

namespace AbacusSchnittstelle
{
    public partial class AbacusSchnittstelle : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Builds the layout tree; buttons on items set to LayoutVisibility.Never stay hidden
        /// whatever their own Visible value, so showing one needs both changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            this.btnLoadProps = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.lblSTapelVom = new DevExpress.XtraEditors.LabelControl();
            this.btnHoleStapelNAchAuswahl = new DevExpress.XtraEditors.SimpleButton();
            this.cboStapelAuswählen = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnAbacusXMLGutschriftenMitEntwertung = new DevExpress.XtraEditors.SimpleButton();
            this.btnAbacusXMLZahlungenMitEntwertung = new DevExpress.XtraEditors.SimpleButton();
            this.btnCheckForGutschriftsverrechnungProbe = new DevExpress.XtraEditors.SimpleButton();
            this.btnImportZahlungsdaten = new DevExpress.XtraEditors.SimpleButton();
            this.btnGetZahlungenProbe = new DevExpress.XtraEditors.SimpleButton();
            this.btnBankUndKassenabgleich2013 = new DevExpress.XtraEditors.SimpleButton();
            this.btnDatenAbholen2013 = new DevExpress.XtraEditors.SimpleButton();
            this.btnKassenUndBankabgleichProbe2013 = new DevExpress.XtraEditors.SimpleButton();
            this.btnProbestapel2013 = new DevExpress.XtraEditors.SimpleButton();
            this.btnInitDatabase = new DevExpress.XtraEditors.SimpleButton();
            this.btnBuchungsstapelProbeSpeichern = new DevExpress.XtraEditors.SimpleButton();
            this.btnGenerateStammdaten = new DevExpress.XtraEditors.SimpleButton();
            this.btnSaveStammdaten = new DevExpress.XtraEditors.SimpleButton();
            this.btnKontoAbgleich = new DevExpress.XtraEditors.SimpleButton();
            this.btnAktuelleDatenAbholen = new DevExpress.XtraEditors.SimpleButton();
            this.btnBuchungsstapelSpeichern = new DevExpress.XtraEditors.SimpleButton();
            this.btnKontoAbgleichProbe = new DevExpress.XtraEditors.SimpleButton();
            this.btnletzteDatenabholenProbe = new DevExpress.XtraEditors.SimpleButton();
            this.btnOpenKontenrahmen = new DevExpress.XtraEditors.SimpleButton();
            this.btnBuchungsstapelProbe = new DevExpress.XtraEditors.SimpleButton();
            this.cboBuchungsJahre = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cboBuchungsMonat = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnBuchungsstapelerzeugen = new DevExpress.XtraEditors.SimpleButton();
            this.cboStapelAuswählen1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnHoleStapelNAchAuswahl1 = new DevExpress.XtraEditors.SimpleButton();
            this.lblSTapelVom1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroupAbacusAll = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemButtonAccountSettings = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnLoadProps = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemcboBuchungsJahre = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemcboBuchungsMonat = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonSaveBookingStack = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonTestSaveFile = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonSaveCoreData = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonCreateCoreData = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonInitDatabase = new DevExpress.XtraLayout.LayoutControlItem();
            this.tabbedControlGroup1 = new DevExpress.XtraLayout.TabbedControlGroup();
            this.layoutControlGroupVersion2011 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup2011CollectData = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemButtonGetAccountReconciliation = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnAktuelleDatenAbholen = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnBuchungsstapelerzeugen = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            this.emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
            this.layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup2011TestData = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItembtnKontoAbgleichProbe = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnBuchungsstapelProbe = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonTestGetLatestData = new DevExpress.XtraLayout.LayoutControlItem();
            this.splitterItem1 = new DevExpress.XtraLayout.SplitterItem();
            this.layoutControlGroupVersion2013 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup2013TestData = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItemButtonTestBankReconciliation = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonTestBookingStack = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnGetZahlungenProbe = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup2013Export = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItembtnBankUndKassenabgleich2013 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItemButtonBookingStack = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlGroup2013PaymentReconciliation = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItembtnImportZahlungsdaten = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung = new DevExpress.XtraLayout.LayoutControlItem();
            this.xpCollection1 = new DevExpress.Xpo.XPCollection(this.components);
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboStapelAuswählen.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBuchungsJahre.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBuchungsMonat.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboStapelAuswählen1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupAbacusAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonAccountSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnLoadProps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemcboBuchungsJahre)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemcboBuchungsMonat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonSaveBookingStack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestSaveFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonSaveCoreData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonCreateCoreData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonInitDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupVersion2011)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2011CollectData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonGetAccountReconciliation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnAktuelleDatenAbholen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnBuchungsstapelerzeugen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2011TestData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnKontoAbgleichProbe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnBuchungsstapelProbe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestGetLatestData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupVersion2013)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2013TestData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestBankReconciliation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestBookingStack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnCheckForGutschriftsverrechnungProbe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnGetZahlungenProbe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2013Export)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnBankUndKassenabgleich2013)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonBookingStack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2013PaymentReconciliation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnImportZahlungsdaten)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xpCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLoadProps
            // 
            this.btnLoadProps.Location = new System.Drawing.Point(12, 12);
            this.btnLoadProps.Name = "btnLoadProps";
            this.btnLoadProps.Size = new System.Drawing.Size(148, 22);
            this.btnLoadProps.StyleController = this.layoutControl1;
            this.btnLoadProps.TabIndex = 0;
            this.btnLoadProps.Text = "Einstellungen Abacus";
            this.btnLoadProps.Click += new System.EventHandler(this.btnLoadProps_Click);
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.simpleButton2);
            this.layoutControl1.Controls.Add(this.simpleButton1);
            this.layoutControl1.Controls.Add(this.lblSTapelVom);
            this.layoutControl1.Controls.Add(this.btnHoleStapelNAchAuswahl);
            this.layoutControl1.Controls.Add(this.cboStapelAuswählen);
            this.layoutControl1.Controls.Add(this.btnAbacusXMLGutschriftenMitEntwertung);
            this.layoutControl1.Controls.Add(this.btnAbacusXMLZahlungenMitEntwertung);
            this.layoutControl1.Controls.Add(this.btnCheckForGutschriftsverrechnungProbe);
            this.layoutControl1.Controls.Add(this.btnImportZahlungsdaten);
            this.layoutControl1.Controls.Add(this.btnGetZahlungenProbe);
            this.layoutControl1.Controls.Add(this.btnBankUndKassenabgleich2013);
            this.layoutControl1.Controls.Add(this.btnDatenAbholen2013);
            this.layoutControl1.Controls.Add(this.btnKassenUndBankabgleichProbe2013);
            this.layoutControl1.Controls.Add(this.btnProbestapel2013);
            this.layoutControl1.Controls.Add(this.btnInitDatabase);
            this.layoutControl1.Controls.Add(this.btnBuchungsstapelProbeSpeichern);
            this.layoutControl1.Controls.Add(this.btnGenerateStammdaten);
            this.layoutControl1.Controls.Add(this.btnSaveStammdaten);
            this.layoutControl1.Controls.Add(this.btnKontoAbgleich);
            this.layoutControl1.Controls.Add(this.btnAktuelleDatenAbholen);
            this.layoutControl1.Controls.Add(this.btnBuchungsstapelSpeichern);
            this.layoutControl1.Controls.Add(this.btnKontoAbgleichProbe);
            this.layoutControl1.Controls.Add(this.btnletzteDatenabholenProbe);
            this.layoutControl1.Controls.Add(this.btnOpenKontenrahmen);
            this.layoutControl1.Controls.Add(this.btnLoadProps);
            this.layoutControl1.Controls.Add(this.btnBuchungsstapelProbe);
            this.layoutControl1.Controls.Add(this.cboBuchungsJahre);
            this.layoutControl1.Controls.Add(this.cboBuchungsMonat);
            this.layoutControl1.Controls.Add(this.btnBuchungsstapelerzeugen);
            this.layoutControl1.Controls.Add(this.cboStapelAuswählen1);
            this.layoutControl1.Controls.Add(this.btnHoleStapelNAchAuswahl1);
            this.layoutControl1.Controls.Add(this.lblSTapelVom1);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroupAbacusAll;
            this.layoutControl1.Size = new System.Drawing.Size(965, 370);
            this.layoutControl1.TabIndex = 16;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(188, 251);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(352, 22);
            this.simpleButton1.StyleController = this.layoutControl1;
            this.simpleButton1.TabIndex = 29;
            this.simpleButton1.Text = "Monat komplett zurücksetzen";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // lblSTapelVom
            // 
            this.lblSTapelVom.Location = new System.Drawing.Point(753, 234);
            this.lblSTapelVom.Name = "lblSTapelVom";
            this.lblSTapelVom.Size = new System.Drawing.Size(176, 13);
            this.lblSTapelVom.StyleController = this.layoutControl1;
            this.lblSTapelVom.TabIndex = 28;
            this.lblSTapelVom.Text = "labelControl2";
            // 
            // btnHoleStapelNAchAuswahl
            // 
            this.btnHoleStapelNAchAuswahl.Location = new System.Drawing.Point(753, 251);
            this.btnHoleStapelNAchAuswahl.Name = "btnHoleStapelNAchAuswahl";
            this.btnHoleStapelNAchAuswahl.Size = new System.Drawing.Size(176, 22);
            this.btnHoleStapelNAchAuswahl.StyleController = this.layoutControl1;
            this.btnHoleStapelNAchAuswahl.TabIndex = 27;
            this.btnHoleStapelNAchAuswahl.Text = "Stapel nochmal holen";
            this.btnHoleStapelNAchAuswahl.Click += new System.EventHandler(this.btnHoleStapelNAchAuswahl_Click);
            // 
            // cboStapelAuswählen
            // 
            this.cboStapelAuswählen.Location = new System.Drawing.Point(841, 210);
            this.cboStapelAuswählen.Name = "cboStapelAuswählen";
            this.cboStapelAuswählen.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboStapelAuswählen.Size = new System.Drawing.Size(88, 20);
            this.cboStapelAuswählen.StyleController = this.layoutControl1;
            this.cboStapelAuswählen.TabIndex = 26;
            this.cboStapelAuswählen.SelectedIndexChanged += new System.EventHandler(this.cboStapelAuswählen_SelectedIndexChanged);
            // 
            // btnAbacusXMLGutschriftenMitEntwertung
            // 
            this.btnAbacusXMLGutschriftenMitEntwertung.Location = new System.Drawing.Point(188, 132);
            this.btnAbacusXMLGutschriftenMitEntwertung.Name = "btnAbacusXMLGutschriftenMitEntwertung";
            this.btnAbacusXMLGutschriftenMitEntwertung.Size = new System.Drawing.Size(537, 22);
            this.btnAbacusXMLGutschriftenMitEntwertung.StyleController = this.layoutControl1;
            this.btnAbacusXMLGutschriftenMitEntwertung.TabIndex = 25;
            this.btnAbacusXMLGutschriftenMitEntwertung.Text = "2. Gutschriftsverrechnungen";
            this.btnAbacusXMLGutschriftenMitEntwertung.Click += new System.EventHandler(this.btnAbacusXMLGutschriftenMitEntwertung_Click);
            // 
            // btnAbacusXMLZahlungenMitEntwertung
            // 
            this.btnAbacusXMLZahlungenMitEntwertung.Location = new System.Drawing.Point(188, 106);
            this.btnAbacusXMLZahlungenMitEntwertung.Name = "btnAbacusXMLZahlungenMitEntwertung";
            this.btnAbacusXMLZahlungenMitEntwertung.Size = new System.Drawing.Size(537, 22);
            this.btnAbacusXMLZahlungenMitEntwertung.StyleController = this.layoutControl1;
            this.btnAbacusXMLZahlungenMitEntwertung.TabIndex = 24;
            this.btnAbacusXMLZahlungenMitEntwertung.Text = "1. Zahlungen Abholen";
            this.btnAbacusXMLZahlungenMitEntwertung.Click += new System.EventHandler(this.btnAbacusXMLZahlungenMitEntwertung_Click);
            // 
            // btnCheckForGutschriftsverrechnungProbe
            // 
            this.btnCheckForGutschriftsverrechnungProbe.Location = new System.Drawing.Point(753, 132);
            this.btnCheckForGutschriftsverrechnungProbe.Name = "btnCheckForGutschriftsverrechnungProbe";
            this.btnCheckForGutschriftsverrechnungProbe.Size = new System.Drawing.Size(176, 22);
            this.btnCheckForGutschriftsverrechnungProbe.StyleController = this.layoutControl1;
            this.btnCheckForGutschriftsverrechnungProbe.TabIndex = 23;
            this.btnCheckForGutschriftsverrechnungProbe.Text = "2. Gutschriftsverrechnungen Probe";
            this.btnCheckForGutschriftsverrechnungProbe.Click += new System.EventHandler(this.btnCheckForGutschriftsverrechnung_Click);
            // 
            // btnImportZahlungsdaten
            // 
            this.btnImportZahlungsdaten.Location = new System.Drawing.Point(200, 243);
            this.btnImportZahlungsdaten.Name = "btnImportZahlungsdaten";
            this.btnImportZahlungsdaten.Size = new System.Drawing.Size(513, 22);
            this.btnImportZahlungsdaten.StyleController = this.layoutControl1;
            this.btnImportZahlungsdaten.TabIndex = 22;
            this.btnImportZahlungsdaten.Text = "Import Zahlungsdaten";
            this.btnImportZahlungsdaten.Click += new System.EventHandler(this.btnImportZahlungsdaten_Click);
            // 
            // btnGetZahlungenProbe
            // 
            this.btnGetZahlungenProbe.Location = new System.Drawing.Point(753, 106);
            this.btnGetZahlungenProbe.Name = "btnGetZahlungenProbe";
            this.btnGetZahlungenProbe.Size = new System.Drawing.Size(176, 22);
            this.btnGetZahlungenProbe.StyleController = this.layoutControl1;
            this.btnGetZahlungenProbe.TabIndex = 21;
            this.btnGetZahlungenProbe.Text = "1. Zahlungen Abholen Probe";
            this.btnGetZahlungenProbe.Click += new System.EventHandler(this.btnGetZahlungenProbe_Click);
            // 
            // btnBankUndKassenabgleich2013
            // 
            this.btnBankUndKassenabgleich2013.Location = new System.Drawing.Point(188, 184);
            this.btnBankUndKassenabgleich2013.Name = "btnBankUndKassenabgleich2013";
            this.btnBankUndKassenabgleich2013.Size = new System.Drawing.Size(537, 22);
            this.btnBankUndKassenabgleich2013.StyleController = this.layoutControl1;
            this.btnBankUndKassenabgleich2013.TabIndex = 20;
            this.btnBankUndKassenabgleich2013.Text = "Bank und Kassenabgleich";
            this.btnBankUndKassenabgleich2013.Click += new System.EventHandler(this.btnBankUndKassenabgleich2013_Click);
            // 
            // btnDatenAbholen2013
            // 
            this.btnDatenAbholen2013.Location = new System.Drawing.Point(188, 158);
            this.btnDatenAbholen2013.Name = "btnDatenAbholen2013";
            this.btnDatenAbholen2013.Size = new System.Drawing.Size(537, 22);
            this.btnDatenAbholen2013.StyleController = this.layoutControl1;
            this.btnDatenAbholen2013.TabIndex = 19;
            this.btnDatenAbholen2013.Text = "3. Buchungsstapel";
            this.btnDatenAbholen2013.Click += new System.EventHandler(this.btnDatenAbholen2013_Click);
            // 
            // btnKassenUndBankabgleichProbe2013
            // 
            this.btnKassenUndBankabgleichProbe2013.Location = new System.Drawing.Point(753, 184);
            this.btnKassenUndBankabgleichProbe2013.Name = "btnKassenUndBankabgleichProbe2013";
            this.btnKassenUndBankabgleichProbe2013.Size = new System.Drawing.Size(176, 22);
            this.btnKassenUndBankabgleichProbe2013.StyleController = this.layoutControl1;
            this.btnKassenUndBankabgleichProbe2013.TabIndex = 18;
            this.btnKassenUndBankabgleichProbe2013.Text = "Bank und Kassenabgleich Probe";
            this.btnKassenUndBankabgleichProbe2013.Click += new System.EventHandler(this.btnKassenUndBankabgleichProbe2013_Click);
            // 
            // btnProbestapel2013
            // 
            this.btnProbestapel2013.Location = new System.Drawing.Point(753, 158);
            this.btnProbestapel2013.Name = "btnProbestapel2013";
            this.btnProbestapel2013.Size = new System.Drawing.Size(176, 22);
            this.btnProbestapel2013.StyleController = this.layoutControl1;
            this.btnProbestapel2013.TabIndex = 17;
            this.btnProbestapel2013.Text = "3. Buchungsstapel Probe";
            this.btnProbestapel2013.Click += new System.EventHandler(this.btnProbestapel2013_Click);
            // 
            // btnInitDatabase
            // 
            this.btnInitDatabase.Location = new System.Drawing.Point(12, 118);
            this.btnInitDatabase.Name = "btnInitDatabase";
            this.btnInitDatabase.Size = new System.Drawing.Size(148, 22);
            this.btnInitDatabase.StyleController = this.layoutControl1;
            this.btnInitDatabase.TabIndex = 16;
            this.btnInitDatabase.Text = "Init Daten";
            this.btnInitDatabase.Click += new System.EventHandler(this.btnInitDatabase_Click);
            // 
            // btnBuchungsstapelProbeSpeichern
            // 
            this.btnBuchungsstapelProbeSpeichern.Location = new System.Drawing.Point(12, 170);
            this.btnBuchungsstapelProbeSpeichern.Name = "btnBuchungsstapelProbeSpeichern";
            this.btnBuchungsstapelProbeSpeichern.Size = new System.Drawing.Size(148, 22);
            this.btnBuchungsstapelProbeSpeichern.StyleController = this.layoutControl1;
            this.btnBuchungsstapelProbeSpeichern.TabIndex = 10;
            this.btnBuchungsstapelProbeSpeichern.Text = "Probe Datei Speichern";
            this.btnBuchungsstapelProbeSpeichern.Visible = false;
            this.btnBuchungsstapelProbeSpeichern.Click += new System.EventHandler(this.btnBuchungsstapelProbeSpeichern_Click);
            // 
            // btnGenerateStammdaten
            // 
            this.btnGenerateStammdaten.Location = new System.Drawing.Point(12, 222);
            this.btnGenerateStammdaten.Name = "btnGenerateStammdaten";
            this.btnGenerateStammdaten.Size = new System.Drawing.Size(148, 22);
            this.btnGenerateStammdaten.StyleController = this.layoutControl1;
            this.btnGenerateStammdaten.TabIndex = 1;
            this.btnGenerateStammdaten.Text = "Stammdaten erzeugen";
            this.btnGenerateStammdaten.Visible = false;
            this.btnGenerateStammdaten.Click += new System.EventHandler(this.btnGenerateStammdaten_Click);
            // 
            // btnSaveStammdaten
            // 
            this.btnSaveStammdaten.Location = new System.Drawing.Point(12, 196);
            this.btnSaveStammdaten.Name = "btnSaveStammdaten";
            this.btnSaveStammdaten.Size = new System.Drawing.Size(148, 22);
            this.btnSaveStammdaten.StyleController = this.layoutControl1;
            this.btnSaveStammdaten.TabIndex = 2;
            this.btnSaveStammdaten.Text = "Stammdaten speichern";
            this.btnSaveStammdaten.Visible = false;
            this.btnSaveStammdaten.Click += new System.EventHandler(this.btnSaveStammdaten_Click);
            // 
            // btnKontoAbgleich
            // 
            this.btnKontoAbgleich.Location = new System.Drawing.Point(188, 158);
            this.btnKontoAbgleich.Name = "btnKontoAbgleich";
            this.btnKontoAbgleich.Size = new System.Drawing.Size(352, 22);
            this.btnKontoAbgleich.StyleController = this.layoutControl1;
            toolTipTitleItem1.Text = "Kontoabgleich der laufenden unverabeiteten Buchungen";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "mit dieser Option können Sie Daten für den Kontenabgleich zur Probe auslesen.\r\nDer endgültige Export erfolgt allerdings erst nach der Nutzung der entsprechenden Option";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.btnKontoAbgleich.SuperTip = superToolTip1;
            this.btnKontoAbgleich.TabIndex = 15;
            this.btnKontoAbgleich.Text = "Kontoabgleich abholen";
            this.btnKontoAbgleich.Click += new System.EventHandler(this.btnKontoAbgleich_Click);
            // 
            // btnAktuelleDatenAbholen
            // 
            this.btnAktuelleDatenAbholen.Location = new System.Drawing.Point(188, 132);
            this.btnAktuelleDatenAbholen.Name = "btnAktuelleDatenAbholen";
            this.btnAktuelleDatenAbholen.Size = new System.Drawing.Size(352, 22);
            this.btnAktuelleDatenAbholen.StyleController = this.layoutControl1;
            toolTipTitleItem2.Text = "aktuellen Monat exportieren";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "mit dieser Option können Sie Daten des laufenden Monats auslesen.\r\n";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.btnAktuelleDatenAbholen.SuperTip = superToolTip2;
            this.btnAktuelleDatenAbholen.TabIndex = 13;
            this.btnAktuelleDatenAbholen.Text = "letzte Daten abholen";
            this.btnAktuelleDatenAbholen.Click += new System.EventHandler(this.btnAktuelleDatenAbholen_Click);
            // 
            // btnBuchungsstapelSpeichern
            // 
            this.btnBuchungsstapelSpeichern.Location = new System.Drawing.Point(12, 144);
            this.btnBuchungsstapelSpeichern.Name = "btnBuchungsstapelSpeichern";
            this.btnBuchungsstapelSpeichern.Size = new System.Drawing.Size(148, 22);
            this.btnBuchungsstapelSpeichern.StyleController = this.layoutControl1;
            this.btnBuchungsstapelSpeichern.TabIndex = 5;
            this.btnBuchungsstapelSpeichern.Text = "Buchungsstapel Speichern";
            this.btnBuchungsstapelSpeichern.Visible = false;
            this.btnBuchungsstapelSpeichern.Click += new System.EventHandler(this.btnBuchungsstapelSpeichern_Click);
            // 
            // btnKontoAbgleichProbe
            // 
            this.btnKontoAbgleichProbe.Location = new System.Drawing.Point(578, 158);
            this.btnKontoAbgleichProbe.Name = "btnKontoAbgleichProbe";
            this.btnKontoAbgleichProbe.Size = new System.Drawing.Size(351, 22);
            this.btnKontoAbgleichProbe.StyleController = this.layoutControl1;
            toolTipTitleItem3.Text = "Kontoabgleich der laufenden unverabeiteten Buchungen (Probe)";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "mit dieser Option können Sie Daten für den Kontenabgleich zur Probe auslesen.\r\nDer endgültige Export erfolgt allerdings erst nach der Nutzung der entsprechenden Option";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.btnKontoAbgleichProbe.SuperTip = superToolTip3;
            this.btnKontoAbgleichProbe.TabIndex = 14;
            this.btnKontoAbgleichProbe.Text = "Kontoabgleich abholen (Probe)";
            this.btnKontoAbgleichProbe.Click += new System.EventHandler(this.btnKontoAbgleichProbe_Click);
            // 
            // btnletzteDatenabholenProbe
            // 
            this.btnletzteDatenabholenProbe.Location = new System.Drawing.Point(578, 132);
            this.btnletzteDatenabholenProbe.Name = "btnletzteDatenabholenProbe";
            this.btnletzteDatenabholenProbe.Size = new System.Drawing.Size(351, 22);
            this.btnletzteDatenabholenProbe.StyleController = this.layoutControl1;
            toolTipTitleItem4.Text = "aktuellen Monat exportieren";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "mit dieser Option können Sie Daten des laufenden Monats auslesen.\r\nDer endgültige Export erfolgt allerdings erst nach Monatsende mit der Option: Buchungsstapel erzeugen.";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.btnletzteDatenabholenProbe.SuperTip = superToolTip4;
            this.btnletzteDatenabholenProbe.TabIndex = 12;
            this.btnletzteDatenabholenProbe.Text = "letzte Daten abholen (Probe)";
            this.btnletzteDatenabholenProbe.Click += new System.EventHandler(this.btnletzteDatenabholenProbe_Click);
            // 
            // btnOpenKontenrahmen
            // 
            this.btnOpenKontenrahmen.Location = new System.Drawing.Point(164, 12);
            this.btnOpenKontenrahmen.Name = "btnOpenKontenrahmen";
            this.btnOpenKontenrahmen.Size = new System.Drawing.Size(789, 22);
            this.btnOpenKontenrahmen.StyleController = this.layoutControl1;
            this.btnOpenKontenrahmen.TabIndex = 11;
            this.btnOpenKontenrahmen.Text = "Einstellungen Kontenrahmen";
            this.btnOpenKontenrahmen.Click += new System.EventHandler(this.btnOpenKontenrahmen_Click);
            // 
            // btnBuchungsstapelProbe
            // 
            this.btnBuchungsstapelProbe.Location = new System.Drawing.Point(578, 106);
            this.btnBuchungsstapelProbe.Name = "btnBuchungsstapelProbe";
            this.btnBuchungsstapelProbe.Size = new System.Drawing.Size(351, 22);
            this.btnBuchungsstapelProbe.StyleController = this.layoutControl1;
            this.btnBuchungsstapelProbe.TabIndex = 9;
            this.btnBuchungsstapelProbe.Text = "Buchungsstapel Probe";
            this.btnBuchungsstapelProbe.Click += new System.EventHandler(this.btnBuchungsstapelProbe_Click);
            // 
            // cboBuchungsJahre
            // 
            this.cboBuchungsJahre.Location = new System.Drawing.Point(12, 54);
            this.cboBuchungsJahre.Name = "cboBuchungsJahre";
            this.cboBuchungsJahre.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboBuchungsJahre.Properties.DropDownItemHeight = 20;
            this.cboBuchungsJahre.Size = new System.Drawing.Size(148, 20);
            this.cboBuchungsJahre.StyleController = this.layoutControl1;
            this.cboBuchungsJahre.TabIndex = 6;
            this.cboBuchungsJahre.SelectedIndexChanged += new System.EventHandler(this.cboBuchungsJahre_SelectedIndexChanged);
            // 
            // cboBuchungsMonat
            // 
            this.cboBuchungsMonat.Location = new System.Drawing.Point(12, 94);
            this.cboBuchungsMonat.Name = "cboBuchungsMonat";
            this.cboBuchungsMonat.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboBuchungsMonat.Size = new System.Drawing.Size(148, 20);
            this.cboBuchungsMonat.StyleController = this.layoutControl1;
            this.cboBuchungsMonat.TabIndex = 4;
            this.cboBuchungsMonat.SelectedIndexChanged += new System.EventHandler(this.cboBuchungsMonat_SelectedIndexChanged);
            // 
            // btnBuchungsstapelerzeugen
            // 
            this.btnBuchungsstapelerzeugen.Location = new System.Drawing.Point(188, 106);
            this.btnBuchungsstapelerzeugen.Name = "btnBuchungsstapelerzeugen";
            this.btnBuchungsstapelerzeugen.Size = new System.Drawing.Size(352, 22);
            this.btnBuchungsstapelerzeugen.StyleController = this.layoutControl1;
            this.btnBuchungsstapelerzeugen.TabIndex = 3;
            this.btnBuchungsstapelerzeugen.Text = "Buchungsstapel erzeugen";
            this.btnBuchungsstapelerzeugen.Click += new System.EventHandler(this.Create_Buchungsstapel);
            // 
            // cboStapelAuswählen1
            // 
            this.cboStapelAuswählen1.Location = new System.Drawing.Point(276, 184);
            this.cboStapelAuswählen1.Name = "cboStapelAuswählen1";
            this.cboStapelAuswählen1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboStapelAuswählen1.Size = new System.Drawing.Size(264, 20);
            this.cboStapelAuswählen1.StyleController = this.layoutControl1;
            this.cboStapelAuswählen1.TabIndex = 26;
            this.cboStapelAuswählen1.SelectedIndexChanged += new System.EventHandler(this.cboStapelAuswählen1_SelectedIndexChanged);
            // 
            // btnHoleStapelNAchAuswahl1
            // 
            this.btnHoleStapelNAchAuswahl1.Location = new System.Drawing.Point(188, 225);
            this.btnHoleStapelNAchAuswahl1.Name = "btnHoleStapelNAchAuswahl1";
            this.btnHoleStapelNAchAuswahl1.Size = new System.Drawing.Size(352, 22);
            this.btnHoleStapelNAchAuswahl1.StyleController = this.layoutControl1;
            this.btnHoleStapelNAchAuswahl1.TabIndex = 27;
            this.btnHoleStapelNAchAuswahl1.Text = "Stapel nochmal holen";
            this.btnHoleStapelNAchAuswahl1.Click += new System.EventHandler(this.btnHoleStapelNAchAuswahl1_Click);
            // 
            // lblSTapelVom1
            // 
            this.lblSTapelVom1.Location = new System.Drawing.Point(188, 208);
            this.lblSTapelVom1.Name = "lblSTapelVom1";
            this.lblSTapelVom1.Size = new System.Drawing.Size(63, 13);
            this.lblSTapelVom1.StyleController = this.layoutControl1;
            this.lblSTapelVom1.TabIndex = 28;
            this.lblSTapelVom1.Text = "labelControl2";
            // 
            // layoutControlGroupAbacusAll
            // 
            this.layoutControlGroupAbacusAll.CustomizationFormText = "layoutControlGroup1";
            this.layoutControlGroupAbacusAll.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroupAbacusAll.GroupBordersVisible = false;
            this.layoutControlGroupAbacusAll.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemButtonAccountSettings,
            this.layoutControlItembtnLoadProps,
            this.layoutControlItemcboBuchungsJahre,
            this.layoutControlItemcboBuchungsMonat,
            this.layoutControlItemButtonSaveBookingStack,
            this.layoutControlItemButtonTestSaveFile,
            this.layoutControlItemButtonSaveCoreData,
            this.layoutControlItemButtonCreateCoreData,
            this.layoutControlItemButtonInitDatabase,
            this.tabbedControlGroup1});
            this.layoutControlGroupAbacusAll.Name = "Root";
            this.layoutControlGroupAbacusAll.Size = new System.Drawing.Size(965, 370);
            this.layoutControlGroupAbacusAll.TextVisible = false;
            // 
            // layoutControlItemButtonAccountSettings
            // 
            this.layoutControlItemButtonAccountSettings.Control = this.btnOpenKontenrahmen;
            this.layoutControlItemButtonAccountSettings.CustomizationFormText = "layoutControlItemButtonAccountSettings";
            this.layoutControlItemButtonAccountSettings.Location = new System.Drawing.Point(152, 0);
            this.layoutControlItemButtonAccountSettings.Name = "layoutControlItemButtonAccountSettings";
            this.layoutControlItemButtonAccountSettings.Size = new System.Drawing.Size(793, 26);
            this.layoutControlItemButtonAccountSettings.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonAccountSettings.TextVisible = false;
            // 
            // layoutControlItembtnLoadProps
            // 
            this.layoutControlItembtnLoadProps.Control = this.btnLoadProps;
            this.layoutControlItembtnLoadProps.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItembtnLoadProps.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItembtnLoadProps.Name = "layoutControlItembtnLoadProps";
            this.layoutControlItembtnLoadProps.Size = new System.Drawing.Size(152, 26);
            this.layoutControlItembtnLoadProps.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnLoadProps.TextVisible = false;
            // 
            // layoutControlItemcboBuchungsJahre
            // 
            this.layoutControlItemcboBuchungsJahre.Control = this.cboBuchungsJahre;
            this.layoutControlItemcboBuchungsJahre.CustomizationFormText = "Buchungsjahr";
            this.layoutControlItemcboBuchungsJahre.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItemcboBuchungsJahre.Name = "layoutControlItemcboBuchungsJahre";
            this.layoutControlItemcboBuchungsJahre.Size = new System.Drawing.Size(152, 40);
            this.layoutControlItemcboBuchungsJahre.Text = "Buchungsjahr";
            this.layoutControlItemcboBuchungsJahre.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItemcboBuchungsJahre.TextSize = new System.Drawing.Size(76, 13);
            // 
            // layoutControlItemcboBuchungsMonat
            // 
            this.layoutControlItemcboBuchungsMonat.Control = this.cboBuchungsMonat;
            this.layoutControlItemcboBuchungsMonat.CustomizationFormText = "layoutControlItemcboBuchungsMonat";
            this.layoutControlItemcboBuchungsMonat.Location = new System.Drawing.Point(0, 66);
            this.layoutControlItemcboBuchungsMonat.Name = "layoutControlItemcboBuchungsMonat";
            this.layoutControlItemcboBuchungsMonat.Size = new System.Drawing.Size(152, 40);
            this.layoutControlItemcboBuchungsMonat.Text = "Buchungsmonat";
            this.layoutControlItemcboBuchungsMonat.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutControlItemcboBuchungsMonat.TextSize = new System.Drawing.Size(76, 13);
            // 
            // layoutControlItemButtonSaveBookingStack
            // 
            this.layoutControlItemButtonSaveBookingStack.Control = this.btnBuchungsstapelSpeichern;
            this.layoutControlItemButtonSaveBookingStack.CustomizationFormText = "layoutControlItemButtonSaveBookingStack";
            this.layoutControlItemButtonSaveBookingStack.Location = new System.Drawing.Point(0, 132);
            this.layoutControlItemButtonSaveBookingStack.Name = "layoutControlItemButtonSaveBookingStack";
            this.layoutControlItemButtonSaveBookingStack.Size = new System.Drawing.Size(152, 26);
            this.layoutControlItemButtonSaveBookingStack.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonSaveBookingStack.TextVisible = false;
            this.layoutControlItemButtonSaveBookingStack.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemButtonTestSaveFile
            // 
            this.layoutControlItemButtonTestSaveFile.Control = this.btnBuchungsstapelProbeSpeichern;
            this.layoutControlItemButtonTestSaveFile.CustomizationFormText = "layoutControlItemButtonTestSaveFile";
            this.layoutControlItemButtonTestSaveFile.Location = new System.Drawing.Point(0, 158);
            this.layoutControlItemButtonTestSaveFile.Name = "layoutControlItemButtonTestSaveFile";
            this.layoutControlItemButtonTestSaveFile.Size = new System.Drawing.Size(152, 26);
            this.layoutControlItemButtonTestSaveFile.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonTestSaveFile.TextVisible = false;
            this.layoutControlItemButtonTestSaveFile.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemButtonSaveCoreData
            // 
            this.layoutControlItemButtonSaveCoreData.Control = this.btnSaveStammdaten;
            this.layoutControlItemButtonSaveCoreData.CustomizationFormText = "layoutControlItemButtonSaveCoreData";
            this.layoutControlItemButtonSaveCoreData.Location = new System.Drawing.Point(0, 184);
            this.layoutControlItemButtonSaveCoreData.Name = "layoutControlItemButtonSaveCoreData";
            this.layoutControlItemButtonSaveCoreData.Size = new System.Drawing.Size(152, 26);
            this.layoutControlItemButtonSaveCoreData.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonSaveCoreData.TextVisible = false;
            this.layoutControlItemButtonSaveCoreData.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemButtonCreateCoreData
            // 
            this.layoutControlItemButtonCreateCoreData.Control = this.btnGenerateStammdaten;
            this.layoutControlItemButtonCreateCoreData.CustomizationFormText = "layoutControlItemButtonCreateCoreData";
            this.layoutControlItemButtonCreateCoreData.Location = new System.Drawing.Point(0, 210);
            this.layoutControlItemButtonCreateCoreData.Name = "layoutControlItemButtonCreateCoreData";
            this.layoutControlItemButtonCreateCoreData.Size = new System.Drawing.Size(152, 140);
            this.layoutControlItemButtonCreateCoreData.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonCreateCoreData.TextVisible = false;
            this.layoutControlItemButtonCreateCoreData.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemButtonInitDatabase
            // 
            this.layoutControlItemButtonInitDatabase.Control = this.btnInitDatabase;
            this.layoutControlItemButtonInitDatabase.Location = new System.Drawing.Point(0, 106);
            this.layoutControlItemButtonInitDatabase.Name = "layoutControlItemButtonInitDatabase";
            this.layoutControlItemButtonInitDatabase.Size = new System.Drawing.Size(152, 26);
            this.layoutControlItemButtonInitDatabase.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonInitDatabase.TextVisible = false;
            this.layoutControlItemButtonInitDatabase.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // tabbedControlGroup1
            // 
            this.tabbedControlGroup1.CustomizationFormText = "tabbedControlGroupVersionen";
            this.tabbedControlGroup1.Location = new System.Drawing.Point(152, 26);
            this.tabbedControlGroup1.Name = "tabbedControlGroup1";
            this.tabbedControlGroup1.SelectedTabPage = this.layoutControlGroupVersion2011;
            this.tabbedControlGroup1.Size = new System.Drawing.Size(793, 324);
            this.tabbedControlGroup1.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroupVersion2011,
            this.layoutControlGroupVersion2013});
            // 
            // layoutControlGroupVersion2011
            // 
            this.layoutControlGroupVersion2011.CustomizationFormText = "Version 2011.00";
            this.layoutControlGroupVersion2011.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup2011CollectData,
            this.layoutControlGroup2011TestData,
            this.splitterItem1});
            this.layoutControlGroupVersion2011.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupVersion2011.Name = "layoutControlGroupVersion2011";
            this.layoutControlGroupVersion2011.Size = new System.Drawing.Size(769, 277);
            this.layoutControlGroupVersion2011.Text = "Version 2011.00";
            // 
            // layoutControlGroup2011CollectData
            // 
            this.layoutControlGroup2011CollectData.CustomizationFormText = "Daten abholen";
            this.layoutControlGroup2011CollectData.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemButtonGetAccountReconciliation,
            this.layoutControlItembtnAktuelleDatenAbholen,
            this.layoutControlItembtnBuchungsstapelerzeugen,
            this.layoutControlItem4,
            this.layoutControlItem6,
            this.layoutControlItem5,
            this.emptySpaceItem1,
            this.layoutControlItem7});
            this.layoutControlGroup2011CollectData.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2011CollectData.Name = "layoutControlGroup2011CollectData";
            this.layoutControlGroup2011CollectData.Size = new System.Drawing.Size(380, 277);
            this.layoutControlGroup2011CollectData.Text = "Daten abholen";
            // 
            // layoutControlItemButtonGetAccountReconciliation
            // 
            this.layoutControlItemButtonGetAccountReconciliation.Control = this.btnKontoAbgleich;
            this.layoutControlItemButtonGetAccountReconciliation.CustomizationFormText = "layoutControlItem10";
            this.layoutControlItemButtonGetAccountReconciliation.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItemButtonGetAccountReconciliation.Name = "layoutControlItemButtonGetAccountReconciliation";
            this.layoutControlItemButtonGetAccountReconciliation.Size = new System.Drawing.Size(356, 26);
            this.layoutControlItemButtonGetAccountReconciliation.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonGetAccountReconciliation.TextVisible = false;
            // 
            // layoutControlItembtnAktuelleDatenAbholen
            // 
            this.layoutControlItembtnAktuelleDatenAbholen.Control = this.btnAktuelleDatenAbholen;
            this.layoutControlItembtnAktuelleDatenAbholen.CustomizationFormText = "layoutControlItembtnAktuelleDatenAbholen";
            this.layoutControlItembtnAktuelleDatenAbholen.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItembtnAktuelleDatenAbholen.Name = "layoutControlItembtnAktuelleDatenAbholen";
            this.layoutControlItembtnAktuelleDatenAbholen.Size = new System.Drawing.Size(356, 26);
            this.layoutControlItembtnAktuelleDatenAbholen.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnAktuelleDatenAbholen.TextVisible = false;
            // 
            // layoutControlItembtnBuchungsstapelerzeugen
            // 
            this.layoutControlItembtnBuchungsstapelerzeugen.Control = this.btnBuchungsstapelerzeugen;
            this.layoutControlItembtnBuchungsstapelerzeugen.CustomizationFormText = "layoutControlItembtnBuchungsstapelerzeugen";
            this.layoutControlItembtnBuchungsstapelerzeugen.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItembtnBuchungsstapelerzeugen.Name = "layoutControlItembtnBuchungsstapelerzeugen";
            this.layoutControlItembtnBuchungsstapelerzeugen.Size = new System.Drawing.Size(356, 26);
            this.layoutControlItembtnBuchungsstapelerzeugen.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnBuchungsstapelerzeugen.TextVisible = false;
            // 
            // layoutControlItem4
            // 
            this.layoutControlItem4.Control = this.cboStapelAuswählen1;
            this.layoutControlItem4.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem4.CustomizationFormText = "Stapel Auswahl";
            this.layoutControlItem4.Location = new System.Drawing.Point(0, 78);
            this.layoutControlItem4.Name = "layoutControlItem4";
            this.layoutControlItem4.Size = new System.Drawing.Size(356, 24);
            this.layoutControlItem4.Text = "Stapel Auswahl";
            this.layoutControlItem4.TextSize = new System.Drawing.Size(76, 13);
            // 
            // layoutControlItem6
            // 
            this.layoutControlItem6.Control = this.lblSTapelVom1;
            this.layoutControlItem6.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem6.CustomizationFormText = "layoutControlItem3";
            this.layoutControlItem6.Location = new System.Drawing.Point(0, 102);
            this.layoutControlItem6.Name = "layoutControlItem6";
            this.layoutControlItem6.Size = new System.Drawing.Size(67, 17);
            this.layoutControlItem6.Text = "layoutControlItem3";
            this.layoutControlItem6.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem6.TextVisible = false;
            // 
            // layoutControlItem5
            // 
            this.layoutControlItem5.Control = this.btnHoleStapelNAchAuswahl1;
            this.layoutControlItem5.ControlAlignment = System.Drawing.ContentAlignment.TopLeft;
            this.layoutControlItem5.CustomizationFormText = "layoutControlItem2";
            this.layoutControlItem5.Location = new System.Drawing.Point(0, 119);
            this.layoutControlItem5.Name = "layoutControlItem5";
            this.layoutControlItem5.Size = new System.Drawing.Size(356, 26);
            this.layoutControlItem5.Text = "layoutControlItem2";
            this.layoutControlItem5.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem5.TextVisible = false;
            // 
            // emptySpaceItem1
            // 
            this.emptySpaceItem1.AllowHotTrack = false;
            this.emptySpaceItem1.Location = new System.Drawing.Point(67, 102);
            this.emptySpaceItem1.Name = "emptySpaceItem1";
            this.emptySpaceItem1.Size = new System.Drawing.Size(289, 17);
            this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            // 
            // layoutControlItem7
            // 
            this.layoutControlItem7.Control = this.simpleButton1;
            this.layoutControlItem7.Location = new System.Drawing.Point(0, 145);
            this.layoutControlItem7.Name = "layoutControlItem7";
            this.layoutControlItem7.Size = new System.Drawing.Size(356, 87);
            this.layoutControlItem7.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem7.TextVisible = false;
            // 
            // layoutControlGroup2011TestData
            // 
            this.layoutControlGroup2011TestData.CustomizationFormText = "Probedaten";
            this.layoutControlGroup2011TestData.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItembtnKontoAbgleichProbe,
            this.layoutControlItembtnBuchungsstapelProbe,
            this.layoutControlItemButtonTestGetLatestData,
            this.layoutControlItem8});
            this.layoutControlGroup2011TestData.Location = new System.Drawing.Point(390, 0);
            this.layoutControlGroup2011TestData.Name = "layoutControlGroup2011TestData";
            this.layoutControlGroup2011TestData.Size = new System.Drawing.Size(379, 277);
            this.layoutControlGroup2011TestData.Text = "Probedaten";
            // 
            // layoutControlItembtnKontoAbgleichProbe
            // 
            this.layoutControlItembtnKontoAbgleichProbe.Control = this.btnKontoAbgleichProbe;
            this.layoutControlItembtnKontoAbgleichProbe.CustomizationFormText = "layoutControlItem9";
            this.layoutControlItembtnKontoAbgleichProbe.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItembtnKontoAbgleichProbe.Name = "layoutControlItembtnKontoAbgleichProbe";
            this.layoutControlItembtnKontoAbgleichProbe.Size = new System.Drawing.Size(355, 26);
            this.layoutControlItembtnKontoAbgleichProbe.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnKontoAbgleichProbe.TextVisible = false;
            // 
            // layoutControlItembtnBuchungsstapelProbe
            // 
            this.layoutControlItembtnBuchungsstapelProbe.Control = this.btnBuchungsstapelProbe;
            this.layoutControlItembtnBuchungsstapelProbe.CustomizationFormText = "layoutControlItembtnBuchungsstapelProbe";
            this.layoutControlItembtnBuchungsstapelProbe.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItembtnBuchungsstapelProbe.Name = "layoutControlItembtnBuchungsstapelProbe";
            this.layoutControlItembtnBuchungsstapelProbe.Size = new System.Drawing.Size(355, 26);
            this.layoutControlItembtnBuchungsstapelProbe.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnBuchungsstapelProbe.TextVisible = false;
            // 
            // layoutControlItemButtonTestGetLatestData
            // 
            this.layoutControlItemButtonTestGetLatestData.Control = this.btnletzteDatenabholenProbe;
            this.layoutControlItemButtonTestGetLatestData.CustomizationFormText = "layoutControlItemButtonTestGetLatestData";
            this.layoutControlItemButtonTestGetLatestData.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItemButtonTestGetLatestData.Name = "layoutControlItemButtonTestGetLatestData";
            this.layoutControlItemButtonTestGetLatestData.Size = new System.Drawing.Size(355, 26);
            this.layoutControlItemButtonTestGetLatestData.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonTestGetLatestData.TextVisible = false;
            // 
            // splitterItem1
            // 
            this.splitterItem1.AllowHotTrack = true;
            this.splitterItem1.Location = new System.Drawing.Point(380, 0);
            this.splitterItem1.Name = "splitterItem1";
            this.splitterItem1.Size = new System.Drawing.Size(10, 277);
            // 
            // layoutControlGroupVersion2013
            // 
            this.layoutControlGroupVersion2013.CustomizationFormText = "Version 2013.00";
            this.layoutControlGroupVersion2013.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup2013TestData,
            this.layoutControlGroup2013Export});
            this.layoutControlGroupVersion2013.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroupVersion2013.Name = "layoutControlGroupVersion2013";
            this.layoutControlGroupVersion2013.Size = new System.Drawing.Size(769, 277);
            this.layoutControlGroupVersion2013.Text = "Version 2013.00";
            // 
            // layoutControlGroup2013TestData
            // 
            this.layoutControlGroup2013TestData.CustomizationFormText = "Probedaten";
            this.layoutControlGroup2013TestData.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItemButtonTestBankReconciliation,
            this.layoutControlItemButtonTestBookingStack,
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe,
            this.layoutControlItembtnGetZahlungenProbe,
            this.layoutControlItem1,
            this.layoutControlItem2,
            this.layoutControlItem3});
            this.layoutControlGroup2013TestData.Location = new System.Drawing.Point(565, 0);
            this.layoutControlGroup2013TestData.Name = "layoutControlGroup2013TestData";
            this.layoutControlGroup2013TestData.Size = new System.Drawing.Size(204, 277);
            this.layoutControlGroup2013TestData.Text = "Probedaten";
            // 
            // layoutControlItemButtonTestBankReconciliation
            // 
            this.layoutControlItemButtonTestBankReconciliation.Control = this.btnKassenUndBankabgleichProbe2013;
            this.layoutControlItemButtonTestBankReconciliation.CustomizationFormText = "layoutControlItemButtonTestBankReconciliation";
            this.layoutControlItemButtonTestBankReconciliation.Location = new System.Drawing.Point(0, 78);
            this.layoutControlItemButtonTestBankReconciliation.Name = "layoutControlItemButtonTestBankReconciliation";
            this.layoutControlItemButtonTestBankReconciliation.Size = new System.Drawing.Size(180, 26);
            this.layoutControlItemButtonTestBankReconciliation.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonTestBankReconciliation.TextVisible = false;
            this.layoutControlItemButtonTestBankReconciliation.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemButtonTestBookingStack
            // 
            this.layoutControlItemButtonTestBookingStack.Control = this.btnProbestapel2013;
            this.layoutControlItemButtonTestBookingStack.CustomizationFormText = "layoutControlItemButtonTestBookingStack";
            this.layoutControlItemButtonTestBookingStack.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItemButtonTestBookingStack.Name = "layoutControlItemButtonTestBookingStack";
            this.layoutControlItemButtonTestBookingStack.Size = new System.Drawing.Size(180, 26);
            this.layoutControlItemButtonTestBookingStack.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonTestBookingStack.TextVisible = false;
            // 
            // layoutControlItembtnCheckForGutschriftsverrechnungProbe
            // 
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.Control = this.btnCheckForGutschriftsverrechnungProbe;
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.CustomizationFormText = "layoutControlItembtnCheckForGutschriftsverrechnungProbe";
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.Name = "layoutControlItembtnCheckForGutschriftsverrechnungProbe";
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.Size = new System.Drawing.Size(180, 26);
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnCheckForGutschriftsverrechnungProbe.TextVisible = false;
            // 
            // layoutControlItembtnGetZahlungenProbe
            // 
            this.layoutControlItembtnGetZahlungenProbe.Control = this.btnGetZahlungenProbe;
            this.layoutControlItembtnGetZahlungenProbe.CustomizationFormText = "layoutControlItembtnGetZahlungenProbe";
            this.layoutControlItembtnGetZahlungenProbe.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItembtnGetZahlungenProbe.Name = "layoutControlItembtnGetZahlungenProbe";
            this.layoutControlItembtnGetZahlungenProbe.Size = new System.Drawing.Size(180, 26);
            this.layoutControlItembtnGetZahlungenProbe.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnGetZahlungenProbe.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.cboStapelAuswählen;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 104);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(180, 24);
            this.layoutControlItem1.Text = "Stapel Auswahl";
            this.layoutControlItem1.TextSize = new System.Drawing.Size(76, 13);
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this.btnHoleStapelNAchAuswahl;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 145);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Size = new System.Drawing.Size(180, 87);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // layoutControlItem3
            // 
            this.layoutControlItem3.Control = this.lblSTapelVom;
            this.layoutControlItem3.Location = new System.Drawing.Point(0, 128);
            this.layoutControlItem3.Name = "layoutControlItem3";
            this.layoutControlItem3.Size = new System.Drawing.Size(180, 17);
            this.layoutControlItem3.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem3.TextVisible = false;
            // 
            // layoutControlGroup2013Export
            // 
            this.layoutControlGroup2013Export.CustomizationFormText = "Export";
            this.layoutControlGroup2013Export.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItembtnBankUndKassenabgleich2013,
            this.layoutControlItemButtonBookingStack,
            this.layoutControlGroup2013PaymentReconciliation,
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung,
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung});
            this.layoutControlGroup2013Export.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2013Export.Name = "layoutControlGroup2013Export";
            this.layoutControlGroup2013Export.Size = new System.Drawing.Size(565, 277);
            this.layoutControlGroup2013Export.Text = "Export";
            // 
            // layoutControlItembtnBankUndKassenabgleich2013
            // 
            this.layoutControlItembtnBankUndKassenabgleich2013.Control = this.btnBankUndKassenabgleich2013;
            this.layoutControlItembtnBankUndKassenabgleich2013.CustomizationFormText = "layoutControlItembtnBankUndKassenabgleich2013";
            this.layoutControlItembtnBankUndKassenabgleich2013.Location = new System.Drawing.Point(0, 78);
            this.layoutControlItembtnBankUndKassenabgleich2013.Name = "layoutControlItembtnBankUndKassenabgleich2013";
            this.layoutControlItembtnBankUndKassenabgleich2013.Size = new System.Drawing.Size(541, 26);
            this.layoutControlItembtnBankUndKassenabgleich2013.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnBankUndKassenabgleich2013.TextVisible = false;
            this.layoutControlItembtnBankUndKassenabgleich2013.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            // 
            // layoutControlItemButtonBookingStack
            // 
            this.layoutControlItemButtonBookingStack.Control = this.btnDatenAbholen2013;
            this.layoutControlItemButtonBookingStack.CustomizationFormText = "layoutControlItemButtonBookingStack";
            this.layoutControlItemButtonBookingStack.Location = new System.Drawing.Point(0, 52);
            this.layoutControlItemButtonBookingStack.Name = "layoutControlItemButtonBookingStack";
            this.layoutControlItemButtonBookingStack.Size = new System.Drawing.Size(541, 26);
            this.layoutControlItemButtonBookingStack.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItemButtonBookingStack.TextVisible = false;
            // 
            // layoutControlGroup2013PaymentReconciliation
            // 
            this.layoutControlGroup2013PaymentReconciliation.CustomizationFormText = "Zahlungsabgleich";
            this.layoutControlGroup2013PaymentReconciliation.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItembtnImportZahlungsdaten});
            this.layoutControlGroup2013PaymentReconciliation.Location = new System.Drawing.Point(0, 104);
            this.layoutControlGroup2013PaymentReconciliation.Name = "layoutControlGroup2013PaymentReconciliation";
            this.layoutControlGroup2013PaymentReconciliation.Size = new System.Drawing.Size(541, 128);
            this.layoutControlGroup2013PaymentReconciliation.Text = "Zahlungsabgleich";
            // 
            // layoutControlItembtnImportZahlungsdaten
            // 
            this.layoutControlItembtnImportZahlungsdaten.Control = this.btnImportZahlungsdaten;
            this.layoutControlItembtnImportZahlungsdaten.CustomizationFormText = "layoutControlItembtnImportZahlungsdaten";
            this.layoutControlItembtnImportZahlungsdaten.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItembtnImportZahlungsdaten.Name = "layoutControlItembtnImportZahlungsdaten";
            this.layoutControlItembtnImportZahlungsdaten.Size = new System.Drawing.Size(517, 83);
            this.layoutControlItembtnImportZahlungsdaten.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnImportZahlungsdaten.TextVisible = false;
            // 
            // layoutControlItembtnAbacusXMLGutschriftenMitEntwertung
            // 
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.Control = this.btnAbacusXMLGutschriftenMitEntwertung;
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.CustomizationFormText = "layoutControlItembtnAbacusXMLGutschriftenMitEntwertung";
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.Location = new System.Drawing.Point(0, 26);
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.Name = "layoutControlItembtnAbacusXMLGutschriftenMitEntwertung";
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.Size = new System.Drawing.Size(541, 26);
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung.TextVisible = false;
            // 
            // layoutControlItembtnAbacusXMLZahlungenMitEntwertung
            // 
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.Control = this.btnAbacusXMLZahlungenMitEntwertung;
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.CustomizationFormText = "layoutControlItembtnAbacusXMLZahlungenMitEntwertung";
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.Name = "layoutControlItembtnAbacusXMLZahlungenMitEntwertung";
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.Size = new System.Drawing.Size(541, 26);
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung.TextVisible = false;
            // 
            // labelControl1
            // 
            this.labelControl1.AllowHtmlString = true;
            this.labelControl1.Appearance.Options.UseTextOptions = true;
            this.labelControl1.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.labelControl1.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.labelControl1.Location = new System.Drawing.Point(34, 199);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(0, 0);
            this.labelControl1.TabIndex = 7;
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(578, 184);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(351, 22);
            this.simpleButton2.StyleController = this.layoutControl1;
            this.simpleButton2.TabIndex = 30;
            this.simpleButton2.Text = "Prüfe Teilzahlungen";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // layoutControlItem8
            // 
            this.layoutControlItem8.Control = this.simpleButton2;
            this.layoutControlItem8.Location = new System.Drawing.Point(0, 78);
            this.layoutControlItem8.Name = "layoutControlItem8";
            this.layoutControlItem8.Size = new System.Drawing.Size(355, 154);
            this.layoutControlItem8.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem8.TextVisible = false;
            // 
            // AbacusSchnittstelle
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(965, 370);
            this.Controls.Add(this.layoutControl1);
            this.Controls.Add(this.labelControl1);
            this.Name = "AbacusSchnittstelle";
            this.VisibleChanged += new System.EventHandler(this.AbacusSchnittstelle_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cboStapelAuswählen.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBuchungsJahre.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboBuchungsMonat.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboStapelAuswählen1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupAbacusAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonAccountSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnLoadProps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemcboBuchungsJahre)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemcboBuchungsMonat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonSaveBookingStack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestSaveFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonSaveCoreData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonCreateCoreData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonInitDatabase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabbedControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupVersion2011)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2011CollectData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonGetAccountReconciliation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnAktuelleDatenAbholen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnBuchungsstapelerzeugen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.emptySpaceItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2011TestData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnKontoAbgleichProbe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnBuchungsstapelProbe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestGetLatestData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitterItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroupVersion2013)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2013TestData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestBankReconciliation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonTestBookingStack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnCheckForGutschriftsverrechnungProbe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnGetZahlungenProbe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2013Export)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnBankUndKassenabgleich2013)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItemButtonBookingStack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2013PaymentReconciliation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnImportZahlungsdaten)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnAbacusXMLGutschriftenMitEntwertung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItembtnAbacusXMLZahlungenMitEntwertung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xpCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem8)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

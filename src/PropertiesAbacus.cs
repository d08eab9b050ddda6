/*
 * Edits a PropertiesForAbacus settings object in a property grid and stores it in two places: as a
 * binary-serialized file abacus.pop in an abacus folder beside the assembly, and as a compressed
 * copy in a centralStorageEngine database record. The constructor makes sure that folder exists.
 * loadForm must run before the form is shown or saved, because it fills PropertiesClass from the
 * file, or with defaults, and binds the grid to it. Saving writes the file first and then reads
 * that same file back to fill the record's document, so the database copy matches what was just
 * written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraEditors;

using K3Daten;
using K3Daten.Data;


namespace AbacusSchnittstelle
{
    public class PropertiesAbacus : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// This is the settings instance the grid edits in place, so Save serializes the grid's
        /// current values; it stays null until loadForm runs.
        /// </summary>
        PropertiesForAbacus PropertiesClass;

        BinaryFormatter bformatter;

        /// <summary>
        /// This is the full path of the settings file; path is its folder, which the constructor
        /// creates when it is missing.
        /// </summary>
        private string file = Path.Combine(streamHelper.AssemblyDirectory, "abacus\\abacus.pop");
        private string path = Path.Combine(streamHelper.AssemblyDirectory, "abacus");
        private static string TLS_Erstspeicherndannverteilen = "Sie müssen erst eine Datei speichern, bebvor Sie diese durch die DB verteilen";
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraVerticalGrid.PropertyGridControl propertyGridControl1;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl propertyDescriptionControl1;
        private DevExpress.XtraEditors.SimpleButton btnSave;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemGridControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemPropertyDescription1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonSave;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItemButtonCancel;


        public PropertiesAbacus()
        {
            InitializeComponent();
            K3Daten.LocalizeExtension.LocalizeNow(this);

            // The folder must exist because File.Open with FileMode.Create in Save does not create
            // missing directories.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public void loadForm()
        {
            FileInfo exists = new FileInfo(file);
            // When there is no file yet, a new PropertiesForAbacus with its default values is
            // edited instead.
            if (exists.Exists)
            {
                using (Stream stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    bformatter = new BinaryFormatter();

                    // Errors from Deserialize or from the cast are not caught here and propagate
                    // to the caller.
                    PropertiesClass = (PropertiesForAbacus)bformatter.Deserialize(stream);
                    stream.Close();
                }
            }
            else
            {
                PropertiesClass = new PropertiesForAbacus();
            }
            // With AutoGenerateRows set, RetrieveFields builds the grid rows from the selected
            // object's properties, and Refresh redraws them.
            propertyGridControl1.AutoGenerateRows = true;
            propertyGridControl1.SelectedObject = PropertiesClass;
            propertyGridControl1.RetrieveFields();
            propertyGridControl1.Refresh();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            FileInfo exists = new FileInfo(file);
            {

                // FileMode.Create truncates an existing file or creates a new one, so the file
                // always holds only the latest settings.
                Stream stream = File.Open(file, FileMode.Create);
                bformatter = new BinaryFormatter();

                bformatter.Serialize(stream, PropertiesClass);
                stream.Close();
            }

            using (UnitOfWork uow = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                // This selects the records whose docExt matches 'AbacusProperties'; the pattern
                // has no wildcard.
                using (XPCollection<centralStorageEngine> col = new XPCollection<centralStorageEngine>(uow)
                {
                    Criteria = CriteriaOperator.Parse("docExt like 'AbacusProperties'")
                })
                {

                    col.Load();
                    int versionsID = 0;
                    centralStorageEngine vs;

                    // With no match, a new record is created and versionsID stays 0, so the first
                    // save stores 1. Otherwise the first match is reused and its version is
                    // raised, for example from 3 to 4.
                    if (col.Count == 0)
                    {
                        vs = new centralStorageEngine(uow);
                    }
                    else
                    {
                        vs = col[0];
                        versionsID = vs.VersionsID;
                    }

                    // This reads back the file written above, because the record's document is
                    // filled from the file on disk and not from the object in memory.
                    MemoryStream memoryStream = streamHelper.CreateMemoryStream(Path.Combine(streamHelper.AssemblyDirectory, "abacus\\abacus.pop"));

                    vs.doc = streamHelper.convertToCompressedByte(memoryStream);
                    vs.docExt = "AbacusProperties";
                    vs.DocName = "abacus.pop";
                    vs.VersionsID = versionsID + 1;
                    vs.Save();
                    // Save only marks the record; CommitChanges writes it to the database within
                    // this unit of work.
                    uow.CommitChanges();
                    memoryStream.Close();
                }
            }

        }
        /// <summary>
        /// Follows the same version-increment pattern as Save, but for records with docExt 'pop'.
        /// When reading the file raises FileNotFoundException, a message is shown and nothing is
        /// committed.
        /// </summary>
        private void inDBSpeichern()
        {

            using (UnitOfWork uow = globaleWerte.Instance().dbConnect.GetNewUnitOfWork())
            {
                using (XPCollection<centralStorageEngine> col = new XPCollection<centralStorageEngine>(uow)
                {
                    Criteria = CriteriaOperator.Parse("docExt like 'pop'")
                })
                {                           //Datei speichern
                    try
                    {
                        col.Load();
                        int versionsID = 0;
                        centralStorageEngine vs;

                        if (col.Count == 0)
                        {
                            vs = new centralStorageEngine(uow);
                        }
                        else
                        {
                            vs = col[0];
                            versionsID = vs.VersionsID;
                        }

                        MemoryStream memoryStream = streamHelper.CreateMemoryStream(file);

                        vs.doc = streamHelper.convertToCompressedByte(memoryStream);
                        vs.docExt = "pop";
                        vs.DocName = "abacus.pop";
                        vs.VersionsID = versionsID + 1;
                        vs.Save();
                        uow.CommitChanges();
                        memoryStream.Close();

                    }
                    catch (FileNotFoundException)
                    {
                        MessageBox.Show(TLS_Erstspeicherndannverteilen);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the grid above the description panel on the left, with Save and Cancel stacked
        /// on the right. The description panel shows help for the grid's focused row, and Cancel's
        /// DialogResult closes a modal form.
        /// </summary>
        private void InitializeComponent()
        {
            propertyGridControl1 = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            propertyDescriptionControl1 = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            btnSave = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItemGridControl1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemPropertyDescription1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemButtonSave = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItemButtonCancel = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)propertyGridControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl2).BeginInit();
            layoutControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemGridControl1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPropertyDescription1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemButtonSave).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemButtonCancel).BeginInit();
            SuspendLayout();
            // 
            // propertyGridControl1
            // 
            propertyGridControl1.Cursor = Cursors.Default;
            propertyGridControl1.Location = new Point(12, 12);
            propertyGridControl1.Name = "propertyGridControl1";
            propertyGridControl1.Size = new Size(489, 127);
            propertyGridControl1.TabIndex = 0;
            // 
            // propertyDescriptionControl1
            // 
            propertyDescriptionControl1.Location = new Point(12, 143);
            propertyDescriptionControl1.Name = "propertyDescriptionControl1";
            propertyDescriptionControl1.PropertyGrid = propertyGridControl1;
            propertyDescriptionControl1.Size = new Size(489, 154);
            propertyDescriptionControl1.StyleController = layoutControl2;
            propertyDescriptionControl1.TabIndex = 1;
            propertyDescriptionControl1.TabStop = false;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(505, 12);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(198, 22);
            btnSave.StyleController = layoutControl2;
            btnSave.TabIndex = 2;
            btnSave.Text = "Speichern";
            btnSave.Click += btnSave_Click;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(505, 38);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(198, 22);
            btnCancel.StyleController = layoutControl2;
            btnCancel.TabIndex = 3;
            btnCancel.Text = "Abbrechen";
            btnCancel.DialogResult = DialogResult.Cancel;
            // 
            // layoutControl2
            // 
            layoutControl2.Controls.Add(btnCancel);
            layoutControl2.Controls.Add(btnSave);
            layoutControl2.Controls.Add(propertyDescriptionControl1);
            layoutControl2.Controls.Add(propertyGridControl1);
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Location = new Point(0, 0);
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup1;
            layoutControl2.Size = new Size(715, 309);
            layoutControl2.TabIndex = 5;
            layoutControl2.Text = "layoutControl2";
            // 
            // layoutControlGroup1
            // 
            layoutControlGroup1.EnableIndentsWithoutBorders = DefaultBoolean.True;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] { layoutControlItemGridControl1, layoutControlItemPropertyDescription1, layoutControlItemButtonCancel, layoutControlItemButtonSave });
            layoutControlGroup1.Name = "layoutControlGroup1";
            layoutControlGroup1.Size = new Size(715, 309);
            layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItemGridControl1
            // 
            layoutControlItemGridControl1.Control = propertyGridControl1;
            layoutControlItemGridControl1.Location = new Point(0, 0);
            layoutControlItemGridControl1.Name = "layoutControlItemGridControl1";
            layoutControlItemGridControl1.Size = new Size(493, 131);
            layoutControlItemGridControl1.TextSize = new Size(0, 0);
            layoutControlItemGridControl1.TextVisible = false;
            // 
            // layoutControlItemPropertyDescription1
            // 
            layoutControlItemPropertyDescription1.Control = propertyDescriptionControl1;
            layoutControlItemPropertyDescription1.Location = new Point(0, 131);
            layoutControlItemPropertyDescription1.Name = "layoutControlItemPropertyDescription1";
            layoutControlItemPropertyDescription1.Size = new Size(493, 158);
            layoutControlItemPropertyDescription1.TextSize = new Size(0, 0);
            layoutControlItemPropertyDescription1.TextVisible = false;
            // 
            // layoutControlItemButtonSave
            // 
            layoutControlItemButtonSave.Control = btnSave;
            layoutControlItemButtonSave.Location = new Point(493, 0);
            layoutControlItemButtonSave.Name = "layoutControlItemButtonSave";
            layoutControlItemButtonSave.Size = new Size(202, 26);
            layoutControlItemButtonSave.TextSize = new Size(0, 0);
            layoutControlItemButtonSave.TextVisible = false;
            // 
            // layoutControlItemButtonCancel
            // 
            layoutControlItemButtonCancel.Control = btnCancel;
            layoutControlItemButtonCancel.Location = new Point(493, 26);
            layoutControlItemButtonCancel.Name = "layoutControlItemButtonCancel";
            layoutControlItemButtonCancel.Size = new Size(202, 263);
            layoutControlItemButtonCancel.TextSize = new Size(0, 0);
            layoutControlItemButtonCancel.TextVisible = false;
            // 
            // PropertiesAbacus
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(715, 309);
            Controls.Add(layoutControl2);
            Name = "PropertiesAbacus";
            Text = "Abacus Einstellungen";
            ((System.ComponentModel.ISupportInitialize)propertyGridControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControl2).EndInit();
            layoutControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)layoutControlGroup1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemGridControl1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemPropertyDescription1).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemButtonSave).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutControlItemButtonCancel).EndInit();
            ResumeLayout(false);

        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using K3Daten;

namespace AbacusSchnittstelle
{
    /// <summary>
    /// Zeigt die übergebenen Teilzahlungen: Datum, Betrag, an die Buchhaltung übertragen, Konto,
    /// Beschreibung und wer sie erfasst hat
    /// </summary>
    public class Teilzahlungsliste : DevExpress.XtraEditors.XtraForm
    {
        public Teilzahlungsliste(List<paymentAmountStatus> teilzahlungen)
        {
            Text = "Teilzahlungen";
            ClientSize = new Size(760, 400);
            Controls.Add(new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                DataSource = teilzahlungen
            });
            this.LocalizeNow();
        }
    }
}

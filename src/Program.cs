/*
 * Starts the Windows Forms application: it enables visual styles, builds a database connection
 * from the "K3Daten" connection string, stores it in the shared global-values singleton, and then
 * runs the main form until that form closes.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace AbacusSchnittstelle
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // This runs before the form is constructed, so the singleton's dbConnect is already
            // set by the time the form exists.
            K3Daten.globaleWerte.Instance().dbConnect = new K3Daten.DBConnect(ConfigurationManager.ConnectionStrings["K3Daten"].ConnectionString);

            AbacusSchnittstelle form = new AbacusSchnittstelle();

            Application.Run(form);
        }
    }
}

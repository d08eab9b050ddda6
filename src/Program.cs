using System;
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

            AbacusSchnittstelle form = new AbacusSchnittstelle();

            Application.Run(form);
        }
    }
}

using System;
using System.Windows.Forms;

namespace StarterTripEventLogger_LV2012
{
    static class Program
    {
        /// <summary>
        /// The main entry point of the Starter LogViewer.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

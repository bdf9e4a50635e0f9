using System;
using System.Windows.Forms;

namespace VideoOS.EventProxy.ProxySetup
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Set these before any form is created, or Windows Forms throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new EventProxySetup());
        }
    }
}

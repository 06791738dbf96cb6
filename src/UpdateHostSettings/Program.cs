/*
 * Starts the Windows Forms application: it turns on visual styles and GDI text rendering, both of
 * which must precede any window, sets up debug logging for this assembly, then runs MainForm until
 * it closes.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Proxy.Log;

namespace UpdateHostSettings
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            LogManager.InitializeDebugLogger("UpdateHostSettings", "UHS", Assembly.GetExecutingAssembly(), true);
            Application.Run(new MainForm());
        }
    }
}

/*
 * Launches the Windows Forms app and runs MainForm on a single-threaded apartment thread until
 * that window closes.
 */
using System;
using System.Windows.Forms;

namespace Surface_Preview_HTTPs
{
    public static class Program
    {
        /// <summary>
        /// The main function.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

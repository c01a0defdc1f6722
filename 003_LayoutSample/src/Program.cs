using System;
using System.Windows.Forms;

namespace Layout_Sample
{
    /// <summary>
    /// The class that contains the main function.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main function.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Visual styles must be enabled before any control is created, which here means before
            // MainForm is constructed.
            Application.EnableVisualStyles();
            // This must run before the first window is created, or it throws
            // InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

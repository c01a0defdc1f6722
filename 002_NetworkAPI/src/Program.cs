using System;
using System.Windows.Forms;

namespace NetworkAPI
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the programm
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Visual styles and text rendering must be set before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

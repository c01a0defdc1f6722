/*
 * Enables visual styles and runs MainForm on a single-threaded apartment message loop until it
 * closes.
 */
using System;
using System.Windows.Forms;
 
namespace NetworkAPI
{
    public static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

using System;
using System.Diagnostics;
using System.Windows.Forms;

/// <summary>
/// The programs end their process when their window closes (Environment.Exit), so a closing test
/// runs in a process of its own: Tests.exe &lt;program&gt; &lt;address&gt; opens the program's window,
/// does its jobs against the stand-in and closes the window.
/// </summary>
public static class ClosingDriver
{
    public static int Run(string program, StandIn standIn)
    {
        var process = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(ClosingDriver).Assembly.Location + "\" " + program + " " + standIn.Address)
        {
            UseShellExecute = false,
        });
        process.WaitForExit();
        return process.ExitCode;
    }

    [STAThread]
    public static int Main(string[] args)
    {
        Form form;
        switch (args[0])
        {
            case "html":
                form = Html5SourceTests.Start(args[1], "Google");
                break;
            case "encode":
                form = EncodeSampleTests.Connect(args[1], 23);
                Ui.Click(form, "deskEncButton");
                break;
            default:
                return 2;
        }
        form.Close();
        return 1;
    }
}

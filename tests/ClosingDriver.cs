extern alias Input;
extern alias IP;
using System;
using System.Diagnostics;
using System.Linq;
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
                form = new Html5SourceTests().StartWithFirstSource(args[1]);
                break;
            case "layout":
                var layoutForm = LayoutSampleTests.Connect(args[1]);
                LayoutSampleTests.Create(layoutForm, "Main");
                form = layoutForm;
                break;
            case "input":
                form = Ui.Start<Input::NetworkAPI.MainForm>(args[1], "Input1");
                break;
            case "ip":
                form = Ui.Start<IP::NetworkAPI.MainForm>(args[1]);
                IpSourceTests.AddIpStream(form, "rtsp://10.0.0.5:554/cam1");
                Ui.Click(form, "addsourceButton");
                break;
            case "image":
                form = new ImageSourceTests().StartWithFirstSource(args[1]);
                break;
            case "vlc":
                form = new VlcSourceTests().StartWithFirstSource(args[1]);
                break;
            case "novlc":
                // Start ends the program itself once its warning is answered.
                Ui.WhenOpen("MessageBoxForm", box => box.Controls.OfType<Button>().Single().PerformClick());
                VlcSourceTests.Start(args[1]);
                return 1;
            case "schedule":
                form = ScheduleSampleTests.StartWithASchedule(args[1]);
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

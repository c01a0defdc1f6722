namespace ApplianceStandIn;

// Connect, start and stop: capabilities, status and output.
public partial class Dispatcher
{
    private bool started;
    private string currentLayout = string.Empty;

    private string Verb_Capabilities(Command c) => string.Join("\r\n", settings.Capabilities);

    private string Verb_Status(Command c) =>
        "State: " + (started ? "Started" : "NotStarted") + "\r\n" +
        "Scheduler: " + (schedulerStarted ? "Started" : "NotStarted") + "\r\n" +
        "CurrentLayout: " + currentLayout;

    /// <summary>Start [NoBackground [WindowsAlwaysOnTop] [NoWindowsFrame] [StaticCapture]] [NoLayout]</summary>
    private string Verb_Start(Command c)
    {
        if (started)
            return "AlreadyStarted";
        var options = new[] { "NoBackground", "WindowsAlwaysOnTop", "NoWindowsFrame", "StaticCapture", "NoLayout" };
        if (c.Args.Any(a => !options.Contains(a, StringComparer.OrdinalIgnoreCase)) || c.Switches.Count > 0)
            return "InvalidParameters";
        started = true;
        return "OK";
    }

    private string Verb_Stop(Command c) => Turn(ref started, false);

    /// <summary>Starts or stops what the state stands for; AlreadyStarted or AlreadyStopped when it already is.</summary>
    private static string Turn(ref bool state, bool on)
    {
        if (state == on)
            return on ? "AlreadyStarted" : "AlreadyStopped";
        state = on;
        return "OK";
    }

    /// <summary>The output: the layout of displays, each display's mode, and the whole size.</summary>
    private string Verb_Output(Command c)
    {
        var layout = settings.OutputLayout.Split('x').Select(int.Parse).ToArray();
        var mode = settings.Mode.Split('x', '@').Select(int.Parse).ToArray();
        return "OutputLayout: " + settings.OutputLayout + "\r\n" +
               "Mode: " + settings.Mode + "\r\n" +
               "TotalSize: " + (layout[0] * mode[0]) + "x" + (layout[1] * mode[1]);
    }
}

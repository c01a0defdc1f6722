using System.Text.RegularExpressions;

namespace ApplianceStandIn;

public class Encoder
{
    public Encoder(string name)
    {
        Name = name;
    }

    public string Name { get; }

    /// <summary>The "Key: value" lines of the encoder's reply, in order, all but EncoderState.</summary>
    public Dictionary<string, string> Fields { get; } = new();
}

public class RtspServer
{
    public string Name { get; set; }

    public string EncoderName { get; set; }

    public int Port { get; set; } = 8554;

    public string Suffix { get; set; }

    public bool Active { get; set; }
}

// Encoders and the RTSP servers that stream them (no video is encoded or streamed).
public partial class Dispatcher
{
    /// <summary>SetEncoder switches: the reply field each one sets, the values it takes and the status for any other.</summary>
    private static readonly Dictionary<string, (string Field, string Values, string Error)> encoderSwitches = new(StringComparer.OrdinalIgnoreCase)
    {
        ["S"] = ("Source", ".+", "InvalidSource"),
        ["R"] = ("Region", @"Default|\d+,\d+,\d+,\d+", "RegionError"),
        ["FS"] = ("FrameSize", @"Default|\d+,\d+", "FrameSizeError"),
        ["RCM"] = ("RateControlMode", "Default|CBR|VBR", "RateControlModeError"),
        ["TBR"] = ("TargetBitRate", @"Default|\d+", "TargetBitRateError"),
        ["MBR"] = ("MaxBitRate", @"Default|\d+", "MaxBitRateError"),
        ["QP"] = ("Quantization", @"Default|\d+,\d+", "QuantizationError"),
        ["Profile"] = ("Profile", "Default|Baseline|Main|High|High10|High422|High444|Cavlv444", "ProfileError"),
        ["GOP"] = ("GOP", @"Default|\d+,\d+", "GOPError"),
        ["BD"] = ("BitDepth", "Default|8|10", "BitDepthError"),
        ["Chroma"] = ("Chroma", "Default|420|422|444", "ChromaSubSamplingError"),
        ["FR"] = ("FrameRate", "Default|5|10|15|24|25|30|50|60", "FrameRateError"),
        ["ShowCursor"] = ("ShowCursor", "ON|OFF", "ShowCursorError"),
        ["EM"] = ("EncodingMode", "Default|LL|HQ|Desktop", "InvalidParameters"),
    };

    private readonly List<Encoder> encoders = new();
    private readonly List<RtspServer> rtspServers = new();

    private Encoder FindEncoder(string name) =>
        encoders.FirstOrDefault(e => string.Equals(e.Name, name, StringComparison.OrdinalIgnoreCase));

    private RtspServer FindRtspServer(string name) =>
        rtspServers.FirstOrDefault(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>CreateEncoder "E" /D:l,t,r,b (a desktop region) or /S:"source"</summary>
    private string Verb_CreateEncoder(Command c)
    {
        if (!IsValidName(c.Arg(0)))
            return "InvalidName";
        if (FindEncoder(c.Arg(0)) != null)
            return "AlreadyExist";
        var encoder = new Encoder(c.Arg(0));
        if (c.Switches.TryGetValue("D", out string region))
        {
            if (!TryParseRectangle(region, out _))
                return "RegionError";
            encoder.Fields["Source"] = "Desktop";
            encoder.Fields["Region"] = region;
        }
        else if (c.Switches.TryGetValue("S", out string sourceName))
        {
            var source = FindSource(sourceName);
            if (source == null)
                return "InvalidSource";
            encoder.Fields["Source"] = source.Name;
            encoder.Fields["Region"] = "Default";
        }
        else
            return "InvalidParameters";
        foreach (var field in new[] { "FrameSize", "TargetBitRate", "MaxBitRate", "Quantization", "Profile", "GOP", "BitDepth", "Chroma", "FrameRate" })
            encoder.Fields[field] = "Default";
        encoder.Fields["RateControlMode"] = "VBR";
        encoder.Fields["ShowCursor"] = "Off";
        encoder.Fields["EncodingMode"] = "Default";
        encoders.Add(encoder);
        return "OK";
    }

    /// <summary>Encoder "E" → its fields; EncoderState is Active while a started RTSP server streams it.</summary>
    private string Verb_Encoder(Command c)
    {
        var encoder = FindEncoder(c.Arg(0));
        if (encoder == null)
            return "NotFound";
        bool active = rtspServers.Any(r => r.Active && string.Equals(r.EncoderName, encoder.Name, StringComparison.OrdinalIgnoreCase));
        return Fields(encoder.Fields) + "\r\nEncoderState: " + (active ? "Active" : "Inactive");
    }

    /// <summary>SetEncoder "E" /switches: each switch sets the field it names; a wrong value changes nothing.</summary>
    private string Verb_SetEncoder(Command c)
    {
        var encoder = FindEncoder(c.Arg(0));
        if (encoder == null)
            return "NotFound";
        var values = new Dictionary<string, string>();
        foreach (var name in c.SwitchOrder)
        {
            string value = c.Switches[name];
            if (!encoderSwitches.TryGetValue(name, out var setting))
                return "InvalidParameters";
            if (!Regex.IsMatch(value, "^(" + setting.Values + ")$", RegexOptions.IgnoreCase))
                return setting.Error;
            if (setting.Field == "Source")
            {
                var source = FindSource(value);
                if (source == null)
                    return setting.Error;
                value = source.Name;
            }
            else if (setting.Field == "FrameRate" && value != "Default")
                value += " fps";
            else if (setting.Field == "ShowCursor")
                value = value.Equals("ON", StringComparison.OrdinalIgnoreCase) ? "On" : "Off";
            values[setting.Field] = value;
        }
        foreach (var value in values)
            encoder.Fields[value.Key] = value.Value;
        return "OK";
    }

    private string Verb_DeleteEncoder(Command c)
    {
        var encoder = FindEncoder(c.Arg(0));
        if (encoder == null)
            return "NotFound";
        encoders.Remove(encoder);
        return "OK";
    }

    /// <summary>CreateRtspServer "R" "E": a stopped server whose suffix is its name without spaces.</summary>
    private string Verb_CreateRtspServer(Command c)
    {
        if (!IsValidName(c.Arg(0)))
            return "InvalidName";
        if (FindRtspServer(c.Arg(0)) != null)
            return "AlreadyExist";
        var encoder = FindEncoder(c.Arg(1));
        if (encoder == null)
            return "EncoderNotFound";
        rtspServers.Add(new RtspServer { Name = c.Arg(0), EncoderName = encoder.Name, Suffix = Regex.Replace(c.Arg(0), @"\s+", string.Empty) });
        return "OK";
    }

    /// <summary>RtspServer "R" → its URL (this appliance's address, the port and the suffix), state and settings.</summary>
    private string Verb_RtspServer(Command c)
    {
        var server = FindRtspServer(c.Arg(0));
        if (server == null)
            return "NotFound";
        return "URL: rtsp://" + settings.Address + ":" + server.Port + "/" + server.Suffix + "\r\n" +
               "RTSPState: " + (server.Active ? "Active" : "Inactive") + "\r\n" +
               "Port: " + server.Port + "\r\n" +
               "Suffix: " + server.Suffix + "\r\n" +
               "RoutingScheme: Unicast\r\n" +
               "EncoderName: " + server.EncoderName;
    }

    private string Verb_StartRtspServer(Command c) => SetRtspServerState(c, true);

    private string Verb_StopRtspServer(Command c) => SetRtspServerState(c, false);

    /// <summary>Starts or stops the server named; a server starts only while its encoder is there.</summary>
    private string SetRtspServerState(Command c, bool active)
    {
        var server = FindRtspServer(c.Arg(0));
        if (server == null)
            return "NotFound";
        if (server.Active == active)
            return active ? "AlreadyStarted" : "AlreadyStopped";
        if (active && FindEncoder(server.EncoderName) == null)
            return "RTSPStartFailed";
        server.Active = active;
        return "OK";
    }

    /// <summary>DeleteRtspServer "R" also takes a running server.</summary>
    private string Verb_DeleteRtspServer(Command c)
    {
        var server = FindRtspServer(c.Arg(0));
        if (server == null)
            return "NotFound";
        rtspServers.Remove(server);
        return "OK";
    }
}

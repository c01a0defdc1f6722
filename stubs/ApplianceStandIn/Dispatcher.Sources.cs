namespace ApplianceStandIn;

public class Source
{
    public Source(string name, string type)
    {
        Name = name;
        Type = type;
    }

    public string Name { get; set; }

    public string Type { get; }

    /// <summary>The "Key: value" lines of the source's reply, in order.</summary>
    public Dictionary<string, string> Fields { get; } = new(StringComparer.OrdinalIgnoreCase);
}

// Sources: list, read, create, set and delete.
public partial class Dispatcher
{
    private static readonly string[] sourceTypes = { "VLC", "Image", "Application", "HTML", "IPSource" };

    /// <summary>SetSource switches and the reply field each one sets.</summary>
    private static readonly Dictionary<string, string> sourceSwitchFields = new(StringComparer.OrdinalIgnoreCase)
    {
        ["P"] = "Path",
        ["TR"] = "RenderingMode",
        ["URL"] = "URL",
        ["SDP"] = "URL",
        ["AR"] = "Recovery",
        ["ARA"] = "Recovery attempts",
        ["ARD"] = "Recovery delay",
        ["IL"] = "RTSP_Interleaved",
    };

    private readonly List<Source> sources = new();

    private Source FindSource(string name) =>
        sources.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

    private static string SourceText(Source source) =>
        source.Type + (source.Fields.Count > 0 ? "\r\n" + Fields(source.Fields) : string.Empty);

    /// <summary>Source → the names; Source "n" → its type then its fields; Source /All → every source.</summary>
    private string Verb_Source(Command c)
    {
        if (c.Switches.ContainsKey("All"))
            return string.Join("\r\n", sources.Select(s => "Source: " + s.Name + "\r\n" + SourceText(s)));
        if (c.Args.Count == 0)
            return Quoted(sources.Select(s => s.Name));
        var source = FindSource(c.Arg(0));
        return source == null ? "NotFound" : SourceText(source);
    }

    /// <summary>CreateSource "n" Type</summary>
    private string Verb_CreateSource(Command c)
    {
        string type = sourceTypes.FirstOrDefault(t => string.Equals(t, c.Arg(1), StringComparison.OrdinalIgnoreCase));
        if (!IsValidName(c.Arg(0)))
            return "InvalidName";
        if (type == null)
            return "InvalidParameters";
        if (FindSource(c.Arg(0)) != null)
            return "AlreadyExist";
        var source = new Source(c.Arg(0), type);
        source.Fields["Width"] = "0";
        source.Fields["Height"] = "0";
        source.Fields["Status"] = "Inactive";
        if (type == "IPSource")
        {
            source.Fields["URL"] = string.Empty;
            source.Fields["Connected"] = "NO";
            source.Fields["Recovery"] = "Disabled";
            source.Fields["Recovery attempts"] = "1";
            source.Fields["Recovery delay"] = "1";
            source.Fields["RTSP_Interleaved"] = "OFF";
        }
        sources.Add(source);
        return "OK";
    }

    /// <summary>SetSource "n" Type /switches: each switch sets the field it names.</summary>
    private string Verb_SetSource(Command c)
    {
        var source = FindSource(c.Arg(0));
        if (source == null)
            return "NotFound";
        if (!string.Equals(source.Type, c.Arg(1), StringComparison.OrdinalIgnoreCase))
            return "InvalidParameters";
        var values = new Dictionary<string, string>();
        foreach (var name in c.SwitchOrder)
        {
            string value = c.Switches[name];
            if (string.Equals(name, "RS", StringComparison.OrdinalIgnoreCase))
            {
                var size = value.Split(',');
                if (size.Length != 2 || !int.TryParse(size[0], out int width) || !int.TryParse(size[1], out int height))
                    return "InvalidParameters";
                values["Width"] = width.ToString();
                values["Height"] = height.ToString();
            }
            else if (sourceSwitchFields.TryGetValue(name, out string field))
                values[field] = value;
            else
                return "InvalidParameters";
        }
        foreach (var value in values)
            source.Fields[value.Key] = value.Value;
        ShowContent(source);
        return "OK";
    }

    /// <summary>
    /// What the source shows once its path or URL is set: an image's own size, a video file's
    /// or a stream's frame size (Settings.VideoSize), a page's render size. A file that is not
    /// there leaves the source inactive.
    /// </summary>
    private void ShowContent(Source source)
    {
        source.Fields.TryGetValue("Path", out string path);
        string file = LocalPath(source.Type == "VLC" && path != null && path.StartsWith("file:///") ? path["file:///".Length..] : path);
        var videoSize = settings.VideoSize.Split('x');
        bool active;
        switch (source.Type)
        {
            case "Image":
                active = File.Exists(file);
                var size = active ? ImageSize(file) : (0, 0);
                source.Fields["Width"] = size.Item1.ToString();
                source.Fields["Height"] = size.Item2.ToString();
                break;
            case "VLC":
                active = File.Exists(file);
                source.Fields["Width"] = active ? videoSize[0] : "0";
                source.Fields["Height"] = active ? videoSize[1] : "0";
                source.Fields["State"] = active ? "Playing" : "Stopped";
                break;
            case "IPSource":
                // A non-empty URL alone makes this source read Connected YES and Active here: the
                // stub opens no connection, so any text in the URL counts. A real IP source is
                // connected only once its stream is reached.
                active = source.Fields["URL"].Length > 0;
                source.Fields["Width"] = active ? videoSize[0] : "0";
                source.Fields["Height"] = active ? videoSize[1] : "0";
                source.Fields["Connected"] = active ? "YES" : "NO";
                break;
            default:
                active = !string.IsNullOrEmpty(path);
                break;
        }
        source.Fields["Status"] = active ? "Active" : "Inactive";
    }

    private string Verb_DeleteSource(Command c)
    {
        var source = FindSource(c.Arg(0));
        if (source == null)
            return "NotFound";
        sources.Remove(source);
        return "OK";
    }
}

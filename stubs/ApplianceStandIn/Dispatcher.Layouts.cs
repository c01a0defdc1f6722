namespace ApplianceStandIn;

public class Window
{
    /// <summary>Left, top, right, bottom.</summary>
    public int[] Position { get; set; }

    public string Source { get; set; } = string.Empty;

    public int Z { get; set; }

    public Window Copy() => (Window)MemberwiseClone();

    public string Text() =>
        "Position: " + string.Join(",", Position) + "\r\nSource: " + Source + "\r\nZ: " + Z;
}

public class Layout
{
    public string Name { get; set; }

    public string BackgroundColor { get; set; } = "0x000000";

    /// <summary>x,y,"image", or empty.</summary>
    public string BackgroundImage { get; set; } = string.Empty;

    public List<Window> Windows { get; set; } = new();
}

// Layouts, their windows and backgrounds, and the appliance's images. Layout commands need a
// started appliance.
public partial class Dispatcher
{
    private readonly List<Layout> layouts = new();

    private Layout FindLayout(string name) =>
        layouts.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>The layout named by the first argument, or the status that refuses it.</summary>
    private string CheckLayout(Command c, out Layout layout)
    {
        layout = FindLayout(c.Arg(0));
        if (!started)
            return "NotStarted";
        return layout == null ? "NotFound" : null;
    }

    /// <summary>The window at the second argument, or the status that refuses it.</summary>
    private string CheckWindow(Command c, out Layout layout, out Window window)
    {
        window = null;
        string refused = CheckLayout(c, out layout);
        if (refused != null)
            return refused;
        if (!int.TryParse(c.Arg(1), out int index) || index < 0 || index >= layout.Windows.Count)
            return "InvalidIndex";
        window = layout.Windows[index];
        return null;
    }

    /// <summary>Layout → the names (NotFound for none); Layout "L" [/W] → its background, with /W its windows too.</summary>
    private string Verb_Layout(Command c)
    {
        if (c.Args.Count == 0)
            return layouts.Count == 0 ? "NotFound" : Quoted(layouts.Select(l => l.Name));
        string refused = CheckLayout(c, out var layout);
        if (refused != null)
            return refused;
        string text = "BackgroundColor: " + layout.BackgroundColor + "\r\nBackgroundImage: " + layout.BackgroundImage;
        if (c.Switches.ContainsKey("W"))
            for (int i = 0; i < layout.Windows.Count; i++)
                text += "\r\nWindow " + i + "\r\n" + layout.Windows[i].Text();
        return text;
    }

    private string Verb_CreateLayout(Command c)
    {
        if (!started)
            return "NotStarted";
        if (!IsValidName(c.Arg(0)))
            return "InvalidName";
        if (FindLayout(c.Arg(0)) != null)
            return "AlreadyExist";
        layouts.Add(new Layout { Name = c.Arg(0) });
        return "OK";
    }

    private string Verb_DeleteLayout(Command c)
    {
        string refused = CheckLayout(c, out var layout);
        if (refused != null)
            return refused;
        layouts.Remove(layout);
        if (string.Equals(currentLayout, layout.Name, StringComparison.OrdinalIgnoreCase))
            currentLayout = string.Empty;
        return "OK";
    }

    private string Verb_ApplyLayout(Command c)
    {
        string refused = CheckLayout(c, out var layout);
        if (refused != null)
            return refused;
        currentLayout = layout.Name;
        return "OK";
    }

    /// <summary>RenameLayout "L" "N"; the current layout follows its new name.</summary>
    private string Verb_RenameLayout(Command c)
    {
        string refused = CheckLayout(c, out var layout) ?? CheckNewLayoutName(c.Arg(1));
        if (refused != null)
            return refused;
        if (string.Equals(currentLayout, layout.Name, StringComparison.OrdinalIgnoreCase))
            currentLayout = c.Arg(1);
        layout.Name = c.Arg(1);
        return "OK";
    }

    /// <summary>CopyLayout "L" "N": a new layout with the same background and windows.</summary>
    private string Verb_CopyLayout(Command c)
    {
        string refused = CheckLayout(c, out var layout) ?? CheckNewLayoutName(c.Arg(1));
        if (refused != null)
            return refused;
        layouts.Add(new Layout
        {
            Name = c.Arg(1),
            BackgroundColor = layout.BackgroundColor,
            BackgroundImage = layout.BackgroundImage,
            Windows = layout.Windows.Select(w => w.Copy()).ToList(),
        });
        return "OK";
    }

    private string CheckNewLayoutName(string name) =>
        !IsValidName(name) ? "InvalidName" : FindLayout(name) != null ? "AlreadyExist" : null;

    /// <summary>Window "L" → "0-(n-1)" or NoWindow; Window "L" i → that window.</summary>
    private string Verb_Window(Command c)
    {
        if (c.Args.Count < 2)
        {
            string refused = CheckLayout(c, out var layout);
            return refused ?? (layout.Windows.Count == 0 ? "NoWindow" : "0-" + (layout.Windows.Count - 1));
        }
        return CheckWindow(c, out _, out var window) ?? window.Text();
    }

    /// <summary>AddWindow "L" l,t,r,b ["src"] → the new window's index; it goes on top.</summary>
    private string Verb_AddWindow(Command c)
    {
        string refused = CheckLayout(c, out var layout);
        if (refused != null)
            return refused;
        if (!TryParseRectangle(c.Arg(1), out int[] position))
            return "InvalidParameters";
        string source = c.Arg(2) ?? string.Empty;
        if (source.Length > 0 && FindSource(source) == null)
            return "InvalidSource";
        layout.Windows.Add(new Window
        {
            Position = position,
            Source = source,
            Z = layout.Windows.Count == 0 ? 0 : layout.Windows.Max(w => w.Z) + 1,
        });
        return (layout.Windows.Count - 1).ToString();
    }

    /// <summary>SetWindow "L" i [/P:l,t,r,b] [/S:"src"] [/Z:n]</summary>
    private string Verb_SetWindow(Command c)
    {
        string refused = CheckWindow(c, out _, out var window);
        if (refused != null)
            return refused;
        int[] position = window.Position;
        string source = window.Source;
        int z = window.Z;
        foreach (var name in c.SwitchOrder)
        {
            string value = c.Switches[name];
            bool valid = name.ToUpperInvariant() switch
            {
                "P" => TryParseRectangle(value, out position),
                "S" => (source = value).Length == 0 || FindSource(value) != null,
                "Z" => int.TryParse(value, out z),
                _ => false,
            };
            if (!valid)
                return name.Equals("S", StringComparison.OrdinalIgnoreCase) ? "InvalidSource" : "InvalidParameters";
        }
        window.Position = position;
        window.Source = source;
        window.Z = z;
        return "OK";
    }

    /// <summary>DeleteWindow "L" i: the windows after it move down one index.</summary>
    private string Verb_DeleteWindow(Command c)
    {
        string refused = CheckWindow(c, out var layout, out var window);
        if (refused != null)
            return refused;
        layout.Windows.Remove(window);
        return "OK";
    }

    /// <summary>SetLayoutColor "L" 0xRRGGBB</summary>
    private string Verb_SetLayoutColor(Command c)
    {
        string refused = CheckLayout(c, out var layout);
        if (refused != null)
            return refused;
        string color = c.Arg(1) ?? string.Empty;
        if (!color.StartsWith("0x", StringComparison.OrdinalIgnoreCase) || color.Length < 3 || color.Length > 10 ||
            !int.TryParse(color[2..], System.Globalization.NumberStyles.HexNumber, null, out _))
            return "InvalidParameters";
        layout.BackgroundColor = color;
        return "OK";
    }

    /// <summary>SetLayoutImage "L" [x,y "image"]: without an image the background image is cleared.</summary>
    private string Verb_SetLayoutImage(Command c)
    {
        string refused = CheckLayout(c, out var layout);
        if (refused != null)
            return refused;
        if (string.IsNullOrEmpty(c.Arg(2)))
        {
            layout.BackgroundImage = string.Empty;
            return "OK";
        }
        var location = (c.Arg(1) ?? string.Empty).Split(',');
        if (location.Length != 2 || !int.TryParse(location[0], out int x) || !int.TryParse(location[1], out int y))
            return "InvalidParameters";
        if (!ImageNames().Contains(c.Arg(2), StringComparer.OrdinalIgnoreCase))
            return "InvalidImage";
        layout.BackgroundImage = x + "," + y + ",\"" + c.Arg(2) + "\"";
        return "OK";
    }

    /// <summary>The appliance's images: the image files of its Images folder.</summary>
    private string Verb_Image(Command c)
    {
        var names = ImageNames();
        return names.Count == 0 ? "NoImages" : Quoted(names);
    }

    private List<string> ImageNames()
    {
        string folder = settings.Folders.GetValueOrDefault("Images");
        if (!Directory.Exists(folder))
            return new List<string>();
        return Directory.GetFiles(folder).Select(Path.GetFileName)
            .Where(f => imageExtensions.Contains(Path.GetExtension(f), StringComparer.OrdinalIgnoreCase))
            .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
    }

    private static readonly string[] imageExtensions = { ".bmp", ".png", ".jpg", ".jpeg", ".gif" };
}

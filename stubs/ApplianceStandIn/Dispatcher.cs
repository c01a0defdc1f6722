using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace ApplianceStandIn;

/// <summary>
/// Answers one command line from the in-memory model. Each verb is a method named Verb_&lt;verb&gt;
/// (matched without case) in one of the Dispatcher.*.cs files; Telnet and HTTPS share one
/// dispatcher, and one command runs at a time.
/// </summary>
public partial class Dispatcher
{
    private readonly Settings settings;
    private readonly Dictionary<string, Func<Command, string>> verbs = new(StringComparer.OrdinalIgnoreCase);
    private readonly object gate = new();

    public Dispatcher(Settings settings)
    {
        this.settings = settings;
        foreach (var method in GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Where(m => m.Name.StartsWith("Verb_")))
            verbs[method.Name["Verb_".Length..]] = method.CreateDelegate<Func<Command, string>>(this);
        foreach (var input in settings.Inputs)
        {
            var source = new Source(input.Name, "Input");
            source.Fields["Width"] = input.Width.ToString();
            source.Fields["Height"] = input.Height.ToString();
            source.Fields["Status"] = input.Active ? "Active" : "Inactive";
            sources.Add(source);
        }
    }

    public string Execute(string line)
    {
        var command = Command.Parse(line);
        lock (gate)
        {
            if (!verbs.TryGetValue(command.Verb, out var handler))
                return "InvalidCommand";
            return handler(command);
        }
    }

    /// <summary>Names as the appliance takes them: no control characters, none of \ ? * : " ; | / &lt; &gt;.</summary>
    private static bool IsValidName(string name) =>
        !string.IsNullOrEmpty(name) && Regex.IsMatch(name, "^[^\\x00-\\x1f\\\\?*:\";|/<>]+$");

    private static string Quoted(IEnumerable<string> names) =>
        string.Join("\r\n", names.Select(n => "\"" + n + "\""));

    private static string Fields(IEnumerable<KeyValuePair<string, string>> fields) =>
        string.Join("\r\n", fields.Select(f => f.Key + ": " + f.Value));

    /// <summary>Reads "l,t,r,b".</summary>
    private static bool TryParseRectangle(string text, out int[] corners)
    {
        corners = (text ?? string.Empty).Split(',').Select(p => int.TryParse(p, out int v) ? v : (int?)null)
            .Where(v => v.HasValue).Select(v => v.Value).ToArray();
        return corners.Length == 4 && (text ?? string.Empty).Split(',').Length == 4;
    }
}

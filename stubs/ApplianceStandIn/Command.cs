namespace ApplianceStandIn;

/// <summary>
/// One command line as the library sends it: Verb ["quoted name"] [positional…] [/Switch[:value]]…
/// Quotes group words, "" inside quotes is a quote, and a switch splits at its first colon.
/// </summary>
public class Command
{
    public string Verb { get; private set; } = string.Empty;

    public List<string> Args { get; } = new();

    public Dictionary<string, string> Switches { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Switch names in the order they came.</summary>
    public List<string> SwitchOrder { get; } = new();

    public string Arg(int index) => index < Args.Count ? Args[index] : null;

    public static Command Parse(string line)
    {
        var command = new Command();
        foreach (var token in Tokenize(line))
        {
            if (command.Verb.Length == 0)
                command.Verb = token;
            else if (token.StartsWith('/'))
            {
                int colon = token.IndexOf(':');
                string name = colon < 0 ? token[1..] : token[1..colon];
                command.Switches[name] = colon < 0 ? string.Empty : token[(colon + 1)..];
                command.SwitchOrder.Add(name);
            }
            else
                command.Args.Add(token);
        }
        return command;
    }

    private static IEnumerable<string> Tokenize(string line)
    {
        var current = new System.Text.StringBuilder();
        bool inQuotes = false, hasToken = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (inQuotes)
            {
                if (c != '"')
                    current.Append(c);
                else if (i + 1 < line.Length && line[i + 1] == '"')
                {
                    current.Append('"');
                    i++;
                }
                else
                    inQuotes = false;
            }
            else if (c == '"')
            {
                inQuotes = hasToken = true;
            }
            else if (char.IsWhiteSpace(c))
            {
                if (hasToken)
                    yield return current.ToString();
                current.Clear();
                hasToken = false;
            }
            else
            {
                current.Append(c);
                hasToken = true;
            }
        }
        if (hasToken)
            yield return current.ToString();
    }
}

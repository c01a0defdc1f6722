using System.Globalization;

namespace ApplianceStandIn;

// The scheduler: started or not, and its items in order (0-based). Items are kept as given; the
// stand-in does not run them.
public partial class Dispatcher
{
    private bool schedulerStarted;
    private readonly List<(string Time, string Command)> scheduleItems = new();

    private string Verb_StartScheduler(Command c) => Turn(ref schedulerStarted, true);

    private string Verb_StopScheduler(Command c) => Turn(ref schedulerStarted, false);

    /// <summary>SetScheduleItem Append when "command"</summary>
    private string Verb_SetScheduleItem(Command c)
    {
        string time = ScheduleTimeText(c.Arg(1));
        if (!string.Equals(c.Arg(0), "Append", StringComparison.OrdinalIgnoreCase) || c.Args.Count != 3 || time == null ||
            c.Arg(2).Trim().Length == 0)
            return "InvalidParameters";
        scheduleItems.Add((time, c.Arg(2).Trim()));
        return "OK";
    }

    /// <summary>Each item as Index: i, its time lines and Command: …; NotFound for none.</summary>
    private string Verb_GetScheduleItems(Command c) =>
        scheduleItems.Count == 0 ? "NotFound" :
        string.Join("\r\n", scheduleItems.Select((item, i) => "Index: " + i + "\r\n" + item.Time + "\r\nCommand: " + item.Command));

    /// <summary>DeleteScheduleItem i: the items after it move down one index; DeleteScheduleItem /a: every item.</summary>
    private string Verb_DeleteScheduleItem(Command c)
    {
        if (c.Switches.ContainsKey("a"))
        {
            scheduleItems.Clear();
            return "OK";
        }
        if (!int.TryParse(c.Arg(0), out int index) || index < 0 || index >= scheduleItems.Count)
            return "InvalidIndex";
        scheduleItems.RemoveAt(index);
        return "OK";
    }

    /// <summary>
    /// The reply lines for an item's time: "dd/MM/yyyy,HH:mm" gives Date: …, "Interval,H:m:s"
    /// gives Interval: seconds, "d,HH:mm" and "Monday,HH:mm" give Day: … and Time: …; null for
    /// any other text.
    /// </summary>
    private static string ScheduleTimeText(string when)
    {
        var parts = (when ?? string.Empty).Split(',');
        var culture = CultureInfo.InvariantCulture;
        if (parts.Length != 2)
            return null;
        if (parts[0].Equals("Interval", StringComparison.OrdinalIgnoreCase))
            return TimeSpan.TryParseExact(parts[1], "h\\:m\\:s", culture, out var interval) ? "Interval: " + (int)interval.TotalSeconds : null;
        if (!DateTime.TryParseExact(parts[1], "HH:mm", culture, DateTimeStyles.None, out _))
            return null;
        if (DateTime.TryParseExact(when, "dd/MM/yyyy,HH:mm", culture, DateTimeStyles.None, out _))
            return "Date: " + when;
        string day = int.TryParse(parts[0], out int monthDay) && monthDay >= 1 && monthDay <= 31 ? monthDay.ToString() :
            Enum.GetNames<DayOfWeek>().FirstOrDefault(d => d.Equals(parts[0], StringComparison.OrdinalIgnoreCase));
        return day == null ? null : "Day: " + day + "\r\nTime: " + parts[1];
    }
}

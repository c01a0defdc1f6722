/*
 * Calls Appliance's private static reply parsers by name through reflection, and its public
 * GetField directly, to pin down how replies are read. A reply is either a status word or data,
 * and a data line is split at its first colon.
 */
using System;
using System.Reflection;
using NetworkAPI;
using Xunit;

// The reply rules that every job rests on: a reply is a status word or data, and data is read
// field by field.
public class ReplyRulesTests
{
    private static T CallPrivate<T>(string name, string text)
    {
        // A renamed method makes GetMethod return null, so Invoke fails with
        // NullReferenceException. An exception thrown inside the method arrives wrapped in
        // TargetInvocationException.
        var method = typeof(Appliance).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
        return (T)method.Invoke(null, new object[] { text });
    }

    [Fact]
    public void ErrorFromResult_TellsStatusWordsFromData()
    {
        // Status words match regardless of case. Any other text, such as a quoted list or a field
        // line, maps to UnknownError.
        Assert.Equal(Appliance.CommandStatus.OK, CallPrivate<Appliance.CommandStatus>("ErrorFromResult", "OK"));
        Assert.Equal(Appliance.CommandStatus.AlreadyExist, CallPrivate<Appliance.CommandStatus>("ErrorFromResult", "alreadyexist"));
        Assert.Equal(Appliance.CommandStatus.UnknownError, CallPrivate<Appliance.CommandStatus>("ErrorFromResult", "\"test1\"\r\n\"test2\""));
        Assert.Equal(Appliance.CommandStatus.UnknownError, CallPrivate<Appliance.CommandStatus>("ErrorFromResult", "State: Started"));
    }

    [Fact]
    public void GetField_MatchesPrefixIgnoringCaseAndTakesTheFirstLine()
    {
        // This reply has a repeated State line, a lowercase key, and a value that itself contains
        // a colon.
        const string reply = "State: Started\r\nscheduler: NotStarted\r\nTime: 12:30\r\nState: Stopped";
        Assert.Equal("Started", Appliance.GetField(reply, "State"));
        Assert.Equal("NotStarted", Appliance.GetField(reply, "Scheduler"));
        Assert.Equal("12:30", Appliance.GetField(reply, "Time"));
        // "Sched" matches Scheduler because the key is compared as a prefix.
        Assert.Equal("NotStarted", Appliance.GetField(reply, "Sched"));
        Assert.Equal(string.Empty, Appliance.GetField(reply, "Missing"));
    }

    [Fact]
    public void GetFields_SplitsEachLineAtItsFirstColonAndKeepsLinesWithout()
    {
        // The trailing CRLF adds no row. A line without a colon keeps its text as the key and gets
        // an empty value.
        var fields = CallPrivate<string[,]>("GetFields", "Width: 1920\r\nPath: C:\\a.png\r\nVLC\r\n");
        Assert.Equal(3, fields.GetLength(0));
        Assert.Equal("Width", fields[0, 0]);
        Assert.Equal("1920", fields[0, 1]);
        Assert.Equal("C:\\a.png", fields[1, 1]);
        Assert.Equal("VLC", fields[2, 0]);
        Assert.Equal(string.Empty, fields[2, 1]);
    }
}

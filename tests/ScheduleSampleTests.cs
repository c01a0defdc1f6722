/*
 * Drives the Schedule program's MainForm against a StandIn. The expected GetScheduleItems replies
 * show each item's time of day turned into an interval in seconds. The program reads and writes
 * SavedSchedules.xml in the working directory, so each test instance switches the process to a new
 * temporary folder and restores the old one in Dispose. Tests seed that file with Save before
 * connecting, then check the schedule list, the grid and the appliance's items. Because the
 * working directory is process-wide, the Forms collection stops these tests from running in
 * parallel with other form tests.
 */
extern alias ScheduleSample;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using ScheduleSample::Schedule_Sample;
using Xunit;

// The Schedule program (004) against the stand-in, through its own forms. The program keeps its
// schedules in SavedSchedules.xml in the working directory, so each test runs in a folder of its own.
[Collection("Forms")]
public class ScheduleSampleTests : IDisposable
{
    /// <summary>
    /// These are item commands in the text that Saved passes to AddScheduleItem: quoted, with inner
    /// quotes doubled and trailing spaces. The appliance answers with the bare command; ApplyMain
    /// comes back as ApplyLayout "Main".
    /// </summary>
    private const string ApplyMain = "\"ApplyLayout \"\"Main\"\" \"";
    private const string Reboot = "\"Reboot  \"";
    private const string Shutdown = "\"Shutdown  \"";

    /// <summary>
    /// The folder is captured before the constructor changes it, so Dispose can restore the old
    /// working directory.
    /// </summary>
    private readonly string previousFolder = Environment.CurrentDirectory;
    private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public ScheduleSampleTests()
    {
        Directory.CreateDirectory(folder);
        Environment.CurrentDirectory = folder;
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = previousFolder;
        // The folder is deleted recursively, including the SavedSchedules.xml the program wrote
        // there.
        Directory.Delete(folder, true);
    }

    /// <summary>Opens the program's window and connects it through ConnectForm.</summary>
    private static MainForm Connect(string address, int port)
    {
        var form = new MainForm();
        form.Show();
        Ui.ConnectThroughDialog(form, address, port);
        return form;
    }

    /// <summary>Gives the stand-in the layouts named, then connects.</summary>
    private static MainForm Connect(StandIn standIn, params string[] layouts)
    {
        // The StandIn is started and given its layouts before the program connects. Connecting
        // drops saved schedules whose layout is missing.
        standIn.Query("Start");
        foreach (var layout in layouts)
            standIn.Query("CreateLayout \"" + layout + "\"");
        return Connect(standIn.Address, standIn.TelnetPort);
    }

    /// <summary>Adds an item through the item form: fill sets the command, its parameters and the time.</summary>
    private static void AddItem(MainForm form, Action<Form> fill)
    {
        // The item dialog is matched by type name and must be registered before addItem opens it.
        Ui.WhenOpen("NewScheduleItemForm", dialog =>
        {
            fill(dialog);
            Ui.Click(dialog, "okbutton");
        });
        Ui.Click(form, "addItem");
    }

    /// <summary>Picks a command and an interval of hours:minutes.</summary>
    private static Action<Form> Every(int hours, int minutes, string command) => dialog =>
    {
        Ui.Select(dialog, "commandList", command);
        // Only the time of day matters, so a fixed date carries it. Every(1, 30, ...) turns up as
        // an interval of 1*3600 + 30*60 = 5400 seconds.
        Ui.Get<DateTimePicker>(dialog, "datePicker").Value = new DateTime(1900, 1, 1, hours, minutes, 0);
    };

    /// <summary>Writes the file the program loads on connect.</summary>
    private static void Save(params Schedule[] schedules)
    {
        // The file is written relative to the test's own current folder, which is where the
        // program looks when it connects.
        using (var writer = new StreamWriter("SavedSchedules.xml"))
            new XmlSerializer(typeof(List<Schedule>)).Serialize(writer, schedules.ToList());
    }

    /// <summary>An interval schedule whose items come an hour apart.</summary>
    private static Schedule Saved(string name, Schedule.Level level, string layout, params string[] commands)
    {
        // The window and the last constructor argument are null for these schedules.
        var schedule = new Schedule(name, Schedule.Type.Interval, level, layout, null, null);
        // Item i is set for hour i+1, giving intervals of 3600, 7200 and 10800 seconds.
        for (int i = 0; i < commands.Length; i++)
            schedule.AddScheduleItem(new DateTime(1900, 1, 1, i + 1, 0, 0), commands[i]);
        return schedule;
    }

    private static string[] Names(MainForm form) =>
        Ui.Get<ComboBox>(form, "scheduleList").Items.Cast<Schedule>().Select(s => s.ScheduleName).ToArray();

    /// <summary>The appliance holds the items given, and the grid shows their commands as read back.</summary>
    private static void AssertItems(MainForm form, StandIn standIn, string items, params string[] commands)
    {
        Assert.Equal(items, standIn.Query("GetScheduleItems"));
        Assert.Equal(commands, GridCommands(form));
    }

    private static string[] GridCommands(MainForm form) =>
        Ui.Get<DataGridView>(form, "scheduleGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value.ToString().Trim()).ToArray();

    /// <summary>A layout schedule's layout is applied on a thread of its own.</summary>
    private static bool Applied(StandIn standIn, string layout) =>
        SpinWait.SpinUntil(() => standIn.Query("Status").EndsWith("CurrentLayout: " + layout), 5000);

    [Fact]
    public void Connect_StopsTheSchedulerDropsSchedulesOfMissingLayoutsAndSendsTheFirstLeft()
    {
        using (var standIn = new StandIn())
        {
            // The scheduler is started and given an item beforehand, so the test can see
            // connecting stop it and replace the item.
            standIn.Query("StartScheduler");
            standIn.Query("SetScheduleItem Append Interval,0:5:0 \"Shutdown\"");
            // Gone needs layout Old, which the StandIn lacks, so it is dropped. Ctrl, a controller
            // schedule, is first left and is sent.
            Save(Saved("Gone", Schedule.Level.Layout, "Old", Reboot), Saved("Ctrl", Schedule.Level.Controller, null, ApplyMain, Reboot),
                Saved("Lay", Schedule.Level.Layout, "L1", Shutdown));
            using (var form = Connect(standIn, "Main", "L1"))
            {
                Assert.Equal(new[] { "Ctrl", "Lay" }, Names(form));
                Assert.Contains("Scheduler: NotStarted", standIn.Query("Status"));
                AssertItems(form, standIn, "Index: 0\r\nInterval: 3600\r\nCommand: ApplyLayout \"Main\"\r\nIndex: 1\r\nInterval: 7200\r\nCommand: Reboot",
                    "ApplyLayout \"Main\"", "Reboot");
            }
        }
    }

    [Fact]
    public void AddSchedule_AsksForANameThenAppliesTheChosenLayoutAndOffersItems()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn, "Main", "L1"))
        {
            standIn.Query("AddWindow \"L1\" 0,0,960,540 \"Input1\"");
            standIn.Query("AddWindow \"L1\" 960,0,1920,540 \"Input2\"");
            string message = null;
            Ui.WhenOpen("NewScheduleForm", dialog =>
            {
                // The first okButton click has an empty name and opens the message box. The box
                // handler is registered inside the dialog handler, before that click.
                Ui.WhenOpen("MessageBoxForm", box => message = Ui.Answer(box));
                Ui.Click(dialog, "okButton");
                Ui.Type(dialog, "scheduleName", "Cams");
                Ui.Check(dialog, "windowCheckBox");
                Ui.Check(dialog, "dateCheckbox");
                Ui.Select(dialog, "layoutList", "L1");
                // Window 1 is offered because L1 was given two windows above.
                Ui.Select(dialog, "windowList", "Window 1");
                Ui.Click(dialog, "okButton");
            });
            Ui.Click(form, "addScheduleButton");
            Assert.Equal("Please enter schedule name", message);
            var schedule = (Schedule)Ui.Get<ComboBox>(form, "scheduleList").SelectedItem;
            Assert.Equal(new object[] { "Cams", Schedule.Level.Window, Schedule.Type.Date, "L1", "Window 1" },
                new object[] { schedule.ScheduleName, schedule.ScheduleLevel, schedule.ScheduleType, schedule.ScheduleLayout, schedule.ScheduleWindow });
            Assert.True(Ui.Get<Button>(form, "addItem").Enabled);
            Assert.True(Applied(standIn, "L1"));
            // A new schedule has no items yet, so the appliance answers NotFound.
            Assert.Equal("NotFound", standIn.Query("GetScheduleItems"));
        }
    }

    [Fact]
    public void AddItem_SendsTheScheduleAndTheGridShowsTheItemsReadBack()
    {
        using (var standIn = new StandIn())
        {
            Save(Saved("Ctrl", Schedule.Level.Controller, null));
            using (var form = Connect(standIn, "Main"))
            {
                // With Main as the only layout, the ApplyLayout item is sent as ApplyLayout
                // "Main".
                AddItem(form, Every(1, 30, "ApplyLayout"));
                AddItem(form, Every(2, 0, "Reboot"));
                AssertItems(form, standIn, "Index: 0\r\nInterval: 5400\r\nCommand: ApplyLayout \"Main\"\r\nIndex: 1\r\nInterval: 7200\r\nCommand: Reboot",
                    "ApplyLayout \"Main\"", "Reboot");
                // Column 2 shows the interval as a number of seconds, matching the appliance's
                // reply.
                Assert.Equal(new[] { "5400 seconds", "7200 seconds" },
                    Ui.Get<DataGridView>(form, "scheduleGrid").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[2].Value));
            }
        }
    }

    [Fact]
    public void AddItem_OfAWindowScheduleWithNoPropertyChosenSetsTheFirstSource()
    {
        using (var standIn = new StandIn())
        {
            Save(new Schedule("Win", Schedule.Type.Interval, Schedule.Level.Window, "Main", "Window 0", null));
            using (var form = Connect(standIn, "Main"))
            {
                // With no window property chosen, the SetWindow item sets the source and uses
                // Input1.
                AddItem(form, Every(1, 0, "SetWindow"));
                AssertItems(form, standIn, "Index: 0\r\nInterval: 3600\r\nCommand: SetWindow \"Main\" 0 /S:\"Input1\"",
                    "SetWindow \"Main\" 0 /S:\"Input1\"");
            }
        }
    }

    [Fact]
    public void DeleteItem_RemovesTheSelectedRowsItemAndTheLaterOnesMoveDown()
    {
        using (var standIn = new StandIn())
        {
            Save(Saved("Ctrl", Schedule.Level.Controller, null, ApplyMain, Reboot, Shutdown));
            using (var form = Connect(standIn, "Main"))
            {
                var grid = Ui.Get<DataGridView>(form, "scheduleGrid");
                // Row 1 is the Reboot item at 7200 seconds.
                grid.CurrentCell = grid.Rows[1].Cells[0];
                Ui.Click(form, "deleteItem");
                // Shutdown moves down to index 1 but keeps its own interval, 10800 seconds.
                // Intervals are not recomputed.
                AssertItems(form, standIn, "Index: 0\r\nInterval: 3600\r\nCommand: ApplyLayout \"Main\"\r\nIndex: 1\r\nInterval: 10800\r\nCommand: Shutdown",
                    "ApplyLayout \"Main\"", "Shutdown");
                // The selected Schedule object loses the item as well, not just the appliance.
                Assert.Equal(2, ((Schedule)Ui.Get<ComboBox>(form, "scheduleList").SelectedItem).ScheduleItemList.Count);
            }
        }
    }

    [Fact]
    public void RemoveSchedule_SendsTheFirstLeftAndTheLastClearsTheAppliance()
    {
        using (var standIn = new StandIn())
        {
            Save(Saved("Ctrl", Schedule.Level.Controller, null, Reboot), Saved("Lay", Schedule.Level.Layout, "L1", Shutdown));
            // Only L1 exists, so both schedules survive: Ctrl needs no layout and Lay needs L1.
            using (var form = Connect(standIn, "L1"))
            {
                // The first click removes Ctrl, the selected schedule. Lay, the first left, is
                // then sent and its layout applied.
                Ui.Click(form, "removeScheduleButton");
                Assert.Equal(new[] { "Lay" }, Names(form));
                Assert.Equal("Index: 0\r\nInterval: 3600\r\nCommand: Shutdown", standIn.Query("GetScheduleItems"));
                Assert.True(Applied(standIn, "L1"));
                Ui.Click(form, "removeScheduleButton");
                Assert.Empty(Names(form));
                // Once the last schedule is removed, the appliance holds no items and the grid is
                // empty.
                Assert.Equal("NotFound", standIn.Query("GetScheduleItems"));
                Assert.Empty(GridCommands(form));
            }
        }
    }

    [Fact]
    public void SwitchSchedule_SendsTheChosenOneAndAppliesItsLayout()
    {
        using (var standIn = new StandIn())
        {
            Save(Saved("Ctrl", Schedule.Level.Controller, null, Reboot), Saved("Lay", Schedule.Level.Layout, "L1", Shutdown, ApplyMain));
            using (var form = Connect(standIn, "Main", "L1"))
            {
                // Changing the selected index alone switches the schedule. The items are sent and
                // L1 is applied.
                Ui.Get<ComboBox>(form, "scheduleList").SelectedIndex = 1;
                AssertItems(form, standIn, "Index: 0\r\nInterval: 3600\r\nCommand: Shutdown\r\nIndex: 1\r\nInterval: 7200\r\nCommand: ApplyLayout \"Main\"",
                    "Shutdown", "ApplyLayout \"Main\"");
                Assert.True(Applied(standIn, "L1"));
            }
        }
    }

    [Fact]
    public void StartAndStopScheduler_TheApplianceFollows()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn))
        {
            // The start and stop buttons each enable the other once the appliance's scheduler
            // state has changed.
            Ui.Click(form, "startSchedulerButton");
            Assert.Contains("Scheduler: Started", standIn.Query("Status"));
            Assert.True(Ui.Get<Button>(form, "stopSchedulerButton").Enabled);
            Ui.Click(form, "stopSchedulerButton");
            Assert.Contains("Scheduler: NotStarted", standIn.Query("Status"));
            Assert.True(Ui.Get<Button>(form, "startSchedulerButton").Enabled);
        }
    }

    [Fact]
    public void Disconnect_SavesTheSchedulesAndTheNextConnectRestoresThem()
    {
        using (var standIn = new StandIn())
        {
            Save(Saved("Ctrl", Schedule.Level.Controller, null, Reboot));
            using (var form = Connect(standIn, "Main"))
            {
                // The 45-minute item goes after the saved Reboot as index 1, with 0*3600 + 45*60 =
                // 2700 seconds.
                AddItem(form, Every(0, 45, "ApplyLayout"));
                Ui.Click(form, "disconnectButton");
            }
            // Disconnecting stopped the appliance. The schedules survive only in
            // SavedSchedules.xml.
            Assert.StartsWith("State: NotStarted", standIn.Query("Status"));
            // No layouts are passed, but Main still exists on the StandIn from the first
            // connection.
            using (var form = Connect(standIn))
            {
                Assert.Equal(new[] { "Ctrl" }, Names(form));
                Assert.Equal("Index: 0\r\nInterval: 3600\r\nCommand: Reboot\r\nIndex: 1\r\nInterval: 2700\r\nCommand: ApplyLayout \"Main\"",
                    standIn.Query("GetScheduleItems"));
            }
        }
    }

    [Fact]
    public void Closing_SavesTheSchedulesAndARestartRestoresThem()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            standIn.Query("Start");
            standIn.Query("CreateLayout \"Main\"");
            // The schedule case of the closing driver runs StartWithASchedule and then closes the
            // program.
            Assert.Equal(0, ClosingDriver.Run("schedule", standIn));
            // Port 23 is the port this StandIn was built on. Nightly comes back from the file that
            // closing saved.
            using (var form = Connect(standIn.Address, 23))
            {
                Assert.Equal(new[] { "Nightly" }, Names(form));
                Assert.Equal("Index: 0\r\nInterval: 5400\r\nCommand: Reboot", standIn.Query("GetScheduleItems"));
            }
        }
    }

    /// <summary>Opens the program, adds a controller schedule with one item, for the closing driver.</summary>
    public static MainForm StartWithASchedule(string address)
    {
        // The driver uses this public helper. It connects on port 23 and leaves all of the new
        // schedule's check boxes unchecked.
        var form = Connect(address, 23);
        Ui.WhenOpen("NewScheduleForm", dialog =>
        {
            Ui.Type(dialog, "scheduleName", "Nightly");
            Ui.Click(dialog, "okButton");
        });
        Ui.Click(form, "addScheduleButton");
        // A 1:30 Reboot item appears after restart as Interval 5400.
        AddItem(form, Every(1, 30, "Reboot"));
        return form;
    }
}

extern alias Input;
using System.Linq;
using System.Windows.Forms;
using Input::NetworkAPI;
using Xunit;

// The input source program (005) against the stand-in, through its own form. The stand-in's
// inputs: Input1 1920x1080, Input2 1280x720, Input3 inactive.
[Collection("Forms")]
public class InputSourceTests
{
    /// <summary>Connects a program's window over Telnet or HTTPS; Manage opens once its capability checks pass.</summary>
    public static void ConnectOffersStart<T>(bool https) where T : Form, new()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Ui.Connect<T>(standIn.Address, https))
            Assert.True(Ui.Get<GroupBox>(form, "manageBox").Enabled);
    }

    /// <summary>What Stop and closing leave: a stopped appliance with no layout.</summary>
    public static void AssertStoppedWithNoLayout(StandIn standIn)
    {
        Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
        Assert.Equal("NotFound", standIn.Query("Layout"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Connect_ChecksTheInputCapabilityAndOffersStart(bool https) => ConnectOffersStart<MainForm>(https);

    [Fact]
    public void Start_RestartsTheApplianceListsOnlyTheInputsAndAppliesAFreshTestLayout()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            // A started appliance with a leftover test1 layout and an IP source, so Start has to
            // restart it and pass over the non-input.
            standIn.Query("Start");
            standIn.Query("CreateLayout \"test1\"");
            standIn.Query("CreateSource \"Camera\" IPSource");
            using (var form = Ui.Start<MainForm>(standIn.Address))
            {
                // test1 is already taken, so the fresh layout comes out as test2.
                Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: test2", standIn.Query("Status"));
                // Camera is an IP source and is not offered. Input3 is offered even though it is
                // inactive.
                Assert.Equal(new[] { "Input1", "Input2", "Input3" }, Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>());
                Assert.True(Ui.Get<GroupBox>(form, "displayBox").Enabled);
            }
        }
    }

    [Fact]
    public void Add_CentresTheInputsWindowAndGivesAnInactiveInputTheFullSize()
    {
        using (var standIn = new StandIn(23, 46272))
        using (Ui.Start<MainForm>(standIn.Address, "Input2", "Input3"))
        {
            string windows = standIn.Query("Layout \"test1\" /W");
            // Input2 is 1280x720: (1920-1280)/2 = 320 and (1080-720)/2 = 180, so right and bottom
            // are 1600 and 900.
            Assert.Contains("Window 0\r\nPosition: 320,180,1600,900\r\nSource: Input2", windows);
            Assert.Contains("Window 1\r\nPosition: 0,0,1920,1080\r\nSource: Input3", windows);
        }
    }

    [Fact]
    public void Remove_DeletesTheWindowsOfTheChosenInput()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Ui.Start<MainForm>(standIn.Address, "Input1", "Input2", "Input1"))
        {
            Ui.Click(form, "removesourceButton");
            // The chosen input is Input1, which has two windows. Both go, and Input2's window
            // moves down to index 0, so the range reads 0-0.
            Assert.Equal("0-0", standIn.Query("Window \"test1\""));
            Assert.Contains("Source: Input2", standIn.Query("Window \"test1\" 0"));
        }
    }

    [Fact]
    public void Stop_DeletesTheLayoutAndStops()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Ui.Start<MainForm>(standIn.Address, "Input1"))
        {
            Ui.Click(form, "stopButton");
            AssertStoppedWithNoLayout(standIn);
            Assert.False(Ui.Get<GroupBox>(form, "displayBox").Enabled);
        }
    }

    [Fact]
    public void Closing_DeletesTheLayoutAndStops()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            // Closing the program must leave what Stop leaves.
            Assert.Equal(0, ClosingDriver.Run("input", standIn));
            AssertStoppedWithNoLayout(standIn);
        }
    }
}

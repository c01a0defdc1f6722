using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The jobs that the source programs (002, 007, 011) do alike, through their own main forms
/// (which name their controls alike), against the stand-in on the ports the programs use.
/// </summary>
public abstract class SourceProgramTests<T> where T : Form, new()
{
    /// <summary>The program's case in the closing driver, which starts it with the first offered source.</summary>
    protected abstract string Program { get; }

    /// <summary>The sources that the program offers once started, in order, after the first Unnamed ones.</summary>
    protected abstract string[] Offered { get; }

    /// <summary>How many of the first sources offered the tests leave unspelled.</summary>
    protected virtual int Unnamed => 0;

    /// <summary>The type name of the program's Add Path dialog.</summary>
    protected abstract string PathPrompt { get; }

    /// <summary>Opens the program's window and connects it to the stand-in.</summary>
    public static T Connect(string address, bool https = false) => Ui.Connect<T>(address, https);

    /// <summary>Connects, starts and adds the windows of the sources named.</summary>
    public static T Start(string address, params string[] added) => Ui.Start<T>(address, added);

    /// <summary>Connects, starts and adds the window of the first offered source.</summary>
    public T StartWithFirstSource(string address) => Start(address, Offered[0]);

    /// <summary>Clicks Add Path and answers its dialog with the path given.</summary>
    protected void AddPath(T form, string path)
    {
        Ui.WhenOpen(PathPrompt, prompt =>
        {
            Ui.Type(prompt, "pathBox", path);
            Ui.Click(prompt, "buttonOk");
        });
        Ui.Click(form, "createButton");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Connect_ChecksTheCapabilitiesAndOffersStart(bool https)
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Connect(standIn.Address, https))
        {
            Assert.True(Ui.Get<GroupBox>(form, "manageBox").Enabled);
            Assert.Contains("OK", Ui.Get<Control>(form, "consoleText").Text);
        }
    }

    [Fact]
    public void Start_RestartsAStartedApplianceAndAppliesAFreshTestLayout()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            standIn.Query("Start");
            standIn.Query("CreateLayout \"test1\"");
            using (var form = Start(standIn.Address))
            {
                Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: test2", standIn.Query("Status"));
                Assert.Equal(Offered, Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>().Skip(Unnamed));
            }
        }
    }

    [Fact]
    public void Remove_DeletesTheWindowsOfTheChosenSource()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address, Offered[0], Offered[1], Offered[0]))
        {
            Ui.Click(form, "removesourceButton");
            Assert.Equal("0-0", standIn.Query("Window \"test1\""));
            Assert.Contains("Source: " + Offered[1], standIn.Query("Window \"test1\" 0"));
        }
    }

    [Fact]
    public void Stop_DeletesTheLayoutAndSourcesAndStops()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = StartWithFirstSource(standIn.Address))
        {
            Ui.Click(form, "stopButton");
            AssertCleanedUp(standIn);
        }
    }

    [Fact]
    public void Closing_CleansUpAsStopDoes()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            Assert.Equal(0, ClosingDriver.Run(Program, standIn));
            AssertCleanedUp(standIn);
        }
    }

    private void AssertCleanedUp(StandIn standIn)
    {
        Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
        Assert.Equal("NotFound", standIn.Query("Layout"));
        Assert.Equal("NotFound", standIn.Query("Source \"" + Offered[0] + "\""));
    }
}

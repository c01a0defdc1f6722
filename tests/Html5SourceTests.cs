extern alias Html;
using System.Linq;
using System.Windows.Forms;
using Html::NetworkAPI;
using NetworkAPI;
using Xunit;

// The HTML source program (002) against the stand-in, through its own form.
[Collection("Forms")]
public class Html5SourceTests
{
    /// <summary>Opens the program's window and connects it to the stand-in.</summary>
    public static MainForm Connect(string address, bool https = false)
    {
        var form = new MainForm();
        form.Show();
        Ui.Type(form, "ipaddrText", address);
        Ui.Check(form, https ? "httpsButton" : "telnetButton");
        Ui.Click(form, "connectButton");
        return form;
    }

    /// <summary>Connects, starts and adds the windows of the preset sources named.</summary>
    public static MainForm Start(string address, params string[] added)
    {
        var form = Connect(address);
        Ui.Click(form, "startButton");
        foreach (var name in added)
        {
            Ui.Select(form, "sourceBox", name);
            Ui.Click(form, "addsourceButton");
        }
        return form;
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
                Assert.True(Ui.Get<GroupBox>(form, "displayBox").Enabled);
            }
        }
    }

    [Fact]
    public void Add_CreatesTheHtmlSourceAndCentresItsWindow()
    {
        using (var standIn = new StandIn(23, 46272))
        using (Start(standIn.Address, "Matrox", "CNN"))
        {
            Assert.Contains("Path: http:////www.CNN.com", standIn.Query("Source \"CNN\""));
            string windows = standIn.Query("Layout \"test1\" /W");
            Assert.Contains("Window 0\r\nPosition: 0,0,1920,1080\r\nSource: Matrox", windows);
            Assert.Contains("Window 1\r\nPosition: 0,0,1920,1080\r\nSource: CNN", windows);
        }
    }

    [Fact]
    public void AddPath_CreatesASourceForTheTypedUrl()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address))
        {
            Ui.WhenOpen<LocationPrompt>(prompt =>
            {
                Ui.Type(prompt, "pathBox", "http://www.example.org/news");
                Ui.Click(prompt, "buttonOk");
            });
            Ui.Click(form, "createButton");
            Assert.Contains("www.example.orgnews", Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>());
            Assert.Equal("HTML\r\nWidth: 1920\r\nHeight: 1080\r\nStatus: Active\r\nPath: http://www.example.org/news\r\nRenderingMode: Opaque",
                standIn.Query("Source \"www.example.orgnews\""));
        }
    }

    [Fact]
    public void Remove_DeletesTheWindowsOfTheChosenSource()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address, "Matrox", "CNN", "Matrox"))
        {
            Ui.Click(form, "removesourceButton");
            Assert.Equal("0-0", standIn.Query("Window \"test1\""));
            Assert.Contains("Source: CNN", standIn.Query("Window \"test1\" 0"));
        }
    }

    [Fact]
    public void Stop_DeletesTheLayoutAndSourcesAndStops()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address, "Google"))
        {
            Ui.Click(form, "stopButton");
            Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
            Assert.Equal("NotFound", standIn.Query("Layout"));
            Assert.Equal("NotFound", standIn.Query("Source \"Google\""));
        }
    }

    [Fact]
    public void Closing_CleansUpAsStopDoes()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            Assert.Equal(0, ClosingDriver.Run("html", standIn));
            Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
            Assert.Equal("NotFound", standIn.Query("Layout"));
            Assert.Equal("NotFound", standIn.Query("Source \"Google\""));
        }
    }
}

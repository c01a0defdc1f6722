extern alias IP;
using System.Linq;
using System.Windows.Forms;
using IP::NetworkAPI;
using Xunit;

// The IP source program (009) against the stand-in, through its own form and its IPSourcePrompt.
[Collection("Forms")]
public class IpSourceTests
{
    /// <summary>Adds an IP stream through Add IP Stream, answering its prompt with the values given.</summary>
    public static void AddIpStream(Form form, string url, string attempts = null, string delay = null)
    {
        // The answer is set up before the click that opens the prompt, so it is in place when the
        // prompt shows.
        Ui.WhenOpen<IPSourcePrompt>(prompt =>
        {
            Ui.Type(prompt, "urlBox", url);
            // Without attempts the recovery box stays unchecked, and a delay is then never typed.
            if (attempts != null)
            {
                Ui.Check(prompt, "autoRecoveryCheck");
                Ui.Type(prompt, "attemptBox", attempts);
                Ui.Type(prompt, "delayBox", delay);
            }
            Ui.Click(prompt, "buttonOk");
        });
        Ui.Click(form, "createButton");
    }

    /// <summary>An IP stream that was on the appliance before the program started.</summary>
    private static void CreateStream(StandIn standIn, string name)
    {
        standIn.Query("CreateSource \"" + name + "\" IPSource");
        standIn.Query("SetSource \"" + name + "\" IPSource /URL:\"rtsp://10.0.0.9/" + name + "\"");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Connect_ChecksTheIpSourceCapabilityAndOffersStart(bool https) => InputSourceTests.ConnectOffersStart<MainForm>(https);

    [Fact]
    public void Start_RestartsTheApplianceListsOnlyTheIpStreamsAndAppliesAFreshTestLayout()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            standIn.Query("Start");
            standIn.Query("CreateLayout \"test1\"");
            CreateStream(standIn, "Lobby");
            using (var form = Ui.Start<MainForm>(standIn.Address))
            {
                Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout: test2", standIn.Query("Status"));
                var sourceBox = Ui.Get<ComboBox>(form, "sourceBox");
                // Input1 to Input3 are on the appliance too but are not IP streams, so only Lobby
                // is offered, and it is the one picked.
                Assert.Equal(new[] { "Lobby" }, sourceBox.Items.Cast<string>());
                Assert.Equal("Lobby", sourceBox.SelectedItem);
            }
        }
    }

    [Fact]
    public void AddIpStream_WritesTheTypedUrlAndRecoveryValues()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Ui.Start<MainForm>(standIn.Address))
        {
            AddIpStream(form, "rtsp://10.0.0.5:554/cam1", "3", "500");
            AddIpStream(form, "rtsp://10.0.0.6:554/cam2");
            // The program names its streams IpSource0, IpSource1 and so on, in the order they were
            // added.
            Assert.Equal(new[] { "IpSource0", "IpSource1" }, Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>());
            Assert.Contains("URL: rtsp://10.0.0.5:554/cam1\r\nConnected: YES\r\nRecovery: Enabled\r\nRecovery attempts: 3\r\nRecovery delay: 500",
                standIn.Query("Source \"IpSource0\""));
            // With no recovery values given, recovery is left disabled.
            Assert.Contains("URL: rtsp://10.0.0.6:554/cam2\r\nConnected: YES\r\nRecovery: Disabled", standIn.Query("Source \"IpSource1\""));
        }
    }

    [Fact]
    public void AddAndRemove_PlaceAndDeleteTheWindowsOfTheChosenStream()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            CreateStream(standIn, "Lobby");
            CreateStream(standIn, "Yard");
            using (var form = Ui.Start<MainForm>(standIn.Address, "Lobby", "Yard", "Lobby"))
            {
                Ui.Click(form, "removesourceButton");
                // Both Lobby windows go. Yard's window takes index 0 but keeps its Z of 1.
                Assert.EndsWith("\r\nWindow 0\r\nPosition: 0,0,1920,1080\r\nSource: Yard\r\nZ: 1", standIn.Query("Layout \"test1\" /W"));
            }
        }
    }

    [Fact]
    public void Stop_DeletesTheLayoutAndTheStreamsItCreatedAndStops()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            CreateStream(standIn, "Lobby");
            using (var form = Ui.Start<MainForm>(standIn.Address))
            {
                AddIpStream(form, "rtsp://10.0.0.5:554/cam1");
                Ui.Click(form, "stopButton");
                InputSourceTests.AssertStoppedWithNoLayout(standIn);
                // Stop deletes IpSource0, which the program made, and keeps Lobby, which was there
                // before the program started.
                Assert.Equal("\"Input1\"\r\n\"Input2\"\r\n\"Input3\"\r\n\"Lobby\"", standIn.Query("Source"));
            }
        }
    }

    [Fact]
    public void Closing_CleansUpAsStopDoes()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            Assert.Equal(0, ClosingDriver.Run("ip", standIn));
            InputSourceTests.AssertStoppedWithNoLayout(standIn);
            // IpSource0 is the first name the program gives; NotFound shows no such stream
            // outlived the program.
            Assert.Equal("NotFound", standIn.Query("Source \"IpSource0\""));
        }
    }
}

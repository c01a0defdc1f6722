extern alias Vlc;
using System.Linq;
using System.Windows.Forms;
using Vlc::NetworkAPI;
using Xunit;

// The VLC source program (011) against the stand-in, through its own form; the jobs it does like
// the other source programs are in SourceProgramTests.
[Collection("Forms")]
public class VlcSourceTests : SourceProgramTests<MainForm>
{
    protected override string Program => "vlc";

    /// <summary>
    /// These two videos fill the source box first; AddPath tests expect exactly these when a folder
    /// yields nothing.
    /// </summary>
    protected override string[] Offered => new[] { "harbour.mp4", "lobby.mkv" };

    protected override string PathPrompt => "VideoLocationPrompt";

    [Fact]
    public void Start_WithoutVlcInstalledWarnsStopsAndEnds()
    {
        using (var standIn = new StandIn(23, 46272, "{ \"Capabilities\": [ \"Output\", \"Source_VLC\", \"Dir\", \"GetInstalledApps\" ] }"))
        {
            Assert.Equal(0, ClosingDriver.Run("novlc", standIn));
            Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
            Assert.Equal("NotFound", standIn.Query("Layout"));
        }
    }

    [Fact]
    public void Add_CreatesTheVlcSourceOfTheVideoAndCentresItsWindow()
    {
        using (var standIn = new StandIn(23, 46272))
        using (Start(standIn.Address, "harbour.mp4", "lobby.mkv"))
        {
            // Query strips the trailing prompt, so the expected reply ends at the last field.
            Assert.Equal("VLC\r\nWidth: 1920\r\nHeight: 1080\r\nStatus: Active\r\nPath: file:///C:\\Video\\lobby.mkv\r\nState: Playing",
                standIn.Query("Source \"lobby.mkv\""));
            // Both windows take the full 1920 by 1080 frame of their source, which is how centring
            // shows here.
            string windows = standIn.Query("Layout \"test1\" /W");
            Assert.Contains("Window 0\r\nPosition: 0,0,1920,1080\r\nSource: harbour.mp4", windows);
            Assert.Contains("Window 1\r\nPosition: 0,0,1920,1080\r\nSource: lobby.mkv", windows);
        }
    }

    [Fact]
    public void AddPath_MakesASourceForEachVideoOfTheFolder()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address))
        {
            AddPath(form, @"C:\Video");
            // The folder's videos differ in case from the offered ones and are appended after
            // them.
            Assert.Equal(new[] { "harbour.mp4", "lobby.mkv", "Harbour.mp4", "Lobby.mkv" }, Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>());
            Assert.Contains("Path: file:///C:\\Video\\Harbour.mp4", standIn.Query("Source \"Harbour.mp4\""));
            Assert.Contains("Status: Active", standIn.Query("Source \"Lobby.mkv\""));
        }
    }

    [Fact]
    public void AddPath_OfAMissingFolderMakesNoSource()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address))
        {
            AddPath(form, @"C:\Missing");
            Assert.Equal(2, Ui.Get<ComboBox>(form, "sourceBox").Items.Count);
            Assert.Equal("\"Input1\"\r\n\"Input2\"\r\n\"Input3\"", standIn.Query("Source"));
        }
    }
}

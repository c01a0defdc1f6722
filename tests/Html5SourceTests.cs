extern alias Html;
using System.Linq;
using System.Windows.Forms;
using Html::NetworkAPI;
using NetworkAPI;
using Xunit;

// The HTML source program (002) against the stand-in, through its own form; the jobs it does
// like the other source programs are in SourceProgramTests.
[Collection("Forms")]
public class Html5SourceTests : SourceProgramTests<MainForm>
{
    protected override string Program => "html";

    protected override string[] Offered => new[] { "Google", "CNN" };

    [Fact]
    public void Start_RestartsAStartedApplianceAndAppliesAFreshTestLayout()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            standIn.Query("Start");
            standIn.Query("CreateLayout \"test1\"");
            using (var form = Start(standIn.Address))
            {
                Assert.Equal("State: Started\r\nCurrentLayout: test2", standIn.Query("Status"));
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
}

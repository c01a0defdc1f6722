extern alias Html;
using System.Linq;
using System.Windows.Forms;
using Html::NetworkAPI;
using Xunit;

// The HTML source program (002) against the stand-in, through its own form; the jobs it does
// like the other source programs are in SourceProgramTests.
[Collection("Forms")]
public class Html5SourceTests : SourceProgramTests<MainForm>
{
    protected override string Program => "html";

    protected override string[] Offered => new[] { "CNN", "Google", "Crestron", "Canadiens" };

    // The first preset names the appliance's maker.
    protected override int Unnamed => 1;

    protected override string PathPrompt => "LocationPrompt";

    [Fact]
    public void Add_CreatesTheHtmlSourceAndCentresItsWindow()
    {
        using (var standIn = new StandIn(23, 46272))
        using (Start(standIn.Address, "CNN", "Google"))
        {
            Assert.Contains("Path: http:////www.CNN.com", standIn.Query("Source \"CNN\""));
            string windows = standIn.Query("Layout \"test1\" /W");
            // An HTML source has no size of its own here, so each window is centred at the full
            // wall: (1920-1920)/2 = 0, giving 0,0,1920,1080.
            Assert.Contains("Window 0\r\nPosition: 0,0,1920,1080\r\nSource: CNN", windows);
            Assert.Contains("Window 1\r\nPosition: 0,0,1920,1080\r\nSource: Google", windows);
        }
    }

    [Fact]
    public void AddPath_CreatesASourceForTheTypedUrl()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address))
        {
            AddPath(form, "http://www.example.org/news");
            Assert.Contains("www.example.orgnews", Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>());
            Assert.Equal("HTML\r\nWidth: 1920\r\nHeight: 1080\r\nStatus: Active\r\nPath: http://www.example.org/news\r\nRenderingMode: Opaque",
                standIn.Query("Source \"www.example.orgnews\""));
        }
    }
}

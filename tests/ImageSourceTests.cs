extern alias Image;
using System.Linq;
using System.Windows.Forms;
using Image::NetworkAPI;
using Xunit;

// The image source program (007) against the stand-in, through its own form; the jobs it does
// like the other source programs are in SourceProgramTests.
[Collection("Forms")]
public class ImageSourceTests : SourceProgramTests<MainForm>
{
    protected override string Program => "image";

    protected override string[] Offered => new[] { "Background.png", "Logo.bmp" };

    protected override string PathPrompt => "LocationPrompt";

    [Fact]
    public void Add_CreatesTheImageSourceAndCentresItsWindowAtTheImageSize()
    {
        using (var standIn = new StandIn(23, 46272))
        using (Start(standIn.Address, "Background.png", "Logo.bmp"))
        {
            Assert.Matches(@"Path: C:\\ProgramData\\.+\\Images\\Logo\.bmp", standIn.Query("Source \"Logo.bmp\""));
            string windows = standIn.Query("Layout \"test1\" /W");
            // Positions read left,top,right,bottom. A 640x360 image centres at (1920-640)/2 = 640
            // and (1080-360)/2 = 360. Logo.bmp is 64x48 and centres at 928,516.
            Assert.Contains("Window 0\r\nPosition: 640,360,1280,720\r\nSource: Background.png", windows);
            Assert.Contains("Window 1\r\nPosition: 928,516,992,564\r\nSource: Logo.bmp", windows);
        }
    }

    [Fact]
    public void AddPath_MakesASourceForEachImageOfTheFolderOfTheTypedFile()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address))
        {
            AddPath(form, @"C:\Images\Logo.bmp");
            // Adding one file adds every image of its folder after the two presets, so the names
            // repeat.
            Assert.Equal(new[] { "Background.png", "Logo.bmp", "Background.png", "Logo.bmp" }, Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>());
            // Presets are only listed until they are added, as the missing-folder case shows, so
            // this source is the one made from C:\Images.
            Assert.Equal("Image\r\nWidth: 640\r\nHeight: 360\r\nStatus: Active\r\nPath: C:\\Images\\Background.png",
                standIn.Query("Source \"Background.png\""));
            Assert.Contains("Status: Active", standIn.Query("Source \"Logo.bmp\""));
        }
    }

    [Fact]
    public void AddPath_OfAMissingFolderMakesNoSource()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Start(standIn.Address))
        {
            AddPath(form, @"C:\Missing\");
            Assert.Equal(2, Ui.Get<ComboBox>(form, "sourceBox").Items.Count);
            Assert.Equal("\"Input1\"\r\n\"Input2\"\r\n\"Input3\"", standIn.Query("Source"));
        }
    }
}

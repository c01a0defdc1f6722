extern alias Html;
using Xunit;

// Each program's main window opens (under Xvfb in .ci/run).
[Collection("Forms")]
public class MainFormTests
{
    [Fact]
    public void Html5SourceSample_Opens()
    {
        using (var form = new Html::NetworkAPI.MainForm())
        {
            form.Show();
            Assert.Equal("HTML5 Source Basic Sample", form.Text);
        }
    }
}

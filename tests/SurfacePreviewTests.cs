/*
 * Tests the Surface Preview program's MainForm against a StandIn server that is mostly created
 * with ports 23 and 46272. Controls are driven by name through Ui, and appliance state is checked
 * with StandIn.Query. Setup often sends raw commands to the StandIn, such as creating and
 * configuring sources or building and applying a layout, either before or after connecting. The
 * form's reaction is then read from its combo box, numeric boxes and preview picture. The picture
 * only changes after later message handling, so Until pumps messages and polls, and one test reads
 * the private streaming field by reflection.
 */
extern alias Preview;
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Preview::Surface_Preview_HTTPs;
using Xunit;

// The Surface Preview program (006) against the stand-in, through its own form.
[Collection("Forms")]
public class SurfacePreviewTests
{
    /// <summary>Opens the program's window and connects it through its connect dialog.</summary>
    private static MainForm Connect(StandIn standIn, bool https = false)
    {
        var form = new MainForm();
        form.Show();
        ConnectAgain(form, standIn, https);
        return form;
    }

    /// <summary>
    /// The port is chosen to match the https flag, so a first connect and any reconnect both use
    /// the same transport.
    /// </summary>
    private static void ConnectAgain(MainForm form, StandIn standIn, bool https = false) =>
        Ui.ConnectThroughDialog(form, standIn.Address, https ? standIn.HttpsPort : standIn.TelnetPort, https);

    /// <summary>A layout with one window of the source, made the current one.</summary>
    private static void Show(StandIn standIn, string source)
    {
        // The source is placed in a layout named Wall and applied so it becomes current. The
        // refresh test relies on this, since Web, which is shown, is listed, while Web2 is not.
        standIn.Query("CreateLayout \"Wall\"");
        standIn.Query("AddWindow \"Wall\" 0,0,960,540 \"" + source + "\"");
        standIn.Query("ApplyLayout \"Wall\"");
    }

    /// <summary>Clicks the source list, which lists the sources again.</summary>
    private static void ClickSources(MainForm form) =>
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(Ui.Get<ComboBox>(form, "sourceBox"), new object[] { EventArgs.Empty });

    private static string[] Sources(MainForm form) => Ui.Get<ComboBox>(form, "sourceBox").Items.Cast<string>().ToArray();

    private static decimal Value(MainForm form, string name) => Ui.Get<NumericUpDown>(form, name).Value;

    /// <summary>Handles the window's messages until the condition holds (or 10 s have passed).</summary>
    private static bool Until(Func<bool> condition)
    {
        // The loop runs up to 1000 rounds of DoEvents plus a 10 ms sleep, about 10 s in all. It
        // returns the final check, so a timeout fails the assertion rather than throwing.
        for (int i = 0; i < 1000 && !condition(); i++)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return condition();
    }

    private static Bitmap Picture(MainForm form) => (Bitmap)Ui.Get<PictureBox>(form, "previewBox").Image;

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Connect_StartsTheApplianceAndSizesTheFirstSource(bool https)
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Connect(standIn, https))
        {
            // Connecting starts the appliance but not the scheduler, and no layout is current yet.
            Assert.Equal("State: Started\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
            Assert.True(Ui.Get<GroupBox>(form, "settingsBox").Enabled);
            Assert.Equal("Input1", Ui.Get<ComboBox>(form, "sourceBox").Text);
            // The first source is preselected and the preview is sized from it without any further
            // action.
            Assert.Equal(480, Value(form, "widthBox"));
            Assert.Equal(270, Value(form, "heightBox"));
        }
    }

    [Fact]
    public void DisconnectAndClosing_StopTheAppliance()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Connect(standIn))
        {
            // Disconnect and, after a reconnect, form.Close each return the appliance to
            // NotStarted.
            Ui.Click(form, "disconnectButton");
            Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
            Assert.True(Ui.Get<Button>(form, "connectButton").Enabled);
            ConnectAgain(form, standIn);
            Assert.StartsWith("State: Started", standIn.Query("Status"));
            form.Close();
            Assert.Equal("State: NotStarted\r\nScheduler: NotStarted\r\nCurrentLayout:", standIn.Query("Status"));
        }
    }

    [Fact]
    public void Closing_BeforeConnectingEndsWithoutAnError()
    {
        // Closing a form that never connected must end without throwing.
        using (var form = new MainForm())
        {
            form.Show();
            form.Close();
        }
    }

    [Fact]
    public void RefreshSources_ListsActiveInputsPlayingVideosConnectedStreamsAndPagesShown()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            // The expected list keeps the active inputs, the VLC source Harbour, Cam with a URL,
            // and Web, which is shown in the applied layout. Input3, Lobby (whose path names
            // Missing.mp4), Cam2 with no URL, and Web2, which is not in the layout, are all left
            // out.
            standIn.Query("Start");
            standIn.Query("CreateSource \"Harbour\" VLC");
            standIn.Query("SetSource \"Harbour\" VLC /P:\"C:\\Media\\Video\\Harbour.mp4\"");
            standIn.Query("CreateSource \"Lobby\" VLC");
            standIn.Query("SetSource \"Lobby\" VLC /P:\"C:\\Media\\Video\\Missing.mp4\"");
            standIn.Query("CreateSource \"Cam\" IPSource");
            standIn.Query("SetSource \"Cam\" IPSource /URL:rtsp://10.0.0.5/live");
            standIn.Query("CreateSource \"Cam2\" IPSource");
            standIn.Query("CreateSource \"Web\" HTML");
            standIn.Query("SetSource \"Web\" HTML /P:http://example.org /RS:1366,768");
            standIn.Query("CreateSource \"Web2\" HTML");
            standIn.Query("SetSource \"Web2\" HTML /P:http://example.com /RS:800,600");
            Show(standIn, "Web");
            using (var form = Connect(standIn))
                Assert.Equal(new[] { "Input1", "Input2", "Harbour", "Cam", "Web" }, Sources(form));
        }
    }

    [Fact]
    public void ChoosingASource_SizesThePreviewToAQuarterWithAnEvenWidth()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Connect(standIn))
        {
            standIn.Query("CreateSource \"Web\" HTML");
            standIn.Query("SetSource \"Web\" HTML /P:http://example.org /RS:1366,768");
            Show(standIn, "Web");
            // Web was created after connecting, so the list has to be refreshed before it can be
            // selected.
            ClickSources(form);
            Ui.Select(form, "sourceBox", "Web");
            // A quarter of 1366x768 is 341.5x192; the width becomes the even value 342. Input2
            // gives 320x180, and widthBox's maximum becomes 1280.
            Assert.Equal(342, Value(form, "widthBox"));
            Assert.Equal(192, Value(form, "heightBox"));
            Ui.Select(form, "sourceBox", "Input2");
            Assert.Equal(320, Value(form, "widthBox"));
            Assert.Equal(180, Value(form, "heightBox"));
            Assert.Equal(1280, Ui.Get<NumericUpDown>(form, "widthBox").Maximum);
        }
    }

    [Fact]
    public void GrabFrame_ShowsAFrameOfTheAskedSizeForTheChosenSource()
    {
        using (var standIn = new StandIn(23, 46272))
        using (var form = Connect(standIn))
        {
            // The first grab uses the preselected source at its default size, 480x270. The second
            // grab is awaited by its new size, and the pixel comparison shows the image changed.
            Ui.Click(form, "grabFrameButton");
            Assert.True(Until(() => Picture(form) != null));
            Assert.Equal(new Size(480, 270), Picture(form).Size);
            var first = Picture(form).GetPixel(0, 0);
            Ui.Select(form, "sourceBox", "Input2");
            Ui.Click(form, "grabFrameButton");
            Assert.True(Until(() => Picture(form).Size == new Size(320, 180)));
            Assert.NotEqual(first, Picture(form).GetPixel(319, 179));
        }
    }

    [Fact]
    public void StartPreview_StreamsFramesUntilDisconnected()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            standIn.Query("CreateSource \"Cam\" IPSource");
            standIn.Query("SetSource \"Cam\" IPSource /URL:rtsp://10.0.0.5/live");
            using (var form = Connect(standIn))
            {
                Ui.Select(form, "sourceBox", "Cam");
                Ui.Click(form, "startPreviewButton");
                Assert.True(Until(() => Picture(form) != null));
                var first = Picture(form).GetPixel(0, 0);
                // Changing Cam's URL while previewing changes the frames, so a new top-left pixel
                // shows that frames keep arriving.
                standIn.Query("SetSource \"Cam\" IPSource /URL:rtsp://10.0.0.6/live");
                Assert.True(Until(() => Picture(form).GetPixel(0, 0) != first));
                Ui.Click(form, "disconnectButton");
                // After disconnecting, the form's private streaming flag is expected to turn false
                // within the polling time.
                Assert.True(Until(() => !(bool)typeof(MainForm).GetField("streaming", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)));
            }
        }
    }
}

/*
 * Exercises the encode sample's FormMain window against a StandIn server. The form is operated
 * only through its named controls, using the Ui helper, and the appliance state is checked with
 * raw StandIn.Query replies. Connect shows the form and runs its connect dialog;
 * WithDesktopEncodes adds clicks on the desktop-encode button, and Choose selects list items the
 * way a click does. Two tests need no appliance: one points the dialog at a local listener that
 * never accepts, the other at an invalid port. The closing test runs the program through
 * ClosingDriver. The "Forms" collection keeps these tests from running in parallel with other
 * classes in that collection.
 */
extern alias Encode;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Encode::Encode_Sample;
using NetworkAPISamples.Common;
using Xunit;

// The encode program (001) against the stand-in, through its own form.
[Collection("Forms")]
public class EncodeSampleTests
{
    /// <summary>Opens the program's window and connects it through its connect dialog, with No Background.</summary>
    public static FormMain Connect(string address, int port, bool https = false)
    {
        // The form is shown before the dialog is driven, and the caller owns and disposes the
        // returned form.
        var form = new FormMain();
        form.Show();
        Ui.ConnectThroughDialog(form, address, port, https);
        return form;
    }

    /// <summary>Connects over Telnet and creates the desktop encodes named by their count.</summary>
    private static FormMain WithDesktopEncodes(StandIn standIn, int count)
    {
        var form = Connect(standIn.Address, standIn.TelnetPort);
        // Each click adds one desktop encode, numbered from 1 in click order, so the second click
        // yields "Desktop Encode 2".
        for (int i = 0; i < count; i++)
            Ui.Click(form, "deskEncButton");
        return form;
    }

    private static ListViewItem Item(Form form, string list, int index) => Ui.Get<ListView>(form, list).Items[index];

    /// <summary>Selects one item of a list, as a click does.</summary>
    private static void Choose(Form form, string list, int index)
    {
        // Setting Selected on an item does not clear other selections in a ListView, so the list
        // is cleared first to leave exactly the given index selected.
        Ui.Get<ListView>(form, list).SelectedIndices.Clear();
        Item(form, list, index).Selected = true;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Connect_StartsTheApplianceAndListsItsInputs(bool https)
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, https ? standIn.HttpsPort : standIn.TelnetPort, https))
        {
            // Connecting enables the encodes group, fills the input combo box, and starts the
            // appliance, as the Status query below confirms.
            Assert.True(Ui.Get<GroupBox>(form, "encodesGroupBox").Enabled);
            Assert.Equal(new[] { "Input1", "Input2", "Input3" }, Ui.Get<ComboBox>(form, "inputComboBox").Items.Cast<string>());
            Assert.Equal("State: Started", standIn.Query("Status").Split('\r')[0]);
        }
    }

    [Fact]
    public void Connect_CancelStopsAnAttemptThatHangs()
    {
        // A listener whose queue is full takes no more connections, so a connect to it hangs.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        // With a backlog of 0, the two clients queued below fill the listener, so the form's own
        // connect attempt stays pending.
        listener.Start(0);
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        var queued = Enumerable.Range(0, 2).Select(i => new TcpClient()).ToList();
        queued.ForEach(client => client.ConnectAsync(IPAddress.Loopback, port));
        bool stillConnecting = true;
        using (var form = new FormMain())
        {
            form.Show();
            // Each handler is registered before the click that opens its window: the ConnectForm
            // handler before connectButton, and the "Form" handler before okbutton.
            Ui.WhenOpen<ConnectForm>(connect =>
            {
                Ui.Type(connect, "ipaddressText", "127.0.0.1");
                Ui.Type(connect, "portText", port.ToString());
                Ui.WhenOpen("Form", connecting =>
                {
                    // Single throws unless the connecting box has exactly one button; clicking
                    // that button cancels the attempt.
                    connecting.Controls.OfType<Button>().Single().PerformClick();
                    Ui.WhenOpen<ConnectForm>(again =>
                    {
                        // The connect dialog is back; a "Connecting..." box left open is closed here so the test ends.
                        stillConnecting = connecting.Visible;
                        connecting.Enabled = true;
                        connecting.Close();
                        Ui.Click(again, "cancelButton");
                    });
                });
                Ui.Click(connect, "okbutton");
            });
            Ui.Click(form, "connectButton");
            // stillConnecting holds the connecting box's visibility at the moment the connect
            // dialog came back, so false means cancelling closed it.
            Assert.False(stillConnecting);
            Assert.True(Ui.Get<Button>(form, "connectButton").Enabled);
            Assert.False(Ui.Get<GroupBox>(form, "encodesGroupBox").Enabled);
        }
        // The queued clients and the listener are released only after the form has been disposed.
        queued.ForEach(client => client.Dispose());
        listener.Stop();
    }

    [Fact]
    public void Connect_APortThatIsNoNumberIsRefusedWithAMessage()
    {
        string message = null;
        using (var form = new FormMain())
        {
            form.Show();
            Ui.WhenOpen<ConnectForm>(connect =>
            {
                Ui.Type(connect, "ipaddressText", "127.0.0.1");
                Ui.Type(connect, "portText", "23x");
                // Ui.Answer captures the message box text. The connect dialog stays open after the
                // refusal, so cancelButton has to close it before the form's connect click can
                // return.
                Ui.WhenOpen("MessageBoxForm", box => message = Ui.Answer(box));
                Ui.Click(connect, "okbutton");
                Ui.Click(connect, "cancelButton");
            });
            Ui.Click(form, "connectButton");
            // "23x" does not parse as a port number, so the dialog shows "Invalid port" and never
            // connects.
            Assert.Equal("Invalid port", message);
            Assert.True(Ui.Get<Button>(form, "connectButton").Enabled);
        }
    }

    [Fact]
    public void DesktopEncode_CreatesAnEncoderOverTheDesktopAndItsRtspServer()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 2))
        {
            // Entry text is a leading space, the name, then the RTSP URL in parentheses. The URL
            // stays empty until encoding starts (compare the Encode test).
            Assert.Equal(" Desktop Encode 2 ()", Item(form, "desktopEnc", 1).Text);
            // A desktop encoder gets the region 0,0,1920,1080, whereas a source encoder gets
            // "Region: Default".
            Assert.StartsWith("Source: Desktop\r\nRegion: 0,0,1920,1080", standIn.Query("Encoder \"Desktop Encode 2\""));
            // The RTSP server is created inactive and is linked to its encoder by EncoderName.
            Assert.Contains("RTSPState: Inactive", standIn.Query("RtspServer \"Desktop Encode 2\""));
            Assert.Contains("EncoderName: Desktop Encode 2", standIn.Query("RtspServer \"Desktop Encode 2\""));
        }
    }

    [Fact]
    public void SourceEncode_CreatesAnEncoderOnTheFirstInputAndItsRtspServer()
    {
        using (var standIn = new StandIn())
        using (var form = Connect(standIn.Address, standIn.TelnetPort))
        {
            Ui.Click(form, "sourceEncButton");
            Assert.Equal(" Source Encode 1 ()", Item(form, "sourceEnc", 0).Text);
            Assert.StartsWith("Source: Input1\r\nRegion: Default", standIn.Query("Encoder \"Source Encode 1\""));
            Assert.Contains("EncoderName: Source Encode 1", standIn.Query("RtspServer \"Source Encode 1\""));
        }
    }

    [Fact]
    public void Settings_AreWrittenToTheEncoderAndShownWhenItIsSelectedAgain()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 2))
        {
            Choose(form, "desktopEnc", 0);
            // Each control change is written to the encoder at once. The width and height boxes
            // set FrameSize (1280,720), while the left box moves only the region's x to 100. A
            // bitrate of 2.5 gives TargetBitRate 2500000, and MaxBitRate 3750000 is 1.5 times
            // that.
            Ui.Get<NumericUpDown>(form, "leftNumb").Value = 100;
            Ui.Get<NumericUpDown>(form, "widthNumb").Value = 1280;
            Ui.Get<NumericUpDown>(form, "heightNumb").Value = 720;
            Ui.Select(form, "framerateComboBox", "30 fps");
            Ui.Get<NumericUpDown>(form, "bitrateNumb").Value = 2.5m;
            Ui.Select(form, "bitdepthComboBox", "10 bpc");
            Ui.Select(form, "subsamplingComboBox", "422");
            string encoder = standIn.Query("Encoder \"Desktop Encode 1\"");
            foreach (var field in new[] { "Region: 100,0,1920,1080", "FrameSize: 1280,720", "FrameRate: 30 fps", "TargetBitRate: 2500000", "MaxBitRate: 3750000", "BitDepth: 10", "Chroma: 422" })
                Assert.Contains(field, encoder);

            // Selecting the other entry shows that entry's own untouched settings, and reselecting
            // the first restores every value written above.
            Choose(form, "desktopEnc", 1);
            Assert.Equal("Default", Ui.Get<ComboBox>(form, "bitdepthComboBox").Text);
            Choose(form, "desktopEnc", 0);
            Assert.Equal(new[] { 100m, 1280m, 720m, 2.5m }, new[] { "leftNumb", "widthNumb", "heightNumb", "bitrateNumb" }.Select(n => Ui.Get<NumericUpDown>(form, n).Value));
            Assert.Equal(new[] { "30 fps", "10 bpc", "422" }, new[] { "framerateComboBox", "bitdepthComboBox", "subsamplingComboBox" }.Select(n => Ui.Get<ComboBox>(form, n).Text));

            Ui.Click(form, "sourceEncButton");
            Choose(form, "sourceEnc", 0);
            // Changing the input rewrites the selected source encoder's Source line.
            Ui.Select(form, "inputComboBox", "Input2");
            Assert.StartsWith("Source: Input2", standIn.Query("Encoder \"Source Encode 1\""));

            // A click on the list's empty space leaves nothing selected.
            Ui.Get<ListView>(form, "sourceEnc").SelectedIndices.Clear();
            // With nothing selected, both the settings group and the encode button are disabled.
            Assert.False(Ui.Get<GroupBox>(form, "settingsGroupBox").Enabled);
            Assert.False(Ui.Get<Button>(form, "encodeButton").Enabled);
        }
    }

    [Fact]
    public void Encode_StartsAndStopsTheRtspServerAndShowsItsUrl()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 2))
        {
            Choose(form, "desktopEnc", 1);
            Ui.Click(form, "encodeButton");
            // The URL is the StandIn address, port 8554, and the encoder name without spaces, so
            // "Desktop Encode 2" becomes DesktopEncode2. ImageIndex 0 marks an active encode and 1
            // a stopped one, and settings are disabled while encoding.
            Assert.Equal(" Desktop Encode 2 (rtsp://" + standIn.Address + ":8554/DesktopEncode2)", Item(form, "desktopEnc", 1).Text);
            Assert.Equal(0, Item(form, "desktopEnc", 1).ImageIndex);
            Assert.Contains("RTSPState: Active", standIn.Query("RtspServer \"Desktop Encode 2\""));
            Assert.False(Ui.Get<GroupBox>(form, "settingsGroupBox").Enabled);

            // The entry is selected again after the click; the button then reads "Stop Encode" and
            // a second click stops the server.
            Choose(form, "desktopEnc", 1);
            Assert.Equal("Stop Encode", Ui.Get<Button>(form, "encodeButton").Text);
            Ui.Click(form, "encodeButton");
            Assert.Equal(1, Item(form, "desktopEnc", 1).ImageIndex);
            Assert.Contains("RTSPState: Inactive", standIn.Query("RtspServer \"Desktop Encode 2\""));
        }
    }

    [Fact]
    public void Encode_ReportsAStartTheApplianceRefuses()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 1))
        {
            // Starting the server directly through the StandIn makes the form's own start fail.
            // The result is a box captioned "Error", the stopped image, and a disabled encode
            // button.
            standIn.Query("StartRtspServer \"Desktop Encode 1\"");
            Choose(form, "desktopEnc", 0);
            string caption = null;
            Ui.WhenOpen("MessageBoxForm", box =>
            {
                caption = box.Text;
                // The handler closes the box so that the encode click can return.
                box.Close();
            });
            Ui.Click(form, "encodeButton");
            Assert.Equal("Error", caption);
            Assert.Equal(1, Item(form, "desktopEnc", 0).ImageIndex);
            Assert.False(Ui.Get<Button>(form, "encodeButton").Enabled);
        }
    }

    [Fact]
    public void Delete_RemovesTheRtspServerAndTheEncoder()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 2))
        {
            Choose(form, "desktopEnc", 1);
            // Delete removes the RTSP server and the encoder of entry 1, so both queries answer
            // "NotFound", and entry 0's encoder is left untouched.
            Ui.Click(form, "deleteButton");
            Assert.Single(Ui.Get<ListView>(form, "desktopEnc").Items);
            Assert.Equal("NotFound", standIn.Query("RtspServer \"Desktop Encode 2\""));
            Assert.Equal("NotFound", standIn.Query("Encoder \"Desktop Encode 2\""));
            Assert.StartsWith("Source: Desktop", standIn.Query("Encoder \"Desktop Encode 1\""));
            Assert.False(Ui.Get<GroupBox>(form, "settingsGroupBox").Enabled);
        }
    }

    [Fact]
    public void Delete_OfAnEarlierEntryLeavesTheLaterOnesOnTheirOwnEncoders()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 3))
        {
            Choose(form, "desktopEnc", 1);
            Ui.Click(form, "deleteButton");
            // After entry 1 of three is deleted, index 1 holds "Desktop Encode 3", and the left
            // change reaches that encoder rather than a shifted one.
            Choose(form, "desktopEnc", 1);
            Ui.Get<NumericUpDown>(form, "leftNumb").Value = 100;
            Assert.StartsWith("Source: Desktop\r\nRegion: 100,0,1920,1080", standIn.Query("Encoder \"Desktop Encode 3\""));

            Ui.Click(form, "deskEncButton");
            // Two entries remain, yet the next encode is numbered 4, so names are not derived from
            // the current list count.
            Assert.Equal(" Desktop Encode 4 ()", Item(form, "desktopEnc", 2).Text);
            Assert.Contains("EncoderName: Desktop Encode 4", standIn.Query("RtspServer \"Desktop Encode 4\""));
        }
    }

    [Fact]
    public void Disconnect_StopsTheApplianceAndEmptiesTheLists()
    {
        using (var standIn = new StandIn())
        using (var form = WithDesktopEncodes(standIn, 1))
        {
            // Disconnecting stops the appliance, empties both lists, and re-enables connectButton.
            Ui.Click(form, "disconnectButton");
            Assert.Equal("State: NotStarted", standIn.Query("Status").Split('\r')[0]);
            Assert.Empty(Ui.Get<ListView>(form, "desktopEnc").Items);
            Assert.Empty(Ui.Get<ComboBox>(form, "inputComboBox").Items);
            Assert.True(Ui.Get<Button>(form, "connectButton").Enabled);
        }
    }

    [Fact]
    public void Closing_StopsTheAppliance()
    {
        using (var standIn = new StandIn(23, 46272))
        {
            // The test expects ClosingDriver to return 0 for the "encode" program; the appliance
            // is then NotStarted, showing that closing the program stops it.
            Assert.Equal(0, ClosingDriver.Run("encode", standIn));
            Assert.Equal("State: NotStarted", standIn.Query("Status").Split('\r')[0]);
        }
    }
}

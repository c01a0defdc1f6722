/*
 * Drives a controller from a single window: the user connects over Telnet, HTTPs or RS232, starts
 * the controller, then adds or removes input sources as windows of a layout. One Appliance object,
 * created in the constructor, is shared by every handler, and its ReceiveEvent echoes controller
 * replies into the console box. Group boxes are enabled in stages so calls run in order:
 * connecting enables manageBox, Start enables stopBox and displayBox and creates the layout, and
 * Stop deletes that layout before stopping. Closing the form deletes the layout and stops the
 * controller before the process exits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
 
namespace NetworkAPI
{
    public partial class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared by all handlers; its connection state decides whether each button does anything.
        /// </summary>
        private Appliance appliance;
        /// <summary>
        /// Stays null until Start creates it; Stop and the source buttons use it without a null
        /// check, since their group boxes are enabled only after Start.
        /// </summary>
        private Appliance.Layout layout = null;
        /// <summary>
        /// Mirrors the check box by flipping on each CheckedChanged event rather than reading
        /// Checked, so it matches the box only while each change raises one event.
        /// </summary>
        private Boolean nobackground = false;
        /// <summary>
        /// Result of the latest Connect call, printed to the console after connecting.
        /// </summary>
        private Appliance.CommandStatus status;
        private Boolean nowindowsframe = false;

        public MainForm()
        {
            this.InitializeComponent();

            appliance = new Appliance();
            // Every reply the appliance raises through ReceiveEvent is written to the console box.
            appliance.ReceiveEvent += new ReceiveEventHandler(Console_Write);
        }

        /// <summary>
        /// Write-only: each assignment appends rather than replaces, then moves the caret to the
        /// end and scrolls so the newest text stays visible.
        /// </summary>
        public String Console
        {
            set
            {
                this.consoleText.Text += value;
                this.consoleText.SelectionStart = this.consoleText.Text.Length;
                this.consoleText.ScrollToCaret();
            }
        }

        /// <summary>
        /// Echoes one reply as a line prefixed with a '&gt;' marker. When the reply ends with
        /// '&gt;', every '&gt;' in it is removed, not just the last one: "OK&gt;" prints "&gt;OK"
        /// and "a&gt;b&gt;" prints "&gt;ab". Empty replies print nothing.
        /// </summary>
        private void Console_Write(object sender, DataTransmissionEventArgs e)
        {
            if (e.Data != string.Empty)
            {
                this.Console = ">";
                if (e.Data.EndsWith(">"))
                {
                    this.Console = e.Data.Replace(">", String.Empty);
                }
                else
                {
                    this.Console = e.Data;
                }
                this.Console = Environment.NewLine;
            }
        }

        private void IpaddrText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps the Enter key from reaching the text box, and the connect
                // handler then runs as if the button were clicked.
                e.Handled = e.SuppressKeyPress = true;
                this.ConnectButton_Click(sender, e);
            }
        }

        private void ConnectButton_Click(object sender, EventArgs e)
        {
            this.Console = "Connecting to " + this.ipaddrText.Text.Trim() + Environment.NewLine;
            // All later stages are disabled first so a failed or repeated connect leaves none of
            // them usable.
            this.manageBox.Enabled = false;
            this.displayBox.Enabled = false;
            this.stopBox.Enabled = false;
            Cursor.Current = Cursors.WaitCursor;

            appliance.Address = this.ipaddrText.Text.Trim();
            // The radio buttons allow one to be checked at a time, so one Connect runs; RS232
            // keeps whatever Port was set before, and its address is the serial port name from the
            // text box.
            if (this.telnetButton.Checked)
            {
                appliance.Port = 23;
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
            }
            if (this.httpsButton.Checked)
            {
                appliance.Port = 46272;
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
            }
            if (this.rs232Button.Checked)
            {
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
            }
            
            this.Console = status + Environment.NewLine + Environment.NewLine;
            // Only a connected controller that supports both input sources and outputs unlocks
            // manageBox; optional capabilities then decide which start options are visible.
            if (appliance.IsConnected)
            {
                if (!CheckEssentialCapabilities())
                {
                    MessageBox.Show("Input Sources not supported by the Controller. Please connect to a different controller.",
                        "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                CheckOptionalCapabilities();
                this.manageBox.Enabled = true;
            }

            Cursor.Current = Cursors.Default;
        }

        private void NobackgroundCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing this option also clears and disables the frame option, which is offered
            // only together with no background; unchecking that box raises its handler, and the
            // explicit false keeps the field cleared either way.
            nobackground = !nobackground;
            if (nobackground)
            {
                this.nowindowsframeCheck.Enabled = true;
            }
            else
            {
                this.nowindowsframeCheck.Enabled = false;
                this.nowindowsframeCheck.Checked = false;
                this.nowindowsframe = false;
            }
        }

        private void NowindowsframeCheck_CheckedChanged(object sender, EventArgs e)
        {
            nowindowsframe = !nowindowsframe;
        }

        private void StartButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            Appliance.CommandStatus returnStatus;

            if (appliance.IsConnected == false)
            {
                this.Console = "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
                return;
            }
         
            // The two false arguments are fixed; only the two check box options vary.
            returnStatus = appliance.Start(this.nobackground, false, this.nowindowsframe, false);
            
            if (returnStatus == Appliance.CommandStatus.OK)
            {
                this.stopBox.Enabled = true;
            }
            else if (returnStatus == Appliance.CommandStatus.AlreadyStarted)
            {
                // When the controller reports it is already running, it is stopped, reconnected
                // with the selected transport and started again with the same options.
                appliance.Stop(true);
                if (this.telnetButton.Checked)
                {
                    appliance.Port = 23;
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
                }
                if (this.httpsButton.Checked)
                {
                    appliance.Port = 46272;
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
                }
                if (this.rs232Button.Checked)
                {
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
                }
                appliance.Start(this.nobackground, false, this.nowindowsframe, false);
                this.stopBox.Enabled = true;
            }
            else
            {
                // Any other status leaves the form as it was, with manageBox still enabled for
                // another try.
                return;
            }

            String[] sources;
            appliance.GetSources(out sources);
            this.sourceBox.Items.Clear();
            // Only sources whose names begin with "Input" are listed; the add and remove buttons
            // become usable only when at least one exists, with the first preselected.
            for (int i = 0; i < sources.Length; i++)
            {
                if (sources[i].StartsWith("Input"))
                {
                    this.sourceBox.Items.Add(sources[i]);
                }
            }
            if (this.sourceBox.Items.Count > 0)
            {
                this.displayBox.Enabled = true;
                this.sourceBox.SelectedIndex = 0;
            }

            String[] layouts;
            appliance.GetLayouts(out layouts);
            int count = 0;
            bool flag;

            if (layouts == null)
            {
                layout = new Appliance.Layout(appliance, "test1");
            }
            else
            {

                // Finds the smallest positive n for which "test" + n is not already a layout name.
                // With layouts {"test1", "test2", "main"}, n=1 and n=2 match and n=3 does not, so
                // the layout is named "test3". A null list skips the search and uses "test1".
                do
                {
                    count++;
                    flag = false;
                    foreach (String item in layouts)
                    {
                        if (item == "test" + count)
                        {
                            flag = true;
                        }
                    }
                } while (flag == true);

                layout = new Appliance.Layout(appliance, "test" + count);
            }
            
            // The layout is created on the controller and made active before any window can be
            // added to it.
            appliance.CreateLayout(layout.Name);
            appliance.ApplyLayout(layout.Name);

            // Disabled so Start cannot run twice; Stop disables it as well, so a new connect is
            // needed to start again.
            this.manageBox.Enabled = false;
            Cursor.Current = Cursors.Default;
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (appliance.IsConnected == false)
            {
                this.consoleText.Text += "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            // The layout is deleted while the controller is still running, then the controller is
            // stopped; clearing the source list matches displayBox being disabled.
            appliance.DeleteLayout(layout.Name);
            appliance.Stop(true);
            this.sourceBox.Items.Clear();
            displayBox.Enabled = false;
            stopBox.Enabled = false;
            this.manageBox.Enabled = false;
            Cursor.Current = Cursors.Default;
        }

        private void AddSourceButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (appliance.IsConnected == false)
            {
                this.consoleText.Text += "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            Size size = new Size();
            // Total display size, used below to centre the new window.
            appliance.GetTotalSize(out size);

            Rectangle rect = new Rectangle(0, 0, 1, 1);
            int id;
            // The window is added at the origin as a 1x1 placeholder because the source's
            // resolution is read only after adding it; id identifies the window for the resize
            // below.
            layout.AddWindow(rect, (String)sourceBox.SelectedItem, out id);

            Appliance.SourceSettings settings = new Appliance.SourceSettings();
            int timeout = 1000;
            // Polls the source settings every 50 ms until a width is reported, for at most 20
            // polls (1000 ms). An inactive source ends the wait at once by forcing timeout to 0,
            // which selects the fallback size. If a width arrives on the last poll, timeout is
            // already 0 and the fallback still replaces it.
            while ((settings.Width == 0) & timeout > 0)
            {
                appliance.GetSettings((String)sourceBox.SelectedItem, out settings);
                System.Threading.Thread.Sleep(50);
                timeout = timeout - 50;

                if (settings.Active == false)
                {
                    timeout = 0;
                    break;
                }
            }

            // if unable to get timing after source added
            // use 1920x1080 as a safe size
            if (timeout <= 0)
            {
                settings.Width = 1920;
                settings.Height = 1080;
            }

            // Centres the window with integer division: on a 3840x2160 total with a 1920x1080
            // source, X = 1920 - 960 = 960 and Y = 1080 - 540 = 540. A source larger than the
            // total gives negative coordinates.
            rect.X = size.Width / 2 - settings.Width / 2;
            rect.Y = size.Height / 2 - settings.Height / 2;
            rect.Width = settings.Width;
            rect.Height = settings.Height;
            layout.SetWindow(id, rect);

            Cursor.Current = Cursors.Default;
        }

        private void RemoveSourceButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (appliance.IsConnected == false)
            {
                this.consoleText.Text += "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            int count;
            layout.GetNumberOfWindows(out count);
            Appliance.StreamingWindow window = new Appliance.StreamingWindow();

            // Walks from the last index down so deleting a window does not shift the indexes still
            // to visit; every window showing the selected source is removed.
            for (int i = count - 1; i >= 0; i--)
            {
                layout.GetWindow(i, out window);
                if (window.Source == (String)sourceBox.SelectedItem)
                {
                    layout.DeleteWindow(i);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Environment.Exit ends the process here, so closing without a connection skips the
            // cleanup below.
            if (!appliance.IsConnected)
            {
                Environment.Exit(0);
            }

            // layout is null if Start never ran, so the delete is skipped; the controller is
            // stopped either way.
            if (layout != null)
            {
                appliance.DeleteLayout(layout.Name);
            }
            appliance.Stop(true);

            Environment.Exit(0);
        }

        private void TelnetButton_CheckedChanged(object sender, EventArgs e)
        {
            // A serial port name is replaced with the same default address the form starts with; a
            // typed network address is kept.
            if (ipaddrText.Text.StartsWith("COM") || ipaddrText.Text.StartsWith("com"))
            {
                this.ipaddrText.Text = "255.255.255.255";
            }
        }

        private void HttpsButton_CheckedChanged(object sender, EventArgs e)
        {
            // Same reset as the Telnet handler.
            if (ipaddrText.Text.StartsWith("COM") || ipaddrText.Text.StartsWith("com"))
            {
                this.ipaddrText.Text = "255.255.255.255";
            }
        }

        private void Rs232Button_CheckedChanged(object sender, EventArgs e)
        {
            // Overwrites whatever address was typed with the first serial port name.
            this.ipaddrText.Text = "COM1";
        }

        private Boolean CheckEssentialCapabilities()
        {
            // Input sources and outputs must both be supported. Anything other than OK
            // counts as unsupported.
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Source_Input) != Appliance.CommandStatus.OK)
            {
                return false;
            }
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Output) != Appliance.CommandStatus.OK)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Hides each start option the controller does not report as supported.
        /// </summary>
        private void CheckOptionalCapabilities()
        {
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Start_NoBackground) == Appliance.CommandStatus.OK)
            {
                nobackgroundCheck.Visible = true;
            }
            else
            {
                nobackgroundCheck.Visible = false;
            }
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Start_NoWindowsFrame) == Appliance.CommandStatus.OK)
            {
                nowindowsframeCheck.Visible = true;
            }
            else
            {
                nowindowsframeCheck.Visible = false;
            }
        }
    }
}

/*
 * A Windows form that drives a controller through one shared Appliance object, echoing every
 * received transmission into a read-only console box. Connect picks Telnet, HTTPs or RS232, checks
 * the controller's capabilities and enables the Manage box. Start launches the window manager,
 * creates and applies a new "testN" layout, and fills the source list with the controller's IP
 * sources, enabling the Display and Stop boxes. Add and Remove place or delete windows for the
 * selected source in that layout, and Create makes new IP sources that Stop and form closing
 * delete again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using NetworkAPI;
using System.Collections.Generic;

namespace NetworkAPI
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Single connection shared by every handler; its address and port are set again on each
        /// Connect.
        /// </summary>
        Appliance appliance;
        /// <summary>
        /// Null until StartButton_Click names and creates a layout; Add, Remove, Stop and closing
        /// all act on this layout.
        /// </summary>
        Appliance.Layout layout;
        /// <summary>
        /// Flipped on every CheckedChanged rather than read from the checkbox, so it matches the
        /// box only while each change raises exactly one event; passed to Start as its first flag.
        /// </summary>
        bool nobackground;
        /// <summary>
        /// Kept false whenever nobackground is false; passed to Start as its third flag.
        /// </summary>
        bool nowindowsframe;
        /// <summary>
        /// Names of sources made by CreateButton_Click; SourceCleanUp deletes exactly these and
        /// leaves the controller's own sources alone.
        /// </summary>
        List<string> createdSources;
        /// <summary>
        /// Result of the most recent Connect, printed to the console after a connect attempt.
        /// </summary>
        Appliance.CommandStatus status;


        public MainForm()
        {
            // Controls must exist before anything below or the event handlers touch them.
            InitializeComponent();

            //Create an Appliance object to communicate with Priviria System
            appliance = new Appliance();

            createdSources = new List<string>();

            // Setup event for network activity
            appliance.ReceiveEvent += Console_Write;
        }

        /// <summary>
        /// Simple utility function for getting data from the console and writing it
        /// into this program's console text area.
        /// </summary>
        public string Console
        {
            // Write-only: each assignment appends to the box and scrolls to the end, so several
            // assignments build one line piece by piece.
            set
            {
                this.consoleText.Text += value;
                this.consoleText.SelectionStart = this.consoleText.Text.Length;
                this.consoleText.ScrollToCaret();
            }
        }

        /// <summary>
        /// Runs for each ReceiveEvent. For data "status&gt;" the console gets "&gt;", then
        /// "status", then a line break, so every echoed line starts with one prompt.
        /// </summary>
        private void Console_Write(object sender, DataTransmissionEventArgs e)
        {
            if (e.Data != String.Empty)
            {
                Console = ">";

                // Data ending with a ">" prompt is echoed with every ">" removed from it; other
                // data is echoed as it is.
                if (e.Data.EndsWith(">"))
                {
                    Console = e.Data.Replace(">", String.Empty);
                }
                else
                {
                    Console = e.Data;
                }

                Console = "\r\n";
            }
        }

        /// <summary>
        /// Pressing Enter in the address box starts a connect.
        /// </summary>
        private void IpaddrText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps the Enter key from also reaching the text box as a key
                // press.
                e.Handled = e.SuppressKeyPress = true;

                ConnectButton_Click(sender, e);
            }
        }


        /// <summary>
        /// Connect to target controller on startup
        /// </summary>
        private void ConnectButton_Click(object sender, EventArgs e)
        {
            Console = "Connecting to " + ipaddrText.Text.Trim() + "\r\n";

            // Later stages stay locked while connecting; a failed attempt leaves only the
            // connection controls usable.
            manageBox.Enabled = false;
            displayBox.Enabled = false;
            stopBox.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;

            //Set appliance address from input text area
            appliance.Address = ipaddrText.Text.Trim();

            // The three radio buttons share one group box, so only one is checked and only one
            // Connect runs.
            if (telnetButton.Checked)
            {
                // Telnet uses port 23, the standard Telnet port.
                appliance.Port = 23;
                status = appliance.Connect("", Appliance.ConnectionType.Telnet);
            }

            if (httpsButton.Checked)
            {
                appliance.Port = 46272;
                status = appliance.Connect("", Appliance.ConnectionType.HTTPs);
            }

            if (rs232Button.Checked)
            {
                // No port is set for RS232; the address text (for example "COM1") names the serial
                // port instead.
                status = appliance.Connect("", Appliance.ConnectionType.RS232);
            }

            //Output results of connect attempt
            Console = status.ToString() + "\r\n\r\n";

            if (appliance.IsConnected)
            {
                // Without IP source and output support the Manage box stays disabled and the user
                // must connect elsewhere.
                if (!CheckEssentialCapabilities())
                {
                    MessageBox.Show("IP Sources not supported by the Controller. Please connect to a different controller.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                CheckOptionalCapabilities();

                // Only a connected controller that passed the essential check unlocks Start.
                manageBox.Enabled = true;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The no-frame option only makes sense without a background, so it is enabled only while
        /// nobackground is true.
        /// </summary>
        private void NobackgroundCheck_CheckedChanged(object sender, EventArgs e)
        {
            nobackground = !nobackground;

            if (nobackground)
            {
                nowindowsframeCheck.Enabled = true;
            }
            else
            {
                nowindowsframeCheck.Enabled = false;
                // Unchecking may raise NowindowsframeCheck_CheckedChanged, which flips the flag;
                // the next line forces it false either way.
                nowindowsframeCheck.Checked = false;
                nowindowsframe = false;
            }
        }

        private void NowindowsframeCheck_CheckedChanged(object sender, EventArgs e)
        {
            nowindowsframe = !nowindowsframe;
        }

        /// <summary>
        /// This function starts a window manager on the target controller, and creates a layout
        /// using the connected input source.  If required, this application takes control of
        /// the controller.  Otherwise, this aplication just assumes control.
        /// </summary>
        private void StartButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (!appliance.IsConnected)
            {
                Console = "Not connected to Priviria System\r\n\r\n";
                return;
            }

            //Start the window manager on Priviria
            Appliance.CommandStatus status = appliance.Start(nobackground, false, nowindowsframe, false);

            // On OK only the Stop box is unlocked here; layout setup follows below.
            if (status == Appliance.CommandStatus.OK)
            {
                //User has succeeded in becomming the active controller
                stopBox.Enabled = true;
            }
            //Check to see if the appliance was already started, if so, attempt to take control
            else if (status == Appliance.CommandStatus.AlreadyStarted)
            {
                // The window manager is already running, so it is stopped, the connection is
                // reopened over the selected transport, and Start is called again; that second
                // result is not checked.
                appliance.Stop(true);

                if (telnetButton.Checked)
                {
                    appliance.Port = 23;
                    this.status = appliance.Connect("", Appliance.ConnectionType.Telnet);
                }

                if (httpsButton.Checked)
                {
                    appliance.Port = 46272;
                    this.status = appliance.Connect("", Appliance.ConnectionType.HTTPs);
                }

                if (rs232Button.Checked)
                {
                    this.status = appliance.Connect("", Appliance.ConnectionType.RS232);
                }

                appliance.Start(nobackground, false, nowindowsframe, false);
                stopBox.Enabled = true;
            }
            else
            {
                // Any other status leaves the form unchanged, with Manage still enabled for
                // another try.
                return;
            }


            //Enumerate existing layouts of target controller
            string[] layouts;
            appliance.GetLayouts(out layouts);

            int layoutNumber = 0;

            //Name the layout
            if (layouts == null)
            {
                layout = new Appliance.Layout(appliance, "test1");
            }
            else
            {
                bool again;
                // Pick the smallest "testN" not already on the controller. If "test1" and "test2"
                // exist, the loop ends with layoutNumber 3 and the layout is named "test3".
                do
                {
                    layoutNumber++;
                    again = false;
                    foreach (string l in layouts)
                    {
                        if (l == "test" + layoutNumber)
                        {
                            again = true;
                        }
                    }
                } while (again);

                layout = new Appliance.Layout(appliance, "test" + layoutNumber);
            }

            // The layout must exist on the controller before it can be applied and before windows
            // are added to it.
            appliance.CreateLayout(layout.Name);
            appliance.ApplyLayout(layout.Name);

            // Manage is locked so Start cannot run twice; Stop followed by a new Connect unlocks
            // it again.
            manageBox.Enabled = false;
            displayBox.Enabled = true;
            Cursor.Current = Cursors.Default;

            ////Get a list of IPSource Source Nodes, and populate the list in the UI
            string[] sources;
            appliance.GetSources(out sources);

            Appliance.SourceSettings settings;
            foreach (string sourceName in sources)
            {
                appliance.GetSettings(sourceName, out settings);

                // Only IP-type sources are listed; other source types are skipped.
                if (settings.Type == Appliance.SourceSettings.SourceType.IPSource)
                {
                    sourceBox.Items.Add(sourceName);
                }
            }

            //Enable input UI buttons
            if (sourceBox.Items.Count != 0)
            {
                sourceBox.SelectedIndex = 0;
                sourceBox.Enabled = true;
                addsourceButton.Enabled = true;
                removesourceButton.Enabled = true;
            }
        }

        /// <summary>
        /// Stop button function, delete the layout and the created sources, and stop
        /// the window manager on the controller
        /// </summary>
        private void StopButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (!appliance.IsConnected)
            {
                // Written straight to the box, so unlike the Console setter this does not scroll
                // to the end.
                consoleText.Text += "Not connected to Priviria System\r\n\r\n";
                return;
            }

            // Order matters: the layout goes first, then the created sources it may show, then the
            // window manager.
            appliance.DeleteLayout(layout.Name);

            SourceCleanUp();

            appliance.Stop(true);

            sourceBox.Items.Clear();

            displayBox.Enabled = false;
            stopBox.Enabled = false;
            // All three boxes are disabled, so the next step is a fresh Connect.
            manageBox.Enabled = false;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Adds a window for the selected source and centres it on the whole display at the
        /// source's native size.
        /// </summary>
        private void AddSourceButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (!appliance.IsConnected)
            {
                consoleText.Text += "Not connected to Priviria System\r\n\r\n";
                return;
            }

            Size size;
            appliance.GetTotalSize(out size);

            // The window starts at 1x1 at the origin and is resized once the source reports its
            // dimensions.
            Rectangle rec = new Rectangle(new Point(0, 0), new Size(1, 1));

            int index;
            layout.AddWindow(rec, (string)sourceBox.SelectedItem, out index);

            // Settings are polled every 50 ms for up to 1000 ms, about 20 tries, while the form's
            // thread is blocked.
            int timeout = 1000;

            Appliance.SourceSettings settings = new Appliance.SourceSettings();

            while (settings.Width == 0 && timeout > 0)
            {
                appliance.GetSettings((string)sourceBox.SelectedItem, out settings);

                Thread.Sleep(50);
                timeout -= 50;
            }

            if (timeout <= 0)
            {
                // If no width arrives in time, a 1920x1080 size is assumed.
                settings.Width = 1920;
                settings.Height = 1080;
            }

            // Integer centring: on a 3840x2160 display a 1920x1080 source gets X = 1920 - 960 =
            // 960 and Y = 1080 - 540 = 540. A source larger than the display gets negative
            // coordinates.
            rec.X = (size.Width / 2) - (settings.Width / 2);
            rec.Y = (size.Height / 2) - (settings.Height / 2);
            rec.Width = settings.Width;
            rec.Height = settings.Height;

            layout.SetWindow(index, rec);

            Cursor.Current = Cursors.Default;
        }

        private void RemoveSourceButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (!appliance.IsConnected)
            {
                consoleText.Text += "Not connected to Priviria System\r\n\r\n";
                return;
            }

            int count;
            layout.GetNumberOfWindows(out count);

            Appliance.StreamingWindow window = new Appliance.StreamingWindow();

            // Walking from the last index down means deleting a window never shifts the indices
            // still to be visited; every window showing the selected source is removed.
            for (int index = count - 1; index >= 0; index--)
            {
                layout.GetWindow(index, out window);

                if (window.Source == (string)sourceBox.SelectedItem)
                {
                    layout.DeleteWindow(index);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Deletes every source recorded in createdSources on the controller; the list itself is
        /// not cleared.
        /// </summary>
        private void SourceCleanUp()
        {
            foreach (string s in createdSources)
            {
                appliance.DeleteSource(s);
            }
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With no connection there is nothing to clean up, so the process ends at once.
            if (!appliance.IsConnected)
            {
                System.Environment.Exit(0);
            }

            if (layout != null)
            {
                Appliance.CommandStatus status = appliance.DeleteLayout(layout.Name);

                //Only remove added sources if we deleted our own layout
                if (status != Appliance.CommandStatus.NotStarted)
                {
                    SourceCleanUp();
                }
            }

            appliance.Stop(true);

            // Environment.Exit ends the whole process rather than just closing the form.
            System.Environment.Exit(0);
        }

        private void CreateButton_Click(object sender, EventArgs e)
        {
            // ShowDialog is modal, so the prompt's values are final when it returns.
            IPSourcePrompt prompt = new IPSourcePrompt();
            prompt.ShowDialog();

            if (prompt.Confirm)
            {
                // The name comes from the current list count: with two entries listed the new
                // source is "IpSource2".
                Appliance.Source source = new Appliance.Source(appliance, "IpSource" + sourceBox.Items.Count);

                appliance.CreateSource(source.Name, Appliance.SourceSettings.SourceType.IPSource);

                Appliance.SourceSettings settings = new Appliance.SourceSettings();

                // The new source's current settings are read first, so only URL and recovery
                // fields are changed from them.
                source.GetSettings(out settings);

                settings.URL = prompt.Url;

                if (prompt.AutoRecoveryState)
                {
                    settings.AutoRecovery = true;
                    settings.RecoveryAttempts = prompt.Attempts;
                    settings.AttemptDelay = prompt.Delay;
                }
                else
                {
                    settings.AutoRecovery = false;
                }

                // The settings are sent back to the controller before the name is listed and
                // recorded.
                source.SetSource(settings);

                sourceBox.Items.Add(source.Name);
                // Selection goes back to the first entry, not the new one.
                sourceBox.SelectedIndex = 0;
                sourceBox.Enabled = true;
                addsourceButton.Enabled = true;
                removesourceButton.Enabled = true;

                // Recorded so Stop and form closing delete it again.
                createdSources.Add(source.Name);
            }
        }

        private void TelnetButton_CheckedChanged(object sender, EventArgs e)
        {
            // Leaving RS232 replaces a serial-port name (prefix "COM" or "com") with the default
            // address; any other text is kept.
            if (ipaddrText.Text.StartsWith("COM") || ipaddrText.Text.StartsWith("com"))
            {
                ipaddrText.Text = "255.255.255.255";
            }
        }

        private void HttpsButton_CheckedChanged(object sender, EventArgs e)
        {
            if (ipaddrText.Text.StartsWith("COM") || ipaddrText.Text.StartsWith("com"))
            {
                ipaddrText.Text = "255.255.255.255";
            }
        }

        private void Rs232Button_CheckedChanged(object sender, EventArgs e)
        {
            // Overwrites the address text with COM1 whenever this button's checked state changes.
            ipaddrText.Text = "COM1";
        }

        /// <summary>
        /// Both IP source support and output support must report OK. Either failing rejects
        /// the controller.
        /// </summary>
        private bool CheckEssentialCapabilities()
        {
            if ((appliance.Capabilities.IsSupported(Appliance.Capability.Source_IPSource) != Appliance.CommandStatus.OK) ||
                (appliance.Capabilities.IsSupported(Appliance.Capability.Output) != Appliance.CommandStatus.OK))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unsupported start options are hidden rather than disabled, so their flags stay at
        /// whatever value they last had.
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

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace NetworkAPI
{
    /// <summary>
    /// Main form that displays the Mura's basic capabilities.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Appliance created to connect to Mura device.
        /// </summary>
        private Appliance appliance;

        /// <summary>
        /// Layout created by the action of pressing the start button.
        /// </summary>
        private Appliance.Layout layout;

        /// <summary>
        /// Flag indicating if the background is started.
        /// </summary>
        private Boolean nobackground;

        /// <summary>
        /// Flag indicating if window frames are started.
        /// </summary>
        private Boolean nowindowsframe;

        /// <summary>
        /// List of all sources created.
        /// </summary>
        private List<string> createdSources;

        /// <summary>
        /// Status used to keep track of commands sent to Mura device.
        /// </summary>
        Appliance.CommandStatus status;

        /// <summary>
        /// Creates the appliance and the source list before any handler can run, since every
        /// handler dereferences both.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            this.appliance = new Appliance();
            this.createdSources = new List<string>();
            
            // Registering to the ReceiveEvent event.
            this.appliance.ReceiveEvent += new ReceiveEventHandler(Console_Write);
        }

        /// <summary>
        /// Custom setter used to write to consoleText.
        /// </summary>
        /// <param name="value">String that is to be appended to the consoleText.</param>
        public string Console
        {
            // Appending to Text rebuilds the whole string, so each write costs time in proportion
            // to all output so far.
            set
            {
                consoleText.Text += value;

                // Sets the scroll bar to the latest output.
                consoleText.SelectionStart = consoleText.Text.Length;
                consoleText.ScrollToCaret();
            }
        }

        /// <summary>
        /// Event callback handler to print commands and states recognized by the Appliance class,
        /// to the GUI.
        /// </summary>
        /// <param name="sender">Appliance object.</param>
        /// <param name="e">Command recognized</param>
        void Console_Write(object sender, DataTransmissionEventArgs e)
        {
            // Verifies that the string received isn't empty.
            if (e.Data != string.Empty)
            {
                // Each non-empty message prints as a leading ">", the data and a newline.
                Console = ">";

                // Prints the data without its prompt character.
                if (e.Data.EndsWith(">"))
                {
                    // Replace strips every ">" in the data, not only the trailing prompt.
                    Console = e.Data.Replace(">", string.Empty);
                }
                else
                {
                    Console = e.Data;
                }
                
                Console = Environment.NewLine;
            }
        }

        /// <summary>
        /// Event callback handler for IP address factory that triggers when the ENTER key
        /// is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void IpaddrText_KeyDown(object sender, KeyEventArgs e)
        {
            // Connects to controller when press enter is pressed.
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps the Enter key from reaching the TextBox after the connect
                // runs.
                e.Handled = e.SuppressKeyPress = true;
                ConnectButton_Click(sender, e);
            }
        }

        /// <summary>
        /// Event callback handler for the connect button that establishes a connection with a
        /// device at a given address.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void ConnectButton_Click(object sender, EventArgs e)
        {
            // All three groups are disabled first, so a failed connect leaves only the connect
            // controls usable.
            Console = "Connecting to " + ipaddrText.Text.Trim() + Environment.NewLine;

            manageBox.Enabled = false;
            displayBox.Enabled = false;
            stopBox.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;

            // Attempt to connect
            appliance.Address = ipaddrText.Text.Trim();

            // The radio buttons share one group, so exactly one branch below runs and sets status.
            if(telnetButton.Checked)
            {
                // Telnet always uses port 23 and HTTPS port 46272.
                appliance.Port = 23;
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
            }
            
            if(httpsButton.Checked)
            {
                appliance.Port = 46272;
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
            }

            if(rs232Button.Checked)
            {
                // RS232 leaves Port as it was; Address then holds the COM port name from the text
                // box.
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
            }

            Console = status + Environment.NewLine + Environment.NewLine;
            
            // manageBox is only enabled when connected and both essential capabilities report
            // OK.
            if (appliance.IsConnected)
            {
                // If connected and source isn't supported
                if(!CheckEssentialCapabilities())
                {
                    // Returning here leaves manageBox disabled, so Start can't be reached on this
                    // controller.
                    MessageBox.Show("HTML Sources not supported by the Controller. Please connect to a different " +
                        "controller.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }

                // Check for optional capabilities
                CheckOptionalCapabilities();
                
                // Enable GUI
                manageBox.Enabled = true;
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Event callback function to toggle desktop background display.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void NobackgroundCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Toggles no background
            nobackground = !nobackground;

            // If display is 'on', then to remove display window frames.
            if (nobackground)
            {
                // The frame option can only be chosen while No Background is on.
                nowindowsframeCheck.Enabled = true;
            }
            // Else without display there is no window frames to remove.
            else
            {
                nowindowsframeCheck.Enabled = false;
                nowindowsframeCheck.Checked = false;
                // Unchecking a checked frame box raises its handler, which flips the flag. This
                // line pins it to false whichever way that went.
                nowindowsframe = false;
            }
        }

        /// <summary>
        /// Event callback function to toggle desktop background window frame display.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void NowindowsframeCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Flips the flag on every change, so it mirrors Checked only while every change raises
            // this event.
            nowindowsframe = !nowindowsframe;
        }

        /// <summary>
        /// Event callback function to start the Mura device.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void StartButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Verifies that appliance object is connected to Mura.
            if (!appliance.IsConnected)
            {
                Console = "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            // Start is sent with the current checkbox flags.
            status = appliance.Start(nobackground, false, nowindowsframe, false);

            if (status == Appliance.CommandStatus.OK)
            {
                stopBox.Enabled = true;
            }
            else if (status == Appliance.CommandStatus.AlreadyStarted)
            {
                // When the controller is already running, it is stopped, the same transport is
                // reconnected with the same port rules as ConnectButton_Click, and Start runs
                // again.
                appliance.Stop(true);
                if(telnetButton.Checked)
                {
                    appliance.Port = 23;
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
                }

                if(httpsButton.Checked)
                {
                    appliance.Port = 46272;
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
                }

                if(rs232Button.Checked)
                {
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
                }

                appliance.Start(nobackground, false, nowindowsframe, false);
                stopBox.Enabled = true;
            }
            else
            {
                return;
            }

            // Clearing first keeps repeated starts from duplicating the default entries.
            sourceBox.Items.Clear();
            sourceBox.Items.Add("Matrox");
            sourceBox.Items.Add("CNN");
            sourceBox.Items.Add("Google");
            sourceBox.Items.Add("Crestron");
            sourceBox.Items.Add("Canadiens");

            // Enables display Box GUI once connected to a Mura System.
            displayBox.Enabled = true;

            // Default source selected.
            sourceBox.SelectedIndex = 0;

            // Gets the layouts to find an unused name of the form "test#"
            string[] layoutsName;
            // Picks the first unused name of the form "test#".
            appliance.GetLayouts(out layoutsName);

            // Set the index to 0 to find the first available layout name.
            int i = 0;
            // A null list goes straight to "test1"; an empty array also ends at "test1".
            if (layoutsName == null)
            {
                layout = new Appliance.Layout(appliance, "test1");
            }
            else
            {
                bool exists;
                // i is pre-incremented from 0, so candidates run test1, test2, and so on. With
                // test1 and test2 taken, the loop stops at i = 3 and gives "test3".
                do
                {
                    i++;
                    exists = false;
                    foreach (string name in layoutsName)
                    {
                        if ("test" + i == name)
                            exists = true;
                    }
                }
                while (exists);

                layout = new Appliance.Layout(appliance, "test" + i);
            }

            // The layout must exist on the controller before it can be applied.
            appliance.CreateLayout(layout.Name);
            appliance.ApplyLayout(layout.Name);

            // Disable Manage Box once connected.
            manageBox.Enabled = false;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Event callback function to stop the Mura device from displaying contents.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void StopButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Verifies that appliance object is connected to Mura.
            if (!appliance.IsConnected)
            {
                consoleText.Text += "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            // The layout and sources are deleted before Stop. FormClosing shows that DeleteLayout
            // answers NotStarted once the controller isn't running.
            appliance.DeleteLayout(this.layout.Name);
            SourceCleanUp();

            status = appliance.Stop(true);

            // Clears the source box
            sourceBox.Items.Clear();

            // Disables GUI for user to connect to a different Mura Device.
            displayBox.Enabled = false;
            stopBox.Enabled = false;

            Cursor.Current = Cursors.Default;
        }

        private void AddSourceButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Verifies that appliance object is connected to Mura.
            if (!appliance.IsConnected)
            {
                consoleText.Text += "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            // Places the source added window in the center of the layout , which size and location by default depends
            // on the output connected.
            Size outputSize = new Size();
            appliance.GetTotalSize(out outputSize);

            string[] sources;
            appliance.GetSources(out sources);
            
            // Creates Source if it doesn't already exist.
            bool exists = false;
            // Compares names exactly, so only a source of the same name on the controller counts
            // as existing.
            foreach (string source in sources)
            {
                if (source == sourceBox.SelectedItem.ToString())
                {
                    exists = true;
                }
            }

            Appliance.SourceSettings settings = new Appliance.SourceSettings();

            if (!exists)
            {
                // SourceSettings created to set the source.
                settings.Type = Appliance.SourceSettings.SourceType.HTML;
                settings.Path = "http:////www." + sourceBox.SelectedItem.ToString() + ".com";
                settings.Width = 1920;
                settings.Height = 1080;
                settings.RenderingMode = Appliance.SourceSettings.RenderingModeType.Opaque;

                Appliance.Source source = new Appliance.Source(appliance,
                   sourceBox.SelectedItem.ToString());
                 
                // The source is created on the controller before SetSource edits it.
                appliance.CreateSource(sourceBox.SelectedItem.ToString(), settings.Type);

                // Calls Source.SetSource to edit the source with the given settings. Equivalent to setting 
                // properties via the mura device's graphical user interface.
                source.SetSource(settings);

                // Adds the created source to the manually created sources list.
                createdSources.Add(sourceBox.SelectedItem.ToString());
            }

            // Invisible window that gets its size set later.
            Rectangle window = new Rectangle(0, 0, 1, 1);

            // The 1x1 window is added first because SetWindow needs its windowIndex. It is resized
            // once the source resolution is known.
            int windowIndex;
            // Adds window to the layout.
            layout.AddWindow(window, sourceBox.SelectedItem.ToString(), out windowIndex);

           
            // Get Source resolution from Mura Device to create a window of the same size.
            settings = new Appliance.SourceSettings();
            // Polls every 50 ms for at most 1000 ms, which gives up to 20 GetSettings calls, until
            // a non-zero width comes back.
            int timeout = 1000;

            // Tries to get source resolution, if it fails in the given timeout, the source
            // resolution is set to 1920x1080.
            while ((settings.Width == 0) & (timeout > 0))
            {
                appliance.GetSettings(sourceBox.SelectedItem.ToString(), out settings);
                Thread.Sleep(50);
                timeout -= 50;
            }

            // When the polling budget runs out, 1920x1080 is used as the window size.
            if (timeout <= 0)
            {
                settings.Width = 1920;
                settings.Height = 1080;
            }

            // Sets the window size and location in the center of the Mura Layout.
            window.X = outputSize.Width / 2 - settings.Width / 2;
            // With a 3840x2160 output and a 1920x1080 source, X above is 960 and Y here is 540.
            // Integer division is used, and either value goes negative when the source is larger
            // than the output.
            window.Y = outputSize.Height / 2 - settings.Height / 2;
            window.Width = settings.Width;
            window.Height = settings.Height;

            // Sets the window with the provided new settings.
            layout.SetWindow(windowIndex, window);
            
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Event callback function to remove all instances of a Source to a Layout.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void RemoveSourceButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // Verifies that appliance object is connected to Mura.
            if (!appliance.IsConnected)
            {
                consoleText.Text += "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            int numberOfWindows;
            layout.GetNumberOfWindows(out numberOfWindows);

            // Gets a window from the layout and removes the window if it contain the selected source.
            Appliance.StreamingWindow window = new Appliance.StreamingWindow();
            // Walks from the last index down, so deleting a window can't shift the index of one
            // not yet visited.
            for (int window_index = numberOfWindows - 1; window_index >= 0; window_index--)
            {
                layout.GetWindow(window_index, out window);

                if (window.Source == sourceBox.SelectedItem.ToString())
                {
                    layout.DeleteWindow(window_index);
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Function responsible for deleting all user created sources.
        /// </summary>
        private void SourceCleanUp()
        {
            // Deletes every name recorded by Add and Add Path.
            foreach (string source in createdSources)
            {
                appliance.DeleteSource(source);
            }
        }

        /// <summary>
        /// Function responsible to clean identified memory used in the program.
        /// This is called when clicking on the 'X' to close the program window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Environment.Exit ends the process at once, so nothing below runs when disconnected.
            if (!appliance.IsConnected)
            {
                Environment.Exit(0);
            }

            // layout is null until Start has got as far as naming a layout, and then no sources
            // exist.
            if (layout != null)
            {
                Appliance.CommandStatus err = appliance.DeleteLayout(this.layout.Name);

                // If the app is closed before Mura is started, the sources have not yet been created.
                // No need to remove them.
                if (err != Appliance.CommandStatus.NotStarted)
                {
                    this.SourceCleanUp();
                }
            }

            // Stop comes last, after the layout and source deletes that need a running controller.
            appliance.Stop(true);

            Environment.Exit(0);
        }

        private void CreateButton_Click(object sender, EventArgs e)
        {

            LocationPrompt prompt = new LocationPrompt();

            // Displays the source selection popup window.
            prompt.ShowDialog();

            // Used to confirm the selection has proceeded and not cancelled.
            if (prompt.Confirm)
            {
                // Parses the path to create a source denomination.
                string path = prompt.Path.Substring(prompt.Path.IndexOf('/') + 1);
                path = path.Replace("/", string.Empty);

                // Creates the source
                status = appliance.CreateSource(path,
                    Appliance.SourceSettings.SourceType.HTML);
                createdSources.Add(path);

                if (status == Appliance.CommandStatus.UnknownError)
                    return;

                // Sets HTML source to proper source (instead of default values).
                Appliance.SourceSettings settings = new Appliance.SourceSettings();

                settings.Path = prompt.Path;
                settings.Type = Appliance.SourceSettings.SourceType.HTML;
                settings.Width = 1920;
                settings.Height = 1080;
                settings.RenderingMode = Appliance.SourceSettings.RenderingModeType.Opaque;

                // The name created above is reused so SetSource edits that same source.
                Appliance.Source source = new Appliance.Source(appliance, path);
                source.SetSource(settings);

                sourceBox.Items.Add(path);
                // Reselects the first entry, not the newly added path.
                sourceBox.SelectedIndex = 0;
            }
        }

        private void TelnetButton_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck. The placeholder address replaces text only when it
            // starts with "COM" or "com".
            if(ipaddrText.Text.StartsWith("COM") || ipaddrText.Text.StartsWith("com"))
            {
                ipaddrText.Text = "255.255.255.255";
            }
        }

        private void HttpsButton_CheckedChanged(object sender, EventArgs e)
        {
            if(ipaddrText.Text.StartsWith("COM") || ipaddrText.Text.StartsWith("com"))
            {
                ipaddrText.Text = "255.255.255.255";
            }
        }

        private void Rs232Button_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on both check and uncheck and overwrites any typed text each time.
            ipaddrText.Text = "COM1";
        }

        /// <summary>
        /// Verification that the Controller supports HTML Source display.
        /// </summary>
        /// <returns></returns>
        private bool CheckEssentialCapabilities()
        {
            // Both HTML sources and Output must report OK; any other status counts as
            // unsupported.
            if (appliance.Capabilities.IsSupported(Appliance.Capability.
                    Source_HTML) != Appliance.CommandStatus.OK
                || appliance.Capabilities.IsSupported(Appliance.Capability.Output)
                != Appliance.CommandStatus.OK)
            {
                return false;
            }
            return true;
        }

        private void CheckOptionalCapabilities()
        {
            // No Background
            if (appliance.Capabilities.IsSupported(Appliance.Capability.
                   Start_NoBackground) == Appliance.CommandStatus.OK)
            {
                // A hidden checkbox keeps whatever state it had; the flags change only through the
                // checkbox handlers.
                nobackgroundCheck.Visible = true;
            }
            else
            {
                nobackgroundCheck.Visible = false;
            }

            // No Windows Frame
            if (appliance.Capabilities.IsSupported(Appliance.Capability.
                    Start_NoWindowsFrame) == Appliance.CommandStatus.OK)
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

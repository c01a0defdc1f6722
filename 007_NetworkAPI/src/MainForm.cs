/*
 * Drives a remote controller through one Appliance object: connect over Telnet, HTTPS or RS232,
 * start its output, build a layout, and place image sources on it as centered windows. Control
 * moves in stages by enabling group boxes in turn: a connect that passes the capability checks
 * enables management, Start enables the source and stop panels and creates a layout, and Stop
 * deletes that layout and the sources this form created, then enables management again. Text the
 * appliance receives reaches the console box through ReceiveEvent. The layout field and the
 * createdSources list are state shared by Start, Stop, the source buttons and form closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkAPI
{
    public partial class MainForm : Form
    {
        private Appliance appliance;
        /// <summary>
        /// Null until Start creates it; Stop, Add, Remove and closing read layout.Name or call into
        /// it, and their panels are enabled only after Start.
        /// </summary>
        private Appliance.Layout layout;
        /// <summary>
        /// Filled by Dir in Start with the file names found in the images folder.
        /// </summary>
        private string[] images;
        /// <summary>
        /// These two flags are toggled on each CheckedChanged rather than read from the check
        /// boxes, so they match the boxes only while every change raises exactly one event.
        /// </summary>
        private bool nobackground;
        private bool nowindowsframe;
        /// <summary>
        /// Names of every source this form created, so Stop and closing can delete them; the list
        /// is not cleared after deletion.
        /// </summary>
        List<string> createdSources;
        /// <summary>
        /// Result of the latest Connect call, printed to the console after connecting.
        /// </summary>
        private Appliance.CommandStatus status;

        public MainForm()
        {
            // The receive handler is attached after the Appliance is built, so all incoming text
            // from then on is appended to the console.
            InitializeComponent();

            // Intialize Appliance / Instance of Network API
            appliance = new Appliance();

            // Initialize Created Sources List
            createdSources = new List<string>();

            // Add Receive Event Handler
            appliance.ReceiveEvent += Console_Write;

        }

        /// <summary>
        /// Write-only: each assignment appends to the box, moves the caret to the end and scrolls,
        /// keeping the newest text in view.
        /// </summary>
        public string Console
        {
            set
            {
                this.consoleText.Text += value;
                this.consoleText.SelectionStart = this.consoleText.Text.Length;
                this.consoleText.ScrollToCaret();
            }
        }

        private void Console_Write(object sender, DataTransmissionEventArgs e)
        {
            // Empty data writes nothing. Otherwise a ">" prompt, the data and a newline are
            // written, and data ending in ">" has every ">" removed. For example, "OK>" shows
            // ">OK".
            if (e.Data != String.Empty)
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

        /// <summary>
        /// SuppressKeyPress keeps Enter from reaching the text box, then the connect handler runs
        /// as if the button had been clicked.
        /// </summary>
        private void IpaddrText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.Handled = e.SuppressKeyPress = true;
                ConnectButton_Click(sender, e);
            }
        }

        /// <summary>
        /// All three panels are disabled first, so a failed or rejected connect leaves only the
        /// connect box usable.
        /// </summary>
        private void ConnectButton_Click(object sender, EventArgs e)
        {
            this.Console = "Connecting to " + ipaddrText.Text.Trim() + Environment.NewLine;
            manageBox.Enabled = false;
            displayBox.Enabled = false;
            stopBox.Enabled = false;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // For RS232 the address text is used as given (the RS232 radio fills in COM1) and Port
            // keeps whatever value it last had.
            appliance.Address = ipaddrText.Text.Trim();
            // The radio buttons are exclusive, so exactly one of these three Connect calls runs.
            if (telnetButton.Checked)
            {
                appliance.Port = 23;
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
            }
            if (httpsButton.Checked)
            {
                appliance.Port = 46272;
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
            }
            if (rs232Button.Checked)
            {
                status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
            }
            Console = status + Environment.NewLine + Environment.NewLine;
            if (appliance.IsConnected)
            {
                // A controller lacking image sources or output returns early here, leaving the
                // management panel disabled.
                if (!this.CheckEssentialCapabilities())
                {
                    MessageBox.Show(
                        "Image Sources not supported by the Controller. Please connect to a different controller.",
                        string.Empty,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                // Hides the start options the controller does not support before the panel becomes
                // usable.
                this.CheckOptionalCapabilities();
                manageBox.Enabled = true;
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Unchecking also clears the frame box; if it was checked, that raises its event and
        /// toggles nowindowsframe to false, and the explicit assignment makes it false in either
        /// case.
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
                nowindowsframeCheck.Checked = false;
                nowindowsframe = false;
            }
        }

        private void NowindowsframeCheck_CheckedChanged(object sender, EventArgs e)
        {
            nowindowsframe = !nowindowsframe;
        }

        private void StartButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            if (!appliance.IsConnected)
            {
                this.Console = "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            //Display Output Signal
            Appliance.CommandStatus startStatus = appliance.Start(nobackground, false, nowindowsframe, false);

            if (startStatus == Appliance.CommandStatus.OK)
            {
                stopBox.Enabled = true;
            }
            else if (startStatus == Appliance.CommandStatus.AlreadyStarted)
            {
                // When output is already running, it is stopped, the same transport is connected
                // again and Start is repeated; the second Start result is not checked and the stop
                // panel is enabled anyway.
                appliance.Stop(true);
                //Reconnect to Mura
                if (telnetButton.Checked)
                {
                    appliance.Port = 23;
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
                }
                if (httpsButton.Checked)
                {
                    appliance.Port = 46272;
                    status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
                }
                if (rs232Button.Checked)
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

            // Get Supported Images
            appliance.Dir(@"C:\ProgramData\Matrox Graphics Inc\Window Manager\Images", out images);
            sourceBox.Items.Clear();
            if (images != null && images.Length > 0 && images[0] != "InvalidPath")
            {
                for (var i = 0; i < images.Length; i++)
                {
                    sourceBox.Items.Add(images[i]);
                    // Setting the index inside the loop leaves the first image selected once the
                    // list is filled.
                    sourceBox.SelectedIndex = 0;
                }
            }
            displayBox.Enabled = true;

            //Create Output Layout
            string[] layouts;
            appliance.GetLayouts(out layouts);
            // Picks the smallest n from 1 up whose name "test"+n is not taken: with layouts
            // {"test1", "test2", "main"} the loop rejects 1 and 2 and settles on "test3"; a null
            // list gives "test1".
            var n = 0;
            if (layouts == null)
            {
                layout = new Appliance.Layout(appliance, "test1");
            }
            else
            {
                bool taken;
                do
                {
                    n++;
                    taken = false;
                    foreach (var existing in layouts)
                    {
                        if (existing == "test" + n)
                        {
                            taken = true;
                        }
                    }
                } while (taken);

                layout = new Appliance.Layout(appliance, "test" + n);
            }
            // The new layout is created and then applied; disabling management blocks Start and
            // its options until Stop.
            appliance.CreateLayout(layout.Name);
            appliance.ApplyLayout(layout.Name);
            manageBox.Enabled = false;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void StopButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            if (!appliance.IsConnected)
            {
                this.consoleText.Text += "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }
            // The layout is deleted first, then each recorded source, then output is stopped; the
            // combo box is emptied and management is re-enabled.
            appliance.DeleteLayout(layout.Name);
            this.SourceCleanUp();

            appliance.Stop(true);
            sourceBox.Items.Clear();
            displayBox.Enabled = false;
            stopBox.Enabled = false;
            manageBox.Enabled = true;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Creates an image source for the selected file only if the controller does not already
        /// list one with that name, records it in createdSources, and then adds it to the layout as
        /// a window.
        /// </summary>
        private void AddSourceButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            if (!appliance.IsConnected)
            {
                this.consoleText.Text += "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            //Get Total Window size
            Size size;
            appliance.GetTotalSize(out size);

            //Check if Source has been created
            string[] sources;
            appliance.GetSources(out sources);
            var found = false;
            foreach (var source in sources)
            {
                if (source == (string)sourceBox.SelectedItem)
                {
                    found = true;
                }
            }

            //Create Source from Selected Image
            var sourceSettings = new Appliance.SourceSettings();

            if (!found)
            {
                sourceSettings.Type = Appliance.SourceSettings.SourceType.Image;
                sourceSettings.Path = @"C:\ProgramData\Matrox Graphics Inc\Window Manager\Images\" + ((string)sourceBox.SelectedItem);
                var imageSource = new Appliance.Source(appliance, (string)sourceBox.SelectedItem);
                appliance.CreateSource((string)sourceBox.SelectedItem, sourceSettings.Type);

                createdSources.Add((string)sourceBox.SelectedItem);

                imageSource.SetSource(sourceSettings);
            }

            //Add Source to Layout
            var position = new Rectangle(0, 0, 1, 1);
            int windowIndex;
            layout.AddWindow(position, (string)sourceBox.SelectedItem, out windowIndex);

            //Get Source Settings to Derive Size, waiting up to one second
            sourceSettings = new Appliance.SourceSettings();
            // Polls the source settings every 50 ms, at most 20 times (1000 / 50), until a nonzero
            // width appears; once the countdown reaches zero, the size is set to 1920x1080.
            var remaining = 1000;
            for (; sourceSettings.Width == 0 && remaining > 0; remaining -= 50)
            {
                appliance.GetSettings((string)sourceBox.SelectedItem, out sourceSettings);
                System.Threading.Thread.Sleep(50);
            }
            if (remaining <= 0)
            {
                sourceSettings.Width = 1920;
                sourceSettings.Height = 1080;
            }

            //Center Windows on the layout
            position.X = (size.Width / 2) - (sourceSettings.Width / 2);
            position.Y = (size.Height / 2) - (sourceSettings.Height / 2);
            position.Width = sourceSettings.Width;
            position.Height = sourceSettings.Height;
            layout.SetWindow(windowIndex, position);
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Removes every window showing the selected source but leaves the source itself on the
        /// controller.
        /// </summary>
        private void RemoveSourceButton_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            if (!appliance.IsConnected)
            {
                this.consoleText.Text += "Not connected to Mura System" + Environment.NewLine + Environment.NewLine;
                return;
            }

            //Delete Selected Source from Layout
            int numberOfWindows;
            layout.GetNumberOfWindows(out numberOfWindows);
            var window = new Appliance.StreamingWindow();
            // Walking from the last index down means deleting window j does not shift the indices
            // still to be visited.
            for (var j = numberOfWindows - 1; j >= 0; j--)
            {
                layout.GetWindow(j, out window);
                if (window.Source == (string)sourceBox.SelectedItem)
                {
                    layout.DeleteWindow(j);
                }
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Deletes each recorded source on the controller; the list itself is kept.
        /// </summary>
        private void SourceCleanUp()
        {
            foreach (var source in this.createdSources)
            {
                appliance.DeleteSource(source);
            }
        }

        /// <summary>
        /// Exit(0) ends the process from inside the handler. When connected, the layout is deleted
        /// first, and source cleanup is skipped if DeleteLayout reports NotStarted.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!appliance.IsConnected)
            {
                Environment.Exit(0);
            }
            // Delete Layout
            if (layout != null)
            {
                var status = appliance.DeleteLayout(layout.Name);
                if (status != Appliance.CommandStatus.NotStarted)
                {
                    this.SourceCleanUp();
                }
            }
            appliance.Stop(true);
            Environment.Exit(0);
        }

        /// <summary>
        /// Turns every .bmp or .png file in the chosen file's folder into an image source named by
        /// its file name, records it and lists it in the combo box.
        /// </summary>
        private void CreateButton_Click(object sender, EventArgs e)
        {
            var prompt = new LocationPrompt();
            prompt.ShowDialog();

            if (prompt.Confirm)
            {
                // Keeps every segment but the last, each followed by a backslash: "C:\imgs\a.png"
                // gives the folder "C:\imgs\".
                string[] splitpath = prompt.Path.Split('\\');
                string path = null;
                for (var i = 0; i < splitpath.Length - 1; i++)
                {
                    path = path + splitpath[i] + '\\';
                }

                string[] contents;
                var status = appliance.Dir(path, out contents);
                if (status == Appliance.CommandStatus.InvalidPath)
                {
                    return;
                }

                foreach (var file in contents)
                {
                    // EndsWith is case-sensitive here, so names ending in ".PNG" or ".BMP" are
                    // skipped.
                    if (!file.EndsWith(".bmp") && !file.EndsWith(".png"))
                    {
                        continue;
                    }
                    var sourceSettings = new Appliance.SourceSettings { Path = path + file, Type = Appliance.SourceSettings.SourceType.Image };
                    var imageSource = new Appliance.Source(appliance, file);

                    appliance.CreateSource(file, sourceSettings.Type);

                    imageSource.SetSource(sourceSettings);

                    createdSources.Add(file);
                    sourceBox.Items.Add(file);
                    sourceBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Switching to a network transport replaces a COM port name, in upper or lower case, with
        /// the default address text.
        /// </summary>
        private void TelnetButton_CheckedChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Overwrites whatever address was typed with COM1.
        /// </summary>
        private void Rs232Button_CheckedChanged(object sender, EventArgs e)
        {
            ipaddrText.Text = "COM1";
        }

        /// <summary>
        /// Both image sources and output must report OK; the first one that does not makes this
        /// return false.
        /// </summary>
        private bool CheckEssentialCapabilities()
        {
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Source_Image) != Appliance.CommandStatus.OK)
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
        /// Each start option's check box is shown only when the controller reports OK for that
        /// capability.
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

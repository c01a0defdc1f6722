/*
 * Drives a video controller from a Windows Forms window. It connects over Telnet, HTTPs or RS232,
 * starts the controller and creates a layout, then turns video files into sources that are shown
 * as centred windows on that layout. Every handler works through the one Appliance held in
 * appliance, and replies raised through its ReceiveEvent are appended to the console box. The
 * group boxes enforce the call order: connecting enables manageBox, Start enables displayBox and
 * stopBox, and Stop disables all three again. Sources the form creates are recorded in
 * createdSources so that Stop and closing can delete them after the layout and before stopping the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NetworkAPI;

namespace NetworkAPI
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : Form
	{
		private Appliance appliance;
		/// <summary>
		/// Null until startButton_Click builds it. FormClosing tests for null before deleting it,
		/// while stop, add and remove use it without a check, so they rely on Start having run.
		/// </summary>
		private Appliance.Layout layout;
		/// <summary>
		/// Flipped on every CheckedChanged rather than read from the box, so it stays in step with
		/// the checkbox only because each change of Checked raises exactly one event. It is passed
		/// to Start.
		/// </summary>
		private bool nobackground;
		private bool nowindowsframe;
		/// <summary>
		/// Names of the sources this form created on the controller. SourceCleanUp deletes only
		/// these, so a source that already existed is left in place.
		/// </summary>
		private List<string> createdSources;
		/// <summary>
		/// Last connection result. It is printed to the console after a connect and is overwritten
		/// by the reconnect in startButton_Click.
		/// </summary>
		private NetworkAPI.Appliance.CommandStatus status;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox connectBox;
		private System.Windows.Forms.Button connectButton;
		private System.Windows.Forms.TextBox ipaddrText;
		private System.Windows.Forms.GroupBox manageBox;
		private System.Windows.Forms.GroupBox displayBox;
		private System.Windows.Forms.CheckBox nowindowsframeCheck;
		private System.Windows.Forms.CheckBox nobackgroundCheck;
		private System.Windows.Forms.Button startButton;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.GroupBox stopBox;
		private System.Windows.Forms.Button removesourceButton;
		private System.Windows.Forms.Button addsourceButton;
		private System.Windows.Forms.ComboBox sourceBox;
		private System.Windows.Forms.RichTextBox consoleText;
		private System.Windows.Forms.Label consoleLabel;
		private System.Windows.Forms.Button createButton;
		private System.Windows.Forms.RadioButton httpsButton;
		private System.Windows.Forms.RadioButton rs232Button;
		private System.Windows.Forms.RadioButton telnetButton;

		#region Constructors
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			appliance = new Appliance();
			createdSources = new List<string>();

			// Subscribed before any connect, so the first reply from the controller already
			// reaches the console.
			appliance.ReceiveEvent += new ReceiveEventHandler(Console_Write);
		}
		#endregion

		#region Delegates
		/// <summary>
		/// Sets the Text of the console Text box to the given value
		/// </summary>
		public string Console
		{
			set
			{
				// Appends rather than replaces, so the box keeps the whole session. Moving the
				// caret to the end and scrolling keeps the newest text in view.
				consoleText.Text += value;
				consoleText.SelectionStart = consoleText.Text.Length;
				consoleText.ScrollToCaret();
			}
		}

		/// <summary>
		/// Passes incoming data from the controller to the Console method 
		/// to be printed into the Receive Data text box.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">Data from controller</param>
		private void Console_Write(object sender, NetworkAPI.DataTransmissionEventArgs e)
		{
			// Empty data writes nothing, not even the prompt or a line break.
			if (e.Data != String.Empty)
			{
				Console = ">";
				// Reply text that ends with the prompt is printed with every ">" stripped, other
				// text as it is. For example "OK>" prints ">OK" and a new line, and "OK" the same.
				if (e.Data.EndsWith(">"))
				{
					Console = e.Data.Replace(">", String.Empty);
				}
				else
				{
					Console = e.Data;
				}
				Console = Environment.NewLine;
			}
		}
		#endregion

		#region UI Interaction
		/// <summary>
		/// Handles the key events of the ipaddressText box.  If the Enter key
		/// is pressed (KeyCode 13), the connect button event handler runs.
		/// </summary>
		/// <param name="sender"></param> 
		/// <param name="e"></param>
		private void IpaddrText_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				// Suppressing the key press keeps the Enter from reaching the text box as input.
				// The KeyEventArgs is passed on as the plain EventArgs the click handler expects.
				e.Handled = e.SuppressKeyPress = true;
				this.ConnectButton_Click(sender, e);
			}
		}

		/// <summary>
		/// Connects to the controller and displays the login screen if 
		/// prompted by the controller.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ConnectButton_Click(object sender, EventArgs e)
		{
			Console = "Connecting to " + ipaddrText.Text.Trim() + Environment.NewLine;
			// All three groups are disabled first, and only manageBox is re-enabled on success, so
			// a reconnect always returns the form to the state before Start.
			this.manageBox.Enabled = false;
			this.displayBox.Enabled = false;
			this.stopBox.Enabled = false;
			Cursor.Current = Cursors.WaitCursor;

			appliance.Address = this.ipaddrText.Text.Trim();
			// The radio buttons share connectBox, so only one is checked. If none were, status
			// would keep its previous value and that would be printed.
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
				// No port is set for RS232. The address taken from the text box is then a COM
				// name, which rs232Button_CheckedChanged fills in.
				status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
			}

			// Evaluate the connection status
			Console = status + Environment.NewLine + Environment.NewLine;

			if (appliance.IsConnected)
			{
                // Both the Source_VLC and Output capabilities must report OK. Otherwise the form
                // stays with manageBox disabled and returns early.
                if(!CheckEssentialCapabilities())
                {
                    MessageBox.Show("VLC Sources not supported by the Controller. Please connect to a different controller.", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                CheckOptionalCapabilities();

				this.manageBox.Enabled = true;
			}

			Cursor.Current = Cursors.Default;
		}
		#endregion

		#region checkbox events
		private void nobackgroundCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking the background box also clears the frame option. Setting
			// nowindowsframeCheck.Checked to false raises its handler only when it was checked,
			// which flips that flag to false. The assignment after it forces false in either case.
			nobackground = !nobackground;
			if (nobackground)
				nowindowsframeCheck.Enabled = true;
			else
			{
				nowindowsframeCheck.Enabled = false;
				nowindowsframeCheck.Checked = false;
				nowindowsframe = false;
			}
		}
		private void nowindowsframeCheck_CheckedChanged(object sender, EventArgs e)
		{
			nowindowsframe = !nowindowsframe;
		}
		#endregion

		#region button events
		private void startButton_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			if (!appliance.IsConnected)
			{
				Console = "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
				return;
			}

			// Only OK and AlreadyStarted go on. Any other status returns without touching the
			// groups.
			Appliance.CommandStatus status = appliance.Start(nobackground, false, nowindowsframe, false);

			
			if (status == Appliance.CommandStatus.OK)
			{
				stopBox.Enabled = true;
			}
			else if (status == Appliance.CommandStatus.AlreadyStarted)
			{
				// For an already started controller, the code stops it, reconnects with the
				// selected transport in the same way as ConnectButton_Click, and starts again. The
				// status of this second Start is not checked, and stopBox is enabled regardless.
				appliance.Stop(true);
				if (telnetButton.Checked)
				{
					appliance.Port = 23;
					this.status = appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
				}
				if (httpsButton.Checked)
				{
					appliance.Port = 46272;
					this.status = appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
				}
				if (rs232Button.Checked)
				{
					this.status = appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
				}
				appliance.Start(nobackground, false, nowindowsframe, false);
				stopBox.Enabled = true;
			}
			else
				return;

			string[] dirfiles;
			// If the directory is reported as InvalidPath, the list stays empty and the
			// installed-application check is skipped.
			status = appliance.Dir(@"C:\Video", out dirfiles);
			sourceBox.Items.Clear();
			if (status != Appliance.CommandStatus.InvalidPath)
			{
				bool flag = false;
				for (int i = 0; i < dirfiles.Length; i++)
				{
					// The match is case-sensitive, so "clip.AVI" is not listed. Matching names are
					// stored lower-cased, and later handlers use that form both as the source name
					// and in the file path.
					if (dirfiles[i].EndsWith(".avi") | dirfiles[i].EndsWith(".wmv") | dirfiles[i].EndsWith(".mp4") | dirfiles[i].EndsWith(".mov") | dirfiles[i].EndsWith(".mkv"))
					{
						sourceBox.Items.Add(dirfiles[i].ToLower());
						flag = true;
					}
				}
				if (flag) 
					sourceBox.SelectedIndex = 0;

				Dictionary<string, string> installedApps;
				appliance.GetInstalledApps(out installedApps);

				flag = false;
				foreach (KeyValuePair<string, string> k in installedApps)
				{
					if (k.Key == "VLC")
						flag = true;
				}

				// Without an installed application keyed "VLC", the error is shown and the closing
				// routine runs, which ends the process through Environment.Exit.
				if (!flag)
				{
					MessageBox.Show("VLC not found on Priviria System", "VLC not found", MessageBoxButtons.OK, MessageBoxIcon.Error);
					MainForm_FormClosing(null, null);				
				}
			}
            string[] layouts;
            appliance.GetLayouts(out layouts);

            int layoutNumber = 0;
            if (layouts == null)
            {
                this.layout = new Appliance.Layout(appliance, "test1");
            }
            else
            {
                // The code picks the first name testN not already on the controller. For example,
                // with existing layouts "test1" and "test2" the loop tries 1, 2 and 3, and stops
                // at 3, giving "test3". A null list gives "test1" directly.
                bool flag;
                do
                {
                    layoutNumber += 1;
                    flag = false;
                    foreach (string s in layouts)
                    {
                        if (s == "test" + layoutNumber)
                        {
                            flag = true;
                        }
                    }

                } while (flag);

                this.layout = new Appliance.Layout(appliance, "test" + layoutNumber);
            }

            // The layout is created and then applied. Its name is kept in layout so that Stop and
            // closing can delete the same one.
            appliance.CreateLayout(layout.Name);
            appliance.ApplyLayout(this.layout.Name);

			manageBox.Enabled = false;
			displayBox.Enabled = true;

			// With no listed files, selecting, adding and removing are disabled. "Add Path" stays
			// usable and re-enables them once it adds a file.
			if (sourceBox.Items.Count == 0)
			{
				sourceBox.Enabled = false;
				addsourceButton.Enabled = false;
				removesourceButton.Enabled = false;
			}

			

			Cursor.Current = Cursors.Default;
		}
		private void stopButton_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			if (!appliance.IsConnected)
			{
				this.consoleText.Text += "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
				return;
			}

            // Order matters: the layout is deleted first, then the sources created here, then the
            // controller is stopped. The combo box is emptied, and a fresh Start is needed before
            // sources can be shown again.
            appliance.DeleteLayout(layout.Name);
            SourceCleanUp();
			appliance.Stop(true);
			sourceBox.Items.Clear();

			displayBox.Enabled = false;
			stopBox.Enabled = false;
			manageBox.Enabled = false;

			Cursor.Current = Cursors.Default;
		}
		private void addsourceButton_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			if (!appliance.IsConnected)
			{
				consoleText.Text += "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
				return;
			}

			Size ScreenSize = new Size();
			appliance.GetTotalSize(out ScreenSize);

			string[] sources;
			appliance.GetSources(out sources);

			bool flag = false;
			foreach (string s in sources)
			{
				if (s == (string)sourceBox.SelectedItem)
					flag = true;
			}

			Appliance.SourceSettings settings = new Appliance.SourceSettings();
			if (!flag)
			{
				settings.Type = Appliance.SourceSettings.SourceType.VLC;
				settings.Path = @"file:///C:\Video\" + (string)sourceBox.SelectedItem;

				Appliance.Source source = new Appliance.Source(appliance, (string)sourceBox.SelectedItem);
				appliance.CreateSource((string)sourceBox.SelectedItem, settings.Type);
				source.SetSource(settings);
 
				createdSources.Add((string)sourceBox.SelectedItem);
			}

			Rectangle newrect = new Rectangle(0, 0, 1, 1);
			int index;
			// The window starts as a 1x1 rectangle at the origin. index receives its position,
			// which SetWindow uses after the real size is known.
			layout.AddWindow(newrect, (string)sourceBox.SelectedItem, out index);

			int timeout = 1000;
			// Polls the source settings every 50 ms while the width reads zero, for up to 1000 ms,
			// which is about 20 polls.
			while (settings.Width == 0 & timeout > 0)
			{
				appliance.GetSettings((string)sourceBox.SelectedItem, out settings);
				System.Threading.Thread.Sleep(50);
				timeout -= 50;
			}
			if (timeout <= 0)
			{
				// Guess window size because width and height properties of source is not changing, possibly cloning device?
				// Assume 1080p for now if default of 1x1 window. 
				settings.Width = 1920;
				settings.Height = 1080;
			}


			// Centres the window on the total output. For example, on a 3840x2160 output with a
			// 1920x1080 source, X = 1920 - 960 = 960 and Y = 1080 - 540 = 540. A source larger
			// than the output gets negative coordinates.
			newrect.X = ScreenSize.Width / 2 - (settings.Width / 2);
			newrect.Y = ScreenSize.Height / 2 - (settings.Height / 2);
			newrect.Width = settings.Width;
			newrect.Height = settings.Height;
			layout.SetWindow(index, newrect);


			Cursor.Current = Cursors.Default;
		}
		private void removesourceButton_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			if (!appliance.IsConnected)
			{
				consoleText.Text += "Not connected to Priviria System" + Environment.NewLine + Environment.NewLine;
				return;
			}

			int windowCount;
			layout.GetNumberOfWindows(out windowCount);
			Appliance.StreamingWindow window = new Appliance.StreamingWindow();
			// Walks from the last index down, so any window matching the selected source is
			// deleted. If a deletion renumbers later windows, the indexes still to visit lie below
			// it and stay valid.
			for (int i = windowCount - 1; i >= 0; i--)
			{
				layout.GetWindow(i, out window);
				if (window.Source == (string)sourceBox.SelectedItem)
				{
					layout.DeleteWindow(i);
				}
			}

			Cursor.Current = Cursors.Default;
		}
		private void SourceCleanUp()
		{
			// Deletes every name ever recorded in createdSources. The list is not cleared here.
			foreach (string str in createdSources)
			{
				appliance.DeleteSource(str);
			}
		}
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// When not connected, the process exits at once with no controller calls.
			if (!appliance.IsConnected)
				Environment.Exit(0);

			if (layout != null)
			{
				Appliance.CommandStatus tempStatus = appliance.DeleteLayout(layout.Name);
				// A NotStarted reply to the layout delete skips source cleanup. Any other status,
				// including a failure, still deletes the created sources before Stop.
				if (tempStatus != Appliance.CommandStatus.NotStarted)
					SourceCleanUp();
			}

			appliance.Stop(true);
			
			// Ending the process here means this handler never returns to a normal form close. The
			// same holds when startButton_Click calls it with null arguments.
			Environment.Exit(0);
		}
		private void createButton_Click(object sender, EventArgs e)
		{
			VideoLocationPrompt newPrompt = new VideoLocationPrompt();
			newPrompt.ShowDialog();

			if (newPrompt.Confirm)
			{
				// The directory is everything before the last backslash, with a trailing
				// backslash. For example, "C:\Video\clip.avi" splits into "C:", "Video" and
				// "clip.avi", giving "C:\Video\". A path without a backslash leaves CommandPath
				// null.
				string[] pathParts = newPrompt.Path.Split(new char[] { '\\' });
				string CommandPath = null;
                for (int i = 0; i < pathParts.Length - 1; i++)
                {
                    CommandPath += pathParts[i] + '\\';
                }
			
				string[] dirfiles;
				Appliance.CommandStatus tempStatus = appliance.Dir(CommandPath, out dirfiles);
				
				if (tempStatus == Appliance.CommandStatus.InvalidPath)
					return;
	
				foreach( string s in dirfiles)
				{
                    if (s.EndsWith(".avi") | s.EndsWith(".wmv") | s.EndsWith(".mp4") | s.EndsWith(".mov") | s.EndsWith(".mkv") | s.EndsWith(".m2v"))
					{
						appliance.CreateSource(s, Appliance.SourceSettings.SourceType.VLC);
						Appliance.SourceSettings newsettings = new Appliance.SourceSettings();
						newsettings.Path = @"file:///" + CommandPath + s; 
						newsettings.Type = Appliance.SourceSettings.SourceType.VLC;

						Appliance.Source newsource = new Appliance.Source(appliance, s);
						newsource.SetSource(newsettings);
						sourceBox.Items.Add(s);
						sourceBox.SelectedIndex = 0;
						createdSources.Add(s);
					}
				}
			
				// Re-enables or disables the source controls to match the list, which may already
				// hold files found at Start.
				if (sourceBox.Items.Count == 0)
				{
					sourceBox.Enabled = false;
					this.addsourceButton.Enabled = false;
					this.removesourceButton.Enabled = false;
				}
				else
				{
					sourceBox.Enabled = true;
					this.addsourceButton.Enabled = true;
					this.removesourceButton.Enabled = true;
				}
			}
		}
		#endregion

		#region RadioButton Events
		private void telnetButton_CheckedChanged(object sender, EventArgs e)
		{
			// Switching to a network transport replaces a COM name, upper- or lower-case, with the
			// default address from InitializeComponent. Any other text is kept.
			if (this.ipaddrText.Text.StartsWith("COM") || this.ipaddrText.Text.StartsWith("com"))
			{
				this.ipaddrText.Text = "255.255.255.255";
				return;
			}
		}
		private void httpsButton_CheckedChanged(object sender, EventArgs e)
		{
			if (this.ipaddrText.Text.StartsWith("COM") || this.ipaddrText.Text.StartsWith("com"))
			{
				this.ipaddrText.Text = "255.255.255.255";
				return;
			}
		}
		private void rs232Button_CheckedChanged(object sender, EventArgs e)
		{
			// Choosing RS232 always overwrites the box with "COM1", discarding any address typed
			// before.
			this.ipaddrText.Text = "COM1";
			return;
		}
		#endregion

        #region Capability Control
        /// <summary>
        /// Checks the capabilities if the controller supports required calls
        /// </summary>
        /// <returns>bool. True if the controller has all the required calls to be supported.</returns>
        private bool CheckEssentialCapabilities()
        {
            // Any status other than OK, including an unknown one, counts as unsupported.
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Source_VLC) != Appliance.CommandStatus.OK || 
                appliance.Capabilities.IsSupported(Appliance.Capability.Output) != Appliance.CommandStatus.OK)
                return false;
            return true;
        }
        private void CheckOptionalCapabilities()
        {
            // Each checkbox is shown only when the controller reports OK for that capability, and
            // hidden for any other status.
            if (appliance.Capabilities.IsSupported((Appliance.Capability.Start_NoBackground)) == Appliance.CommandStatus.OK)
                    nobackgroundCheck.Visible = true;
                else
                    nobackgroundCheck.Visible = false;
            if (appliance.Capabilities.IsSupported((Appliance.Capability.Start_NoWindowsFrame)) == Appliance.CommandStatus.OK)
                nowindowsframeCheck.Visible = true;
            else
                nowindowsframeCheck.Visible = false;
        }
        #endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit dispose, not from a finaliser,
			// before the base form cleans up.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.connectBox = new System.Windows.Forms.GroupBox();
			this.httpsButton = new System.Windows.Forms.RadioButton();
			this.rs232Button = new System.Windows.Forms.RadioButton();
			this.telnetButton = new System.Windows.Forms.RadioButton();
			this.connectButton = new System.Windows.Forms.Button();
			this.ipaddrText = new System.Windows.Forms.TextBox();
			this.manageBox = new System.Windows.Forms.GroupBox();
			this.nowindowsframeCheck = new System.Windows.Forms.CheckBox();
			this.nobackgroundCheck = new System.Windows.Forms.CheckBox();
			this.startButton = new System.Windows.Forms.Button();
			this.displayBox = new System.Windows.Forms.GroupBox();
			this.createButton = new System.Windows.Forms.Button();
			this.removesourceButton = new System.Windows.Forms.Button();
			this.addsourceButton = new System.Windows.Forms.Button();
			this.sourceBox = new System.Windows.Forms.ComboBox();
			this.stopButton = new System.Windows.Forms.Button();
			this.stopBox = new System.Windows.Forms.GroupBox();
			this.consoleText = new System.Windows.Forms.RichTextBox();
			this.consoleLabel = new System.Windows.Forms.Label();
			this.connectBox.SuspendLayout();
			this.manageBox.SuspendLayout();
			this.displayBox.SuspendLayout();
			this.stopBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// connectBox
			// 
			this.connectBox.Controls.Add(this.httpsButton);
			this.connectBox.Controls.Add(this.rs232Button);
			this.connectBox.Controls.Add(this.telnetButton);
			this.connectBox.Controls.Add(this.connectButton);
			this.connectBox.Controls.Add(this.ipaddrText);
			this.connectBox.Location = new System.Drawing.Point(13, 13);
			this.connectBox.Name = "connectBox";
			this.connectBox.Size = new System.Drawing.Size(200, 102);
			this.connectBox.TabIndex = 0;
			this.connectBox.TabStop = false;
			this.connectBox.Text = "Connect to controller";
			// 
			// httpsButton
			// 
			this.httpsButton.AutoSize = true;
			this.httpsButton.Location = new System.Drawing.Point(68, 52);
			this.httpsButton.Name = "httpsButton";
			this.httpsButton.Size = new System.Drawing.Size(59, 17);
			this.httpsButton.TabIndex = 4;
			this.httpsButton.Text = "HTTPs";
			this.httpsButton.UseVisualStyleBackColor = true;
			this.httpsButton.CheckedChanged += new System.EventHandler(this.httpsButton_CheckedChanged);
			// 
			// rs232Button
			// 
			this.rs232Button.AutoSize = true;
			this.rs232Button.Location = new System.Drawing.Point(7, 73);
			this.rs232Button.Name = "rs232Button";
			this.rs232Button.Size = new System.Drawing.Size(58, 17);
			this.rs232Button.TabIndex = 3;
			this.rs232Button.Text = "RS232";
			this.rs232Button.UseVisualStyleBackColor = true;
			this.rs232Button.CheckedChanged += new System.EventHandler(this.rs232Button_CheckedChanged);
			// 
			// telnetButton
			// 
			this.telnetButton.AutoSize = true;
			this.telnetButton.Checked = true;
			this.telnetButton.Location = new System.Drawing.Point(7, 50);
			this.telnetButton.Name = "telnetButton";
			this.telnetButton.Size = new System.Drawing.Size(55, 17);
			this.telnetButton.TabIndex = 2;
			this.telnetButton.TabStop = true;
			this.telnetButton.Text = "Telnet";
			this.telnetButton.UseVisualStyleBackColor = true;
			this.telnetButton.CheckedChanged += new System.EventHandler(this.telnetButton_CheckedChanged);
			// 
			// connectButton
			// 
			this.connectButton.Location = new System.Drawing.Point(119, 23);
			this.connectButton.Name = "connectButton";
			this.connectButton.Size = new System.Drawing.Size(75, 23);
			this.connectButton.TabIndex = 1;
			this.connectButton.Text = "Connect";
			this.connectButton.UseVisualStyleBackColor = true;
			this.connectButton.Click += new System.EventHandler(this.ConnectButton_Click);
			// 
			// ipaddrText
			// 
			this.ipaddrText.AcceptsReturn = true;
			this.ipaddrText.Location = new System.Drawing.Point(6, 23);
			this.ipaddrText.Name = "ipaddrText";
			this.ipaddrText.Size = new System.Drawing.Size(100, 20);
			this.ipaddrText.TabIndex = 0;
			this.ipaddrText.Text = "255.255.255.255";
			this.ipaddrText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IpaddrText_KeyDown);
			// 
			// manageBox
			// 
			this.manageBox.Controls.Add(this.nowindowsframeCheck);
			this.manageBox.Controls.Add(this.nobackgroundCheck);
			this.manageBox.Controls.Add(this.startButton);
			this.manageBox.Enabled = false;
			this.manageBox.Location = new System.Drawing.Point(231, 13);
			this.manageBox.Name = "manageBox";
			this.manageBox.Size = new System.Drawing.Size(304, 102);
			this.manageBox.TabIndex = 1;
			this.manageBox.TabStop = false;
			this.manageBox.Text = "Manage Controller";
			// 
			// nowindowsframeCheck
			// 
			this.nowindowsframeCheck.AutoSize = true;
			this.nowindowsframeCheck.Enabled = false;
			this.nowindowsframeCheck.Location = new System.Drawing.Point(7, 77);
			this.nowindowsframeCheck.Name = "nowindowsframeCheck";
			this.nowindowsframeCheck.Size = new System.Drawing.Size(119, 17);
			this.nowindowsframeCheck.TabIndex = 2;
			this.nowindowsframeCheck.Text = "No Windows Frame";
			this.nowindowsframeCheck.UseVisualStyleBackColor = true;
			this.nowindowsframeCheck.CheckedChanged += new System.EventHandler(this.nowindowsframeCheck_CheckedChanged);
			// 
			// nobackgroundCheck
			// 
			this.nobackgroundCheck.AutoSize = true;
			this.nobackgroundCheck.Location = new System.Drawing.Point(7, 53);
			this.nobackgroundCheck.Name = "nobackgroundCheck";
			this.nobackgroundCheck.Size = new System.Drawing.Size(101, 17);
			this.nobackgroundCheck.TabIndex = 1;
			this.nobackgroundCheck.Text = "No Background";
			this.nobackgroundCheck.UseVisualStyleBackColor = true;
			this.nobackgroundCheck.CheckedChanged += new System.EventHandler(this.nobackgroundCheck_CheckedChanged);
			// 
			// startButton
			// 
			this.startButton.Location = new System.Drawing.Point(7, 23);
			this.startButton.Name = "startButton";
			this.startButton.Size = new System.Drawing.Size(157, 23);
			this.startButton.TabIndex = 0;
			this.startButton.Text = "Start";
			this.startButton.UseVisualStyleBackColor = true;
			this.startButton.Click += new System.EventHandler(this.startButton_Click);
			// 
			// displayBox
			// 
			this.displayBox.Controls.Add(this.createButton);
			this.displayBox.Controls.Add(this.removesourceButton);
			this.displayBox.Controls.Add(this.addsourceButton);
			this.displayBox.Controls.Add(this.sourceBox);
			this.displayBox.Enabled = false;
			this.displayBox.Location = new System.Drawing.Point(13, 121);
			this.displayBox.Name = "displayBox";
			this.displayBox.Size = new System.Drawing.Size(522, 83);
			this.displayBox.TabIndex = 2;
			this.displayBox.TabStop = false;
			this.displayBox.Text = "Display Source";
			// 
			// createButton
			// 
			this.createButton.Location = new System.Drawing.Point(348, 30);
			this.createButton.Name = "createButton";
			this.createButton.Size = new System.Drawing.Size(100, 23);
			this.createButton.TabIndex = 3;
			this.createButton.Text = "Add Path";
			this.createButton.UseVisualStyleBackColor = true;
			this.createButton.Click += new System.EventHandler(this.createButton_Click);
			// 
			// removesourceButton
			// 
			this.removesourceButton.Location = new System.Drawing.Point(254, 30);
			this.removesourceButton.Name = "removesourceButton";
			this.removesourceButton.Size = new System.Drawing.Size(75, 23);
			this.removesourceButton.TabIndex = 2;
			this.removesourceButton.Text = "Remove";
			this.removesourceButton.UseVisualStyleBackColor = true;
			this.removesourceButton.Click += new System.EventHandler(this.removesourceButton_Click);
			// 
			// addsourceButton
			// 
			this.addsourceButton.Location = new System.Drawing.Point(159, 30);
			this.addsourceButton.Name = "addsourceButton";
			this.addsourceButton.Size = new System.Drawing.Size(75, 23);
			this.addsourceButton.TabIndex = 1;
			this.addsourceButton.Text = "Add";
			this.addsourceButton.UseVisualStyleBackColor = true;
			this.addsourceButton.Click += new System.EventHandler(this.addsourceButton_Click);
			// 
			// sourceBox
			// 
			this.sourceBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.sourceBox.FormattingEnabled = true;
			this.sourceBox.Location = new System.Drawing.Point(15, 30);
			this.sourceBox.Name = "sourceBox";
			this.sourceBox.Size = new System.Drawing.Size(121, 21);
			this.sourceBox.TabIndex = 0;
			// 
			// stopButton
			// 
			this.stopButton.Location = new System.Drawing.Point(31, 24);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(75, 23);
			this.stopButton.TabIndex = 3;
			this.stopButton.Text = "Stop";
			this.stopButton.UseVisualStyleBackColor = true;
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// stopBox
			// 
			this.stopBox.Controls.Add(this.stopButton);
			this.stopBox.Enabled = false;
			this.stopBox.Location = new System.Drawing.Point(401, 12);
			this.stopBox.Name = "stopBox";
			this.stopBox.Size = new System.Drawing.Size(134, 103);
			this.stopBox.TabIndex = 3;
			this.stopBox.TabStop = false;
			// 
			// consoleText
			// 
			this.consoleText.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.consoleText.DetectUrls = false;
			this.consoleText.Location = new System.Drawing.Point(13, 225);
			this.consoleText.Name = "consoleText";
			this.consoleText.ReadOnly = true;
			this.consoleText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
			this.consoleText.Size = new System.Drawing.Size(522, 117);
			this.consoleText.TabIndex = 4;
			this.consoleText.Text = "";
			// 
			// consoleLabel
			// 
			this.consoleLabel.AutoSize = true;
			this.consoleLabel.Location = new System.Drawing.Point(13, 211);
			this.consoleLabel.Name = "consoleLabel";
			this.consoleLabel.Size = new System.Drawing.Size(104, 13);
			this.consoleLabel.TabIndex = 5;
			this.consoleLabel.Text = "Console Text Output";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(552, 354);
			this.Controls.Add(this.consoleLabel);
			this.Controls.Add(this.consoleText);
			this.Controls.Add(this.stopBox);
			this.Controls.Add(this.displayBox);
			this.Controls.Add(this.manageBox);
			this.Controls.Add(this.connectBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.Text = "VLC Source Basic Sample";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.connectBox.ResumeLayout(false);
			this.connectBox.PerformLayout();
			this.manageBox.ResumeLayout(false);
			this.manageBox.PerformLayout();
			this.displayBox.ResumeLayout(false);
			this.stopBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}

/*
 * A dialog that gathers an address, a port, a connection kind and start options, then connects and
 * starts the Appliance given to its constructor. The radio-button handlers keep the address label,
 * the port text and whether the port can be edited in step with the chosen kind. OK copies the
 * address and port into the appliance and runs Connect on a worker task behind a small modal
 * window that can cancel the attempt. If the connection succeeds, OK stops any running session and
 * calls Start with the option checkboxes. The caller keeps the appliance and can read Nobackground
 * after the form closes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using NetworkAPI;

namespace NetworkAPISamples.Common
{
    public class ConnectForm : Form
    {
        #region Private Properties
        /// <summary>
        /// The form writes Address and Port on this instance and connects and starts it, but its
        /// Dispose does not dispose it.
        /// </summary>
        private readonly Appliance appliance;
        private Button okbutton;
        private Button cancelButton;
        private Label ipaddressLabel;
        private Label portLabel;
        private TextBox ipaddressText;
        private TextBox portText;
        /// <summary>
        /// In the designer this box is checked and disabled, with AutoCheck off, so the user cannot
        /// change it.
        /// </summary>
        private CheckBox startCheckBox;
        private CheckBox nobackgroundCheck;
        private CheckBox nowindowsFrameCheck;
        private CheckBox staticCapture;
        private CheckBox nolayout;
        private GroupBox connectionTypeGroupBox;
        private RadioButton rs232Button;
        private RadioButton httpsButton;
        private RadioButton telnetButton;
        private GroupBox optionsGroupBox;
        #endregion

        #region Public Properties

        /// <summary>
        /// Reads the checkbox live, so after OK it returns the value passed to Start, including
        /// when the local-appliance warning turned it on.
        /// </summary>
        public bool Nobackground { get { return nobackgroundCheck.Checked; } }

        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first because it creates the controls and wires the
        /// CheckedChanged handlers. Setting Checked here fires the matching handler, which sets the
        /// same port text again.
        /// </summary>
        public ConnectForm(Appliance app, bool isHTTPsDefaultSelection = false)
        {
            InitializeComponent();

            appliance = app;

            if (isHTTPsDefaultSelection)
            {
                httpsButton.Checked = true;
                portText.Text = "46272";
            }
            else
            {
                telnetButton.Checked = true;
                portText.Text = "23";
            }
        }
        #endregion

        #region Private Method - Events
        /// <summary>
        /// No Windows Frame and Static Capture can only be used with No Background. Unchecking it
        /// also clears them, so Start never gets either as true while nobackground is false.
        /// </summary>
        private void NobackgroundCheck_CheckedChanged(object sender, EventArgs e)
        {
            if (nobackgroundCheck.Checked)
            {
                nowindowsFrameCheck.Enabled = true;
                staticCapture.Enabled = true;
            }
            else
            {
                nowindowsFrameCheck.Enabled = false;
                nowindowsFrameCheck.Checked = false;

                staticCapture.Enabled = false;
                staticCapture.Checked = false;
            }
        }
        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Enter in the address box runs the OK path directly, passing null sender and arguments,
        /// which Okbutton_Click does not read.
        /// </summary>
        private void IpaddressText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Okbutton_Click(null, null);
            }
        }
        private void Okbutton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            appliance.Address = ipaddressText.Text;
            // An empty port, as for RS232, leaves the previous Port value untouched; any
            // non-numeric text stops here with a message, before any connection is tried.
            if (!string.IsNullOrEmpty(portText.Text))
            {
                int port;
                if (!int.TryParse(portText.Text, out port))
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show("Invalid port");
                    return;
                }
                appliance.Port = port;
            }

            // Connnect
            Appliance.ConnectionType type;

            if (telnetButton.Checked)
            {
                type = Appliance.ConnectionType.Telnet;
            }
            else if (httpsButton.Checked)
            {
                type = Appliance.ConnectionType.HTTPs;
            }
            else
            {
                type = Appliance.ConnectionType.RS232;
            }

            // This is true only when the user pressed Cancel and no connection was made, so a
            // cancelled attempt closes quietly without the failure message.
            bool cancelled = ShowConnectDialog(type);

            if (!appliance.IsConnected)
            {
                Cursor.Current = Cursors.Default;

                if (!cancelled)
                {
                    MessageBox.Show("Failed to connect");
                }
                return;
            }

            // Choosing No turns the box on before Start reads it, and through its handler also
            // enables the two dependent options. Choosing Yes keeps the session in background
            // mode.
            if (appliance.IsLocal && !nobackgroundCheck.Checked)
            {
                var result = MessageBox.Show("Warning: nobackground is not checked, mouse will disappear. Press Yes to continue or No to enable nobackground.", "Background Mode", MessageBoxButtons.YesNo);

                if (result == DialogResult.No)
                {
                    nobackgroundCheck.Checked = true;
                }
            }

            // A session that is already running is stopped before Start, so the new option set
            // takes effect.
            if (appliance.IsStarted)
            {
                appliance.Stop(false);
            }

            //Start
            appliance.Start(nobackgroundCheck.Checked,
                false,
                nowindowsFrameCheck.Checked,
                staticCapture.Checked,
                nolayout.Checked);

            Cursor.Current = Cursors.Default;

            Close();
        }
        /// <summary>
        /// An address left over from RS232 that starts with "COM" or "com" is reset to the designer
        /// default. Other casings, such as "Com1", are kept.
        /// </summary>
        private void TelnetButton_CheckedChanged(object sender, EventArgs e)
        {
            if (ipaddressText.Text.StartsWith("COM") ||
                ipaddressText.Text.StartsWith("com"))
            {
                ipaddressText.Text = "255.255.255.255";
            }

            ipaddressLabel.Text = "IP Address";

            portText.Text = "23";
            portText.Enabled = true;
            portLabel.Enabled = true;
        }
        /// <summary>
        /// Same reset as the Telnet handler, but it fills in port 46272 instead of 23.
        /// </summary>
        private void HttpsButton_CheckedChanged(object sender, EventArgs e)
        {
            if (ipaddressText.Text.StartsWith("COM") ||
                ipaddressText.Text.StartsWith("com"))
            {
                ipaddressText.Text = "255.255.255.255";
            }

            ipaddressLabel.Text = "IP Address";

            portText.Text = "46272";
            portText.Enabled = true;
            portLabel.Enabled = true;
        }
        /// <summary>
        /// The address box holds the COM port name. The emptied port text makes Okbutton_Click skip
        /// parsing, so the appliance's existing Port stays as it was.
        /// </summary>
        private void Rs232Button_CheckedChanged(object sender, EventArgs e)
        {
            ipaddressText.Text = "COM1";
            ipaddressLabel.Text = "COM Port";
            portText.Text = string.Empty;
            portLabel.Enabled = false;
            portText.Enabled = false;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// ShowDialog blocks in a modal loop until either the Cancel button or the worker task
        /// closes the dialog. The task closes it through BeginInvoke so the form is closed on the
        /// UI thread. The method returns true only when Cancel was pressed and the appliance is not
        /// connected. If Connect succeeds despite a cancel, it returns false and the caller carries
        /// on as connected.
        /// </summary>
        private bool ShowConnectDialog(Appliance.ConnectionType connectionType)
        {
            Form connectDialog = new Form
            {
                Text = "Connecting...",
                ControlBox = false,
                Size = new System.Drawing.Size(100, 100),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent
            };

            Button button = new Button()
            {
                Text = "Cancel",
                Anchor = AnchorStyles.None,
                Dock = DockStyle.None
            };
            // Centres the button in the dialog's client area, which is smaller than the 100 by 100
            // outer size.
            button.Left = (connectDialog.ClientSize.Width - button.Width) / 2;
            button.Top = (connectDialog.ClientSize.Height - button.Height) / 2;

            connectDialog.Controls.Add(button);

            bool canceled = false;
            // Disabling the button first stops a second click from cancelling twice while the
            // attempt is being abandoned.
            button.Click += (object o, EventArgs ea) =>
            {
                button.Enabled = false;
                canceled = true;
                appliance.CancelConnectionAttempt();
                connectDialog.Close();
            };

            Task.Run(() =>
            {
                appliance.Connect(string.Empty, connectionType);

                // After a cancel, the click handler has already closed the dialog, so the task
                // skips its own close.
                if (!canceled)
                    BeginInvoke((Action)(() => connectDialog.Close()));
            });

            connectDialog.ShowDialog(this);

            return !appliance.IsConnected && canceled;
        }
        #endregion

        #region Designer methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates the controls and wires every event handler. The two dependent option boxes start
        /// disabled to match the unchecked No Background box, and the port text is left empty here
        /// because the constructor fills it in.
        /// </summary>
        private void InitializeComponent()
        {
            this.okbutton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.ipaddressLabel = new System.Windows.Forms.Label();
            this.portLabel = new System.Windows.Forms.Label();
            this.ipaddressText = new System.Windows.Forms.TextBox();
            this.portText = new System.Windows.Forms.TextBox();
            this.startCheckBox = new System.Windows.Forms.CheckBox();
            this.nobackgroundCheck = new System.Windows.Forms.CheckBox();
            this.nowindowsFrameCheck = new System.Windows.Forms.CheckBox();
            this.staticCapture = new System.Windows.Forms.CheckBox();
            this.nolayout = new System.Windows.Forms.CheckBox();
            this.connectionTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.rs232Button = new System.Windows.Forms.RadioButton();
            this.httpsButton = new System.Windows.Forms.RadioButton();
            this.telnetButton = new System.Windows.Forms.RadioButton();
            this.optionsGroupBox = new System.Windows.Forms.GroupBox();
            this.connectionTypeGroupBox.SuspendLayout();
            this.optionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(16, 280);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 1;
            this.okbutton.Text = "Ok";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(102, 280);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // ipaddressLabel
            // 
            this.ipaddressLabel.AutoSize = true;
            this.ipaddressLabel.Location = new System.Drawing.Point(13, 13);
            this.ipaddressLabel.Name = "ipaddressLabel";
            this.ipaddressLabel.Size = new System.Drawing.Size(58, 13);
            this.ipaddressLabel.TabIndex = 2;
            this.ipaddressLabel.Text = "IP Address";
            // 
            // portLabel
            // 
            this.portLabel.AutoSize = true;
            this.portLabel.Location = new System.Drawing.Point(13, 39);
            this.portLabel.Name = "portLabel";
            this.portLabel.Size = new System.Drawing.Size(26, 13);
            this.portLabel.TabIndex = 3;
            this.portLabel.Text = "Port";
            // 
            // ipaddressText
            // 
            this.ipaddressText.Location = new System.Drawing.Point(77, 10);
            this.ipaddressText.Name = "ipaddressText";
            this.ipaddressText.Size = new System.Drawing.Size(100, 20);
            this.ipaddressText.TabIndex = 0;
            this.ipaddressText.Text = "255.255.255.255";
            this.ipaddressText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IpaddressText_KeyDown);
            // 
            // portText
            // 
            this.portText.Location = new System.Drawing.Point(77, 36);
            this.portText.Name = "portText";
            this.portText.Size = new System.Drawing.Size(100, 20);
            this.portText.TabIndex = 5;
            // 
            // startCheckBox
            // 
            this.startCheckBox.AutoCheck = false;
            this.startCheckBox.AutoSize = true;
            this.startCheckBox.Checked = true;
            this.startCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.startCheckBox.Enabled = false;
            this.startCheckBox.Location = new System.Drawing.Point(9, 19);
            this.startCheckBox.Name = "startCheckBox";
            this.startCheckBox.Size = new System.Drawing.Size(48, 17);
            this.startCheckBox.TabIndex = 6;
            this.startCheckBox.Text = "Start";
            this.startCheckBox.UseVisualStyleBackColor = true;
            // 
            // nobackgroundCheck
            // 
            this.nobackgroundCheck.AutoSize = true;
            this.nobackgroundCheck.Location = new System.Drawing.Point(9, 42);
            this.nobackgroundCheck.Name = "nobackgroundCheck";
            this.nobackgroundCheck.Size = new System.Drawing.Size(101, 17);
            this.nobackgroundCheck.TabIndex = 7;
            this.nobackgroundCheck.Text = "No Background";
            this.nobackgroundCheck.UseVisualStyleBackColor = true;
            this.nobackgroundCheck.CheckedChanged += new System.EventHandler(this.NobackgroundCheck_CheckedChanged);
            // 
            // nowindowsFrameCheck
            // 
            this.nowindowsFrameCheck.AutoSize = true;
            this.nowindowsFrameCheck.Enabled = false;
            this.nowindowsFrameCheck.Location = new System.Drawing.Point(9, 65);
            this.nowindowsFrameCheck.Name = "nowindowsFrameCheck";
            this.nowindowsFrameCheck.Size = new System.Drawing.Size(119, 17);
            this.nowindowsFrameCheck.TabIndex = 8;
            this.nowindowsFrameCheck.Text = "No Windows Frame";
            this.nowindowsFrameCheck.UseVisualStyleBackColor = true;
            // 
            // staticCapture
            // 
            this.staticCapture.AutoSize = true;
            this.staticCapture.Enabled = false;
            this.staticCapture.Location = new System.Drawing.Point(9, 88);
            this.staticCapture.Name = "staticCapture";
            this.staticCapture.Size = new System.Drawing.Size(93, 17);
            this.staticCapture.TabIndex = 9;
            this.staticCapture.Text = "Static Capture";
            this.staticCapture.UseVisualStyleBackColor = true;
            // 
            // nolayout
            // 
            this.nolayout.AutoSize = true;
            this.nolayout.Location = new System.Drawing.Point(9, 111);
            this.nolayout.Name = "nolayout";
            this.nolayout.Size = new System.Drawing.Size(75, 17);
            this.nolayout.TabIndex = 10;
            this.nolayout.Text = "No Layout";
            this.nolayout.UseVisualStyleBackColor = true;
            // 
            // connectionTypeGroupBox
            // 
            this.connectionTypeGroupBox.Controls.Add(this.rs232Button);
            this.connectionTypeGroupBox.Controls.Add(this.httpsButton);
            this.connectionTypeGroupBox.Controls.Add(this.telnetButton);
            this.connectionTypeGroupBox.Location = new System.Drawing.Point(16, 62);
            this.connectionTypeGroupBox.Name = "connectionTypeGroupBox";
            this.connectionTypeGroupBox.Size = new System.Drawing.Size(161, 66);
            this.connectionTypeGroupBox.TabIndex = 11;
            this.connectionTypeGroupBox.TabStop = false;
            this.connectionTypeGroupBox.Text = "Connection Type";
            // 
            // rs232Button
            // 
            this.rs232Button.AutoSize = true;
            this.rs232Button.Location = new System.Drawing.Point(9, 42);
            this.rs232Button.Name = "rs232Button";
            this.rs232Button.Size = new System.Drawing.Size(58, 17);
            this.rs232Button.TabIndex = 2;
            this.rs232Button.TabStop = true;
            this.rs232Button.Text = "RS232";
            this.rs232Button.UseVisualStyleBackColor = true;
            this.rs232Button.CheckedChanged += new System.EventHandler(this.Rs232Button_CheckedChanged);
            // 
            // httpsButton
            // 
            this.httpsButton.AutoSize = true;
            this.httpsButton.Location = new System.Drawing.Point(85, 19);
            this.httpsButton.Name = "httpsButton";
            this.httpsButton.Size = new System.Drawing.Size(59, 17);
            this.httpsButton.TabIndex = 1;
            this.httpsButton.TabStop = true;
            this.httpsButton.Text = "HTTPs";
            this.httpsButton.UseVisualStyleBackColor = true;
            this.httpsButton.CheckedChanged += new System.EventHandler(this.HttpsButton_CheckedChanged);
            // 
            // telnetButton
            // 
            this.telnetButton.AutoSize = true;
            this.telnetButton.Location = new System.Drawing.Point(9, 19);
            this.telnetButton.Name = "telnetButton";
            this.telnetButton.Size = new System.Drawing.Size(55, 17);
            this.telnetButton.TabIndex = 0;
            this.telnetButton.TabStop = true;
            this.telnetButton.Text = "Telnet";
            this.telnetButton.UseVisualStyleBackColor = true;
            this.telnetButton.CheckedChanged += new System.EventHandler(this.TelnetButton_CheckedChanged);
            // 
            // optionsGroupBox
            // 
            this.optionsGroupBox.Controls.Add(this.startCheckBox);
            this.optionsGroupBox.Controls.Add(this.nobackgroundCheck);
            this.optionsGroupBox.Controls.Add(this.nolayout);
            this.optionsGroupBox.Controls.Add(this.nowindowsFrameCheck);
            this.optionsGroupBox.Controls.Add(this.staticCapture);
            this.optionsGroupBox.Location = new System.Drawing.Point(16, 135);
            this.optionsGroupBox.Name = "optionsGroupBox";
            this.optionsGroupBox.Size = new System.Drawing.Size(161, 139);
            this.optionsGroupBox.TabIndex = 12;
            this.optionsGroupBox.TabStop = false;
            this.optionsGroupBox.Text = "Options";
            // 
            // ConnectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(193, 317);
            this.Controls.Add(this.optionsGroupBox);
            this.Controls.Add(this.connectionTypeGroupBox);
            this.Controls.Add(this.portText);
            this.Controls.Add(this.ipaddressText);
            this.Controls.Add(this.portLabel);
            this.Controls.Add(this.ipaddressLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okbutton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect";
            this.connectionTypeGroupBox.ResumeLayout(false);
            this.connectionTypeGroupBox.PerformLayout();
            this.optionsGroupBox.ResumeLayout(false);
            this.optionsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

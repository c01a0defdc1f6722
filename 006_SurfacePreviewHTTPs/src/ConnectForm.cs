/*
 * Shows a modal dialog that edits a caller-supplied Appliance: the user enters an address and
 * port, picks a connection type and start options, and OK writes these to the appliance, connects
 * it and starts it. The radio-button handlers keep the address label, address text and port box
 * consistent with the chosen transport. The No Background box gates the two dependent options. If
 * Start reports AlreadyStarted, the appliance is stopped, reconnected with the same type and
 * started again, so the new options take effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NetworkAPI;

namespace Surface_Preview_HTTPs
{

	public class ConnectForm : System.Windows.Forms.Form
	{
		#region Private Members

		/// <summary>
		/// Owned by the caller; the dialog only sets its Address and Port and drives Connect, Start
		/// and Stop on it.
		/// </summary>
		private Appliance appliance;

		private System.Windows.Forms.Button okbutton;
		private System.Windows.Forms.Button cancelButton;

		private System.Windows.Forms.Label ipaddressLabel;
		private System.Windows.Forms.Label portLabel;

		private System.Windows.Forms.TextBox ipaddressText;
		private System.Windows.Forms.TextBox portText;

		private System.Windows.Forms.CheckBox startCheckBox;
		private System.Windows.Forms.CheckBox nobackgroundCheck;
		private System.Windows.Forms.CheckBox nowindowsFrameCheck;
		private System.Windows.Forms.CheckBox staticCapture;
		private System.Windows.Forms.CheckBox nolayout;

		private System.Windows.Forms.GroupBox connectionBox;
		private System.Windows.Forms.GroupBox optionsBox;
		private System.Windows.Forms.RadioButton rs232Button;
		private System.Windows.Forms.RadioButton httpsButton;
		private System.Windows.Forms.RadioButton telnetButton;
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor

		public ConnectForm(NetworkAPI.Appliance app)
		{
			InitializeComponent();

			this.appliance = app;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Lets the caller read the No Background choice after the dialog has closed.
		/// </summary>
		public bool NoBackground
		{
			get
			{
				return nobackgroundCheck.Checked;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Unchecking also clears both dependent boxes, so Start never receives a frame or
		/// static-capture flag of true without No Background.
		/// </summary>
		private void NobackgroundCheck_CheckedChanged(object sender, System.EventArgs e)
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

		private void CancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Wired to KeyDown, not KeyPress. Enter runs the OK logic directly; the null arguments are
		/// fine because Okbutton_Click never reads them.
		/// </summary>
		private void IpaddressText_KeyPress(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Okbutton_Click(null, null);
			}
		}

		private void Okbutton_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			appliance.Address = ipaddressText.Text;
			// The port is only overwritten when the box has text; RS232 empties it, so the
			// appliance keeps its earlier Port. Text that is not a valid number keeps the dialog open.
			if (!string.IsNullOrEmpty(portText.Text))
			{
				int port;
				if (!int.TryParse(portText.Text, out port))
				{
					Cursor.Current = Cursors.Default;
					portText.Focus();
					return;
				}
				appliance.Port = port;
			}

			// Exactly one radio button in the group is checked, so one Connect call runs.
			if (telnetButton.Checked)
			{
				this.appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
			}
			if (httpsButton.Checked)
			{
				this.appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
			}
			if (rs232Button.Checked)
			{
				this.appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
			}

			// A failed connection closes the dialog without starting anything.
			if (!this.appliance.IsConnected)
			{
				this.Close();
				return;
			}

			// The second Start argument is always false here; the other flags come straight from
			// the option boxes.
			Appliance.CommandStatus status = this.appliance.Start(nobackgroundCheck.Checked, false, nowindowsFrameCheck.Checked, staticCapture.Checked, nolayout.Checked);
			if (status == Appliance.CommandStatus.AlreadyStarted)
			{
				this.appliance.Stop();

				if (telnetButton.Checked)
				{
					this.appliance.Connect(string.Empty, Appliance.ConnectionType.Telnet);
				}
				if (httpsButton.Checked)
				{
					this.appliance.Connect(string.Empty, Appliance.ConnectionType.HTTPs);
				}
				if (rs232Button.Checked)
				{
					this.appliance.Connect(string.Empty, Appliance.ConnectionType.RS232);
				}

				this.appliance.Start(nobackgroundCheck.Checked, false, nowindowsFrameCheck.Checked, staticCapture.Checked, nolayout.Checked);
			}

			Cursor.Current = Cursors.Default;

			this.Close();
		}

		/// <summary>
		/// An address beginning with "COM" is left over from RS232 mode, so it is replaced with the
		/// designer's default address. Port 23 is the default written for Telnet.
		/// </summary>
		private void TelnetButton_CheckedChanged(object sender, EventArgs e)
		{
			if (ipaddressText.Text.StartsWith("COM") || ipaddressText.Text.StartsWith("com"))
			{
				this.ipaddressText.Text = "255.255.255.255";
			}
			this.ipaddressLabel.Text = "IP Address";
			this.portText.Text = "23";
			this.portText.Enabled = true;
			this.portLabel.Enabled = true;
		}

		/// <summary>
		/// Same reset as Telnet, but with 46272 as the default port for HTTPs.
		/// </summary>
		private void HttpsButton_CheckedChanged(object sender, EventArgs e)
		{
			if (ipaddressText.Text.StartsWith("COM") || ipaddressText.Text.StartsWith("com"))
			{
				this.ipaddressText.Text = "255.255.255.255";
			}
			this.ipaddressLabel.Text = "IP Address";
			this.portText.Text = "46272";
			this.portText.Enabled = true;
			this.portLabel.Enabled = true;
		}

		/// <summary>
		/// In RS232 mode the address box holds a serial port name such as COM1. The port box is
		/// emptied and disabled.
		/// </summary>
		private void RS232Button_CheckedChanged(object sender, EventArgs e)
		{
			this.ipaddressText.Text = "COM1";
			this.ipaddressLabel.Text = "COM Port";
			this.portText.Text = string.Empty;
			this.portText.Enabled = false;
			this.portLabel.Enabled = false;
		}

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-generated layout. Telnet starts checked, matching the initial port 23. The
		/// Start box is permanently checked and disabled because Start is always called.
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
			this.connectionBox = new System.Windows.Forms.GroupBox();
			this.rs232Button = new System.Windows.Forms.RadioButton();
			this.httpsButton = new System.Windows.Forms.RadioButton();
			this.telnetButton = new System.Windows.Forms.RadioButton();
			this.optionsBox = new System.Windows.Forms.GroupBox();
			this.connectionBox.SuspendLayout();
			this.optionsBox.SuspendLayout();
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
			this.ipaddressText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.IpaddressText_KeyPress);
			// 
			// portText
			// 
			this.portText.Location = new System.Drawing.Point(77, 36);
			this.portText.Name = "portText";
			this.portText.Size = new System.Drawing.Size(100, 20);
			this.portText.TabIndex = 5;
			this.portText.Text = "23";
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
			// connectionBox
			// 
			this.connectionBox.Controls.Add(this.rs232Button);
			this.connectionBox.Controls.Add(this.httpsButton);
			this.connectionBox.Controls.Add(this.telnetButton);
			this.connectionBox.Location = new System.Drawing.Point(16, 62);
			this.connectionBox.Name = "connectionBox";
			this.connectionBox.Size = new System.Drawing.Size(161, 66);
			this.connectionBox.TabIndex = 11;
			this.connectionBox.TabStop = false;
			this.connectionBox.Text = "Connection Type";
			// 
			// rs232Button
			// 
			this.rs232Button.AutoSize = true;
			this.rs232Button.Enabled = false;
			this.rs232Button.Location = new System.Drawing.Point(9, 42);
			this.rs232Button.Name = "rs232Button";
			this.rs232Button.Size = new System.Drawing.Size(58, 17);
			this.rs232Button.TabIndex = 2;
			this.rs232Button.TabStop = true;
			this.rs232Button.Text = "RS232";
			this.rs232Button.UseVisualStyleBackColor = true;
			this.rs232Button.CheckedChanged += new System.EventHandler(this.RS232Button_CheckedChanged);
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
			this.telnetButton.Checked = true;
			this.telnetButton.Location = new System.Drawing.Point(9, 19);
			this.telnetButton.Name = "telnetButton";
			this.telnetButton.Size = new System.Drawing.Size(55, 17);
			this.telnetButton.TabIndex = 0;
			this.telnetButton.TabStop = true;
			this.telnetButton.Text = "Telnet";
			this.telnetButton.UseVisualStyleBackColor = true;
			this.telnetButton.CheckedChanged += new System.EventHandler(this.TelnetButton_CheckedChanged);
			// 
			// optionsBox
			// 
			this.optionsBox.Controls.Add(this.startCheckBox);
			this.optionsBox.Controls.Add(this.nobackgroundCheck);
			this.optionsBox.Controls.Add(this.nolayout);
			this.optionsBox.Controls.Add(this.nowindowsFrameCheck);
			this.optionsBox.Controls.Add(this.staticCapture);
			this.optionsBox.Location = new System.Drawing.Point(16, 135);
			this.optionsBox.Name = "optionsBox";
			this.optionsBox.Size = new System.Drawing.Size(161, 139);
			this.optionsBox.TabIndex = 12;
			this.optionsBox.TabStop = false;
			this.optionsBox.Text = "Options";
			// 
			// ConnectForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(193, 317);
			this.Controls.Add(this.optionsBox);
			this.Controls.Add(this.connectionBox);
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
			this.connectionBox.ResumeLayout(false);
			this.connectionBox.PerformLayout();
			this.optionsBox.ResumeLayout(false);
			this.optionsBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

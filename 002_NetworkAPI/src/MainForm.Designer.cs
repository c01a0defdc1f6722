namespace NetworkAPI
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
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
            this.connectButton = new System.Windows.Forms.Button();
            this.ipaddrText = new System.Windows.Forms.TextBox();
            this.manageBox = new System.Windows.Forms.GroupBox();
            this.nowindowsframeCheck = new System.Windows.Forms.CheckBox();
            this.nobackgroundCheck = new System.Windows.Forms.CheckBox();
            this.startButton = new System.Windows.Forms.Button();
            this.displayBox = new System.Windows.Forms.GroupBox();
            this.removesourceButton = new System.Windows.Forms.Button();
            this.addsourceButton = new System.Windows.Forms.Button();
            this.sourceBox = new System.Windows.Forms.ComboBox();
            this.stopButton = new System.Windows.Forms.Button();
            this.stopBox = new System.Windows.Forms.GroupBox();
            this.consoleText = new System.Windows.Forms.RichTextBox();
            this.consoleLabel = new System.Windows.Forms.Label();
            this.createButton = new System.Windows.Forms.Button();
            this.httpsButton = new System.Windows.Forms.RadioButton();
            this.rs232Button = new System.Windows.Forms.RadioButton();
            this.telnetButton = new System.Windows.Forms.RadioButton();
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
            this.nowindowsframeCheck.CheckedChanged += new System.EventHandler(this.NowindowsframeCheck_CheckedChanged);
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
            this.nobackgroundCheck.CheckedChanged += new System.EventHandler(this.NobackgroundCheck_CheckedChanged);
            // 
            // startButton
            // 
            this.startButton.Location = new System.Drawing.Point(7, 23);
            this.startButton.Name = "startButton";
            this.startButton.Size = new System.Drawing.Size(157, 23);
            this.startButton.TabIndex = 0;
            this.startButton.Text = "Start";
            this.startButton.UseVisualStyleBackColor = true;
            this.startButton.Click += new System.EventHandler(this.StartButton_Click);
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
            // removesourceButton
            // 
            this.removesourceButton.Location = new System.Drawing.Point(254, 30);
            this.removesourceButton.Name = "removesourceButton";
            this.removesourceButton.Size = new System.Drawing.Size(75, 23);
            this.removesourceButton.TabIndex = 2;
            this.removesourceButton.Text = "Remove";
            this.removesourceButton.UseVisualStyleBackColor = true;
            this.removesourceButton.Click += new System.EventHandler(this.RemoveSourceButton_Click);
            // 
            // addsourceButton
            // 
            this.addsourceButton.Location = new System.Drawing.Point(159, 30);
            this.addsourceButton.Name = "addsourceButton";
            this.addsourceButton.Size = new System.Drawing.Size(75, 23);
            this.addsourceButton.TabIndex = 1;
            this.addsourceButton.Text = "Add";
            this.addsourceButton.UseVisualStyleBackColor = true;
            this.addsourceButton.Click += new System.EventHandler(this.AddSourceButton_Click);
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
            this.stopButton.Click += new System.EventHandler(this.StopButton_Click);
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
            // createButton
            // 
            this.createButton.Location = new System.Drawing.Point(349, 30);
            this.createButton.Name = "createButton";
            this.createButton.Size = new System.Drawing.Size(97, 23);
            this.createButton.TabIndex = 3;
            this.createButton.Text = "Add Path";
            this.createButton.UseVisualStyleBackColor = true;
            this.createButton.Click += new System.EventHandler(this.CreateButton_Click);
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
            this.httpsButton.CheckedChanged += new System.EventHandler(this.HttpsButton_CheckedChanged);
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
            this.rs232Button.CheckedChanged += new System.EventHandler(this.Rs232Button_CheckedChanged);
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
            this.telnetButton.CheckedChanged += new System.EventHandler(this.TelnetButton_CheckedChanged);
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
            this.Text = "HTML5 Source Basic Sample";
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
    }
}

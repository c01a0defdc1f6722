namespace NetworkAPI
{
    partial class IPSourcePrompt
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
            this.urlBox = new System.Windows.Forms.TextBox();
            this.urlLabel = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.autoRecoveryGroupBox = new System.Windows.Forms.GroupBox();
            this.delayBox = new System.Windows.Forms.TextBox();
            this.attemptBox = new System.Windows.Forms.TextBox();
            this.delayLabel = new System.Windows.Forms.Label();
            this.attemptsLabel = new System.Windows.Forms.Label();
            this.autoRecoveryCheck = new System.Windows.Forms.CheckBox();
            this.autoRecoveryGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // urlBox
            // 
            this.urlBox.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.urlBox.Location = new System.Drawing.Point(47, 15);
            this.urlBox.Name = "urlBox";
            this.urlBox.Size = new System.Drawing.Size(220, 20);
            this.urlBox.TabIndex = 1;
            this.urlBox.Text = "rtsp://255.255.255.255:5853";
            this.urlBox.Click += new System.EventHandler(this.UrlBox_Click);
            this.urlBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UrlBox_KeyDown);
            // 
            // urlLabel
            // 
            this.urlLabel.AutoSize = true;
            this.urlLabel.Location = new System.Drawing.Point(12, 18);
            this.urlLabel.Name = "urlLabel";
            this.urlLabel.Size = new System.Drawing.Size(29, 13);
            this.urlLabel.TabIndex = 2;
            this.urlLabel.Text = "URL";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(33, 164);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(169, 164);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Cancel";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // autoRecoveryGroupBox
            // 
            this.autoRecoveryGroupBox.Controls.Add(this.delayBox);
            this.autoRecoveryGroupBox.Controls.Add(this.attemptBox);
            this.autoRecoveryGroupBox.Controls.Add(this.delayLabel);
            this.autoRecoveryGroupBox.Controls.Add(this.attemptsLabel);
            this.autoRecoveryGroupBox.Controls.Add(this.autoRecoveryCheck);
            this.autoRecoveryGroupBox.Location = new System.Drawing.Point(15, 41);
            this.autoRecoveryGroupBox.Name = "autoRecoveryGroupBox";
            this.autoRecoveryGroupBox.Size = new System.Drawing.Size(252, 108);
            this.autoRecoveryGroupBox.TabIndex = 4;
            this.autoRecoveryGroupBox.TabStop = false;
            this.autoRecoveryGroupBox.Text = "Auto-Recovery";
            // 
            // delayBox
            // 
            this.delayBox.Enabled = false;
            this.delayBox.Location = new System.Drawing.Point(69, 72);
            this.delayBox.Name = "delayBox";
            this.delayBox.Size = new System.Drawing.Size(65, 20);
            this.delayBox.TabIndex = 4;
            this.delayBox.Text = "0";
            // 
            // attemptBox
            // 
            this.attemptBox.Enabled = false;
            this.attemptBox.Location = new System.Drawing.Point(69, 41);
            this.attemptBox.Name = "attemptBox";
            this.attemptBox.Size = new System.Drawing.Size(65, 20);
            this.attemptBox.TabIndex = 3;
            this.attemptBox.Text = "0";
            // 
            // delayLabel
            // 
            this.delayLabel.AutoSize = true;
            this.delayLabel.Enabled = false;
            this.delayLabel.Location = new System.Drawing.Point(7, 75);
            this.delayLabel.Name = "delayLabel";
            this.delayLabel.Size = new System.Drawing.Size(56, 13);
            this.delayLabel.TabIndex = 2;
            this.delayLabel.Text = "Delay (ms)";
            // 
            // attemptsLabel
            // 
            this.attemptsLabel.AutoSize = true;
            this.attemptsLabel.Enabled = false;
            this.attemptsLabel.Location = new System.Drawing.Point(7, 44);
            this.attemptsLabel.Name = "attemptsLabel";
            this.attemptsLabel.Size = new System.Drawing.Size(48, 13);
            this.attemptsLabel.TabIndex = 1;
            this.attemptsLabel.Text = "Attempts";
            // 
            // autoRecoveryCheck
            // 
            this.autoRecoveryCheck.AutoSize = true;
            this.autoRecoveryCheck.Location = new System.Drawing.Point(7, 20);
            this.autoRecoveryCheck.Name = "autoRecoveryCheck";
            this.autoRecoveryCheck.Size = new System.Drawing.Size(133, 17);
            this.autoRecoveryCheck.TabIndex = 0;
            this.autoRecoveryCheck.Text = "Enable Auto-Recovery";
            this.autoRecoveryCheck.UseVisualStyleBackColor = true;
            this.autoRecoveryCheck.CheckedChanged += new System.EventHandler(this.AutoRecoveryCheck_CheckedChanged);
            // 
            // IPSourcePrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 204);
            this.ControlBox = false;
            this.Controls.Add(this.autoRecoveryGroupBox);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.urlLabel);
            this.Controls.Add(this.urlBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "IPSourcePrompt";
            this.Text = "Create IP Source";
            this.autoRecoveryGroupBox.ResumeLayout(false);
            this.autoRecoveryGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox urlBox;
        private System.Windows.Forms.Label urlLabel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.GroupBox autoRecoveryGroupBox;
        private System.Windows.Forms.TextBox delayBox;
        private System.Windows.Forms.TextBox attemptBox;
        private System.Windows.Forms.Label delayLabel;
        private System.Windows.Forms.Label attemptsLabel;
        private System.Windows.Forms.CheckBox autoRecoveryCheck;
    }
}

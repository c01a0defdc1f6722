namespace NetworkAPI
{
    partial class LocationPrompt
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationPrompt));
            this.pathBox = new System.Windows.Forms.TextBox();
            this.pathBoxLabel = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pathBox
            // 
            this.pathBox.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.pathBox.Location = new System.Drawing.Point(96, 28);
            this.pathBox.Name = "pathBox";
            this.pathBox.Size = new System.Drawing.Size(388, 20);
            this.pathBox.TabIndex = 1;
            this.pathBox.Text = "http://www.vendor.example";
            this.pathBox.Click += new System.EventHandler(this.PathBox_Click);
            this.pathBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PathBox_KeyDown);
            // 
            // pathBoxLabel
            // 
            this.pathBoxLabel.AutoSize = true;
            this.pathBoxLabel.Location = new System.Drawing.Point(12, 31);
            this.pathBoxLabel.Name = "pathBoxLabel";
            this.pathBoxLabel.Size = new System.Drawing.Size(81, 13);
            this.pathBoxLabel.TabIndex = 2;
            this.pathBoxLabel.Text = "HTML File Path";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(137, 87);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(286, 87);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Cancel";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // LocationPrompt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 132);
            this.ControlBox = false;
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.pathBoxLabel);
            this.Controls.Add(this.pathBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LocationPrompt";
            this.Text = "HTML Path";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox pathBox;
        private System.Windows.Forms.Label pathBoxLabel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button closeButton;
    }
}

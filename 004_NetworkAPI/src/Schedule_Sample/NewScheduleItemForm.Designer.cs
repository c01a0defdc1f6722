namespace Schedule_Sample
{
    partial class NewScheduleItemForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label commandLabel;
        private System.Windows.Forms.Label parameterLabel1;
        private System.Windows.Forms.Label parameterLabel2;
        private System.Windows.Forms.Label dateLabel;
        private System.Windows.Forms.ComboBox commandList;
        private System.Windows.Forms.ComboBox parameterList1;
        private System.Windows.Forms.ComboBox parameterList2;
        private System.Windows.Forms.DateTimePicker datePicker;
        private System.Windows.Forms.Button okbutton;
        private System.Windows.Forms.Button cancelButton;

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
            this.commandLabel = new System.Windows.Forms.Label();
            this.parameterLabel1 = new System.Windows.Forms.Label();
            this.parameterLabel2 = new System.Windows.Forms.Label();
            this.dateLabel = new System.Windows.Forms.Label();
            this.commandList = new System.Windows.Forms.ComboBox();
            this.parameterList1 = new System.Windows.Forms.ComboBox();
            this.parameterList2 = new System.Windows.Forms.ComboBox();
            this.datePicker = new System.Windows.Forms.DateTimePicker();
            this.okbutton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // commandLabel
            // 
            this.commandLabel.AutoSize = true;
            this.commandLabel.Location = new System.Drawing.Point(12, 11);
            this.commandLabel.Name = "commandLabel";
            this.commandLabel.Size = new System.Drawing.Size(54, 13);
            this.commandLabel.TabIndex = 0;
            this.commandLabel.Text = "Command";
            // 
            // parameterLabel1
            // 
            this.parameterLabel1.AutoSize = true;
            this.parameterLabel1.Enabled = false;
            this.parameterLabel1.Location = new System.Drawing.Point(12, 38);
            this.parameterLabel1.Name = "parameterLabel1";
            this.parameterLabel1.Size = new System.Drawing.Size(55, 13);
            this.parameterLabel1.TabIndex = 1;
            this.parameterLabel1.Text = "Parameter";
            // 
            // parameterLabel2
            // 
            this.parameterLabel2.AutoSize = true;
            this.parameterLabel2.Enabled = false;
            this.parameterLabel2.Location = new System.Drawing.Point(12, 65);
            this.parameterLabel2.Name = "parameterLabel2";
            this.parameterLabel2.Size = new System.Drawing.Size(55, 13);
            this.parameterLabel2.TabIndex = 2;
            this.parameterLabel2.Text = "Parameter";
            // 
            // dateLabel
            // 
            this.dateLabel.AutoSize = true;
            this.dateLabel.Location = new System.Drawing.Point(12, 95);
            this.dateLabel.Name = "dateLabel";
            this.dateLabel.Size = new System.Drawing.Size(30, 13);
            this.dateLabel.TabIndex = 3;
            this.dateLabel.Text = "Date";
            // 
            // commandList
            // 
            this.commandList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.commandList.FormattingEnabled = true;
            this.commandList.Location = new System.Drawing.Point(73, 8);
            this.commandList.Name = "commandList";
            this.commandList.Size = new System.Drawing.Size(151, 21);
            this.commandList.TabIndex = 4;
            this.commandList.SelectedIndexChanged += new System.EventHandler(this.CommandList_SelectedIndexChanged);
            // 
            // parameterList1
            // 
            this.parameterList1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parameterList1.Enabled = false;
            this.parameterList1.FormattingEnabled = true;
            this.parameterList1.Location = new System.Drawing.Point(73, 35);
            this.parameterList1.Name = "parameterList1";
            this.parameterList1.Size = new System.Drawing.Size(151, 21);
            this.parameterList1.TabIndex = 5;
            this.parameterList1.SelectedIndexChanged += new System.EventHandler(this.ParameterList1_SelectedIndexChanged);
            // 
            // parameterList2
            // 
            this.parameterList2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.parameterList2.Enabled = false;
            this.parameterList2.FormattingEnabled = true;
            this.parameterList2.Location = new System.Drawing.Point(73, 62);
            this.parameterList2.Name = "parameterList2";
            this.parameterList2.Size = new System.Drawing.Size(151, 21);
            this.parameterList2.TabIndex = 6;
            // 
            // datePicker
            // 
            this.datePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.datePicker.Location = new System.Drawing.Point(72, 89);
            this.datePicker.Name = "datePicker";
            this.datePicker.Size = new System.Drawing.Size(152, 20);
            this.datePicker.TabIndex = 7;
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(34, 128);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 8;
            this.okbutton.Text = "Ok";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(135, 128);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // NewScheduleItemForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(242, 166);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.datePicker);
            this.Controls.Add(this.parameterList2);
            this.Controls.Add(this.parameterList1);
            this.Controls.Add(this.commandList);
            this.Controls.Add(this.dateLabel);
            this.Controls.Add(this.parameterLabel2);
            this.Controls.Add(this.parameterLabel1);
            this.Controls.Add(this.commandLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewScheduleItemForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NewScheduleItemForm";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

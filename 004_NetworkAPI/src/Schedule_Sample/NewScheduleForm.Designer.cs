using System;
using System.Windows.Forms;

namespace Schedule_Sample
{
    partial class NewScheduleForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewScheduleForm));
            this.scheduleNameLabel = new System.Windows.Forms.Label();
            this.scheduleName = new System.Windows.Forms.TextBox();
            this.scheduleAppliedLabel = new System.Windows.Forms.Label();
            this.controllerCheckBox = new System.Windows.Forms.CheckBox();
            this.layoutCheckBox = new System.Windows.Forms.CheckBox();
            this.windowCheckBox = new System.Windows.Forms.CheckBox();
            this.layoutLabel = new System.Windows.Forms.Label();
            this.layoutList = new System.Windows.Forms.ComboBox();
            this.windowLabel = new System.Windows.Forms.Label();
            this.windowList = new System.Windows.Forms.ComboBox();
            this.typeLabel = new System.Windows.Forms.Label();
            this.intervalCheckbox = new System.Windows.Forms.CheckBox();
            this.dateCheckbox = new System.Windows.Forms.CheckBox();
            this.monthCheckbox = new System.Windows.Forms.CheckBox();
            this.weekCheckbox = new System.Windows.Forms.CheckBox();
            this.okbutton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // scheduleNameLabel
            // 
            this.scheduleNameLabel.AutoSize = true;
            this.scheduleNameLabel.Location = new System.Drawing.Point(13, 13);
            this.scheduleNameLabel.Name = "scheduleNameLabel";
            this.scheduleNameLabel.Size = new System.Drawing.Size(83, 13);
            this.scheduleNameLabel.TabIndex = 0;
            this.scheduleNameLabel.Text = "Schedule Name";
            // 
            // scheduleName
            // 
            this.scheduleName.Location = new System.Drawing.Point(103, 13);
            this.scheduleName.Name = "scheduleName";
            this.scheduleName.Size = new System.Drawing.Size(311, 20);
            this.scheduleName.TabIndex = 1;
            // 
            // scheduleAppliedLabel
            // 
            this.scheduleAppliedLabel.AutoSize = true;
            this.scheduleAppliedLabel.Location = new System.Drawing.Point(13, 41);
            this.scheduleAppliedLabel.Name = "scheduleAppliedLabel";
            this.scheduleAppliedLabel.Size = new System.Drawing.Size(33, 13);
            this.scheduleAppliedLabel.TabIndex = 2;
            this.scheduleAppliedLabel.Text = "Level";
            // 
            // controllerCheckBox
            // 
            this.controllerCheckBox.AutoSize = true;
            this.controllerCheckBox.Checked = true;
            this.controllerCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.controllerCheckBox.Location = new System.Drawing.Point(103, 41);
            this.controllerCheckBox.Name = "controllerCheckBox";
            this.controllerCheckBox.Size = new System.Drawing.Size(70, 17);
            this.controllerCheckBox.TabIndex = 3;
            this.controllerCheckBox.Text = "Controller";
            this.controllerCheckBox.UseVisualStyleBackColor = true;
            this.controllerCheckBox.CheckedChanged += new System.EventHandler(this.ControllerCheckBox_CheckedChanged);
            // 
            // layoutCheckBox
            // 
            this.layoutCheckBox.AutoSize = true;
            this.layoutCheckBox.Location = new System.Drawing.Point(179, 41);
            this.layoutCheckBox.Name = "layoutCheckBox";
            this.layoutCheckBox.Size = new System.Drawing.Size(58, 17);
            this.layoutCheckBox.TabIndex = 4;
            this.layoutCheckBox.Text = "Layout";
            this.layoutCheckBox.UseVisualStyleBackColor = true;
            this.layoutCheckBox.CheckedChanged += new System.EventHandler(this.LayoutCheckBox_CheckedChanged);
            // 
            // windowCheckBox
            // 
            this.windowCheckBox.AutoSize = true;
            this.windowCheckBox.Location = new System.Drawing.Point(244, 41);
            this.windowCheckBox.Name = "windowCheckBox";
            this.windowCheckBox.Size = new System.Drawing.Size(65, 17);
            this.windowCheckBox.TabIndex = 5;
            this.windowCheckBox.Text = "Window";
            this.windowCheckBox.UseVisualStyleBackColor = true;
            this.windowCheckBox.CheckedChanged += new System.EventHandler(this.WindowCheckBox_CheckedChanged);
            // 
            // layoutLabel
            // 
            this.layoutLabel.AutoSize = true;
            this.layoutLabel.Location = new System.Drawing.Point(13, 92);
            this.layoutLabel.Name = "layoutLabel";
            this.layoutLabel.Size = new System.Drawing.Size(39, 13);
            this.layoutLabel.TabIndex = 6;
            this.layoutLabel.Text = "Layout";
            // 
            // layoutList
            // 
            this.layoutList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutList.FormattingEnabled = true;
            this.layoutList.Location = new System.Drawing.Point(103, 89);
            this.layoutList.Name = "layoutList";
            this.layoutList.Size = new System.Drawing.Size(121, 21);
            this.layoutList.TabIndex = 7;
            this.layoutList.SelectedIndexChanged += new System.EventHandler(this.LayoutList_SelectedIndexChanged);
            // 
            // windowLabel
            // 
            this.windowLabel.AutoSize = true;
            this.windowLabel.Location = new System.Drawing.Point(241, 92);
            this.windowLabel.Name = "windowLabel";
            this.windowLabel.Size = new System.Drawing.Size(46, 13);
            this.windowLabel.TabIndex = 8;
            this.windowLabel.Text = "Window";
            // 
            // windowList
            // 
            this.windowList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.windowList.FormattingEnabled = true;
            this.windowList.Location = new System.Drawing.Point(293, 89);
            this.windowList.Name = "windowList";
            this.windowList.Size = new System.Drawing.Size(121, 21);
            this.windowList.TabIndex = 9;
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(12, 67);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(31, 13);
            this.typeLabel.TabIndex = 10;
            this.typeLabel.Text = "Type";
            // 
            // intervalCheckbox
            // 
            this.intervalCheckbox.AutoSize = true;
            this.intervalCheckbox.Checked = true;
            this.intervalCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.intervalCheckbox.Location = new System.Drawing.Point(103, 66);
            this.intervalCheckbox.Name = "intervalCheckbox";
            this.intervalCheckbox.Size = new System.Drawing.Size(61, 17);
            this.intervalCheckbox.TabIndex = 11;
            this.intervalCheckbox.Text = "Interval";
            this.intervalCheckbox.UseVisualStyleBackColor = true;
            this.intervalCheckbox.CheckedChanged += new System.EventHandler(this.IntervalCheckbox_CheckedChanged);
            // 
            // dateCheckbox
            // 
            this.dateCheckbox.AutoSize = true;
            this.dateCheckbox.Location = new System.Drawing.Point(179, 67);
            this.dateCheckbox.Name = "dateCheckbox";
            this.dateCheckbox.Size = new System.Drawing.Size(49, 17);
            this.dateCheckbox.TabIndex = 12;
            this.dateCheckbox.Text = "Date";
            this.dateCheckbox.UseVisualStyleBackColor = true;
            this.dateCheckbox.CheckedChanged += new System.EventHandler(this.DateCheckbox_CheckedChanged);
            // 
            // monthCheckbox
            // 
            this.monthCheckbox.AutoSize = true;
            this.monthCheckbox.Location = new System.Drawing.Point(312, 67);
            this.monthCheckbox.Name = "monthCheckbox";
            this.monthCheckbox.Size = new System.Drawing.Size(63, 17);
            this.monthCheckbox.TabIndex = 13;
            this.monthCheckbox.Text = "Monthly";
            this.monthCheckbox.UseVisualStyleBackColor = true;
            this.monthCheckbox.CheckedChanged += new System.EventHandler(this.MonthCheckbox_CheckedChanged);
            // 
            // weekCheckbox
            // 
            this.weekCheckbox.AutoSize = true;
            this.weekCheckbox.Location = new System.Drawing.Point(244, 67);
            this.weekCheckbox.Name = "weekCheckbox";
            this.weekCheckbox.Size = new System.Drawing.Size(62, 17);
            this.weekCheckbox.TabIndex = 14;
            this.weekCheckbox.Text = "Weekly";
            this.weekCheckbox.UseVisualStyleBackColor = true;
            this.weekCheckbox.CheckedChanged += new System.EventHandler(this.WeekCheckbox_CheckedChanged);
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(115, 131);
            this.okbutton.Name = "okButton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 15;
            this.okbutton.Text = "Ok";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(234, 131);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // NewScheduleForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(433, 166);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.weekCheckbox);
            this.Controls.Add(this.monthCheckbox);
            this.Controls.Add(this.dateCheckbox);
            this.Controls.Add(this.intervalCheckbox);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.windowList);
            this.Controls.Add(this.windowLabel);
            this.Controls.Add(this.layoutList);
            this.Controls.Add(this.layoutLabel);
            this.Controls.Add(this.windowCheckBox);
            this.Controls.Add(this.layoutCheckBox);
            this.Controls.Add(this.controllerCheckBox);
            this.Controls.Add(this.scheduleAppliedLabel);
            this.Controls.Add(this.scheduleName);
            this.Controls.Add(this.scheduleNameLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewScheduleForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Schedule";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label scheduleNameLabel;
        private TextBox scheduleName;
        private Label scheduleAppliedLabel;
        private CheckBox controllerCheckBox;
        private CheckBox layoutCheckBox;
        private CheckBox windowCheckBox;
        private Label layoutLabel;
        private ComboBox layoutList;
        private Label windowLabel;
        private ComboBox windowList;
        private Label typeLabel;
        private CheckBox intervalCheckbox;
        private CheckBox dateCheckbox;
        private CheckBox monthCheckbox;
        private CheckBox weekCheckbox;
        private Button okbutton;
        private Button cancelButton;
    }
}

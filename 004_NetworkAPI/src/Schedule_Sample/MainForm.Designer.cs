using System.Windows.Forms;
namespace Schedule_Sample
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GroupBox connectBox;
        private GroupBox schedulerBox;
        private Button disconnectButton;
        private Button stopSchedulerButton;
        private Button startSchedulerButton;
        private Button removeScheduleButton;
        private Button addScheduleButton;
        private ComboBox scheduleList;
        private Label scheduleLabel;
        private Button connectButton;
        private GroupBox scheduleBox;
        private GroupBox currentScheduleBox;
        private Button deleteItem;
        private Button addItem;
        private DataGridView scheduleGrid;
        private DataGridViewTextBoxColumn Index;
        private DataGridViewTextBoxColumn AppliedOn;
        private DataGridViewTextBoxColumn Time;
        private DataGridViewTextBoxColumn Command;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.connectBox = new System.Windows.Forms.GroupBox();
            this.disconnectButton = new System.Windows.Forms.Button();
            this.connectButton = new System.Windows.Forms.Button();
            this.scheduleBox = new System.Windows.Forms.GroupBox();
            this.schedulerBox = new System.Windows.Forms.GroupBox();
            this.stopSchedulerButton = new System.Windows.Forms.Button();
            this.startSchedulerButton = new System.Windows.Forms.Button();
            this.removeScheduleButton = new System.Windows.Forms.Button();
            this.addScheduleButton = new System.Windows.Forms.Button();
            this.scheduleList = new System.Windows.Forms.ComboBox();
            this.scheduleLabel = new System.Windows.Forms.Label();
            this.currentScheduleBox = new System.Windows.Forms.GroupBox();
            this.scheduleGrid = new System.Windows.Forms.DataGridView();
            this.Index = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AppliedOn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Command = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.deleteItem = new System.Windows.Forms.Button();
            this.addItem = new System.Windows.Forms.Button();
            this.connectBox.SuspendLayout();
            this.scheduleBox.SuspendLayout();
            this.schedulerBox.SuspendLayout();
            this.currentScheduleBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.scheduleGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // connectBox
            // 
            this.connectBox.Controls.Add(this.disconnectButton);
            this.connectBox.Controls.Add(this.connectButton);
            this.connectBox.Location = new System.Drawing.Point(13, 13);
            this.connectBox.Name = "connectBox";
            this.connectBox.Size = new System.Drawing.Size(90, 83);
            this.connectBox.TabIndex = 0;
            this.connectBox.TabStop = false;
            this.connectBox.Text = "Connect";
            // 
            // disconnectButton
            // 
            this.disconnectButton.Enabled = false;
            this.disconnectButton.Location = new System.Drawing.Point(7, 50);
            this.disconnectButton.Name = "disconnectButton";
            this.disconnectButton.Size = new System.Drawing.Size(75, 23);
            this.disconnectButton.TabIndex = 1;
            this.disconnectButton.Text = "Disconnect";
            this.disconnectButton.UseVisualStyleBackColor = true;
            this.disconnectButton.Click += new System.EventHandler(this.DisconnectButton_Click);
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(7, 20);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(75, 23);
            this.connectButton.TabIndex = 0;
            this.connectButton.Text = "Connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.ConnectButton_Click);
            // 
            // scheduleBox
            // 
            this.scheduleBox.Controls.Add(this.schedulerBox);
            this.scheduleBox.Controls.Add(this.removeScheduleButton);
            this.scheduleBox.Controls.Add(this.addScheduleButton);
            this.scheduleBox.Controls.Add(this.scheduleList);
            this.scheduleBox.Controls.Add(this.scheduleLabel);
            this.scheduleBox.Location = new System.Drawing.Point(110, 13);
            this.scheduleBox.Name = "scheduleBox";
            this.scheduleBox.Size = new System.Drawing.Size(616, 83);
            this.scheduleBox.TabIndex = 1;
            this.scheduleBox.TabStop = false;
            this.scheduleBox.Text = "Schedule Manager";
            // 
            // schedulerBox
            // 
            this.schedulerBox.Controls.Add(this.stopSchedulerButton);
            this.schedulerBox.Controls.Add(this.startSchedulerButton);
            this.schedulerBox.Location = new System.Drawing.Point(488, 0);
            this.schedulerBox.Name = "schedulerBox";
            this.schedulerBox.Size = new System.Drawing.Size(128, 83);
            this.schedulerBox.TabIndex = 6;
            this.schedulerBox.TabStop = false;
            // 
            // stopSchedulerButton
            // 
            this.stopSchedulerButton.Enabled = false;
            this.stopSchedulerButton.Location = new System.Drawing.Point(13, 50);
            this.stopSchedulerButton.Name = "stopSchedulerButton";
            this.stopSchedulerButton.Size = new System.Drawing.Size(103, 23);
            this.stopSchedulerButton.TabIndex = 3;
            this.stopSchedulerButton.Text = "Stop Scheduler";
            this.stopSchedulerButton.UseVisualStyleBackColor = true;
            this.stopSchedulerButton.Click += new System.EventHandler(this.StopSchedulerButton_Click);
            // 
            // startSchedulerButton
            // 
            this.startSchedulerButton.Location = new System.Drawing.Point(13, 19);
            this.startSchedulerButton.Name = "startSchedulerButton";
            this.startSchedulerButton.Size = new System.Drawing.Size(103, 23);
            this.startSchedulerButton.TabIndex = 2;
            this.startSchedulerButton.Text = "Start Scheduler";
            this.startSchedulerButton.UseVisualStyleBackColor = true;
            this.startSchedulerButton.Click += new System.EventHandler(this.StartSchedulerButton_Click);
            // 
            // removeScheduleButton
            // 
            this.removeScheduleButton.Location = new System.Drawing.Point(344, 50);
            this.removeScheduleButton.Name = "removeScheduleButton";
            this.removeScheduleButton.Size = new System.Drawing.Size(112, 23);
            this.removeScheduleButton.TabIndex = 5;
            this.removeScheduleButton.Text = "Remove";
            this.removeScheduleButton.UseVisualStyleBackColor = true;
            this.removeScheduleButton.Click += new System.EventHandler(this.RemoveScheduleButton_Click);
            // 
            // addScheduleButton
            // 
            this.addScheduleButton.Location = new System.Drawing.Point(344, 19);
            this.addScheduleButton.Name = "addScheduleButton";
            this.addScheduleButton.Size = new System.Drawing.Size(112, 23);
            this.addScheduleButton.TabIndex = 4;
            this.addScheduleButton.Text = "Add";
            this.addScheduleButton.UseVisualStyleBackColor = true;
            this.addScheduleButton.Click += new System.EventHandler(this.AddScheduleButton_Click);
            // 
            // scheduleList
            // 
            this.scheduleList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scheduleList.FormattingEnabled = true;
            this.scheduleList.Location = new System.Drawing.Point(64, 38);
            this.scheduleList.Name = "scheduleList";
            this.scheduleList.Size = new System.Drawing.Size(261, 21);
            this.scheduleList.TabIndex = 1;
            this.scheduleList.SelectedIndexChanged += new System.EventHandler(this.ScheduleList_SelectedIndexChanged);
            // 
            // scheduleLabel
            // 
            this.scheduleLabel.AutoSize = true;
            this.scheduleLabel.Location = new System.Drawing.Point(6, 41);
            this.scheduleLabel.Name = "scheduleLabel";
            this.scheduleLabel.Size = new System.Drawing.Size(52, 13);
            this.scheduleLabel.TabIndex = 0;
            this.scheduleLabel.Text = "Schedule";
            // 
            // currentScheduleBox
            // 
            this.currentScheduleBox.Controls.Add(this.scheduleGrid);
            this.currentScheduleBox.Controls.Add(this.deleteItem);
            this.currentScheduleBox.Controls.Add(this.addItem);
            this.currentScheduleBox.Enabled = false;
            this.currentScheduleBox.Location = new System.Drawing.Point(13, 103);
            this.currentScheduleBox.Name = "currentScheduleBox";
            this.currentScheduleBox.Size = new System.Drawing.Size(713, 314);
            this.currentScheduleBox.TabIndex = 2;
            this.currentScheduleBox.TabStop = false;
            this.currentScheduleBox.Text = "Schedule:";
            // 
            // scheduleGrid
            // 
            this.scheduleGrid.AllowUserToAddRows = false;
            this.scheduleGrid.AllowUserToDeleteRows = false;
            this.scheduleGrid.AllowUserToResizeColumns = false;
            this.scheduleGrid.AllowUserToResizeRows = false;
            this.scheduleGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.scheduleGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.scheduleGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.scheduleGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Index,
            this.AppliedOn,
            this.Time,
            this.Command});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.scheduleGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.scheduleGrid.Location = new System.Drawing.Point(7, 20);
            this.scheduleGrid.MultiSelect = false;
            this.scheduleGrid.Name = "scheduleGrid";
            this.scheduleGrid.ReadOnly = true;
            this.scheduleGrid.RowHeadersVisible = false;
            this.scheduleGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.scheduleGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.scheduleGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.scheduleGrid.Size = new System.Drawing.Size(694, 253);
            this.scheduleGrid.TabIndex = 3;
            // 
            // Index
            // 
            this.Index.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Index.FillWeight = 50F;
            this.Index.HeaderText = "Index";
            this.Index.Name = "Index";
            this.Index.ReadOnly = true;
            this.Index.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // AppliedOn
            // 
            this.AppliedOn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.AppliedOn.FillWeight = 99.49239F;
            this.AppliedOn.HeaderText = "Applied On";
            this.AppliedOn.Name = "AppliedOn";
            this.AppliedOn.ReadOnly = true;
            this.AppliedOn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Time
            // 
            this.Time.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Time.FillWeight = 99.49239F;
            this.Time.HeaderText = "Interval";
            this.Time.Name = "Time";
            this.Time.ReadOnly = true;
            this.Time.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // Command
            // 
            this.Command.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Command.FillWeight = 200F;
            this.Command.HeaderText = "Command";
            this.Command.Name = "Command";
            this.Command.ReadOnly = true;
            this.Command.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // deleteItem
            // 
            this.deleteItem.Enabled = false;
            this.deleteItem.Location = new System.Drawing.Point(419, 279);
            this.deleteItem.Name = "deleteItem";
            this.deleteItem.Size = new System.Drawing.Size(160, 23);
            this.deleteItem.TabIndex = 1;
            this.deleteItem.Text = "Delete Item";
            this.deleteItem.UseVisualStyleBackColor = true;
            this.deleteItem.Click += new System.EventHandler(this.DeleteItem_Click);
            // 
            // addItem
            // 
            this.addItem.Location = new System.Drawing.Point(106, 279);
            this.addItem.Name = "addItem";
            this.addItem.Size = new System.Drawing.Size(160, 23);
            this.addItem.TabIndex = 0;
            this.addItem.Text = "Add Item";
            this.addItem.UseVisualStyleBackColor = true;
            this.addItem.Click += new System.EventHandler(this.AddItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(738, 425);
            this.Controls.Add(this.currentScheduleBox);
            this.Controls.Add(this.scheduleBox);
            this.Controls.Add(this.connectBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Schedule Sample";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.connectBox.ResumeLayout(false);
            this.scheduleBox.ResumeLayout(false);
            this.scheduleBox.PerformLayout();
            this.schedulerBox.ResumeLayout(false);
            this.currentScheduleBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.scheduleGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

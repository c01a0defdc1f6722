/*
 * Shows a small dialog that fills a drop-down with layout names read from an Appliance and
 * preselects the first one. Pressing Ok, or Return in the text box, stores the selected layout and
 * the typed name and then closes the form. Callers read SelectedLayout and NewName after it
 * closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NetworkAPI;

namespace Layout_Sample
{
    public class LayoutDropdownForm : Form
    {
        private string[] layouts;
        private string selectedLayout;
        private string newName;
        private Appliance appliance;

        private Label layoutLabel;
        private ComboBox layoutList;
        private Label newNameLabel;
        private TextBox newLayoutText;
        private Button okbutton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public LayoutDropdownForm(Appliance app)
        {
            appliance = app;
            InitializeComponent();
            // GetLayouts fills the array through its out parameter. The guard below stops an empty
            // result from causing an index error on layouts[0].
            appliance.GetLayouts(out layouts);
            foreach (string item in layouts)
                layoutList.Items.Add(item);
            if (layouts.Length > 0)
            {
                layoutList.SelectedItem = layouts[0];
            }
            // Closing without Ok leaves NewName empty rather than null, while SelectedLayout stays
            // null.
            newName = string.Empty;
        }

        /// <summary>
        /// Loads the list the same way as the other constructor. Passing true also enables the
        /// new-name box and its label, which InitializeComponent leaves disabled.
        /// </summary>
        public LayoutDropdownForm(Appliance app, bool enable)
        {
            appliance = app;
            InitializeComponent();
            /*
             * if enable is true, both layout drop down and the text box will be active so
             * user can create a new name.
             */
            if (enable)
            {
                newLayoutText.Enabled = true;
                newNameLabel.Enabled = true;
            }
            appliance.GetLayouts(out layouts);
            foreach (string item in layouts)
                layoutList.Items.Add(item);
            if (layouts.Length > 0)
            {
                layoutList.SelectedItem = layouts[0];
            }
            newName = string.Empty;
        }

        public string SelectedLayout
        {
            get { return selectedLayout; }
        }

        public string NewName
        {
            get { return newName; }
        }

        private void NewLayoutText_KeyDown(System.Object sender,
              System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return commits the dialog exactly as Ok does. Passing null arguments works
                // because Okbutton_Click ignores them.
                this.Okbutton_Click(null, null);
            }
        }

        private void Okbutton_Click(object sender, EventArgs e)
        {
            newName = newLayoutText.Text;
            // SelectedItem is null when the list is empty, so SelectedLayout can be null even
            // after Ok.
            selectedLayout = (string)layoutList.SelectedItem;
            this.Close();
        }


        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.layoutLabel = new System.Windows.Forms.Label();
            this.layoutList = new System.Windows.Forms.ComboBox();
            this.newNameLabel = new System.Windows.Forms.Label();
            this.newLayoutText = new System.Windows.Forms.TextBox();
            this.okbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // layoutLabel
            // 
            this.layoutLabel.AutoSize = true;
            this.layoutLabel.Location = new System.Drawing.Point(13, 13);
            this.layoutLabel.Name = "layoutLabel";
            this.layoutLabel.Size = new System.Drawing.Size(70, 13);
            this.layoutLabel.TabIndex = 0;
            this.layoutLabel.Text = "Layout Name";
            // 
            // layoutList
            // 
            this.layoutList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutList.FormattingEnabled = true;
            this.layoutList.Location = new System.Drawing.Point(89, 10);
            this.layoutList.Name = "layoutList";
            this.layoutList.Size = new System.Drawing.Size(121, 21);
            this.layoutList.TabIndex = 1;
            // 
            // newNameLabel
            // 
            this.newNameLabel.AutoSize = true;
            this.newNameLabel.Enabled = false;
            this.newNameLabel.Location = new System.Drawing.Point(16, 45);
            this.newNameLabel.Name = "newNameLabel";
            this.newNameLabel.Size = new System.Drawing.Size(60, 13);
            this.newNameLabel.TabIndex = 2;
            this.newNameLabel.Text = "New Name";
            // 
            // newLayoutText
            // 
            this.newLayoutText.Enabled = false;
            this.newLayoutText.Location = new System.Drawing.Point(89, 45);
            this.newLayoutText.Name = "newLayoutText";
            this.newLayoutText.Size = new System.Drawing.Size(121, 20);
            this.newLayoutText.TabIndex = 3;
            this.newLayoutText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewLayoutText_KeyDown);
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(80, 73);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 4;
            this.okbutton.Text = "Ok";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            // 
            // LayoutDropdownForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(227, 104);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.newLayoutText);
            this.Controls.Add(this.newNameLabel);
            this.Controls.Add(this.layoutList);
            this.Controls.Add(this.layoutLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutDropdownForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Layout";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

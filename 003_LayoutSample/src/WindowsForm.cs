using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NetworkAPI;

namespace Layout_Sample
{

    /// <summary>
    /// Class to prompt user for a window's source, position and z-order.
    /// </summary>
    public class WindowsForm : Form
    {

        /// <summary>
        /// Window position: left, top, width and height.
        /// </summary>
        private Rectangle position;

        /// <summary>
        /// Source shown in the window.
        /// </summary>
        private string source;

        /// <summary>
        /// Window z-order.
        /// </summary>
        private int zOrder;

        /// <summary>
        /// True until Ok is pressed.
        /// </summary>
        private bool canceled = true;

        #region form controls

        /// <summary>
        /// Label for the source list.
        /// </summary>
        private Label sourceLabel;

        /// <summary>
        /// The appliance's sources.
        /// </summary>
        private ComboBox sourceList;

        /// <summary>
        /// Label for the left edge.
        /// </summary>
        private Label leftLabel;

        /// <summary>
        /// The left edge.
        /// </summary>
        private NumericUpDown leftValue;

        /// <summary>
        /// Label for the top edge.
        /// </summary>
        private Label topLabel;

        /// <summary>
        /// The top edge.
        /// </summary>
        private NumericUpDown topValue;

        /// <summary>
        /// Label for the width.
        /// </summary>
        private Label widthLabel;

        /// <summary>
        /// The width.
        /// </summary>
        private NumericUpDown widthValue;

        /// <summary>
        /// Label for the height.
        /// </summary>
        private Label heightLabel;

        /// <summary>
        /// The height.
        /// </summary>
        private NumericUpDown heightValue;

        /// <summary>
        /// Label for the z-order.
        /// </summary>
        private Label zOrderLabel;

        /// <summary>
        /// The z-order.
        /// </summary>
        private NumericUpDown zOrderValue;

        /// <summary>
        /// The ok button.
        /// </summary>
        private Button okbutton;

        /// <summary>
        /// The cancel button.
        /// </summary>
        private Button cancelButton;

        #endregion

        #region methods

        /// <summary>
        /// Creates the form for a new window: the first source, the whole wall, z-order 0.
        /// </summary>
        public WindowsForm(Appliance app)
            : this(app, null, Rectangle.Empty, 0)
        {
            Size wallSize;
            app.GetTotalSize(out wallSize);
            this.position.Size = wallSize;
            this.widthValue.Value = wallSize.Width;
            this.heightValue.Value = wallSize.Height;

            if (this.sourceList.Items.Count > 0)
            {
                this.sourceList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Creates the form for an existing window. Until Ok is pressed the properties keep the
        /// values given here.
        /// </summary>
        public WindowsForm(Appliance app, string source, Rectangle position, int z)
        {
            InitializeComponent();

            string[] sources;
            // A status reply leaves the list null; the window can then only have no source.
            app.GetSources(out sources);
            if (sources != null)
            {
                this.sourceList.Items.AddRange(sources);
            }
            this.sourceList.SelectedItem = source;

            this.source = source;
            this.position = position;
            this.zOrder = z;
            this.leftValue.Value = position.Left;
            this.topValue.Value = position.Top;
            this.widthValue.Value = position.Width;
            this.heightValue.Value = position.Height;
            this.zOrderValue.Value = z;
        }

        /// <summary>
        /// True unless the form was closed with Ok.
        /// </summary>
        public bool Canceled
        {
            get { return this.canceled; }
        }

        /// <summary>
        /// The window position: left, top, width and height.
        /// </summary>
        public Rectangle Position
        {
            get { return this.position; }
        }

        /// <summary>
        /// The chosen source, empty for none.
        /// </summary>
        public string Source
        {
            get { return this.source; }
        }

        /// <summary>
        /// The window z-order.
        /// </summary>
        public int ZOrder
        {
            get { return this.zOrder; }
        }

        /// <summary>
        /// Raises the ok button click event, takes the chosen values.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void Okbutton_Click(object sender, System.EventArgs e)
        {
            this.source = (string)this.sourceList.SelectedItem ?? string.Empty;
            this.position = new Rectangle((int)this.leftValue.Value, (int)this.topValue.Value, (int)this.widthValue.Value, (int)this.heightValue.Value);
            this.zOrder = (int)this.zOrderValue.Value;
            this.canceled = false;
            Close();
        }

        /// <summary>
        /// Raises the cancel button click event, closes the form and keeps the given values.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        #endregion

        #region code from Visual Studio Designer

        /// <summary>
        /// Release all resources.
        /// </summary>
        /// <param name="disposing">
        /// True to release resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sourceLabel = new System.Windows.Forms.Label();
            this.sourceList = new System.Windows.Forms.ComboBox();
            this.leftLabel = new System.Windows.Forms.Label();
            this.leftValue = new System.Windows.Forms.NumericUpDown();
            this.topLabel = new System.Windows.Forms.Label();
            this.topValue = new System.Windows.Forms.NumericUpDown();
            this.widthLabel = new System.Windows.Forms.Label();
            this.widthValue = new System.Windows.Forms.NumericUpDown();
            this.heightLabel = new System.Windows.Forms.Label();
            this.heightValue = new System.Windows.Forms.NumericUpDown();
            this.zOrderLabel = new System.Windows.Forms.Label();
            this.zOrderValue = new System.Windows.Forms.NumericUpDown();
            this.okbutton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.leftValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.zOrderValue)).BeginInit();
            this.SuspendLayout();
            // 
            // sourceLabel
            // 
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Location = new System.Drawing.Point(12, 15);
            this.sourceLabel.Name = "sourceLabel";
            this.sourceLabel.Size = new System.Drawing.Size(41, 13);
            this.sourceLabel.TabIndex = 0;
            this.sourceLabel.Text = "Source";
            // 
            // sourceList
            // 
            this.sourceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sourceList.FormattingEnabled = true;
            this.sourceList.Location = new System.Drawing.Point(80, 12);
            this.sourceList.Name = "sourceList";
            this.sourceList.Size = new System.Drawing.Size(140, 21);
            this.sourceList.TabIndex = 1;
            // 
            // leftLabel
            // 
            this.leftLabel.AutoSize = true;
            this.leftLabel.Location = new System.Drawing.Point(12, 44);
            this.leftLabel.Name = "leftLabel";
            this.leftLabel.Size = new System.Drawing.Size(25, 13);
            this.leftLabel.TabIndex = 2;
            this.leftLabel.Text = "Left";
            // 
            // leftValue
            // 
            this.leftValue.Location = new System.Drawing.Point(80, 42);
            this.leftValue.Maximum = new decimal(100000);
            this.leftValue.Minimum = new decimal(-100000);
            this.leftValue.Name = "leftValue";
            this.leftValue.Size = new System.Drawing.Size(140, 20);
            this.leftValue.TabIndex = 3;
            // 
            // topLabel
            // 
            this.topLabel.AutoSize = true;
            this.topLabel.Location = new System.Drawing.Point(12, 70);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(26, 13);
            this.topLabel.TabIndex = 4;
            this.topLabel.Text = "Top";
            // 
            // topValue
            // 
            this.topValue.Location = new System.Drawing.Point(80, 68);
            this.topValue.Maximum = new decimal(100000);
            this.topValue.Minimum = new decimal(-100000);
            this.topValue.Name = "topValue";
            this.topValue.Size = new System.Drawing.Size(140, 20);
            this.topValue.TabIndex = 5;
            // 
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new System.Drawing.Point(12, 96);
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.Size = new System.Drawing.Size(35, 13);
            this.widthLabel.TabIndex = 6;
            this.widthLabel.Text = "Width";
            // 
            // widthValue
            // 
            this.widthValue.Location = new System.Drawing.Point(80, 94);
            this.widthValue.Maximum = new decimal(100000);
            this.widthValue.Name = "widthValue";
            this.widthValue.Size = new System.Drawing.Size(140, 20);
            this.widthValue.TabIndex = 7;
            // 
            // heightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Location = new System.Drawing.Point(12, 122);
            this.heightLabel.Name = "heightLabel";
            this.heightLabel.Size = new System.Drawing.Size(38, 13);
            this.heightLabel.TabIndex = 8;
            this.heightLabel.Text = "Height";
            // 
            // heightValue
            // 
            this.heightValue.Location = new System.Drawing.Point(80, 120);
            this.heightValue.Maximum = new decimal(100000);
            this.heightValue.Name = "heightValue";
            this.heightValue.Size = new System.Drawing.Size(140, 20);
            this.heightValue.TabIndex = 9;
            // 
            // zOrderLabel
            // 
            this.zOrderLabel.AutoSize = true;
            this.zOrderLabel.Location = new System.Drawing.Point(12, 148);
            this.zOrderLabel.Name = "zOrderLabel";
            this.zOrderLabel.Size = new System.Drawing.Size(45, 13);
            this.zOrderLabel.TabIndex = 10;
            this.zOrderLabel.Text = "Z-Order";
            // 
            // zOrderValue
            // 
            this.zOrderValue.Location = new System.Drawing.Point(80, 146);
            this.zOrderValue.Maximum = new decimal(100000);
            this.zOrderValue.Name = "zOrderValue";
            this.zOrderValue.Size = new System.Drawing.Size(140, 20);
            this.zOrderValue.TabIndex = 11;
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(38, 178);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 12;
            this.okbutton.Text = "Ok";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(121, 178);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // WindowsForm
            // 
            this.AcceptButton = this.okbutton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(234, 211);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.zOrderValue);
            this.Controls.Add(this.zOrderLabel);
            this.Controls.Add(this.heightValue);
            this.Controls.Add(this.heightLabel);
            this.Controls.Add(this.widthValue);
            this.Controls.Add(this.widthLabel);
            this.Controls.Add(this.topValue);
            this.Controls.Add(this.topLabel);
            this.Controls.Add(this.leftValue);
            this.Controls.Add(this.leftLabel);
            this.Controls.Add(this.sourceList);
            this.Controls.Add(this.sourceLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WindowsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Window";
            ((System.ComponentModel.ISupportInitialize)(this.leftValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.zOrderValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

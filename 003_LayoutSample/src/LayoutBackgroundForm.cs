using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NetworkAPI;

namespace Layout_Sample
{

    /// <summary>
    /// Class to show and set a layout's background color and image.
    /// </summary>
    public class LayoutBackgroundForm : Form
    {

        /// <summary>
        /// The layout whose background is set.
        /// </summary>
        private Appliance.Layout layout;

        #region form controls

        /// <summary>
        /// The background color box.
        /// </summary>
        private GroupBox colorBox;

        /// <summary>
        /// Text box with the color in 0xRRGGBB format.
        /// </summary>
        private TextBox colorText;

        /// <summary>
        /// The set color button.
        /// </summary>
        private Button setColorButton;

        /// <summary>
        /// The background image box.
        /// </summary>
        private GroupBox imageBox;

        /// <summary>
        /// The appliance's images.
        /// </summary>
        private ComboBox imageList;

        /// <summary>
        /// Label for the image's left edge.
        /// </summary>
        private Label xLabel;

        /// <summary>
        /// The image's left edge.
        /// </summary>
        private NumericUpDown xValue;

        /// <summary>
        /// Label for the image's top edge.
        /// </summary>
        private Label yLabel;

        /// <summary>
        /// The image's top edge.
        /// </summary>
        private NumericUpDown yValue;

        /// <summary>
        /// The set image button.
        /// </summary>
        private Button setImageButton;

        /// <summary>
        /// The clear image button.
        /// </summary>
        private Button clearImageButton;

        /// <summary>
        /// The close button.
        /// </summary>
        private Button closeButton;

        #endregion

        #region methods

        /// <summary>
        /// Creates the form showing the layout's current background. Each part is enabled only
        /// when the appliance supports it.
        /// </summary>
        public LayoutBackgroundForm(Appliance app, Appliance.Layout layout)
        {
            this.layout = layout;

            InitializeComponent();

            this.colorBox.Enabled = app.Capabilities.IsSupported(Appliance.Capability.LayoutColor) == Appliance.CommandStatus.OK;
            this.imageBox.Enabled = app.Capabilities.IsSupported(Appliance.Capability.LayoutImage) == Appliance.CommandStatus.OK;

            string color;
            layout.GetLayoutColor(out color);
            this.colorText.Text = color;

            string[] images;
            // A "NoImages" reply leaves the list null; there is then no image to set.
            app.GetApplianceImages(out images);
            if (images != null)
            {
                this.imageList.Items.AddRange(images);
                this.imageList.SelectedIndex = 0;
            }
            this.setImageButton.Enabled = images != null;

            string image;
            Point location;
            layout.GetLayoutImage(out image, out location);
            if (this.imageList.Items.Contains(image))
            {
                this.imageList.SelectedItem = image;
            }
            this.xValue.Value = location.X;
            this.yValue.Value = location.Y;
        }

        /// <summary>
        /// Raises the set color button click event, sets the layout's background color.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void SetColorButton_Click(object sender, System.EventArgs e)
        {
            ShowError(this.layout.SetLayoutColor(this.colorText.Text));
        }

        /// <summary>
        /// Raises the set image button click event, sets the chosen image at the given location.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void SetImageButton_Click(object sender, System.EventArgs e)
        {
            ShowError(this.layout.SetLayoutImage((string)this.imageList.SelectedItem, new Point((int)this.xValue.Value, (int)this.yValue.Value)));
        }

        /// <summary>
        /// Raises the clear image button click event, removes the layout's background image.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void ClearImageButton_Click(object sender, System.EventArgs e)
        {
            ShowError(this.layout.SetLayoutImage(string.Empty, Point.Empty));
        }

        /// <summary>
        /// Raises the close button click event.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Shows the status the appliance answered unless it is OK.
        /// </summary>
        /// <param name="status">
        /// The status of the command.
        /// </param>
        private static void ShowError(Appliance.CommandStatus status)
        {
            if (status != Appliance.CommandStatus.OK)
            {
                MessageBox.Show(status.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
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
            this.colorBox = new System.Windows.Forms.GroupBox();
            this.colorText = new System.Windows.Forms.TextBox();
            this.setColorButton = new System.Windows.Forms.Button();
            this.imageBox = new System.Windows.Forms.GroupBox();
            this.imageList = new System.Windows.Forms.ComboBox();
            this.xLabel = new System.Windows.Forms.Label();
            this.xValue = new System.Windows.Forms.NumericUpDown();
            this.yLabel = new System.Windows.Forms.Label();
            this.yValue = new System.Windows.Forms.NumericUpDown();
            this.setImageButton = new System.Windows.Forms.Button();
            this.clearImageButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.colorBox.SuspendLayout();
            this.imageBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.yValue)).BeginInit();
            this.SuspendLayout();
            // 
            // colorBox
            // 
            this.colorBox.Controls.Add(this.colorText);
            this.colorBox.Controls.Add(this.setColorButton);
            this.colorBox.Location = new System.Drawing.Point(12, 12);
            this.colorBox.Name = "colorBox";
            this.colorBox.Size = new System.Drawing.Size(260, 55);
            this.colorBox.TabIndex = 0;
            this.colorBox.TabStop = false;
            this.colorBox.Text = "Background Color";
            // 
            // colorText
            // 
            this.colorText.Location = new System.Drawing.Point(10, 22);
            this.colorText.Name = "colorText";
            this.colorText.Size = new System.Drawing.Size(140, 20);
            this.colorText.TabIndex = 0;
            // 
            // setColorButton
            // 
            this.setColorButton.Location = new System.Drawing.Point(160, 20);
            this.setColorButton.Name = "setColorButton";
            this.setColorButton.Size = new System.Drawing.Size(90, 23);
            this.setColorButton.TabIndex = 1;
            this.setColorButton.Text = "Set Color";
            this.setColorButton.UseVisualStyleBackColor = true;
            this.setColorButton.Click += new System.EventHandler(this.SetColorButton_Click);
            // 
            // imageBox
            // 
            this.imageBox.Controls.Add(this.imageList);
            this.imageBox.Controls.Add(this.xLabel);
            this.imageBox.Controls.Add(this.xValue);
            this.imageBox.Controls.Add(this.yLabel);
            this.imageBox.Controls.Add(this.yValue);
            this.imageBox.Controls.Add(this.setImageButton);
            this.imageBox.Controls.Add(this.clearImageButton);
            this.imageBox.Location = new System.Drawing.Point(12, 75);
            this.imageBox.Name = "imageBox";
            this.imageBox.Size = new System.Drawing.Size(260, 112);
            this.imageBox.TabIndex = 1;
            this.imageBox.TabStop = false;
            this.imageBox.Text = "Background Image";
            // 
            // imageList
            // 
            this.imageList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.imageList.FormattingEnabled = true;
            this.imageList.Location = new System.Drawing.Point(10, 22);
            this.imageList.Name = "imageList";
            this.imageList.Size = new System.Drawing.Size(240, 21);
            this.imageList.TabIndex = 0;
            // 
            // xLabel
            // 
            this.xLabel.AutoSize = true;
            this.xLabel.Location = new System.Drawing.Point(10, 54);
            this.xLabel.Name = "xLabel";
            this.xLabel.Size = new System.Drawing.Size(14, 13);
            this.xLabel.TabIndex = 1;
            this.xLabel.Text = "X";
            // 
            // xValue
            // 
            this.xValue.Location = new System.Drawing.Point(30, 52);
            this.xValue.Maximum = new decimal(100000);
            this.xValue.Minimum = new decimal(-100000);
            this.xValue.Name = "xValue";
            this.xValue.Size = new System.Drawing.Size(90, 20);
            this.xValue.TabIndex = 2;
            // 
            // yLabel
            // 
            this.yLabel.AutoSize = true;
            this.yLabel.Location = new System.Drawing.Point(140, 54);
            this.yLabel.Name = "yLabel";
            this.yLabel.Size = new System.Drawing.Size(14, 13);
            this.yLabel.TabIndex = 3;
            this.yLabel.Text = "Y";
            // 
            // yValue
            // 
            this.yValue.Location = new System.Drawing.Point(160, 52);
            this.yValue.Maximum = new decimal(100000);
            this.yValue.Minimum = new decimal(-100000);
            this.yValue.Name = "yValue";
            this.yValue.Size = new System.Drawing.Size(90, 20);
            this.yValue.TabIndex = 4;
            // 
            // setImageButton
            // 
            this.setImageButton.Location = new System.Drawing.Point(10, 80);
            this.setImageButton.Name = "setImageButton";
            this.setImageButton.Size = new System.Drawing.Size(110, 23);
            this.setImageButton.TabIndex = 5;
            this.setImageButton.Text = "Set Image";
            this.setImageButton.UseVisualStyleBackColor = true;
            this.setImageButton.Click += new System.EventHandler(this.SetImageButton_Click);
            // 
            // clearImageButton
            // 
            this.clearImageButton.Location = new System.Drawing.Point(140, 80);
            this.clearImageButton.Name = "clearImageButton";
            this.clearImageButton.Size = new System.Drawing.Size(110, 23);
            this.clearImageButton.TabIndex = 6;
            this.clearImageButton.Text = "Clear Image";
            this.clearImageButton.UseVisualStyleBackColor = true;
            this.clearImageButton.Click += new System.EventHandler(this.ClearImageButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(104, 195);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 2;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // LayoutBackgroundForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(284, 228);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.imageBox);
            this.Controls.Add(this.colorBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutBackgroundForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Layout Background";
            this.colorBox.ResumeLayout(false);
            this.colorBox.PerformLayout();
            this.imageBox.ResumeLayout(false);
            this.imageBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.yValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

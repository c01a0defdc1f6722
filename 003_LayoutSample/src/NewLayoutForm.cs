using System;
using System.ComponentModel;
using System.Windows.Forms;

using NetworkAPI;

namespace Layout_Sample
{

    /// <summary>
    /// Class to prompt user to create a new layout name and create new layout.
    /// </summary>
    public class NewLayoutForm : Form
    {

        /// <summary>
        /// BCMApp object.
        /// </summary>
        private Appliance appliance;

        /// <summary>
        /// Stores new layout name.
        /// </summary>
        private string newLayoutName;

        /// <summary>
        /// Status code return by apps command
        /// </summary>
        private Appliance.CommandStatus status;

        #region form controls

        /// <summary>
        /// Label for new layout text box.
        /// </summary>
        private Label layoutLabel;

        /// <summary>
        /// Text box to enter new layout.
        /// </summary>
        private TextBox newLayoutText;

        /// <summary>
        /// The ok button.
        /// </summary>
        private Button okbutton;

        #endregion

        #region methods

        /// <summary>
        /// Creates the form.
        /// </summary>
        public NewLayoutForm(Appliance app)
        {
            // The appliance is used only when OK is pressed, where the layout is created.
            this.appliance = app;
            
            InitializeComponent();
        }

       
        /// <summary>
        /// Get newLayout name typed into the form fields.
        /// </summary>
        /// <returns>
        /// newLayoutName entered in the field
        /// </returns>
        public string NewLayoutName
        {
            get
            {
                // This stays null until OK is pressed. Closing the dialog another way leaves it
                // null and leaves the status at the default value of CommandStatus.
                return this.newLayoutName;
            }
        }
        /// <summary>
        /// Get layout creation status.
        /// </summary>
        /// <returns>
        /// layout status.
        /// </returns>
        public Appliance.CommandStatus GetLayoutStatus()
        {
            return this.status;
        }
        /// <summary>
        /// Move to OK action on return key press.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void NewLayoutText_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Press ENTER to select the OK button
            if(e.KeyCode == Keys.Return)
            {
                // The handler is hooked to KeyDown. Passing null arguments works because
                // Okbutton_Click ignores both.
                this.Okbutton_Click(null, null);
            }
        }


        /// <summary>
        /// Raises the add layout button click event, creates a new layout.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void Okbutton_Click(object sender, System.EventArgs e)
        {
            // Store the new layout name chosen
            this.newLayoutName = newLayoutText.Text;

            // The name is stored before the create call, so it is set even when creation fails.
            // Callers must also check GetLayoutStatus.
            this.status = appliance.CreateLayout(newLayoutText.Text);

            // Only these two statuses show a message. Any other failure closes the dialog
            // silently, and the status is left for the caller.
            if (status == Appliance.CommandStatus.AlreadyExist)
            {
                MessageBox.Show("Layout already exists", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (status == Appliance.CommandStatus.InvalidName)
            {
                MessageBox.Show("Invalid layout name. Layout contains invalid characters and cannot be used", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // The dialog closes whatever the outcome, so a rejected name needs a new dialog to
            // retry.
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
            this.layoutLabel = new System.Windows.Forms.Label();
            this.newLayoutText = new System.Windows.Forms.TextBox();
            this.okbutton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // layoutLabel
            // 
            this.layoutLabel.AutoSize = true;
            this.layoutLabel.Location = new System.Drawing.Point(12, 16);
            this.layoutLabel.Name = "layoutLabel";
            this.layoutLabel.Size = new System.Drawing.Size(70, 13);
            this.layoutLabel.TabIndex = 0;
            this.layoutLabel.Text = "Layout Name";
            // 
            // newLayoutText
            // 
            this.newLayoutText.Location = new System.Drawing.Point(88, 16);
            this.newLayoutText.Name = "newLayoutText";
            this.newLayoutText.Size = new System.Drawing.Size(123, 20);
            this.newLayoutText.TabIndex = 1;
            this.newLayoutText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NewLayoutText_KeyDown);
            // 
            // okbutton
            // 
            this.okbutton.Location = new System.Drawing.Point(77, 44);
            this.okbutton.Name = "okbutton";
            this.okbutton.Size = new System.Drawing.Size(75, 23);
            this.okbutton.TabIndex = 2;
            this.okbutton.Text = "Ok";
            this.okbutton.UseVisualStyleBackColor = true;
            this.okbutton.Click += new System.EventHandler(this.Okbutton_Click);
            // 
            // NewLayoutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(224, 71);
            this.Controls.Add(this.okbutton);
            this.Controls.Add(this.newLayoutText);
            this.Controls.Add(this.layoutLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewLayoutForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Layout";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

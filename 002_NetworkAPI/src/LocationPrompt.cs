using System;
using System.Windows.Forms;

namespace NetworkAPI
{
    /// <summary>
    /// Creates a pop-up window where the user can input an HTML path to dynamically create a new source with the
    /// Main window's 'Add Path' button.
    /// </summary>
    public partial class LocationPrompt : Form
    {
        /// <summary>
        /// Flag indicating whether or not to set the HTML path.
        /// </summary>
        private Boolean confirmation;

        /// <summary>
        /// HTML path defined by the user.
        /// </summary>
        private String path;

        /// <summary>
        /// Flag indicating whether the source/path box has been clicked or not.
        /// </summary>
        private Boolean hasBeenClicked;

        /// <summary>
        /// Path stays null and Confirm stays false until either button handler runs.
        /// </summary>
        public LocationPrompt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event callback handler for the 'Ok' button to set the HTML selection as intended.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // Both fields are set before Close, so the caller can read them once ShowDialog
            // returns.
            confirmation = true;
            path = pathBox.Text;
            Close();
        }

        /// <summary>
        /// Event callback handler for the 'Cancel' button to deal with the user's cancelling of the window request without
        /// setting the source to the specific HTML path. It ignores any path given, regardless of its validity.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void CloseButton_Click(object sender, EventArgs e)
        {
            confirmation = false;
            // Cancel leaves Path empty rather than null, and Confirm false.
            path = string.Empty;
            Close();
        }

        /// <summary>
        /// Path selector that automatically deletes the default path included in the window when the user selects
        /// the path. This is done only the first time the user clicks on the box, letting him change the HTML URL.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void PathBox_Click(object sender, EventArgs e)
        {
            // The first mouse click or typed key clears the grey default text. Tabbing into the
            // box or pressing Enter right away keeps the default as the path.
            if (!hasBeenClicked)
            {
                pathBox.Text = string.Empty;
                hasBeenClicked = true;
                pathBox.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Event callback that triggers when the user presses ENTER after filling the HTML path.
        /// </summary>
        /// <param name="sender">Object triggering the event.</param>
        /// <param name="e">Information about the event.</param>
        private void PathBox_KeyDown(object sender, KeyEventArgs e)
        {
            // If the ENTER key is pressed, set the HTML path instead of manually clicking on the Ok button.
            if (e.KeyCode == Keys.Return)
            {
                // SuppressKeyPress keeps Enter from reaching the TextBox before the dialog closes.
                e.Handled = e.SuppressKeyPress = true;
                OkButton_Click(sender, e);
            }
            else
            {
                PathBox_Click(sender, e);
            }
        }

        /// <summary>
        /// Getter for the path the user selected to be added as an HTML source by the Main Window's Add Path button.
        /// </summary>
        public string Path
        {
            get
            {
                return path;
            }
        }

        /// <summary>
        /// Getter for the confirmation flag used by the Main Window.
        /// </summary>
        public bool Confirm
        {
            get
            {
                return confirmation;
            }
        }
    }
}

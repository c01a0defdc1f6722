using System;
using System.Drawing;
using System.Windows.Forms;
using NetworkAPI;

namespace NetworkAPI
{
    /// <summary>
    /// Dialog that asks the user for the path of a video on the appliance.
    /// </summary>
    public partial class VideoLocationPrompt : System.Windows.Forms.Form
    {
        private bool confirmation;
        private string vidpath;

        // holds whether or not the user has clicked and edited the video file path
        private bool hasBeenClicked = false; 

        /// <summary>
        /// Sets up the UI.
        /// </summary>
        public VideoLocationPrompt()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the string containing the video path.
        /// </summary>
        public string Path
        {
            get { return vidpath; }
        }

        /// <summary>
        /// The boolean confirmation of whether or not the user has selected ok or not. 
        /// </summary>
        public bool Confirm
        {
            get { return confirmation; }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            confirmation = true;

 
            // A missing trailing backslash is added, so "C:\Video" becomes "C:\Video\", and an
            // empty box yields "\". If the box was never clicked or typed in, the grey example
            // "C:\Video\" is returned unchanged as a confirmed path.
            if (!pathBox.Text.EndsWith("\\"))
            {
                pathBox.Text += "\\";
            }
            
            vidpath = pathBox.Text;
            
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            confirmation = false;
            // Cancel leaves Path empty. Before either button or Enter is used, Path is null.
            vidpath = string.Empty;
            Close();
        }

        private void PathBox_Click(object sender, EventArgs e)
        {
            // clears video path box once first clicked and edited
            if (!hasBeenClicked)
            {
                pathBox.Text = string.Empty;
                hasBeenClicked = true; // this is to prevent erasure of path text box contents if user goes back again (intent - suggestive reusability and intuitive UI)
                pathBox.ForeColor = Color.Black;
            }
        }

        private void PathBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = e.SuppressKeyPress = true; // prevents button bonking noise
                // Enter runs the OK handler itself, so it confirms, appends the backslash and
                // closes the dialog.
                this.OkButton_Click(sender, e);
            }
            else
            {
                // clears the grey example text before the first typed key reaches the box
                PathBox_Click(sender, e);
            }
        }
    }
}

/*
 * A modal dialog that collects a source URL and optional auto-recovery settings (attempt count and
 * delay in milliseconds). After the form closes, the caller reads Confirm to learn whether OK, or
 * Enter in the URL box, was used, then reads the other properties. The properties read the
 * controls live. Attempts and Delay parse their text on each read, and invalid text gives 0 after
 * a message box. The URL box starts with grey placeholder text that is cleared on the first click,
 * and the checkbox enables or disables the recovery inputs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetworkAPI
{
    public partial class IPSourcePrompt : Form
    {
        /// <summary>
        /// True only after OK or Enter in the URL box; Cancel sets it false, and it stays false if
        /// the form closes any other way.
        /// </summary>
        private bool confirmation;
        /// <summary>
        /// Keeps the placeholder clearing to the first click, so later clicks don't erase typed
        /// text.
        /// </summary>
        private bool hasBeenClicked;

        public IPSourcePrompt()
        {
            InitializeComponent();
        }

        public string Url
        {
            get
            {
                // Returned without validation; if the box was never clicked, this is still the
                // placeholder address.
                return urlBox.Text;
            }
        }

        public bool AutoRecoveryState
        {
            get
            {
                return autoRecoveryCheck.Checked;
            }
        }

        public int Attempts
        {
            get
            {
                try
                {
                    // The text is parsed on every read even when the box is disabled, so "3" gives
                    // 3 and "abc" shows the message again and gives 0.
                    return int.Parse(attemptBox.Text);
                }
                catch (System.FormatException)
                {
                    System.Windows.Forms.MessageBox.Show("Not a valid entry for number of attempts, resetting to default value of 0.");
                }
                return 0;
            }
        }

        public int Delay
        {
            get
            {
                try
                {
                    // Same parsing rule as Attempts: invalid text shows a message and yields 0 on
                    // each read.
                    return int.Parse(delayBox.Text);
                }
                catch (System.FormatException)
                {
                    System.Windows.Forms.MessageBox.Show("Not a valid value for the delay between auto-recovery attempts, resetting to default value of 0.");
                }
                return 0;
            }
        }

        public bool Confirm
        {
            get
            {
                return confirmation;
            }
        }

        #region Event Handlers

        private void OkButton_Click(object sender, EventArgs e)
        {
            confirmation = true;
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            confirmation = false;
            this.Close();
        }

        private void UrlBox_Click(object sender, EventArgs e)
        {
            if (!hasBeenClicked)
            {
                // Removes the placeholder and switches from the grey placeholder colour to black
                // for real input.
                urlBox.Text = string.Empty;
                hasBeenClicked = true;
                urlBox.ForeColor = Color.Black;
            }
        }

        private void UrlBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                // Suppressing the key press keeps the Enter keystroke from reaching the text box;
                // it is then handled like clicking OK.
                e.Handled = e.SuppressKeyPress = true;
                this.OkButton_Click(sender, e);
            }
        }

        private void AutoRecoveryCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Both labels and both boxes follow the checkbox; disabled boxes keep their text, and
            // the properties can still read it.
            if (autoRecoveryCheck.Checked)
            {
                attemptsLabel.Enabled = true;
                delayLabel.Enabled = true;
                attemptBox.Enabled = true;
                delayBox.Enabled = true;
            }
            else
            {
                attemptsLabel.Enabled = false;
                delayLabel.Enabled = false;
                attemptBox.Enabled = false;
                delayBox.Enabled = false;
            }
        }

        #endregion
    }
}

/*
 * Drives an appliance through NetworkAPI from a Windows Forms window. After a connect dialog and a
 * capability check, the user creates encoders, each paired with an RTSP server, that capture
 * either a desktop region or an input source, then tunes their settings and starts or stops their
 * streams. The selected list item's Name is the key for every appliance call, and its image index
 * (0 green, 1 red) records whether the stream runs. Selecting an item loads the appliance's
 * current settings into the shared panel with change handlers detached, then reattaches them so
 * each later edit does a read-modify-write of the encoder settings. Starting, stopping or deleting
 * a stream clears the selection and disables the panel until an item is picked again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NetworkAPISamples.Common;
using Encode_Sample.Properties;

namespace Encode_Sample {
    /// <summary>
    /// Main window. Each stream is an appliance encoder plus an RTSP server that share one name,
    /// "Desktop Encode N" or "Source Encode N". The name is kept as the list item's Name, and every
    /// handler reads it from the selected item, so it stays right after an earlier entry is deleted.
    /// </summary>
    public class FormMain : Form {
        /// <summary>
        /// Modal dialog built once in the constructor around the same appliance object, so a
        /// connection made inside it is seen here through appliance.IsConnected.
        /// </summary>
        private readonly ConnectForm connectForm;
        /// <summary>
        /// The one appliance session used by every handler. Encoders and RTSP servers are created,
        /// changed and deleted on it by name.
        /// </summary>
        private readonly NetworkAPI.Appliance appliance = new NetworkAPI.Appliance();
        private Button disconnectButton;
        private Button connectButton;
        private GroupBox connectBox;
        /// <summary>
        /// Desktop-region streams. Each item's Name is the stream name, its Text is the name plus
        /// the RTSP URL in parentheses, and its ImageIndex is 0 when active and 1 when stopped.
        /// </summary>
        private ListView desktopEnc;
        private GroupBox settingsGroupBox;
        private Button deskEncButton;
        private ColumnHeader columnHeader1;
        /// <summary>
        /// Input-source streams, keyed and shown the same way as desktopEnc.
        /// </summary>
        private ListView sourceEnc;
        private ColumnHeader columnHeader2;
        private Button sourceEncButton;
        private GroupBox encodesGroupBox;
        private Label bottomLabel;
        private Label rightLabel;
        private Label topLabel;
        private Label leftLabel;
        private Label deskRegionLabel;
        private NumericUpDown topNumb;
        private NumericUpDown rightNumb;
        private NumericUpDown bottNumb;
        private NumericUpDown leftNumb;
        private ComboBox subsamplingComboBox;
        private NumericUpDown bitrateNumb;
        private ComboBox bitdepthComboBox;
        private Label subsampleLabel;
        private Label bitdepthLabel;
        private Label bitrateLabel;
        private Label framerateLabel;
        private NumericUpDown heightNumb;
        private NumericUpDown widthNumb;
        private Label heightLabel;
        private Label widthLabel;
        private Label resolutionLabel;
        private Button encodeButton;
        private Button deleteButton;
        /// <summary>
        /// Holds only the sources that reported type Input at connect time. It is cleared on
        /// disconnect and refilled on the next connect.
        /// </summary>
        private ComboBox inputComboBox;
        private Label inputLabel;
        private ComboBox framerateComboBox;
        private IContainer components;

        /// <summary>
        /// Both list views share one image list. Adding "green" first and "red" second gives the
        /// indices the rest of the form relies on: 0 for a running stream and 1 for a stopped one.
        /// </summary>
        public FormMain() {
            this.InitializeComponent();
            var imageList = new ImageList();
            imageList.Images.Add("green", Resources.green);
            imageList.Images.Add("red", Resources.red);
            this.desktopEnc.SmallImageList = imageList;
            this.sourceEnc.SmallImageList = imageList;

            this.connectForm = new ConnectForm(this.appliance, false);
        }

        /// <summary>
        /// ShowDialog blocks until the connect dialog closes, so IsConnected is only checked after
        /// the user has finished or cancelled. A cancelled or failed connect leaves the form as it
        /// was, apart from the cursor.
        /// </summary>
        private void ConnectButton_Click(object sender, EventArgs e) {
            this.connectForm.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;
            if (this.appliance.IsConnected) {
                // Without encoder and RTSP server support no stream can be built, so the session
                // is torn down at once through the disconnect handler, called with null arguments
                // because it ignores them.
                if (!this.CheckEssentialCapabilities()) {
                    MessageBox.Show("Input Sources not supported by the Controller. Please connect to a different controller.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.DisconnectButton_Click(null, null);
                    return;
                }
                this.connectButton.Enabled = false;
                this.disconnectButton.Enabled = true;
                this.encodesGroupBox.Enabled = true;
                string[] sourceNames;
                this.appliance.GetSources(out sourceNames);
                // GetSettings is called once per source to read its type. Sources of any other
                // type are not offered as encoder inputs.
                foreach (var name in sourceNames) {
                    NetworkAPI.Appliance.SourceSettings sourceSettings;
                    this.appliance.GetSettings(name, out sourceSettings);
                    if (sourceSettings.Type == NetworkAPI.Appliance.SourceSettings.SourceType.Input) {
                        this.inputComboBox.Items.Add(name);
                    }
                }
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Stops the appliance and returns every control to its start state. Clearing the lists and
        /// the input box means a later connect starts from an empty form instead of adding
        /// duplicate entries.
        /// </summary>
        private void DisconnectButton_Click(object sender, EventArgs e) {
            this.appliance.Stop(true);
            this.disconnectButton.Enabled = false;
            this.connectButton.Enabled = true;
            this.encodesGroupBox.Enabled = false;
            this.settingsGroupBox.Enabled = false;
            this.encodeButton.Enabled = false;
            this.deleteButton.Enabled = false;
            this.desktopEnc.Items.Clear();
            this.sourceEnc.Items.Clear();
            this.inputComboBox.Items.Clear();
        }

        /// <summary>
        /// The group box has no real toggle button. Only clicks that land in the small rectangle
        /// from x 9 to 55 and y 3 to 11 near the caption act. The cast assumes the Click came from
        /// the mouse.
        /// </summary>
        private void SettingsGroupBox_Click(object sender, EventArgs e) {
            var me = (MouseEventArgs)e;

            if (me.Location.X >= 9 && me.Location.X <= 55 && me.Location.Y >= 3 && me.Location.Y <= 11) {
                bool deskEnc = this.desktopEnc.SelectedIndices.Count != 0;
                // The first character of the caption holds the panel state: '⊟' means expanded, so
                // a click collapses it, and anything else expands it. Whether a desktop item is
                // selected decides which variant of the panel is shown.
                if (this.settingsGroupBox.Text[0] == '⊟') {
                    ToggleSettings(false, deskEnc);
                }
                else {
                    ToggleSettings(true, deskEnc);
                }
            }
        }

        /// <summary>
        /// Collapsing hides every setting, shows '⊞' and moves the Encode and Delete buttons up to
        /// y 258. Expanding shows either the four region fields (desktop) or the input box
        /// (source), plus the common fields, shows '⊟' and moves the buttons down to y 473. The
        /// group box grows and shrinks with its visible controls.
        /// </summary>
        private void ToggleSettings(bool expand, bool deskEnc) {
            if (!expand) {
                this.deskRegionLabel.Visible = false;
                this.leftLabel.Visible = false;
                this.topLabel.Visible = false;
                this.rightLabel.Visible = false;
                this.bottomLabel.Visible = false;
                this.leftNumb.Visible = false;
                this.topNumb.Visible = false;
                this.rightNumb.Visible = false;
                this.bottNumb.Visible = false;
                this.inputLabel.Visible = false;
                this.inputComboBox.Visible = false;
                this.resolutionLabel.Visible = false;
                this.widthLabel.Visible = false;
                this.heightLabel.Visible = false;
                this.widthNumb.Visible = false;
                this.heightNumb.Visible = false;
                this.framerateLabel.Visible = false;
                this.framerateComboBox.Visible = false;
                this.bitrateLabel.Visible = false;
                this.bitrateNumb.Visible = false;
                this.bitdepthLabel.Visible = false;
                this.bitdepthComboBox.Visible = false;
                this.subsampleLabel.Visible = false;
                this.subsamplingComboBox.Visible = false;
                this.settingsGroupBox.Text = "⊞ Settings";
                this.encodeButton.Location = new Point(177, 258);
                this.deleteButton.Location = new Point(486, 258);
            }
            else {
                if (deskEnc) {
                    this.deskRegionLabel.Visible = true;
                    this.leftLabel.Visible = true;
                    this.topLabel.Visible = true;
                    this.rightLabel.Visible = true;
                    this.bottomLabel.Visible = true;
                    this.leftNumb.Visible = true;
                    this.topNumb.Visible = true;
                    this.rightNumb.Visible = true;
                    this.bottNumb.Visible = true;
                    this.inputComboBox.Visible = false;
                    this.inputLabel.Visible = false;
                }
                else {
                    this.deskRegionLabel.Visible = false;
                    this.leftLabel.Visible = false;
                    this.topLabel.Visible = false;
                    this.rightLabel.Visible = false;
                    this.bottomLabel.Visible = false;
                    this.leftNumb.Visible = false;
                    this.topNumb.Visible = false;
                    this.rightNumb.Visible = false;
                    this.bottNumb.Visible = false;
                    this.inputComboBox.Visible = true;
                    this.inputLabel.Visible = true;
                }

                this.resolutionLabel.Visible = true;
                this.widthLabel.Visible = true;
                this.heightLabel.Visible = true;
                this.widthNumb.Visible = true;
                this.heightNumb.Visible = true;
                this.framerateLabel.Visible = true;
                this.framerateComboBox.Visible = true;
                this.bitrateLabel.Visible = true;
                this.bitrateNumb.Visible = true;
                this.bitdepthLabel.Visible = true;
                this.bitdepthComboBox.Visible = true;
                this.subsampleLabel.Visible = true;
                this.subsamplingComboBox.Visible = true;
                this.settingsGroupBox.Text = "⊟ Settings";
                this.encodeButton.Location = new Point(177, 473);
                this.deleteButton.Location = new Point(486, 473);
            }
        }

        private void DeskEncButton_Click(object sender, EventArgs e) {
            // A new entry takes the first number from the one after the current count that no entry
            // holds. It starts with image 1 (stopped) and empty parentheses where the address will go.
            int number = this.desktopEnc.Items.Count + 1;
            // Example: with "Desktop Encode 1" and "Desktop Encode 3" left after deleting 2, the
            // count is 2, so number starts at 3, which is taken, and the new entry becomes
            // "Desktop Encode 4".
            while (this.desktopEnc.Items.ContainsKey("Desktop Encode " + number))
                ++number;
            string tempName = "Desktop Encode " + number;
            this.desktopEnc.Items.Add(tempName, " " + tempName + " ()", 1);
            // Every desktop encoder starts with a 0,0 to 1920,1080 region. The user can change it
            // later through the region fields.
            var tempRegion = new Rectangle(0, 0, 1920, 1080);
            this.appliance.CreateEncoder(tempName, tempRegion);
            // The RTSP server gets the same name as the encoder it serves, which is why one Name
            // can drive both the encoder and the server calls.
            this.appliance.CreateRtspServer(tempName, tempName);
            this.encodeButton.Enabled = false;
            this.deleteButton.Enabled = false;
        }

        private void DesktopEnc_SelectedIndexChanged(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            var listview = sender as ListView;
            // Clearing a selection also raises this event with nothing selected. That case only
            // disables the settings and buttons until an item is selected again, which lets other
            // code clear selections without reloading settings.
            if (listview.SelectedIndices.Count == 0) {
                this.settingsGroupBox.Enabled = this.encodeButton.Enabled = this.deleteButton.Enabled = false;
                return;
            }
            // Deselecting the other list's item raises that list's handler with nothing selected,
            // which disables the panel and buttons. This runs before the enabling below, so the
            // panel ends up enabled for the new selection.
            if (this.sourceEnc.SelectedIndices.Count != 0)
                this.sourceEnc.Items[this.sourceEnc.SelectedIndices[0]].Selected = false;

            //Remove event handlers to prevent sending commands upon setting values
            this.leftNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            // All eleven handlers are detached, even the ones for controls hidden in this variant,
            // because every value written below would otherwise fire a write back to the
            // appliance.
            this.topNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.rightNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.bottNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.framerateComboBox.SelectedIndexChanged -= this.FramerateComboBox_SelectedIndexChanged;
            this.inputComboBox.SelectedIndexChanged -= this.InputComboBox_SelectedIndexChanged;
            this.subsamplingComboBox.SelectedIndexChanged -= this.SubsamplingComboBox_SelectedIndexChanged;
            this.bitrateNumb.ValueChanged -= this.BitrateNumb_ValueChanged;
            this.bitdepthComboBox.SelectedIndexChanged -= this.BitdepthComboBox_SelectedIndexChanged;
            this.heightNumb.ValueChanged -= this.Resolution_ValueChanged;
            this.widthNumb.ValueChanged -= this.Resolution_ValueChanged;

            //Set controls accordingly
            this.settingsGroupBox.Enabled = true;
            this.encodeButton.Enabled = true;
            this.deleteButton.Enabled = true;
            // The panel is only redrawn for the desktop variant if it is already expanded. A
            // collapsed panel stays collapsed.
            if (this.settingsGroupBox.Text[0] == '⊟')
                ToggleSettings(true, true);
            string name = this.desktopEnc.SelectedItems[0].Name;

            //Load and show current settings
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(name, out settings);
            // The region comes back as strings and is parsed into the four region fields.
            // Convert.ToInt32 throws if a value is not numeric.
            this.leftNumb.Value = Convert.ToInt32(settings.Region.Left);
            this.topNumb.Value = Convert.ToInt32(settings.Region.Top);
            this.rightNumb.Value = Convert.ToInt32(settings.Region.Right);
            this.bottNumb.Value = Convert.ToInt32(settings.Region.Bottom);
            // The appliance reports "Default" for an unset size, which the form shows as 0.
            // Resolution_ValueChanged maps 0 back to "Default".
            if (settings.FrameWidth == "Default") this.widthNumb.Value = 0;
            else this.widthNumb.Value = Convert.ToInt32(settings.FrameWidth);
            if (settings.FrameHeight == "Default") this.heightNumb.Value = 0;
            else this.heightNumb.Value = Convert.ToInt32(settings.FrameHeight);

            // The appliance value is turned into the same label text the list holds, and the first
            // equal item is selected. If nothing matches, the previous selection stays.
            for (int i = 0; i < this.framerateComboBox.Items.Count; ++i) {
                if (NetworkAPI.Appliance.EncoderSettings.ConvertFrameRateToLabelString(settings.FrameRate) == this.framerateComboBox.Items[i].ToString()) {
                    this.framerateComboBox.SelectedIndex = i;
                    break;
                }
            }

            // Bit rates are stored in bits per second and shown in Mbps. For example, "2500000"
            // becomes 2.5.
            if (settings.TargetBitRate == "Default") this.bitrateNumb.Value = 0;
            else this.bitrateNumb.Value = (decimal)(Convert.ToDouble(settings.TargetBitRate) / 1000000.0f);

            for (int i = 0; i < this.bitdepthComboBox.Items.Count; ++i) {
                // The bit depth items carry a " bpc" suffix that the label string lacks, so "8
                // bpc" is compared as "8".
                if (NetworkAPI.Appliance.EncoderSettings.ConvertBitDepthToLabelString(settings.BitDepth) == this.bitdepthComboBox.Items[i].ToString().Replace(" bpc", "")) {
                    this.bitdepthComboBox.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.subsamplingComboBox.Items.Count; ++i) {
                if (NetworkAPI.Appliance.EncoderSettings.ConvertChromaToLabelString(settings.Chroma) == this.subsamplingComboBox.Items[i].ToString()) {
                    this.subsamplingComboBox.SelectedIndex = i;
                    break;
                }
            }

            // Image 1 marks a stopped stream, so the button offers to start it. Any other image
            // offers to stop it.
            if (this.desktopEnc.SelectedItems[0].ImageIndex == 1)
                this.encodeButton.Text = "Start Encode";
            else
                this.encodeButton.Text = "Stop Encode";

            //Add back event handlers to listen for user updated settings
            this.leftNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.topNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.rightNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.bottNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.framerateComboBox.SelectedIndexChanged += this.FramerateComboBox_SelectedIndexChanged;
            this.inputComboBox.SelectedIndexChanged += this.InputComboBox_SelectedIndexChanged;
            this.subsamplingComboBox.SelectedIndexChanged += this.SubsamplingComboBox_SelectedIndexChanged;
            this.bitrateNumb.ValueChanged += this.BitrateNumb_ValueChanged;
            this.bitdepthComboBox.SelectedIndexChanged += this.BitdepthComboBox_SelectedIndexChanged;
            this.heightNumb.ValueChanged += this.Resolution_ValueChanged;
            this.widthNumb.ValueChanged += this.Resolution_ValueChanged;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Uses the same free-number scheme as desktop encodes. The encoder is created on the first
        /// input source found at connect time, and the user can change it through the input box
        /// once the item is selected.
        /// </summary>
        private void SourceEncButton_Click(object sender, EventArgs e) {
            int number = this.sourceEnc.Items.Count + 1;
            while (this.sourceEnc.Items.ContainsKey("Source Encode " + number))
                ++number;
            string tempName = "Source Encode " + number;
            this.sourceEnc.Items.Add(tempName, " " + tempName + " ()", 1);
            this.appliance.CreateEncoder(tempName, this.inputComboBox.Items[0].ToString());
            this.appliance.CreateRtspServer(tempName, tempName);
        }

        private void SourceEnc_SelectedIndexChanged(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;
            var listview = sender as ListView;
            // As in the desktop handler, a selection change to nothing only disables the panel and
            // buttons.
            if (listview.SelectedIndices.Count == 0) {
                this.settingsGroupBox.Enabled = this.encodeButton.Enabled = this.deleteButton.Enabled = false;
                return;
            }
            // Clears the desktop list's first selected item before the panel is enabled, for the
            // same reason as in the desktop handler.
            if (this.desktopEnc.SelectedIndices.Count != 0)
                this.desktopEnc.Items[this.desktopEnc.SelectedIndices[0]].Selected = false;

            //Remove event handlers to prevent sending commands upon setting values
            this.leftNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.topNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.rightNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.bottNumb.ValueChanged -= this.DeskRegion_ValueChanged;
            this.framerateComboBox.SelectedIndexChanged -= this.FramerateComboBox_SelectedIndexChanged;
            this.inputComboBox.SelectedIndexChanged -= this.InputComboBox_SelectedIndexChanged;
            this.subsamplingComboBox.SelectedIndexChanged -= this.SubsamplingComboBox_SelectedIndexChanged;
            this.bitrateNumb.ValueChanged -= this.BitrateNumb_ValueChanged;
            this.bitdepthComboBox.SelectedIndexChanged -= this.BitdepthComboBox_SelectedIndexChanged;
            this.heightNumb.ValueChanged -= this.Resolution_ValueChanged;
            this.widthNumb.ValueChanged -= this.Resolution_ValueChanged;

            //Set controls accordingly
            this.settingsGroupBox.Enabled = true;
            this.encodeButton.Enabled = true;
            this.deleteButton.Enabled = true;
            // Shows the source variant, with the input box and without the region fields, but only
            // if the panel is already expanded.
            if (this.settingsGroupBox.Text[0] == '⊟')
                ToggleSettings(true, false);
            string name = this.sourceEnc.SelectedItems[0].Name;

            //Load and show current settings
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(name, out settings);
            // Selects the input the encoder is using now, matched by name. A name missing from the
            // box leaves the earlier selection in place.
            for (int i = 0; i < this.inputComboBox.Items.Count; ++i) {
                if (settings.SourceName == this.inputComboBox.Items[i].ToString()) {
                    this.inputComboBox.SelectedIndex = i;
                    break;
                }
            }
            // The rest of the loading matches the desktop handler: 0 stands for "Default", bit
            // rates are shown in Mbps, and the combo boxes are matched by label text.
            if (settings.FrameWidth == "Default") this.widthNumb.Value = 0;
            else this.widthNumb.Value = Convert.ToInt32(settings.FrameWidth);
            if (settings.FrameHeight == "Default") this.heightNumb.Value = 0;
            else this.heightNumb.Value = Convert.ToInt32(settings.FrameHeight);

            for (int i = 0; i < this.framerateComboBox.Items.Count; ++i) {
                if (NetworkAPI.Appliance.EncoderSettings.ConvertFrameRateToLabelString(settings.FrameRate) == this.framerateComboBox.Items[i].ToString()) {
                    this.framerateComboBox.SelectedIndex = i;
                    break;
                }
            }

            if (settings.TargetBitRate == "Default") this.bitrateNumb.Value = 0;
            else this.bitrateNumb.Value = (decimal)(Convert.ToDouble(settings.TargetBitRate) / 1000000.0f);

            for (int i = 0; i < this.bitdepthComboBox.Items.Count; ++i) {
                if (NetworkAPI.Appliance.EncoderSettings.ConvertBitDepthToLabelString(settings.BitDepth) == this.bitdepthComboBox.Items[i].ToString().Replace(" bpc", "")) {
                    this.bitdepthComboBox.SelectedIndex = i;
                    break;
                }
            }

            for (int i = 0; i < this.subsamplingComboBox.Items.Count; ++i) {
                if (NetworkAPI.Appliance.EncoderSettings.ConvertChromaToLabelString(settings.Chroma) == this.subsamplingComboBox.Items[i].ToString()) {
                    this.subsamplingComboBox.SelectedIndex = i;
                    break;
                }
            }

            if (this.sourceEnc.SelectedItems[0].ImageIndex == 1)
                this.encodeButton.Text = "Start Encode";
            else
                this.encodeButton.Text = "Stop Encode";

            //Add back event handlers to listen for user updated settings
            this.leftNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.topNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.rightNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.bottNumb.ValueChanged += this.DeskRegion_ValueChanged;
            this.framerateComboBox.SelectedIndexChanged += this.FramerateComboBox_SelectedIndexChanged;
            this.inputComboBox.SelectedIndexChanged += InputComboBox_SelectedIndexChanged;
            this.subsamplingComboBox.SelectedIndexChanged += this.SubsamplingComboBox_SelectedIndexChanged;
            this.bitrateNumb.ValueChanged += this.BitrateNumb_ValueChanged;
            this.bitdepthComboBox.SelectedIndexChanged += this.BitdepthComboBox_SelectedIndexChanged;
            this.heightNumb.ValueChanged += this.Resolution_ValueChanged;
            this.widthNumb.ValueChanged += this.Resolution_ValueChanged;

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Like the other setting handlers, this one acts on the desktop selection if there is one,
        /// otherwise on the source selection. It reads the encoder's current settings, replaces one
        /// field and writes the whole set back, so the other fields keep the appliance's values.
        /// </summary>
        private void DeskRegion_ValueChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            // The region is sent as four strings built from the four region fields, read from all
            // four together, so changing one edge resends all of them.
            settings.Region = new NetworkAPI.Appliance.EncoderSettings.EncoderRegion(this.leftNumb.Value.ToString(), this.topNumb.Value.ToString(), this.rightNumb.Value.ToString(), this.bottNumb.Value.ToString());
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        private void Resolution_ValueChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            // 0 in either field means "Default", so width and height can each be left to the
            // appliance on their own.
            if (this.widthNumb.Value == 0) settings.FrameWidth = "Default";
            else settings.FrameWidth = this.widthNumb.Value.ToString();
            if (this.heightNumb.Value == 0) settings.FrameHeight = "Default";
            else settings.FrameHeight = this.heightNumb.Value.ToString();
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        /// <summary>
        /// Maps the chosen label to the matching frame-rate enum. Any label without its own case,
        /// "Default" included, is sent as Enc_Default.
        /// </summary>
        private void FramerateComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            switch (this.framerateComboBox.SelectedItem.ToString()) {
                case "5 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_5fps;
                    break;
                case "10 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_10fps;
                    break;
                case "15 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_15fps;
                    break;
                case "24 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_24fps;
                    break;
                case "25 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_25fps;
                    break;
                case "30 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_30fps;
                    break;
                case "50 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_50fps;
                    break;
                case "60 fps":
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_60fps;
                    break;
                default:
                    settings.FrameRate = NetworkAPI.Appliance.EncoderSettings.EncoderFrameRate.Enc_Default;
                    break;
            }
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        private void BitrateNumb_ValueChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            // 0 Mbps hands both target and maximum back to the appliance. Otherwise the maximum is
            // set to 1.5 times the target: 4 Mbps gives a target of 4000000 and a maximum of
            // 6000000 bits per second.
            if (this.bitrateNumb.Value == 0) {
                settings.TargetBitRate = "Default";
                settings.MaxBitRate = "Default";
            }
            else {
                double bitrate = (double)(this.bitrateNumb.Value * 1000000);
                settings.TargetBitRate = bitrate.ToString();
                settings.MaxBitRate = (bitrate * 1.5f).ToString();
            }
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        /// <summary>
        /// "8 bpc" and "10 bpc" map to their enum values. Every other item, "Default" included,
        /// maps to Enc_Default.
        /// </summary>
        private void BitdepthComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            switch (this.bitdepthComboBox.SelectedItem.ToString()) {
                case "8 bpc":
                    settings.BitDepth = NetworkAPI.Appliance.EncoderSettings.EncoderBitDepth.Enc_8;
                    break;
                case "10 bpc":
                    settings.BitDepth = NetworkAPI.Appliance.EncoderSettings.EncoderBitDepth.Enc_10;
                    break;
                default:
                    settings.BitDepth = NetworkAPI.Appliance.EncoderSettings.EncoderBitDepth.Enc_Default;
                    break;
            }
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        /// <summary>
        /// The chroma labels "420", "422" and "444" map to their enum values. The rest map to
        /// Enc_Default.
        /// </summary>
        private void SubsamplingComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            switch (this.subsamplingComboBox.SelectedItem.ToString()) {
                case "420":
                    settings.Chroma = NetworkAPI.Appliance.EncoderSettings.EncoderChroma.Enc_420;
                    break;
                case "422":
                    settings.Chroma = NetworkAPI.Appliance.EncoderSettings.EncoderChroma.Enc_422;
                    break;
                case "444":
                    settings.Chroma = NetworkAPI.Appliance.EncoderSettings.EncoderChroma.Enc_444;
                    break;
                default:
                    settings.Chroma = NetworkAPI.Appliance.EncoderSettings.EncoderChroma.Enc_Default;
                    break;
            }
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        /// <summary>
        /// Sends the selected source name as the encoder's input. This only changes the encoder
        /// settings, not the list item's text.
        /// </summary>
        private void InputComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0)
                encodeName = this.sourceEnc.SelectedItems[0].Name;
            else
                encodeName = this.desktopEnc.SelectedItems[0].Name;
            NetworkAPI.Appliance.EncoderSettings settings;
            this.appliance.GetEncoderSettings(encodeName, out settings);
            settings.SourceName = this.inputComboBox.SelectedItem.ToString();
            this.appliance.SetEncoderSettings(encodeName, ref settings);
        }

        private void EncodeButton_Click(object sender, EventArgs e) {
            Cursor.Current = Cursors.WaitCursor;

            string encodeName;
            bool start = false;
            // Start or stop follows the selected item's image: a red (1) item is started and any
            // other item is stopped.
            if (this.desktopEnc.SelectedIndices.Count == 0) {
                encodeName = this.sourceEnc.SelectedItems[0].Name;
                if (this.sourceEnc.SelectedItems[0].ImageIndex == 1)
                    start = true;
            }
            else {
                encodeName = this.desktopEnc.SelectedItems[0].Name;
                if (this.desktopEnc.SelectedItems[0].ImageIndex == 1)
                    start = true;
            }

            if (start) {
                // Starting the RTSP server is what starts the stream. On failure the buttons are
                // disabled but the item stays selected and its image is left unchanged.
                var startError = this.appliance.StartRtspServer(encodeName);
                if (startError != NetworkAPI.Appliance.CommandStatus.OK) {
                    MessageBox.Show("Could not start encode.\nReturned Error: " + startError, "Error", MessageBoxButtons.OK);
                    Cursor.Current = Cursors.Default;
                    this.encodeButton.Enabled = false;
                    this.deleteButton.Enabled = false;
                    return;
                }
            }
            else {
                // On a stop failure the method returns early, leaving the selection and buttons as
                // they were so the user can try again.
                var stopError = this.appliance.StopRtspServer(encodeName);
                if (stopError != NetworkAPI.Appliance.CommandStatus.OK) {
                    MessageBox.Show("Could not stop encode.\nReturned Error: " + stopError, "Error", MessageBoxButtons.OK);
                    Cursor.Current = Cursors.Default;
                    return;
                }
            }

            NetworkAPI.Appliance.RtspServerSettings tempSettings;
            // After either command the server's settings are read back, and the item's text and
            // image are set from the URL and state the appliance reports instead of from the
            // command that was sent.
            this.appliance.GetRtspServerSettings(encodeName, out tempSettings);
            if (this.desktopEnc.SelectedIndices.Count == 0) {
                this.sourceEnc.Items[this.sourceEnc.SelectedIndices[0]].Text = " " + encodeName + " (" + tempSettings.URL + ")";
                if (tempSettings.State == NetworkAPI.Appliance.RtspServerSettings.RtspServerState.Rtsp_Active)
                    this.sourceEnc.Items[this.sourceEnc.SelectedIndices[0]].ImageIndex = 0;
                else
                    this.sourceEnc.Items[this.sourceEnc.SelectedIndices[0]].ImageIndex = 1;
            }
            else {
                this.desktopEnc.Items[this.desktopEnc.SelectedIndices[0]].Text = " " + encodeName + " (" + tempSettings.URL + ")";
                if (tempSettings.State == NetworkAPI.Appliance.RtspServerSettings.RtspServerState.Rtsp_Active)
                    this.desktopEnc.Items[this.desktopEnc.SelectedIndices[0]].ImageIndex = 0;
                else
                    this.desktopEnc.Items[this.desktopEnc.SelectedIndices[0]].ImageIndex = 1;
            }

            this.encodeButton.Enabled = false;
            this.deleteButton.Enabled = false;
            // Clearing both selections ends the edit. The selection handlers then disable the
            // settings, so the user must reselect an item to act again.
            this.desktopEnc.SelectedIndices.Clear();
            this.sourceEnc.SelectedIndices.Clear();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Removes the list entry first, then the appliance objects under the same name. The RTSP
        /// server is deleted before the encoder it was created for, the reverse of the order used
        /// at creation.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e) {
            string encodeName;
            if (this.desktopEnc.SelectedIndices.Count == 0) {
                encodeName = this.sourceEnc.SelectedItems[0].Name;
                this.sourceEnc.Items[this.sourceEnc.SelectedIndices[0]].Remove();
            }
            else {
                encodeName = this.desktopEnc.SelectedItems[0].Name;
                this.desktopEnc.Items[this.desktopEnc.SelectedIndices[0]].Remove();
            }
            this.appliance.DeleteRtspServer(encodeName);
            this.appliance.DeleteEncoder(encodeName);
            // This collapses the panel, and the settings group waits for an item to be selected.
            this.ToggleSettings(false, false);
            this.settingsGroupBox.Enabled = false;
            this.encodeButton.Enabled = false;
            this.deleteButton.Enabled = false;
        }

        /// <summary>
        /// On closing, a started appliance is stopped first. Either way Environment.Exit ends the
        /// whole process, not only this form.
        /// </summary>
        private void MainForm_FormClosing(object sender, EventArgs e) {
            if (this.appliance.IsStarted) {
                this.appliance.Stop(true);
                Environment.Exit(0);
            }
            Environment.Exit(0);
        }

        private bool CheckEssentialCapabilities() {
            // Both capabilities must return CommandStatus.OK. Any other status counts as unsupported.
            return this.appliance.Capabilities.IsSupported(NetworkAPI.Appliance.Capability.Encoder) == NetworkAPI.Appliance.CommandStatus.OK &&
                this.appliance.Capabilities.IsSupported(NetworkAPI.Appliance.Capability.RTSPServer) == NetworkAPI.Appliance.CommandStatus.OK;
        }

        /// <summary>
        /// Disposes the designer component container when there is one, then lets the base class
        /// dispose the form and its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires every event handler. Start state: the encodes and settings
        /// groups are disabled, the settings caption starts with '⊞' (collapsed), and every setting
        /// control is hidden. Value ranges: bit rate 0 to 500 Mbps in 0.1 steps, width and height 0
        /// to 4096 with 0 meaning Default, and region edges 0 to 20000.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.disconnectButton = new System.Windows.Forms.Button();
            this.connectButton = new System.Windows.Forms.Button();
            this.connectBox = new System.Windows.Forms.GroupBox();
            this.desktopEnc = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.framerateComboBox = new System.Windows.Forms.ComboBox();
            this.inputComboBox = new System.Windows.Forms.ComboBox();
            this.inputLabel = new System.Windows.Forms.Label();
            this.subsamplingComboBox = new System.Windows.Forms.ComboBox();
            this.bitrateNumb = new System.Windows.Forms.NumericUpDown();
            this.bitdepthComboBox = new System.Windows.Forms.ComboBox();
            this.subsampleLabel = new System.Windows.Forms.Label();
            this.bitdepthLabel = new System.Windows.Forms.Label();
            this.bitrateLabel = new System.Windows.Forms.Label();
            this.framerateLabel = new System.Windows.Forms.Label();
            this.heightNumb = new System.Windows.Forms.NumericUpDown();
            this.widthNumb = new System.Windows.Forms.NumericUpDown();
            this.heightLabel = new System.Windows.Forms.Label();
            this.widthLabel = new System.Windows.Forms.Label();
            this.resolutionLabel = new System.Windows.Forms.Label();
            this.topNumb = new System.Windows.Forms.NumericUpDown();
            this.rightNumb = new System.Windows.Forms.NumericUpDown();
            this.bottNumb = new System.Windows.Forms.NumericUpDown();
            this.leftNumb = new System.Windows.Forms.NumericUpDown();
            this.bottomLabel = new System.Windows.Forms.Label();
            this.rightLabel = new System.Windows.Forms.Label();
            this.topLabel = new System.Windows.Forms.Label();
            this.leftLabel = new System.Windows.Forms.Label();
            this.deskRegionLabel = new System.Windows.Forms.Label();
            this.encodeButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.deskEncButton = new System.Windows.Forms.Button();
            this.sourceEnc = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.sourceEncButton = new System.Windows.Forms.Button();
            this.encodesGroupBox = new System.Windows.Forms.GroupBox();
            this.connectBox.SuspendLayout();
            this.settingsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bitrateNumb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNumb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightNumb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottNumb)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftNumb)).BeginInit();
            this.encodesGroupBox.SuspendLayout();
            this.SuspendLayout();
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
            // connectBox
            // 
            this.connectBox.Controls.Add(this.disconnectButton);
            this.connectBox.Controls.Add(this.connectButton);
            this.connectBox.Location = new System.Drawing.Point(12, 12);
            this.connectBox.Name = "connectBox";
            this.connectBox.Size = new System.Drawing.Size(90, 83);
            this.connectBox.TabIndex = 1;
            this.connectBox.TabStop = false;
            this.connectBox.Text = "Connect";
            // 
            // desktopEnc
            // 
            this.desktopEnc.AutoArrange = false;
            this.desktopEnc.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.desktopEnc.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.desktopEnc.Location = new System.Drawing.Point(15, 19);
            this.desktopEnc.Name = "desktopEnc";
            this.desktopEnc.Size = new System.Drawing.Size(300, 151);
            this.desktopEnc.TabIndex = 2;
            this.desktopEnc.UseCompatibleStateImageBehavior = false;
            this.desktopEnc.View = System.Windows.Forms.View.Details;
            this.desktopEnc.SelectedIndexChanged += new System.EventHandler(this.DesktopEnc_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 290;
            // 
            // settingsGroupBox
            // 
            this.settingsGroupBox.AutoSize = true;
            this.settingsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.settingsGroupBox.Controls.Add(this.framerateComboBox);
            this.settingsGroupBox.Controls.Add(this.inputComboBox);
            this.settingsGroupBox.Controls.Add(this.inputLabel);
            this.settingsGroupBox.Controls.Add(this.subsamplingComboBox);
            this.settingsGroupBox.Controls.Add(this.bitrateNumb);
            this.settingsGroupBox.Controls.Add(this.bitdepthComboBox);
            this.settingsGroupBox.Controls.Add(this.subsampleLabel);
            this.settingsGroupBox.Controls.Add(this.bitdepthLabel);
            this.settingsGroupBox.Controls.Add(this.bitrateLabel);
            this.settingsGroupBox.Controls.Add(this.framerateLabel);
            this.settingsGroupBox.Controls.Add(this.heightNumb);
            this.settingsGroupBox.Controls.Add(this.widthNumb);
            this.settingsGroupBox.Controls.Add(this.heightLabel);
            this.settingsGroupBox.Controls.Add(this.widthLabel);
            this.settingsGroupBox.Controls.Add(this.resolutionLabel);
            this.settingsGroupBox.Controls.Add(this.topNumb);
            this.settingsGroupBox.Controls.Add(this.rightNumb);
            this.settingsGroupBox.Controls.Add(this.bottNumb);
            this.settingsGroupBox.Controls.Add(this.leftNumb);
            this.settingsGroupBox.Controls.Add(this.bottomLabel);
            this.settingsGroupBox.Controls.Add(this.rightLabel);
            this.settingsGroupBox.Controls.Add(this.topLabel);
            this.settingsGroupBox.Controls.Add(this.leftLabel);
            this.settingsGroupBox.Controls.Add(this.deskRegionLabel);
            this.settingsGroupBox.Enabled = false;
            this.settingsGroupBox.Location = new System.Drawing.Point(12, 232);
            this.settingsGroupBox.MinimumSize = new System.Drawing.Size(735, 0);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.Size = new System.Drawing.Size(735, 235);
            this.settingsGroupBox.TabIndex = 3;
            this.settingsGroupBox.TabStop = false;
            this.settingsGroupBox.Text = "⊞ Settings";
            this.settingsGroupBox.Click += new System.EventHandler(this.SettingsGroupBox_Click);
            // 
            // framerateComboBox
            // 
            this.framerateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.framerateComboBox.FormattingEnabled = true;
            this.framerateComboBox.Items.AddRange(new object[] {
            "Default",
            "5 fps",
            "10 fps",
            "15 fps",
            "24 fps",
            "25 fps",
            "30 fps",
            "50 fps",
            "59 fps",
            "60 fps"});
            this.framerateComboBox.Location = new System.Drawing.Point(156, 91);
            this.framerateComboBox.Name = "framerateComboBox";
            this.framerateComboBox.Size = new System.Drawing.Size(87, 21);
            this.framerateComboBox.TabIndex = 24;
            this.framerateComboBox.Visible = false;
            this.framerateComboBox.SelectedIndexChanged += new System.EventHandler(this.FramerateComboBox_SelectedIndexChanged);
            // 
            // inputComboBox
            // 
            this.inputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inputComboBox.FormattingEnabled = true;
            this.inputComboBox.Location = new System.Drawing.Point(128, 16);
            this.inputComboBox.Name = "inputComboBox";
            this.inputComboBox.Size = new System.Drawing.Size(165, 21);
            this.inputComboBox.TabIndex = 23;
            this.inputComboBox.Visible = false;
            this.inputComboBox.SelectedIndexChanged += new System.EventHandler(this.InputComboBox_SelectedIndexChanged);
            // 
            // inputLabel
            // 
            this.inputLabel.AutoSize = true;
            this.inputLabel.Location = new System.Drawing.Point(10, 20);
            this.inputLabel.Name = "inputLabel";
            this.inputLabel.Size = new System.Drawing.Size(68, 13);
            this.inputLabel.TabIndex = 22;
            this.inputLabel.Text = "Input Source";
            this.inputLabel.Visible = false;
            // 
            // subsamplingComboBox
            // 
            this.subsamplingComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.subsamplingComboBox.FormattingEnabled = true;
            this.subsamplingComboBox.Items.AddRange(new object[] {
            "Default",
            "420",
            "422",
            "444"});
            this.subsamplingComboBox.Location = new System.Drawing.Point(156, 195);
            this.subsamplingComboBox.Name = "subsamplingComboBox";
            this.subsamplingComboBox.Size = new System.Drawing.Size(87, 21);
            this.subsamplingComboBox.TabIndex = 21;
            this.subsamplingComboBox.Visible = false;
            this.subsamplingComboBox.SelectedIndexChanged += new System.EventHandler(this.SubsamplingComboBox_SelectedIndexChanged);
            // 
            // bitrateNumb
            // 
            this.bitrateNumb.DecimalPlaces = 1;
            this.bitrateNumb.Location = new System.Drawing.Point(156, 129);
            this.bitrateNumb.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.bitrateNumb.Name = "bitrateNumb";
            this.bitrateNumb.Size = new System.Drawing.Size(57, 20);
            this.bitrateNumb.TabIndex = 20;
            this.bitrateNumb.Visible = false;
            this.bitrateNumb.ValueChanged += new System.EventHandler(this.BitrateNumb_ValueChanged);
            // 
            // bitdepthComboBox
            // 
            this.bitdepthComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bitdepthComboBox.FormattingEnabled = true;
            this.bitdepthComboBox.Items.AddRange(new object[] {
            "Default",
            "8 bpc",
            "10 bpc"});
            this.bitdepthComboBox.Location = new System.Drawing.Point(156, 163);
            this.bitdepthComboBox.Name = "bitdepthComboBox";
            this.bitdepthComboBox.Size = new System.Drawing.Size(87, 21);
            this.bitdepthComboBox.TabIndex = 18;
            this.bitdepthComboBox.Visible = false;
            this.bitdepthComboBox.SelectedIndexChanged += new System.EventHandler(this.BitdepthComboBox_SelectedIndexChanged);
            // 
            // subsampleLabel
            // 
            this.subsampleLabel.AutoSize = true;
            this.subsampleLabel.Location = new System.Drawing.Point(7, 198);
            this.subsampleLabel.Name = "subsampleLabel";
            this.subsampleLabel.Size = new System.Drawing.Size(108, 13);
            this.subsampleLabel.TabIndex = 17;
            this.subsampleLabel.Text = "Chroma SubSampling";
            this.subsampleLabel.Visible = false;
            // 
            // bitdepthLabel
            // 
            this.bitdepthLabel.AutoSize = true;
            this.bitdepthLabel.Location = new System.Drawing.Point(7, 166);
            this.bitdepthLabel.Name = "bitdepthLabel";
            this.bitdepthLabel.Size = new System.Drawing.Size(51, 13);
            this.bitdepthLabel.TabIndex = 16;
            this.bitdepthLabel.Text = "Bit Depth";
            this.bitdepthLabel.Visible = false;
            // 
            // bitrateLabel
            // 
            this.bitrateLabel.AutoSize = true;
            this.bitrateLabel.Location = new System.Drawing.Point(7, 131);
            this.bitrateLabel.Name = "bitrateLabel";
            this.bitrateLabel.Size = new System.Drawing.Size(111, 13);
            this.bitrateLabel.TabIndex = 15;
            this.bitrateLabel.Text = "Target BitRate (Mbps)";
            this.bitrateLabel.Visible = false;
            // 
            // framerateLabel
            // 
            this.framerateLabel.AutoSize = true;
            this.framerateLabel.Location = new System.Drawing.Point(7, 94);
            this.framerateLabel.Name = "framerateLabel";
            this.framerateLabel.Size = new System.Drawing.Size(59, 13);
            this.framerateLabel.TabIndex = 14;
            this.framerateLabel.Text = "FrameRate";
            this.framerateLabel.Visible = false;
            // 
            // heightNumb
            // 
            this.heightNumb.Location = new System.Drawing.Point(271, 56);
            this.heightNumb.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.heightNumb.Name = "heightNumb";
            this.heightNumb.Size = new System.Drawing.Size(57, 20);
            this.heightNumb.TabIndex = 13;
            this.heightNumb.Visible = false;
            this.heightNumb.ValueChanged += new System.EventHandler(this.Resolution_ValueChanged);
            // 
            // widthNumb
            // 
            this.widthNumb.Location = new System.Drawing.Point(156, 56);
            this.widthNumb.Maximum = new decimal(new int[] {
            4096,
            0,
            0,
            0});
            this.widthNumb.Name = "widthNumb";
            this.widthNumb.Size = new System.Drawing.Size(57, 20);
            this.widthNumb.TabIndex = 12;
            this.widthNumb.Visible = false;
            this.widthNumb.ValueChanged += new System.EventHandler(this.Resolution_ValueChanged);
            // 
            // heightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Location = new System.Drawing.Point(227, 58);
            this.heightLabel.Name = "heightLabel";
            this.heightLabel.Size = new System.Drawing.Size(38, 13);
            this.heightLabel.TabIndex = 11;
            this.heightLabel.Text = "Height";
            this.heightLabel.Visible = false;
            // 
            // widthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new System.Drawing.Point(115, 58);
            this.widthLabel.Name = "widthLabel";
            this.widthLabel.Size = new System.Drawing.Size(35, 13);
            this.widthLabel.TabIndex = 10;
            this.widthLabel.Text = "Width";
            this.widthLabel.Visible = false;
            // 
            // resolutionLabel
            // 
            this.resolutionLabel.AutoSize = true;
            this.resolutionLabel.Location = new System.Drawing.Point(6, 58);
            this.resolutionLabel.Name = "resolutionLabel";
            this.resolutionLabel.Size = new System.Drawing.Size(103, 13);
            this.resolutionLabel.TabIndex = 9;
            this.resolutionLabel.Text = "Encoded Resolution";
            this.resolutionLabel.Visible = false;
            // 
            // topNumb
            // 
            this.topNumb.Location = new System.Drawing.Point(318, 17);
            this.topNumb.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.topNumb.Name = "topNumb";
            this.topNumb.Size = new System.Drawing.Size(57, 20);
            this.topNumb.TabIndex = 8;
            this.topNumb.ThousandsSeparator = true;
            this.topNumb.Visible = false;
            this.topNumb.ValueChanged += new System.EventHandler(this.DeskRegion_ValueChanged);
            // 
            // rightNumb
            // 
            this.rightNumb.Location = new System.Drawing.Point(486, 18);
            this.rightNumb.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.rightNumb.Name = "rightNumb";
            this.rightNumb.Size = new System.Drawing.Size(57, 20);
            this.rightNumb.TabIndex = 7;
            this.rightNumb.ThousandsSeparator = true;
            this.rightNumb.Visible = false;
            this.rightNumb.ValueChanged += new System.EventHandler(this.DeskRegion_ValueChanged);
            // 
            // bottNumb
            // 
            this.bottNumb.Location = new System.Drawing.Point(672, 18);
            this.bottNumb.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.bottNumb.Name = "bottNumb";
            this.bottNumb.Size = new System.Drawing.Size(57, 20);
            this.bottNumb.TabIndex = 6;
            this.bottNumb.ThousandsSeparator = true;
            this.bottNumb.Visible = false;
            this.bottNumb.ValueChanged += new System.EventHandler(this.DeskRegion_ValueChanged);
            // 
            // leftNumb
            // 
            this.leftNumb.Location = new System.Drawing.Point(156, 18);
            this.leftNumb.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.leftNumb.Name = "leftNumb";
            this.leftNumb.Size = new System.Drawing.Size(57, 20);
            this.leftNumb.TabIndex = 5;
            this.leftNumb.ThousandsSeparator = true;
            this.leftNumb.Visible = false;
            this.leftNumb.ValueChanged += new System.EventHandler(this.DeskRegion_ValueChanged);
            // 
            // bottomLabel
            // 
            this.bottomLabel.AutoSize = true;
            this.bottomLabel.Location = new System.Drawing.Point(626, 20);
            this.bottomLabel.Name = "bottomLabel";
            this.bottomLabel.Size = new System.Drawing.Size(40, 13);
            this.bottomLabel.TabIndex = 4;
            this.bottomLabel.Text = "Bottom";
            this.bottomLabel.Visible = false;
            // 
            // rightLabel
            // 
            this.rightLabel.AutoSize = true;
            this.rightLabel.Location = new System.Drawing.Point(448, 20);
            this.rightLabel.Name = "rightLabel";
            this.rightLabel.Size = new System.Drawing.Size(32, 13);
            this.rightLabel.TabIndex = 3;
            this.rightLabel.Text = "Right";
            this.rightLabel.Visible = false;
            // 
            // topLabel
            // 
            this.topLabel.AutoSize = true;
            this.topLabel.Location = new System.Drawing.Point(286, 19);
            this.topLabel.Name = "topLabel";
            this.topLabel.Size = new System.Drawing.Size(26, 13);
            this.topLabel.TabIndex = 2;
            this.topLabel.Text = "Top";
            this.topLabel.Visible = false;
            // 
            // leftLabel
            // 
            this.leftLabel.AutoSize = true;
            this.leftLabel.Location = new System.Drawing.Point(125, 20);
            this.leftLabel.Name = "leftLabel";
            this.leftLabel.Size = new System.Drawing.Size(25, 13);
            this.leftLabel.TabIndex = 1;
            this.leftLabel.Text = "Left";
            this.leftLabel.Visible = false;
            // 
            // deskRegionLabel
            // 
            this.deskRegionLabel.AutoSize = true;
            this.deskRegionLabel.Location = new System.Drawing.Point(7, 20);
            this.deskRegionLabel.Name = "deskRegionLabel";
            this.deskRegionLabel.Size = new System.Drawing.Size(84, 13);
            this.deskRegionLabel.TabIndex = 0;
            this.deskRegionLabel.Text = "Desktop Region";
            this.deskRegionLabel.Visible = false;
            // 
            // encodeButton
            // 
            this.encodeButton.Enabled = false;
            this.encodeButton.Location = new System.Drawing.Point(177, 258);
            this.encodeButton.Name = "encodeButton";
            this.encodeButton.Size = new System.Drawing.Size(140, 23);
            this.encodeButton.TabIndex = 8;
            this.encodeButton.Text = "Start Encode";
            this.encodeButton.UseVisualStyleBackColor = true;
            this.encodeButton.Click += new System.EventHandler(this.EncodeButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Enabled = false;
            this.deleteButton.Location = new System.Drawing.Point(486, 258);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(140, 23);
            this.deleteButton.TabIndex = 9;
            this.deleteButton.Text = "Delete Encode";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // deskEncButton
            // 
            this.deskEncButton.Location = new System.Drawing.Point(97, 176);
            this.deskEncButton.Name = "deskEncButton";
            this.deskEncButton.Size = new System.Drawing.Size(138, 23);
            this.deskEncButton.TabIndex = 4;
            this.deskEncButton.Text = "Create Desktop Encode";
            this.deskEncButton.UseVisualStyleBackColor = true;
            this.deskEncButton.Click += new System.EventHandler(this.DeskEncButton_Click);
            // 
            // sourceEnc
            // 
            this.sourceEnc.AutoArrange = false;
            this.sourceEnc.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.sourceEnc.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.sourceEnc.Location = new System.Drawing.Point(321, 19);
            this.sourceEnc.Name = "sourceEnc";
            this.sourceEnc.Size = new System.Drawing.Size(300, 151);
            this.sourceEnc.TabIndex = 5;
            this.sourceEnc.UseCompatibleStateImageBehavior = false;
            this.sourceEnc.View = System.Windows.Forms.View.Details;
            this.sourceEnc.SelectedIndexChanged += new System.EventHandler(this.SourceEnc_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Width = 290;
            // 
            // sourceEncButton
            // 
            this.sourceEncButton.Location = new System.Drawing.Point(403, 176);
            this.sourceEncButton.Name = "sourceEncButton";
            this.sourceEncButton.Size = new System.Drawing.Size(138, 23);
            this.sourceEncButton.TabIndex = 6;
            this.sourceEncButton.Text = "Create Source Encode";
            this.sourceEncButton.UseVisualStyleBackColor = true;
            this.sourceEncButton.Click += new System.EventHandler(this.SourceEncButton_Click);
            // 
            // encodesGroupBox
            // 
            this.encodesGroupBox.Controls.Add(this.sourceEncButton);
            this.encodesGroupBox.Controls.Add(this.sourceEnc);
            this.encodesGroupBox.Controls.Add(this.deskEncButton);
            this.encodesGroupBox.Controls.Add(this.desktopEnc);
            this.encodesGroupBox.Enabled = false;
            this.encodesGroupBox.Location = new System.Drawing.Point(109, 13);
            this.encodesGroupBox.Name = "encodesGroupBox";
            this.encodesGroupBox.Size = new System.Drawing.Size(636, 213);
            this.encodesGroupBox.TabIndex = 7;
            this.encodesGroupBox.TabStop = false;
            this.encodesGroupBox.Text = "Encodes";
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(756, 607);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.encodeButton);
            this.Controls.Add(this.settingsGroupBox);
            this.Controls.Add(this.connectBox);
            this.Controls.Add(this.encodesGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.Text = "Encode Sample";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.connectBox.ResumeLayout(false);
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bitrateNumb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.heightNumb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.widthNumb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topNumb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightNumb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottNumb)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.leftNumb)).EndInit();
            this.encodesGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

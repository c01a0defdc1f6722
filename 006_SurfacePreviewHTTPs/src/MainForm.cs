/*
 * Connects to an appliance through a connect dialog and checks that it supports source preview and
 * output, plus an input or VLC source. It then lists the sources that can be previewed and fetches
 * preview images from the appliance over HTTPS. Each response carries raw pixels, which
 * CreatePreviewBitmap turns into a Bitmap for the picture box. A single frame is fetched on the UI
 * thread, while continuous preview runs a loop on its own thread. Two flags tie the threads
 * together: stopStream asks the loop to end, and streaming reports that a loop is still running,
 * which makes Start Preview wait before launching another.
 */
using NetAPIClientForServiceStack;
using NetworkAPI;
using NetworkAPISamples.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Surface_Preview_HTTPs
{
    public class MainForm : Form   
    {
        //
        // Own Data
        //
        private readonly ConnectForm connectionForm;
        /// <summary>
        /// Null until a connect succeeds; the preview buttons and settings are enabled only after
        /// it is created, because their handlers call it directly.
        /// </summary>
        private NetAPIClientForServiceStack.NetAPIWebServiceClient httpsClient;
        //
        // Additional Private Members
        //
        private bool stopStream;
        /// <summary>
        /// True from a loop's first pass until that loop exits; Start Preview spins on it so two
        /// loops never overlap.
        /// </summary>
        private bool streaming;

        //
        // Designer Controls
        //
        private GroupBox connectBox;
        private Button disconnectButton;
        private Button connectButton;
        private GroupBox settingsBox;
        private NumericUpDown delayBox;
        private NumericUpDown heightBox;
        private NumericUpDown widthBox;
        private ComboBox sourceBox;
        private Label delayLabel;
        private Label heightLabel;
        private Label widthLabel;
        private Label sourceLabel;
        private PictureBox previewBox;
        private Button startPreviewButton;
        private Button grabFrameButton;
        private IContainer components;
      
        /// <summary>
        /// The same instance is handed to ConnectForm, so a connection made in the dialog is
        /// visible through this field.
        /// </summary>
        private readonly Appliance appliance = new Appliance();

        #region MainForm

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MainForm()
        {     
            // The dialog shares this form's appliance and opens with HTTPS preselected.
            connectionForm = new ConnectForm(appliance, isHTTPsDefaultSelection: true);

            InitializeComponent();
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// ConnectButton Click event handler.
        /// 
        /// Open Dialog for connecting to a media player.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void ConnectButton_Click(object sender, EventArgs e)
        {
            //
            // show appliance connect dialog
            //
            connectionForm.ShowDialog();
            // The dialog can close without connecting, in which case every control keeps its
            // current state.
            if (appliance.IsConnected)
            {
                // On failure the method returns before any control changes, so Connect stays
                // enabled for another attempt.
                if (!CheckEssentialCapabilities())
                {
                    MessageBox.Show("The current controller does not support the features required to run the sample. Please connect to a different controller.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Selecting index 0 below raises SelectedIndexChanged, which resizes the width and
                // height limits for that source.
                RefreshSources();

                if (sourceBox.Items.Count > 0)
                {
                    //
                    // select first source as default
                    //
                    sourceBox.SelectedIndex = 0;
                }

                // The HTTPS client talks to the appliance's own address on the fixed port 46272.
                var url = "https://" + appliance.Address + ":46272";

                NetAPIClientForServiceStack.NetAPIWebServiceClient.RegisterValidator();

                httpsClient = new NetAPIClientForServiceStack.NetAPIWebServiceClient(new Uri(url));

                // Enabled only after httpsClient exists, since Start Preview and Grab Frame both
                // use it.
                settingsBox.Enabled = true;
                startPreviewButton.Enabled = true;
                grabFrameButton.Enabled = true;
      
                connectButton.Enabled = false;
                disconnectButton.Enabled = true;
            }
        }

        /// <summary>
        /// Disconnect Button Click event handler.
        /// 
        /// Disconnect from appliance and update the application
        /// state accordingly.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void DisconnectButton_Click(object sender, EventArgs e)
        {
            //
            // stop streaming
            //
            stopStream = true;
            // stopStream is set first so a running loop ends after its current request rather than
            // issuing another.
            appliance.Stop(true);

            //
            // deactivate nodes
            //
            settingsBox.Enabled = false;
            startPreviewButton.Enabled = false;
            grabFrameButton.Enabled = false;

            connectButton.Enabled = true;
            disconnectButton.Enabled = false;
        }

        /// <summary>
        /// Main Form OnFormClosing event handler.
        /// 
        /// If the application is connected to a media player,
        /// ensure that the connection is closed properly.
        /// </summary>
        /// <param name="e">Additional event data for this event.</param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            //
            // stop streaming
            //
            stopStream = true;
            // A command on no link throws, so Stop is sent only while connected.
            if (appliance.IsConnected)
                appliance.Stop(true);
        }

        /// <summary>
        /// StartPreviewButton Click event handler.
        /// 
        /// Starts a asynchronous request to stream preview images to the surface 
        /// until the stop button is pressed or the application is closed.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void StartPreviewButton_Click(object sender, EventArgs e)
        {
            // The wait below blocks the UI thread in 10 ms steps until the old loop clears
            // streaming.
            stopStream = true;
            while (streaming)
            {
                // must not start two threads. wait for active one to end.
                Thread.Sleep(10);
            }

            // Width, height, source and delay are read here on the UI thread and passed in, so the
            // worker thread never touches a control.
            var imagePreview = new NetAPIClientForServiceStack.NetAPIWebServiceClient.NetAPIImagePreview(sourceBox.Text, (int)widthBox.Value, (int)heightBox.Value, false);
            var delayValue = (int)delayBox.Value;

            var thread = new Thread(() => StartStreaming(imagePreview, delayValue));
            thread.Start();
        }

        /// <summary>
        /// GrabFrameButton Click event handler.
        /// 
        /// Sends a synchronous request for a single frame to the surface.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void GrabFrameButton_Click(object sender, EventArgs e)
        {
            // this might interfere with streaming requests.
            // switch off any streaming first.
            stopStream = true; 
            // Runs as async void: after the await, WinForms resumes on the UI thread, so
            // previewBox can be set without BeginInvoke.
            GrabSingleFrame();
        }

        private async void GrabSingleFrame()
        {
            var imagePreview = new NetAPIClientForServiceStack.NetAPIWebServiceClient.NetAPIImagePreview(sourceBox.Text, (int)widthBox.Value, (int)heightBox.Value, false);
           
            // Item2 of the response holds the raw pixel bytes passed to CreatePreviewBitmap.
            var imageData = await httpsClient.GetImageCmdResponse(imagePreview);
            // The requested size, not any size from the response, decides how the bytes are laid
            // out.
            var bmp = CreatePreviewBitmap(imageData.Item2, imagePreview.PreviewWidth, imagePreview.PreviewHeight);

            if (bmp != null)
            {
                previewBox.Image = bmp;
            }
        }

        /// <summary>
        /// Treats the data as rows of tightly packed 4-byte pixels and returns null when data is
        /// null, either size is zero or negative, or the buffer is too short. For 640×480 the
        /// stride is 2560 and at least 1,228,800 bytes are needed; extra bytes are ignored.
        /// </summary>
        private static Bitmap CreatePreviewBitmap(byte[] data, int width, int height)
        {
            if (data == null || width <= 0 || height <= 0)
            {
                return null;
            }

            var stride = width * 4;
            // The product is taken as long so a large width times height cannot overflow int
            // before the comparison.
            if (data.LongLength < (long)stride * height)
            {
                return null;
            }

            var bmp = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            // The locked bitmap's Stride may include row padding, so rows are copied one by one:
            // the source offset uses the packed stride and the destination uses bits.Stride.
            var bits = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            try
            {
                for (var y = 0; y < height; y++)
                {
                    Marshal.Copy(data, y * stride, bits.Scan0 + y * bits.Stride, stride);
                }
            }
            finally
            {
                // In finally so the bitmap is unlocked even if a copy throws.
                bmp.UnlockBits(bits);
            }

            return bmp;
        }

        /// <summary>
        /// Runs on the thread created by Start Preview. It clears stopStream, then repeats sleep,
        /// request, conversion and a BeginInvoke to the UI until stopStream is set or a request
        /// throws. That thread has no synchronization context, so after the first await the loop
        /// continues on thread-pool threads.
        /// </summary>
        private async void StartStreaming(NetAPIClientForServiceStack.NetAPIWebServiceClient.NetAPIImagePreview imagePreview, int delay)
        {
            stopStream = false;

            Bitmap bmp = null;

            while (!stopStream)
            {   
                // The delay in milliseconds comes from delayBox (default 10) and also precedes the
                // very first request.
                Thread.Sleep(delay);
          
                streaming = true;
                try
                {
                    var imageData = await httpsClient.GetImageCmdResponse(imagePreview);
                
                    // The lambda below captures the variable bmp, not its current value, so it
                    // shows whatever bmp holds when the UI thread runs it.
                    bmp = CreatePreviewBitmap(imageData.Item2, imagePreview.PreviewWidth, imagePreview.PreviewHeight);

                    // BeginInvoke queues the update without waiting, so the next request can start
                    // while the UI draws.
                    BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            if (bmp != null)
                            {
                                previewBox.Image = bmp;
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }));
                }
                catch
                {
                    // The request failed or the form has closed, so the loop ends.
                    break;
                }
            }

            // Cleared after the loop ends, which releases Start Preview's wait.
            streaming = false;
        }

        /// <summary>
        /// WidthBox ValueChanged event handler.
        /// 
        /// Keeps the preview width an even number.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void WidthBox_ValueChanged(object sender, EventArgs e)
        {
            // Adds one to any odd width, for example 641 becomes 642. The increment raises
            // ValueChanged again, and that second call sees an even value and stops.
            if (widthBox.Value % 2 == 1)
            {
                widthBox.Value++;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// All three conditions must hold: SourcePreview OK, Output OK, and at least one of
        /// Source_Input or Source_VLC OK.
        /// </summary>
        private bool CheckEssentialCapabilities()
        {
            return appliance.Capabilities.IsSupported(Appliance.Capability.SourcePreview) == Appliance.CommandStatus.OK 
                && appliance.Capabilities.IsSupported(Appliance.Capability.Output) == Appliance.CommandStatus.OK 
                && (appliance.Capabilities.IsSupported(Appliance.Capability.Source_Input) == Appliance.CommandStatus.OK || appliance.Capabilities.IsSupported(Appliance.Capability.Source_VLC) == Appliance.CommandStatus.OK);
        }

        /// <summary>
        /// Event Handler for click events on Source Box.
        /// 
        /// Shows wait cursor on form while refreshing the source list.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Additional event data for this event.</param>
        private void SourceBox_Click(object sender, EventArgs e)
        {
            // RefreshSources queries the appliance synchronously on the UI thread, so the wait
            // cursor covers the whole refresh.
            Cursor = Cursors.WaitCursor;

            RefreshSources(); 

            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Get reachable VLC Streams to be used for Preview.
        /// and populate sourcebox combo box.
        /// </summary>
        private void RefreshSources()
        {
            //"VLC Stream" does no longer work with GetSourcePreview. need to use Inputs or VLC.
            //But VLC sources are longer present in source table.
            //Need to go through surfaces, get source-settings of each surface and check for active Inputs/VLC

            string[] sources;
            appliance.GetSources(out sources);

            string desiredLayout;
            Dictionary<string, Appliance.SourceSettings> sourcesSettings;


            // The settings are keyed by source name; the list is cleared before rebuilding, which
            // also drops the current selection.
            appliance.GetAllSourcesSettings(out sourcesSettings);
            sourceBox.Items.Clear();


            // Inclusion depends on type: an active Input, a Playing VLC source, a connected
            // IPSource, or an HTML source named in a window of the current layout. Any other type
            // is skipped.
            foreach (var sourceEntry in sourcesSettings)
            {
                switch (sourceEntry.Value.Type)
                {

                    case Appliance.SourceSettings.SourceType.Input:

                        if (sourceEntry.Value.Active)
                        {
                            sourceBox.Items.Add(sourceEntry.Key);
                        }
                        break;

                    case Appliance.SourceSettings.SourceType.VLC:

                        if (sourceEntry.Value.State == Appliance.SourceSettings.StreamState.Playing)
                        {
                            sourceBox.Items.Add(sourceEntry.Key);
                        }
                        break;
                    case Appliance.SourceSettings.SourceType.HTML:

                        Appliance.Layout layout;
                        
                        // The current layout is fetched again for each HTML source.
                        appliance.GetCurrentLayout(out desiredLayout);
                        appliance.GetLayout(desiredLayout, out layout);
                        
                        int noOfWindows =0;
                        layout.GetNumberOfWindows(out noOfWindows);
                    
                        for (int winIndex = 0; winIndex < noOfWindows; ++winIndex)
                        {
                            Appliance.StreamingWindow winInfo;
                            layout.GetWindow(winIndex, out winInfo);
                            
                            var windowSources = winInfo.Source;
                            
                            // A source matches only when its name equals the text before the first
                            // '(' of a space-separated token, compared case-sensitively.
                            var sourceTokens = windowSources.Split(' ');
                            
                            // Streaming Window Source. "Name(Protocol)(Location), Name(Protocol)(Location)..."
                            foreach (var sourceToken in sourceTokens)
                            {
                               // For example, the token "Web1(http)(loc)," yields "Web1". A name
                               // matching several tokens or windows is added once per match.
                               if(sourceEntry.Key.Equals(sourceToken.Split('(')[0]))
                                    sourceBox.Items.Add(sourceEntry.Key);
                            }
                        }
                        break;
                    case Appliance.SourceSettings.SourceType.IPSource:

                        // Ip-Source does not echo properly avtiv/started status.
                        // Only connected Info is meaningful
                        if (sourceEntry.Value.Connected)
                        {
                            sourceBox.Items.Add(sourceEntry.Key);
                        }
                        break;


                }
            }
        }

        /// <summary>
        /// Sets the Maximum values for Width and Height based on
        /// the source selected for the sample.
        /// </summary>
        /// <param name="sender">Object reference for this event.</param>
        /// <param name="e">Arguments associated with this event.</param>
        private void SourceBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty or cleared selection skips the size lookup entirely.
            if (string.IsNullOrEmpty(sourceBox.SelectedItem as string))
            {
                return;
            }

            Cursor = Cursors.WaitCursor;
            Appliance.Source source;
            appliance.GetSource(sourceBox.SelectedItem as string, out source);

            Size size;
            source.GetSize(out size);

            // Both values drop to their minimum before the maxima change, so the size-based values
            // below are set within the new bounds.
            widthBox.Value = widthBox.Minimum;
            heightBox.Value = heightBox.Minimum;

            widthBox.Maximum = size.Width;
            heightBox.Maximum = size.Height;

            // Integer division gives a quarter of the source size; for example, 1920×1080 gives
            // 480×270. An odd quarter such as 1366/4 = 341 is bumped to 342 by
            // WidthBox_ValueChanged.
            widthBox.Value = size.Width / 4;
            heightBox.Value = size.Height / 4;

            Cursor = Cursors.Default;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(MainForm));
            connectBox = new GroupBox();
            disconnectButton = new Button();
            connectButton = new Button();
            settingsBox = new GroupBox();
            delayBox = new NumericUpDown();
            heightBox = new NumericUpDown();
            widthBox = new NumericUpDown();
            sourceBox = new ComboBox();
            delayLabel = new Label();
            heightLabel = new Label();
            widthLabel = new Label();
            sourceLabel = new Label();
            previewBox = new PictureBox();
            startPreviewButton = new Button();
            grabFrameButton = new Button();
            connectBox.SuspendLayout();
            settingsBox.SuspendLayout();
            ((ISupportInitialize)delayBox).BeginInit();
            ((ISupportInitialize)heightBox).BeginInit();
            ((ISupportInitialize)widthBox).BeginInit();
            ((ISupportInitialize)previewBox).BeginInit();
            SuspendLayout();
            //
            // connectBox
            //
            connectBox.Controls.Add(disconnectButton);
            connectBox.Controls.Add(connectButton);
            connectBox.Location = new Point(13, 13);
            connectBox.Name = "connectBox";
            connectBox.Size = new Size(94, 133);
            connectBox.TabIndex = 0;
            connectBox.TabStop = false;
            connectBox.Text = "Connect";
            //
            // disconnectButton
            //
            disconnectButton.Enabled = false;
            disconnectButton.Location = new Point(9, 79);
            disconnectButton.Name = "disconnectButton";
            disconnectButton.Size = new Size(75, 23);
            disconnectButton.TabIndex = 1;
            disconnectButton.Text = "Disconnect";
            disconnectButton.UseVisualStyleBackColor = true;
            disconnectButton.Click += DisconnectButton_Click;
            //
            // connectButton
            //
            connectButton.Location = new Point(9, 27);
            connectButton.Name = "connectButton";
            connectButton.Size = new Size(75, 23);
            connectButton.TabIndex = 0;
            connectButton.Text = "Connect";
            connectButton.UseVisualStyleBackColor = true;
            connectButton.Click += ConnectButton_Click;
            //
            // settingsBox
            //
            settingsBox.Controls.Add(delayBox);
            settingsBox.Controls.Add(heightBox);
            settingsBox.Controls.Add(widthBox);
            settingsBox.Controls.Add(sourceBox);
            settingsBox.Controls.Add(delayLabel);
            settingsBox.Controls.Add(heightLabel);
            settingsBox.Controls.Add(widthLabel);
            settingsBox.Controls.Add(sourceLabel);
            settingsBox.Enabled = false;
            settingsBox.Location = new Point(114, 13);
            settingsBox.Name = "settingsBox";
            settingsBox.Size = new Size(337, 133);
            settingsBox.TabIndex = 1;
            settingsBox.TabStop = false;
            settingsBox.Text = "Preview Settings";
            //
            // delayBox
            //
            delayBox.Location = new Point(151, 102);
            delayBox.Name = "delayBox";
            delayBox.Size = new Size(177, 20);
            delayBox.TabIndex = 7;
            delayBox.Value = new decimal(new int[] { 10, 0, 0, 0 });
            //
            // heightBox
            //
            heightBox.Location = new Point(151, 74);
            heightBox.Maximum = new decimal(new int[] { 1080, 0, 0, 0 });
            heightBox.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            heightBox.Name = "heightBox";
            heightBox.Size = new Size(177, 20);
            heightBox.TabIndex = 6;
            heightBox.Value = new decimal(new int[] { 480, 0, 0, 0 });
            //
            // widthBox
            //
            widthBox.Increment = new decimal(new int[] { 2, 0, 0, 0 });
            widthBox.Location = new Point(151, 47);
            widthBox.Maximum = new decimal(new int[] { 1920, 0, 0, 0 });
            widthBox.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            widthBox.Name = "widthBox";
            widthBox.Size = new Size(177, 20);
            widthBox.TabIndex = 5;
            widthBox.Value = new decimal(new int[] { 640, 0, 0, 0 });
            widthBox.ValueChanged += WidthBox_ValueChanged;
            //
            // sourceBox
            //
            sourceBox.DropDownStyle = ComboBoxStyle.DropDownList;
            sourceBox.FormattingEnabled = true;
            sourceBox.Location = new Point(151, 20);
            sourceBox.Name = "sourceBox";
            sourceBox.Size = new Size(177, 21);
            sourceBox.TabIndex = 4;
            sourceBox.SelectedIndexChanged += SourceBox_SelectedIndexChanged;
            sourceBox.Click += SourceBox_Click;
            //
            // delayLabel
            //
            delayLabel.AutoSize = true;
            delayLabel.Location = new Point(7, 104);
            delayLabel.Name = "delayLabel";
            delayLabel.Size = new Size(138, 13);
            delayLabel.TabIndex = 3;
            delayLabel.Text = "Delay Between Frames (ms)";
            //
            // heightLabel
            //
            heightLabel.AutoSize = true;
            heightLabel.Location = new Point(7, 77);
            heightLabel.Name = "heightLabel";
            heightLabel.Size = new Size(79, 13);
            heightLabel.TabIndex = 2;
            heightLabel.Text = "Preview Height";
            //
            // widthLabel
            //
            widthLabel.AutoSize = true;
            widthLabel.Location = new Point(7, 50);
            widthLabel.Name = "widthLabel";
            widthLabel.Size = new Size(76, 13);
            widthLabel.TabIndex = 1;
            widthLabel.Text = "Preview Width";
            //
            // sourceLabel
            //
            sourceLabel.AutoSize = true;
            sourceLabel.Location = new Point(7, 23);
            sourceLabel.Name = "sourceLabel";
            sourceLabel.Size = new Size(41, 13);
            sourceLabel.TabIndex = 0;
            sourceLabel.Text = "Source";
            //
            // previewBox
            //
            previewBox.BackColor = SystemColors.ActiveCaptionText;
            previewBox.BorderStyle = BorderStyle.FixedSingle;
            previewBox.Location = new Point(13, 153);
            previewBox.Name = "previewBox";
            previewBox.Size = new Size(436, 245);
            previewBox.SizeMode = PictureBoxSizeMode.Zoom;
            previewBox.TabIndex = 2;
            previewBox.TabStop = false;
            //
            // startPreviewButton
            //
            startPreviewButton.Enabled = false;
            startPreviewButton.Location = new Point(97, 407);
            startPreviewButton.Name = "startPreviewButton";
            startPreviewButton.Size = new Size(100, 23);
            startPreviewButton.TabIndex = 3;
            startPreviewButton.Text = "Start Preview";
            startPreviewButton.UseVisualStyleBackColor = true;
            startPreviewButton.Click += StartPreviewButton_Click;
            //
            // grabFrameButton
            //
            grabFrameButton.Enabled = false;
            grabFrameButton.Location = new Point(265, 407);
            grabFrameButton.Name = "grabFrameButton";
            grabFrameButton.Size = new Size(100, 23);
            grabFrameButton.TabIndex = 4;
            grabFrameButton.Text = "Grab Frame";
            grabFrameButton.UseVisualStyleBackColor = true;
            grabFrameButton.Click += GrabFrameButton_Click;
            //
            // MainForm
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(461, 440);
            Controls.Add(grabFrameButton);
            Controls.Add(startPreviewButton);
            Controls.Add(previewBox);
            Controls.Add(settingsBox);
            Controls.Add(connectBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainForm";
            Text = "Surface Preview HTTPs";
            connectBox.ResumeLayout(false);
            settingsBox.ResumeLayout(false);
            settingsBox.PerformLayout();
            ((ISupportInitialize)delayBox).EndInit();
            ((ISupportInitialize)heightBox).EndInit();
            ((ISupportInitialize)widthBox).EndInit();
            ((ISupportInitialize)previewBox).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NetworkAPI;
using NetworkAPISamples.Common;

namespace Layout_Sample
{
    /// <summary>
    /// The main form class.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The BCMApp object.
        /// </summary>
        private readonly Appliance appliance = new Appliance();

        /// <summary>
        /// The dialog used to connect to the Appliance.
        /// </summary>
        private readonly ConnectForm connectForm;

        /// <summary>
        /// Layout object maintains current layout
        /// </summary>
        private Appliance.Layout usedLayout;

        #region form controls

        /// <summary>
        /// The connect box.
        /// </summary>
        private GroupBox connectBox;

        /// <summary>
        /// The disconnect button.
        /// </summary>
        private Button disconnectButton;

        /// <summary>
        /// The connect button.
        /// </summary>
        private Button connectButton;

        /// <summary>
        /// The layouts box.
        /// </summary>
        private GroupBox layoutBox;

        /// <summary>
        /// The select button
        /// </summary>
        private Button selectLayoutButton;

        /// <summary>
        /// The copy layout button.
        /// </summary>
        private Button copyLayoutButton;

        /// <summary>
        /// The layout background button.
        /// </summary>
        private Button layoutBackgroundButton;

        /// <summary>
        /// The rename layout button.
        /// </summary>
        private Button renameLayoutButton;

        /// <summary>
        /// The remove layout button.
        /// </summary>
        private Button deleteLayoutButton;

        /// <summary>
        /// The new layout button.
        /// </summary>
        private Button createLayoutButton;

        /// <summary>
        /// The current layout box.
        /// </summary>
        private GroupBox currentLayoutBox;

        /// <summary>
        /// A status strip showing the current layout and wall size.
        /// </summary>
        private StatusStrip statusStrip;

        /// <summary>
        /// Text showing current layout
        /// </summary>
        private ToolStripStatusLabel currentLayoutText;

        /// <summary>
        /// Text showing Monitor/TV wall size
        /// </summary>
        private ToolStripStatusLabel wallSizeText;

        /// <summary>
        /// Edit window button
        /// </summary>
        private Button editWindow;

        /// <summary>
        /// Delete window button
        /// </summary>
        private Button deleteWindow;

        /// <summary>
        /// The add window button.
        /// </summary>
        private Button addWindow;

        /// <summary>
        /// A grid showing windows in layout
        /// </summary>
        private DataGridView layoutGrid;

        private DataGridViewTextBoxColumn window;

        private DataGridViewTextBoxColumn source;

        private DataGridViewTextBoxColumn windowLocation;

        private DataGridViewTextBoxColumn zorder;

        #endregion

        #region methods

        /// <summary>
        /// Creates the form.
        /// </summary>
        public MainForm()
        {
            // Every control field is null until InitializeComponent runs, so the enable flags
            // below must be set after it.
            InitializeComponent();

            this.layoutBox.Enabled = false;
            this.currentLayoutBox.Enabled = false;
            this.disconnectButton.Enabled = false;
            // One ConnectForm is reused for every Connect click. SetUICurrentLayout later reads
            // its Nobackground flag.
            this.connectForm = new ConnectForm(this.appliance, false);
        }

        /// <summary>
        /// Raises the connect button click event.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void ConnectButton_Click(object sender, System.EventArgs e)
        {
            //bring up the connect dialog
            connectForm.ShowDialog();
            // The wait cursor is set only after the modal dialog returns, so it never shows while
            // the user is typing connection details.
            Cursor.Current = Cursors.WaitCursor;

            // A cancelled or failed connection leaves every layout control disabled. The
            // capability check below still runs in either case.
            if (this.appliance.IsConnected)
            {
                //enable the UI that requires connection
                this.layoutBox.Enabled = true;
                this.currentLayoutBox.Enabled = true;
                this.disconnectButton.Enabled = true;
                this.connectButton.Enabled = false;


		        // get current layout, setup our member variable usedLayout
		        // to get and set current window locations in this layout
		        string curLayout;
		       	this.appliance.GetCurrentLayout(out curLayout);
                // usedLayout must exist before SetUICurrentLayout, which reads usedLayout.Name.
                // Because the names match, that call only refreshes the UI and does not re-apply
                // the layout on the wall.
                usedLayout = new Appliance.Layout(this.appliance, curLayout);
                this.SetUICurrentLayout(curLayout);

                // If no current layout display the "No Layout" message and disable the controls that need a current layout.
                if (String.IsNullOrEmpty(curLayout))
                {
                    // This runs after SetUICurrentLayout on purpose, because that method
                    // re-enables all layout buttons.
                    string[] layoutList;
                    this.appliance.GetLayouts(out layoutList);

                    this.renameLayoutButton.Enabled = false;
                    this.copyLayoutButton.Enabled = false;
                    this.deleteLayoutButton.Enabled = false;
                    this.layoutBackgroundButton.Enabled = false;

                    // Select stays enabled only when the appliance returns a layout list. A null
                    // list means there is nothing to select.
                    if(layoutList == null)
                    {
                        this.selectLayoutButton.Enabled = false;
                    }
                }
            }
            // This controls Visible, which is separate from the Enabled flags set above. A hidden
            // button stays hidden even when it is enabled.
            this.CheckOptionalCapabilities();
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Raises the create layout button click event. Create a new Layout. When
        /// closing the newLayoutForm we grab the current Layout name and set 
        /// to Used in this application.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void CreateLayoutButton_Click(object sender, System.EventArgs e)
        {
            NewLayoutForm newLayoutForm = new NewLayoutForm(this.appliance);
            // NewLayoutForm creates the layout itself and reports any error there. Afterwards this
            // handler only reads the result.
            newLayoutForm.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;
            // The name alone is not enough. NewLayoutForm stores the typed name even when creation
            // fails, so the status must be OK as well.
            Appliance.CommandStatus status = newLayoutForm.GetLayoutStatus();

            //Check validity of new layout name entered
            if (!string.IsNullOrEmpty(newLayoutForm.NewLayoutName) && status == Appliance.CommandStatus.OK)
            {
                //Apply New Layout and update current layout UI
                SetUICurrentLayout(newLayoutForm.NewLayoutName);
                
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Raises the rename layout button click event. Rename a layout. If
        /// newly named layout is a used layout then update used layout name 
        /// field.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void RenameLayoutButton_Click(object sender, System.EventArgs e)
        {
            LayoutDropdownForm layoutDropdown = new LayoutDropdownForm(this.appliance, true);
            layoutDropdown.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;

            // An empty NewName means nothing was entered, so the appliance is not called.
            if (!string.IsNullOrEmpty(layoutDropdown.NewName))
            {
                //Instance of our Layout Class
                Appliance.Layout renameLayout;
                appliance.GetLayout(layoutDropdown.SelectedLayout, out renameLayout);

                Appliance.CommandStatus renameStatus = renameLayout.Rename(layoutDropdown.NewName);
                if(renameStatus != Appliance.CommandStatus.OK)
                {
                    MessageBox.Show(renameStatus.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if(layoutDropdown.SelectedLayout == this.usedLayout.Name)
                {
                    //Update Ui if name changed is current layout
                    SetUICurrentLayout(layoutDropdown.NewName);
                }
            }
        
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Raises the Copy Layout Button click event. Copy an existing layout
        /// and give it a new unique name.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void CopyLayoutButton_Click(object sender, System.EventArgs e)
        {
            LayoutDropdownForm layoutDropdown = new LayoutDropdownForm(this.appliance, true);
            layoutDropdown.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;

            // This defaults to InvalidName, so a blank or whitespace-only name shows the error box
            // without calling the appliance. Unlike rename, whitespace-only names are rejected
            // here.
            Appliance.CommandStatus createdStatus = Appliance.CommandStatus.InvalidName;
            //Check that the name is valid.
            if(!string.IsNullOrWhiteSpace(layoutDropdown.NewName))
            {
                Appliance.Layout copyLayout;
                appliance.GetLayout(layoutDropdown.SelectedLayout, out copyLayout);
                // Copying never changes the current layout, so the UI is not refreshed.
                createdStatus = copyLayout.Copy(layoutDropdown.NewName);
            }

            if(createdStatus != Appliance.CommandStatus.OK)
            {
                MessageBox.Show(createdStatus.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Raises the Delete Layout button click event. Delete a layout
        /// from the appliance and update UI.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void DeleteLayoutButton_Click(object sender, System.EventArgs e)
        {
            LayoutDropdownForm layoutDropdown = new LayoutDropdownForm(this.appliance);
            layoutDropdown.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;

            if (!String.IsNullOrEmpty(layoutDropdown.SelectedLayout))
            {
                appliance.DeleteLayout(layoutDropdown.SelectedLayout);

                // continue if we have no current layout due to user deleted layout.
                if (layoutDropdown.SelectedLayout == this.usedLayout.Name)
                {
                    string[] layoutList;
                    appliance.GetLayouts(out layoutList);

                    // If other layouts then "no layout". update layout UI.
                    if (layoutList!= null)
                    {
                        // The first remaining layout becomes the current one and is applied to the
                        // wall.
                        this.SetUICurrentLayout(layoutList[0]);
                    }

                    // If we are returning no layouts, wipe current layout variables and UI.
                    else
                    {
                        // Wipe current layout variable and field.
                        this.SetUICurrentLayout(String.Empty);

                        // Disable buttons that require a layout.
                        this.renameLayoutButton.Enabled = false;
                        this.copyLayoutButton.Enabled = false;
                        this.deleteLayoutButton.Enabled = false;
                        this.layoutBackgroundButton.Enabled = false;
                        this.selectLayoutButton.Enabled = false;
                        this.addWindow.Enabled = false;
                        this.deleteWindow.Enabled = false;
                        this.editWindow.Enabled = false;

                    }
                }
            }
			Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Raises the Select Layout button click event. Select a layout to be applied
        /// to the appliance.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void SelectLayoutButton_Click(object sender, System.EventArgs e)
        {
            LayoutDropdownForm layoutDropdown = new LayoutDropdownForm(this.appliance);
            layoutDropdown.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;

            if (!string.IsNullOrEmpty(layoutDropdown.SelectedLayout))
            {
                this.SetUICurrentLayout(layoutDropdown.SelectedLayout);
            }
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Raises the basic layout background button click event, passes the
        /// usedLayout from the main form
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void LayoutBackgroundButton_Click(object sender, System.EventArgs e)
        {
            // The form receives the usedLayout held at click time, that is, the current layout.
            LayoutBackgroundForm lbForm = new LayoutBackgroundForm(this.appliance, this.usedLayout);
            lbForm.ShowDialog();
        }


        /// <summary>
        /// Raises the add window button click event, opens add window form
        /// then calls AddWindow method of the used layout
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void AddWindow_Click(object sender, System.EventArgs e)
        {
            WindowsForm winForm = new WindowsForm(appliance);
		    winForm.ShowDialog();
		    // Cancelling leaves the layout untouched on the appliance.
		    if (!winForm.Canceled)
		    {
                Cursor.Current = Cursors.WaitCursor;
			    int newWin;
			    // AddWindow returns the new window's index. Z-order is a separate call keyed by
			    // that index, so it can only follow the add.
			    usedLayout.AddWindow(winForm.Position, winForm.Source, out newWin);
			    usedLayout.SetWindow(newWin, winForm.ZOrder);
                // The location column is "Left,Top,Width,Height", for example "0,0,960,540".
                // EditWindow splits it on commas and parses four integers, so this format, the one
                // in SetUICurrentLayout and the parser must stay in sync.
                this.layoutGrid.Rows.Add(new Object[] {newWin, winForm.Source, winForm.Position.Left + "," + winForm.Position.Top + "," + winForm.Position.Width + "," + winForm.Position.Height, winForm.ZOrder});
			    // This clears the grid and refills it from the appliance, so the rows show what
			    // the appliance stored.
			    SetUICurrentLayout(usedLayout.Name);
                Cursor.Current = Cursors.Default;
		    }
        }


        /// <summary>
        /// Raises the delete window button click event, calls the DeleteWindow method
        /// of the used layout
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void DeleteWindow_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The grid has MultiSelect off, so at most one row is processed. Cell 0 holds the
            // window index as an int.
            foreach (DataGridViewRow row in layoutGrid.SelectedRows)
            {
                usedLayout.DeleteWindow((int)row.Cells[0].Value);
            }

            SetUICurrentLayout(usedLayout.Name);
            Cursor.Current = Cursors.Default;
        }


        /// <summary>
        /// Raises the edit window button click event, pops up the add window form
        /// then calls the SetWindow method of the used layout
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void EditWindow_Click(object sender, System.EventArgs e)
        {

            // With MultiSelect off, this loop runs at most once.
            foreach (DataGridViewRow row in layoutGrid.SelectedRows)
            {
                string winLoc = (string)row.Cells[2].Value;
                // This needs exactly the four comma-separated integers written by AddWindow_Click
                // or SetUICurrentLayout. Any other text makes Convert.ToInt32 throw, or leaves the
                // array too short.
                string[] locationParts = winLoc.Split(',');
                Rectangle existWinLoc = new Rectangle( Convert.ToInt32(locationParts[0]),
                                                       Convert.ToInt32(locationParts[1]),
                                                       Convert.ToInt32(locationParts[2]),
                                                       Convert.ToInt32(locationParts[3]));
                WindowsForm winForm;
                // Cell 1 is the source and cell 3 is the z-order, stored as an int. The casts
                // depend on the row layout used when rows are added.
                winForm = new WindowsForm(appliance, (string)row.Cells[1].Value, existWinLoc ,(int)row.Cells[3].Value);
                winForm.ShowDialog();
                // Position and source are set in one call and z-order in a second call on the same
                // index.
                if (!winForm.Canceled)
                {
                    usedLayout.SetWindow((int)row.Cells[0].Value, winForm.Position, winForm.Source);
                    usedLayout.SetWindow((int)row.Cells[0].Value, winForm.ZOrder);
                }
            }

            SetUICurrentLayout(usedLayout.Name);
        }


        /// <summary>
        /// Raises the disconnect button click event, This stops and disconnects
        /// BCMApp object from the appliance we are currently connected to.
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void DisconnectButton_Click(object sender, System.EventArgs e)
        {
            this.appliance.Stop(true);

            // These flags return the form to its startup state so a new Connect can be made.
            this.layoutBox.Enabled = false;
            this.currentLayoutBox.Enabled = false;
            this.disconnectButton.Enabled = false;
            this.connectButton.Enabled = true;

            // Clear UI grid
            this.layoutGrid.Rows.Clear();

        }


        /// <summary>
        /// Method to update the Form's used layout UI fields when
        /// switching layouts.
        /// </summary>
        /// <param name="layoutName">
        /// Current Layout being used
        /// </param>
        private void SetUICurrentLayout(string layoutName)
        {

            // Clear UI grid
            this.layoutGrid.Rows.Clear();

            // Change the used layout if different one specified.
            if (layoutName != this.usedLayout.Name)
            {
                this.usedLayout = new Appliance.Layout(this.appliance, layoutName);
                appliance.ApplyLayout(layoutName);
            }

            List<Appliance.StreamingWindow> windowList;
            // The out parameter overwrites usedLayout with the appliance's own object, replacing
            // the one built just above.
            appliance.GetLayoutAndWindows(layoutName, out this.usedLayout, out windowList);

            this.currentLayoutBox.Text = "Current Layout: " + layoutName;
            this.currentLayoutText.Text = "Current Layout: " + layoutName;

            Size layoutSize;
		    // The wall size is shown in the status strip as "Video Wall Size: W x H", for example
		    // "Video Wall Size: 3840 x 2160".
		    appliance.GetTotalSize(out layoutSize);
            this.wallSizeText.Text = "Video Wall Size: " + layoutSize.Width + " x " + layoutSize.Height;

			foreach (Appliance.StreamingWindow win in windowList)
			{
                Rectangle winPos = win.Position;
                this.layoutGrid.Rows.Add(new Object[] {win.Index, win.Source, winPos.Left + "," + winPos.Top + "," + winPos.Width + "," + winPos.Height, win.Z});
			}

            // Every call re-enables these buttons. A caller that needs them off must disable them
            // after this method returns.
            this.renameLayoutButton.Enabled = true;
            this.copyLayoutButton.Enabled = true;
            this.deleteLayoutButton.Enabled = true;
            // The background button stays off whenever the connect dialog reported Nobackground.
            this.layoutBackgroundButton.Enabled = this.connectForm.Nobackground ? false : true;
            this.selectLayoutButton.Enabled = true;
            this.addWindow.Enabled = true;
            this.deleteWindow.Enabled = true;
            this.editWindow.Enabled = true;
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
            if (disposing)
            {
                if (components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.connectBox = new System.Windows.Forms.GroupBox();
            this.disconnectButton = new System.Windows.Forms.Button();
            this.connectButton = new System.Windows.Forms.Button();
            this.layoutBox = new System.Windows.Forms.GroupBox();
            this.selectLayoutButton = new System.Windows.Forms.Button();
            this.copyLayoutButton = new System.Windows.Forms.Button();
            this.layoutBackgroundButton = new System.Windows.Forms.Button();
            this.renameLayoutButton = new System.Windows.Forms.Button();
            this.deleteLayoutButton = new System.Windows.Forms.Button();
            this.createLayoutButton = new System.Windows.Forms.Button();
            this.currentLayoutBox = new System.Windows.Forms.GroupBox();
            this.layoutGrid = new System.Windows.Forms.DataGridView();
            this.window = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.source = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.windowLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zorder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.editWindow = new System.Windows.Forms.Button();
            this.deleteWindow = new System.Windows.Forms.Button();
            this.addWindow = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.currentLayoutText = new System.Windows.Forms.ToolStripStatusLabel();
            this.wallSizeText = new System.Windows.Forms.ToolStripStatusLabel();
            this.connectBox.SuspendLayout();
            this.layoutBox.SuspendLayout();
            this.currentLayoutBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutGrid)).BeginInit();
            this.statusStrip.SuspendLayout();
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
            // layoutBox
            // 
            this.layoutBox.Controls.Add(this.selectLayoutButton);
            this.layoutBox.Controls.Add(this.copyLayoutButton);
            this.layoutBox.Controls.Add(this.layoutBackgroundButton);
            this.layoutBox.Controls.Add(this.renameLayoutButton);
            this.layoutBox.Controls.Add(this.deleteLayoutButton);
            this.layoutBox.Controls.Add(this.createLayoutButton);
            this.layoutBox.Location = new System.Drawing.Point(110, 13);
            this.layoutBox.Name = "layoutBox";
            this.layoutBox.Size = new System.Drawing.Size(388, 83);
            this.layoutBox.TabIndex = 1;
            this.layoutBox.TabStop = false;
            this.layoutBox.Text = "Layout Manager";
            // 
            // selectLayoutButton
            // 
            this.selectLayoutButton.Location = new System.Drawing.Point(259, 50);
            this.selectLayoutButton.Name = "selectLayoutButton";
            this.selectLayoutButton.Size = new System.Drawing.Size(120, 23);
            this.selectLayoutButton.TabIndex = 5;
            this.selectLayoutButton.Text = "Select Layout";
            this.selectLayoutButton.UseVisualStyleBackColor = true;
            this.selectLayoutButton.Click += new System.EventHandler(this.SelectLayoutButton_Click);
            // 
            // copyLayoutButton
            // 
            this.copyLayoutButton.Location = new System.Drawing.Point(259, 19);
            this.copyLayoutButton.Name = "copyLayoutButton";
            this.copyLayoutButton.Size = new System.Drawing.Size(120, 23);
            this.copyLayoutButton.TabIndex = 4;
            this.copyLayoutButton.Text = "Copy Layout";
            this.copyLayoutButton.UseVisualStyleBackColor = true;
            this.copyLayoutButton.Click += new System.EventHandler(this.CopyLayoutButton_Click);
            // 
            // layoutBackgroundButton
            // 
            this.layoutBackgroundButton.Location = new System.Drawing.Point(133, 50);
            this.layoutBackgroundButton.Name = "layoutBackgroundButton";
            this.layoutBackgroundButton.Size = new System.Drawing.Size(120, 23);
            this.layoutBackgroundButton.TabIndex = 3;
            this.layoutBackgroundButton.Text = "Layout Background";
            this.layoutBackgroundButton.UseVisualStyleBackColor = true;
            this.layoutBackgroundButton.Click += new System.EventHandler(this.LayoutBackgroundButton_Click);
            // 
            // renameLayoutButton
            // 
            this.renameLayoutButton.Location = new System.Drawing.Point(133, 19);
            this.renameLayoutButton.Name = "renameLayoutButton";
            this.renameLayoutButton.Size = new System.Drawing.Size(120, 23);
            this.renameLayoutButton.TabIndex = 2;
            this.renameLayoutButton.Text = "Rename Layout";
            this.renameLayoutButton.UseVisualStyleBackColor = true;
            this.renameLayoutButton.Click += new System.EventHandler(this.RenameLayoutButton_Click);
            // 
            // deleteLayoutButton
            // 
            this.deleteLayoutButton.Location = new System.Drawing.Point(7, 50);
            this.deleteLayoutButton.Name = "deleteLayoutButton";
            this.deleteLayoutButton.Size = new System.Drawing.Size(120, 23);
            this.deleteLayoutButton.TabIndex = 1;
            this.deleteLayoutButton.Text = "Delete Layout";
            this.deleteLayoutButton.UseVisualStyleBackColor = true;
            this.deleteLayoutButton.Click += new System.EventHandler(this.DeleteLayoutButton_Click);
            // 
            // createLayoutButton
            // 
            this.createLayoutButton.Location = new System.Drawing.Point(7, 20);
            this.createLayoutButton.Name = "createLayoutButton";
            this.createLayoutButton.Size = new System.Drawing.Size(120, 23);
            this.createLayoutButton.TabIndex = 0;
            this.createLayoutButton.Text = "Create Layout";
            this.createLayoutButton.UseVisualStyleBackColor = true;
            this.createLayoutButton.Click += new System.EventHandler(this.CreateLayoutButton_Click);
            // 
            // currentLayoutBox
            // 
            this.currentLayoutBox.Controls.Add(this.layoutGrid);
            this.currentLayoutBox.Controls.Add(this.editWindow);
            this.currentLayoutBox.Controls.Add(this.deleteWindow);
            this.currentLayoutBox.Controls.Add(this.addWindow);
            this.currentLayoutBox.Location = new System.Drawing.Point(13, 103);
            this.currentLayoutBox.Name = "currentLayoutBox";
            this.currentLayoutBox.Size = new System.Drawing.Size(485, 308);
            this.currentLayoutBox.TabIndex = 2;
            this.currentLayoutBox.TabStop = false;
            this.currentLayoutBox.Text = "Current Layout: Layout 1";
            // 
            // layoutGrid
            // 
            this.layoutGrid.AllowUserToAddRows = false;
            this.layoutGrid.AllowUserToDeleteRows = false;
            this.layoutGrid.AllowUserToResizeColumns = false;
            this.layoutGrid.AllowUserToResizeRows = false;
            this.layoutGrid.BackgroundColor = System.Drawing.SystemColors.Control;
            this.layoutGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.layoutGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.window,
            this.source,
            this.windowLocation,
            this.zorder});
            this.layoutGrid.Location = new System.Drawing.Point(7, 20);
            this.layoutGrid.MultiSelect = false;
            this.layoutGrid.Name = "layoutGrid";
            this.layoutGrid.ReadOnly = true;
            this.layoutGrid.RowHeadersVisible = false;
            this.layoutGrid.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.layoutGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.layoutGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.layoutGrid.Size = new System.Drawing.Size(469, 253);
            this.layoutGrid.TabIndex = 3;
            // 
            // window
            // 
            this.window.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.window.FillWeight = 50F;
            this.window.HeaderText = "Window";
            this.window.Name = "Window";
            this.window.ReadOnly = true;
            this.window.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // source
            // 
            this.source.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.source.FillWeight = 99.49239F;
            this.source.HeaderText = "Source";
            this.source.Name = "Source";
            this.source.ReadOnly = true;
            this.source.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // windowLocation
            // 
            this.windowLocation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.windowLocation.FillWeight = 99.49239F;
            this.windowLocation.HeaderText = "Window Location";
            this.windowLocation.Name = "WindowLocation";
            this.windowLocation.ReadOnly = true;
            this.windowLocation.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // zorder
            // 
            this.zorder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.zorder.FillWeight = 50F;
            this.zorder.HeaderText = "Z-Order";
            this.zorder.Name = "ZOrder";
            this.zorder.ReadOnly = true;
            this.zorder.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // editWindow
            // 
            this.editWindow.Location = new System.Drawing.Point(346, 279);
            this.editWindow.Name = "editWindow";
            this.editWindow.Size = new System.Drawing.Size(130, 23);
            this.editWindow.TabIndex = 2;
            this.editWindow.Text = "Edit Window";
            this.editWindow.UseVisualStyleBackColor = true;
            this.editWindow.Click += new System.EventHandler(this.EditWindow_Click);
            // 
            // deleteWindow
            // 
            this.deleteWindow.Location = new System.Drawing.Point(176, 279);
            this.deleteWindow.Name = "deleteWindow";
            this.deleteWindow.Size = new System.Drawing.Size(130, 23);
            this.deleteWindow.TabIndex = 1;
            this.deleteWindow.Text = "Delete Window";
            this.deleteWindow.UseVisualStyleBackColor = true;
            this.deleteWindow.Click += new System.EventHandler(this.DeleteWindow_Click);
            // 
            // addWindow
            // 
            this.addWindow.Location = new System.Drawing.Point(7, 279);
            this.addWindow.Name = "addWindow";
            this.addWindow.Size = new System.Drawing.Size(130, 23);
            this.addWindow.TabIndex = 0;
            this.addWindow.Text = "Add Window";
            this.addWindow.UseVisualStyleBackColor = true;
            this.addWindow.Click += new System.EventHandler(this.AddWindow_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.currentLayoutText,
            this.wallSizeText});
            this.statusStrip.Location = new System.Drawing.Point(0, 418);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(511, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip";
            // 
            // currentLayoutText
            // 
            this.currentLayoutText.Name = "currentLayoutText";
            this.currentLayoutText.Size = new System.Drawing.Size(89, 17);
            this.currentLayoutText.Text = "Current Layout:";
            // 
            // wallSizeText
            // 
            this.wallSizeText.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.wallSizeText.Name = "wallSizeText";
            this.wallSizeText.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.wallSizeText.Size = new System.Drawing.Size(407, 17);
            this.wallSizeText.Spring = true;
            this.wallSizeText.Text = "Video Wall Size: ";
            this.wallSizeText.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 440);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.currentLayoutBox);
            this.Controls.Add(this.layoutBox);
            this.Controls.Add(this.connectBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.Text = "Layout Sample";
            this.connectBox.ResumeLayout(false);
            this.layoutBox.ResumeLayout(false);
            this.currentLayoutBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutGrid)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
        }

        /// <summary>
        /// Closes applianceConnect instance
        /// </summary>
        /// <param name="sender">
        /// The object sending the event.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stop is called only on a started appliance. Environment.Exit ends the process at
            // once, so closing can never be cancelled, and both paths exit with code 0.
            if (this.appliance.IsStarted)
            {
                this.appliance.Stop(true);
                Environment.Exit(0);
            }

            Environment.Exit(0);
        }

        /// <summary>
        /// Hides the layout background button when the appliance supports
        /// neither layout images nor layout colors.
        /// </summary>
        private void CheckOptionalCapabilities()
        {
            //set default on
            layoutBackgroundButton.Visible = true;

            // The button is hidden only when neither capability reports OK. Support for
            // images or colors alone keeps it visible.
            if (this.appliance.Capabilities.IsSupported(Appliance.Capability.LayoutImage) != Appliance.CommandStatus.OK
                && this.appliance.Capabilities.IsSupported(Appliance.Capability.LayoutColor) != Appliance.CommandStatus.OK)
            {
                layoutBackgroundButton.Visible = false;
            }

        }
        #endregion
    }
}

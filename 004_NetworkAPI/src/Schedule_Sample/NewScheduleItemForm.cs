/*
 * Dialog that builds one scheduled command string and stores it, with the picked time, in a
 * Schedule. The constructor asks the Appliance which optional commands it supports, fills the
 * command menu for the schedule's level and selects the first entry. That selection runs
 * CommandList_SelectedIndexChanged, which sets up the parameter rows. Choosing SetWindow then
 * drives ParameterList1_SelectedIndexChanged to set up the second row. On OK the box texts are
 * quoted into a command by level, through UpdateCommandWindow for window schedules, and passed to
 * Schedule.AddScheduleItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NetworkAPI;

namespace Schedule_Sample
{
    public partial class NewScheduleItemForm : Form
    {
        /// <summary>
        /// Supplies the capability checks and the layout, image, source and window lists shown in
        /// the parameter rows.
        /// </summary>
        private Appliance appliance;
        /// <summary>
        /// The new item goes into this schedule. Its level picks the command menu, its type picks
        /// the picker format, and its layout and window names are written into the command.
        /// </summary>
        private Schedule schedule;
        /// <summary>
        /// Menu entries per level, filled once by CheckOptionalCapabilities before the constructor
        /// copies one list into commandList; setWindowCommands instead feeds parameterList1 when
        /// SetWindow is chosen.
        /// </summary>
        private List<string> controllerCommands = new List<string>();
        private List<string> layoutCommands = new List<string>();
        private List<string> windowCommands = new List<string>();
        private List<string> setWindowCommands = new List<string>();
        /// <summary>
        /// Kept as a field so UpdateCommandWindow can build it for OKButton_Click to store.
        /// </summary>
        private string command;

        public NewScheduleItemForm(Schedule scheduleIn, Appliance applianceIn)
        {
            InitializeComponent();
            schedule = scheduleIn;
            appliance = applianceIn;

            // Presence of optional capabilities must be checked before launching the New Schedule Window
            CheckOptionalCapabilities();

            // Fill the command list, depending on wether "layout is scheduled" or "controller is scheduled"
            switch (schedule.ScheduleLevel)
            {
                // Every level list gets at least one unconditional entry, so the SelectedIndex = 0
                // below is always in range. That assignment fires
                // CommandList_SelectedIndexChanged, which may already call the appliance for the
                // first command's parameters.
                case Schedule.Level.Controller:
                    foreach (string controllerCommand in controllerCommands)
                    {
                        commandList.Items.Add(controllerCommand);
                    }
                    break;

                case Schedule.Level.Layout:
                    foreach (string layoutCommand in layoutCommands)
                    {
                        commandList.Items.Add(layoutCommand);
                    }
                    break;

                case Schedule.Level.Window:
                    foreach (string windowCommand in windowCommands)
                    {
                        commandList.Items.Add(windowCommand);
                    }
                    break;
            }
            
            // Select the first command on opening
            commandList.SelectedIndex = 0;

            // Change the DateTimePicker format, depending on the scheduling type
            datePicker.Format = DateTimePickerFormat.Custom;

            // Only display and editing change here. Value always holds a full DateTime, and
            // Schedule.ApplySchedule later keeps just the parts its type needs, such as day of
            // week and time for Weekly.
            switch (schedule.ScheduleType)
            {
                case Schedule.Type.Monthly:
                    datePicker.CustomFormat = "d 'of Every Month at' HH:mm";
                    break;
                case Schedule.Type.Weekly:
                    datePicker.CustomFormat = "dddd 'at' HH:mm";
                    break;
                case Schedule.Type.Date:
                    datePicker.CustomFormat = "dd/MM/yyyy 'at' HH:mm";
                    break;
                case Schedule.Type.Interval:
                    datePicker.CustomFormat = "'Every' H:m:s";
                    datePicker.ShowUpDown = true;
                    // For Interval the time of day stands for the length. The spin buttons edit
                    // only hours, minutes and seconds, so a picker showing Every 1:30:0 means one
                    // hour thirty minutes, later written as Interval,1:30:0 by ApplySchedule.
                    DateTime interval = new DateTime(1900, 1, 1, 0, 0, 0);
                    datePicker.Value = interval;
                    dateLabel.Text = "Interval";
                    break;
            }
        }

        /// <summary>
        /// Resets both parameter rows to disabled and empty, and returns parameterList1 to a fixed
        /// list because several commands switch it to an editable box. It then fills and enables
        /// only what the chosen command uses. Commands with no case, such as Reboot or Shutdown,
        /// leave both rows empty.
        /// </summary>
        private void CommandList_SelectedIndexChanged(object sender, EventArgs e)
        {
            parameterList1.DropDownStyle = ComboBoxStyle.DropDownList;
            parameterList1.Enabled = false;
            parameterLabel1.Enabled = false;
            parameterList1.Items.Clear();

            parameterLabel2.Enabled = false;
            parameterList2.Enabled = false;
            parameterList2.Items.Clear();

            switch (commandList.SelectedItem as string)
            {
                case "ApplyLayout":
                    string[] layouts;

                    // Each layout name is stored wrapped in quotes, e.g. Main becomes "Main"; the
                    // controller branch of OKButton_Click then doubles those quotes.
                    appliance.GetLayouts(out layouts);

                    foreach (string layout in layouts)
                    {
                        parameterList1.Items.Add("\"" + layout + "\"");
                    }

                    // A layout list can be empty, and SelectedIndex = 0 would then throw, so in
                    // that case nothing is selected and the text stays empty.
                    if (parameterList1.Items.Count != 0)
                    {  
                        parameterList1.SelectedIndex = 0;            
                    }
                    parameterList1.Enabled = true;
                    parameterLabel1.Enabled = true;

                    break;

                case "SetLayoutColor":
                    // Simple style turns the box into free text. The shown text is only a format
                    // hint, and whatever the user leaves in it goes into the command as typed.
                    parameterList1.DropDownStyle = ComboBoxStyle.Simple;
                    parameterLabel1.Text = "Color(Hex)";
                    parameterList1.Text = "0x00BBGGRR";
                    parameterLabel1.Enabled = true;
                    parameterList1.Enabled = true;

                    break;

                case "SetLayoutImage":
                    parameterLabel2.Text = "Image";
                    string[] images;

                    appliance.GetApplianceImages(out images);

                    foreach (string image in images)
                    {
                        parameterList2.Items.Add(image);
                    }

                    parameterLabel1.Text = "Offset";
                    parameterList1.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList1.Text = "X,Y";
                    parameterList1.Enabled = true;
                    parameterLabel1.Enabled = true;

                    parameterLabel2.Enabled = true;
                    parameterList2.Enabled = true;

                    break;

                case "AddWindow":
                    parameterLabel2.Text = "Source";
                    string[] sources;

                    appliance.GetSources(out sources);

                    foreach (string source in sources)
                    {
                        parameterList2.Items.Add(source);
                    }

                    parameterLabel1.Text = "Coordonates";
                    parameterList1.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList1.Text = "Left,Top,Right,Bottom";

                    parameterList2.Enabled = true;
                    parameterList1.Enabled = true;
                    parameterLabel1.Enabled = true;
                    parameterLabel2.Enabled = true;

                    break;

                case "DeleteWindow":
                    parameterLabel1.Text = "Window";
                    Appliance.Layout currentLayout;
                    int nbrWindow;

                    // Window indexes come from the schedule's own layout: a layout with 3 windows
                    // lists the numbers 0, 1 and 2, with none preselected.
                    appliance.GetLayout(schedule.ScheduleLayout, out currentLayout);
                    currentLayout.GetNumberOfWindows(out nbrWindow);

                    for (int i = 0; i < nbrWindow; i++)
                    {
                        parameterList1.Items.Add(i);
                    }

                    parameterList1.Enabled = true;
                    parameterLabel1.Enabled = true;

                    break;

                case "SetWindow":
                    foreach (string setWindowCommand in setWindowCommands)
                    {
                        parameterList1.Items.Add(setWindowCommand);
                    }
                    // Index 0 is always Source, added unconditionally. Selecting it fires
                    // ParameterList1_SelectedIndexChanged, which fills parameterList2 with sources
                    // after this method has cleared it.
                    parameterList1.SelectedIndex = 0;

                    parameterList1.Enabled = true;
                    parameterLabel1.Enabled = true;

                    parameterList2.Enabled = true;
                    parameterLabel2.Enabled = true;

                    break;
            }
        }

        /// <summary>
        /// Sets up the second row for the window property chosen under SetWindow. It matches on the
        /// box text, so a layout name, window index or typed value from other commands matches no
        /// case and changes nothing. Source gives a fixed list of appliance sources; every other
        /// property switches to free text with a starting value, and the ranges in the labels are
        /// only shown to the user.
        /// </summary>
        private void ParameterList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            string[] sources;

            switch (parameterList1.Text)
            {
                case "Source":
                    appliance.GetSources(out sources);
                    parameterList2.DropDownStyle = ComboBoxStyle.DropDownList;
                    parameterLabel2.Text = "Source";

                    foreach (string source in sources)
                    {
                        parameterList2.Items.Add(source);
                    }

                    if (parameterList2.Items.Count != 0)
                    {
                        parameterList2.SelectedIndex = 0;
                    }
                   
                   break;

                case "Z Index":
                    parameterLabel2.Text = "Z Index";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "0";
                    break;

                case "Alpha":
                    parameterLabel2.Text = "Alpha (0 to 255)";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "255";
                    break;

                case "Angle":
                    parameterLabel2.Text = "Angle";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "0";
                    break;

                case "Brightness":
                    parameterLabel2.Text = "Brightness (0 to 100)";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "50";
                    break;

                case "Contrast":
                    parameterLabel2.Text = "Contrast (0 to 100)";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "50";
                    break;

                case "Hue":
                    parameterLabel2.Text = "Hue (-180 to 180)";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "0";
                    break;

                case "Saturation":
                    parameterLabel2.Text = "Saturation (0 to 100)";
                    parameterList2.DropDownStyle = ComboBoxStyle.Simple;
                    parameterList2.Text = "50";
                    break;
            }
        }

        /// <summary>
        /// Builds the command from the current box texts according to the schedule level, stores it
        /// with the picker's value and closes the dialog. Layout-level example: AddWindow on layout
        /// L1 with 10,10,100,100 and source S gives the text "AddWindow ""L1"" 10,10,100,100 ""S""
        /// ", outer quotes included. For Reboot the controller branch gives the name followed by
        /// two spaces inside quotes, since both parameter texts are empty.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            switch (schedule.ScheduleLevel)
            {
                case Schedule.Level.Layout:
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + parameterList1.Text + " " + "\"" + "\"" + parameterList2.Text + "\"" + "\" \"";
                    break;

                case Schedule.Level.Window:
                    UpdateCommandWindow();
                    break;

                // Controller level. ApplyLayout with "Main" selected gives "ApplyLayout ""Main""
                // ", the quotes of the name listed doubled inside the command's own.
                default:
                    command = "\"" + commandList.Text + " " + parameterList1.Text.Replace("\"", "\"\"") + " " + parameterList2.Text + "\"";
                    break;
            }

            // AddScheduleItem appends, so items keep the order in which they were confirmed, which
            // is the order ApplySchedule sends them.
            schedule.AddScheduleItem(datePicker.Value, command);

            Close();
            Cursor.Current = Cursors.Default;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Builds a SetWindow command from the property chosen in parameterList1. The window is the
        /// last character of ScheduleWindow, so Window 2 gives 2; an empty ScheduleWindow throws
        /// IndexOutOfRangeException. Example: layout L1, window 2 and Alpha 128 give "SetWindow
        /// ""L1"" 2 /BT:Alpha /BA:128", while source S gives "SetWindow ""L1"" 2 /S:""S""". A
        /// property matching no case leaves command at its previous value.
        /// </summary>
        private void UpdateCommandWindow()
        {
            switch (parameterList1.SelectedItem as string)
            {
                case "Source":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /S:" + "\"" + "\"" + parameterList2.Text + "\"" + "\"" + "\"";
                    break;

                case "Z Index":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /Z:" + parameterList2.Text + "\"";
                    break;

                case "Alpha":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /BT:Alpha /BA:" + parameterList2.Text + "\"";
                    break;

                case "Angle":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /GRA:" + parameterList2.Text + "\"";
                    break;

                case "Brightness":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /B:" + parameterList2.Text + "\"";
                    break;

                case "Contrast":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /CO:" + parameterList2.Text + "\"";
                    break;

                case "Hue":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /H:" + parameterList2.Text + "\"";
                    break;

                case "Saturation":
                    command = "\"" + commandList.Text + " \"" + "\"" + schedule.ScheduleLayout + "\"" + "\" " + schedule.ScheduleWindow[schedule.ScheduleWindow.Length - 1] + " /ST:" + parameterList2.Text + "\"";
                    break;
            }
        }

        /// <summary>
        /// Builds the command menus. The first Add on each list is unconditional, so every level
        /// always offers at least one command. Optional entries are added only when IsSupported
        /// returns exactly OK, and the order here is the order shown.
        /// </summary>
        private void CheckOptionalCapabilities()
        {
            controllerCommands.Add("ApplyLayout");
            layoutCommands.Add("AddWindow");
            layoutCommands.Add("DeleteWindow");
            windowCommands.Add("SetWindow");
            // Source is added first and unconditionally; the SetWindow case relies on it being at
            // index 0.
            setWindowCommands.Add("Source");
            
            if (appliance.Capabilities.IsSupported(Appliance.Capability.Reboot) == Appliance.CommandStatus.OK)
            {
                controllerCommands.Add("Reboot");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Shutdown) == Appliance.CommandStatus.OK)
            { 
                controllerCommands.Add("Shutdown");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.LayoutColor) == Appliance.CommandStatus.OK)
            {
                layoutCommands.Add("SetLayoutColor");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.LayoutImage) == Appliance.CommandStatus.OK)
            {
                layoutCommands.Add("SetLayoutImage");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_Zindex) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Z Index");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_BlendingType_Alpha) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Alpha");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_GeometryAngle) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Angle");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_Brightness) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Brightness");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_Contrast) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Contrast");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_Hue) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Hue");
            }

            if (appliance.Capabilities.IsSupported(Appliance.Capability.Window_Saturation) == Appliance.CommandStatus.OK)
            {
                setWindowCommands.Add("Saturation");
            }
        }
    }
}

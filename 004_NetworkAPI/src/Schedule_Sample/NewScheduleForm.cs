/*
 * Dialog that collects a schedule name, a level (controller, layout or window) and a type
 * (interval, date, weekly or monthly), then builds a Schedule for the given Appliance. Each group
 * of checkboxes acts like radio buttons: checking one clears the others and records the choice in
 * scheduleLevel or scheduleType. The layout and window handlers query the appliance to fill the
 * two combo boxes. OK validates the input and creates the Schedule, which the caller reads through
 * the Schedule property once the dialog closes; Cancel closes and leaves it null.
 */
using System;
using System.Windows.Forms;
using NetworkAPI;

namespace Schedule_Sample
{
    public partial class NewScheduleForm : Form
    {
        /// <summary>
        /// Null until OK passes validation, so a caller that reads Schedule after Cancel or after
        /// closing the window gets null.
        /// </summary>
        private Schedule schedule;
        private readonly Appliance appliance;
        /// <summary>
        /// The designer checks Controller and Interval before it attaches their CheckedChanged
        /// handlers. These two fields therefore keep their enum default values until the user
        /// toggles a checkbox in each group.
        /// </summary>
        private Schedule.Type scheduleType;
        private Schedule.Level scheduleLevel;
        private string scheduleLayout;
        private string scheduleWindow;

        /// <summary>
        /// applianceIn must be non-null, since CheckOptionalCapabilities dereferences it
        /// immediately. The lists start disabled because only the layout and window levels turn
        /// them on.
        /// </summary>
        public NewScheduleForm(Appliance applianceIn)
        {
            this.appliance = applianceIn;
            InitializeComponent();
            this.layoutLabel.Enabled = false;
            this.layoutList.Enabled = false;
            this.windowLabel.Enabled = false;
            this.windowList.Enabled = false;

            CheckOptionalCapabilities();
        }

        public Schedule Schedule
        {
            get { return this.schedule; }
        }

        /// <summary>
        /// Clearing the other boxes fires their handlers, but those act only when checked, so
        /// nothing recurses. Unchecking a box does nothing, so all three can end up unchecked while
        /// scheduleLevel keeps its last value. The lists are disabled but not cleared.
        /// </summary>
        private void ControllerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (controllerCheckBox.Checked)
            {
                layoutCheckBox.Checked = false;
                windowCheckBox.Checked = false;
                layoutLabel.Enabled = false;
                layoutList.Enabled = false;
                windowLabel.Enabled = false;
                windowList.Enabled = false;

                scheduleLevel = Schedule.Level.Controller;
            }
            Cursor.Current = Cursors.Default;
        }

        private void LayoutCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (layoutCheckBox.Checked)
            {
                this.controllerCheckBox.Checked = false;
                this.windowCheckBox.Checked = false;

                string[] layouts;
                // The layout list is rebuilt every time the box is checked, so it shows the
                // appliance's current layouts. The first entry is selected only if one exists and
                // is non-empty.
                appliance.GetLayouts(out layouts);
                layoutList.Items.Clear();
                foreach (string layoutName in layouts)
                {
                    layoutList.Items.Add(layoutName);
                }
                if (layouts.Length > 0 && !string.IsNullOrEmpty(layouts[0]))
                {
                    layoutList.SelectedIndex = 0;
                }
                // At layout level the window list stays disabled, so OK's window check skips it.
                layoutLabel.Enabled = true;
                layoutList.Enabled = true;
                windowLabel.Enabled = false;
                windowList.Enabled = false;

                scheduleLevel = Schedule.Level.Layout;
            }
            Cursor.Current = Cursors.Default;
        }

        private void WindowCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (windowCheckBox.Checked)
            {
                this.controllerCheckBox.Checked = false;
                this.layoutCheckBox.Checked = false;

                // The window level needs a layout as well, so the layout list is refilled the same
                // way as in the layout handler before the windows are counted.
                string[] layouts;
                appliance.GetLayouts(out layouts);
                layoutList.Items.Clear();
                foreach (string layoutName in layouts)
                {
                    layoutList.Items.Add(layoutName);
                }
                if (layouts.Length > 0 && !string.IsNullOrEmpty(layouts[0]))
                {
                    layoutList.SelectedIndex = 0;
                }
                Appliance.Layout layout;
                // The window count comes from whichever layout is currently selected. If no layout
                // could be selected, SelectedItem is null and is passed as is.
                appliance.GetLayout((string)layoutList.SelectedItem, out layout);
                int windowCount;
                layout.GetNumberOfWindows(out windowCount);
                windowList.Items.Clear();
                for (int i = 0; i < windowCount; i++)
                {
                    // Items are named by zero-based index. For example, windowCount 3 gives
                    // "Window 0", "Window 1" and "Window 2", and the selected text becomes
                    // scheduleWindow.
                    windowList.Items.Add("Window " + Convert.ToString(i));
                }
                if (windowCount != 0)
                {
                    windowList.SelectedIndex = 0;
                }
                layoutLabel.Enabled = true;
                layoutList.Enabled = true;
                windowLabel.Enabled = true;
                windowList.Enabled = true;

                scheduleLevel = Schedule.Level.Window;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Same exclusive pattern for the type group: checking one type clears the other three and
        /// sets scheduleType.
        /// </summary>
        private void IntervalCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (intervalCheckbox.Checked)
            {
                this.dateCheckbox.Checked = false;
                this.weekCheckbox.Checked = false;
                this.monthCheckbox.Checked = false;

                scheduleType = Schedule.Type.Interval;
            }
            Cursor.Current = Cursors.Default;
        }

        private void DateCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (dateCheckbox.Checked)
            {
                this.intervalCheckbox.Checked = false;
                this.weekCheckbox.Checked = false;
                this.monthCheckbox.Checked = false;

                scheduleType = Schedule.Type.Date;
            }
            Cursor.Current = Cursors.Default;
        }

        private void WeekCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (weekCheckbox.Checked)
            {
                this.intervalCheckbox.Checked = false;
                this.dateCheckbox.Checked = false;
                this.monthCheckbox.Checked = false;

                scheduleType = Schedule.Type.Weekly;
            }
            Cursor.Current = Cursors.Default;
        }

        private void MonthCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (monthCheckbox.Checked)
            {
                this.intervalCheckbox.Checked = false;
                this.dateCheckbox.Checked = false;
                this.weekCheckbox.Checked = false;

                scheduleType = Schedule.Type.Monthly;
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Windows belong to a layout, so changing the layout reloads the window list, but only at
        /// window level. At layout level the window list is left untouched.
        /// </summary>
        private void LayoutList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (windowCheckBox.Checked)
            {
                Appliance.Layout layout;
                appliance.GetLayout((string)layoutList.SelectedItem, out layout);
                int windowCount;
                layout.GetNumberOfWindows(out windowCount);
                windowList.Items.Clear();
                for (int i = 0; i < windowCount; i++)
                {
                    windowList.Items.Add("Window " + Convert.ToString(i));
                }
                if (windowCount != 0)
                {
                    windowList.SelectedIndex = 0;
                }
            }
            Cursor.Current = Cursors.Default;
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            
            // The name is checked first, so an empty name is reported even when the window
            // selection is also invalid.
            if (string.IsNullOrEmpty(scheduleName.Text))
            {
                MessageBox.Show("Please enter schedule name");
                return;
            }

            // An empty window text while the list is enabled means window level with a layout that
            // reported zero windows. At other levels the list is disabled and this check passes.
            if ((string.IsNullOrEmpty(windowList.Text)) && windowList.Enabled)
            {
                MessageBox.Show("Cannot create schedule. Layout contains no windows.");
                return;
            }

            // These values are read at every level. At controller level they may be null, or left
            // over from an earlier layout or window choice, because the controller handler
            // disables the lists without clearing them.
            scheduleLayout = (string)layoutList.SelectedItem;
            scheduleWindow = (string)windowList.SelectedItem;

            schedule = new Schedule(scheduleName.Text, scheduleType, scheduleLevel, scheduleLayout,
                scheduleWindow, appliance);


            // Closing a dialog shown with ShowDialog does not dispose it: the caller still reads Schedule.
            this.Close();
            // Runs after Close, so the wait cursor is reset even though the dialog is closing.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Hides each scheduling level the appliance does not support. Hiding a control does not
        /// change its Checked state, so the designer's checked Controller box stays checked even
        /// when it is hidden.
        /// </summary>
        private void CheckOptionalCapabilities()
        {
           // by default make all of these items visible
           // and only disable them based on the appliance capabilities
           windowCheckBox.Visible = true;
           // Labels and lists are reset too, because a level's label and list are hidden together
           // with its checkbox.
           windowLabel.Visible = true;
           windowList.Visible = true;

           layoutCheckBox.Visible = true;
           layoutLabel.Visible = true;
           layoutList.Visible = true;

           controllerCheckBox.Visible = true;

           // Anything other than OK hides the option. For the controller level only the
           // checkbox is hidden, since it has no list.
           if(appliance.Capabilities.IsSupported(Appliance.Capability.Scheduler_Control) != Appliance.CommandStatus.OK)
           {
              controllerCheckBox.Visible = false;
           }
           if(appliance.Capabilities.IsSupported(Appliance.Capability.Scheduler_Layout) != Appliance.CommandStatus.OK)
           {
              layoutCheckBox.Visible = false;
              layoutLabel.Visible = false;
              layoutList.Visible = false;
           }
           if(appliance.Capabilities.IsSupported(Appliance.Capability.Scheduler_Window) != Appliance.CommandStatus.OK)
           {
              windowCheckBox.Visible = false;
              windowLabel.Visible = false;
              windowList.Visible = false;
           }
        }
   }
}

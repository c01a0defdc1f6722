/*
 * Runs a schedule editor against one NetworkAPI appliance. Connect opens a dialog on the shared
 * appliance, checks the scheduler capabilities, stops the scheduler, clears the controller's
 * items, then loads schedules from SavedSchedules.xml, drops those whose layout cannot be found,
 * and applies the first one. Choosing a schedule in the combo box applies it to the appliance and
 * rebuilds the grid by parsing the text that GetScheduleItems returns. Adding or deleting items
 * changes both the controller and the selected Schedule, and the list is written back to XML on
 * disconnect and on close.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using NetworkAPI;
using NetworkAPISamples.Common;

namespace Schedule_Sample
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The one appliance shared by the connect dialog, the new-schedule and new-item dialogs,
        /// and every schedule loaded from disk.
        /// </summary>
        private readonly NetworkAPI.Appliance appliance = new NetworkAPI.Appliance();
        private readonly ConnectForm connectForm;

        public MainForm()
        {
            InitializeComponent();
            // The dialog works on this same appliance, so once it closes, IsConnected here shows
            // whether it connected.
            connectForm = new ConnectForm(appliance, false);
            // Stays disabled until a connection passes CheckEssentialCapabilities.
            scheduleBox.Enabled = false;
        }

        private void ConnectButton_Click(object sender, EventArgs e)
        {
            // The dialog is modal. Its result is ignored and the connection state is read from the
            // appliance instead.
            connectForm.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;
            if (appliance.IsConnected)
            {
                // If none of the scheduler capabilities is reported OK, the early return leaves
                // the buttons as they were, with Connect still enabled.
                if(!CheckEssentialCapabilities())
                {
                    MessageBox.Show("The current controller does not support the features required to run the sample. Please connect to a different controller.",
                        string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                
                connectButton.Enabled = false;
                disconnectButton.Enabled = true;
                scheduleBox.Enabled = true;
                scheduleList.Enabled = true;
                removeScheduleButton.Enabled = false;

                // The scheduler is stopped and every controller item deleted before loading, so
                // the controller then holds only what the applied schedule puts there.
                if (appliance.IsSchedulerStarted)
                {
                    appliance.StopScheduler();
                }
                appliance.DeleteAllScheduleItems();
                // The empty catch swallows any failure in loading or applying, for example a
                // missing SavedSchedules.xml. The form stays connected and the grid box stays
                // disabled.
                try
                {
                    LoadSchedules();
                    // verify that layout exist and if not remove the schedule
                    for (int item = scheduleList.Items.Count - 1; item >= 0; item--)
                    {
                        NetworkAPI.Appliance.Layout layout;
                        // The loop runs backwards so a removal does not shift the items still to
                        // be checked. Controller-level schedules are kept even when no layout is
                        // found.
                        Schedule sched = (Schedule)scheduleList.Items[item];
                        appliance.GetLayout(sched.ScheduleLayout, out layout);
                        if (layout == null && sched.ScheduleLevel != Schedule.Level.Controller)
                        {
                            scheduleList.Items.Remove(sched);
                        }

                    }

                    //Select the first Schedule and apply it if the List is not empty
                    if (scheduleList.Items.Count > 0)
                    {
                        // SelectedIndexChanged fires only when the index actually changes, so the
                        // schedule is also applied and the grid refreshed explicitly below.
                        scheduleList.SelectedIndex = 0;
                        Schedule currentSchedule = (Schedule)scheduleList.SelectedItem;
                        scheduleList.Enabled = true;
                        removeScheduleButton.Enabled = true;
                        currentSchedule.Appliance = appliance;
                        currentSchedule.ApplySchedule();
                        RefreshGrid();
                        currentScheduleBox.Enabled = true;
                    }
                }catch{}
            }
            Cursor.Current = Cursors.Default;
        }

        private void DisconnectButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The combo items are kept after saving, but the next Connect replaces them with
            // whatever the file holds.
            SaveSchedules();
            appliance.Stop(true);
            connectButton.Enabled = true;
            disconnectButton.Enabled = false;
            scheduleBox.Enabled = false;
            addItem.Enabled = false;
            deleteItem.Enabled = false;
            scheduleGrid.Rows.Clear();
            Cursor.Current = Cursors.Default;
        }

        private void AddScheduleButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The Schedule property is null when the dialog produced no schedule. In that case
            // only addItem is re-enabled below.
            NewScheduleForm newScheduleForm = new NewScheduleForm(appliance);
            newScheduleForm.ShowDialog();
            bool nameTaken = false;
            if (newScheduleForm.Schedule != null)
            {
                Schedule schedule = newScheduleForm.Schedule;
                // A name counts as taken when any existing item's ToString() is exactly equal
                // (case-sensitive) to the new ScheduleName.
                for (int item = 0; item < scheduleList.Items.Count; item++)
                {
                    if (scheduleList.Items[item].ToString() == schedule.ScheduleName)
                    {
                        nameTaken = true;
                        NetworkAPI.Appliance.Layout layout;
                        appliance.GetLayout(schedule.ScheduleLayout, out layout);
                        if (layout == null && schedule.ScheduleLevel != Schedule.Level.Controller)
                        {
                            addItem.Enabled = false;
                        }

                    }
                }
                if (!nameTaken)
                {
                    // Selecting the new last item fires SelectedIndexChanged, which applies the
                    // new schedule and rebuilds the grid.
                    scheduleList.Items.Add(schedule);
                    scheduleList.SelectedIndex = scheduleList.Items.Count - 1;
                    scheduleList.Enabled = true;
                    removeScheduleButton.Enabled = true;
                    currentScheduleBox.Enabled = true;
                }
            if (nameTaken)
                {
                const string message = "There's already a schedule with that name. Select Retry to enter a different name or Cancel to cancel the creation of a new schedule.";
                const string caption = "Error";
                const MessageBoxButtons buttons = MessageBoxButtons.RetryCancel;
                DialogResult result= MessageBox.Show(message, caption, buttons, MessageBoxIcon.Error);
                if (result == DialogResult.Retry)
                    {
                    // Retry raises this handler again through PerformClick, which reopens the
                    // dialog. This call carries on with the remaining lines after the nested one
                    // returns.
                    addScheduleButton.PerformClick();
                }
            }
            }
            addItem.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        private void RemoveScheduleButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Removing the last schedule leaves nothing to apply, so the controller's items and
            // the grid are cleared and the controls disabled. Otherwise the first remaining
            // schedule is selected.
            if (scheduleList.Items.Count == 1)
            {
                scheduleList.Enabled = false;
                removeScheduleButton.Enabled = false;
                addItem.Enabled = false;
                deleteItem.Enabled = false;
                appliance.DeleteAllScheduleItems();
                scheduleGrid.Rows.Clear();
                scheduleList.Items.Remove(scheduleList.SelectedItem);
            }
            else
            {
                scheduleList.Items.Remove(scheduleList.SelectedItem);
                scheduleList.SelectedIndex = 0;
            }
            Cursor.Current = Cursors.Default;
        }

        private void StartSchedulerButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // Start and Stop toggle each other's Enabled state, so only the valid action is
            // offered. The designer starts with Stop disabled.
            appliance.StartScheduler();
            startSchedulerButton.Enabled = false;
            stopSchedulerButton.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        private void StopSchedulerButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            appliance.StopScheduler();
            startSchedulerButton.Enabled = true;
            stopSchedulerButton.Enabled = false;
            Cursor.Current = Cursors.Default;
        }


        private void AddItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The dialog gets the selected Schedule and the appliance. After it closes, that
            // schedule is applied again and the grid is rebuilt from the appliance's reply.
            NewScheduleItemForm newItemForm = new NewScheduleItemForm((Schedule)scheduleList.SelectedItem, appliance);
            newItemForm.ShowDialog();
            Cursor.Current = Cursors.WaitCursor;
            Schedule Current = (Schedule)scheduleList.SelectedItem;
            Current.ApplySchedule();
            RefreshGrid();
            Cursor.Current = Cursors.Default;

        }

        private void DeleteItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            int index;
            // Needs a selected row. The first cell holds the single character that RefreshGrid
            // took from an "Index" line, so '3' converts to 3.
            index = Convert.ToInt32(scheduleGrid.SelectedRows[0].Cells[0].Value.ToString());
            // The item is removed from the controller, from the grid and from the Schedule object,
            // and then the grid is rebuilt from the controller's list.
            appliance.DeleteScheduleItem(index);
            scheduleGrid.Rows.RemoveAt(scheduleGrid.SelectedRows[0].Index);
            Schedule Current = (Schedule)scheduleList.SelectedItem;
            Current.DeleteScheduleItem(index);
            RefreshGrid();
            Cursor.Current = Cursors.Default;
        }

        private void ScheduleList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            Schedule cur = (Schedule)scheduleList.SelectedItem;
            if (cur == null)
                return;
            // Each change of selection applies the chosen schedule to the appliance, so switching
            // schedules replaces what the controller runs.
            cur.ApplySchedule();
            RefreshGrid();

            // apply the layout if the schedule is specific to a layout or window
            if (cur.ScheduleLevel == Schedule.Level.Layout || cur.ScheduleLevel == Schedule.Level.Window)
            {
                // ApplyLayout runs on its own thread so the UI does not wait for it. The thread is
                // never joined and may finish after this handler has returned.
                ThreadStart th = () => appliance.ApplyLayout(cur.ScheduleLayout);
                (new Thread(th)).Start();
            }
            addItem.Enabled = true;
            NetworkAPI.Appliance.Layout layout;
            appliance.GetLayout(cur.ScheduleLayout, out layout);
            // Adding items is blocked for a layout or window schedule whose layout the appliance
            // cannot find.
            if (layout == null && cur.ScheduleLevel != Schedule.Level.Controller)
            {
                addItem.Enabled = false;
            }
            Cursor.Current = Cursors.Default;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                SaveSchedules();
                appliance.Stop(true);
            }
            finally
            {
                // Exit in finally ends the process even when saving or stopping throws, so that
                // exception never reaches the form.
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Parses the appliance's text reply into one grid row per item. Each item starts with a
        /// line beginning "Index"; the next line holds the time, and the line after that holds the
        /// command. Monthly and weekly items have one extra time line before the command.
        /// </summary>
        private void RefreshGrid() // updates the items in the dataGrid
        {
            Cursor.Current = Cursors.WaitCursor;
            string output, time, rHeader, innerItem;
            string [] tempArray;
            List<string> outputList;

            Schedule Current = (Schedule)scheduleList.SelectedItem;

            appliance.GetScheduleItems(out output);
            scheduleGrid.Rows.Clear();

            // "NotFound" means the controller has no items, so the grid stays empty and Delete is
            // disabled.
            if (output == "NotFound")
            {
                deleteItem.Enabled = false;
                return;
            }

            // Splitting on '\n' leaves a trailing '\r' on each line, which is why time is stripped
            // of it below.
            outputList = new List<string>(output.Split('\n'));

            while (outputList.Count != 0)
            {
                time = string.Empty;


                // The Applied On text depends only on the selected schedule, so it is the same for
                // every row.
                if (Current.ScheduleLevel == Schedule.Level.Window)
                {
                    rHeader = "Layout: " + Current.ScheduleLayout + " Window: " + Current.ScheduleWindow;
                }
                else if (Current.ScheduleLevel == Schedule.Level.Layout)
                {
                    rHeader = "Layout: " + Current.ScheduleLayout;
                }
                else
                {
                    rHeader = "Controller";
                }

                switch (Current.ScheduleType)
                {
                    case Schedule.Type.Date:
                        // Date and interval use the last space-separated word of the time line,
                        // for example "... 30" gives "30 seconds" for an interval.
                        tempArray = outputList[1].Split(' ');
                        time = tempArray[tempArray.Length - 1];
                        scheduleGrid.Columns[2].HeaderText = "Date";
                        break;
                    case Schedule.Type.Interval:
                        tempArray = outputList[1].Split(' ');
                        time = tempArray[tempArray.Length - 1] + " seconds";
                        scheduleGrid.Columns[2].HeaderText = "Interval";
                        break;
                    // Joins two lines, e.g. "... 15" and "... 10:00" give "15 at 10:00". The first
                    // time line is then removed so the command shifts to index 2.
                    case Schedule.Type.Monthly:
                        tempArray = outputList[1].Split(' ');
                        time = tempArray[tempArray.Length - 1];
                        tempArray = outputList[2].Split(' ');
                        time = time + " at " + tempArray[tempArray.Length - 1];
                        outputList.RemoveAt(1);
                        scheduleGrid.Columns[2].HeaderText = "Monthly";
                        break;
                    case Schedule.Type.Weekly:
                        tempArray = outputList[1].Split(' ');
                        time = tempArray[tempArray.Length - 1];
                        tempArray = outputList[2].Split(' ');
                        time = time + " at " + tempArray[tempArray.Length - 1];
                        outputList.RemoveAt(1);
                        scheduleGrid.Columns[2].HeaderText = "Weekly";
                        break;
                }
                time = time.Replace("\r", string.Empty);
                innerItem = outputList[2];
                string[] parts;
                // Drops the label before the first colon and rejoins up to three trimmed pieces.
                // For example, "Command: a:b" gives "a:b". The two-part case is not trimmed, and a
                // line with more than three colons is kept whole.
                parts = innerItem.Split(':');
                if (parts.Length == 2)
                {
                    innerItem = parts[1];
                }
                else if (parts.Length == 3)
                {
                    innerItem = parts[1].Trim() + ":" + parts[2].Trim();
                }
                else if (parts.Length == 4)
                {
                    innerItem = parts[1].Trim() + ":" + parts[2].Trim() + ":" + parts[3].Trim();
                }
                // The index cell gets the character just before the last one, which skips the
                // '\r', so "Index: 7\r" shows '7' and only one digit is kept.
                scheduleGrid.Rows.Add(outputList[0][outputList[0].Length - 2], rHeader, time, innerItem);
                outputList.RemoveAt(0);
                // Skips any further lines until the next "Index" header, so lines between items
                // are ignored.
                while (outputList.Count != 0 && !outputList[0].StartsWith("Index"))
                {
                    outputList.RemoveAt(0);
                }
            }
            deleteItem.Enabled = true;
            Cursor.Current = Cursors.Default;

        }

        private void SaveSchedules()
        {
            List<Schedule> schedules = new List<Schedule>();
            
            XmlSerializer serializer = new XmlSerializer(schedules.GetType());
            // The relative path resolves against the current working directory. StreamWriter
            // overwrites any existing file.
            StreamWriter sw = new StreamWriter("SavedSchedules.xml");
            for(int i = 0; i < scheduleList.Items.Count; i++)
            {
                
                schedules.Add((Schedule)scheduleList.Items[i]);
            }
            // XmlSerializer writes the whole List<Schedule>, in combo-box order.
            serializer.Serialize(sw, schedules);
            sw.Close();
        }

        private void LoadSchedules()
        {
            List<Schedule> retrievedList = new List<Schedule>();

            XmlSerializer serializer = new XmlSerializer(retrievedList.GetType());
            // The reader is opened before the combo box is cleared, so a missing file throws and
            // leaves the current items untouched.
            StreamReader sr = new StreamReader("SavedSchedules.xml");
            scheduleList.Items.Clear();
            retrievedList = (List<Schedule>)serializer.Deserialize(sr);
            sr.Close();
            foreach (Schedule item in retrievedList)
            {
                // Each deserialized schedule is bound to this form's appliance before it is
                // listed.
                item.Appliance = appliance;
                scheduleList.Items.Add(item);
            }
            if (scheduleList.Items.Count > 0)
            {
                // Selecting the first schedule fires SelectedIndexChanged, which applies it before
                // ConnectButton_Click filters the list.
                scheduleList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns true if any one of the three scheduler capabilities reports OK. Any other
        /// status on all three fails.
        /// </summary>
        private bool CheckEssentialCapabilities()
        {
            if(appliance.Capabilities.IsSupported(Appliance.Capability.Scheduler_Window) != Appliance.CommandStatus.OK &&
               appliance.Capabilities.IsSupported(Appliance.Capability.Scheduler_Layout) != Appliance.CommandStatus.OK &&
               appliance.Capabilities.IsSupported(Appliance.Capability.Scheduler_Control) != Appliance.CommandStatus.OK )
            {
                return false;
            }
            return true;
        }
    }
}

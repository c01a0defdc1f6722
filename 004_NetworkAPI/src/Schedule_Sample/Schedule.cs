/*
 * Holds one named schedule: its type, its level with the layout and window it targets, the
 * Appliance it belongs to, and an ordered list of time and command items. The type decides how
 * each item's time is written. Items are added and removed by index. ApplySchedule replaces
 * everything scheduled on the appliance with this list, sending one text line per item.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NetworkAPI;


namespace Schedule_Sample
{
    public class Schedule
    {
        /// <summary>
        /// Only the item list is created. The name, layout, window and Appliance stay null until
        /// set, and ApplySchedule needs Appliance.
        /// </summary>
        public Schedule()
        {
            ScheduleItemList = new List<ScheduleItem>();
        }

        public Schedule(string scheduleName, Type scheduleType, Level scheduleLevel, string scheduleLayout, string scheduleWindow, Appliance applianceIn)
        {
            ScheduleName = scheduleName;
            ScheduleType = scheduleType;
            ScheduleLevel = scheduleLevel;
            ScheduleLayout = scheduleLayout;
            ScheduleWindow = scheduleWindow;
            ScheduleItemList = new List<ScheduleItem>();
            Appliance = applianceIn;
        }

        /// <summary>
        /// For Interval, the time-of-day part of an item's Time is read as the length of the
        /// interval.
        /// </summary>
        public enum Type
        {
            Interval,
            Date,
            Weekly,
            Monthly
        }

        public enum Level
        {
            Controller,
            Layout,
            Window
        }

        public class ScheduleItem
        {
            public ScheduleItem()
            {   
            }

            public ScheduleItem(DateTime time, string command)
            {
                Time = time;
                Command = command;
            }

            public DateTime Time
            {
                get;
                set;
            }

            public string Command
            {
                get;
                set;
            }
        }

        public string ScheduleName
        {
            get;
            set;
        }

        public Type ScheduleType
        {
            get;
            set;
        }

        public Level ScheduleLevel
        {
            get;
            set;
        }

        public string ScheduleLayout
        {
            get;
            set;
        }

        public string ScheduleWindow
        {
            get; 
            set;
        }

        public List<ScheduleItem> ScheduleItemList
        {
            get;
            set;
        }

        public Appliance Appliance
        {
            get;
            set;
        }

        public override string ToString()
        {
            return ScheduleName;
        }

        /// <summary>
        /// Returns the new item's index, which is always the last one, e.g. 2 when two items
        /// already exist.
        /// </summary>
        public int AddScheduleItem(DateTime time, string command)
        {
            ScheduleItem newScheduleItem = new ScheduleItem(time, command);
            ScheduleItemList.Add(newScheduleItem);

            return (ScheduleItemList.Count - 1);
        }

        /// <summary>
        /// Later items move down one index, and an index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void DeleteScheduleItem(int index)
        {
            ScheduleItemList.RemoveAt(index);
        }

        /// <summary>
        /// Clears the appliance's schedule first, so it ends up holding only this list, then sends
        /// items in list order, each formatted by the single ScheduleType. For a time of 08:05 on
        /// day 5, Monthly gives 5,08:05 and Weekly gives the English day name, such as
        /// Monday,08:05. Interval with 1:30:0 gives Interval,1:30:0. Each is followed by a space
        /// and the command.
        /// </summary>
        public void ApplySchedule()
        {
            Appliance.DeleteAllScheduleItems();

            //Schedule Type to String format
            foreach (ScheduleItem item in ScheduleItemList)
            {
                switch (ScheduleType)
                {
                    // In custom formats '/' and ':' are culture separators, so the invariant
                    // culture keeps this text the same on every machine.
                    case Type.Date:
                        Appliance.AppendScheduleItem(item.Time.ToString("dd/MM/yyyy,HH:mm ", CultureInfo.InvariantCulture) + item.Command);
                        break;
                    case Type.Interval:
                        Appliance.AppendScheduleItem("Interval," + item.Time.ToString("H:m:s ") + item.Command);
                        break;
                    case Type.Monthly:
                        Appliance.AppendScheduleItem(item.Time.ToString("d,HH:mm ") + item.Command);
                        break;
                    case Type.Weekly:
                        Appliance.AppendScheduleItem(item.Time.DayOfWeek.ToString() + "," + item.Time.ToString("HH:mm ") + item.Command);
                        break;
                }
            }
        }     
    }
}

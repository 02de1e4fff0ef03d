using System;

namespace LANRITOR.Common {

    /// <summary>
    /// PatchSchedule - This class is a container class to add/edit/delete patch
    /// schedules. A patch schedule has a few corresponding properties:
    /// - Type of schedule: such as when to install patch or when to check status
    ///   of patch
    /// - When: Frequency with which to do the schedule: Weekly, Monthly
    /// - UTC time when the schedule must occur 
    /// </summary>
    [Serializable]
    public class PatchSchedule {
        
        /// <summary>
        /// Gets the unique ID that identified this patch
        /// </summary>
        public int PatchScheduleID { get; set; }

        /// <summary>
        /// Type of schedule. 
        /// </summary>
        public PatchScheduleType ScheduleType { get; set; }

        /// <summary>
        /// The time when this schedule must occur in UTC, independant of the day.
        /// </summary>
        public byte ScheduleTime { get; set; }


        /// <summary>
        /// Indicates whether the event should be scheduled on Monday
        /// </summary>
        public bool MondaySchedule { get; set; }

        /// <summary>
        /// Indicates whether the event should be scheduled on Tuesday
        /// </summary>
        public bool TuesdaySchedule { get; set; }

        /// <summary>
        /// Indicates whether the event should be scheduled on Wednesday
        /// </summary>
        public bool WednesdaySchedule { get; set; }

        ///<summary>
        /// Indicates whether the event should be scheduled on Thursday
        /// </summary>
        public bool ThursdaySchedule { get; set; }

        /// <summary>
        /// Indicates whether the event should be scheduled on Friday
        /// </summary>
        public bool FridaySchedule { get; set; }

        /// <summary>
        ///  Indicates whether the event should be scheduled on Saturday
        /// </summary>
        public bool SaturdaySchedule { get; set; }

        /// <summary>
        /// indicates whether the event should be scheduled on Sunday
        /// </summary>
        public bool SundaySchedule { get; set; }

        /// <summary>
        /// Date Of month The date of the month the schedule must occur on if the schedule type is PatchScheduleType.MonthlyByDate.
        /// </summary>
        public byte DateOfMonth { get; set; }

        /// <summary>
        /// Week of the month the schedule must occur on. Only valid if the schedule type is PatchScheduleType.MonthlyByDayOfWeek.
        /// </summary>
        public byte WeekOfMonth { get; set; }

        /// <summary>
        /// Day of the week the schedule must occur on. Only valid if the schedule type is PatchScheduleType.MonthlyByDayOfWeek.
        /// </summary>
        public DayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// The time in minutes, rounded up to the nearest minute, that the Patch Management Agent should wait 
        /// before reevaluating network and client resources, adjusting estimated install times, 
        /// and reextracting and processing a bulletin for each machine to which it has been distributed. 
        /// </summary>
        public int? RescheduleWaitTime {
            get { return rescheduleWaitTime; }
            set { 
                // Clamps to 1..60: 0 becomes 1 and 90 becomes 60. A null value compares false both
                // ways, so it is stored as null.
                if(value < 1) {
                    rescheduleWaitTime = 1;
                }
                else if(value > 60) {
                    rescheduleWaitTime = 60;
                }
                else {
                    rescheduleWaitTime = value;
                }
            }
        }
        /// <summary>
        /// Holds either null or a value in 1..60, because only the setter writes it.
        /// </summary>
        private int? rescheduleWaitTime;

        /// <summary>
        /// Do not reboot if there are any users logged on.
        /// </summary>
        public bool NoAutoRebootWithLoggedOnUsers { get; set; }

        /// <summary>
        /// The patch target computer(s) will be force-rebooted 
        /// if they were not properly rebooted at the conclusion of the patch installation process.
        /// </summary>
        public bool ForcedReboot { get; set; }
        

        /// <summary>
        /// Reboot Relaunch Timeout is the time in minutes between effective defined timeout values which the Stop messages 
        /// are resent to the Agent indicating a user relaunch of the Agent dialog after a staged timeout.
        /// </summary>
        public int? RebootRelaunchTimeout {
            get { return rebootRelaunchTimeout; }
            set {
                // Clamps to 1..1440 minutes, one day at most: 2000 becomes 1440. A null value is
                // stored as null.
                if(value < 1) {
                    rebootRelaunchTimeout = 1;
                }
                else if(value > 1440) {
                    rebootRelaunchTimeout = 1440;
                }
                else {
                    rebootRelaunchTimeout = value;
                }
            }
        }
        private int? rebootRelaunchTimeout;

        /// <summary>
        /// Reboot Warning Timeout is the time in minutes between minutes prior to a reboot, the reboot sequence 
        /// of messages is first sent to the Agents indicating that a reboot will occur at the designated time. 
        /// </summary>
        public int? RebootWarningTimeout {
            get { return rebootWarningTimeout; }
            set {
                // Clamps to 1..30 minutes: 45 becomes 30. A null value is stored as null.
                if(value < 1) {
                    rebootWarningTimeout = 1;
                }
                else if(value > 30) {
                    rebootWarningTimeout = 30;
                }
                else {
                    rebootWarningTimeout = value;
                }
            }
        }
        private int? rebootWarningTimeout;


        /// <summary>
        /// Indicates whether this schedule needs to be transformed for DailyExecution. 
        /// </summary>
        /// <returns>is It true that this schedule needs to be transfromed for daily execution.</returns>
        public bool ThisScheduleNeedsTransformation() {
            // Daily schedules, and Weekly schedules with one day or all seven, run as they are.
            // Weekly schedules with two to six days, and every other type, need transformation. A
            // Weekly schedule with no days throws InvalidOperationException through the day count.
            if(this.ScheduleType == PatchScheduleType.Daily 
                    || ((this.ScheduleType == PatchScheduleType.Weekly) &&  (!HasMoreThanOneDayInWeeklySchedule()))) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns a string representing the schedule. For example, the object representing
        /// a once a month by day schedule occurring on the second monday of the month should return a string similar to:
        /// Second Monday of Every Month
        /// </summary>
        /// <returns>String representation of the schedule</returns> 
        public override string ToString() {
            
            string result = "";

            if(this.ScheduleType == PatchScheduleType.Daily) {
                return "EveryDay";
            }
            else if(this.ScheduleType == PatchScheduleType.Weekly) {
                
                // need to figure out which days these are.
                if(IsDailySchedule()) {
                    // All seven days gives the same text as a Daily schedule.
                    return "EveryDay";
                }
                else if(IsOnceAWeekSchedule()) {
                    // The day name is appended with no space, for example "EveryFriday".
                    return "Every" + GetScheduledDayForOnceAWeekSchedule().ToString();
                }

                // With Monday and Wednesday set this builds "Weekly( Every Monday, Wednesday )".
                // With no days set the loop never runs, and the text stays "Weekly( Every ".
                result = this.ScheduleType.ToString() + "( Every ";
                System.Collections.Generic.List<ScheduledInstallDay> scheduledDaysList = this.GetAllScheduledDays();
                int count = 0;

                foreach (ScheduledInstallDay day in scheduledDaysList) {
                    result += day.ToString();
                    count ++;
                    // The closing bracket comes after the last day; every earlier day is followed
                    // by a comma.
                    if (count == scheduledDaysList.Count) {
                        result += " )";
                    }
                    else {
                        result += ", ";
                    }
                } // end of all the loop
            }
            else if (this.ScheduleType == PatchScheduleType.MonthlyByDate) {

                // A stored 29 means the last day of the month. Any other value is printed as the
                // number, for example 28 gives "28 of Every Month".
                if (DateOfMonth == 29) {
                    result = "Last day of Every Month";
                }
                else {
                    result = DateOfMonth + " of Every Month";
                }
            }
            else {
                // Every type not handled above lands here. A WeekOfMonth outside 1..4 gives an
                // empty prefix, for example " Monday of Every Month".
                result = string.Format("{0} {1} of Every Month", GetDayOfWeekString(), this.DayOfWeek.ToString());
            }

            return result;
        }

        /// <summary>
        /// Indicates whether this is a schedule which must occur
        /// every single day.
        /// </summary>
        /// <returns>True if it is a daily schedule.</returns>
        internal bool IsDailySchedule() {
            // Looks only at the day flags, whatever the ScheduleType. It is true only when all
            // seven days are set.
            int countOfDays = 0;
            
            if(this.SundaySchedule) {
                countOfDays++;
            }

            if(this.MondaySchedule) {
                countOfDays++;
            }

            if(this.TuesdaySchedule) {
                countOfDays++;
            }

            if(this.WednesdaySchedule) {
                countOfDays++;
            }

            if(this.ThursdaySchedule) {
                countOfDays++;
            }

            if(this.FridaySchedule) {
                countOfDays++;
            }

            if(this.SaturdaySchedule) {
                countOfDays++;
            }

            return (countOfDays == 7);
        }

        /// <summary>
        /// Indicates whether this is a schedule must must occur on
        /// the same day each week, for example Friday.
        /// </summary>
        /// <returns>True if it is a schedule that occurs once on the same day each week.</returns>
        internal bool IsOnceAWeekSchedule() {
            // True only when exactly one day flag is set, whatever the ScheduleType.
            int countOfDays = 0;
            
            if(this.SundaySchedule) {
                countOfDays++;
            }

            if(this.MondaySchedule) {
                countOfDays++;
            }

            if(this.TuesdaySchedule) {
                countOfDays++;
            }

            if(this.WednesdaySchedule) {
                countOfDays++;
            }

            if(this.ThursdaySchedule) {
                countOfDays++;
            }

            if(this.FridaySchedule) {
                countOfDays++;
            }

            if(this.SaturdaySchedule) {
                countOfDays++;
            }

            return (countOfDays == 1);
        }

        /// <summary>
        /// Gets the day of the week if the schedule is to occur once on the same day each week.
        /// </summary>
        /// <returns>The day of the week of the schedule.</returns>
        internal ScheduledInstallDay GetScheduledDayForOnceAWeekSchedule() {
            // Days are checked from Sunday to Saturday, so with several days set the earliest in
            // that order wins. With none set this throws.
            if(this.SundaySchedule) {
                return ScheduledInstallDay.Sunday;
            }
            if(this.MondaySchedule) {
                return ScheduledInstallDay.Monday;
            }
            if(this.TuesdaySchedule) {
                return ScheduledInstallDay.Tuesday;
            }
            if(this.WednesdaySchedule) {
                return ScheduledInstallDay.Wednesday;
            }
            if(this.ThursdaySchedule) {
                return ScheduledInstallDay.Thursday;
            }
            if(this.FridaySchedule) {
                return ScheduledInstallDay.Friday;
            }
            if(this.SaturdaySchedule) {
                return ScheduledInstallDay.Saturday;
            }

            throw new InvalidOperationException("PatchManagementScheduler: Invalid weekly schedule ecnountered.");
            
        }

        /// <summary>
        /// Returns a list of days in this schedule, if the schedule is a Weekly schedule type.
        /// </summary>
        /// <returns>A list of days of the week for this schedule.</returns>
        internal System.Collections.Generic.List<ScheduledInstallDay> GetAllScheduledDays() {
            // The list is always in Sunday-to-Saturday order; an empty list means no day is set.
            System.Collections.Generic.List<ScheduledInstallDay> result = new System.Collections.Generic.List<ScheduledInstallDay>();
            if(this.SundaySchedule) {
                result.Add(ScheduledInstallDay.Sunday);
            }
            if(this.MondaySchedule) {
                result.Add(ScheduledInstallDay.Monday);
            }
            if(this.TuesdaySchedule) {
                result.Add(ScheduledInstallDay.Tuesday);
            }
            if(this.WednesdaySchedule) {
                result.Add(ScheduledInstallDay.Wednesday);
            }
            if(this.ThursdaySchedule) {
                result.Add(ScheduledInstallDay.Thursday);
            }
            if(this.FridaySchedule) {
                result.Add(ScheduledInstallDay.Friday);
            }
            if(this.SaturdaySchedule) {
                result.Add(ScheduledInstallDay.Saturday);
            }

            return result;
            
        }

        /// <summary>
        /// Validates whether this is a Weekly schedule with more than one day in teh schedule,
        /// but not every day of the week.
        /// </summary>
        /// <returns>Whether this schedule has more than one day</returns>
        private bool HasMoreThanOneDayInWeeklySchedule() {
            int countOfDays = 0;
            if(this.SundaySchedule) {
                countOfDays++;
            }
            if(this.MondaySchedule) {
                countOfDays++;
            }
            if(this.TuesdaySchedule) {
                countOfDays++;
            }
            if(this.WednesdaySchedule) {
                countOfDays++;
            }
            if(this.ThursdaySchedule) {
                countOfDays++;
            }
            if(this.FridaySchedule) {
                countOfDays++;
            }
            if(this.SaturdaySchedule) {
                countOfDays++;
            }


            // Zero days is an error here, not false. This makes ThisScheduleNeedsTransformation
            // throw for an empty Weekly schedule.
            if(countOfDays == 0) {
                throw new InvalidOperationException("PatchManagementScheduler: A Weekly schedule must have alteast one day");
            }

            // True only for two to six days; one day or all seven gives false.
            return (countOfDays > 1 && countOfDays < 7);
        }

        /// <summary>
        /// Returns a string that corresponds to the integer value of the week of the month if this is
        /// a Monthly by day of the week schedule.
        /// </summary>
        /// <returns>The string week of the month for this schedule.</returns>
        private string GetDayOfWeekString() {

            // Only weeks 1 to 4 have a name; any other value, including 0, gives an empty string.
            switch (this.WeekOfMonth) {
                case 1: return "First";
                case 2: return "Second";
                case 3: return "Third";
                case 4: return "Fourth";
                default: return "";
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PatchSchedule() {
            // No automatic reboot while users are logged on by default. ForcedReboot starts false,
            // and the three timeouts start null.
            this.NoAutoRebootWithLoggedOnUsers = true;
        }
        
    }
}

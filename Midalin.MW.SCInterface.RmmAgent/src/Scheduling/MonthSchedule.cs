/*
 * Represents a monthly recurrence and works out its run times. It has two modes. Week-interval
 * mode runs on the Nth given weekday of each month. Day mode runs on the days held as bits in
 * m_monthDaysMask, and optionally also on the last day of the month. The times of day, the start
 * and end dates and the schedule ID all live in the nested DaySchedule, which the overriding
 * properties forward to and which is created on first access. GetNextRunTimeAfter_Inclusive is the
 * core search, and GetLastExecutionTime builds on it. UpdateForUserTimeZone moves the start into
 * another zone and calls BumpByOneDay when the run crosses midnight, and GetMonthScheduleSummary
 * applies that conversion to a deep copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LANRITOR.Common;
using LANRITOR.Communication;


namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    #region MonthlySchedule
    [Serializable]
    public class MonthSchedule : Schedule
    {
        /// <summary>
        /// Bit i stands for day i + 1 of the month, so bit 0 is day 1 and bit 30 is day 31; the
        /// MonthDays setter never sets bit 31.
        /// </summary>
        protected int m_monthDaysMask;
        /// <summary>
        /// Backing field for DaySchedule, which holds the run times, dates, time zone and ID used
        /// by this schedule.
        /// </summary>
        protected DaySchedule m_daySchedule;

        /// <summary>
        /// Sentinel day number meaning "last day of the month"; it is never stored in the mask and
        /// is carried by RunOnLastDay instead.
        /// </summary>
        public const int LastDayOfTheMonth = 32;
        /// <summary>
        /// Backing field for WeekIntervalModePositionIndex; the getter clamps out-of-range values
        /// back into 1..5.
        /// </summary>
        private int m_weekIntervalModePositionIndex = 1;

        /// <summary>
        /// Values match the position index used in week-interval mode, so SetMonthSchedule can cast
        /// one to the other.
        /// </summary>
        public enum WeekOfMonth
        {
            First = 1,
            Second = 2,
            Third = 3,
            Fourth = 4
        };

        /// <summary>
        /// Reported in MonthScheduleConfigSummary to tell a day-of-month schedule from a
        /// weekday-position schedule.
        /// </summary>
        public enum MonthlyRunFrequency
        {
            RunEveryMonthDate = 0,
            RunEveryWeekDay = 1
        }

        public MonthSchedule()
        {
            // Starts with an empty skip list, so readers of TimesToSkip get a list rather than
            // null.
            TimesToSkip = new List<DateTime>();
        }

        public int MonthDaysMask
        {
            get
            { return m_monthDaysMask; }
        }

        /// <summary>
        /// Decodes the mask into an ascending list of day numbers; for example, a mask with bits 0
        /// and 14 set yields days 1 and 15.
        /// </summary>
        public List<byte> MonthDays
        {
            get
            {
                List<byte> dayList = new List<byte>();
                BitArray array = new BitArray(BitConverter.GetBytes(m_monthDaysMask));
                for (byte i = 1; i <= 31; i++)
                {
                    if (array[i - 1])
                    {
                        dayList.Add(i);
                    }
                }

                return dayList;
            }
            set
            {
                // Rebuilds the mask from scratch, so any days not in the new list are cleared;
                // duplicate days simply set the same bit twice.
                BitArray array = new BitArray(31);

                foreach (byte day in value)
                {
                    // Day 32 and above are dropped here, so assigning { 32 } leaves the mask empty
                    // and the last-day choice must come from RunOnLastDay.
                    if (day < LastDayOfTheMonth)
                    {
                        array.Set(day - 1, true);
                    }
                }

                // Copying 31 bits into one int leaves the top bit clear, which keeps the mask
                // non-negative for the > 0 test in IsConfigured.
                int[] tmp = new int[1];
                array.CopyTo(tmp, 0);
                m_monthDaysMask = tmp[0];
            }
        }

        /// <summary>
        /// When true, the schedule also runs on the month's final day, whatever its length.
        /// </summary>
        public bool RunOnLastDay { get; set; }

        #region Schedule Properties

        /// <summary>
        /// ScheduleID, EndDate and StartDate are stored on DaySchedule, so reading or writing any
        /// of them creates a DaySchedule if none exists yet.
        /// </summary>
        public override int ScheduleID
        {
            get
            {
                return DaySchedule.ScheduleID;
            }
            set
            {
                DaySchedule.ScheduleID = value;
            }
        }

        public override DateTime? EndDate
        {
            get
            {
                return DaySchedule.EndDate;
            }
            set
            {
                DaySchedule.EndDate = value;
            }
        }

        public override DateTime? StartDate
        {
            get
            {
                return DaySchedule.StartDate;
            }
            set
            {
                DaySchedule.StartDate = value;
            }
        }

        /// <summary>
        /// Int32.MaxValue sets bits 0..30, which selects all 31 days; it also replaces the
        /// DaySchedule with the one given.
        /// </summary>
        public void SetAllDays(DaySchedule defaultDaySchedule)
        {
            this.m_daySchedule = defaultDaySchedule;
            m_monthDaysMask = Int32.MaxValue;
        }

        /// <summary>
        /// Only the day bits are cleared; RunOnLastDay and week-interval mode are left as they are,
        /// so the schedule can still count as configured.
        /// </summary>
        public void ClearAllDays()
        {
            this.m_monthDaysMask = 0;
        }

        /// <summary>
        /// The getter never returns null because it creates an empty DaySchedule on first access.
        /// </summary>
        public virtual DaySchedule DaySchedule
        {
            get
            {
                if (m_daySchedule == null)
                {
                    m_daySchedule = new DaySchedule();
                }

                return m_daySchedule;
            }
            set
            {
                m_daySchedule = value;
            }
        }

        public bool WeekIntervalMode { get; set; }

        /// <summary>
        /// The clamp also writes back into the field, so a stored 0 becomes 1 and a stored 7
        /// becomes 5 on the first read.
        /// </summary>
        public int WeekIntervalModePositionIndex
        {
            get
            {
                if (this.m_weekIntervalModePositionIndex < 1)
                {
                    this.m_weekIntervalModePositionIndex = 1;
                }
                if (this.m_weekIntervalModePositionIndex > 5)
                {
                    this.m_weekIntervalModePositionIndex = 5;
                }
                return this.m_weekIntervalModePositionIndex;
            }
            set
            {
                this.m_weekIntervalModePositionIndex = value;
            }
        }

        public DayOfWeek WeekIntervalModeDayOfWeek { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Examples: week mode gives "Every 3rd Thursday of the month", and day mode with days 1
        /// and 15 plus RunOnLastDay gives "Day 1, Day 15, Last day"; both are prefixed with the
        /// tag.
        /// </summary>
        public override string ToString()
        {
            string szScheduleInfo = "";

            if (IsConfigured == true)
            {
                if (this.WeekIntervalMode)
                {
                    // Positions 4 and 5 both take the "th" suffix.
                    szScheduleInfo = "Every " + this.WeekIntervalModePositionIndex.ToString()
                        + ((this.WeekIntervalModePositionIndex == 1) ? "st" :
                           (this.WeekIntervalModePositionIndex == 2) ? "nd" :
                           (this.WeekIntervalModePositionIndex == 3) ? "rd" :
                           "th")
                        + " " + this.WeekIntervalModeDayOfWeek.ToString() + " of the month";
                }
                else
                {
                    foreach (byte day in MonthDays)
                    {
                        szScheduleInfo += (String.IsNullOrEmpty(szScheduleInfo) ? "" : ", ");
                        szScheduleInfo += "Day " + day.ToString();
                    }

                    // The last-day option is listed after any chosen days.
                    if (RunOnLastDay)
                    {
                        szScheduleInfo += (String.IsNullOrEmpty(szScheduleInfo) ? "" : ", ");
                        szScheduleInfo += "Last day";
                    }
                }
            }
            else
            {
                szScheduleInfo = "Never";
            }

            return "Tag: " + Tag + " - " + szScheduleInfo;
        }

        /// <summary>
        /// Week-interval mode always counts as configured; day mode needs at least one day bit or
        /// RunOnLastDay.
        /// </summary>
        internal override bool IsConfigured
        {
            get
            {
                return (
                    (WeekIntervalMode == false
                        && (m_monthDaysMask > 0 || RunOnLastDay == true)))
                    ||
                    WeekIntervalMode == true;
            }
        }

        /// <summary>
        /// Returns null unless RunOnLastDay is set. Otherwise it finds the final day of dateTime's
        /// month and adds a time of day. If no run time fits, it moves to the last day of the next
        /// month. Example: on Sep 30 at 22:00 with a single run time of 21:00, the result is Oct 31
        /// at 21:00.
        /// </summary>
        protected virtual DateTime? GetLastDayOfMonthRunTime(DateTime dateTime)
        {
            DateTime? lastDayOfMonthRunTime = null;
            if (RunOnLastDay == true)
            {
                lastDayOfMonthRunTime = GetLastDayOfMonthForDateTime(dateTime);
                //time of day, applicable only if current date is last day of month
                ReadOnlyCollection<TimeSpan> times = null;
                times = DaySchedule.RunTimes;

                TimeSpan timeOfDay = TimeSpan.MaxValue;

                // Only on the last day itself does the current time of day matter; it picks the
                // earliest run time that is strictly later than dateTime.
                if (lastDayOfMonthRunTime.Value.Day == dateTime.Day)
                {
                    foreach (TimeSpan tmp in times)
                    {
                        if (tmp > dateTime.TimeOfDay && tmp < timeOfDay)
                        {
                            timeOfDay = tmp;
                        }
                    }
                }
                else
                {
                    // On an earlier day, the first listed run time is used; with no run times,
                    // timeOfDay stays at MaxValue and triggers the roll-over below.
                    if (times.Count > 0)
                    {
                        timeOfDay = times[0];
                    }
                }

                // MaxValue means nothing is left this month. The last day of the next month is
                // used instead, at the first run time, or at midnight if there are none.
                if (timeOfDay == TimeSpan.MaxValue)
                {
                    lastDayOfMonthRunTime = GetLastDayOfMonthForDateTime(dateTime.AddMonths(1));
                    if (times.Count > 0)
                    {
                        timeOfDay = times[0];
                    }
                    else
                    {
                        timeOfDay = TimeSpan.Zero;
                    }
                }

                lastDayOfMonthRunTime = lastDayOfMonthRunTime.Value.Add(timeOfDay);
            }

            return lastDayOfMonthRunTime;
        }

        /// <summary>
        /// Walks forward from dateTime's date one day at a time until the day number matches. If
        /// the month ends first, it returns that month's final day. Example: from Sep 23 asking for
        /// day 31, it reaches Sep 30, sees Oct 1, and returns Sep 30. If dateTime already falls on
        /// that day, it returns the same date.
        /// </summary>
        protected DateTime GetNextDayOfMonthAfter(DateTime dateTime, int day)
        {
            DateTime result = dateTime.Date;
            DateTime prev = result;

            while (result.Day != day)
            {
                prev = result;

                //get next day...
                result = result.AddDays(1);

                //if run at 21:00, 23-Sep-13, would correctly have next schedule 24-Sep-13 21:00, not 01-Oct-13 21:00
                //fix of this bug affecting monthly schedules and day 31 or greater
                if (result.Day == 1 && day > prev.Day)
                {
                    // Returning the day before the wrap makes short months run on their last day
                    // instead of skipping to the next month.
                    return prev;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the first matching weekday of referenceDate's month and steps forward whole weeks.
        /// Here the index is clamped to 1..4, so a position of 5 from the property is treated as 4.
        /// The result is the date at midnight.
        /// </summary>
        protected virtual DateTime GetSpecificWeekDayOfMonth(int index, DayOfWeek weekDay, DateTime referenceDate)
        {
            // temporary, to avoid errors when index is not given
            if (index < 1)
            {
                index = 1;
            }
            if (index > 4)
            {
                index = 4;
            }

            DateTime baseDate = new DateTime(referenceDate.Year, referenceDate.Month, 1);

            //get desired week day for adding number of weeks
            while (baseDate.DayOfWeek != weekDay)
                baseDate = baseDate.AddDays(1);

            // Example: September 2013 starts on a Sunday, so the first Thursday is Sep 5, and
            // index 3 adds 14 days to give Sep 19.
            baseDate = baseDate.AddDays((index - 1) * 7);

            return baseDate;
        }


        /// <summary>
        /// Returns null when there is no EndDate.
        /// </summary>
        public override DateTime? GetLastExecutionTime()
        {
            DateTime? lastExectionRunTime = null;
            bool considerEndDate = true;

            if (this.EndDate != null)
            {
                DateTime endDateTime = Schedule.LastTickOfDate(this.EndDate.Value);
                //date based comparison should account for the calendar month in which this endDateTime exists.
                endDateTime = endDateTime.AddMonths(-1);
                // Searching from one month before the end of the EndDate day finds the run that
                // falls in the last month; considerEndDate then drops any result beyond the
                // end-date cutoff.
                lastExectionRunTime = GetNextRunTimeAfter(endDateTime, considerEndDate);
            }
            // This should only happen when endate is set, but after startDate 
            // This has happened. Specifically dates where StartDate farther away than month.Day can support
            // For example a Monthly Schedule with the start date of February 30 and End Date of February 15
            // Such a schedule may be able to execute, but does not have one in range -> No last Run Time
            if (!lastExectionRunTime.HasValue)
            {
                // If no run lands in that window, the end of the EndDate day, as given by
                // Schedule.LastTickOfDate, stands in as the last execution time.
                if (this.EndDate != null)
                {
                    lastExectionRunTime = Schedule.LastTickOfDate(this.EndDate.Value);
                }
            }

            return lastExectionRunTime;
        }

        public override DateTime? GetNextRunTimeAfter(DateTime dateTime, bool considerEndDate)
        {
            // Adding one tick makes the inclusive search skip a run at exactly dateTime.
            return GetNextRunTimeAfter_Inclusive(dateTime.AddTicks(1), considerEndDate);
        }

        /// <summary>
        /// Clamps the search start to StartDate. It then takes the earliest candidate at or after
        /// that point, either from week-interval mode or from day mode merged with the last-day
        /// run. Finally it drops the result if it is past the end-date cutoff. An unconfigured
        /// schedule, or one with no run times and no last-day run, yields null.
        /// </summary>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {
            if (this.StartDate != null)
            {
                if (dateTime < this.StartDate.Value)
                {
                    dateTime = this.StartDate.Value;
                }
            }

            DateTime? result = null;

            if (IsConfigured == true)
            {
                if (this.WeekIntervalMode == true)
                {
                    // First candidate: the chosen weekday position in dateTime's own month,
                    // combined with each run time.
                    DateTime nextSchedule = GetSpecificWeekDayOfMonth(this.WeekIntervalModePositionIndex, this.WeekIntervalModeDayOfWeek, dateTime);

                    foreach (TimeSpan runTime in this.DaySchedule.RunTimes)
                    {
                        DateTime dateTimePlusTimeSpan = nextSchedule;
                        dateTimePlusTimeSpan += runTime;
                        if (dateTimePlusTimeSpan >= dateTime)
                        {
                            if (result == null || dateTimePlusTimeSpan < result)
                            {
                                result = dateTimePlusTimeSpan;
                            }
                        }
                    }

                    // if no dates found in this month, then get the next month of interest
                    // example: "each 3rd of september" may make this show up next month instead
                    if (result == null)
                    {
                        // Counts how many days in this month share the candidate's weekday, which
                        // is either four or five.
                        int numberOfFourthMonthsToSkip = 0;
                        for (int i = 0, n = DateTime.DaysInMonth(nextSchedule.Year, nextSchedule.Month); i < n; ++i)
                        {
                            // for each "first" to solve Nx28 problem
                            var date = new DateTime(nextSchedule.Year, nextSchedule.Month, i + 1);
                            // same day of the week is found...
                            // The assumption is that 28 is all that is needed to evade 5th occurances of each weekday,
                            // so this check is placed in a loop to exhaust the current month.
                            if (date.DayOfWeek == nextSchedule.DayOfWeek)
                            {
                                numberOfFourthMonthsToSkip++;
                            }
                        }
                        // With four occurrences, the next candidate is 28 days later. With five,
                        // the candidate is recomputed for the next month using the same position
                        // and weekday.
                        if (numberOfFourthMonthsToSkip <= 4)
                        {
                            nextSchedule = nextSchedule.AddDays(28);
                        }
                        if (numberOfFourthMonthsToSkip > 4)
                        {
                            nextSchedule = this.GetSpecificWeekDayOfMonth(this.WeekIntervalModePositionIndex, nextSchedule.DayOfWeek, nextSchedule.AddMonths(1));
                        }

                        // Same earliest-time selection as above; the result can still be null if
                        // DaySchedule has no run times.
                        foreach (TimeSpan runTime in this.DaySchedule.RunTimes)
                        {
                            // for each TimeSpan
                            DateTime dateTimePlusTimeSpan = nextSchedule;
                            dateTimePlusTimeSpan += runTime;
                            if (dateTimePlusTimeSpan >= dateTime)
                            {
                                if (result == null || dateTimePlusTimeSpan < result)
                                {
                                    result = dateTimePlusTimeSpan;
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Computed once up front, then compared with the best date-based candidate
                    // below.
                    DateTime? nextScheduleLastDayOfMonth = GetLastDayOfMonthRunTime(dateTime);
                    foreach (byte day in MonthDays)
                    {
                        // For each chosen day, this is the next date with that number, or the
                        // month's last day if the month is too short.
                        DateTime nextSchedule = GetNextDayOfMonthAfter(dateTime, day);

                        // check through all time-spans and is next schedule
                        foreach (TimeSpan runTime in this.DaySchedule.RunTimes)
                        {
                            DateTime dateTimePlusTimeSpan = nextSchedule;
                            dateTimePlusTimeSpan += runTime;
                            // For the current day, run times already past move to the same day of
                            // the following month.
                            if (dateTimePlusTimeSpan < dateTime)
                            {
                                // Searching from the next day reaches the same day number in the
                                // following month. Example: for day 15 and a 09:00 run searched
                                // from Sep 15 at 10:00, the result is Oct 15 at 09:00.
                                dateTimePlusTimeSpan = GetNextDayOfMonthAfter(nextSchedule.AddDays(1), day) + runTime;
                            }
                            if (dateTimePlusTimeSpan >= dateTime)
                            {
                                if (result == null || dateTimePlusTimeSpan < result)
                                {
                                    result = dateTimePlusTimeSpan;
                                }
                            }
                        }
                    }

                    //check if last day of month plus run time should be run instead
                    if (result.HasValue && nextScheduleLastDayOfMonth.HasValue)
                    {
                        // The earlier of the two wins. Example: day 15 plus RunOnLastDay, searched
                        // from Sep 20, gives Sep 30 rather than Oct 15.
                        if (nextScheduleLastDayOfMonth.Value < result.Value)
                        {
                            result = nextScheduleLastDayOfMonth;
                        }
                    }
                    else if (!result.HasValue && nextScheduleLastDayOfMonth.HasValue)
                    {
                        result = nextScheduleLastDayOfMonth;
                    }
                }
            }

            DateTime dateEndDateTimeFor;
            if (this.EndDate != null)
            {
                // The cutoff is one day past EndDate. Example: an EndDate of Oct 31 at midnight
                // keeps any run up to Nov 1 at midnight.
                dateEndDateTimeFor = Convert.ToDateTime(this.EndDate.Value.AddDays(1));
            }
            else
            {
                // default max
                dateEndDateTimeFor = DateTime.MaxValue;
            }
            if (considerEndDate == true && result != null)
            {
                if (this.EndDate != null)
                {
                    // Only a result strictly later than the cutoff is dropped; when
                    // considerEndDate is false, the cutoff is ignored.
                    if (result > dateEndDateTimeFor)
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the last calendar day at midnight; for example, any date in February 2024 gives
        /// Feb 29.
        /// </summary>
        protected DateTime GetLastDayOfMonthForDateTime(DateTime dateTime)
        {
            DateTime baseDate = new DateTime(dateTime.Year, dateTime.Month, 1);
            return baseDate.AddMonths(1).AddDays(-1);
        }

        public override bool IsRecurring
        {
            get { return true; }
        }

        /// <summary>
        /// Only the DaySchedule holds dates here, so the conversion is delegated to it in full.
        /// </summary>
        internal override void ConvertDatesToUtc()
        {
            DaySchedule.ConvertDatesToUtc();
        }

        /// <summary>
        /// Returns false for any schedule that is not of the Monthly type. Otherwise the
        /// ScheduleType check decides whether the cast below is made.
        /// </summary>
        public override bool EquivalentTo(Schedule schedule)
        {
            bool equivalent = false;

            if (schedule.ScheduleType == ScheduleType.Monthly)
            {
                MonthSchedule monthSchedule = (MonthSchedule)schedule;
                // The position is read through the clamping getter on both sides, so stored values
                // outside 1..5 compare after clamping.
                equivalent = (monthSchedule.m_monthDaysMask == this.m_monthDaysMask
                    && monthSchedule.RunOnLastDay == this.RunOnLastDay
                    && Schedule.Equivalent(monthSchedule.DaySchedule, DaySchedule)
                    && monthSchedule.WeekIntervalMode == this.WeekIntervalMode
                    && monthSchedule.WeekIntervalModePositionIndex == this.WeekIntervalModePositionIndex
                    && monthSchedule.WeekIntervalModeDayOfWeek == this.WeekIntervalModeDayOfWeek
                    && Schedule.Equivalent(monthSchedule.StartDate, StartDate)
                    && Schedule.Equivalent(monthSchedule.EndDate, EndDate));
            }

            return equivalent;
        }

        public override Schedule Copy()
        {
            // MemberwiseClone would share the DaySchedule reference, so the copy gets its own
            // DaySchedule.Copy before anything is changed.
            MonthSchedule monthSchedule = (MonthSchedule)this.MemberwiseClone();
            if (DaySchedule != null)
            {
                monthSchedule.DaySchedule = (DaySchedule)DaySchedule.Copy();
            }
            else
            {
                monthSchedule.DaySchedule = null;
            }

            // ScheduleID is written to DaySchedule, so this must follow the replacement above;
            // otherwise it would zero the original schedule's ID.
            monthSchedule.ScheduleID = 0;
            return monthSchedule;
        }

        /// <summary>
        /// Shifts the configured day by dayOffset, used with +1 or -1 when a time-zone change moves
        /// the run across midnight. Week mode moves the weekday and wraps the position within 1..4.
        /// Day mode keeps a single day and treats 32 as the last day.
        /// </summary>
        public void BumpByOneDay(int dayOffset)
        {
            if (WeekIntervalMode == true)
            {
                // "Every 4th Thursday"  ...
                // when step back from thursday.
                var week = WeekIntervalModeDayOfWeek;
                // DayOfWeek runs from Sunday (0) to Saturday (6), so the sum leaves that range
                // only when the shift wraps.
                int skipDayCount = ((int)week) + dayOffset;
                if (skipDayCount < 0)
                {
                    // Stepping back from Sunday gives Saturday of the previous week, so the
                    // position drops by one, with 1 wrapping to 4.
                    skipDayCount = (int)DayOfWeek.Saturday;
                    if (this.WeekIntervalModePositionIndex == 1)
                    {
                        this.WeekIntervalModePositionIndex = 4;
                    }
                    else
                    {
                        this.WeekIntervalModePositionIndex--;
                    }
                }
                else if (skipDayCount > (int)DayOfWeek.Saturday)
                {
                    // Stepping forward from Saturday gives Sunday of the next week, so the
                    // position rises by one, with anything above 4 wrapping to 1.
                    skipDayCount = (int)DayOfWeek.Sunday;
                    this.WeekIntervalModePositionIndex++;
                    if (this.WeekIntervalModePositionIndex > 4)
                    {
                        this.WeekIntervalModePositionIndex = 1;
                    }
                }
                WeekIntervalModeDayOfWeek = (DayOfWeek)skipDayCount;
            }
            else
            {
                byte day;
                if (RunOnLastDay == true)
                {
                    // The last-day choice is treated as day 31: +1 gives 32, which wraps to day 1,
                    // and -1 gives day 30.
                    day = 31;
                }
                else
                {
                    // Without RunOnLastDay, at least one chosen day must exist, and only the first
                    // (lowest) day is kept.
                    day = MonthDays[0];
                }

                day = (byte)(day + dayOffset);

                // A sum of 0 wraps to 32. The MonthDays setter drops 32, which leaves the mask
                // empty with RunOnLastDay set, so day 1 minus one becomes "last day".
                if (day < 1)
                {
                    day = LastDayOfTheMonth;
                }
                else if (day > 31)
                {
                    day = 1;
                }

                MonthDays = new List<byte>() { day };
                RunOnLastDay = (day == LastDayOfTheMonth);
            }
        }

        /// <summary>
        /// Configures week-interval mode. The shared settings are applied first, then the day bits
        /// and last-day flag are cleared so that only the weekday position drives the schedule.
        /// </summary>
        public void SetMonthSchedule(DateTime startRunDateTime, WeekOfMonth weekOfMonth, DayOfWeek dayOfWeek, DateTime? endDate, string timeZoneID, Nullable<double> durationInHours = null)
        {
            SetMonthScheduleCommon(startRunDateTime, endDate, timeZoneID, durationInHours);

            WeekIntervalMode = true;
            MonthDays = new List<byte>();
            WeekIntervalModeDayOfWeek = dayOfWeek;
            WeekIntervalModePositionIndex = (int)weekOfMonth;
            RunOnLastDay = false;
        }

        public void SetMonthSchedule(DateTime startRunDateTime, int dayOfTheMonth, DateTime? endDate, string timeZoneID, Nullable<double> durationInHours = null)
        {
            // Accepts 1..32, where 32 means the last day of the month; anything else throws before
            // any state changes.
            if (dayOfTheMonth < 1 || dayOfTheMonth > LastDayOfTheMonth)
            {
                throw new MonthScheduleValidationException(MonthScheduleValidationException.ValidationErrorReason.DayOfTheMonthOutOfRange);
            }

            SetMonthScheduleCommon(startRunDateTime, endDate, timeZoneID, durationInHours);

            WeekIntervalMode = false;
            // For 32 the setter stores no bit, so the schedule rests on RunOnLastDay alone.
            MonthDays = new List<byte>() { (byte)dayOfTheMonth };

            if (dayOfTheMonth == LastDayOfTheMonth)
            {
                RunOnLastDay = true;
            }
            else
            {
                RunOnLastDay = false;
            }
        }

        /// <summary>
        /// Sets DaySchedule to run once a day from startDate. The start and end dates below then
        /// overwrite what DaySchedule holds, through the forwarding properties, with the date part
        /// of startDate and the given endDate.
        /// </summary>
        protected virtual void SetMonthScheduleCommon(DateTime startDate, DateTime? endDate, string timeZoneID, Nullable<double> durationInHours = null)
        {
            DaySchedule.SetDaySchedule(startDate, DaySchedule.RunFrequency.OnceADay, null, endDate, timeZoneID);

            this.StartDate = startDate.Date;
            this.EndDate = endDate;
        }

        /// <summary>
        /// Reinterprets the start in the user's zone and rewrites DaySchedule to match. If the
        /// local date moves, BumpByOneDay shifts the monthly day or weekday so the run stays at the
        /// same instant. Example: a run at 23:00 on a zone's Sep 30 becomes Oct 1 at 02:00 in a
        /// zone three hours ahead, so BumpByOneDay(1) is called.
        /// </summary>
        public override void UpdateForUserTimeZone(string userTimeZone)
        {
            if (DaySchedule.StartDate.HasValue)
            {
                // This needs DaySchedule.StartTime to have a value whenever a start date is set.
                DateTime localStart = DaySchedule.StartDate.Value.Date + DaySchedule.StartTime.Value;
                DateTime utc = TimeZoneInformation.ToUniversalTime(DaySchedule.TimeZoneID, localStart);
                DateTime newUserLocalRunTime = TimeZoneInformation.FromUniversalTime(userTimeZone, utc);

                if (newUserLocalRunTime.Date > DaySchedule.StartDate.Value)
                {
                    BumpByOneDay(1);
                }
                else if (newUserLocalRunTime.Date < DaySchedule.StartDate.Value)
                {
                    BumpByOneDay(-1);
                }

                // Update
                DaySchedule.StartDate = newUserLocalRunTime.Date;
                DaySchedule.StartTime = newUserLocalRunTime.TimeOfDay;
                DaySchedule.TimeZoneID = userTimeZone;
                // The run times are replaced with the single converted start time.
                DaySchedule.SetRunTimes(new List<TimeSpan>() { (TimeSpan)DaySchedule.StartTime });
            }

            if (DaySchedule.EndDate.HasValue)
            {
                // Update
                string utcZone = this.TimeZoneID;
                // this.TimeZoneID is read here before it is replaced at the end, so the end date
                // converts from the zone the schedule had on entry.
                DateTime utc = TimeZoneInformation.ToUniversalTime(utcZone, DaySchedule.EndDate.Value);
                DateTime newUserLocalEndTime = TimeZoneInformation.FromUniversalTime(userTimeZone, utc);

                DaySchedule.EndDate = newUserLocalEndTime;
            }

            TimeZoneID = userTimeZone;
        }

        /// <summary>
        /// Works on a deep copy, so this schedule keeps its own zone and settings. The converted
        /// copy supplies the run time, the optional end date and either the day number or the
        /// weekday position.
        /// </summary>
        public MonthScheduleConfigSummary GetMonthScheduleSummary(string userTimeZone)
        {
            MonthSchedule copy = ScheduleHelper.DeepCopy<MonthSchedule>(this);
            copy.UpdateForUserTimeZone(userTimeZone);

            // same cannot currently apply to end time for MonthSchedule as a MonthSchedule takes the full day.
            DateTime adjustedRunDateTime = (DateTime)(copy.StartDate + copy.DaySchedule.StartTime);
            DateTime? adjustedEndDateTime = null;
            // The copy has an end date exactly when this schedule does, because the conversion
            // only rewrites an existing EndDate.
            if(this.EndDate.HasValue)
            {
                adjustedEndDateTime = (DateTime) copy.EndDate;
            }

            int? runEveryMonthDate = null;
            WeekOfMonth? monthweek = null;
            DayOfWeek? monthweekDay = null;
            MonthlyRunFrequency frequency = MonthlyRunFrequency.RunEveryMonthDate;

            if (copy.WeekIntervalMode == true)
            {
                frequency = MonthlyRunFrequency.RunEveryWeekDay;
                // Position and weekday come from the converted copy, so a shift that crosses
                // midnight is reflected here as it is in the run time.
                monthweek = (WeekOfMonth)copy.WeekIntervalModePositionIndex;
                monthweekDay = copy.WeekIntervalModeDayOfWeek;
            }
            else
            {
                //NOTE: when selection=RunOnLastDay, value is always equal to 32
                if (copy.RunOnLastDay == true)
                {
                    // Reports the sentinel 32 rather than a real day so that callers can recognise
                    // the last-day choice.
                    runEveryMonthDate = MonthSchedule.LastDayOfTheMonth;
                }
                else
                {
                    runEveryMonthDate = copy.MonthDays[0];
                }
            }

            return new MonthScheduleConfigSummary(frequency, runEveryMonthDate, monthweek, monthweekDay,
                adjustedRunDateTime, adjustedEndDateTime);
        }

        /// <summary>
        /// Read-only snapshot of a monthly schedule expressed in a user's time zone; only
        /// GetMonthScheduleSummary builds it.
        /// </summary>
        [Serializable]
        public class MonthScheduleConfigSummary
        {
            /// <summary>
            /// Value of RunEveryMonthDate that stands for "last day of the month".
            /// </summary>
            public const int RunEveryMonthDateLastDay = MonthSchedule.LastDayOfTheMonth;

            internal MonthScheduleConfigSummary(MonthlyRunFrequency frequency, int? runEveryMonthDate, WeekOfMonth? monthWeek, DayOfWeek? monthWeekDay,
                DateTime runDateTimeAdjusted, DateTime? endDateTimeAdjusted)
            {
                this.Frequency = frequency;
                this.RunEveryMonthDate = runEveryMonthDate;
                this.MonthWeek = monthWeek;
                this.MonthWeekDay = monthWeekDay;
                this.RunDateTimeAdjusted = runDateTimeAdjusted;
                this.EndDateTimeAdjusted = endDateTimeAdjusted;
            }

            public MonthlyRunFrequency Frequency { get; private set; }
            public int? RunEveryMonthDate { get; private set; }
            public WeekOfMonth? MonthWeek { get; private set; }
            public DayOfWeek? MonthWeekDay { get; private set; }
            public DateTime RunDateTimeAdjusted { get; private set; }
            public DateTime? EndDateTimeAdjusted { get; private set; }
        }
        #endregion
    }
    #endregion

}

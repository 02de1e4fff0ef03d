using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    /// <summary>
    /// The base class for the scheduling logic. Subclasses only need to implement logic that given a current date will calculate the next date to run.
    /// Start and end dates are implemented in the base class allowing subclass implementers to not have to worry about them.
    /// </summary>
    [Serializable]
    public abstract class Schedule
    {
        /// <summary>
        /// Unique identifier for the schedule. Required when persisting and retrieving schedule.
        /// </summary>
        public virtual int ScheduleID { get; set; }

        /// <summary>
        /// Indicates when the schedule should start running.
        /// </summary>
        public virtual DateTime? StartDate { get; set; }

        /// <summary>
        /// Indicates when the schedule should stop running.
        /// </summary>
        public virtual DateTime? EndDate { get; set; }

        /// <summary>
        /// Indicates the schedule type
        /// </summary>
        public ScheduleType ScheduleType
        {
            get
            {
                if (this is OnceSchedule)
                    return ScheduleType.Once;
                if (this is DaySchedule)
                    return ScheduleType.Daily;
                if (this is WeekSchedule)
                    return ScheduleType.Weekly;
                // Any subclass that is not Once, Day or Week is reported as Monthly.
                return ScheduleType.Monthly;
            }
        }

        /// <summary>
        /// Gets The smallest interval between execution times from this schedule.
        /// </summary>
        /// <returns>The smallest interval between execution times.</returns>
        public TimeSpan GetSmallestInterval()
        {
            // TimeSpan.MaxValue is returned for a Once schedule, for an unconfigured schedule, or
            // when no first run time is found.
            TimeSpan smallest = TimeSpan.MaxValue;

            if (this.IsConfigured && this.ScheduleType != ScheduleType.Once)
            {
                // Without a start date, the search starts from the current UTC time.
                DateTime searchDate = (StartDate.HasValue) ? StartDate.Value : DateTime.UtcNow;
                TimeSpan searchTimeSpan = TimeSpan.MaxValue;

                if (this.ScheduleType == ScheduleType.Daily)
                {
                    DaySchedule daily = (DaySchedule)this;
                    if (daily.IntervalMode)
                        searchTimeSpan = daily.Interval.Value;
                    else
                        searchTimeSpan = TimeSpan.FromDays(1.0);
                }
                else if (this.ScheduleType == ScheduleType.Weekly)
                    searchTimeSpan = TimeSpan.FromDays(7.0);
                else if (this.ScheduleType == ScheduleType.Monthly)
                {
                    // Find max number of days that can be in a month setting.
                    // Monthly schedules are indepenent of the month() they are set in
                    // so we must give it enough leeway to cover the maximum possible time difference
                    // between executions
                    searchTimeSpan = TimeSpan.FromDays(28.0);

                    // Search at least a year into the future, skipping leap years.
                    searchDate = searchDate.AddYears(1);
                    // Starting on Feb 1 of a non-leap year puts a 28-day month inside the search
                    // window. That lets the gap between monthly runs reach its smallest possible
                    // value.
                    if (DateTime.IsLeapYear(searchDate.Year))
                        searchDate = searchDate.AddYears(1);
                    // Start searching from Feb 1st of that year.
                    searchDate = new DateTime(searchDate.Year, 2, 1);
                }

                // The end date is ignored so that the interval is measured even when the schedule
                // has already ended.
                DateTime? currentDate = this.GetNextRunTimeAfter_Inclusive(searchDate, false);

                if (currentDate.HasValue)
                {
                    // Set smallest start time default.  
                    // We set it to the biggest possible interval between execution times for this schedule.
                    smallest = searchTimeSpan;

                    // Iterate through execution times until schedule logic determines there are no more execution times
                    DateTime searchUntil = currentDate.Value + searchTimeSpan + TimeSpan.FromDays(1.0);
                    var nextDate = this.GetNextRunTimeAfter(currentDate.Value, false);
                    while (nextDate.HasValue && nextDate.Value < searchUntil)
                    {
                        // Find interval between current and next execution times
                        TimeSpan currentToNextInterval = (nextDate.Value - currentDate.Value).Duration();

                        // If the interval is less that the previous interval then it is the smallest thus far encountered 
                        if (currentToNextInterval < smallest)
                            smallest = currentToNextInterval;

                        // Set current execution time to the next execution time
                        currentDate = nextDate;

                        // Calculate next execution time.
                        nextDate = this.GetNextRunTimeAfter(currentDate.Value, false);
                    }
                }
            }

            return smallest;
        }

        /// <summary>
        /// Returns True if the two schedules are equivalent in type. I.E both are daily schedules. If both are null
        /// then they are considered equivalent.
        /// </summary>
        /// <param name="firstSchedule">The first schedule to compare.</param>
        /// <param name="secondSchedule">The second schedule to compare.</param>
        /// <returns>True if the schedules are equivalent in type.</returns>
        public static bool EquivalentType(Schedule firstSchedule, Schedule secondSchedule)
        {
            bool id = false;
            if (firstSchedule != null && secondSchedule != null)
            {
                id = ((firstSchedule.ScheduleType == ScheduleType.Once && secondSchedule.ScheduleType == ScheduleType.Once) ||
                    (firstSchedule.ScheduleType == ScheduleType.Daily && secondSchedule.ScheduleType == ScheduleType.Daily) ||
                    (firstSchedule.ScheduleType == ScheduleType.Weekly && secondSchedule.ScheduleType == ScheduleType.Weekly) ||
                    (firstSchedule.ScheduleType == ScheduleType.Monthly && secondSchedule.ScheduleType == ScheduleType.Monthly));
            }
            else
            {
                if (firstSchedule == null && secondSchedule == null)
                    id = true;
            }

            return id;
        }

        /// <summary>
        /// Determines equivalence on the to depth of the schedule. Useful for
        /// determining when new a new vs updated instance of a schedule is warranted
        /// for action.
        /// </summary>
        public static bool Equivalent(Schedule firstSchedule, Schedule secondSchedule)
        {
            bool equivalent = false;
            if (firstSchedule != null && secondSchedule != null)
            {
                equivalent = firstSchedule.EquivalentTo(secondSchedule);
            }
            else
            {
                if (firstSchedule == null && secondSchedule == null)
                    equivalent = true;
            }

            return equivalent;
        }

        /// <summary>
        /// Gets True if the two dates are equivalent.
        /// </summary>
        /// <param name="firstDate">First date to compare.</param>
        /// <param name="secondDate">Seconds date to compare.</param>
        /// <returns>True only if the two dates are equivalent within some precision which is tracked in milliseconds.</returns>
        public static bool Equivalent(DateTime firstDate, DateTime secondDate)
        {
            // Dates within 3 milliseconds of each other compare as equal. This absorbs rounding
            // from storage types such as SQL datetime, whose precision is coarser than a tick.
            return Math.Abs((firstDate - secondDate).TotalMilliseconds) <= 3;
        }

        /// <summary>
        /// Gets True if the two dates are equivalent or both are null.
        /// </summary>
        /// <param name="firstDate">First date to compare.</param>
        /// <param name="secondDate">Seconds date to compare.</param>
        /// <returns>True only if the two dates are equivalent within some precision which is tracked in milliseconds.</returns>
        public static bool Equivalent(DateTime? firstDate, DateTime? secondDate)
        {
            if (firstDate.HasValue && secondDate.HasValue)
                return Equivalent(firstDate.Value, secondDate.Value);
            else
            {
                if (!firstDate.HasValue && !secondDate.HasValue)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets True if the two timespans are equivalent.
        /// </summary>
        /// <param name="firstTime">First time to compare.</param>
        /// <param name="secondTime">Seconds time to compare.</param>
        /// <returns>True only if the two timespans are equivalent within some precision which is tracked in milliseconds.</returns>
        public static bool Equivalent(TimeSpan firstTime, TimeSpan secondTime)
        {
            return Math.Abs((firstTime - secondTime).TotalMilliseconds) <= 3;
        }

        /// <summary>
        /// Gets True if the two timespans are equivalent or both are null.
        /// </summary>
        /// <param name="firstTime">First timespan to compare.</param>
        /// <param name="secondTime">Seconds timespan to compare.</param>
        /// <returns>True only if the two timespan are equivalent within some precision which is tracked in milliseconds.</returns>
        public static bool Equivalent(TimeSpan? firstTime, TimeSpan? secondTime)
        {
            if (firstTime.HasValue && secondTime.HasValue)
                return Equivalent(firstTime.Value, secondTime.Value);
            else
            {
                if (!firstTime.HasValue && !secondTime.HasValue)
                    return true;
            }

            return false;
        }
        
        /// <summary>
        /// Gets or sets a list containing times to skip.
        /// </summary>
        public virtual List<DateTime> TimesToSkip { get; set; }

        /// <summary>
        /// Right before a datetime ticks over to the next day.  Used to make comparisons.
        /// </summary>
        /// <param name="dt">Any DateTime</param>
        /// <returns>Exact date, but at 23:59:59.9999999 hours (The last tick of one day, right before the next day)</returns>
        public static DateTime LastTickOfDate(DateTime dt)
        {
            // This drops the time of day but keeps the Kind of dt. The result is midnight of the
            // next day minus one tick.
            DateTime dtRes = new DateTime(dt.Year, dt.Month, dt.Day);
            return dtRes.AddDays(1).AddTicks(-1);
        }

        public virtual void ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone(string timeZoneForReplacement)
        {
            // discard replacement value since cannot reconcile against original time zone 
            // because may be ambiguous during transition (e.g. 1:30am could occur twice)
        }

        #region Member variables
        public ScheduleCallback CallBack { get; set; }
        private object m_tag = null;
        public object Tag
        {
            get 
            {
                // A tag is created lazily, so every instance has a unique non-null Tag unless null
                // is assigned again. Assigning null makes the next read create a fresh Guid.
                if (null == m_tag)
                    m_tag = Guid.NewGuid().ToString();
                return m_tag; 
            }
            set { m_tag = value; }
        }
        /// <summary>
        ///  string representation of the time zone identifier. 
        /// Time zone ID conversions are handled by TimeZoneInformation class
        /// Use Universal Time Zone ID string by default (no need for conversions)
        /// </summary>
        public string TimeZoneID = Schedule.TimeZoneIDUTC;
        public const string TimeZoneIDUTC = "UTC";
        #endregion

        #region Object overrides

        /// <summary>
        /// Abstract declaration of function to convert all DateTime variables to UTC time.
        /// </summary>
        internal abstract void ConvertDatesToUtc();

        /// <summary>
        /// Returns true if the schedule is configured with run-times, start date, and end date.
        /// </summary>
        internal abstract bool IsConfigured { get; }

        /// <summary>
        /// Return the next time to run after the given time, inclusive.
        /// Abstract declaration. Implemented in subclasses.
        /// </summary>
        /// <param name="dateTime">Base date time to work off of. Sub class must implement exclusive and inclusive to this date.</param>
        /// <param name="considerEndDate">If TRUE, GetNextRunTime only returns times within the schedule's startdate/enddate. 
        /// Set FALSE to generate a list of all times pass the end date.</param>
        /// <returns>The next date to could run. Null if schedule instance has no next date.</returns>
        internal abstract DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate);

        /// <summary>
        /// Given a date return the next date to run after it within the start/end date bounds of the schedule.
        /// </summary>
        /// <param name="dateTime">Base date to work off of. Next date to run will not be this date.</param>
        /// <param name="considerEndDate">If TRUE, GetNextRunTime only returns times within the schedule's startdate/enddate. 
        /// Set FALSE to generate a list of all times pass the end date.</param>
        /// <returns>The next date to run after the given date.</returns>
        public abstract DateTime? GetNextRunTimeAfter(DateTime dateTime, bool considerEndDate);

        /// <summary>
        /// Gets the last date that the schedule executed. This is based on the end date being set.
        /// If the end date is not set null is returned.
        /// </summary>
        /// <returns>The last date that this schedule ran.</returns>
        public abstract DateTime? GetLastExecutionTime();

        /// <summary>
        /// True for Recurring schedule. False for OnceSchedule schedule type.
        /// </summary>
        public abstract bool IsRecurring { get; }

        /// <summary>
        /// Because the Schedule Controller operates in UTC, must used the new
        /// user time zone to adjust the execution times. (Older rule was to prevent
        /// users from making changes to schedules so that their execution times became
        /// automatically adjusted when adjustment was stored in the database as UTC,
        /// this is the new way, whereby execution times are adjusted whenever there is a change.
        /// Child classes will need to implement.
        /// </summary>
        public abstract void UpdateForUserTimeZone(string userTimeZone);

        /// <summary>
        /// Gets True if this Schedule equivalent to the passed in Schedule.
        /// </summary>
        /// <param name="schedule">Schedule to compare.</param>
        /// <returns>True only if the two schedules are equivalent.</returns>
        public abstract bool EquivalentTo(Schedule schedule);

        /// <summary>
        /// Creates an exact copy of this instance.
        /// </summary>
        /// <returns>An exact copy of this instance, to the depth appropriate.</returns>
        public abstract Schedule Copy();
        #endregion
    }

    /// <summary>
    /// Schedule Extension methods for internal Schedule processing.
    /// </summary>
    public static class SchedulingExtensions
    {
        /// <summary>
        /// Gets the time span from the midnight of the passed-in DateTime to the DateTime itself.
        /// </summary>
        /// <returns>Time elapsed since the incoming date's midnight time.</returns>
        public static TimeSpan GetTimeSpanFromMidnightToDateTime(this DateTime dateTime)
        {
            DateTime dtMidnight = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
            // Going through TotalSeconds, which is a double, can lose sub-tick precision on very
            // large values. Within a single day the result matches the time of day.
            return TimeSpan.FromSeconds((dateTime - dtMidnight).TotalSeconds);
        }

        /// <summary>
        /// Converts a DateTime to an equivalent value processable by MSSql.
        /// </summary>
        public static DateTime ToSqlDateTime(this DateTime d)
        {
            // SqlDateTime rounds to its own precision and throws for dates outside its range, for
            // example before the year 1753.
            return new SqlDateTime(d).Value;
        }

        /// <summary>
        /// Trims milliseconds and beyond from the supplied DateTime.
        /// </summary>
        /// <returns>DateTime accurate to the second precision.</returns>
        public static DateTime TrimMilliseconds(this DateTime d)
        {
            // This drops the Kind, so the result is always DateTimeKind.Unspecified.
            return new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second);
        }
    }

    public class ScheduleHelper
    {
        #region Utiltity methods

        /// <summary>
        /// Every object in the graph must be marked Serializable, or Serialize throws.
        /// </summary>
        public static T DeepCopy<T>(T objectToCopy)
        {
            T copy;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(memoryStream, objectToCopy);
                memoryStream.Position = 0;
                copy = (T)formatter.Deserialize(memoryStream);
                memoryStream.Close();
                memoryStream.Dispose();
            }

            return copy;
        }

        #endregion 
    }

    /// <summary>
    /// Allows for scheduling run times on certain week days.
    /// </summary>
    [Serializable]
    public class WeekSchedule : Schedule
    {
        #region Member variables
        /// <summary>
        /// Combined with other member fields to create schedule for a week.
        /// Tracks run times and 'hidden' start and end dates.
        /// </summary>
        protected DaySchedule daySchedule;
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public WeekSchedule()
        {
            TimesToSkip = new List<DateTime>();
        }

        #region Properties
        /// <summary>
        /// Gets or sets day schedule which contains run times on a particular day.
        /// </summary>
        public virtual DaySchedule DaySchedule
        {
            get
            {
                if (daySchedule == null)
                {
                    daySchedule = new DaySchedule();
                }

                return daySchedule;
            }
            set
            {
                daySchedule = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to run on saturday.
        /// </summary>
        public bool SaturdaySchedule { get; set; }

        /// <summary>
        /// Gets or sets whether to run on sunday.
        /// </summary>
        public bool SundaySchedule { get; set; }

        /// <summary>
        /// Gets or sets whether to run on monday.
        /// </summary>
        public bool MondaySchedule { get; set; }

        /// <summary>
        /// Gets or sets whether to run on tuesday.
        /// </summary>
        public bool TuesdaySchedule { get; set; }

        /// <summary>
        /// Gets or sets whether to run on wednesday.
        /// </summary>
        public bool WednesdaySchedule { get; set; }

        /// <summary>
        /// Gets or sets whether to run on thursday.
        /// </summary>
        public bool ThursdaySchedule { get; set; }

        /// <summary>
        /// Gets or sets whether to run on friday.
        /// </summary>
        public bool FridaySchedule { get; set; }

        /// <summary>
        /// Uniq identifier for the db. Used when saving and retrieving schedules.
        /// </summary>
        public override int ScheduleID
        {
            get
            {
                // The ID and the start and end dates are kept on the inner DaySchedule. Reading
                // any of them creates a DaySchedule if none exists.
                return DaySchedule.ScheduleID;
            }
            set
            {
                DaySchedule.ScheduleID = value;
            }
        }

        /// <summary>
        /// Gets or sets the end date indicating the last time to run.
        /// </summary>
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

        /// <summary>
        /// Gets or sets date indicating the first time to run.
        /// </summary>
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
        #endregion

        #region Configuration methods.

        /// <summary>
        /// Used to set schedule for every day
        /// </summary>
        public void SetAllDays(DaySchedule daySchedule)
        {
            this.DaySchedule = daySchedule;
            this.MondaySchedule = this.TuesdaySchedule = this.WednesdaySchedule = this.ThursdaySchedule = this.FridaySchedule =
            this.SaturdaySchedule = this.SundaySchedule = true;
        }

        /// <summary>
        /// Clears schedule for every day
        /// </summary>
        public void ClearAllDays()
        {
            // Setting null here means the next access through the property creates an empty
            // DaySchedule, which drops the ID and the dates.
            this.DaySchedule = null;
            this.MondaySchedule = this.TuesdaySchedule = this.WednesdaySchedule = this.ThursdaySchedule = this.FridaySchedule =
            this.SaturdaySchedule = this.SundaySchedule = false;
        }

        /// <summary>
        /// Used to set schedule for week days
        /// </summary>
        public void SetWeekDays(DaySchedule daySchedule)
        {
            this.DaySchedule = daySchedule;
            this.MondaySchedule = this.TuesdaySchedule = this.WednesdaySchedule = this.ThursdaySchedule = this.FridaySchedule = true;
            this.SaturdaySchedule = this.SundaySchedule = false;
        }

        /// <summary>
        /// Used to set schedule for week end
        /// </summary>
        public void SetWeekend(DaySchedule daySchedule)
        {
            this.DaySchedule = daySchedule;
            this.SaturdaySchedule = this.SundaySchedule = true;
            this.MondaySchedule = this.TuesdaySchedule = this.WednesdaySchedule = this.ThursdaySchedule = this.FridaySchedule = false;
        }
        #endregion

        /// <summary>
        /// Returns a string representation of the schedule
        /// </summary>
        /// <returns>Returns a string representation of the schedule</returns>
        public override string ToString()
        {
            string str = "";

            if (IsConfigured)
            {
                if (DaySchedule != null)
                {
                    // A configured schedule always has a DaySchedule, because the property creates
                    // one if none exists.
                    str += "DaySchedule - " + DaySchedule.ToStringTagless();
                }
                if (MondaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Monday";
                }

                if (TuesdaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Tuesday";
                }

                if (WednesdaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Wednesday";
                }

                if (ThursdaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Thursday";
                }

                if (FridaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Friday";
                }

                if (SaturdaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Saturday";
                }

                if (SundaySchedule)
                {
                    str += String.IsNullOrEmpty(str) ? "" : ", ";
                    str += "Sunday";
                }
            }
            else
                str = "Never";

            // The Tag is always shown. A schedule with no weekday selected reads as "Never".
            return "Tag: " + this.Tag + " - " + str;
        }

        /// <summary>
        /// Returns a list of days which the week schedule has set to run.
        /// </summary>
        public List<string> WeekDays
        {
            get
            {
                List<string> weekDays = new List<string>();
                if( MondaySchedule )
                    weekDays.Add( "Monday" );
                if( TuesdaySchedule )
                    weekDays.Add( "Tuesday" );
                if( WednesdaySchedule )
                    weekDays.Add( "Wednesday" );
                if( ThursdaySchedule )
                    weekDays.Add( "Thursday" );
                if( FridaySchedule )
                    weekDays.Add( "Friday" );
                if( SaturdaySchedule )
                    weekDays.Add( "Saturday" );
                if( SundaySchedule )
                    weekDays.Add( "Sunday" );
                return weekDays;
            }
        }

        #region Helpers
        /// <summary>
        /// This always returns a date strictly after dateTime's day, at midnight. If dateTime
        /// already falls on the weekday, the result is the same weekday one week later, for example
        /// Monday gives the following Monday.
        /// </summary>
        protected virtual DateTime GetNextWeekDayAfter(DateTime dateTime, DayOfWeek weekday)
        {
            DateTime date = dateTime.Date;
            if (dateTime.DayOfWeek == weekday)
                date = date.AddDays(1.0);
            while (date.DayOfWeek != weekday)
                date = date.AddDays(1.0);
            return date;
        }

        /// <summary>
        /// Returns a boolean value indicating whether at least one day of the week is set to run.  The
        /// startdate/enddate may not be set.
        /// </summary>
        internal override bool IsConfigured
        {
            get
            {
                return MondaySchedule || TuesdaySchedule || WednesdaySchedule || ThursdaySchedule || FridaySchedule || SaturdaySchedule || SundaySchedule;
            }
        }
        #endregion

        /// <summary>
        /// Returns the last execution time.  This implementation is in 2 steps since we
        /// don't know what minute this schedule happens to run on, so we can't just count
        /// back from the day of the week or from the day of the month:
        /// 
        /// 1.) get next execution time, one week before the end date
        /// 2.) get next execution time, which will then be the last execution time
        /// </summary>
        /// <returns>DateTime of last executiojn time if this schedule has an end date, Null otherwise</returns>
        public override DateTime? GetLastExecutionTime()
        {
            DateTime? dtNextRunTime = null;
            DateTime? dtReturn = null;

            if (EndDate != null)
            {
                // First, back up one week and find next execution time...
                DateTime dtEndDate = LastTickOfDate((DateTime)EndDate);
                // Starting seven days before the last tick of the end date guarantees that at
                // least one occurrence of every selected weekday lies in the window, so the loop
                // below walks forward to the true last run.
                dtEndDate = dtEndDate.AddDays(-7);
                dtNextRunTime = GetNextRunTimeAfter(dtEndDate, true);
                int nMaxLoopCheck = 1000;
                int nLoopCheck = 0;
                // Each step uses considerEndDate = true, so the loop ends once the next run falls
                // past EndDate plus one day; dtReturn keeps the last run that was still inside.
                while (dtNextRunTime != null)
                {
                    // Max out at 1000 loops here, this is just a sanity check, something is off somewhere if we exceed 1000 while-loops
                    nLoopCheck++;
                    if (nLoopCheck > nMaxLoopCheck)
                    {
                        throw new ApplicationException(String.Format("WeekSchedule.GetLastExecutionTime() while-loop exceeded {0} iterations; ScheduleID={1}", nMaxLoopCheck, ScheduleID));
                    }

                    // Now that we're one week away from the end date, keep running GetNextRunTime until the end date is exceeded
                    dtReturn = dtNextRunTime;
                    dtNextRunTime = GetNextRunTimeAfter((DateTime)dtNextRunTime, true);
                }
            }
            // This branch is reached when no run was found in the final week, for example when no
            // weekday is selected. It then falls back to the last tick of the end date.
            if (dtReturn == null)
            {
                if (EndDate != null)
                {
                    // Our implementation here is only an approximation of this schedule's execution time!
                    dtReturn = LastTickOfDate((DateTime)EndDate);
                }
            }
            return dtReturn;
        }

        /// <summary>
        /// Returns the next time for a point that lies after the given base date/time.
        /// </summary>
        /// <param name="dateTime">Base date/time to run off of.</param>
        /// <param name="considerEndDate">If TRUE, GetNextRunTime only returns times within the schedule's startdate/enddate. 
        /// Set FALSE to generate a list of all times pass the end date.</param>
        /// <returns>The next date the schedule should occur. Null if schedule expects to never run again.</returns>
        public override DateTime? GetNextRunTimeAfter(DateTime dateTime, bool considerEndDate)
        {
            // Adding one tick turns the inclusive search into an exclusive one, so a run exactly
            // at dateTime is never returned again. Without it, repeated calls from a found run
            // time would return the same time forever.
            return GetNextRunTimeAfter_Inclusive(dateTime.AddTicks(1), considerEndDate); 
        }

        /// <summary>
        /// Given the supplied date, returns a date at which this WeekSchedule is anticipated to next occur (or null if
        /// schedule does not expect to occur again), given the following schedule rules:
        /// 1. Should only consider a run case if dateTime is equal to or greater than schedule's base start date.
        /// 2. Should only consider a run case if 1 or more timespans on our appropriate day schedule (daySchedule property)
        ///    equals or is greater than the specified dateTime.
        /// </summary>
        /// <param name="dateTime">Date/Time to run off of. If the calculated next start date is at this same time (or later in time),
        /// then the next run time will be the next scheduled sequence from this base date/time (the next scheduled sequence will be
        /// the next scheduled run on any of the chosen schedule days.</param>
        /// <param name="considerEndDate">If TRUE, GetNextRunTime only returns times within the schedule's startdate/enddate. 
        /// Set FALSE to generate a list of all times pass the end date.</param>
        /// <returns>The next date to run after the given date. Null if schedule expects to never run again.</returns>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {
            // First, ensure that dateTime is equal to or greater than our base start date
            if (StartDate != null)
            {
                // The search never starts before StartDate; earlier base times are clamped up to
                // it.
                if (dateTime < (DateTime)StartDate)
                {
                    dateTime = (DateTime)StartDate;
                }
            }

            DateTime? dtNextTime = null;

            if (IsConfigured)
            {
                if (MondaySchedule)
                {
                    DateTime? dtTimeFound = GetEarliestRunTime(dateTime, DayOfWeek.Monday, DaySchedule);
                    // A day whose search returns null never replaces an earlier found time. The
                    // first selected day seeds dtNextTime, even when its result is null.
                    if (dtNextTime == null || (dtTimeFound != null && dtTimeFound < dtNextTime))
                        dtNextTime = dtTimeFound;
                }
                if (TuesdaySchedule)
                {
                    DateTime? runTime = GetEarliestRunTime(dateTime, DayOfWeek.Tuesday, DaySchedule);
                    if (dtNextTime == null || (runTime != null && runTime < dtNextTime))
                        dtNextTime = runTime;
                }
                if (WednesdaySchedule)
                {
                    DateTime? runTime = GetEarliestRunTime(dateTime, DayOfWeek.Wednesday, DaySchedule);
                    if (dtNextTime == null || (runTime != null && runTime < dtNextTime))
                        dtNextTime = runTime;
                }
                if (ThursdaySchedule)
                {
                    DateTime? runTime = GetEarliestRunTime(dateTime, DayOfWeek.Thursday, DaySchedule);
                    if (dtNextTime == null || (runTime != null && runTime < dtNextTime))
                        dtNextTime = runTime;
                }
                if (FridaySchedule)
                {
                    DateTime? runTime = GetEarliestRunTime(dateTime, DayOfWeek.Friday, DaySchedule);
                    if (dtNextTime == null || (runTime != null && runTime < dtNextTime))
                        dtNextTime = runTime;
                }
                if (SaturdaySchedule)
                {
                    DateTime? runTime = GetEarliestRunTime(dateTime, DayOfWeek.Saturday, DaySchedule);
                    if (dtNextTime == null || (runTime != null && runTime < dtNextTime))
                        dtNextTime = runTime;
                }
                if (SundaySchedule)
                {
                    DateTime? runTime = GetEarliestRunTime(dateTime, DayOfWeek.Sunday, DaySchedule);
                    if (dtNextTime == null || (runTime != null && runTime < dtNextTime))
                        dtNextTime = runTime;
                }
            }

            // Finally, drop the run time if it lies past the end date
            if (EndDate != null)
            {
                // The end date is extended by one whole day, so any run up to and including
                // midnight after EndDate's value survives. For example, EndDate 2024-03-10 00:00
                // keeps a run at 2024-03-10 18:00 and also one at 2024-03-11 00:00.
                DateTime? dtBumpedEndDate = ((DateTime)EndDate).AddDays(1);
                if (considerEndDate && dtNextTime != null && dtBumpedEndDate != null)
                {
                    if (dtNextTime > dtBumpedEndDate)
                    {
                        dtNextTime = null;
                    }
                }
            }

            return dtNextTime;
        }

        /// <summary>
        /// Given the supplied date along with the week day of interest, will return the earliest time
        /// within the schedule specified, that is equal to or after the given date.
        /// </summary>
        /// <param name="dateTime">Base date to run off of.</param>
        /// <param name="dayOfWeekOfInterest">Day of the week to match the week schedule with.</param>
        /// <param name="weekDaySchedule">The week day schedule to check.</param>
        protected virtual DateTime? GetEarliestRunTime(DateTime dateTime, DayOfWeek dayOfWeekOfInterest, DaySchedule weekDaySchedule)
        {
            DateTime? dtEarliestRunTime = null;

            /***** Match base Date to day of week. Check run times of this day against supplied date/time *****/

            DateTime dtMatchingDay = dateTime.Date;
            if (dtMatchingDay.DayOfWeek == dayOfWeekOfInterest)
            {
                foreach (TimeSpan ts in weekDaySchedule.RunTimes)
                {
                    DateTime dtMatch = dtMatchingDay;
                    dtMatch += ts;
                    // Only run times at or after the base time count, so earlier slots on the same
                    // day are skipped.
                    if (dtMatch >= dateTime)
                    {
                        if (dtEarliestRunTime == null || dtMatch < dtEarliestRunTime)
                            dtEarliestRunTime = dtMatch;
                    }
                }
            }

            /***** If not a match (or nothing found on that day), get next week scheduled day and loop through all times. *****/

            if (dtMatchingDay.DayOfWeek != dayOfWeekOfInterest || dtEarliestRunTime == null)
            {
                dtMatchingDay = GetNextWeekDayAfter(dateTime, dayOfWeekOfInterest);

                foreach (TimeSpan ts in weekDaySchedule.RunTimes)
                {
                    DateTime dtMatch = dtMatchingDay;
                    dtMatch += ts;
                    // On any later day every run time is already past dateTime, so this check
                    // always passes there. With an empty RunTimes list the result stays null.
                    if (dtMatch >= dateTime)
                    {
                        if (dtEarliestRunTime == null || dtMatch < dtEarliestRunTime)
                            dtEarliestRunTime = dtMatch;
                    }
                }
            }

            return dtEarliestRunTime;
        }

        /// <summary>
        /// Returns True because WeekSchedule is inherently a recurring schedule type.
        /// </summary>
        public override bool IsRecurring
        {
            get
            {
                return true;
            }
        }

        internal override void ConvertDatesToUtc()
        {
            DaySchedule.ConvertDatesToUtc();
        }

        /// <summary>
        /// Gets True if the supplied Schedule is adequately equivalent to this Schedule.
        /// </summary>
        /// <param name="schedule">Schedule to examine.</param>
        public override bool EquivalentTo(Schedule schedule)
        {
            bool bEqual = false;

            // This casts based on ScheduleType, so any non-Weekly schedule simply compares as not
            // equal. A null schedule argument throws.
            if (schedule.ScheduleType == ScheduleType.Weekly)
            {
                WeekSchedule weekSchedule = (WeekSchedule)schedule;
                bEqual = (Equivalent(weekSchedule.DaySchedule, DaySchedule) &&
                    weekSchedule.SundaySchedule == SundaySchedule &&
                    weekSchedule.MondaySchedule == MondaySchedule &&
                    weekSchedule.TuesdaySchedule == TuesdaySchedule &&
                    weekSchedule.WednesdaySchedule == WednesdaySchedule &&
                    weekSchedule.ThursdaySchedule == ThursdaySchedule &&
                    weekSchedule.FridaySchedule == FridaySchedule &&
                    weekSchedule.SaturdaySchedule == SaturdaySchedule &&
                    Equivalent(weekSchedule.StartDate , StartDate) &&
                    Equivalent(weekSchedule.EndDate, EndDate));
            }
            
            return bEqual;
        }

        /// <summary>
        /// Creates an exact copy of the schedule, does not copy ScheduleID
        /// </summary>
        public override Schedule Copy()
        {
            // MemberwiseClone shares references with the original, so the DaySchedule is copied
            // separately. Without that copy, the original and the clone would share one
            // DaySchedule, and with it their start and end dates and run times.
            WeekSchedule schedule = (WeekSchedule)this.MemberwiseClone();
            if (this.DaySchedule != null)
                schedule.DaySchedule = (DaySchedule)this.DaySchedule.Copy();

            // The ID is stored on the new DaySchedule, so resetting it here does not touch the
            // original.
            schedule.ScheduleID = 0;

            return schedule;
        }
        
        /// <summary>
        /// Used to calculates mask for week schedule.
        /// </summary>
        public int CalculateMask()
        {
            List<byte> iWeekDays = new List<byte>();

            if (MondaySchedule)
                iWeekDays.Add(1);
            if (TuesdaySchedule)
                iWeekDays.Add(2);
            if (WednesdaySchedule)
                iWeekDays.Add(3);
            if (ThursdaySchedule)
                iWeekDays.Add(4);
            if (FridaySchedule)
                iWeekDays.Add(5);
            if (SaturdaySchedule)
                iWeekDays.Add(6);
            if (SundaySchedule)
                iWeekDays.Add(7);

            // The weekday numbers 1 to 7, Monday first, go through MonthSchedule's day mask logic,
            // so the mask reuses the month-day encoding.
            MonthSchedule m = new MonthSchedule();
            m.MonthDays = iWeekDays;
            return m.MonthDaysMask;
        }

        /// <summary>
        /// Given the relative start date (start date ignoring the day of week), the week schedule of interest,
        /// the end date (optional), and the time zone, sets up a week schedule 
        /// </summary>
        public virtual void SetWeekSchedule(DateTime startRunDateTime, DaysOfWeekConfig daysOfWeekConfig, DateTime? endDate, string timeZoneID, double? duration = null)
        {
            if (daysOfWeekConfig == null)
                throw new ArgumentNullException("daysOfWeekConfig");

            if (!daysOfWeekConfig.Validate())
                throw new WeekScheduleValidationException(WeekScheduleValidationException.ValidationErrorReason.NoWeekDaysSelected);

            if (endDate != null)
            {
                // The start is checked against the end date including its time of day, so a start
                // later on the same day as the end still fails.
                if (startRunDateTime > (DateTime) endDate)
                    throw new WeekScheduleValidationException(WeekScheduleValidationException.ValidationErrorReason.StartDateExceedsDoNotExecuteAfter);
            }

            // Set up day schedule
            this.DaySchedule.SetDaySchedule(startRunDateTime, DaySchedule.RunFrequency.OnceADay, null, endDate, timeZoneID);

            this.SaturdaySchedule = daysOfWeekConfig.SaturdaySchedule;
            this.SundaySchedule = daysOfWeekConfig.SundaySchedule;
            this.MondaySchedule = daysOfWeekConfig.MondaySchedule;
            this.TuesdaySchedule = daysOfWeekConfig.TuesdaySchedule;
            this.WednesdaySchedule = daysOfWeekConfig.WednesdaySchedule;
            this.ThursdaySchedule = daysOfWeekConfig.ThursdaySchedule;
            this.FridaySchedule = daysOfWeekConfig.FridaySchedule;

            // Only the date part is kept as the start date; the time of day is held by the
            // DaySchedule.
            this.StartDate = startRunDateTime.Date;
            this.EndDate = endDate;
        }

        /// <summary>
        /// Used so that when client creates a schedule, schedule controller will automatically adjust execution times of schedules from/to UTC correctly.
        /// </summary>
        public override void UpdateForUserTimeZone(string userTimeZone)
        {
            if (this.DaySchedule.StartDate != null)
            {
                DateTime dateTimeStartDate = ((DateTime)this.DaySchedule.StartDate).Date + (TimeSpan)this.DaySchedule.StartTime;

                // Convert this DateTime into a UTC DateTime...
                DateTime dateTimeUTC = TimeZoneInformation.ToUniversalTime(this.DaySchedule.TimeZoneID, dateTimeStartDate);

                // Now take this UTC DateTime and adjust it if need to go into another day.
                DateTime dateTimeStartDateConverted = TimeZoneInformation.FromUniversalTime(userTimeZone, dateTimeUTC);

                // Here, if the start date was bumped forward in time into the next day...bump our days of week forward one day.
                // If we were bumped to the previous day, however, bump our days of week back one.
                bool bBumped = false;
                DaysOfWeekConfig daysOfWeekConfig = new DaysOfWeekConfig(this);
                // If converting to the user's time zone moved the start onto another calendar day,
                // every selected weekday moves with it. For example, Monday 23:00 at UTC-5 becomes
                // Tuesday 04:00 UTC, so Monday becomes Tuesday.
                if (dateTimeStartDateConverted.Date > (DateTime)this.DaySchedule.StartDate)
                {
                    // A forward shift only happens when the start date moves across midnight. The
                    // shift is at most one day in either direction, because BumpByOneDay only
                    // accepts +1 or -1.
                    daysOfWeekConfig.BumpByOneDay(1);
                    bBumped = true;
                }
                else if (dateTimeStartDateConverted.Date < (DateTime)this.DaySchedule.StartDate)
                {
                    daysOfWeekConfig.BumpByOneDay(-1);
                    bBumped = true;
                }
                if (bBumped)
                {
                    // Update our days of week...
                    this.SaturdaySchedule = daysOfWeekConfig.SaturdaySchedule;
                    this.SundaySchedule = daysOfWeekConfig.SundaySchedule;
                    this.MondaySchedule = daysOfWeekConfig.MondaySchedule;
                    this.TuesdaySchedule = daysOfWeekConfig.TuesdaySchedule;
                    this.WednesdaySchedule = daysOfWeekConfig.WednesdaySchedule;
                    this.ThursdaySchedule = daysOfWeekConfig.ThursdaySchedule;
                    this.FridaySchedule = daysOfWeekConfig.FridaySchedule;
                }

                // Parse out the time of day from this converted time and use it when setting up our week schedule.
                this.DaySchedule.StartDate = dateTimeStartDateConverted.Date;
                this.DaySchedule.StartTime = dateTimeStartDateConverted.TimeOfDay;
                this.DaySchedule.TimeZoneID = userTimeZone;

                // Must explicitly set our run times here, setStartTime does not operate if RunTimes.Count != 0
                // Note that this method call resets both our startTime and our run Times collection.
                this.DaySchedule.SetRunTimes(new List<TimeSpan>() { (TimeSpan)this.DaySchedule.StartTime });
            }

            // Set our End Date using the Converted Version of Time
            if (this.DaySchedule.EndDate != null)
            {
                // First get our simple UTC conversion from whatever our time zone ID is to UTC
                DateTime dateTimeEndDateUTC = TimeZoneInformation.ToUniversalTime(this.TimeZoneID, (DateTime)this.DaySchedule.EndDate);

                // Now convert our UTC time back into our passed-in time zone ID.
                DateTime dateTimeEndDate = TimeZoneInformation.FromUniversalTime(userTimeZone, dateTimeEndDateUTC);

                // Set the new end date, including the new time zone ID.
                this.DaySchedule.EndDate = dateTimeEndDate;
            }

            // Finally, set our time zone ID.
            this.TimeZoneID = userTimeZone;
        }

        /// <summary>
        /// Given a user time zone, returns information on when/how the week schedule should execute, based on the user
        /// time zone.
        /// </summary>
        public WeekScheduleConfigSummary GetWeekScheduleSummary(string userTimeZone)
        {
            // First create a copy of this week schedule and adjust the copy to the user's time zone.
            WeekSchedule adjustedWeekSchedule = ScheduleHelper.DeepCopy<WeekSchedule>(this);
            adjustedWeekSchedule.UpdateForUserTimeZone(userTimeZone);

            // Then populate the summary outgoing structure with our adjusted day/start date/end date data
            DaysOfWeekConfig daysOfWeek = new DaysOfWeekConfig(adjustedWeekSchedule);
            DateTime runDateTimeAdjusted = (DateTime)adjustedWeekSchedule.StartDate + (TimeSpan)adjustedWeekSchedule.DaySchedule.StartTime;
            DateTime? endDateTimeAdjusted = null;
            if( adjustedWeekSchedule.EndDate != null )
                endDateTimeAdjusted = (DateTime)adjustedWeekSchedule.EndDate;
            return new WeekScheduleConfigSummary(daysOfWeek, runDateTimeAdjusted, endDateTimeAdjusted);
        }

        [Serializable]
        public class DaysOfWeekConfig : IEquatable<DaysOfWeekConfig>
        {
            #region Constructor
            public DaysOfWeekConfig()
            {}

            public DaysOfWeekConfig(WeekSchedule weekSchedule)
            {
                if (weekSchedule != null)
                {
                    this.SaturdaySchedule = weekSchedule.SaturdaySchedule;
                    this.SundaySchedule = weekSchedule.SundaySchedule;
                    this.MondaySchedule = weekSchedule.MondaySchedule;
                    this.TuesdaySchedule = weekSchedule.TuesdaySchedule;
                    this.WednesdaySchedule = weekSchedule.WednesdaySchedule;
                    this.ThursdaySchedule = weekSchedule.ThursdaySchedule;
                    this.FridaySchedule = weekSchedule.FridaySchedule;
                }
            }
            #endregion

            #region Properties
            public bool SaturdaySchedule { get; set; }
            public bool SundaySchedule { get; set; }
            public bool MondaySchedule { get; set; }
            public bool TuesdaySchedule { get; set; }
            public bool WednesdaySchedule { get; set; }
            public bool ThursdaySchedule { get; set; }
            public bool FridaySchedule { get; set; }
            #endregion

            #region Configurations
            /// <summary>
            /// Sets schedule so that only the given day of the week (as targeted from the Schedule Manager calendar display) is set to true, all
            /// other days of the week are set to false.
            /// </summary>
            public void SetScheduleByDayOfWeek(DayOfWeek dayOfWeek)
            {
                this.SaturdaySchedule = this.SundaySchedule = this.MondaySchedule = this.TuesdaySchedule = this.WednesdaySchedule = this.ThursdaySchedule = this.FridaySchedule = false;
                if (dayOfWeek == DayOfWeek.Friday)
                    this.FridaySchedule = true;
                else if (dayOfWeek == DayOfWeek.Monday)
                    this.MondaySchedule = true;
                else if (dayOfWeek == DayOfWeek.Saturday)
                    this.SaturdaySchedule = true;
                else if (dayOfWeek == DayOfWeek.Sunday)
                    this.SundaySchedule = true;
                else if (dayOfWeek == DayOfWeek.Thursday)
                    this.ThursdaySchedule = true;
                else if (dayOfWeek == DayOfWeek.Tuesday)
                    this.TuesdaySchedule = true;
                else if (dayOfWeek == DayOfWeek.Wednesday)
                    this.WednesdaySchedule = true;
            }

            /// <summary>
            /// Given a configuration of days of week, will bump the days by one day (either forward in time or backwards in time)
            /// </summary>
            /// <param name="dayOffset">Pass value 1 to move days forward by one day, and pass in -1 to move days back by one day.</param>
            public void BumpByOneDay(int dayOffset)
            {
                // Saturday is saved first because it is overwritten first in both directions. Its
                // saved value then fills the slot that closes the weekly cycle: Sunday when moving
                // forward, Friday when moving backward.
                bool bSaturday = SaturdaySchedule;
                // Any offset other than 1 or -1 leaves the days unchanged.
                if (dayOffset == 1)
                {
                    this.SaturdaySchedule = this.FridaySchedule;
                    this.FridaySchedule = this.ThursdaySchedule;
                    this.ThursdaySchedule = this.WednesdaySchedule;
                    this.WednesdaySchedule = this.TuesdaySchedule;
                    this.TuesdaySchedule = this.MondaySchedule;
                    this.MondaySchedule = this.SundaySchedule;
                    this.SundaySchedule = bSaturday;
                }
                else if (dayOffset == -1)
                {
                    this.SaturdaySchedule = this.SundaySchedule;
                    this.SundaySchedule = this.MondaySchedule;
                    this.MondaySchedule = this.TuesdaySchedule;
                    this.TuesdaySchedule = this.WednesdaySchedule;
                    this.WednesdaySchedule = this.ThursdaySchedule;
                    this.ThursdaySchedule = this.FridaySchedule;
                    this.FridaySchedule = bSaturday;
                }
            }

            /// <summary>
            /// Verifies that at least one day of the week is set to true.
            /// </summary>
            public bool Validate()
            {
                // At least one selected day is required. SetWeekSchedule rejects a config that has
                // none.
                if (SaturdaySchedule || SundaySchedule || MondaySchedule || TuesdaySchedule || WednesdaySchedule || ThursdaySchedule || FridaySchedule)
                    return true;
                else
                    return false;
            }

            public bool Equals(DaysOfWeekConfig other)
            {
                // Inside an instance method this is never null, so in practice only a null other
                // returns false here.
                if (this == null && other == null)
                    return true;
                if ((this == null && other != null) || (this != null && other == null))
                    return false;
                return (MondaySchedule == other.MondaySchedule && TuesdaySchedule == other.TuesdaySchedule && WednesdaySchedule == other.WednesdaySchedule && ThursdaySchedule == other.ThursdaySchedule && FridaySchedule == other.FridaySchedule && SaturdaySchedule == other.SaturdaySchedule && SundaySchedule == other.SundaySchedule) ;
            }
            #endregion
        }

        [Serializable]
        public class WeekScheduleConfigSummary
        {
            #region Constructor
            internal WeekScheduleConfigSummary(DaysOfWeekConfig daysOfWeek, DateTime runDateTimeAdjusted, DateTime? endDateTimeAdjusted)
            {
                this.DaysOfWeek = daysOfWeek;
                this.RunDateTimeAdjusted = runDateTimeAdjusted;
                this.EndDateTimeAdjusted = endDateTimeAdjusted;
            }
            #endregion

            #region Properties
            public DaysOfWeekConfig DaysOfWeek { get; private set; }
            public DateTime RunDateTimeAdjusted { get; private set; }
            public DateTime? EndDateTimeAdjusted { get; private set; }
            #endregion
        }
    }

    [Serializable]
    public class WeekScheduleValidationException : System.Exception
    {
        #region Constructors
        public WeekScheduleValidationException(ValidationErrorReason errorReason)
        {
            this.ErrorReason = errorReason;
        }
        #endregion

        #region Properties
        public ValidationErrorReason ErrorReason { get; private set; }

        public override string Message
        {
            get
            {
                return this.ErrorReason.ToString();
            }
        }
        #endregion

        public enum ValidationErrorReason
        {
            NoWeekDaysSelected,
            StartDateExceedsDoNotExecuteAfter
        }
    }
}

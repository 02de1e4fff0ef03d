/*
 * Runs a monthly schedule on selected days of the month, on the last day, or on the n-th weekday
 * of the month, with the times of day supplied by an AutomationDaySchedule held in DaySchedule.
 * SetMonthScheduleCommon and the time-zone conversion store the UTC start and end in private
 * properties. GetNextRunTimeAfter_Inclusive uses these to clamp the search and to cut off results
 * past the end. Local run times from the day schedule's TimeZoneRunTimes are placed on candidate
 * dates and converted to UTC, and the earliest one not before the search time is kept. Several
 * members cast DaySchedule to AutomationDaySchedule, so it must keep that type.
 */
using System;
using System.Data.Common;
using LANRITOR.Communication;
using System.Collections.ObjectModel;
using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling
{
    [Serializable()]
    public class AutomationMonthSchedule : MonthSchedule, IAutomationSchedule
    {
        /// <summary>
        /// UTC start; until it is set it holds DateTime.MinValue, so the search is not clamped.
        /// </summary>
        private DateTime StartRunDateTimeUtc { get; set; }
        /// <summary>
        /// UTC end; null means no limit in the end check.
        /// </summary>
        private DateTime? EndDateTimeUtc { get; set; }

        public AutomationMonthSchedule() : base() {} // Required for base to run

        // Override base
        public override DaySchedule DaySchedule
        {
            get
            {
                // Created lazily as an AutomationDaySchedule so that the casts elsewhere in this
                // class succeed; the setter accepts any DaySchedule.
                if (m_daySchedule == null)
                {
                    // Override DaySchedule
                    m_daySchedule = new AutomationDaySchedule();
                }
                return m_daySchedule;
            }
            set
            {
                m_daySchedule = value;
            }
        }

        /// <summary>
        /// Returns the earliest UTC run at or after dateTime, clamped to the UTC start, or null. In
        /// week-interval mode it tries the chosen weekday position in the current month and then in
        /// the next month. Otherwise it combines the next matching day for each entry of MonthDays
        /// with the last-day candidate. A result past EndDateTimeUtc is dropped when
        /// considerEndDate is set.
        /// </summary>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {
            if (dateTime < StartRunDateTimeUtc)
            {
                dateTime = StartRunDateTimeUtc;
            }
            DateTime? bestRunTimeUtc = null;

            // The local date of the search time decides which month and which days are tried.
            DateTime baseDateTime = TimeZoneInformation.FromUniversalTime(TimeZoneID, dateTime);
            if (IsConfigured)
            {
                if (WeekIntervalMode)
                {
                    // if n-th week day of the specific month
                    DateTime bestDate = GetSpecificWeekDayOfMonth(WeekIntervalModePositionIndex, WeekIntervalModeDayOfWeek, baseDateTime);
                    foreach (TimeSpan runTime in ((AutomationDaySchedule)DaySchedule).TimeZoneRunTimes)
                    {
                        DateTime utcRunTime = bestDate;
                        utcRunTime = utcRunTime + runTime;
                        DateTime proposedRunTime = TimeZoneInformation.ToUniversalTime(TimeZoneID, utcRunTime);

                        if (proposedRunTime >= dateTime)
                        {
                            if (bestRunTimeUtc == null || proposedRunTime < bestRunTimeUtc.Value)
                            {
                                bestRunTimeUtc = proposedRunTime;
                            }
                        }
                    }
                    // When no run time on this month's date qualifies, the occurrences of that
                    // weekday in the month are counted, and the search moves to the same position
                    // and weekday in the following month.
                    if (bestRunTimeUtc == null)
                    {
                        // Month with less than 5 X day of week (Thursday for example)
                        int numOfWeeks = 0;
                        int daysInBestDateMonth = DateTime.DaysInMonth(bestDate.Year, bestDate.Month);
                        for (int i = 0; i < daysInBestDateMonth; i++)
                        {
                            DateTime tmpDt = new DateTime(bestDate.Year, bestDate.Month, i + 1);
                            if (tmpDt.DayOfWeek == bestDate.DayOfWeek)
                            {
                                numOfWeeks++;
                            }
                        }

                        if (numOfWeeks <= 4)
                        {
                            bestDate = GetSpecificWeekDayOfMonth(WeekIntervalModePositionIndex, bestDate.DayOfWeek, bestDate.AddMonths(1));
                        }

                        if (numOfWeeks > 4)
                        {
                            bestDate = GetSpecificWeekDayOfMonth(WeekIntervalModePositionIndex, bestDate.DayOfWeek, bestDate.AddMonths(1));
                        }
                        foreach (TimeSpan runTime in ((AutomationDaySchedule)DaySchedule).TimeZoneRunTimes)
                        {
                            DateTime utcRunTime = bestDate;
                            utcRunTime = utcRunTime + runTime;
                            DateTime proposedRunTime = TimeZoneInformation.ToUniversalTime(TimeZoneID, utcRunTime);

                            if (proposedRunTime >= dateTime)
                            {
                                if (bestRunTimeUtc == null || proposedRunTime < bestRunTimeUtc.Value)
                                {
                                    bestRunTimeUtc = proposedRunTime;
                                }
                            }
                        }
                    }
                }
                else
                {
                    //week interval mode OFF
                    //Last day of month first
                    DateTime? lastDayOfMonthDateTimeUtc = GetLastDayOfMonthRunTime(dateTime);

                    // The last-day candidate has already been computed and is merged at the end;
                    // bestDate is the local search date from which each month day is looked up.
                    DateTime bestDate = TimeZoneInformation.FromUniversalTime(TimeZoneID, dateTime);

                    foreach (byte day in MonthDays)
                    {
                        // GetNextDayOfMonthAfter places the selected day relative to the local
                        // search date, and each run time on that day is converted to UTC and
                        // compared with dateTime.
                        DateTime bestTime = GetNextDayOfMonthAfter(bestDate, day);
                        foreach (TimeSpan runTime in ((AutomationDaySchedule)DaySchedule).TimeZoneRunTimes)
                        {
                            DateTime utcRunTime = bestTime;
                            utcRunTime = utcRunTime + runTime;
                            DateTime proposedRunTime = TimeZoneInformation.ToUniversalTime(TimeZoneID, utcRunTime);

                            if (proposedRunTime >= dateTime)
                            {
                                if (bestRunTimeUtc == null || proposedRunTime < bestRunTimeUtc.Value)
                                {
                                    bestRunTimeUtc = proposedRunTime;
                                }
                            }
                        }

                        // Check next month
                        if (bestRunTimeUtc == null)
                        {
                            // The next-month retry starts from the following local day. It runs
                            // only while no candidate has been found for any month day processed
                            // so far.
                            DateTime nextMonthBestDate = bestDate.AddDays(1);

                            bestTime = GetNextDayOfMonthAfter(nextMonthBestDate, day);
                            foreach (TimeSpan runTime in ((AutomationDaySchedule)DaySchedule).TimeZoneRunTimes)
                            {
                                DateTime utcRunTime = bestTime;
                                utcRunTime = utcRunTime + runTime;
                                DateTime proposedRunTime = TimeZoneInformation.ToUniversalTime(TimeZoneID, utcRunTime);

                                if (proposedRunTime >= dateTime)
                                {
                                    if (bestRunTimeUtc == null || proposedRunTime < bestRunTimeUtc.Value)
                                    {
                                        bestRunTimeUtc = proposedRunTime;
                                    }
                                }
                            }
                        }
                    }

                    // The last-day candidate replaces the month-day result only when it is
                    // earlier, and it stands alone when no month day produced a candidate.
                    if (bestRunTimeUtc != null && lastDayOfMonthDateTimeUtc != null)
                    {
                        // compare last day of month to another result
                        if (lastDayOfMonthDateTimeUtc < bestRunTimeUtc)
                        {
                            bestRunTimeUtc = lastDayOfMonthDateTimeUtc;
                        }
                    }
                    else if (bestRunTimeUtc == null && lastDayOfMonthDateTimeUtc != null)
                    {
                        //only set last day time when it is the last best time
                        bestRunTimeUtc = lastDayOfMonthDateTimeUtc;
                    }
                }
            }

            // A missing UTC end becomes DateTime.MaxValue; the cut-off also requires EndDate to be
            // set.
            DateTime endDateUtc = this.EndDateTimeUtc != null ? EndDateTimeUtc.Value : DateTime.MaxValue;

            if (considerEndDate &&
                    bestRunTimeUtc != null &&
                    EndDate != null &&
                    bestRunTimeUtc > endDateUtc)
            {
                bestRunTimeUtc = null;
            }
            return bestRunTimeUtc;
        }

        /// <summary>
        /// Stores the zone, the trimmed UTC start and the UTC end, then sets up the day schedule
        /// for a single daily run. A duration becomes a stop time of day that can pass 24 hours,
        /// because TimeSpan addition does not wrap: a 22:00 start with 4 hours gives 26:00.
        /// </summary>
        protected override void SetMonthScheduleCommon(DateTime startDate, DateTime? endDate,
            string timeZoneID, double? durationInHours = null)
        {
            TimeZoneID = timeZoneID;

            DateTime trimStartDate = startDate.TrimMilliseconds();
            StartRunDateTimeUtc = TimeZoneInformation.ToUniversalTime(this.TimeZoneID, trimStartDate);

            if (endDate.HasValue)
            {
                EndDateTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, endDate.Value);
            }
            
            TimeSpan? actualStopTime = null;
            if (durationInHours != null)
            {
                TimeSpan duration = TimeSpan.FromHours(durationInHours.Value);
                actualStopTime = startDate.TimeOfDay.Add(duration);
            }
            this.DaySchedule.SetDaySchedule(startDate, Scheduling.DaySchedule.RunFrequency.OnceADay, actualStopTime, endDate, timeZoneID);

            // StartDate keeps only the local date; the time of day is held by
            // DaySchedule.StartTime, which DeepCopy adds back.
            this.StartDate = startDate.Date;
            this.EndDate = endDate;
        }

        /// <summary>
        /// Returns the next last-day-of-month run in UTC, or null when RunOnLastDay is off. When
        /// the local search date already is the date returned by GetLastDayOfMonthForDateTime, only
        /// run times strictly later than the current local time of day count, so a run time equal
        /// to it moves the run to the next month. On any other day, the first entry of
        /// TimeZoneRunTimes is used.
        /// </summary>
        protected override DateTime? GetLastDayOfMonthRunTime(DateTime dateTime)
        {
            DateTime dateTimeCurrentTime = TimeZoneInformation.FromUniversalTime(TimeZoneID, dateTime);
            DateTime? lastDayOfEveryMonthAfter = null;

            if (RunOnLastDay)
            {

                //compare last day month dates between StartRunDate date and dateTime
                //if last day of month has passed, 
                lastDayOfEveryMonthAfter = GetLastDayOfMonthForDateTime(dateTimeCurrentTime);

                //get last day of each month
                //set last day of every month after DateTime
                ReadOnlyCollection<TimeSpan> timeZoneRunTimes = null;

                timeZoneRunTimes = ((AutomationDaySchedule)DaySchedule).TimeZoneRunTimes;

                    //get best time
                    TimeSpan bestTime = TimeSpan.MaxValue;
                    //for last day of month we can take only timeOfDay from DateTime ( Timespan )
                    //then we proceed and compare only day number previously calculated from last day of month
                    if (lastDayOfEveryMonthAfter.Value.Day == dateTimeCurrentTime.Day)
                    {
                        foreach (TimeSpan runTime in timeZoneRunTimes)
                        {
                            if (runTime > dateTimeCurrentTime.TimeOfDay && runTime < bestTime)
                            {
                                bestTime = runTime;
                            }
                        }

                    }
                    else if (timeZoneRunTimes.Count > 0) //else take first from count range
                    {
                        bestTime = timeZoneRunTimes[0];
                    }

                    //if last day month not set, take next month and proceed
                    if (bestTime == TimeSpan.MaxValue)
                    {

                        DateTime nextMonthDate = dateTimeCurrentTime.AddMonths(1);
                        lastDayOfEveryMonthAfter = GetLastDayOfMonthForDateTime(nextMonthDate);

                        //get first time availible on next month
                        if (timeZoneRunTimes.Count > 0)
                        {
                            bestTime = timeZoneRunTimes[0];
                        }
                    }

                    //set last day and proceed

                    DateTime lastDayUtc = lastDayOfEveryMonthAfter.Value + bestTime;
                    // The local last-day instant plus the chosen time is converted to UTC, and the
                    // result replaces the local date as the returned value.
                    DateTime lastDayTimeZone = TimeZoneInformation.ToUniversalTime(TimeZoneID, lastDayUtc);

                    lastDayOfEveryMonthAfter = lastDayTimeZone;
                }

            return lastDayOfEveryMonthAfter;
        }

        /// <summary>
        /// Compares the day mask, the last-day flag, the week-position settings, the day schedule,
        /// and the local start and end dates. The UTC start and end and the time zone are not part
        /// of the comparison.
        /// </summary>
        public override bool EquivalentTo(Schedule schedule)
        {
            bool equivalent = false;

            // Only a Monthly schedule that is an AutomationMonthSchedule can be equivalent; any
            // other Monthly type is reported as not equivalent.
            AutomationMonthSchedule automationMonthSchedule = schedule as AutomationMonthSchedule;
            if (schedule.ScheduleType == ScheduleType.Monthly && automationMonthSchedule != null)
            {

                equivalent = (automationMonthSchedule.m_monthDaysMask == this.m_monthDaysMask &&
                    automationMonthSchedule.RunOnLastDay == this.RunOnLastDay &&
                    Schedule.Equivalent(automationMonthSchedule.DaySchedule, this.DaySchedule) &&
                    automationMonthSchedule.WeekIntervalMode == this.WeekIntervalMode &&
                    automationMonthSchedule.WeekIntervalModePositionIndex == this.WeekIntervalModePositionIndex &&
                    automationMonthSchedule.WeekIntervalModeDayOfWeek == this.WeekIntervalModeDayOfWeek &&
                    Schedule.Equivalent(automationMonthSchedule.StartDate, this.StartDate) &&
                    Schedule.Equivalent(automationMonthSchedule.EndDate, this.EndDate));
            }

            return equivalent;
        }

        /// <summary>
        /// After the shallow clone, the day schedule is replaced by its own Copy, so the two
        /// schedules do not share one DaySchedule object; the cast requires that Copy to return an
        /// AutomationDaySchedule.
        /// </summary>
        public override Schedule Copy()
        {
            AutomationMonthSchedule copy = (AutomationMonthSchedule)this.MemberwiseClone();

            if (this.DaySchedule != null)
            {
                copy.DaySchedule = (AutomationDaySchedule)this.DaySchedule.Copy();
            }
            else
            {
                copy.DaySchedule = null;
            }

            copy.ScheduleID = 0;

            return copy;
        }

        /// <summary>
        /// Rebuilds the schedule through SetMonthSchedule from the local start date plus the day
        /// schedule's start time, the end date and the zone. StartDate and DaySchedule.StartTime
        /// must have values. Outside week mode, MonthDays[0] is read when RunOnLastDay is off, so
        /// at least one month day must be selected.
        /// </summary>
        public Schedule DeepCopy()
        {
            AutomationMonthSchedule copy = new AutomationMonthSchedule();
            DateTime startRunDateTime = this.StartDate.Value + this.DaySchedule.StartTime.Value;

            if (this.WeekIntervalMode == true)
            {
                copy.SetMonthSchedule(startRunDateTime, (WeekOfMonth)this.WeekIntervalModePositionIndex, this.WeekIntervalModeDayOfWeek, this.EndDate, this.TimeZoneID);
            }
            else
            {
                // The last day (32) sets RunOnLastDay; every selected month day is then carried over.
                copy.SetMonthSchedule(startRunDateTime, this.RunOnLastDay ? LastDayOfTheMonth : this.MonthDays[0], this.EndDate, this.TimeZoneID);
                copy.MonthDays = this.MonthDays;
            }
            copy.ScheduleID = 0;

            return copy;
        }

        /// <summary>
        /// Builds a plain MonthSchedule from the UTC start and end with TimeZoneIDUTC, keeping
        /// either the week position or the month days.
        /// </summary>
        public Schedule ConvertToLegacySchedule()
        {
            MonthSchedule monthSchedule = new MonthSchedule();

            if (this.WeekIntervalMode == true)
            {
                monthSchedule.SetMonthSchedule(this.StartRunDateTimeUtc, (WeekOfMonth)this.WeekIntervalModePositionIndex, this.WeekIntervalModeDayOfWeek, this.EndDateTimeUtc, TimeZoneIDUTC);
            }
            else
            {
                monthSchedule.SetMonthSchedule(this.StartRunDateTimeUtc, this.RunOnLastDay ? LastDayOfTheMonth : this.MonthDays[0], this.EndDateTimeUtc, TimeZoneIDUTC);
                monthSchedule.MonthDays = this.MonthDays;
            }

            return monthSchedule;
        }

        /// <summary>
        /// Sets the new zone and lets the day schedule recompute its UTC fields. It then derives
        /// this schedule's UTC start and end from the day schedule's local start and end. A null or
        /// empty zone changes nothing.
        /// </summary>
        public override void ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone(string timeZoneForReplacement)
        {
            if (string.IsNullOrEmpty(timeZoneForReplacement) == false)
            {
                this.TimeZoneID = timeZoneForReplacement;

                this.DaySchedule.ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone(timeZoneForReplacement);

                //set start run date again for month ordinal day schedule
                if (this.DaySchedule.StartDate.HasValue)
                {
                    //start run datetimeutc is actually withing this instance, not within DaySchedule object but still uses converted values from daySchedule
                    DateTime startRunDateTime = this.DaySchedule.StartDate.Value.Date + this.DaySchedule.StartTime.Value;
                    // The day schedule's TimeZoneID is read here, so the new zone applies only if
                    // the conversion above has set it, as AutomationDaySchedule does;
                    // DaySchedule.StartTime must have a value.
                    StartRunDateTimeUtc = TimeZoneInformation.ToUniversalTime(this.DaySchedule.TimeZoneID, startRunDateTime);
                }

                if (this.DaySchedule.EndDate.HasValue)
                {
                    //end datetimeutc is actually withing this instance, not within DaySchedule object but still uses converted values from daySchedule
                    EndDateTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, this.DaySchedule.EndDate.Value);
                }
            }
        }
    }
}

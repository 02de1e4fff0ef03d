/*
 * Builds and evaluates a weekly automation schedule. SetWeekSchedule validates its input, stores
 * the chosen weekdays, turns the local start and end into UTC fields and configures an
 * AutomationDaySchedule whose run times of day drive the search. GetNextRunTimeAfter_Inclusive
 * asks GetEarliestRunTime once per selected weekday, keeps the earliest UTC result and drops it if
 * it lies past the end date. TimeZoneID is shared state that every local/UTC conversion reads, so
 * it must be set before lookups. Copy, DeepCopy and ConvertToLegacySchedule derive new schedules
 * from the current settings, and the time-zone method re-derives the UTC fields.
 */
using LANRITOR.Common;
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling
{
    /// <summary>
    /// Semantic info
    /// - To schedule just an hour in the day, provide a non-null duration in hours
    /// </summary>
    [Serializable]
    public class AutomationWeekSchedule : WeekSchedule, IAutomationSchedule
    {
        public AutomationWeekSchedule() : base() 
        {
        }

        /// <summary>
        /// Set by SetWeekSchedule to the local start, with milliseconds trimmed, converted to UTC
        /// through TimeZoneID. GetNextRunTimeAfter_Inclusive never searches before it.
        /// </summary>
        public DateTime StartRunDateTimeUtc { get; set; }
        /// <summary>
        /// UTC form of the local end date. SetWeekSchedule assigns it only when an end date is
        /// given; otherwise it keeps its previous value.
        /// </summary>
        public DateTime? EndDateTimeUtc { get; set; }

        /// <summary>
        /// Created on first read as an AutomationDaySchedule, because GetEarliestRunTime casts the
        /// day schedule to that type to read TimeZoneRunTimes. Assigning another DaySchedule type
        /// through the setter makes that cast throw InvalidCastException.
        /// </summary>
        public override DaySchedule DaySchedule
        {
            get
            {
                if (daySchedule == null)
                {
                    daySchedule = new AutomationDaySchedule();
                }
                return daySchedule;
            }
            set
            {
                daySchedule = value;
            }
        }

        /// <summary>
        /// startRunDateTime and endDate are local times in timeZoneID. All validation happens
        /// before any field is assigned, so a throw leaves the schedule unchanged.
        /// </summary>
        public override void SetWeekSchedule(DateTime startRunDateTime, DaysOfWeekConfig daysOfWeekConfig, DateTime? endDate, string timeZoneID, double? durationInHours = null) 
        {
            #region Validation
            //------------------------------------------------------------------
            // Check if all params are valid
            //------------------------------------------------------------------
            if (daysOfWeekConfig == null) 
            { 
                throw new ArgumentNullException("daysOfWeekConfig"); 
            }

            if (!daysOfWeekConfig.Validate())
            {
                throw new WeekScheduleValidationException(WeekScheduleValidationException.ValidationErrorReason.NoWeekDaysSelected);
            }

            // An end date equal to the start passes; only a start strictly later than endDate is
            // rejected.
            if (endDate != null && startRunDateTime > endDate.Value)
            {
                throw new WeekScheduleValidationException(WeekScheduleValidationException.ValidationErrorReason.StartDateExceedsDoNotExecuteAfter);
            }
            
            #endregion

            // Assigned before the conversions below, which all read TimeZoneID.
            TimeZoneID = timeZoneID;

            // This value is still local time with the milliseconds removed; the next line produces
            // the UTC form.
            DateTime runTimeDateTimeUtc = SchedulingExtensions.TrimMilliseconds(startRunDateTime);
            StartRunDateTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, runTimeDateTimeUtc);
            
            if (endDate != null)
            {
                EndDateTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, endDate.Value);
            }

            TimeSpan? endTime = null;
            // The end time is the local start time of day plus the duration, with no wrap at
            // midnight: 09:30 with 2.5 hours gives 12:00, while 22:00 with 3 hours gives
            // 1.01:00:00. Without a duration, endTime stays null.
            if(durationInHours.HasValue)//If duration was provided, then calculate the endTime
            {
                TimeSpan duration = TimeSpan.FromHours(durationInHours.Value);
                endTime = startRunDateTime.TimeOfDay.Add(duration);
            }

            // The day schedule receives the local start, not the UTC one, and runs once a day.
            DaySchedule.SetDaySchedule(startRunDateTime, DaySchedule.RunFrequency.OnceADay, endTime, endDate, timeZoneID);

            SaturdaySchedule = daysOfWeekConfig.SaturdaySchedule;
            SundaySchedule = daysOfWeekConfig.SundaySchedule;
            MondaySchedule = daysOfWeekConfig.MondaySchedule;
            TuesdaySchedule = daysOfWeekConfig.TuesdaySchedule;
            WednesdaySchedule = daysOfWeekConfig.WednesdaySchedule;
            ThursdaySchedule = daysOfWeekConfig.ThursdaySchedule;
            FridaySchedule = daysOfWeekConfig.FridaySchedule;
            // StartDate keeps only the local calendar date, and EndDate keeps the local endDate as
            // given for the end-date check in GetNextRunTimeAfter_Inclusive.
            StartDate = startRunDateTime.Date;
            EndDate = endDate;
        }

        /// <summary>
        /// dateTime is a UTC instant. The result is the earliest selected-weekday run at or after
        /// it, and never before StartRunDateTimeUtc. It is null when IsConfigured is false, when no
        /// candidate is found, or when the run falls past the end date while considerEndDate is
        /// true.
        /// </summary>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {
            if (dateTime < StartRunDateTimeUtc)
            {
                dateTime = StartRunDateTimeUtc; //We need to get the correct date NEXT weekday, for example if the weekly schedule is configured for Tuesday 09:00h Local Time, and 'right now' is Monday 16:00 local time, we must calculate next run time for the NEXT Tuesday
            }

            DateTime? runTime = null;
            if (IsConfigured)
            {
                // Each selected weekday yields its own earliest candidate and the smallest wins.
                // With Tuesday and Thursday selected and dateTime on a Wednesday, Tuesday yields
                // next week's run and Thursday this week's run, so Thursday's is kept.
                if (MondaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Monday, DaySchedule);
                    // While runTime is still null, the day's result is taken even when it is null,
                    // so a later weekday with a value can still fill it. Each weekday block below
                    // follows the same pattern.
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
                if (TuesdaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Tuesday, DaySchedule);
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
                if (WednesdaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Wednesday, DaySchedule);
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
                if (ThursdaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Thursday, DaySchedule);
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
                if (FridaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Friday, DaySchedule);
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
                if (SaturdaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Saturday, DaySchedule);
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
                if (SundaySchedule)
                {
                    DateTime? nextRunTimeForDay = GetEarliestRunTime(dateTime, DayOfWeek.Sunday, DaySchedule);
                    if (!runTime.HasValue
                        || (nextRunTimeForDay.HasValue && nextRunTimeForDay.Value < runTime))
                    {
                        runTime = nextRunTimeForDay;
                    }
                }
            }
            // EndDate is the local date as stored, so runTime is converted from UTC to local time
            // before the comparison.
            DateTime? endDateConsideringSchedule = EndDate;

            if (endDateConsideringSchedule != null)
            {
                endDateConsideringSchedule = endDateConsideringSchedule.Value.AddDays(1);//so the last day also gets run
                // With EndDate on day D, the limit is D+1 at 00:00 local. A run at D 09:00 is
                // kept, a run at D+1 09:00 is dropped, and a run exactly at that midnight is kept
                // because the test is strictly greater.
                if (considerEndDate && runTime.HasValue && endDateConsideringSchedule.HasValue)
                {
                    if (TimeZoneInformation.FromUniversalTime(TimeZoneID, runTime.Value) > endDateConsideringSchedule)
                    {
                        runTime = null;
                    }
                }
            }

            return runTime;
        }

        /// <summary>
        /// Finds the earliest run on the given weekday at or after the UTC dateTime. When the local
        /// date is that weekday, today is tried first. If the local date is another day, or every
        /// run time today has passed, the date from GetNextWeekDayAfter is tried. Each candidate is
        /// a local date plus a run time of day, converted to UTC before it is compared.
        /// </summary>
        protected override DateTime? GetEarliestRunTime(DateTime dateTime, DayOfWeek dayOfWeekOfInterest, DaySchedule weekDaySchedule)
        {
            DateTime? runTime = null;

            DateTime dateTimeInTimeZone = TimeZoneInformation.FromUniversalTime(TimeZoneID, dateTime);
            DateTime dateTimeInTimeZone_date = dateTimeInTimeZone.Date;
            if (dateTimeInTimeZone_date.DayOfWeek == dayOfWeekOfInterest)
            {
                foreach (TimeSpan runTimeTimeSpan in ((AutomationDaySchedule)weekDaySchedule).TimeZoneRunTimes)//Loop through all run times for that day
                {
                    DateTime candidateRunTime_dto = dateTimeInTimeZone_date.Date;
                    candidateRunTime_dto = candidateRunTime_dto.Add(runTimeTimeSpan);//This run time corresponds to legacy code localtime variable
                    DateTime candidateRunTime_dto_Utc = TimeZoneInformation.ToUniversalTime(TimeZoneID, candidateRunTime_dto);//And this is the 'Utc representation of the local time' variable, local_time_Utc_representation in legacy code
                    // The >= makes the search inclusive, so a run exactly at dateTime is returned.
                    if (candidateRunTime_dto_Utc >= dateTime)
                    {
                        if (runTime == null || (candidateRunTime_dto_Utc < runTime.Value))
                        {
                            runTime = candidateRunTime_dto_Utc;
                        }
                    }
                }
            }

            // Example: it is Monday 16:00 local and the only run time is 09:00. Today's 09:00 is
            // before dateTime, so runTime stays null, and 09:00 on the date GetNextWeekDayAfter
            // gives for Monday is checked.
            if (dateTimeInTimeZone_date.DayOfWeek != dayOfWeekOfInterest || runTime == null)
            {
                dateTimeInTimeZone_date = GetNextWeekDayAfter(dateTimeInTimeZone, dayOfWeekOfInterest);//In legacy code, this is named simply as 'next_weekday_local_time'
                foreach (TimeSpan runTimeTimeSpan in ((AutomationDaySchedule)weekDaySchedule).TimeZoneRunTimes)//Loop through all run times for that day
                {
                    DateTime candidateRunTime_dto = dateTimeInTimeZone_date.Date;
                    candidateRunTime_dto = candidateRunTime_dto.Add(runTimeTimeSpan);//This run time corresponds to legacy code localtime variable
                    DateTime candidateRunTime_dto_Utc = TimeZoneInformation.ToUniversalTime(TimeZoneID, candidateRunTime_dto);//And this is the 'Utc representation of the local time' variable, local_time_Utc_representation in legacy code
                    if (candidateRunTime_dto_Utc >= dateTime)
                    {
                        if (runTime == null || (candidateRunTime_dto_Utc < runTime.Value))
                        {
                            runTime = candidateRunTime_dto_Utc;
                        }
                    }
                }
            }

            return runTime;
        }

        /// <summary>
        /// Only a Weekly schedule that is an AutomationWeekSchedule can be equivalent; any other
        /// weekly type is reported as not equivalent. The UTC fields and the time zone are not
        /// compared.
        /// </summary>
        public override bool EquivalentTo(Schedule schedule)
        {
            bool equivalent = false;
            
            AutomationWeekSchedule weekSchedule = schedule as AutomationWeekSchedule;
            if (schedule.ScheduleType == ScheduleType.Weekly && weekSchedule != null)
            {
                // Apart from the day schedule and the weekday flags, only the local StartDate and
                // EndDate are compared, each through Schedule.Equivalent.
                equivalent = Schedule.Equivalent(weekSchedule.DaySchedule,DaySchedule)
                            && weekSchedule.SaturdaySchedule == this.SaturdaySchedule
                            && weekSchedule.SundaySchedule == this.SundaySchedule
                            && weekSchedule.MondaySchedule == this.MondaySchedule
                            && weekSchedule.TuesdaySchedule == this.TuesdaySchedule
                            && weekSchedule.WednesdaySchedule == this.WednesdaySchedule
                            && weekSchedule.ThursdaySchedule == this.ThursdaySchedule
                            && weekSchedule.FridaySchedule == this.FridaySchedule
                            && Schedule.Equivalent(weekSchedule.StartDate, this.StartDate)
                            && Schedule.Equivalent(weekSchedule.EndDate, this.EndDate);
            }
            return equivalent;

        }

        /// <summary>
        /// Copies all fields shallowly, then replaces the copy's day schedule with the result of
        /// DaySchedule.Copy and resets ScheduleID to 0. Reading DaySchedule here also creates one
        /// on this instance if none existed.
        /// </summary>
        public override Schedule Copy() 
        {
            AutomationWeekSchedule schedule = (AutomationWeekSchedule)this.MemberwiseClone();
            if (this.DaySchedule != null)
            {
                schedule.DaySchedule = (AutomationDaySchedule)this.DaySchedule.Copy();
            }
            schedule.ScheduleID = default(int);
            return schedule;
        }

        /// <summary>
        /// Rebuilds a copy through SetWeekSchedule from the local start date plus the day
        /// schedule's start time, the weekday flags, EndDate and TimeZoneID, so the UTC fields are
        /// recomputed and validation runs again. No duration is passed, so the copy's day schedule
        /// gets no end time. StartDate and StartTime must both have values, or .Value throws.
        /// </summary>
        public Schedule DeepCopy()
        {
            var schedule = new AutomationWeekSchedule();

            var daysOfWeekConfig = new DaysOfWeekConfig(this);
            schedule.SetWeekSchedule(StartDate.Value + DaySchedule.StartTime.Value, daysOfWeekConfig, EndDate, TimeZoneID);
            schedule.ScheduleID = default(int);

            return schedule;
        }

        /// <summary>
        /// Builds a base WeekSchedule with the same weekday flags from the stored UTC start and
        /// end, passing TimeZoneIDUTC instead of TimeZoneID.
        /// </summary>
        public Schedule ConvertToLegacySchedule()
        {
            var result = new WeekSchedule();

            var daysOfWeekConfig = new DaysOfWeekConfig(this);

            result.SetWeekSchedule(StartRunDateTimeUtc, daysOfWeekConfig, EndDateTimeUtc, TimeZoneIDUTC);

            return result;
        }

        /// <summary>
        /// A null or empty zone leaves everything unchanged. Otherwise the zone and the day
        /// schedule are updated first, then the UTC start and end are recomputed from the day
        /// schedule's local start date, start time and end date. For instance, a 09:00 local start
        /// stays 09:00 but maps to a different UTC instant.
        /// </summary>
        public override void ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone(string timeZoneForReplacement)
        {
            if (string.IsNullOrEmpty(timeZoneForReplacement))
            {
                return;
            }

            this.TimeZoneID = timeZoneForReplacement;

            daySchedule.ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone(timeZoneForReplacement);

            if (this.DaySchedule.StartDate.HasValue)
            {
                var localizedStartRunDateTime = this.DaySchedule.StartDate.Value.Date + this.DaySchedule.StartTime.Value;
                this.StartRunDateTimeUtc = TimeZoneInformation.ToUniversalTime(this.DaySchedule.TimeZoneID, localizedStartRunDateTime);
            }

            if (this.DaySchedule.EndDate.HasValue)
            {
                // The end uses this.TimeZoneID, while the start above uses the day schedule's
                // TimeZoneID.
                this.EndDateTimeUtc = TimeZoneInformation.ToUniversalTime(this.TimeZoneID, this.DaySchedule.EndDate.Value);
            }
        }
    }
}

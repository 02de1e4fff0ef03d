/*
 * Extends the day schedule with UTC copies of the start and the end. It turns the local start
 * time, interval and end time into lists of run times of day, and searches those lists for the
 * next UTC run. SetDaySchedule passes the local values to the base implementation and then fills
 * the UTC fields; ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone recomputes the
 * UTC fields for another zone. RunTimes reports UTC times of day and TimeZoneRunTimes reports
 * local ones, which GetNextRunTimeAfter_Inclusive places on calendar days and converts to UTC. In
 * interval mode both lists read StartDate.Value, so a start date must be set first.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LANRITOR.Communication;
using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling
{
    [Serializable()]
    public class AutomationDaySchedule : DaySchedule, IAutomationSchedule
    {
        /// <summary>
        /// UTC time of day of the start, taken from the same converted instant as StartDateUtc
        /// whenever SetDaySchedule or the time-zone conversion sets that field.
        /// </summary>
        public TimeSpan? StartTimeUtc { get; set; }

        /// <summary>
        /// UTC time of day of the last run. When it falls before StartTimeUtc it carries an extra
        /// 24 hours, so a UTC start of 22:00 with a last run at 02:00 UTC is stored as 26:00.
        /// </summary>
        public TimeSpan? EndTimeUtc { get; set; }

        /// <summary>
        /// Full UTC start date and time. GetNextRunTimeAfter_Inclusive moves any earlier search
        /// time up to it, and the legacy conversion uses it as the start.
        /// </summary>
        public DateTime? StartDateUtc { get; set; }

        /// <summary>
        /// UTC conversion of the end date exactly as it was passed in, not of the 23:59:59 value
        /// that SetDaySchedule writes into EndDate.
        /// </summary>
        public DateTime? EndDateUtc { get; set; }

        public AutomationDaySchedule() : base() { } // Required for base to run

        /// <summary>
        /// In interval mode, steps from the local start by Interval until the local time passes
        /// endTime, and converts each local instant to a UTC time of day; otherwise converts each
        /// stored local run time. Once a step lands on a different UTC day than the step before it,
        /// later entries get 24 hours added, so the list keeps rising across UTC midnight.
        /// </summary>
        public override ReadOnlyCollection<TimeSpan> RunTimes
        {
            get
            {
                if (this.IntervalMode && Interval.HasValue)
                {
                    var list = new List<TimeSpan>();
                    // Without a start time, the first run is one second after local midnight.
                    var startTime = StartTime ?? new TimeSpan(0, 0, 1);
                    var date = StartDate.Value + startTime;
                    var dateUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, date);
                    var timeOfDay = dateUtc.TimeOfDay;
                    list.Add(timeOfDay);

                    // Without an end time, the steps run to the last second of the local day.
                    var endTime = EndTime ?? new TimeSpan(23, 59, 59);

                    var previousDate = date;
                    var previousDateUtc = dateUtc;

                    // Despite its name, nextDateUtc holds the local time of day of the next step.
                    // After the local date rolls over it gets 24 hours added, so it is compared
                    // with endTime on a scale that continues past midnight. With a start of 22:00
                    // and a 2-hour interval, the step at local 00:00 becomes 24:00 and is kept
                    // only if endTime is at least 24:00.
                    var nextDate = date + Interval.Value;
                    var nextDateUtc = nextDate.TimeOfDay;
                    var nextswitched = nextDate.Day != previousDate.Day;
                    if (nextswitched)
                    {
                        nextDateUtc = nextDateUtc.Add(TimeSpan.FromHours(24));
                    }

                    var switched = false;
                    // Each pass records the current step and then computes the following one; the
                    // loop ends at the first step whose local offset passes endTime.
                    while (nextDateUtc <= endTime)
                    {
                        var nextDateUtcTime = TimeZoneInformation.ToUniversalTime(TimeZoneID, nextDate);
                        var nextDateUtcTimeOfDay = nextDateUtcTime.TimeOfDay;
                        // The switched flag is latched: once a step lands on a new UTC day, this
                        // step and every later UTC time of day carry the extra 24 hours.
                        if (switched == false)
                        {
                            if (nextDateUtcTime.Day != previousDateUtc.Day)
                            {
                                switched = true;
                            }
                        }

                        if (switched)
                        {
                            nextDateUtcTimeOfDay = nextDateUtcTimeOfDay.Add(TimeSpan.FromHours(24));
                        }
                        list.Add(nextDateUtcTimeOfDay);
                        previousDate = nextDate;
                        previousDateUtc = nextDateUtcTime;

                        nextDate = nextDate + Interval.Value;
                        nextDateUtc = nextDate.TimeOfDay;
                        // nextswitched is latched the same way for the local date.
                        if (nextswitched == false)
                        {
                            if (nextDate.Day != previousDate.Day)
                            {
                                nextswitched = true;
                            }
                        }

                        if (nextswitched)
                        {
                            nextDateUtc = nextDateUtc.Add(TimeSpan.FromHours(24));
                        }
                    }

                    return list.AsReadOnly();
                }

                // A schedule with no stored run times yields an empty collection instead of
                // failing.
                if (m_runTimes == null)
                {
                    m_runTimes = new List<TimeSpan>();
                }

                List<TimeSpan> runTimesCopyUtc = new List<TimeSpan>();

                // These absolutely should not be modified (they could be used at the frontend level)
                foreach (TimeSpan runTime in m_runTimes)
                {
                    // Each stored local time of day is put on the current UTC date before
                    // conversion, so the offset in force on that date, including any daylight
                    // saving shift, decides the UTC time. Only the resulting time of day goes into
                    // the new list.
                    DateTime timeOfDay = DateTime.UtcNow.Date + runTime;
                    DateTime timeOfDayUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, timeOfDay);
                    runTimesCopyUtc.Add(timeOfDayUtc.TimeOfDay);
                }

                return runTimesCopyUtc.AsReadOnly();
            }
        }

        /// <summary>
        /// Uses the same stepping as RunTimes but without UTC conversion. Entries are local times
        /// of day, and steps after local midnight carry 24 hours, so a start of 22:00 with a 2-hour
        /// interval and an endTime of 26:00 gives 22:00, 24:00 and 26:00. Outside interval mode,
        /// the stored local run times are returned.
        /// </summary>
        public ReadOnlyCollection<TimeSpan> TimeZoneRunTimes
        {
            get
            {
                if (this.IntervalMode && Interval.HasValue)
                {
                    // Calculation should be made with a TimeZone based offset DaySchedule values
                    // Backend delivers TimeInterval StartTime/EndTime as UTC values, so convert them according to TimeZone
                    var list = new List<TimeSpan>();
                    var startTime = StartTime ?? new TimeSpan(0, 0, 1);
                    var date = StartDate.Value + startTime;
                    list.Add(date.TimeOfDay);

                    var endTime = EndTime ?? new TimeSpan(23, 59, 59);

                    var previousDate = date;

                    var nextDate = date + Interval.Value;
                    var nextDateUtc = nextDate.TimeOfDay;
                    var nextswitched = nextDate.Day != previousDate.Day;
                    if (nextswitched)
                    {
                        nextDateUtc = nextDateUtc.Add(TimeSpan.FromHours(24));
                    }

                    while (nextDateUtc <= endTime)
                    {
                        list.Add(nextDateUtc);
                        previousDate = nextDate;

                        nextDate = nextDate + Interval.Value;
                        nextDateUtc = nextDate.TimeOfDay;
                        if (nextswitched == false)
                        {
                            if (nextDate.Day != previousDate.Day)
                            {
                                nextswitched = true;
                            }
                        }

                        if (nextswitched)
                        {
                            nextDateUtc = nextDateUtc.Add(TimeSpan.FromHours(24));
                        }
                    }

                    return list.AsReadOnly();
                }

                if (m_runTimes == null)
                {
                    m_runTimes = new List<TimeSpan>();
                }

                // AsReadOnly wraps the stored list without copying it, so later changes to
                // m_runTimes show through the returned collection.
                return m_runTimes.AsReadOnly();
            }
        }

        /// <summary>
        /// Validates the end against the start, passes the local values to the base implementation
        /// and then derives the UTC fields. The end bound is the end date plus the last run time:
        /// an end date at midnight with a last run time of 18:00 gives 18:00 on that day, and a
        /// start after that throws DayScheduleValidationException.
        /// </summary>
        protected override void SetDaySchedule(DateTime startDate, TimeSpan? lastRunTime,
            DateTime? endDate, string timeZoneID)
        {
            DateTime? doNotExecuteAfter = endDate;
            if (endDate.HasValue && lastRunTime.HasValue)
            {
                doNotExecuteAfter = endDate.Value + lastRunTime.Value;

            }
            if (doNotExecuteAfter.HasValue && (doNotExecuteAfter < startDate))
            {
                throw new DayScheduleValidationException(DayScheduleValidationException.ValidationErrorReason.StartDateExceedsDoNotExecuteAfter);
            }
            
            // A last run time earlier in the day than the start is treated as falling on the next
            // day: a start at 22:00 with a last run time of 02:00 passes 26:00 to the base.
            TimeSpan? tempLastRunTime = lastRunTime;
            if (lastRunTime.HasValue)
            {
                if (lastRunTime.Value.TotalMinutes < startDate.TimeOfDay.TotalMinutes)
                {
                    tempLastRunTime = lastRunTime.Value.Add(TimeSpan.FromHours(24));
                }
            }
            
            base.SetDaySchedule(startDate, tempLastRunTime, endDate, timeZoneID);

            // The UTC start is computed after the base call, from this.TimeZoneID and from the
            // start with its milliseconds trimmed.
            DateTime trimStartDate = startDate.TrimMilliseconds();
            DateTime startDateUtc = TimeZoneInformation.ToUniversalTime(this.TimeZoneID, trimStartDate);

            this.StartTimeUtc = startDateUtc.TimeOfDay;
            this.StartDateUtc = startDateUtc;

            if (endDate.HasValue)
            {
                // EndDate is overwritten with the last second of the end day, after the base call
                // has run.
                this.EndDate = new DateTime(endDate.Value.Year, endDate.Value.Month, endDate.Value.Day, 23, 59, 59);
                // EndDateUtc comes from the end date as it was passed, so it can differ from the
                // UTC of the 23:59:59 EndDate.
                this.EndDateUtc = TimeZoneInformation.ToUniversalTime(this.TimeZoneID, endDate.Value);
            }

            if (lastRunTime.HasValue)
            {
                /* It is not possible to pass only lastRunTime, so look for 
                 * trimStartDate and check if lastRunTime.Value is not less than
                 * trimStartDate, otherwise check the next day. This will give
                 * the next run date and time
                */

                DateTime time = new DateTime(trimStartDate.Year, trimStartDate.Month, trimStartDate.Day) + lastRunTime.Value;
                DateTime timeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, time);
                TimeSpan timeOfDayUtc = timeUtc.TimeOfDay;

                // Comparing whole minutes after conversion keeps EndTimeUtc above StartTimeUtc; a
                // UTC start of 21:00 and a converted last run of 01:00 give 25:00.
                if (timeOfDayUtc.TotalMinutes < this.StartTimeUtc.Value.TotalMinutes)
                {
                    timeOfDayUtc = timeOfDayUtc.Add(TimeSpan.FromHours(24));
                }

                this.EndTimeUtc = timeOfDayUtc;
            }
        }

        /// <summary>
        /// Returns the earliest UTC run at or after dateTime. It returns null when the schedule is
        /// not configured, when nothing is found on the current or the next local day, or when the
        /// result passes the end date. Candidates are the local run times from TimeZoneRunTimes
        /// placed on the local date of dateTime and converted to UTC, and times in TimesToSkip are
        /// passed over.
        /// </summary>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {

            // The search never starts before the UTC start.
            if (StartDateUtc.HasValue && dateTime < StartDateUtc)
                {
                    dateTime = StartDateUtc.Value;
                }

            DateTime? bestRunTimeUtc = null;
            if (IsConfigured)
            {
                DateTime bestDate = TimeZoneInformation.FromUniversalTime(TimeZoneID, dateTime);

                foreach (TimeSpan runTime in TimeZoneRunTimes)
                {
                    DateTime proposedRunTime = bestDate.Date + runTime;
                    DateTime proposedRunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, proposedRunTime);

                    if (proposedRunTimeUtc >= dateTime)
                    {
                       // Run times carrying the extra 24 hours land on the following day when
                       // added to the date. If the same instant one day earlier is still not
                       // before dateTime, that earlier instant is used. With the same offset on
                       // both days, a run time of 25:00 and a search from 00:30 on day D first
                       // gives 01:00 on D+1, which moves back to 01:00 on D.
                       if(proposedRunTimeUtc.AddDays(-1) >= dateTime)
                        {
                            proposedRunTimeUtc = proposedRunTimeUtc.AddDays(-1);
                        }

                        // TimesToSkip is checked in this first pass and in the next-day pass.
                        if (!TimesToSkip.Contains(proposedRunTimeUtc))
                        {
                            // The smallest candidate wins, so the order of TimeZoneRunTimes does
                            // not affect the result.
                            if (bestRunTimeUtc == null || proposedRunTimeUtc < bestRunTimeUtc.Value)
                            {
                                bestRunTimeUtc = proposedRunTimeUtc;
                            }
                        }
                    }
                }

                // When no time on the current local day qualifies, each run time is tried on the
                // following local day, without the one-day step back.
                if (bestRunTimeUtc == null)
                {

                    foreach (TimeSpan runTime in TimeZoneRunTimes)
                    {
                        DateTime date = bestDate.Date;
                        DateTime nextRunTime = date.AddDays(1) + runTime;
                        DateTime nextRunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, nextRunTime);

                        if (nextRunTimeUtc >= dateTime && !TimesToSkip.Contains(nextRunTimeUtc))
                        {
                            if (bestRunTimeUtc == null || nextRunTimeUtc < bestRunTimeUtc.Value)
                            {
                                bestRunTimeUtc = nextRunTimeUtc;
                            }
                        }
                    }
                }
                
            }

            // EndDate is converted from local time at search time; after SetDaySchedule it is the
            // last second of the end day, so runs on that day are kept.
            if (considerEndDate &&
                bestRunTimeUtc.HasValue &&
                EndDate.HasValue &&
                bestRunTimeUtc > TimeZoneInformation.ToUniversalTime(TimeZoneID, EndDate.Value))
            {
                bestRunTimeUtc = null;
            }

            return bestRunTimeUtc;
        }

        /// <summary>
        /// MemberwiseClone is shallow, so reference fields such as m_runTimes are shared with the
        /// original; ScheduleID is reset to 0.
        /// </summary>
        public override Schedule Copy()
        {
            AutomationDaySchedule copy = (AutomationDaySchedule)this.MemberwiseClone();

            copy.ScheduleID = 0;

            return copy;
        }

        /// <summary>
        /// Rebuilds the schedule through SetDaySchedule from the local start date and time, EndTime
        /// as the last run time, EndDate and the zone, so the UTC fields are recomputed. StartDate
        /// and StartTime must both have values, or Value throws InvalidOperationException.
        /// </summary>
        public Schedule DeepCopy()
        {
            AutomationDaySchedule copy = new AutomationDaySchedule();

            DateTime combinedStartDate = this.StartDate.Value + this.StartTime.Value;

            copy.SetDaySchedule(combinedStartDate, this.EndTime, this.EndDate, this.TimeZoneID);
            // SetDaySchedule leaves a single run time at the start; the interval and the run times
            // are carried over as they are.
            copy.Interval = this.Interval;
            copy.SetRunTimes(this.m_runTimes);

            copy.ScheduleID = 0;

            return copy;
        }

        /// <summary>
        /// Builds a plain DaySchedule from the UTC start, the UTC last run time and TimeZoneIDUTC.
        /// The frequency is the hours component of Interval cast to RunFrequency, so an interval of
        /// 1:30 gives 1; without an interval it is OnceADay. StartDateUtc must be set.
        /// </summary>
        public Schedule ConvertToLegacySchedule()
        {
            DaySchedule daySchedule = new DaySchedule();

            DaySchedule.RunFrequency runFrequency = DaySchedule.RunFrequency.OnceADay;

            if (this.Interval.HasValue)
            {
                runFrequency = (DaySchedule.RunFrequency)this.Interval.Value.Hours;
            }
            
            daySchedule.SetDaySchedule(this.StartDateUtc.Value, runFrequency, this.EndTimeUtc, this.EndDateUtc, TimeZoneIDUTC);

            return daySchedule;
        }

        /// <summary>
        /// Recomputes StartDateUtc, StartTimeUtc, EndDateUtc and EndTimeUtc for the new zone from
        /// the local fields, which stay unchanged. A null or empty zone leaves everything as it
        /// was.
        /// </summary>
        public override void ConvertMaintenanceWindowScheduleUtcParamsAccordingToNewTimeZone(string timeZoneForReplacement)
        {
            //only time zone id can be changed
            //but run times and dates are always in UTC within the 5.8.3.x maintenanceWindow schedules
            if (string.IsNullOrEmpty(timeZoneForReplacement) == false)
            {
                this.TimeZoneID = timeZoneForReplacement;

                if (this.StartDate.HasValue) //start date must be given
                {
                    if (this.StartTime.HasValue)
                    {
                        DateTime date = this.StartDate.Value.Date + this.StartTime.Value;
                        DateTime dateUtc = TimeZoneInformation.ToUniversalTime(timeZoneForReplacement, date);
                        this.StartDateUtc = dateUtc;
                        this.StartTimeUtc = dateUtc.TimeOfDay;
                    }
                }

                if (this.EndDate.HasValue)
                {
                    DateTime endDateUtc = TimeZoneInformation.ToUniversalTime(timeZoneForReplacement, this.EndDate.Value);
                    this.EndDateUtc = endDateUtc;
                }

                if (this.EndTime.HasValue) //if end time from start date and start time (based on value)
                {
                    // The end time is placed on the end date when one exists and otherwise on the
                    // start date, so StartDate is required when EndDate is absent.
                    DateTime firstDate = this.EndDate.HasValue != true ? this.StartDate.Value.Date : this.EndDate.Value.Date;
                    DateTime date = firstDate.Date + this.EndTime.Value;
                    DateTime dateUtc = TimeZoneInformation.ToUniversalTime(timeZoneForReplacement, date);
                    TimeSpan timeOfDayUtc = dateUtc.TimeOfDay;
                    // As in SetDaySchedule, an end earlier than the start gets 24 hours added.
                    if (this.StartTimeUtc.HasValue && timeOfDayUtc.TotalMinutes < this.StartTimeUtc.Value.TotalMinutes)
                    {
                        timeOfDayUtc = timeOfDayUtc.Add(TimeSpan.FromHours(24));
                    }
                    this.EndTimeUtc = timeOfDayUtc;
                }
            }
        }

        /// <summary>
        /// Provides a utility to convert from UTC to the specific time zone associated with the maintenance window schedule.
        /// </summary>
        /// <param name="utcDateTime">The UTC representation of a date and time.</param>
        /// <returns>The corresponding date and time for the schedule time zone identified by the TimeZoneID property</returns>
        private DateTime ConvertUtcTimeToScheduleTimeZoneTime(DateTime utcDateTime)
        {
            return TimeZoneInformation.FromUniversalTime(TimeZoneID, utcDateTime);
        }

    }
}

/*
 * Models a recurring daily schedule on top of Schedule, producing run times in one of two ways:
 * interval mode, where a non-null Interval expands StartTime to EndTime into evenly spaced times,
 * or a stored list of explicit times of day. The RunTimes property is the one place both modes
 * feed into, and IsConfigured, ToStringTagless, GetNextRunTimeAfter_Inclusive and EquivalentTo all
 * read it. GetLastExecutionTime walks forward through GetNextRunTimeAfter until the end-date check
 * stops it. SetDaySchedule and UpdateForUserTimeZone rewrite StartDate, StartTime, EndDate,
 * EndTime and the run times together, and GetDayScheduleSummary applies a time-zone conversion to
 * a deep copy for display.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    [Serializable]
    public class DaySchedule : Schedule
    {
        /// <summary>
        /// Explicit times of day, used when Interval is null; it is null after SetRunTimes(null),
        /// in which case the RunTimes getter replaces it with an empty list.
        /// </summary>
        protected List<TimeSpan> m_runTimes = null;

        public DaySchedule()
        {
            this.StartTime = null;
            this.EndTime = null;
            this.Interval = null;
            // Default is one run time at 00:00:01 and no Interval, so a new instance already
            // counts as configured and runs once a day.
            this.m_runTimes = new List<TimeSpan>() { TimeSpan.FromSeconds( 1 ) };
            this.TimesToSkip = new List<DateTime>();
        }
            

        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }

        public RunFrequency Frequency { get; set; }

        // legacy setting
        public TimeSpan? Interval { get; set; }
 
        /// <summary>
        /// Interval mode is on whenever Interval holds a value; SetDaySchedule sets it for every
        /// frequency except OnceADay.
        /// </summary>
        public bool IntervalMode { get { return this.Interval.HasValue; } }

        public virtual ReadOnlyCollection<TimeSpan> RunTimes
        {
            get
            {
                if( this.IntervalMode )
                {
                    // Legacy support for Interval-Mode
                    if( this.Interval.HasValue )
                    {
                        // Builds the day's times from StartTime (default 00:00:01) up to EndTime
                        // (default 23:59:59), inclusive. E.g. StartTime 08:00, Interval 4 h, no
                        // EndTime gives 08:00, 12:00, 16:00, 20:00; the next step, 24:00, exceeds
                        // 23:59:59 and ends the loop. The list is rebuilt on every read, and
                        // m_runTimes is ignored in this mode.
                        List<TimeSpan> runTimes = new List<TimeSpan>();
                        TimeSpan runTime = this.StartTime.HasValue ? this.StartTime.Value : new TimeSpan(0,0,1); // Run every day at 1 second after midnight on the user's local
                        runTimes.Add( runTime );
                        TimeSpan nextRunTime = runTime + this.Interval.Value;
                        TimeSpan lastRunTime = this.EndTime.HasValue ? this.EndTime.Value : new TimeSpan( 23, 59, 59 ); // Latest run-time is just before midnight on the user's local
                        while( nextRunTime <= lastRunTime )
                        {
                            runTimes.Add( nextRunTime );
                            nextRunTime += this.Interval.Value;
                        }

                        return runTimes.AsReadOnly();
                    }
                }

                // Multi-Interval Dynamic Mode
                if(m_runTimes == null)
                {
                    // A null list left by SetRunTimes(null) is replaced here, so callers get an
                    // empty collection rather than null.
                    m_runTimes = new List<TimeSpan>();
                }
                return m_runTimes.AsReadOnly();
            }
        }

        /// <summary>
        /// Stores the de-duplicated list RemoveDuplicates builds, not the caller's list, so later
        /// changes to the argument don't reach the schedule; null is stored as null.
        /// </summary>
        public void SetRunTimes( List<TimeSpan> runTimes )
        {
            m_runTimes = runTimes;

            if( m_runTimes != null)
            {
                m_runTimes = this.RemoveDuplicates(m_runTimes);
            }
        }

        /// <summary>
        /// Collapses equal items by using them as dictionary keys and returns a new list of those
        /// keys; an input of 09:00, 09:00, 17:00 yields two items.
        /// </summary>
        private List<T> RemoveDuplicates<T>(List<T> items)
        {
            // O(n) implementation as per
            // https://stackoverflow.com/questions/203984/remove-dupes-from-a-listt-in-c-sharp

            Dictionary<T, int> uniqueStore = new Dictionary<T, int>();
            foreach (T item in items)
            {
                uniqueStore[item] = 1;
            }

            return new List<T>(uniqueStore.Keys);
        }

        public override string ToString()
        {
            return "Tag: " + this.Tag + " - " + this.ToStringTagless();
        }

        /// <summary>
        /// Returns "Never" only when IsConfigured is false; otherwise it describes the interval
        /// settings or lists the explicit run times.
        /// </summary>
        internal string ToStringTagless()
        {
            string toString = String.Empty;

            if (this.IsConfigured)
            {
                if (this.IntervalMode)
                {
                    toString = "Start Time: " + (this.StartTime.HasValue ? this.StartTime.Value.ToString() : "N/A")
                        + ", Interval: " + (this.Interval.HasValue ? this.Interval.Value.ToString() : "N/A")
                        + ", End Time: " + (this.EndTime.HasValue ? this.EndTime.Value.ToString() : "N/A");
                }
                else if (this.RunTimes.Count > 0)
                {
                    toString = "Run at: " + String.Join(
                        ", ",
                        new List<TimeSpan>(this.RunTimes).ConvertAll<string>(
                            delegate(TimeSpan timeSpan)
                            {
                                return timeSpan.ToString();
                            }
                            ).ToArray());
                }
            }
            else
            {
                toString = "Never";
            }

            return toString;
        }

        internal override bool IsConfigured
        {
            // True in interval mode; otherwise true only when at least one explicit run time
            // exists.
            get { return this.IntervalMode && this.Interval.HasValue ? true : this.RunTimes.Count > 0; }
        }

        /// <summary>
        /// Finds the final run on or before EndDate by stepping forward from one day before
        /// Schedule.LastTickOfDate(EndDate) through GetNextRunTimeAfter with the end-date check on,
        /// keeping the last non-null result. E.g. with run times 09:00 and 17:00 and EndDate D
        /// 12:00, the walk reaches D 09:00, the next candidate D 17:00 is past EndDate so null ends
        /// the loop, and D 09:00 is returned. Without an EndDate it returns null.
        /// </summary>
        public override DateTime? GetLastExecutionTime()
        {
            DateTime? lastExecDateTime = null;           
            DateTime? execDate = null;
            bool excludeEndDate = true;

            if(this.EndDate.HasValue)
            {
                DateTime someDateDoesntMatter = Schedule.LastTickOfDate(this.EndDate.Value);
                someDateDoesntMatter = someDateDoesntMatter.AddDays(-1); // catch the GetNextRunTimeAfter in the passed end date in certain scenarios
                execDate = GetNextRunTimeAfter(someDateDoesntMatter, excludeEndDate);              
                // Caps the walk so a schedule whose steps never reach null throws instead of
                // looping forever.
                const int MAX_ITERATIONS = 1000;
                int iterationCount = 0;

                while (execDate.HasValue)
                {
                    iterationCount++;
                    if( iterationCount > MAX_ITERATIONS )
                    {
                        throw new ApplicationException(String.Format("DaySchedule.GetLastExecutionTime() while-loop exceeded {0} iterations; ScheduleID={1}", MAX_ITERATIONS, this.ScheduleID));
                    }
                    lastExecDateTime = execDate;
                    execDate = GetNextRunTimeAfter(execDate.Value, excludeEndDate);
                }
            }

            // When no run falls within range, EndDate itself is returned as the last execution
            // time.
            if (lastExecDateTime.HasValue == false)
            {
                if (this.EndDate.HasValue)
                {
                    lastExecDateTime = this.EndDate.Value;
                }
            }

            return lastExecDateTime;
        }

        /// <summary>
        /// Adding one tick means a run exactly at dateTime is not returned, which lets
        /// GetLastExecutionTime advance from one result to the next.
        /// </summary>
        public override DateTime? GetNextRunTimeAfter(DateTime dateTime, bool considerEndDate)
        {
            // Just call GetNextRunTimeAfter_Inclusive with an added tick, so the time passed in isn't treated as possibly being returned
            return GetNextRunTimeAfter_Inclusive(dateTime.AddTicks(1), considerEndDate);
        }

        /// <summary>
        /// Returns the earliest run time at or after dateTime, looking only at dateTime's own day
        /// and then the following day. E.g. with run times 09:00 and 17:00, from D 10:00 it returns
        /// D 17:00; from D 18:00 nothing remains on D, so it returns D+1 09:00. Returns null when
        /// not configured, when no candidate on either day survives, or when considerEndDate is set
        /// and the result is after EndDate.
        /// </summary>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {
            // Make sure we're being asked for a date in scope; if not, adjust it to be in scope
            if (this.StartDate.HasValue && dateTime < this.StartDate.Value)
            {
                // Requests before StartDate are moved up to it, so no returned run is earlier than
                // StartDate.
                dateTime = this.StartDate.Value;
            }

            DateTime? nextRunTime = null;

            if(this.IsConfigured)
            {
                foreach (TimeSpan runTime in this.RunTimes)
                {
                    DateTime possibleRunTime = dateTime.Date + runTime;
                    if (possibleRunTime >= dateTime)
                    {
                        // Applies only when a run time spans a day or more; the candidate is
                        // pulled back a day if that still lies at or after dateTime.
                        if (possibleRunTime.AddDays(-1) >= dateTime )
                        {
                            possibleRunTime = possibleRunTime.AddDays(-1);
                        }

                        // TimesToSkip is matched by exact DateTime equality, so only a run at that
                        // precise instant is skipped.
                        if ( !this.TimesToSkip.Contains( possibleRunTime ) )
                        {
                            if (!nextRunTime.HasValue || possibleRunTime < nextRunTime.Value)
                            {
                                nextRunTime = possibleRunTime;
                            }
                        }
                    }
                }

                // Reached when every same-day candidate is earlier than dateTime or skipped.
                if (nextRunTime.HasValue == false)
                {
                    foreach (TimeSpan runTime in this.RunTimes)
                    {
                        // Next-day candidates are checked against TimesToSkip as well.
                        DateTime possibleRunTime = dateTime.AddDays(1).Date + runTime;

                        if (possibleRunTime >= dateTime && !this.TimesToSkip.Contains( possibleRunTime ))
                        {
                            if (nextRunTime.HasValue == false || possibleRunTime < nextRunTime.Value)
                            {
                                nextRunTime = possibleRunTime;
                            }
                        }
                    }
                }
            }


            if ( considerEndDate && nextRunTime.HasValue && this.EndDate.HasValue && nextRunTime > this.EndDate.Value )
            {
                nextRunTime = null;
            }

            return nextRunTime;
        }

        public override bool IsRecurring
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Treats StartTime, EndTime and each run time as local times on today's date, converts
        /// them with DateTime.ToUniversalTime and keeps only the time of day, so a day change is
        /// dropped: in a UTC+3 zone, 02:00 becomes 23:00. Today's offset is used, so the result
        /// follows the daylight-saving rule in force today. Interval is left unchanged, and the
        /// run-time list is changed in place.
        /// </summary>
        internal override void ConvertDatesToUtc()
        {
            if (this.StartTime != null)
            {
                DateTime date = DateTime.Today + this.StartTime.Value;
                this.StartTime = date.ToUniversalTime().TimeOfDay;
            }

            if (this.EndTime != null)
            {
                DateTime date = DateTime.Today + this.EndTime.Value;
                this.EndTime = date.ToUniversalTime().TimeOfDay;
            }

            if (m_runTimes != null)
            {
                for (int i = m_runTimes.Count - 1; i > -1; i--)
                {
                    DateTime date = DateTime.Today + m_runTimes[i];
                    TimeSpan convertedTime = date.ToUniversalTime().TimeOfDay;
                    m_runTimes[i] = convertedTime;
                }
            }
        }

        /// <summary>
        /// Equal only for another Daily schedule with the same start and end times, Interval, mode
        /// and dates, and with run-time lists of equal length where each of theirs matches one of
        /// ours via Schedule.Equivalent; order doesn't matter.
        /// </summary>
        public override bool EquivalentTo(Schedule schedule)
        {
            bool equivalent = false;

            if ( schedule.ScheduleType == ScheduleType.Daily )
            {
                // The cast relies on ScheduleType Daily meaning the object is a DaySchedule; any
                // other type would throw InvalidCastException here.
                var daySchedule = ( DaySchedule )schedule;

                if (   Schedule.Equivalent( daySchedule.StartTime, this.StartTime )
                    && Schedule.Equivalent( daySchedule.EndTime, this.EndTime )
                    && daySchedule.Interval == this.Interval
                    && daySchedule.IntervalMode == this.IntervalMode
                    && Schedule.Equivalent( daySchedule.StartDate, this.StartDate )
                    && Schedule.Equivalent( daySchedule.EndDate, this.EndDate ) )
                {
                    // all good so far, but now see if the run times are non-conflicting

                    var theirRunTimes = daySchedule.RunTimes;
                    var ourRunTimes = this.RunTimes;
                    equivalent = theirRunTimes.Count == ourRunTimes.Count;

                    if ( equivalent )
                    {
                        foreach ( var runTime in theirRunTimes )
                        {
                            var thisRunTimeMatched = false;

                            foreach ( var ourRunTime in ourRunTimes )
                            {
                                if ( Schedule.Equivalent( runTime, ourRunTime ) )
                                {
                                    thisRunTimeMatched = true;
                                    break;
                                }
                            }

                            if ( !thisRunTimeMatched )
                            {
                                equivalent = thisRunTimeMatched;
                                break;
                            }
                        }
                    }
                }
            }

            return equivalent;
        }

        public override Schedule Copy()
        {
            // Shallow copy: the clone shares the m_runTimes list object with the original, so
            // in-place edits such as ConvertDatesToUtc reach both, while SetRunTimes gives the
            // clone its own list. ScheduleID is reset to 0.
            DaySchedule clonedDaySchedule = (DaySchedule)this.MemberwiseClone();
            clonedDaySchedule.ScheduleID = 0;
            return clonedDaySchedule;
        }

        /// <summary>
        /// The overload sets the dates, times and a single run time first; then Interval becomes
        /// the frequency's hour count (Every6Hours gives 6 h), or null for OnceADay, which turns
        /// interval mode on or off.
        /// </summary>
        public void SetDaySchedule( DateTime startRunDateTime, RunFrequency runFrequency, TimeSpan? lastRunTime, DateTime? endDate, string timeZoneID )
        {
            this.SetDaySchedule( startRunDateTime, lastRunTime, endDate, timeZoneID );

            if ( runFrequency == RunFrequency.OnceADay )
            {
                this.Interval = null;
            }
            else
            {
                this.Interval = TimeSpan.FromHours( ( int )runFrequency );
            }

            this.Frequency = runFrequency;
        }

        /// <summary>
        /// Throws DayScheduleValidationException when endDate precedes startDate. After
        /// TrimMilliseconds, the start is split into StartDate (midnight of that day) and StartTime
        /// (time since midnight), which also becomes the only explicit run time. EndDate keeps its
        /// time of day.
        /// </summary>
        protected virtual void SetDaySchedule( DateTime startDate, TimeSpan? lastRunTime, DateTime? endDate, string timeZoneID )
        {
            if ( endDate.HasValue && endDate.Value < startDate )
            {
                throw new DayScheduleValidationException( DayScheduleValidationException.ValidationErrorReason.StartDateExceedsDoNotExecuteAfter );
            }

            var startDateWithMillisecondsRemoved = SchedulingExtensions.TrimMilliseconds( startDate );
            this.StartDate = startDateWithMillisecondsRemoved.Date;

            this.StartTime = SchedulingExtensions.GetTimeSpanFromMidnightToDateTime( startDateWithMillisecondsRemoved );
            this.SetRunTimes( new List<TimeSpan>() { StartTime.Value } );

            this.EndTime = lastRunTime;

            if ( endDate.HasValue == false )
            {
                this.EndDate = null;
            }
            else
            {
                var endDateWithMillisecondsRemoved = SchedulingExtensions.TrimMilliseconds( endDate.Value );
                this.EndDate = endDateWithMillisecondsRemoved;
            }
            this.TimeZoneID = timeZoneID;
        }

        /// <summary>
        /// Re-expresses the schedule from TimeZoneID in userTimeZone by converting each value to
        /// UTC and back out. StartTime must have a value, since StartTime.Value is read
        /// unconditionally. The explicit run times are reset to the single converted StartTime,
        /// dropping any others. EndTime is converted on EndDate's date, or StartDate's date when
        /// there is no EndDate, so that day's offset applies.
        /// </summary>
        public override void UpdateForUserTimeZone( string userTimeZone )
        {
            if ( this.StartDate.HasValue )
            {
                var startDateTime = this.StartDate.Value.Date + this.StartTime.Value;
                var startDateTimeUpdated = TimeZoneInformation.ToUniversalTime( TimeZoneID, startDateTime );
                startDateTimeUpdated = TimeZoneInformation.FromUniversalTime( userTimeZone, startDateTimeUpdated );

                this.StartDate = startDateTimeUpdated.Date;
                this.StartTime = startDateTimeUpdated.TimeOfDay;
            }

            this.SetRunTimes( new List<TimeSpan>() { StartTime.Value } );

            if ( this.EndDate.HasValue )
            {
                var endDateTimeUpdated = TimeZoneInformation.ToUniversalTime( TimeZoneID, this.EndDate.Value );
                endDateTimeUpdated = TimeZoneInformation.FromUniversalTime( userTimeZone, endDateTimeUpdated );

                this.EndDate = endDateTimeUpdated;
            }

            if ( this.EndTime.HasValue )
            {
                var endDateTime = ( !this.EndDate.HasValue ? this.StartDate.Value.Date : this.EndDate.Value.Date ) + this.EndTime.Value;
                var endDateTimeUpdated = TimeZoneInformation.ToUniversalTime( TimeZoneID, endDateTime );
                endDateTimeUpdated = TimeZoneInformation.FromUniversalTime( userTimeZone, endDateTimeUpdated );

                this.EndTime = endDateTimeUpdated.TimeOfDay;
            }

            // Updated last because every conversion above reads the old TimeZoneID as its source
            // zone.
            this.TimeZoneID = userTimeZone;
        }

        /// <summary>
        /// Works on a deep copy so the stored schedule keeps its own time zone. Interval.Hours, the
        /// hours component, is cast straight to RunFrequency, e.g. 4 h gives Every4Hours; a null
        /// Interval means OnceADay. StartDate and StartTime must both have values.
        /// </summary>
        public DayScheduleConfigSummary GetDayScheduleSummary( string userTimeZone )
        {
            var clonedSchedule = ScheduleHelper.DeepCopy( this );
            clonedSchedule.UpdateForUserTimeZone( userTimeZone );

            var runFrequency = DaySchedule.RunFrequency.OnceADay;
            if( clonedSchedule.Interval.HasValue )
            {
                runFrequency = ( DaySchedule.RunFrequency )clonedSchedule.Interval.Value.Hours;
            }
            var startDateTimeAdjusted = SchedulingExtensions.TrimMilliseconds( clonedSchedule.StartDate.Value ) + clonedSchedule.StartTime.Value;

            TimeSpan? endTime = null;
            DateTime? endDateChecking = null;
            if( clonedSchedule.EndTime.HasValue )
            {
                endTime = clonedSchedule.EndTime.Value;
            }
            if( clonedSchedule.EndDate.HasValue )
            {
                endDateChecking = clonedSchedule.EndDate.Value;
            }

            return new DayScheduleConfigSummary( runFrequency, startDateTimeAdjusted, endTime, endDateChecking );
        }

        /// <summary>
        /// Values are hours between runs; SetDaySchedule turns them into Interval.
        /// </summary>
        public enum RunFrequency
        {
            EveryHour = 1,
            Every2Hours = 2,
            Every4Hours = 4,
            Every6Hours = 6,
            Every8Hours = 8,
            Every12Hours = 12,
            OnceADay = 24
        }

        #region sub-classes
        [Serializable]
        public class DayScheduleConfigSummary
        {
            /// <summary>
            /// With an internal constructor and private setters, the summary is read-only outside
            /// this assembly.
            /// </summary>
            internal DayScheduleConfigSummary( RunFrequency frequency, DateTime runDateTimeAdjusted, TimeSpan? lastRunTimeAdjusted, DateTime? endDateTimeAdjusted )
            {
                this.Frequency = frequency;
                this.RunDateTimeAdjusted = runDateTimeAdjusted;
                this.LastRunTimeAdjusted = lastRunTimeAdjusted;
                this.EndDateTimeAdjusted = endDateTimeAdjusted;
            }

            public RunFrequency Frequency { get; private set; }

            public DateTime RunDateTimeAdjusted { get; private set; }

            public TimeSpan? LastRunTimeAdjusted { get; private set; }

            public DateTime? EndDateTimeAdjusted { get; private set; }
        }
        #endregion sub-classes
    }
}

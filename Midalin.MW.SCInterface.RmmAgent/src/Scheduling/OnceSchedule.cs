/*
 * Represents a schedule that runs a single time. The run can happen immediately, at a set RunTime,
 * or at a time tied to the next device reboot. IsConfigured and GetNextRunTimeAfter_Inclusive
 * decide which of these applies. Immediate runs never produce a next run time. The summary and the
 * time-zone update rewrite RunTime and EndDate into a user's zone, the summary working on a deep
 * copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    [Serializable]
    public class OnceSchedule : Schedule
    {
        /// <summary>
        /// The default is a run-now schedule with no run time, stamped with the creation time in
        /// UTC.
        /// </summary>
        public OnceSchedule()
        {
            DateCreated = DateTime.UtcNow;
            RunImmediately = true;
            RunTime = null;
        }

        /// <summary>
        /// Chains to the default constructor for DateCreated, then switches off immediate running
        /// in favour of the given time.
        /// </summary>
        public OnceSchedule(DateTime runOnceTime)
            : this()
        {
            RunImmediately = false;
            RunTime = runOnceTime;
        }

        #region Schedule Properties
        public DateTime DateCreated { get; set; }
        public bool RunImmediately { get; set; }
        public DateTime? RunTime { get; set; }

        /// <summary>
        /// When set together with RunTimeAfterDeviceReboot, that time takes precedence over RunTime
        /// in the next-run search.
        /// </summary>
        public bool RunAfterDeviceReboot { get; set; }
        public DateTime? RunTimeAfterDeviceReboot { get; set; }
        #endregion

        #region Methods
        public override string ToString()
        {
            return "Tag: " + Tag + " - " + this.ToStringTagless();
        }

        /// <summary>
        /// Precedence matches the next-run search: run-immediately first, then the reboot option,
        /// then the plain run time.
        /// </summary>
        internal string ToStringTagless()
        {
            string szScheduleInfo = "";

            if (IsConfigured == true)
            {
                if (RunImmediately == true)
                {
                    szScheduleInfo = "Run Immediately";
                }
                else if (RunAfterDeviceReboot == true)
                {
                    szScheduleInfo = "Run when device is rebooted after " + this.RunTimeAfterDeviceReboot.ToString();
                }
                else
                {
                    szScheduleInfo = "Run at: " + RunTime.ToString();
                }
            }
            else
            {
                szScheduleInfo = "Never";
            }

            return szScheduleInfo;
        }

        /// <summary>
        /// Configured when running immediately, or when a RunTime exists, or when the reboot option
        /// is set together with its time.
        /// </summary>
        internal override bool IsConfigured
        {
            get
            {
                return (RunImmediately == true
                    || (RunImmediately == false
                        && (RunTime != null || (RunAfterDeviceReboot == true
                                                && RunTimeAfterDeviceReboot != null))));
            }
        }

        /// <summary>
        /// Tries the run at or after StartDate first, then the end of the StartDate day. Only a
        /// run-now schedule without a start date falls back to its recorded RunTime; otherwise the
        /// result is null.
        /// </summary>
        public override DateTime? GetLastExecutionTime()
        {
            // default to not available
            DateTime? lastExecutionTime = null;

            bool considerEndDate = true;
            if (this.StartDate != null)
            {
                // Inclusive search, so a run exactly at StartDate counts.
                lastExecutionTime = GetNextRunTimeAfter_Inclusive((DateTime)this.StartDate, considerEndDate);
            }

            if (!lastExecutionTime.HasValue)
            {
                if (this.StartDate != null)
                {
                    lastExecutionTime = Schedule.LastTickOfDate(this.StartDate.Value);
                }
            }

            // SetOnceScheduleRunNow clears StartDate, so its recorded RunTime is reached here.
            if (!lastExecutionTime.HasValue && RunImmediately == true)
            {
                if (RunTime != null)
                {
                    lastExecutionTime = RunTime;
                }
            }

            return lastExecutionTime;
        }

        public override DateTime? GetNextRunTimeAfter(DateTime dateTime, bool considerEndDate)
        {
            // Adding one tick makes the inclusive search skip a run at exactly dateTime.
            return GetNextRunTimeAfter_Inclusive(dateTime.AddTicks(1), considerEndDate);
        }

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
            // Immediate schedules yield no next run, so this stays null for them.
            if (IsConfigured == true && RunImmediately == false)
            {
                DateTime? runnerTime = null;

                // The reboot time wins over RunTime when both exist.
                if (this.RunAfterDeviceReboot == true
                    && this.RunTimeAfterDeviceReboot != null)
                {
                    runnerTime = this.RunTimeAfterDeviceReboot.Value;
                }
                else if (this.RunTime != null)
                {
                    runnerTime = this.RunTime.Value;
                }

                // A time earlier than the search start means the single run is already past, so
                // the result is null.
                if (runnerTime != null && runnerTime.Value >= dateTime)
                {
                    result = runnerTime.Value;
                }

            }

            if (considerEndDate == true && result != null)
            {
                if (this.EndDate != null)
                {
                    // Unlike the monthly schedule, there is no extra day added here, so any run
                    // later than EndDate itself is dropped.
                    DateTime dateEndDateTimeFor = this.EndDate.Value;
                    if (result > dateEndDateTimeFor)
                    {
                        result = null;
                    }
                }
            }

            return result;
        }

        public override bool IsRecurring
        {
            get { return false; }
        }

        /// <summary>
        /// Reading gives null and assigning throws, so callers must handle a null skip list and
        /// never set one on this type.
        /// </summary>
        public override List<DateTime> TimesToSkip
        {
            get
            {
                return null;
            }
            set
            {
                throw new NotSupportedException("TimeToSkip is not applicable to OnceSchedule");
            }
        }

        internal override void ConvertDatesToUtc()
        {
            if (RunTime != null)
            {
                // DateTime.ToUniversalTime treats an Unspecified kind as local time.
                RunTime = ((DateTime)RunTime).ToUniversalTime();
            }
        }

        public override bool EquivalentTo(Schedule schedule)
        {
            bool equivalent = false;

            if (schedule.ScheduleType == ScheduleType.Once)
            {
                OnceSchedule once = (OnceSchedule)schedule;

                // DateCreated is part of the comparison, so two schedules with the same run
                // settings but different creation stamps can differ.
                equivalent = (Schedule.Equivalent(once.DateCreated, DateCreated)
                    && once.RunImmediately == RunImmediately
                    && Schedule.Equivalent(once.RunTime, RunTime)

                    && Schedule.Equivalent(once.StartDate, StartDate)
                    && Schedule.Equivalent(once.EndDate, EndDate)

                    && once.RunAfterDeviceReboot == RunAfterDeviceReboot
                    && Schedule.Equivalent(once.RunTimeAfterDeviceReboot, RunTimeAfterDeviceReboot));
            }

            return equivalent;
        }

        public override Schedule Copy()
        {
            // The members declared here are values or nullable values, so the shallow clone
            // already separates them; the ID is reset so the copy counts as new.
            OnceSchedule onceSchedule = (OnceSchedule)this.MemberwiseClone();
            onceSchedule.ScheduleID = 0;
            return onceSchedule;
        }

        /***********************************************/
        // Note: The Methods below (SetOnceScheduleRunOnce etc) are structured this way for more implicit readability of them
        // in the UI.  There is no error checking for valid parameters, so users should check all
        // parameters passed to these functions as no exceptions will be thrown
        public virtual void SetOnceScheduleRunNow(DateTime nowTime, string timeZoneID = "UTC")
        {
            // set to true and ignore start/endTime & end date
            RunImmediately = true;
            // With no start date, the next-run search does no start clamping, and
            // GetLastExecutionTime falls through to RunTime.
            StartDate = null;

            RunTime = nowTime;
            RunAfterDeviceReboot = false;
            RunTimeAfterDeviceReboot = null;
        }

        public virtual void SetOnceScheduleRunOnce(DateTime runDateTime, bool runAfterNextRebootAfterStartTime, string timeZoneID)
        {
            // set to false when not RunNow - ignore start/endTime & end date
            RunImmediately = false;

            // StartDate and the reboot time use the trimmed value.
            DateTime trimMillisecondsRunDateTime = runDateTime.TrimMilliseconds();

            StartDate = trimMillisecondsRunDateTime.Date;
            // RunTime adds the untrimmed time of day to StartDate, so it keeps any milliseconds
            // from runDateTime.
            RunTime = StartDate + runDateTime.TimeOfDay;

            //set if device queries for calculation it should happen after next reboot
            RunAfterDeviceReboot = runAfterNextRebootAfterStartTime;
            if (runAfterNextRebootAfterStartTime == true)
            {
                RunTimeAfterDeviceReboot = trimMillisecondsRunDateTime;
            }
            else
            {
                RunTimeAfterDeviceReboot = null;
            }

        }

        public override void UpdateForUserTimeZone(string userTimeZone)
        {
            // RunTime
            if (RunTime.HasValue)
            {
                // to universal from current set TimeZoneID
                DateTime dt = RunTime.Value;
                
                // Converts from the zone currently in TimeZoneID; that field is only replaced at
                // the end, so both conversions use the same source zone.
                DateTime utc = TimeZoneInformation.ToUniversalTime(TimeZoneID, dt);

                // convert from universal to new user TimeZoneID
                RunTime = TimeZoneInformation.FromUniversalTime(userTimeZone, utc);
            }

            // EndTime
            if (EndDate.HasValue)
            {
                 DateTime dt = EndDate.Value;
                 DateTime utc = TimeZoneInformation.ToUniversalTime(TimeZoneID, dt);
                EndDate = TimeZoneInformation.FromUniversalTime(userTimeZone, utc);
            }

            this.TimeZoneID = userTimeZone;
        }
        public OnceScheduleConfigSummary GetOnceScheduleSummary(string userTimeZone)
        {
            // A deep copy keeps this schedule's RunTime, EndDate and zone unchanged.
            OnceSchedule copy = ScheduleHelper.DeepCopy<OnceSchedule>(this);
            copy.UpdateForUserTimeZone(userTimeZone);

            // A null RunTime, which includes a run-now schedule built by the default constructor,
            // yields the default date.
            DateTime adjustedRunDateTime = copy.RunTime.GetValueOrDefault();
            if ( RunImmediately == false)
            {
                // A scheduled run needs RunTime to be set on the copy for this cast.
                adjustedRunDateTime = ((DateTime) copy.RunTime ).TrimMilliseconds();
            }

            return new OnceScheduleConfigSummary(runImmediately: RunImmediately,
               runDateTimeAdjusted: adjustedRunDateTime, runAfterNextReboot: RunAfterDeviceReboot);
        }

        [Serializable]
        public class OnceScheduleConfigSummary
        {
            /// <summary>
            /// Maps the run-immediately flag onto RunNow or RunOnce.
            /// </summary>
            internal OnceScheduleConfigSummary(bool runImmediately,  DateTime runDateTimeAdjusted, bool runAfterNextReboot)
            {
                if (runImmediately == true)
                {
                    this.SchedulingType = ScheduleType.RunNow;
                }
                else
                {
                    this.SchedulingType = ScheduleType.RunOnce;
                }
                this.RunDateTimeAdjusted = runDateTimeAdjusted;
                this.RunAfterNextReboot = runAfterNextReboot;
            }

            public ScheduleType SchedulingType { get; private set; }
            public DateTime? RunDateTimeAdjusted { get; private set; }
            public bool RunAfterNextReboot { get; private set; }

            #region Enums
            public enum ScheduleType
            {
                RunOnce = 0,
                RunNow = 1,
            }
            #endregion
        }
        #endregion

    }
}

/*
 * Represents a schedule that runs once, either at a given local time, after a device reboot, or
 * immediately. It keeps the UTC conversions of the run time and the end date next to the local
 * values. The setters store the zone and RunTimeUtc alongside the base logic.
 * GetNextRunTimeAfter_Inclusive reports the single run only while the search time has not passed
 * it, and never yields one for a run-immediately schedule.
 */
using System;
using System.Data.Common;
using LANRITOR.Communication;
using LANRITOR.Common;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling
{
    [Serializable()]
    public class AutomationOnceSchedule : OnceSchedule, IAutomationSchedule
    {
        /// <summary>
        /// UTC of the requested run time; it is also the earliest point from which
        /// GetNextRunTimeAfter_Inclusive searches.
        /// </summary>
        public DateTime? RunTimeUtc { get; set; }
        public DateTime? EndDateUtc { get; set; }

        public AutomationOnceSchedule() : base() {} // Required for base to run

        public AutomationOnceSchedule(DateTime runOnceTime, string timeZoneID) : base (runOnceTime)
        {
            TimeZoneID = timeZoneID;
            RunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, runOnceTime);
        }

        /// <summary>
        /// Switches to run-immediately mode: clears the start date and the reboot settings and
        /// stores the local and UTC run time. EndDateUtc is recomputed only when EndDate is set;
        /// otherwise its earlier value stays.
        /// </summary>
        public override void SetOnceScheduleRunNow(DateTime nowTime, string timeZoneID)
        {
            TimeZoneID = timeZoneID;
            this.RunImmediately = true;
            this.StartDate = null;
            this.RunTime = nowTime;
            RunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, RunTime.Value);
            this.RunAfterDeviceReboot = false;
            this.RunTimeAfterDeviceReboot = null;
            if (this.EndDate.HasValue)
            {
                this.EndDateUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, this.EndDate.Value);
            }
        }

        /// <summary>
        /// RunTimeUtc is computed from the zone before the base setter runs.
        /// </summary>
        public override void SetOnceScheduleRunOnce(DateTime runDateTime, bool runAfterNextRebootAfterStartTime, string timeZoneID)
        {
            TimeZoneID = timeZoneID;
            RunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, runDateTime);
            base.SetOnceScheduleRunOnce(runDateTime, runAfterNextRebootAfterStartTime, timeZoneID);
        }

        /// <summary>
        /// After the clamp, the local run time, or the reboot run time when that mode has a value,
        /// is converted to UTC and returned only if it is not before the search time. With
        /// RunTimeUtc at 10:00 UTC, a search from 08:00 or 10:00 returns 10:00 and a search from
        /// 10:01 returns null, and a reboot time earlier than RunTimeUtc is never returned.
        /// </summary>
        internal override DateTime? GetNextRunTimeAfter_Inclusive(DateTime dateTime, bool considerEndDate)
        {
            //  Start time must elapse before checking times
            if (RunTimeUtc != null && dateTime < RunTimeUtc)
            {
                dateTime = RunTimeUtc.Value;
            }

            DateTime? bestRunTimeUtc = null;

            if (IsConfigured && RunImmediately != true)
            {
                DateTime? indicativeRunTimeUtc = null;

                if (RunAfterDeviceReboot && RunTimeAfterDeviceReboot.HasValue)
                {
                    indicativeRunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, RunTimeAfterDeviceReboot.Value);
                }
                else
                {
                    if (RunTime.HasValue)
                    {
                        indicativeRunTimeUtc = TimeZoneInformation.ToUniversalTime(TimeZoneID, RunTime.Value);
                    }
                }

                if (indicativeRunTimeUtc.HasValue && indicativeRunTimeUtc.Value >= dateTime)
                {
                    bestRunTimeUtc = indicativeRunTimeUtc.Value;
                }
            }

            // A run after EndDateUtc is dropped when considerEndDate is set.
            if (considerEndDate &&
                    bestRunTimeUtc != null &&
                    EndDateUtc != null &&
                    bestRunTimeUtc > EndDateUtc.Value)
            {
                bestRunTimeUtc = null;
            }

            return bestRunTimeUtc;
        }

        /// <summary>
        /// Rebuilds the schedule through the matching setter with the local run time and zone, so
        /// RunTime must have a value. The end date and its UTC value are assigned afterwards and
        /// copied as they are.
        /// </summary>
        public Schedule DeepCopy()
        {
            AutomationOnceSchedule copy = new AutomationOnceSchedule();

            if (this.RunImmediately)
            {
                copy.SetOnceScheduleRunNow(this.RunTime.Value, TimeZoneID);
            }
            else
            {
                copy.SetOnceScheduleRunOnce(this.RunTime.Value, this.RunAfterDeviceReboot, TimeZoneID);
            }
            copy.ScheduleID = 0;
            copy.EndDate = this.EndDate;
            copy.EndDateUtc = this.EndDateUtc;

            return copy;
        }

        /// <summary>
        /// Builds a plain OnceSchedule with UTC values under TimeZoneIDUTC. A run-immediately
        /// schedule without RunTimeUtc uses the current UTC time, while a run-once schedule
        /// requires RunTimeUtc.
        /// </summary>
        public Schedule ConvertToLegacySchedule()
        {
            OnceSchedule onceSchedule = new OnceSchedule();

            if (this.RunImmediately)
            {
                if (this.RunTimeUtc.HasValue)
                {
                    onceSchedule.SetOnceScheduleRunNow(this.RunTimeUtc.Value, TimeZoneIDUTC);
                }
                else
                {
                    onceSchedule.SetOnceScheduleRunNow(DateTime.UtcNow, TimeZoneIDUTC);
                }
            }
            else
            {
                onceSchedule.SetOnceScheduleRunOnce(this.RunTimeUtc.Value, this.RunAfterDeviceReboot, TimeZoneIDUTC);
            }

            return onceSchedule;
        }
    }
}

namespace LANRITOR.Common.MicrosoftDefender
{
    using System;

    /// <summary>
    /// Defines the base class for each Microsoft Defender Schedule.
    /// </summary>
    [Serializable]
    public abstract class MicrosoftDefenderSchedule
    {
        /// <summary>
        /// Gets or sets the type of schedule.
        /// </summary>
        public MicrosoftDefenderScheduleType ScheduleType { get; set; }

        /// <summary>
        /// Recognizes whether two instances of <see cref="MicrosoftDefenderSchedule"/>
        /// are equal.
        /// </summary>
        /// <param name="schedule">the instance to check for equality with this instance</param>
        /// <returns>True if the instances are equal, False otherwise.</returns>
        public abstract bool Equals(MicrosoftDefenderSchedule schedule);
    }

    /// <summary>
    /// Defines a hourly schedule for Microsoft Defender full scans.
    /// </summary>
    [Serializable]
    public class MicrosoftDefenderHourlySchedule : MicrosoftDefenderSchedule
    {
        /// <summary>
        /// Gets or sets the hourly interval
        /// </summary>
        public int Interval { get; set; }

        /// <summary>
        /// Recognizes whether two instances of <see cref="MicrosoftDefenderHourlySchedule"/>
        /// are equal.
        /// </summary>
        /// <param name="schedule">the instance to check for equality with this instance</param>
        /// <returns>True if the instances are equal, False otherwise.</returns>
        public override bool Equals(MicrosoftDefenderSchedule schedule)
        {
            bool result = false;
            if (schedule != null)
            {
                if (schedule is MicrosoftDefenderHourlySchedule)
                {
                    var secondHourlyPattern = (MicrosoftDefenderHourlySchedule)schedule;
                    result = (secondHourlyPattern.Interval == this.Interval);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Defines a daily schedule for Microsoft Defender full scans.
    /// </summary>
    [Serializable]
    public class MicrosoftDefenderDailySchedule : MicrosoftDefenderSchedule
    {
        /// <summary>
        /// Gets or sets the hour of day.
        /// </summary>
        public int StartHour { get; set; }

        /// <summary>
        /// Gets or sets the minute of day.
        /// </summary>
        public int StartMinute { get; set; }

        /// <summary>
        /// Recognizes whether two instances of <see cref="MicrosoftDefenderDailySchedule"/>
        /// are equal.
        /// </summary>
        /// <param name="schedule">the instance to check for equality with this instance</param>
        /// <returns>True if the instances are equal, False otherwise.</returns>
        public override bool Equals(MicrosoftDefenderSchedule schedule)
        {
            bool result = false;
            if (schedule != null)
            {
                if (schedule is MicrosoftDefenderDailySchedule)
                {
                    var secondDailyPatten = (MicrosoftDefenderDailySchedule)schedule;
                    result = (this.StartHour == secondDailyPatten.StartHour &&
                        this.StartMinute == secondDailyPatten.StartMinute);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Defines a weekly schedule for Microsoft Defender full scans.
    /// </summary>
    [Serializable]
    public class MicrosoftDefenderWeeklySchedule :
        MicrosoftDefenderSchedule
    {
        /// <summary>
        /// Gets or sets the hour of day.
        /// </summary>
        public int StartHour { get; set; }

        /// <summary>
        /// Gets or sets the minute of day.
        /// </summary>
        public int StartMinute { get; set; }

        /// <summary>
        /// Gets or sets the day of week.
        /// </summary>
        public DayOfWeek Day { get; set; }

        /// <summary>
        /// Recognizes whether two instances of <see cref="MicrosoftDefenderWeeklySchedule"/>
        /// are equal.
        /// </summary>
        /// <param name="schedule">the instance to check for equality with this instance</param>
        /// <returns>True if the instances are equal, False otherwise.</returns>
        public override bool Equals(MicrosoftDefenderSchedule schedule)
        {
            bool result = false;
            if (schedule != null)
            {
                if (schedule is MicrosoftDefenderWeeklySchedule)
                {
                    var secondWeeklyPatten = (MicrosoftDefenderWeeklySchedule)schedule;
                    result = (this.StartHour == secondWeeklyPatten.StartHour &&
                        this.StartMinute == secondWeeklyPatten.StartMinute &&
                        this.Day == secondWeeklyPatten.Day);
                }
            }

            return result;
        }
    }
}

namespace LANRITOR.Common.Extensions
{
    using System;
    using LANRITOR.Common.MicrosoftDefender;

    /// <summary>
    /// Defines extensions on enum types. 
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Converts a <see cref="DayOfWeek"/> to a <see cref="ScheduledInstallDay"/>.
        /// </summary>
        /// <param name="dayOfWeek">the instance of type <see cref="DayOfWeek"/> to convert</param>
        /// <returns>an instance of type <see cref="ScheduledInstallDay"/></returns>
        public static ScheduledInstallDay ToScheduledInstallDay(this DayOfWeek dayOfWeek)
        {
            return (ScheduledInstallDay)((int)dayOfWeek + 1);
        }
    }
}

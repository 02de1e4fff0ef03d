/********************************************
 * DateTimeNow
 */

using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Clock that returns the current local date and time.
    /// </summary>
    public class DateTimeNow : IClock
    {
        /// <summary>
        /// Returns the current local date and time
        /// </summary>
        public DateTime CurrentDateTime
        {
            get
            {
                // Gives local time, not UTC. Across a daylight-saving change, successive readings
                // can repeat or go backwards.
                return DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Clock for tests whose date and time can be set.
    /// </summary>
    public class DateTimeForTest : IClock
    {
        /// <summary>
        /// Returns the date that was set.
        /// </summary>
        public DateTime CurrentDateTime { get; set; }
    }

}

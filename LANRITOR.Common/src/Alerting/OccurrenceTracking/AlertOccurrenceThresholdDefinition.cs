/*
 * Holds an immutable alert threshold: how many occurrences must happen within what time window.
 * The constructor validates both values and throws before storing anything.
 */
using System;

namespace LANRITOR.Common.Alerting.OccurrenceTracking
{
    public class AlertOccurrenceThresholdDefinition
    {
        public AlertOccurrenceThresholdDefinition(int numberOfOccurrences, TimeSpan occurrencesWithinPeriod)
        {
            // Counts of 1 and above are accepted; 0 or any negative count throws.
            if (numberOfOccurrences < 1)
	        {
                throw new ArgumentOutOfRangeException("numberOfOccurrences", String.Format("Number of occurrences must be > 1. Value Provided: {0}", numberOfOccurrences));
	        }
            
            // The window's total must be at least one millisecond, so TimeSpan.Zero, a negative
            // span or a 0.5 ms span all throw.
            if (occurrencesWithinPeriod.TotalMilliseconds < 1)
            {
                throw new ArgumentOutOfRangeException("occurrencesWithinPeriod", String.Format("TimeSpan must be > 1. TimeSpan.Milliseconds provided: {0}", occurrencesWithinPeriod.Milliseconds));
            }

            this.NumberOfOccurrences = numberOfOccurrences;
            this.OccurrencesWithinPeriod  = occurrencesWithinPeriod;
        }

        public int     NumberOfOccurrences
        {
            get;
            private set;
        }

        public TimeSpan OccurrencesWithinPeriod
        {
            get;
            private set;
        }

        public override string ToString()
        {
            // The window is reported in total minutes, so a 90-second window prints as 1.5.
            return String.Format("[NumberOfOccurrences: {0}; OccurrencesWithinPeriodInMins: {1}]", this.NumberOfOccurrences, this.OccurrencesWithinPeriod.TotalMinutes);
        }
    }
}

using System;

namespace LANRITOR.Common
{
    /// <summary>
    /// Encapsulates an alert rule definition governed by a threshold of x occurrences within n minutes. 
    /// Occurrences are recorded using same key.
    /// </summary>
    [Serializable]
    public class AlertRuleOccurrenceThresholdDefinition
    {
        public const int OccurrencesThresholdIntervalInMins_Max = 24 * 60; // 24 hours
        public const int OccurrencesThreshold_Max = 999;

        public AlertRuleOccurrenceThresholdDefinition(int occurrencesThreshold, int occurrencesThresholdIntervalInMins)
        {
            OccurrencesThreshold = occurrencesThreshold;
            OccurrencesThresholdIntervalInMins = occurrencesThresholdIntervalInMins;
        }

        public int OccurrencesThresholdIntervalInMins { get; private set; }

        public int OccurrencesThreshold { get; private set; }

        /// <summary>
        /// Gives a separate instance with the same threshold and interval.
        /// </summary>
        public AlertRuleOccurrenceThresholdDefinition Copy()
        {
            return new AlertRuleOccurrenceThresholdDefinition(OccurrencesThreshold, OccurrencesThresholdIntervalInMins);
        }
    }
}

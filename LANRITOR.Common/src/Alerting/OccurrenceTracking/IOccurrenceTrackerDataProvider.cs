namespace LANRITOR.Common.Alerting.OccurrenceTracking
{
	/// <summary>Defines the data interface for persisting and retrieving alert occurrence tracking data.</summary>
	public interface IOccurrenceTrackerDataProvider
	{
		/// <summary>Record a new alert occurrence.</summary>
		/// <param name="alertRuleID">The unique ID of the alert rule this occurrence is tied to.</param>
		/// <param name="objectID">The unique ID of the site or device this occurrence is tied to.</param>
		/// <param name="occurrenceDateTimeTicks">When this alert occurrence occurred (in ticks).</param>
		/// <param name="eventCount">Number of events associated with this occurrence (if multiple events triggered this occurrence).</param>
		void InsertOccurrence(int alertRuleID, int objectID, long occurrenceDateTimeTicks, int eventCount);

		/// <summary>Remove alert occurrence records (pertain to just one site or device) from the data store that have a timestamp in ticks earlier than the given cut-off timestamp.</summary>
		/// <param name="alertRuleID">The unique ID of the alert rule this occurrence is tied to.</param>
		/// <param name="objectID">The unique ID of the site or device this occurrence is tied to.</param>
		/// <param name="occurrenceDateTimeTicksCutOff">The business rule to define (in ticks) which aged alert occurrence records to delete.</param>
		/// <returns>Number of records deleted.</returns>
		int DeleteOccurrences(int alertRuleID, int objectID, long occurrenceDateTimeTicksCutOff);

		/// <summary>Remove all alert occurrence records (pertain to just one alert rule and object) from the data store.</summary>
		/// <param name="alertRuleID">The unique ID of the alert rule this occurrence is tied to. Specify zero to remove all alert occurrence records.</param>
		/// <param name="objectID">The unique ID of a site. If zero, then match on just the alert rule ID.</param>
		void DeleteOccurrences(int alertRuleID, int objectID);

		/// <summary>Remove all alert occurrence (pertain to just one alert rule) records from the data store.</summary>
		/// <param name="alertRuleID">The unique ID of the alert rule this occurrence is tied to. Specify zero to remove all alert occurrence records.</param>
		void PurgeOccurrenceData(int alertRuleID);

		/// <summary>Get the occurrence tracker for the given alert rule and occurrence threshold.</summary>
		/// <param name="alertRuleID">The unique ID of the alert rule.</param>
		/// <param name="occurrenceTrackerThreshold">The occurrence threshold definition of the alert rule.</param>
		OccurrenceTracker GetOccurrenceTracker(int alertRuleID, AlertOccurrenceThresholdDefinition occurrenceTrackerThreshold);
	}
}

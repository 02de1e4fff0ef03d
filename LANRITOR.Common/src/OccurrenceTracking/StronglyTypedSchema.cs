namespace LANRITOR.Common.OccurrenceTracking
{
	/// <summary>
	/// Column names used for occurrence tracking results.
	/// </summary>
	public class StronglyTypedSchema
	{
		/// <summary>
		/// Column names of the occurrence tracking data table.
		/// </summary>
		public class OccurrenceTrackingDataTable 
		{
			public const string EventOccurrencesCount = "EventOccurrencesCount";

			public const string EventOccurrencesIntervalInMins = "EventOccurrencesIntervalInMins";

			public const string FirstEventOccurrence = "FirstEventOccurrence";

			public const string LastEventOccurrence = "LastEventOccurrence";
		}
	}
}

namespace LANRITOR.Common.OccurrenceTracking
{
	using System;
	using System.Data;

	/// <summary>
	/// This is the class for the result of an occurrence threshold check.
	/// It holds the times of the first and last occurrences (inclusive) that fell 
	/// within the time frame for the threshold, together with the threshold definition.
	/// </summary>
	public class CheckThresholdResult
	{
		/// <summary>
		/// This is the input arguments required to describe the occurrence threshold that the result set is describing.
		/// </summary>
		public readonly AlertRuleOccurrenceThresholdDefinition Definition;

		#region Constructors

		/// <summary>
		/// Creates an instance from the given occurrence times and threshold definition.
		/// </summary>
		/// <param name="firstOccurrence">This is the time of the oldest alert event occurrence in the set.</param>
		/// <param name="lastOccurrence">This is the time of the newest alert event occurrence in the set.</param>
		/// <param name="definition">This is the input arguments required to describe the occurrence threshold that the result set is describing.</param>
		public CheckThresholdResult(DateTime firstOccurrence, DateTime lastOccurrence, AlertRuleOccurrenceThresholdDefinition definition)
		{
			this.FirstOccurrence = firstOccurrence;
			this.LastOccurrence = lastOccurrence;
			this.Definition = definition;
		}

		/// <summary>
		/// Creates an instance from the current record of a data reader.
		/// </summary>
		/// <param name="dataReader">The current record of the data to parse from.</param>
		public CheckThresholdResult(IDataReader dataReader)
		{
            // get the values from the db and set the fields in this class,
            // and build the threshold definition
            this.FirstOccurrence = (DateTime)dataReader[StronglyTypedSchema.OccurrenceTrackingDataTable.FirstEventOccurrence];
            this.LastOccurrence = (DateTime)dataReader[StronglyTypedSchema.OccurrenceTrackingDataTable.LastEventOccurrence];
            this.Definition = new AlertRuleOccurrenceThresholdDefinition((int)dataReader[StronglyTypedSchema.OccurrenceTrackingDataTable.EventOccurrencesCount],
                (int)dataReader[StronglyTypedSchema.OccurrenceTrackingDataTable.EventOccurrencesIntervalInMins]);
		}

        public CheckThresholdResult(DataRow dataRow)
        {
            // get the values from the db and set the fields in this class,
            // and build the threshold definition
            this.FirstOccurrence = (DateTime)dataRow[StronglyTypedSchema.OccurrenceTrackingDataTable.FirstEventOccurrence];
            this.LastOccurrence = (DateTime)dataRow[StronglyTypedSchema.OccurrenceTrackingDataTable.LastEventOccurrence];
            this.Definition = new AlertRuleOccurrenceThresholdDefinition((int)dataRow[StronglyTypedSchema.OccurrenceTrackingDataTable.EventOccurrencesCount],
                (int)dataRow[StronglyTypedSchema.OccurrenceTrackingDataTable.EventOccurrencesIntervalInMins]);
        }
		#endregion

		#region Public Properties

		/// <summary>
		/// This is the time of the oldest alert event occurrence in the set.
		/// </summary>
        public DateTime FirstOccurrence
		{
			get;
			private set;
		}

		/// <summary>
		/// This is the time of the newest alert event occurrence in the set.
		/// </summary>
        public DateTime LastOccurrence
		{
			get;
			private set;
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return string.Format("[FirstOccurrence: {0}; LastOccurrence: {1}]", FirstOccurrence.ToString("o"), LastOccurrence.ToString("o"));
        }

		#endregion
	}
}

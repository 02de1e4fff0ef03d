using System;

namespace LANRITOR.PluginManagement.Facade
{
	/// <summary>
	/// A parameter in a log entry.
	/// </summary>
	public class LogEntryParameter
	{
        /// <summary>
        /// The id names the placeholder in the log entry, and the value can be any object,
        /// including null.
        /// </summary>
        public LogEntryParameter(string id, object value)
        {
            this.id = id;
            this.value = value;
        }

        /// <summary>
        /// This constructor is needed for serialization.
        /// </summary>
        public LogEntryParameter() { }


		/// <summary>
		/// Public setters on id and value let a serializer fill the object after the parameterless
		/// constructor runs.
		/// </summary>
		private string id;

		/// <summary>
		/// The ID of the parameter in the log entry.
		/// </summary>
		public string ID
		{
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
		}

		/// <summary>
		/// The value is typed as object, so whatever it is must be serializable for log entries to
		/// round-trip.
		/// </summary>
		private Object value;

		/// <summary>
		/// The value of the parameter in the log entry.
		/// </summary>
		public Object Value
		{
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
		}

	}
}

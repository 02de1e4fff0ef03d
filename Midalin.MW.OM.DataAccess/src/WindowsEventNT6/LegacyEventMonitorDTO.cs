/*
 * Captures a legacy monitor rule as immutable values: the constructor copies each argument into a
 * private field that only a getter exposes, and it parses the detail search options from an XML
 * string into a SearchOptions object.
 */
using LANRITOR.Common;

namespace Midalin.MW.OM.DataAccess.WindowsEventNT6
{
	/// <summary>
	/// For migrating legacy Event Monitor rules into Windows Event NT 6 Alert Rule objects
	/// </summary>
	public class LegacyEventMonitorDTO
	{
		// PRIVATE VARIABLES
		private int deviceID;
		private int omMonitoredEventID;
		private bool enabled;
		private string eventLog;
		private string eventSource;
		private int eventID;
		private int eventSeverity;
		private SearchOptions searchOptions;

		// CONSTRUCTORS
		public LegacyEventMonitorDTO(
			int deviceID,
			int omMonitoredEventID,
			bool enabled,
			string eventLog,
			string eventSource,
			int eventID,
			int eventSeverity,
			string detailSearchOptions)
		{
			this.deviceID = deviceID;
			this.omMonitoredEventID = omMonitoredEventID;
			this.enabled = enabled;
			this.eventLog = eventLog;
			this.eventSource = eventSource;
			this.eventID = eventID;
			this.eventSeverity = eventSeverity;

			// Parsing happens once, here, so DetailSearchOptions returns the same object on every
			// read, and any exception from FromXmlString is thrown out of this constructor.
			this.searchOptions = SearchOptions.FromXmlString(detailSearchOptions);
		}

		// PROPERTIES
		public int DeviceID
		{
			get { return this.deviceID; }
		}

		public int OMMonitoredEventID
		{
			get { return this.omMonitoredEventID; }
		}

		public bool Enabled
		{
			get { return this.enabled; }
		}

		public string EventLog
		{
			get { return this.eventLog; }
		}

		public string EventSource
		{
			get { return this.eventSource; }
		}

		public int EventID
		{
			get { return this.eventID; }
		}

		public int EventSeverity
		{
			get { return this.eventSeverity; }
		}

		public SearchOptions DetailSearchOptions
		{
			get { return this.searchOptions; }
		}
	}
}

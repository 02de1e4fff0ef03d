/*
 * Event data describing a device's protocol state change: protocol name, device ID, previous and
 * new state, and an error message.
 */
using System;

namespace LANRITOR.NetworkTools
{
	public class ProtocolStateChangedEventArgs : EventArgs
	{
		public String Protocol { get; set; }
		public int DeviceID { get; set; }
		public ProtocolState ChangedFrom { get; set; }
		public ProtocolState ChangedTo { get; set; }
		public String ErrorMessage { get; set; }
	}
}

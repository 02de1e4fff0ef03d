/*
 * Exception that wraps an inner exception under a fixed generic message; the protected constructor
 * lets it be rebuilt from serialized data.
 */
using System;

namespace LANRITOR.PluginManagement.Monitoring.HostView
{
	[Serializable]
	public class InternalMonitoringError : Exception
	{
		public InternalMonitoringError(Exception inner)
			: base("Internal Error in Service Center", inner)
		{
		}

		protected InternalMonitoringError(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}

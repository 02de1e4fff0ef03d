/*
 * Serializable bandwidth sample for one device: in/out rates at a timestamp, plus current and
 * previous in/out octet counters that start at zero.
 */
using System;

namespace LANRITOR.Common
{
	[Serializable]
	public class BandwidthDataPoint
	{
		public int DeviceID;
		public Guid ManagedAssetGuid;
		public DateTime SampleTimestamp;
		public float CurrentBandwidthIn, CurrentBandwidthOut;

		public UInt64 CurrentInOctets = 0;
		public UInt64 CurrentOutOctets = 0;

		public UInt64 PreviousInOctets = 0;
		public UInt64 PreviousOutOctets = 0;

		public BandwidthDataPoint()
		{
		}
	}
}

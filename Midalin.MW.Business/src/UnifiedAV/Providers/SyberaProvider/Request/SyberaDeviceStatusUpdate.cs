/*
 * Body for a device status change: the status text plus deviceIdType, a public field that defaults
 * to the AGENT_UUID member name.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	[Serializable]
	[DataContract]
	public class SyberaDeviceStatusUpdate
	{
		[DataMember]
		public string status { get; set; }
		[DataMember]
		public string deviceIdType = SyberaAssignType.AGENT_UUID.ToString();
	}
}

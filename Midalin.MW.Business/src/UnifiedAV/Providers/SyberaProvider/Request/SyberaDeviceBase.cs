/*
 * Body listing devices for assignment calls. SyberaSettingAssignDevice and SyberaTaskAssignDevice
 * reuse it unchanged.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	[Serializable]
	[DataContract]
	public class SyberaDeviceBase
	{
		/// <summary>
		/// Asset UUid
		/// </summary>
		[DataMember]
		public string[] devices{ get; set; }

		/// <summary>
		/// Defaults to the AGENT_UUID member name, which names the kind of identifier held in
		/// devices.
		/// </summary>
		[DataMember]
		public string type { get; set; } = SyberaAssignType.AGENT_UUID.ToString();
	}

}

/*
 * Response listing an account's devices. Each SyberaDevicesItems entry gives the device id, name,
 * status and uuid, plus the agent's id and uuid. It also gives the setting as a string and the
 * tasks as a string array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	/// <summary>
	/// Devices returned for one account, each as an SyberaDevicesItems entry.
	/// </summary>
	public class SyberaAccountDevices : ISyberaResponse
	{
		[DataMember]
		public List<SyberaDevicesItems> devices { get; set; }
	}

	[Serializable]
	[DataContract]
	public class SyberaDevicesItems
	{
		[DataMember]
		public string id { get; set; }

		[DataMember]
		public string name { get; set; }

		[DataMember]
		public string status { get; set; }

		[DataMember]
		public string uuid { get; set; }

		[DataMember]
		public string agentId { get; set; }    //SyberaDevicesItems

		[DataMember]
		public string agentUuid { get; set; }  //SyberaDevicesItems

		[DataMember]
		public string setting { get; set; }    //SyberaDevicesItems

		[DataMember]
		public string[] tasks { get; set; }    //SyberaDevicesItems
	}
}

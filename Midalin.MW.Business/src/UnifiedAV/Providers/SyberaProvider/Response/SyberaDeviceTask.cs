/*
 * Tasks on one device. Each item pairs a task template id with its progress, which is kept as a
 * string rather than a number.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaDeviceTask : ISyberaResponse
	{
		[DataMember]
		public string deviceId { get; set; }
		[DataMember]
		public string deviceName { get; set; }
		[DataMember]
		public SyberaDeviceTaskItem[] tasks { get; set; }
	}
	[Serializable]
	[DataContract]
	public class SyberaDeviceTaskItem
	{
		[DataMember]
		public string templateId { get; set; }
		[DataMember]
		public string progress { get; set; }
	}
}

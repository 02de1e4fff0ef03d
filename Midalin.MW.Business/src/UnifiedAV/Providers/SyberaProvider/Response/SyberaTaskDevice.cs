using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	/// <summary>
	/// Devices assined to sybera_task
	/// </summary>
	[Serializable]
	[DataContract]
	public class SyberaTaskDevice : ISyberaResponse
	{
		[DataMember]
		public string taskTemplateId { get; set; }
		[DataMember]
		public string name { get; set; }
		[DataMember]
		public SyberaTaskDeviceItem[] devices { get; set; }

	}
	/// <summary>
	/// One device assigned to a task template.
	/// </summary>
	public class SyberaTaskDeviceItem
	{  /// <summary>
	   /// SYBERA agent uuid
	   /// </summary>
		[DataMember]
		public string id { get; set; }
		/// <summary>
		/// SYBERA agent name
		/// </summary>
		[DataMember]
		public string name { get; set; }

	}
}

/*
 * Task template as listed for an account: id, name, description, type and a schedule whose start
 * and end are parsed as DateTime. The explicit contract Name and Namespace rename only the
 * contract itself, not its members.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract(Name = "sybera_account_device", Namespace = "SyberaAccountDevice", IsReference = false)]
	public class SyberaAccountTaskTemplate : ISyberaResponse
	{
		[DataMember]
		public string id { get; set; }
		[DataMember]
		public string name { get; set; }
		[DataMember]
		public string description { get; set; }
		[DataMember]
		public string type { get; set; }
		[DataMember]
		public SyberaTaskTemplateItemScheduling scheduling { get; set; }
	}
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateItemScheduling
	{
		[DataMember]
		public string interval { get; set; }
		[DataMember]
		public string at { get; set; }
		[DataMember]
		public DateTime start_time { get; set; }
		[DataMember]
		public DateTime end_time { get; set; }
	}
}

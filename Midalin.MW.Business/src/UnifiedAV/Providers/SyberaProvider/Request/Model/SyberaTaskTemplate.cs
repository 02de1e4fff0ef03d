/*
 * Data-contract shape of a task template, used as a response and, through
 * SyberaTaskTemplateRequest, as a request body. It holds identity, an edited flag, type,
 * description, a scheduling block and an array of typed name/value parameters. The scheduling
 * times stay strings here.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model
{
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplate : ISyberaResponse
	{
		[DataMember]
		public string id { get; set; }
		[DataMember]
		public bool edited { get; set; }
		[DataMember]
		public string name { get; set; }
		[DataMember]
		public string type { get; set; }
		[DataMember]
		public string description { get; set; }
		[DataMember(Name = "scheduling")]
		public SyberaTaskTemplateSchedulingRequest scheduling { get; set; }
		[DataMember(Name = "parameters")]
		public SyberaTaskTemplateParameterRequest[] parameters { get; set; }
	}
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateSchedulingRequest
	{
		[DataMember]
		public string interval { get; set; }
		[DataMember]
		public string at { get; set; }
		[DataMember]
		public string start_time { get; set; }
		[DataMember]
		public string end_time { get; set; }
		/// <summary>
		/// Defaults to the DEVICE_LOCAL member name when a caller leaves it unset.
		/// </summary>
		[DataMember]
		public string zone { get; set; } = SyberaTaskTemplateZone.DEVICE_LOCAL.ToString();
	}

}

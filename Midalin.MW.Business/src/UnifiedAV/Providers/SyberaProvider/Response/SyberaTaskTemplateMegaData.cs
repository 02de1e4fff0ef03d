/*
 * Task template metadata for one os and type, with an array of items that each carry a name, type
 * and os.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateMegaData : ISyberaResponse
	{
		[DataMember]
		public string os { get; set; }
		[DataMember]
		public SyberaTaskTemplateMegaDataItem[] items { get; set; }
		[DataMember]
		public string type { get; set; }

	}
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateMegaDataItem
	{
		[DataMember]
		public string name { get; set; }
		[DataMember]
		public string type { get; set; }
		[DataMember]
		public string os { get; set; }
	}
}

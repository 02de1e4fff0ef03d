/*
 * Setting returned by the API: id, name, a download_url and its items. Each item is a
 * SyberaAccountSettingModelItem with the typed name/value shape of SyberaBaseResponse. The
 * explicit contract name and namespace rename only the contract itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract(Name = "sybera_setting_request", Namespace = "SyberaRequest", IsReference = false)]
	public class SyberaSetting : ISyberaResponse
	{
		[DataMember]
		public string id { get; set; }
		[DataMember]
		public string name { get; set; }

		[DataMember]
		public string download_url { get; set; }    //SyberaSetting
		[DataMember]
		public List<SyberaAccountSettingModelItem> items { get; set; }
	}
	/// <summary>
	/// Adds nothing; setting items use exactly the SyberaBaseResponse shape.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SyberaAccountSettingModelItem : SyberaBaseResponse
	{
	}
}

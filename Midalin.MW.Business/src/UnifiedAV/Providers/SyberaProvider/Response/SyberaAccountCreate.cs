/*
 * Response to account creation, carrying only the new account id.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaAccountCreate : ISyberaResponse
	{
		[DataMember(Name = "id")]
		public string id { get;set; }
	}
}

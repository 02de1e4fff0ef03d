/*
 * Account setting returned as an id, a name and an account id.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaAccountSetting : ISyberaResponse
	{
		[DataMember]
		public string id { get; set; }
		[DataMember]
		public string name { get; set; }

		[DataMember]
		public string sybera_account_id { get; set; }  //SYBERA

		/// <summary>
		/// It has no DataMember, so data-contract serialization neither reads nor writes it.
		/// </summary>
		public string AccountToken { get; set; }    //BI
	}
}

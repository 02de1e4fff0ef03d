/*
 * Install response holding a url together with config, publicKey, license and iniFile. All five
 * are plain strings as returned.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaInstall : ISyberaResponse
	{
		[DataMember]
		public string url { get; set; }

		[DataMember]
		public string config { get; set; }

		[DataMember]
		public string publicKey { get; set; }

		[DataMember]
		public string license { get; set; }

		[DataMember]
		public string iniFile { get; set; }
	}
}

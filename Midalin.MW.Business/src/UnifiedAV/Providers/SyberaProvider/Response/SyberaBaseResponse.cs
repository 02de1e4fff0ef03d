/*
 * One typed name/value entry with an os. Because value is object, any JSON value fits. The
 * parameter and setting-item classes derive from it.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaBaseResponse : ISyberaResponse
	{
		[DataMember]
		public string type { get; set; }
		[DataMember]
		public string name { get; set; }
		[DataMember]
		public object value { get; set; }
		[DataMember]
		public string os { get; set; }
	}
}

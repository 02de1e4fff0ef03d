/*
 * Holds a private string array of type names, settable only inside the class or by a serializer.
 */
using System;
using System.Runtime.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateType : ISyberaResponse
	{
		//Context: ["a","b"]
		[DataMember]
		private string[] type { get; set; }
	}
}

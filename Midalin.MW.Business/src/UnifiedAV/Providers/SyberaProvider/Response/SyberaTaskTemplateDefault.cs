/*
 * Wraps an array of typed name/value entries as templateDefault. The member is private, so no code
 * outside this class can read it.
 */
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateDefault : ISyberaResponse
	{
		[DataMember]
		private SyberaBaseResponse[] templateDefault { get; set; }
	}
}

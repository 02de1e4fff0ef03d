using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model
{
	/// <summary>
	/// Parameter entries in the same typed name/value shape as SyberaBaseResponse.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateParameterRequest:SyberaBaseResponse
	{

	}
}

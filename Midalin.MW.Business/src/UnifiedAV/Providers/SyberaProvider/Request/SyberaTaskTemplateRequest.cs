using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request.Model;
using Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response;
using System;
using System.Runtime.Serialization;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	/// <summary>
	/// Request body with the same members as SyberaTaskTemplate.
	/// </summary>
	[Serializable]
	[DataContract]
	public class SyberaTaskTemplateRequest : SyberaTaskTemplate
	{
	}
}

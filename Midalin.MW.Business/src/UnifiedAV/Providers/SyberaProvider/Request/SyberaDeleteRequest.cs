/*
 * Request descriptor whose method is always DELETE. The caller supplies the target Url and any
 * Data.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.InternalObjects;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	public class SyberaDeleteRequest : ISyberaRequest
	{
		public string Url { get; set; }
		public string Data { get; set; }
		public HttpMethodType Method => HttpMethodType.DELETE;
	}
}

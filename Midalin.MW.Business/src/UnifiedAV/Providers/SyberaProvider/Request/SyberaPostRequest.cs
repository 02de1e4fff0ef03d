/*
 * POST request descriptor. Method is fixed, while Url and Data are set by the caller.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.InternalObjects;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	public class SyberaPostRequest : ISyberaRequest
	{
		public string Url { get; set; }
		public string Data { get; set; }
		public HttpMethodType Method => HttpMethodType.POST;
	}
}

/*
 * Internal GET request descriptor. Method is fixed to GET, and the caller fills Url and Data.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.InternalObjects;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	class SyberaGetRequest : ISyberaRequest
	{
		public string Url { get; set; }
		public string Data { get; set; }
		public HttpMethodType Method => HttpMethodType.GET;
	}
}

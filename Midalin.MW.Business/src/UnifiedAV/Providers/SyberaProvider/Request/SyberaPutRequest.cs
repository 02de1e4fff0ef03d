/*
 * PUT request descriptor with a fixed method, caller-set Url and Data, and an extra
 * SyberaAccountId carried alongside them.
 */
using Midalin.MW.Business.UnifiedAV.Enums;
using Midalin.MW.Business.UnifiedAV.InternalObjects;

namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Request
{
	public class SyberaPutRequest : ISyberaRequest
	{

		public string Url { get; set; }
		public string Data { get; set; }
		public HttpMethodType Method => HttpMethodType.PUT;
		public string SyberaAccountId { get; set; }
	}
}

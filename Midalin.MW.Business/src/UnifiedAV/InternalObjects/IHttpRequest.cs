/*
 * UnifiedAV copy of the request shape: URL, body and read-only method.
 */
using Midalin.MW.Business.UnifiedAV.Enums;

namespace Midalin.MW.Business.UnifiedAV.InternalObjects
{
	public interface IHttpRequest
	{
		string Url { get; set; }

		string Data { get; set; }

		HttpMethodType Method { get; }
	}
}

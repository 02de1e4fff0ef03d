/*
 * A request's target URL and body text, plus its read-only HTTP method.
 */
using Midalin.MW.Business.RestApiClientBase.Enums;

namespace Midalin.MW.Business.RestApiClientBase.Providers.HttpRequest
{
	public interface IHttpRequest
	{
		string Url { get; set; }

		string Data { get; set; }

		HttpMethodType Method { get; }
	}
}

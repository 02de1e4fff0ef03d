/*
 * HTTP verbs for REST client requests, with values running 0 to 3.
 */
namespace Midalin.MW.Business.RestApiClientBase.Enums
{
	public enum HttpMethodType
	{
		GET,
		PUT,
		POST,
		DELETE
	}
}

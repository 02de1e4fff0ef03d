/*
 * HTTP verbs for UnifiedAV requests, the same set as the REST client's.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum HttpMethodType
	{
		GET,
		PUT,
		POST,
		DELETE
	}
}

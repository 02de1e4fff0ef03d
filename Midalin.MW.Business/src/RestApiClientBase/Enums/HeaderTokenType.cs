/*
 * HTTP header names for auth tokens, held in each member's Description attribute.
 */
namespace Midalin.MW.Business.RestApiClientBase.Enums
{
	public enum HeaderTokenType
	{
		[System.ComponentModel.Description("X-Auth-Token")]XAuthToken,
		[System.ComponentModel.Description("X-Auth-Account-Token")] XAuthAccountToken
	}
}

/*
 * Auth token header names, kept in each member's Description attribute.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaHeaderTokenType
	{
		[System.ComponentModel.Description("X-Auth-Token")]XAuthToken,
		[System.ComponentModel.Description("X-Auth-Account-Token")] XAuthAccountToken
	}
}

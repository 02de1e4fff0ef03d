/*
 * OS categories for workstations, servers and Mac, plus ALL.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaOsType
	{
		WIN_WKS,
		WIN_SRV,
		MAC,
		ALL
	}
}

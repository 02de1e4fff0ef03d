/*
 * Install platform: WIN or WIN_SERVER.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaInstallPlatformType
	{
		WIN,
		WIN_SERVER
	}
}

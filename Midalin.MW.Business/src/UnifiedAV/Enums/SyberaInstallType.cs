/*
 * Install variants, FULL or LIGHT, with FULL as the zero default.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaInstallType
	{
		FULL,
		LIGHT
	}
}

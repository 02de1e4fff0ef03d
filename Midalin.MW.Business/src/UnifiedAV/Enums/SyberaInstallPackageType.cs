/*
 * Installer package formats: EXE or MSI.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaInstallPackageType
	{
		EXE,
		MSI
	}
}

/*
 * Install brand choices, numbered 0 and 1 in declaration order.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaInstallBrand
	{
		MIDALIN,
		VELRAREN
	}
}

/*
 * Operating system kinds; the patch metadata provider handles only Windows and Mac.
 */
namespace Midalin.MW.Business.ASM
{
	public enum OSType
	{
		Windows = 1,
		Mac = 2,
		CentOs = 3,
		RedHat = 4,
		Suse = 5
	}
}

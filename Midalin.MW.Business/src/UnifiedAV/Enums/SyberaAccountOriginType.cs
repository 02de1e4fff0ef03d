/*
 * Account origin kinds; ApplicationType repeats these names and values.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaAccountOriginType
	{
		CloudCare = 0,
		ManagedWorkplace = 1,
		VelrarenBusiness = 2
	}
}

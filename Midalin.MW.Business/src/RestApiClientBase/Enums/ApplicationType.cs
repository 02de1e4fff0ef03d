namespace Midalin.MW.Business.RestApiClientBase.Enums
{
	public enum ApplicationType
	{
		/// <summary>
		/// Same names and values as SyberaAccountOriginType; keep the two in step.
		/// </summary>
		CloudCare = 0,
		ManagedWorkplace = 1,
		VelrarenBusiness = 2
	}
}

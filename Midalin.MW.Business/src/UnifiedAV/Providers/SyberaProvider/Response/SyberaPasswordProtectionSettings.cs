/*
 * Holds an Enabled flag plus a PasswordValue string.
 */
namespace Midalin.MW.Business.UnifiedAV.Providers.SyberaProvider.Response
{
	public class SyberaPasswordProtectionSettings
	{
		public bool Enabled { get; set; }

		public string PasswordValue { get; set; }
	}
}

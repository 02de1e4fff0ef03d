/*
 * Holds a single shared IProtocolsServiceProvider in a static field, which stays null until
 * something assigns it.
 */
namespace LANRITOR.NetworkTools
{
	public class ProtocolsServiceProvider
	{
		public static IProtocolsServiceProvider CurrentProvider;
	}
}

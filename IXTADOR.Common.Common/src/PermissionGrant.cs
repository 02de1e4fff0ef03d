/*
 * Denied is 0, so an unset default value reads as denied.
 */
namespace IXTADOR.Common.Common 
{
	public enum PermissionGrant
	{
		Denied = 0,
		Granted
	}
}

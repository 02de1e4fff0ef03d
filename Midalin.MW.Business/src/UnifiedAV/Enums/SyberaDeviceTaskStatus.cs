/*
 * Result of a device task, with UNKNOWN as the zero default.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaDeviceTaskStatus
	{
		UNKNOWN,
		SUCCESS,
		FAIL,
		STOPPED
	}
}

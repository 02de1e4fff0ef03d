/*
 * Device task lifecycle steps, numbered from 0 upward in declaration order.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaDeviceTaskProcess
	{
		NONE,
		ASSIGNED,
		SCHEDULED,
		RESCHEDULED,
		RUNNING,
		STOPPING,
		STOPPED,
		DONE,
		SKIPPED
	}
}

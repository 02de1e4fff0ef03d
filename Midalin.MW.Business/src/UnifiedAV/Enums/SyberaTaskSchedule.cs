/*
 * Task repeat schedules, from a single run up to monthly.
 */
namespace Midalin.MW.Business.UnifiedAV.Enums
{
	public enum SyberaTaskSchedule
	{
		ONCE,
		HOURLY,
		DAILY,
		WEEKLY,
		MONTHLY
	}
}

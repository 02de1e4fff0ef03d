/*
 * Contract for schedules that can deep-copy themselves and yield a legacy Schedule.
 */
namespace Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling
{
    public interface IAutomationSchedule
    {
        Schedule DeepCopy();
        Schedule ConvertToLegacySchedule();
    }
}

/*
 * Schedule recurrence kinds with explicit values 1 to 4, so zero names no kind.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    [Serializable]
    public enum ScheduleType
    {
        Once = 1,
        Daily = 2,
        Weekly = 3,
        Monthly = 4
    }
}

/*
 * Callback signature taking a parameter, this run's time and an optional next run time.
 */
using System;

namespace Midalin.MW.SCInterface.RmmAgent.Scheduling
{
    public delegate void ScheduleCallback(object parameter, DateTime scheduledRunTime, DateTime? nextScheduledRunTime);
}

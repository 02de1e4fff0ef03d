using System;
using System.Threading;
using Midalin.MW.SCInterface.RmmAgent.Scheduling;
using Midalin.MW.SCInterface.RmmAgent.Scheduling.AutomationScheduling;
using Xunit;

namespace LANRITOR.Tests.Automation
{
    /// <summary>Next run times (UTC) of automation schedules entered in a device's time zone.</summary>
    public class AutomationScheduleTests
    {
        static DateTime Utc(int y, int mo, int d, int h, int mi) { return new DateTime(y, mo, d, h, mi, 0, DateTimeKind.Utc); }

        [Fact]
        public void Daily_KeepsTheLocalTime_AcrossTheDaylightSavingChange()
        {
            var s = new AutomationDaySchedule();
            s.SetDaySchedule(new DateTime(2024, 3, 1, 9, 0, 0), DaySchedule.RunFrequency.OnceADay, null, null, "Eastern Standard Time");

            Assert.Equal(Utc(2024, 3, 6, 14, 0), s.GetNextRunTimeAfter(Utc(2024, 3, 5, 20, 0), true));
            Assert.Equal(Utc(2024, 3, 11, 13, 0), s.GetNextRunTimeAfter(Utc(2024, 3, 11, 0, 0), true));
        }

        [Fact]
        public void Daily_EndsAfterItsEndDate()
        {
            var s = new AutomationDaySchedule();
            s.SetDaySchedule(new DateTime(2024, 3, 1, 9, 0, 0), DaySchedule.RunFrequency.OnceADay, null, new DateTime(2024, 3, 3), "UTC");

            Assert.Equal(Utc(2024, 3, 3, 9, 0), s.GetNextRunTimeAfter(Utc(2024, 3, 2, 10, 0), true));
            Assert.Null(s.GetNextRunTimeAfter(Utc(2024, 3, 3, 10, 0), true));
        }

        [Fact]
        public void Daily_DeepCopy_KeepsItsIntervalAndRunTimes()
        {
            var byInterval = new AutomationDaySchedule();
            byInterval.SetDaySchedule(new DateTime(2024, 3, 1, 8, 0, 0), DaySchedule.RunFrequency.Every4Hours, new TimeSpan(20, 0, 0), null, "UTC");
            Assert.Equal(Utc(2024, 3, 2, 12, 0), ((AutomationDaySchedule)byInterval.DeepCopy()).GetNextRunTimeAfter(Utc(2024, 3, 2, 9, 0), true));

            var atTimes = new AutomationDaySchedule();
            atTimes.SetDaySchedule(new DateTime(2024, 3, 1, 8, 0, 0), DaySchedule.RunFrequency.OnceADay, null, null, "UTC");
            atTimes.SetRunTimes(new System.Collections.Generic.List<TimeSpan> { new TimeSpan(8, 0, 0), new TimeSpan(17, 0, 0) });
            Assert.Equal(Utc(2024, 3, 2, 17, 0), ((AutomationDaySchedule)atTimes.DeepCopy()).GetNextRunTimeAfter(Utc(2024, 3, 2, 9, 0), true));
        }

        [Fact]
        public void Weekly_LocalEveningFallsOnTheNextUtcDay()
        {
            var days = new WeekSchedule.DaysOfWeekConfig();
            days.SetScheduleByDayOfWeek(DayOfWeek.Wednesday);
            var s = new AutomationWeekSchedule();
            s.SetWeekSchedule(new DateTime(2024, 1, 1, 20, 0, 0), days, null, "Pacific Standard Time");

            // Wednesday 20:00 in Los Angeles is Thursday 04:00 UTC.
            Assert.Equal(Utc(2024, 1, 11, 4, 0), s.GetNextRunTimeAfter(Utc(2024, 1, 8, 0, 0), true));
            Assert.Equal(Utc(2024, 1, 18, 4, 0), s.GetNextRunTimeAfter(Utc(2024, 1, 11, 4, 0), true));
        }

        [Fact]
        public void Weekly_RunsOnItsEndDate_WhenTheLocalEveningIsTheNextUtcDay()
        {
            var days = new WeekSchedule.DaysOfWeekConfig();
            days.SetScheduleByDayOfWeek(DayOfWeek.Friday);
            var s = new AutomationWeekSchedule();
            s.SetWeekSchedule(new DateTime(2024, 1, 5, 20, 0, 0), days, new DateTime(2024, 1, 12), "Pacific Standard Time");

            // Friday 12 January, the end date, 20:00 in Los Angeles is Saturday 04:00 UTC.
            Assert.Equal(Utc(2024, 1, 13, 4, 0), s.GetNextRunTimeAfter(Utc(2024, 1, 6, 5, 0), true));
            Assert.Null(s.GetNextRunTimeAfter(Utc(2024, 1, 13, 4, 0), true));
        }

        [Fact]
        public void Monthly_DayOfMonthAndWeekOfMonth_InSummerTime()
        {
            var byDay = new AutomationMonthSchedule();
            byDay.SetMonthSchedule(new DateTime(2024, 1, 15, 8, 0, 0), 15, null, "W. Europe Standard Time");
            Assert.Equal(Utc(2024, 7, 15, 6, 0), byDay.GetNextRunTimeAfter(Utc(2024, 6, 16, 0, 0), true));

            var byWeek = new AutomationMonthSchedule();
            byWeek.SetMonthSchedule(new DateTime(2024, 1, 1, 8, 0, 0), MonthSchedule.WeekOfMonth.Second, DayOfWeek.Tuesday, null, "W. Europe Standard Time");
            Assert.Equal(Utc(2024, 7, 9, 6, 0), byWeek.GetNextRunTimeAfter(Utc(2024, 6, 16, 0, 0), true));
        }

        [Fact]
        public void Monthly_ItsDayPassed_RunsOnThatDayNextMonth()
        {
            var s = new MonthSchedule();
            s.SetMonthSchedule(new DateTime(2024, 1, 15, 8, 0, 0), 15, null, "UTC");

            Assert.Equal(Utc(2024, 3, 15, 8, 0), s.GetNextRunTimeAfter(Utc(2024, 2, 15, 10, 0), true));
        }

        [Fact]
        public void Monthly_DeepCopyAndLegacyForm_KeepItsDaysLastDayAndStartTime()
        {
            var s = new AutomationMonthSchedule();
            s.SetMonthSchedule(new DateTime(2024, 1, 15, 8, 0, 0), 15, null, "UTC");
            s.MonthDays = new System.Collections.Generic.List<byte> { 1, 15 };
            s.RunOnLastDay = true;
            var copy = (AutomationMonthSchedule)s.DeepCopy();
            Assert.Equal(Utc(2024, 2, 15, 8, 0), copy.GetNextRunTimeAfter(Utc(2024, 2, 2, 0, 0), true));
            Assert.Equal(Utc(2024, 2, 29, 8, 0), copy.GetNextRunTimeAfter(Utc(2024, 2, 16, 0, 0), true));
            Assert.Equal(Utc(2024, 2, 29, 8, 0), s.ConvertToLegacySchedule().GetNextRunTimeAfter(Utc(2024, 2, 16, 0, 0), true));

            var lastDay = new AutomationMonthSchedule();
            lastDay.SetMonthSchedule(new DateTime(2024, 1, 15, 8, 0, 0), MonthSchedule.LastDayOfTheMonth, null, "UTC");
            Assert.Equal(Utc(2024, 2, 29, 8, 0), ((AutomationMonthSchedule)lastDay.DeepCopy()).GetNextRunTimeAfter(Utc(2024, 2, 2, 0, 0), true));
        }

        /// <summary>
        /// 010's Scheduler, as the automation module runs it: a wake of its thread by a schedule change
        /// (here removing the schedules of another tag) does not run the task it waits for before its time.
        /// </summary>
        [Fact]
        public void Scheduler_WokenByAScheduleChange_RunsNoTaskBeforeItsTime()
        {
            int runs = 0;
            var scheduler = new Midalin.MW.Business.Scheduling.Scheduler();
            try
            {
                scheduler.Resume();
                scheduler.SubmitSchedules((tag, at, next) => Interlocked.Increment(ref runs), new OnceSchedule(DateTime.UtcNow.AddHours(1)) { Tag = "later" });
                Thread.Sleep(1000);
                scheduler.RemoveSchedules("another");
                Thread.Sleep(2000);
                Assert.Equal(0, runs);
            }
            finally
            {
                scheduler.Close();
            }
        }

        /// <summary>010's Scheduler: a schedule removed by its tag does not run at the time it was waited for.</summary>
        [Fact]
        public void Scheduler_RemovedByTag_DoesNotRun()
        {
            var ran = new System.Collections.Concurrent.ConcurrentBag<object>();
            var scheduler = new Midalin.MW.Business.Scheduling.Scheduler();
            try
            {
                scheduler.Resume();
                scheduler.SubmitSchedules((tag, at, next) => ran.Add(tag), new System.Collections.Generic.List<Schedule> {
                    new OnceSchedule(DateTime.UtcNow.AddSeconds(3)) { Tag = "removed" }, new OnceSchedule(DateTime.UtcNow.AddHours(1)) { Tag = "later" } });
                scheduler.RemoveSchedules("removed");
                Thread.Sleep(4000);
                Assert.Empty(ran);
            }
            finally
            {
                scheduler.Close();
            }
        }
    }
}

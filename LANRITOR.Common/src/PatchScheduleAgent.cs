using LANRITOR.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANRITOR.Common
{
    /// <summary>
    /// this class transforms a patch schedule to an equivalent WSUS compatible scheduled for display to the user.
    /// This is mostly used for reporting only.
    /// the transformation makes the following assumptions when converting non WSUS compatible schedules(Weekly twice to 7 times a week , Monthly )
    /// Assumption #1 :  If its 6 hours after the time scheduled then, the schedule should still be displayed
    /// Assumption #2 :  the schedule time is taken into account (NextRunTime) . If NextRunTime does not acually exist , then the return's NextRunTime will be null
    /// </summary>
    public class PatchScheduleAgent
    {
        /// <summary>
        /// The schedule being converted; every calculation reads its type, days, hour of day and
        /// month fields from here.
        /// </summary>
        private PatchSchedule patchSchedule;
        /// <summary>
        /// All "now" values come from this clock, so a copy of the agent built with a shifted clock
        /// computes the same rules as of an earlier moment.
        /// </summary>
        private IClock currentDateTime;
        /// <summary>
        /// A monthly run more than this many days away is shown as the weekday six days from today
        /// rather than its real weekday.
        /// </summary>
        private const int DAYS_THRESHOLD_FOR_MONTHLY_SCHEDULES = 6 ;
        /// <summary>
        /// For this many hours after a run has passed, the display keeps pointing at that run
        /// instead of moving on to the next one.
        /// </summary>
        private const int  HOURS_TO_LOCK_DOWN_SCHEDULE_FOR  = 6;
        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="schedule"></param>
        public PatchScheduleAgent(PatchSchedule schedule, IClock dateTime)
        {
            this.patchSchedule = schedule;
            this.currentDateTime = dateTime;

        }



        /// <summary>
        /// this takes all the rules to convert from our schedule to the one thats displayed to the user
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public WSUSCompatibleSchedule ToWSUSCompatibleSchedule()
        {
            // Schedules that need transformation are shown by a single weekday that moves as runs
            // pass; the rest map directly to Everyday or a fixed weekday.
            if ( patchSchedule.ThisScheduleNeedsTransformation())
            {
                if (patchSchedule.ScheduleType == PatchScheduleType.Weekly )
                {
                    return new WSUSCompatibleSchedule()
                    {
                        ScheduledDay = GetNextScheduledDayForWeeklyScheduleWithSixHoursBuffer(),
                        ScheduleTime = patchSchedule.ScheduleTime,
                        NextRunTime = GetNextScheduleInstallTime()
                    };
                } else if (patchSchedule.ScheduleType == PatchScheduleType.MonthlyByDate  )
                {
                    DateTime ScheduledDate = GetNextScheduledDateForMonthlyByDateScheduleWithSixHoursBuffer();

                    // Whole calendar days are compared, so a run later today counts as 0 days away
                    // and is shown as today's weekday.
                    if ((ScheduledDate.Date - currentDateTime.CurrentDateTime.Date).TotalDays <= DAYS_THRESHOLD_FOR_MONTHLY_SCHEDULES )
                    {
                        return new WSUSCompatibleSchedule()
                        {
                            ScheduledDay = ScheduledDate.DayOfWeek.ToScheduledInstallDay(),
                            ScheduleTime = patchSchedule.ScheduleTime,
                            NextRunTime = GetNextScheduleInstallTime()
                        };
                    } else
                    {
                        // For a run far off, the weekday six days ahead is shown. It is today's
                        // weekday minus one, so for a Monday today this shows Sunday.
                        return  new WSUSCompatibleSchedule()
                        {
                            ScheduledDay = currentDateTime.CurrentDateTime.AddDays(DAYS_THRESHOLD_FOR_MONTHLY_SCHEDULES).DayOfWeek.ToScheduledInstallDay(),
                            ScheduleTime = patchSchedule.ScheduleTime,
                            NextRunTime = GetNextScheduleInstallTime()
                        };

                    }
                } else   // monthly by day Schedule
                { 
                    
                    DateTime ScheduledDate = GetNextScheduledDateForMonthlyByDayScheduleWithSixHoursBuffer() ;
                    // Same threshold as the monthly-by-date branch: within 6 calendar days the
                    // real weekday is shown, otherwise today plus six.
                    if ((ScheduledDate.Date - currentDateTime.CurrentDateTime.Date).TotalDays <= DAYS_THRESHOLD_FOR_MONTHLY_SCHEDULES)
                    {
                        return new WSUSCompatibleSchedule()
                        {
                            ScheduledDay = ScheduledDate.DayOfWeek.ToScheduledInstallDay(),
                            ScheduleTime = patchSchedule.ScheduleTime,
                            NextRunTime = GetNextScheduleInstallTime()
                        };
                    }
                    else
                    {
                        return new WSUSCompatibleSchedule()
                        {
                            ScheduledDay = currentDateTime.CurrentDateTime.AddDays(DAYS_THRESHOLD_FOR_MONTHLY_SCHEDULES).DayOfWeek.ToScheduledInstallDay(),
                            ScheduleTime = patchSchedule.ScheduleTime,
                            NextRunTime = GetNextScheduleInstallTime()
                        };

                    }

                }
            }
            else
            {
                // A weekly plan that covers every day is shown as Everyday, just like a daily
                // plan.
                if (patchSchedule.ScheduleType == PatchScheduleType.Daily ||
                    (patchSchedule.ScheduleType == PatchScheduleType.Weekly && patchSchedule.IsDailySchedule()))
                {
                    return new WSUSCompatibleSchedule()
                           {
                               ScheduledDay = ScheduledInstallDay.Everyday,
                               ScheduleTime = patchSchedule.ScheduleTime,
                               NextRunTime = GetNextScheduleInstallTime()
                           };                    
                }
                else
                {
                    return new WSUSCompatibleSchedule()
                        {
                           ScheduledDay = patchSchedule.GetScheduledDayForOnceAWeekSchedule(),
                            ScheduleTime = patchSchedule.ScheduleTime,
                            NextRunTime = GetNextScheduleInstallTime()
                        };                        
                }
            } 
        }

        /// <summary>
        /// compare the next run time for the schedule to now
        /// </summary>
        /// <returns></returns>
        public bool NextScheduleInstallTimeIsNow()
        {
            DateTime nextRuntTime = this.GetNextScheduleInstallTime();
            // DateTime.MinValue means no next run could be worked out, so it never counts as now.
            if (nextRuntTime == DateTime.MinValue)
                return false;
            // the next run time will be based on  schedule, so only the time of day is relevant here.
            // make a deadzone check that if the two dates are not that far appart don't compare them.
            if (currentDateTime.CurrentDateTime.Date  == nextRuntTime.Date)
            {
                // Only the hour is compared, so this stays true for the whole hour of the
                // scheduled time on the run date.
                return currentDateTime.CurrentDateTime.Hour  ==  patchSchedule.ScheduleTime;
            }
            return false;
        }
        


        #region PRIVATE METHODS
 

        /// <summary>
        /// Calculate the next schedule install time based on the schedule of the patch agent.
        /// </summary>
        /// <param name="schedule">schedule to use</param>
        /// <returns></returns>
        private DateTime GetNextScheduleInstallTime()
        {
            // Stays MinValue when no branch matches, for example a weekly plan that is neither
            // daily nor once a week nor in need of transformation.
            DateTime nextSchedule = DateTime.MinValue;

            if (patchSchedule.ThisScheduleNeedsTransformation() )
            {
                if (patchSchedule.ScheduleType == PatchScheduleType.Weekly)
                {
                    nextSchedule = GetNextRunTimeForWeeklySchedule();
                }
                else if (patchSchedule.ScheduleType == PatchScheduleType.MonthlyByDate)
                {
                    nextSchedule = GetNextScheduledDateForMonthlyByDateSchedule();
                }
                else if (patchSchedule.ScheduleType == PatchScheduleType.MonthlyByDay)
                {
                    nextSchedule = GetNextScheduledDateForMonthlyByDaySchedule();
                    
                }
                
            } else if (patchSchedule.ScheduleType == PatchScheduleType.Daily)
            {
                return GetNextRunTimeForDailySchedule();

            }
            else if (patchSchedule.ScheduleType == PatchScheduleType.Weekly && patchSchedule.IsDailySchedule())
            {
                // A weekly plan that covers every day runs like a daily plan.
                nextSchedule = GetNextRunTimeForDailySchedule();
            }
            else if (patchSchedule.ScheduleType == PatchScheduleType.Weekly && patchSchedule.IsOnceAWeekSchedule())
            {
                nextSchedule = GetNextRunTimeForWeeklySchedule();
            }

            return nextSchedule;
        }

 
        /// <summary>
        /// calculates the next run time based on a daily schedule in patch schedule.   
        /// this doesnt check if schedule time has past, check that prior to calling this. 
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private DateTime GetNextRunTimeForDailySchedule()
        {
            DateTime nextRuntTime = currentDateTime.CurrentDateTime;         
            // Uses > rather than >=, so during the scheduled hour itself today's run is still
            // returned. At 09:30 with hour 9 the result is today 09:00; at 10:00 it is tomorrow
            // 09:00.
            if ( nextRuntTime.Hour > patchSchedule.ScheduleTime)
            {               
                return currentDateTime.CurrentDateTime.Date.AddDays(1).AddHours(patchSchedule.ScheduleTime);

            }else {
                return currentDateTime.CurrentDateTime.Date.AddHours(patchSchedule.ScheduleTime);                
            }
        }

        /// <summary>
        /// adds a six hour buffer to the this day's schedule. i.e if it is next Monday  8 AM , and the patch schedule is for Monday 6 PM
        /// we need to display  monday to the user else the schedule would look not to have ran because it will only happen until 6 PM
        /// </summary>
        /// <param name="patchSchedule"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private ScheduledInstallDay GetNextScheduledDayForWeeklyScheduleWithSixHoursBuffer() 
        {
            // For weekly plans this is the latest scheduled slot at or before now, used to hold
            // the displayed day for six hours after a run.
            DateTime previousScheduledDate = this.GetPreviousScheduledInstallTime();
            double dateDifference = (currentDateTime.CurrentDateTime -previousScheduledDate ).TotalHours ;
            
            // Within six hours of the last run, the next day is worked out with the clock moved
            // back to that run's exact time. At that moment the current hour equals the scheduled
            // hour, so the run's own day is still returned.
            if(dateDifference < HOURS_TO_LOCK_DOWN_SCHEDULE_FOR)
            {
                IClock dt = new DateTimeForTest() { CurrentDateTime = currentDateTime.CurrentDateTime.AddHours(-dateDifference) };
                PatchScheduleAgent agent = new PatchScheduleAgent(patchSchedule, dt);
                return agent.GetNextScheduledDayForWeeklySchedule();
            }
            
            return this.GetNextScheduledDayForWeeklySchedule();
        }

        /// <summary>
        /// Return the next schedule install day based on the weekly schedule in schedule. This is only called in edge cases where the patch scheduled would not 
        /// show a sensible schedule in WU.
        /// For example: in case of scheduled installed for Monday and Wednesday, if it is on Monday and hour has passed for installing it on Monday,
        /// the function will display Wednesday as the scheduled install day, skipping Tuesday as it does not make sense to show Tuesday yet.
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private ScheduledInstallDay GetNextScheduledDayForWeeklySchedule()
        {
            // The comparisons below rely on ScheduledInstallDay ordering Sunday before Saturday,
            // and on the scheduled days list being in ascending order.
            ScheduledInstallDay DayNow = currentDateTime.CurrentDateTime.DayOfWeek.ToScheduledInstallDay();
            List<ScheduledInstallDay> ListOfScheduledDays  = patchSchedule.GetAllScheduledDays();
            ScheduledInstallDay ScheduledDay ;           

            // On a Saturday with no Saturday run, the week wraps around to its first scheduled day
            // from Sunday on.
            if (DayNow == ScheduledInstallDay.Saturday &&
                !patchSchedule.GetAllScheduledDays().Contains(ScheduledInstallDay.Saturday))
            {
                ScheduledDay =  ListOfScheduledDays.Where(x => x >= ScheduledInstallDay.Sunday).First();
            } else {
                var NextDay = ListOfScheduledDays.Where(x => x >= DayNow).ToList();
                // No scheduled day is left later this week, so the earliest day of next week is
                // used.
                if (NextDay.Count   == 0)
                {
                    ScheduledDay = ListOfScheduledDays.First();
                }
                else
                {
                    ScheduledDay = NextDay.First();
                }
            }


            if (ScheduledDay == DayNow)
            {
                TimeSpan currentTime = new TimeSpan(currentDateTime.CurrentDateTime.Hour, 0, 0);
                TimeSpan patchScheduleTime = new TimeSpan(patchSchedule.ScheduleTime, 0, 0);


                // Hours are compared with the minutes dropped, so for the whole scheduled hour
                // today is still shown. Only from the next hour on does the display move to the
                // following scheduled day.
                if (currentTime > patchScheduleTime)
                {
                    if (DayNow == ScheduledInstallDay.Saturday)
                    {
                        ScheduledDay = ListOfScheduledDays.Where(x => x >= ScheduledInstallDay.Sunday).First();  // fix for B-19739x
                    }
                    else if (ListOfScheduledDays.Where(x => x > DayNow).Count() > 0)
                    {
                        ScheduledDay = ListOfScheduledDays.Where(x => x > DayNow).First();
                    }
                    else
                    {
                        ScheduledDay = ListOfScheduledDays.First();
                    }
                }
            }

 
            return ScheduledDay;
            
            
        }
        
        
        /// <summary>
        /// calculates next run time based on  weekly schedule in  patch schedule. This version isnt the same as the WSUS compatible schedule.
        /// this doesnt check if schedule time has past, check that prior to calling this.
        /// </summary>
        /// <param name="schedule"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private DateTime GetNextRunTimeForWeeklySchedule()
        {
            List<ScheduledInstallDay> ListOfScheduledDays ;
            ScheduledInstallDay ScheduledDay ;
            ScheduledInstallDay DayNow = currentDateTime.CurrentDateTime.DayOfWeek.ToScheduledInstallDay();
           
            ListOfScheduledDays  = patchSchedule.GetAllScheduledDays();



            if (DayNow == ScheduledInstallDay.Saturday &&
                !patchSchedule.GetAllScheduledDays().Contains(ScheduledInstallDay.Saturday))
            {
                ScheduledDay = ListOfScheduledDays.Where(x => x >= ScheduledInstallDay.Sunday).First();
            } else {
                var NextDay = ListOfScheduledDays.Where(x => x >= DayNow).ToList() ;
                if (NextDay.Count  == 0)
                {
                    ScheduledDay = ListOfScheduledDays.First();
                }
                else
                {
                    ScheduledDay = NextDay.First();
                }
            }

 
            // Today is returned while the current hour is at or before the scheduled hour, even if
            // minutes past the hour have already elapsed.
            if ( ScheduledDay == DayNow && currentDateTime.CurrentDateTime.Hour  <= patchSchedule.ScheduleTime)
            {
                return currentDateTime.CurrentDateTime.Date.AddHours(patchSchedule.ScheduleTime);  
            }
              
            int daysFromNow; 

            // This wraps into next week. It assumes Sunday is 1 and Saturday is 7: Friday(6) to
            // Tuesday(3) gives 7-6+3 = 4 days.
            if (ScheduledDay < DayNow){
                daysFromNow = (7 - (int)DayNow ) + (int)ScheduledDay;
            } else if (ScheduledDay == DayNow) {
                // A single weekly day whose hour has passed today recurs in exactly 7 days.
                if (patchSchedule.IsOnceAWeekSchedule())
                {
                    daysFromNow = 7; 
                } 
                else  
                {
                    var NextDay  = ListOfScheduledDays.Where(x => x > DayNow).ToList();
                    if (NextDay.Count == 0)
                    {
                        // When nothing is later this week, the earliest scheduled day is taken,
                        // counting across the week boundary.
                        ScheduledDay = ListOfScheduledDays.Where(x => x >= ScheduledInstallDay.Sunday).First();
                        daysFromNow = (7 - (int)DayNow) + (int)ScheduledDay;
                    }
                    else
                    {
                        ScheduledDay = NextDay.First();
                        daysFromNow = (int)ScheduledDay - (int)DayNow;
                    }
                }
            } else { 
                daysFromNow = (int)ScheduledDay - (int)DayNow ;              
            }
  
            // The result is always at the top of the scheduled hour, with minutes and seconds
            // zero.
            return currentDateTime.CurrentDateTime.AddDays(daysFromNow).Date.AddHours(patchSchedule.ScheduleTime);  
        }

        /// <summary>
        /// Es.. if current date is 5/5/2014,  the previous schedule was  2/5/2014  but 
        /// the current ScheduledDate is set to 30/5/2014 then consider the Previous Schedule and return 30/5/2014
        /// </summary>
        /// <returns></returns>
        private DateTime GetNextScheduledDateForMonthlyByDateScheduleWithSixHoursBuffer()
        {

            // MinValue means this month's date has not been reached yet, so no six-hour hold
            // applies.
            DateTime previousScheduledDate = this.GetPreviousScheduledInstallTime();
            if (previousScheduledDate != DateTime.MinValue)
            {
                double dateDifference = (currentDateTime.CurrentDateTime - previousScheduledDate).TotalHours ;
                if (dateDifference < HOURS_TO_LOCK_DOWN_SCHEDULE_FOR)
                {
                    IClock dt = new DateTimeForTest() { CurrentDateTime = currentDateTime.CurrentDateTime.AddHours(-dateDifference) };
                    PatchScheduleAgent agent = new PatchScheduleAgent(patchSchedule, dt);
                    return agent.GetNextScheduledDateForMonthlyByDateSchedule();
                }
            }

            return GetNextScheduledDateForMonthlyByDateSchedule() ;
        }

        
      /// <summary>
      /// gets the next date for the schedule based on the MonthlyByDate schedule. This isnt compatible with the WSUS compatible schedule
      /// </summary>
      /// <param name="schedule"></param>
      /// <returns></returns>
        private DateTime GetNextScheduledDateForMonthlyByDateSchedule()
        {
            byte dateOfMonth = patchSchedule.DateOfMonth;
            // A date of 29 stands for the last day of the month. In February 2023 that is the
            // 28th, in April it is the 30th.
            if( patchSchedule.DateOfMonth == 29)
            {
                dateOfMonth = (byte)DateTime.DaysInMonth(currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month);
            }

            // The date is still ahead this month, so the run falls this month at the scheduled
            // hour.
            if ( dateOfMonth - currentDateTime.CurrentDateTime.Day > 0)
            {
                return new DateTime(currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month, 
                                    dateOfMonth, patchSchedule.ScheduleTime, 0, 0);
            }
            else if (dateOfMonth - currentDateTime.CurrentDateTime.Day == 0)
            {
                // if current time is less than or equal to patch schedule time
                if (currentDateTime.CurrentDateTime.Hour <= patchSchedule.ScheduleTime)
                {
                    return new DateTime(currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month, dateOfMonth, patchSchedule.ScheduleTime, 0, 0);
                }
                else
                {
                    // Next month is taken with AddMonths, which clamps to that month's length.
                    return GetNextMonthScheduleDateForMonthlySchedule().AddHours(patchSchedule.ScheduleTime);
                }
            }
            else
            {
                return GetNextMonthScheduleDateForMonthlySchedule().AddHours(patchSchedule.ScheduleTime);
            }
        }

              /// <summary>
        /// Es.. if current date is 5/5/2014,  the previous schedule was  2/5/2014  but 
        /// the current ScheduledDate is set to 30/5/2014 then consider the Previous Schedule and return 30/5/2014
        /// </summary>
        /// <returns></returns>
        private DateTime GetNextScheduledDateForMonthlyByDayScheduleWithSixHoursBuffer()
        {

            // Same six-hour hold as the monthly-by-date case, applied to the nth weekday of the
            // month.
            DateTime previousScheduledDate = this.GetPreviousScheduledInstallTime();
            if (previousScheduledDate != DateTime.MinValue)
            {
                double dateDifference = (currentDateTime.CurrentDateTime - previousScheduledDate).TotalHours;
                if (dateDifference < HOURS_TO_LOCK_DOWN_SCHEDULE_FOR)
                {
                    IClock dt = new DateTimeForTest() { CurrentDateTime = currentDateTime.CurrentDateTime.AddHours(-dateDifference) };
                    PatchScheduleAgent agent = new PatchScheduleAgent(patchSchedule, dt);
                    return agent.GetNextScheduledDateForMonthlyByDaySchedule();
                }
            }

            return GetNextScheduledDateForMonthlyByDaySchedule();
        }


        private DateTime GetNextScheduledDateForMonthlyByDaySchedule()
        {
            DayOfWeek DayOfWeek = patchSchedule.DayOfWeek ;
            byte WeekOfMonth = patchSchedule.WeekOfMonth;

            // Only the year and month come from the arguments. The weekday and week number are
            // read from the schedule again inside the call.
            DateTime m_monthlyScheduleDateForThisMonth = GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek, WeekOfMonth,
                                                    currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month);
            if (m_monthlyScheduleDateForThisMonth.Day - currentDateTime.CurrentDateTime.Day > 0)
            {
                return new DateTime(currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month, 
                                    m_monthlyScheduleDateForThisMonth.Day, patchSchedule.ScheduleTime, 0, 0);
            }
            else if (m_monthlyScheduleDateForThisMonth.Day - currentDateTime.CurrentDateTime.Day == 0)
            {
                // if current time is less than or equal to patch schedule time
                if (currentDateTime.CurrentDateTime.Hour <= m_monthlyScheduleDateForThisMonth.Hour)
                {
                    return m_monthlyScheduleDateForThisMonth;
                }
                else
                {
                    return GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek, WeekOfMonth,
                                                                            currentDateTime.CurrentDateTime.AddMonths(1).Year, currentDateTime.CurrentDateTime.AddMonths(1).Month);
                }
            }
            else
            {
                return GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek,
                                                                            WeekOfMonth, currentDateTime.CurrentDateTime.AddMonths(1).Year,
                                                                            currentDateTime.CurrentDateTime.AddMonths(1).Month);
            }
        }


        /// <summary>
        /// return the next month schedule date with the patch schedule time.
        /// </summary>
        /// <returns></returns>
        private DateTime GetNextMonthScheduleDateForMonthlySchedule( bool NextMonth = true)
        {
            // NextMonth false means the current month. It is used to look back at this month's run
            // once it has passed.
            int incDec = NextMonth ? 1 : 0;

            byte dateOfMonth = patchSchedule.DateOfMonth;
            DateTime nextMonthDate = currentDateTime.CurrentDateTime.AddMonths(incDec);

            if (patchSchedule.DateOfMonth == 29)
            {
                //special case: 29 stands for the last day of the month
                dateOfMonth = (byte)DateTime.DaysInMonth(nextMonthDate.Year, nextMonthDate.Month);
            }
            // The result is midnight; callers add the scheduled hour themselves.
            return new DateTime(nextMonthDate.Year, nextMonthDate.Month, dateOfMonth);
        }

        /// <summary>
        /// returns the day of the month  at which the nth occurrence  of the given day of the week falls.
        /// Eg: if the 2 nd Monday is to be calculated,given the year = 2014  month =  11 ( i.e November )
        /// so the 2nd Monday occurs on the 10th.
        /// </summary>
        /// <param name="DayOfWeek"></param>
        /// <param name="Occurrence"></param>
        /// <param name="Year"></param>
        /// <param name="Month"></param>
        /// <returns></returns>
        private int GetDateForWeekDay(DayOfWeek  DayOfWeek , int Occurrence, int Year, int Month)
        {
            DateTime firstDayOfMonth = new DateTime(Year, Month, 1);

            int incAmt = 0;
            // Offset to the first wanted weekday, 1-based. If the 1st is a Wednesday(3) and
            // Monday(1) is wanted, the offset is 7-3+2 = 6, so the first Monday is the 6th.
            if (Convert.ToInt32(DayOfWeek) - Convert.ToInt32(firstDayOfMonth.DayOfWeek) >= 0) 
                incAmt = Convert.ToInt32(DayOfWeek) - Convert.ToInt32(firstDayOfMonth.DayOfWeek) + 1;
            else
                incAmt = 7 - Convert.ToInt32(firstDayOfMonth.DayOfWeek) + ( Convert.ToInt32(DayOfWeek) + 1 ) ;

            // A 5th occurrence can exceed the month's length, and the DateTime constructor then
            // throws.
            return incAmt + (7 * (Occurrence -1))  ;
        }



        /// <summary>
        /// Returns the date for the next filled  monthly by day occurrence given the Day of the Week, Nth Occurrence, Year ,Month and 
        /// </summary>
        /// <param name="DayOfWeek"></param>
        /// <param name="Occurrence"></param>
        /// <param name="Year"></param>
        /// <param name="Month"></param>
        /// <returns></returns>
        private DateTime GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek DayOfWeek, int Occurrence, int Year, int Month)
        {
            int ScheduledDate = GetDateForWeekDay(patchSchedule.DayOfWeek, patchSchedule.WeekOfMonth, Year, Month);

            return new DateTime(Year, Month, ScheduledDate, patchSchedule.ScheduleTime, 0, 0);
        }

        private DateTime GetPreviousScheduledInstallTime()
        {
            DateTime PreviousScheduleTime = DateTime.MinValue;

            if (patchSchedule.ScheduleType == PatchScheduleType.Weekly)
            {
                PreviousScheduleTime = GetPreviousRunTimeForWeeklySchedule();
            }
            else if (patchSchedule.ScheduleType == PatchScheduleType.MonthlyByDate)
            {
                PreviousScheduleTime = GetPreviousScheduledDateForMonthlyByDateSchedule();
            }
            else if (patchSchedule.ScheduleType == PatchScheduleType.MonthlyByDay)
            {
                PreviousScheduleTime = GetPreviousScheduledDateForMonthlyByDaySchedule();

            }
            return PreviousScheduleTime;
        }

        private DateTime GetPreviousRunTimeForWeeklySchedule()
        {
            ScheduledInstallDay DayNow;
            List<ScheduledInstallDay> ListOfScheduledDays = null;
            ScheduledInstallDay ScheduledDay;

            DayNow = currentDateTime.CurrentDateTime.DayOfWeek.ToScheduledInstallDay();
            ListOfScheduledDays = patchSchedule.GetAllScheduledDays();
            ScheduledDay = GetPreviousDay(DayNow, true);


            if (ScheduledDay == DayNow)
            {
                // At or after the scheduled hour today, today's run is the previous one.
                if (currentDateTime.CurrentDateTime.Hour >= patchSchedule.ScheduleTime)
                {
                    return currentDateTime.CurrentDateTime.Date.AddHours(patchSchedule.ScheduleTime);
                }
                else
                {
                    ScheduledDay = GetPreviousDay(DayNow, false);

                    int daysFromNow = GetDaysDiffForPreviousDay(DayNow, ScheduledDay);
                    return currentDateTime.CurrentDateTime.AddDays(-daysFromNow).Date.AddHours(patchSchedule.ScheduleTime);
                }
            }
            else
            {

                int daysFromNow = GetDaysDiffForPreviousDay(DayNow, ScheduledDay);

                return currentDateTime.CurrentDateTime.AddDays(-daysFromNow).Date.AddHours(patchSchedule.ScheduleTime);
            }

        }


        private DateTime GetPreviousScheduledDateForMonthlyByDateSchedule()
        {
            byte dateOfMonth = patchSchedule.DateOfMonth;
            if (patchSchedule.DateOfMonth == 29)
            {
                dateOfMonth = (byte)DateTime.DaysInMonth(currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month);
            }

            // The date has not come this month yet, so no previous run is reported within the
            // six-hour window logic.
            if (dateOfMonth - currentDateTime.CurrentDateTime.Day > 0)
            {
                return DateTime.MinValue;
            }
            else if (dateOfMonth - currentDateTime.CurrentDateTime.Day == 0)
            {
                // if current time is less than or equal to patch schedule time
                if (currentDateTime.CurrentDateTime.Hour <= patchSchedule.ScheduleTime)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    return GetNextMonthScheduleDateForMonthlySchedule(false).AddHours(patchSchedule.ScheduleTime);
                }
            }
            else
            {
                return GetNextMonthScheduleDateForMonthlySchedule(false).AddHours(patchSchedule.ScheduleTime);
            }
        }

        private DateTime GetPreviousScheduledDateForMonthlyByDaySchedule()
        {

            DayOfWeek DayOfWeek = patchSchedule.DayOfWeek;
            byte WeekOfMonth = patchSchedule.WeekOfMonth;
            
            DateTime m_monthlyScheduleDateForThisMonth = GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek, WeekOfMonth,
                                                    currentDateTime.CurrentDateTime.Year, currentDateTime.CurrentDateTime.Month);

            if (m_monthlyScheduleDateForThisMonth.Day - currentDateTime.CurrentDateTime.Day > 0)
            {
                return DateTime.MinValue ;
            }
            else if (m_monthlyScheduleDateForThisMonth.Day - currentDateTime.CurrentDateTime.Day == 0)
            {
                // if current time is less than or equal to patch schedule time
                if (currentDateTime.CurrentDateTime <= m_monthlyScheduleDateForThisMonth)
                {
                    return GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek, WeekOfMonth,
                                                                        currentDateTime.CurrentDateTime.AddMonths(-1).Year, currentDateTime.CurrentDateTime.AddMonths(-1).Month);
                }
                else
                {
                    return m_monthlyScheduleDateForThisMonth;

                }
            }
            else
            {
                return GetNextMonthScheduledDateForMonthlyByDateSchedule(DayOfWeek,
                                                                            WeekOfMonth, currentDateTime.CurrentDateTime.Year,
                                                                            currentDateTime.CurrentDateTime.Month);
            }
        }

        /// <summary>
        /// Calculates the  days difference between the DayNow and PreviousDaySchedule
        /// Example  --> DateNow = Tuesday,  PreviousSchedule = Monday, then this would return 1  as there is one day diff
        /// Example  --> DateNow = Monday,  PreviousSchedule = Sunday, then this would return 1  as there is one day diff                
        /// Example  --> DateNow = Sunday,  PreviousSchedule = Sunday, then this would return 0  as there is no day diff                
        /// </summary>
        /// <param name="DayNow"></param>
        /// <param name="PrevScheduledDay"></param>
        /// <returns></returns>
        private int GetDaysDiffForPreviousDay(ScheduledInstallDay DayNow, ScheduledInstallDay PrevScheduledDay)
        {
            // Sunday is the lowest day value, so any other previous day lies in last week. From
            // Sunday(1) back to Friday(6) is 7-6+1 = 2 days.
            if ((DayNow == ScheduledInstallDay.Sunday) &&
                PrevScheduledDay != DayNow)
            {
                return (7 - (int)PrevScheduledDay) + 1;
            }
            if ((int)PrevScheduledDay > (int)DayNow)
            {
                // The previous day lies in last week, so the distance wraps across the week. It
                // is only reached when the previous day is later in the week than today.
                return (7 - (int)PrevScheduledDay) + (int)DayNow;
            }

            return (int)DayNow - (int)PrevScheduledDay;

        }

        private ScheduledInstallDay GetPreviousDay(ScheduledInstallDay DayNow, bool IncludeToday)
        {
            List<ScheduledInstallDay> ListOfScheuduledDays = patchSchedule.GetAllScheduledDays();
            List<ScheduledInstallDay> Temp = null;

            // For Sunday, today is returned when included and scheduled; otherwise "previous" is
            // last week's final scheduled day.
            if (DayNow == ScheduledInstallDay.Sunday)
            {
                if (IncludeToday)
                {
                    Temp = ListOfScheuduledDays.Where(x => x == DayNow).ToList();
                }
                else
                {
                    Temp = ListOfScheuduledDays.Where(x => x > DayNow).ToList();
                }
                if (Temp.Count == 0)
                {
                    return ListOfScheuduledDays.Last();
                }
                return Temp.Last();
            }
            if (IncludeToday)
            {
                Temp = ListOfScheuduledDays.Where(x => x <= DayNow).ToList();
            }
            else
            {
                Temp = ListOfScheuduledDays.Where(x => x < DayNow).ToList();
            }
            if (Temp.Count == 0)
            {
                // No scheduled day falls earlier this week, so last week's final scheduled day is
                // used.
                return ListOfScheuduledDays.Last();
            }
            return Temp.Last();
        }
        #endregion

    }
}

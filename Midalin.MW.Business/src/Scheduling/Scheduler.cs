/*
 * Runs callbacks at times computed by Schedule objects on a worker thread pool. Schedules are
 * grouped by callback, and each upcoming run becomes a TimeSlot in a list sorted by a unique
 * run-time key. A background execution thread repeatedly dispatches the slot it picked on the
 * previous pass, picks and removes the earliest remaining slot, and waits on a one-count semaphore
 * until that slot is due. Public methods that change schedules or the run state take lock(this)
 * and rebuild the slots from the current time. They then release the semaphore so the waiting
 * thread recomputes at once. The constructor starts the thread paused, and Resume, or any schedule
 * change, lets it run.
 */
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using log4net;
using LANRITOR.Common;
using Midalin.MW.SCInterface.RmmAgent.Scheduling;
using System.Reflection;


namespace Midalin.MW.Business.Scheduling
{
    public class Scheduler
    {
        #region Constants

        /// <summary>
        /// Named after the declaring type, so the log4net configuration can target this class by
        /// its full type name.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        #endregion

        #region Definitions

        /// <summary>
        /// Read by the execution thread outside the lock and checked again inside it, so changes
        /// made under lock(this) take effect on its next pass.
        /// </summary>
        public enum RunState
        {
            Paused,
            Running
        }

        /// <summary>
        /// ScheduledRunTime is the time the schedule produced and is handed to the callback.
        /// NextRunTime is the key in TimeSlots. It may be pushed a few milliseconds later so that
        /// it stays unique.
        /// </summary>
        private class TimeSlot
        {
            public DateTime ScheduledRunTime { get; set; }
            public DateTime NextRunTime { get; set; }
            public Schedule Schedule { get; set; }
        }

        /// <summary>
        /// Captures a callback and its arguments so they can be handed to the pool as a
        /// parameterless RunTask. Execute passes the schedule's Tag as the Parameter.
        /// </summary>
        private class ParametrizedRunTask
        {
            public DateTime ScheduledRunTime;
            public Object Parameter;
            public ScheduleCallback Callback;
            /// <summary>
            /// Null when the schedule has no further run. In that case Execute also drops the
            /// schedule.
            /// </summary>
            public DateTime? NextScheduledRunTime;
            public ParametrizedRunTask(ScheduleCallback callback, Object parameter, DateTime scheduledRunTime, DateTime? nextScheduledRunTime)
            {
                this.Callback = callback;
                this.Parameter = parameter;
                this.ScheduledRunTime = scheduledRunTime;
                this.NextScheduledRunTime = nextScheduledRunTime;
            }

            public void Run()
            {
                this.Callback(this.Parameter, this.ScheduledRunTime, this.NextScheduledRunTime);
            }
        }

        

        #endregion

        #region Member Variables

        /// <summary>
        /// Built on first use and then reused, so every rebuild of the slots adds a slot for the
        /// same DaySchedule instance.
        /// </summary>
        private Schedule                                                m_internalKeepAliveSchedule;                        
        /// <summary>
        /// Created with an initial count of 0 and a maximum of 1. Any number of releases made
        /// before the thread waits collapse into a single wake-up, and a second release throws
        /// SemaphoreFullException.
        /// </summary>
        private Semaphore                                               m_taskSemaphore;
        /// <summary>
        /// Shared between caller threads and the execution thread. It changes only under
        /// lock(this).
        /// </summary>
        private RunState                                                m_state                     = RunState.Paused;
        private Thread                                                  m_executionThread;
        private MwThreadPool                                            m_threadPool;
        /// <summary>
        /// The slot chosen for the next dispatch. It is already removed from TimeSlots and sits
        /// here until Execute runs it on a later pass, or until a rebuild sets it to null.
        /// </summary>
        private TimeSlot                                                m_nextTimeSlot;
        private Dictionary<ScheduleCallback, List<Schedule>>            m_schedules;
        /// <summary>
        /// Keyed by TimeSlot.NextRunTime. SortedList rejects duplicate keys, which is why every
        /// insertion goes through FindNextAvailableSlot, and Values[0] is always the earliest slot.
        /// </summary>
        private SortedList<DateTime, TimeSlot>                          m_timeSlots;

        #endregion

        #region Properties

        private Schedule InternalKeepAliveSchedule
        {           
            get 
            {
                if (m_internalKeepAliveSchedule == null)
                {
                    // A one-day DaySchedule. Its slot is added on every rebuild, so after
                    // InitializeTimeSlots the list is never empty.
                    m_internalKeepAliveSchedule = new DaySchedule();
                    ((DaySchedule)m_internalKeepAliveSchedule).Interval = TimeSpan.FromDays(1); 
                }

                return m_internalKeepAliveSchedule;
            }
        }
        private Semaphore TaskSemaphore
        {
            get
            {
                if (m_taskSemaphore == null)
                {
                    m_taskSemaphore = new Semaphore(0, 1);
                }
                return m_taskSemaphore;
            }
        }
        private Thread ExecutionThread
        {
            get
            {
                if (m_executionThread == null)
                {
                    ThreadStart threadStart = new ThreadStart(this.Execute);
                    m_executionThread = new Thread(threadStart);
                    // Marked as a background thread, so this endless loop does not keep the
                    // process alive on exit.
                    m_executionThread.IsBackground = true;
                }
                return m_executionThread;
            }
        }
        private MwThreadPool ThreadPool
        {
            get
            {
                return m_threadPool;
            }
            set
            {
                m_threadPool = value;
            }
        }
        private TimeSlot NextTimeSlot
        {
            get
            {
                return m_nextTimeSlot;
            }
            set
            {
                m_nextTimeSlot = value;
            }
        }
        private Dictionary<ScheduleCallback, List<Schedule>> Schedules
        {
            get
            {
                if (m_schedules == null)
                {
                    m_schedules = new Dictionary<ScheduleCallback, List<Schedule>>();
                }
                return m_schedules;
            }
            set
            {
                m_schedules = value;
            }
        }
        private SortedList<DateTime, TimeSlot> TimeSlots
        {
            get
            {
                if (m_timeSlots == null)
                {
                    m_timeSlots = new SortedList<DateTime, TimeSlot>();
                }
                return m_timeSlots;
            }
        }


        #endregion

        #region Static Methods / Utilities

        /// <summary>
        /// Unboxes the column value as Int32, so the column must hold an int when it is not DBNull.
        /// Example: 3600 gives 01:00:00; DBNull gives null.
        /// </summary>
        public static TimeSpan? TimeSpanFromSeconds(DataRow dr, string field)
        {
            Object value = dr[field];
            if (value != DBNull.Value)
            {
                return new TimeSpan(0, 0, (int)value);
            }

            return null;
        }

        /// <summary>
        /// Adds the seconds to local midnight of the current day. Example: 5400 gives today at
        /// 01:30 local time; DBNull gives null.
        /// </summary>
        public static DateTime? DateTimeFromSeconds(DataRow dr, string field)
        {
            TimeSpan? sec = TimeSpanFromSeconds(dr, field);
            if (sec != null)
            {
                DateTime now = DateTime.Now;
                DateTime today = now.Date;
                return today.AddSeconds(sec.Value.TotalSeconds);
            }

            return null;
        }

        /// <summary>
        /// Cleared by the first ReleaseTaskSemaphore call. Until then, Resume sleeps one second
        /// first and the slot rebuild is skipped.
        /// </summary>
        private bool firstRun = true;

        #endregion
        
        #region Scheduler Related

        /// <summary>
        /// A name other than "default" (in any case) must not already be in
        /// MwThreadPool.ThreadPools. It gets a new pool that is registered before Initialize runs.
        /// "default" reuses the entry stored under the exact key "Default".
        /// </summary>
        public Scheduler(string threadPoolName, Dictionary<ScheduleCallback, List<Schedule>> schedules)
        {
            if ((threadPoolName.ToLower() != "default") && MwThreadPool.ThreadPools.ContainsKey(threadPoolName))
            {
                throw new Exception("Thread pool name already exists.");
            }
            
            if (threadPoolName.ToLower() != "default")
            {
                ThreadPool = new MwThreadPool(threadPoolName, 1, 200);
                MwThreadPool.ThreadPools.Add(threadPoolName, ThreadPool);
                ThreadPool.Initialize();
            }
            else
            {
                ThreadPool = MwThreadPool.ThreadPools["Default"];
            }

            // Keeps the caller's dictionary object itself, so later submissions and removals
            // change that same dictionary.
            m_schedules = schedules;

            // Assign the Dictionary keys as property "CallBack"
            foreach (KeyValuePair<ScheduleCallback, List<Schedule>> r in m_schedules)
            {
                foreach (Schedule s in r.Value)
                {
                    if (s.CallBack == null)
                    {
                        // Only schedules without a callback get their dictionary key. A CallBack
                        // that is already set is kept here, whereas SubmitSchedules overwrites it.
                        s.CallBack = r.Key;
                    }
                }
            }

            this.InitializeTimeSlots(schedules);
            m_state = RunState.Paused;
            // The thread starts with the state Paused. While paused, each pass only waits for the
            // default Int32.MaxValue ticks, about 214.7 seconds, or until the semaphore is
            // released.
            this.ExecutionThread.Start();
        }

        public Scheduler()
            : this("Default", new Dictionary<ScheduleCallback, List<Schedule>>())
        { }
        
        public void SubmitSchedules(ScheduleCallback callBack, Schedule schedule)
        {
            List<Schedule> newSchedules = new List<Schedule>();
            newSchedules.Add(schedule);
            this.SubmitSchedules(callBack, newSchedules);
        }

        /// <summary>
        /// Overwrites CallBack on each given schedule and appends the schedules to that callback's
        /// list without checking for duplicates. Every slot is then rebuilt from the current time,
        /// so a slot already picked for the next run is dropped and computed again.
        /// </summary>
        public void SubmitSchedules(ScheduleCallback callBack, List<Schedule> schedules)
        {
            lock (this)
            {
                if (logger.IsDebugEnabled) logger.Debug("SubmitSchedules: Entering");

                foreach (Schedule s in schedules)
                {
                    s.CallBack = callBack;
                }

                if (!Schedules.ContainsKey(callBack))
                {
                    Schedules.Add(callBack, new List<Schedule>());
                }
                Schedules[callBack].AddRange(schedules);
                TimeSlots.Clear();
                this.InitializeTimeSlots(Schedules);
                NextTimeSlot = null;
            }
            // Called after the lock is released because it sleeps one second. Holding the lock
            // that long would block the execution thread. It also leaves the state as Running,
            // even if the scheduler was paused before.
            this.PauseAndRestartSchedulerMainThread();
        }

        public void RemoveSchedules(ScheduleCallback callBack)
        {
            lock (this)
            {
                // Removing a callback that is not present does nothing. The slots are still
                // rebuilt.
                Schedules.Remove(callBack);
                TimeSlots.Clear();
                this.InitializeTimeSlots(Schedules);
                NextTimeSlot = null;
            }
            this.PauseAndRestartSchedulerMainThread();
        }

        /// <summary>
        /// The Tag is compared as a string. A non-string Tag throws InvalidCastException. Like
        /// the other removal methods, TimeSlots is rebuilt here, so slots for removed schedules
        /// are dropped.
        /// </summary>
        public void RemoveSchedules(String tag)
        {
            lock (this)
            {
                List<ScheduleCallback> emptySchedules = new List<ScheduleCallback>();
                foreach (var schedule in Schedules)
                {

                    // Walks the list backwards so that RemoveAt never shifts entries that have not
                    // been checked yet.
                    for (int i = schedule.Value.Count - 1; i > -1; i--)
                    {
                        
                        if ((string)schedule.Value[i].Tag == tag) schedule.Value.RemoveAt(i);
                    }

                    if (schedule.Value.Count == 0)
                    {
                        emptySchedules.Add(schedule.Key);
                    }

                   
                }
                // Empty callbacks are collected and removed after the loop, because removing
                // dictionary entries inside a foreach over that dictionary throws.
                foreach (var item in emptySchedules)
                {
                    Schedules.Remove(item);
                }
                TimeSlots.Clear();
                this.InitializeTimeSlots(Schedules);
                NextTimeSlot = null;
            }
            this.PauseAndRestartSchedulerMainThread();
        }

        public void ClearSchedules()
        {
            lock (this)
            {
                // TimeSlots is not rebuilt here, so the keep-alive slot goes too. Execute then
                // finds no slots and only wakes on the default wait or on a semaphore release.
                Schedules.Clear();
                TimeSlots.Clear();
                NextTimeSlot = null;
            }
            this.PauseAndRestartSchedulerMainThread();
        }

        #endregion

        #region RunState Methods

        public RunState State
        {
            get
            {
                return m_state;
            }
        }

        public void Resume()
        {
            // Applies only before the first ReleaseTaskSemaphore call. Every later Resume goes
            // straight to the state check.
            if (firstRun)
            {
                Thread.Sleep(1000);
            }

            if (m_state == RunState.Paused)
            {
                lock (this)
                {
                    // Checked again under the lock because another thread may have resumed between
                    // the unlocked check and taking the lock.
                    if (m_state == RunState.Paused)
                    {
                        m_state = RunState.Running;
                        // Called while the lock is held. Monitor locks are re-entrant, so the
                        // nested lock(this) in ReleaseTaskSemaphore does not block.
                        ReleaseTaskSemaphore();
                    }
                }
            }
        }

        /// <summary>
        /// After the first call, the slots are rebuilt from the current time so that runs missed
        /// during suspension are not replayed. The first call skips this because the constructor
        /// has just built them. This work happens under the lock.
        /// </summary>
        public void ReleaseTaskSemaphore()
        {
            if (!firstRun)
            {
                lock (this)
                {
                    TimeSlots.Clear();
                    this.InitializeTimeSlots(Schedules);
                    NextTimeSlot = null;
                }
            }
            else
            {
                firstRun = false;
            }

            try
            {
                // The semaphore's maximum of one means a release while a signal is pending throws
                // SemaphoreFullException. It is ignored because the thread will wake anyway.
                TaskSemaphore.Release();
            }
            catch (SemaphoreFullException)
            { }
        }

        public void NotifyResumedFromSuspendedMode()
        {
            // Goes through the same path as a resume, rebuilding the slots from the current time
            // once firstRun is clear, and then waking the thread.
            ReleaseTaskSemaphore();
        }

        private void SetScheduleStatus(RunState status)
        {
            if (m_state != status)
            {
                lock (this)
                {
                    // A double check under the lock, like Resume and Pause. The write happens at
                    // most once per change.
                    if (m_state != status)
                    {
                        m_state = status;
                    }
                }
            }
        }

        private void PauseAndRestartSchedulerMainThread()
        {
            try
            {
                // The state goes through Paused for one second. Then Running is set and the thread
                // is woken to pick a slot from the freshly rebuilt list.
                this.SetScheduleStatus(RunState.Paused);
                Thread.Sleep(1000);
                this.SetScheduleStatus(RunState.Running);
                // Unlike ReleaseTaskSemaphore, a SemaphoreFullException here lands in the catch
                // below and is logged as a warning. The finally block still sets Running.
                this.TaskSemaphore.Release();
            }
            catch (Exception exp)
            {
                logger.Warn("PauseAndRestartSchedulerMainThread: Failed to pause scheduler main thread.", exp);
            }
            finally
            {
                this.SetScheduleStatus(RunState.Running);
            }
        }

        public void Pause()
        {
            if (m_state == RunState.Running)
            {
                lock (this)
                {
                    if (m_state == RunState.Running)
                    {
                        m_state = RunState.Paused;
                        // Puts the slot that had been picked back into the list under its own key,
                        // so it is considered again when the scheduler resumes.
                        if (NextTimeSlot != null)
                        {
                            TimeSlots.Add(NextTimeSlot.NextRunTime, NextTimeSlot);
                            NextTimeSlot = null;
                        }
                    }
                }
            }
        }

        public void Close()
        {
            ClearSchedules();
            // Only a pool this scheduler created is shut down. The shared Default pool is left for
            // its other users.
            if (ThreadPool.Name.ToLower() != "default")
            {
                ThreadPool.Shutdown();
            }
        }

        #endregion

        #region Task Execution

        private DateTime FindNextAvailableSlot(DateTime preferredSlot)
        {
            // Moves the key forward one millisecond at a time until it is free. Example: if
            // 10:00:00.000 and 10:00:00.001 are taken, 10:00:00.002 is returned.
            while (TimeSlots.ContainsKey(preferredSlot))
            {
                preferredSlot = preferredSlot.AddMilliseconds(1);
            }

            return preferredSlot;
        }

        /// <summary>
        /// Callers clear TimeSlots first, or start with an empty list. Every slot time here is
        /// taken from DateTime.UtcNow, and GetSleepTime compares the slots against UTC as well.
        /// </summary>
        private void InitializeTimeSlots(Dictionary<ScheduleCallback, List<Schedule>> schedules)
        {
            if (logger.IsDebugEnabled) logger.DebugFormat("InitializeTimeSlots: being.");

            foreach (List<Schedule> schedulesFormSameCallback in schedules.Values)
            {
                foreach (Schedule schedule in schedulesFormSameCallback)
                {
                    // A Once schedule marked RunImmediately gets a slot at the current UTC time.
                    // That slot is due on the next selection.
                    if (schedule.ScheduleType == ScheduleType.Once && ((OnceSchedule)schedule).RunImmediately)
                    {
                        // Prepare task to be run now
                        if (logger.IsDebugEnabled) logger.DebugFormat("InitializeTimeSlots: Run Now Task.Tag = {0}.", schedule.Tag);
                        TimeSlot newSlot = new TimeSlot();
                        newSlot.ScheduledRunTime = DateTime.UtcNow;
                        newSlot.NextRunTime = FindNextAvailableSlot(newSlot.ScheduledRunTime);
                        newSlot.Schedule = schedule;
                        if (logger.IsDebugEnabled) logger.DebugFormat("InitializeTimeSlots: Add a time slot for task. Tag = {0}, ScheduledRunTime = {1}, NextRunTime = {2}.", schedule.Tag, newSlot.ScheduledRunTime.ToString(), newSlot.NextRunTime.ToString());
                        TimeSlots.Add(newSlot.NextRunTime, newSlot);
                    }
                    else
                    {
                        // Prepare task to be run later
                        DateTime? scheduledRunTime = schedule.GetNextRunTimeAfter(DateTime.UtcNow, true);
                        // Each schedule adds at most one slot here. Execute adds later occurrences
                        // one at a time as it picks slots.
                        if (scheduledRunTime != null)
                        {
                            TimeSlot newSlot = new TimeSlot();
                            newSlot.ScheduledRunTime = scheduledRunTime.Value;
                            newSlot.NextRunTime = FindNextAvailableSlot(scheduledRunTime.Value);
                            newSlot.Schedule = schedule;
                            if (logger.IsDebugEnabled) logger.DebugFormat("InitializeTimeSlots: Add a time slot for task. Tag = {0}, ScheduledRunTime = {1}, NextRunTime = {2}.", schedule.Tag, newSlot.ScheduledRunTime.ToString(), newSlot.NextRunTime.ToString());
                            TimeSlots.Add(newSlot.NextRunTime, newSlot);
                        }
                        else if (schedule.ScheduleType == ScheduleType.Once)
                        {
                            TimeSlot newSlot = new TimeSlot();
                            newSlot.ScheduledRunTime = ((OnceSchedule)schedule).RunTime.Value;
                            newSlot.NextRunTime = FindNextAvailableSlot(newSlot.ScheduledRunTime);
                            newSlot.Schedule = schedule;
                            if (logger.IsDebugEnabled) logger.DebugFormat("InitializeTimeSlots: Add a time slot for task. Tag = {0}, ScheduledRunTime = {1}, NextRunTime = {2}.", schedule.Tag, newSlot.ScheduledRunTime.ToString(), newSlot.NextRunTime.ToString());
                            TimeSlots.Add(newSlot.NextRunTime, newSlot);
                        }
                    }
                }
            }

            // Also Add an internal keep alive schedule
            {
                TimeSlot newSlot = new TimeSlot();
                newSlot.Schedule = InternalKeepAliveSchedule;
                // Passes false where the other schedules pass true. The Value is read directly, so
                // this schedule must always yield a time.
                newSlot.ScheduledRunTime = InternalKeepAliveSchedule.GetNextRunTimeAfter(DateTime.UtcNow, false).Value;
                newSlot.NextRunTime = FindNextAvailableSlot(newSlot.ScheduledRunTime);
                TimeSlots.Add(newSlot.NextRunTime, newSlot);
            }
        }
        /// <summary>
        /// Each loop first dispatches the slot chosen in the previous pass, then selects and
        /// removes the next earliest slot, queueing that slot's following occurrence ahead of time,
        /// and then waits. Woken through the semaphore before the current NextTimeSlot is due, it
        /// waits on for that slot.
        /// </summary>
        private void Execute()
        {
            while (true)
            {
                TimeSpan sleepTime = TimeSpan.FromTicks(System.Int32.MaxValue);
                if (m_state != RunState.Paused)
                {
                    lock (this)
                    {
                        if (m_state != RunState.Paused)
                        {
                            // A slot is treated as early only if it is more than one second away.
                            // Example: a slot due at 10:00:00 and a wake-up at 09:59:58 gives
                            // early, and the thread waits about two more seconds. A wake-up at
                            // 09:59:59.5 dispatches the slot half a second ahead.
                            bool early = NextTimeSlot != null && NextTimeSlot.NextRunTime > DateTime.UtcNow.AddSeconds(1);
                            // Run the most recently removed task in this iteration
                            if (NextTimeSlot != null && !early)
                            {
                                // The keep-alive slot gets no callback from this class. A slot
                                // whose schedule's CallBack is null is consumed without
                                // dispatching anything.
                                if (NextTimeSlot.Schedule.CallBack != null)
                                {
                                    if (logger.IsDebugEnabled) logger.Debug("Execute: RUN TimeSlot: " + NextTimeSlot.Schedule.Tag + " - " + NextTimeSlot.ScheduledRunTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff") + System.Environment.NewLine);
                                    // The following run is computed from the slot's key. It is
                                    // passed to the callback and also decides whether the schedule
                                    // is finished.
                                    DateTime? nextScheduledRunTime = NextTimeSlot.Schedule.GetNextRunTimeAfter(NextTimeSlot.NextRunTime, true);
                                    ParametrizedRunTask runTask = new ParametrizedRunTask(NextTimeSlot.Schedule.CallBack, NextTimeSlot.Schedule.Tag, NextTimeSlot.ScheduledRunTime, nextScheduledRunTime);
                                    // Only queues the call on the pool. The callback runs outside
                                    // this lock, on a pool thread.
                                    ThreadPool.Run(new RunTask(runTask.Run));

                                    if (nextScheduledRunTime == null && Schedules.ContainsKey(NextTimeSlot.Schedule.CallBack))
                                    {
                                        logger.DebugFormat("Execute: No more run time. So Delete the schedule: {0}.", NextTimeSlot.Schedule.Tag);
                                        // A schedule with no further run is removed from its
                                        // callback's list, so a later rebuild does not give it a
                                        // slot again.
                                        Schedules[NextTimeSlot.Schedule.CallBack].Remove(NextTimeSlot.Schedule);
                                    }

                                    // The callback may have been removed by tag in the meantime,
                                    // so its entry is checked before the lookup.
                                    if (Schedules.ContainsKey(NextTimeSlot.Schedule.CallBack) && Schedules[NextTimeSlot.Schedule.CallBack].Count == 0)
                                    {
                                        logger.DebugFormat("Execute: No more run time. So Delete the callback for  the schedule: {0}.", NextTimeSlot.Schedule.Tag);
                                        Schedules.Remove(NextTimeSlot.Schedule.CallBack);
                                    }
                                }
                            }
                            else
                            {
                                if (logger.IsDebugEnabled) logger.Debug("RUN TimeSlot: N/A" + System.Environment.NewLine);
                            }

                            // Select the next run task
                            if (early)
                            {
                                // An early slot is kept as NextTimeSlot, and the thread waits on
                                // for it without touching TimeSlots.
                                sleepTime = GetSleepTime(NextTimeSlot);
                            }
                            else if (TimeSlots.Count > 0)
                            {
                                if (logger.IsDebugEnabled) logger.Debug("Available TimeSlots: " + System.Environment.NewLine
                                                                                                + string.Join(Environment.NewLine,
                                                                                                                        new List<TimeSlot>(TimeSlots.Values)
                                                                                                                            .ConvertAll(
                                                                                                                                currentTimeSlot =>
                                                                                                                                "-----Tag = " + currentTimeSlot.Schedule.Tag
                                                                                                                                + ", NextRunTime = " + currentTimeSlot.NextRunTime.ToString("yyyy-MM-dd HH:mm:ss")
                                                                                                                                + ", ScheduleClassName = " + currentTimeSlot.Schedule.GetType().Name)
                                                                                                                            .ToArray()) 
                                                                                                + System.Environment.NewLine);
                                // The earliest slot becomes the one to dispatch on the next pass.
                                NextTimeSlot = TimeSlots.Values[0];
                                DateTime? timeNextRunTime = NextTimeSlot.Schedule.GetNextRunTimeAfter(NextTimeSlot.NextRunTime, true);
                                
                                // Checks that the following occurrence is not already queued.
                                // Example: after Pause puts a slot back, picking it again computes
                                // a time that is already in the list, and no duplicate is added.
                                if (timeNextRunTime.HasValue && !TimeSlots.Values.Any(t => t.Schedule == NextTimeSlot.Schedule && t.ScheduledRunTime == timeNextRunTime.Value))
                                {
                                    TimeSlot newTimeSlot = new TimeSlot();
                                    newTimeSlot.ScheduledRunTime = timeNextRunTime.Value;
                                    newTimeSlot.NextRunTime = FindNextAvailableSlot(timeNextRunTime.Value);
                                    newTimeSlot.Schedule = NextTimeSlot.Schedule;
                                    TimeSlots.Add(newTimeSlot.NextRunTime, newTimeSlot);
                                }

                                // Removed by its key, so the slot survives only as NextTimeSlot
                                // until it is dispatched or the slots are rebuilt.
                                TimeSlots.Remove(NextTimeSlot.NextRunTime);
                                if (logger.IsDebugEnabled) logger.Debug("NextTimeSlot: " + NextTimeSlot.Schedule.Tag + " - " + NextTimeSlot.ScheduledRunTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff") + System.Environment.NewLine);

                                // Calculated the sleeping time until this next task gets run
                                sleepTime = GetSleepTime(NextTimeSlot);
                            }
                            else
                            {
                                // With no slots left, nothing is pending. The wait falls back to
                                // the default of Int32.MaxValue ticks.
                                NextTimeSlot = null;
                            }
                        }
                    }
                }
                if (logger.IsInfoEnabled) 
                    logger.InfoFormat("Execute: Waiting - {0}.", sleepTime.ToString());
                // Waits outside the lock so callers can change schedules meanwhile. A release cuts
                // the wait short, and a timeout means the chosen slot is due.
                this.TaskSemaphore.WaitOne(sleepTime);
                if (logger.IsInfoEnabled) 
                    logger.Info("Execute: Done Waiting");
            }
        }

        private TimeSpan GetSleepTime(TimeSlot timeSlot)
        {
            long rawTimeSpan = System.Int32.MaxValue;
            if(timeSlot.NextRunTime > DateTime.UtcNow)
            {
                // Adds one tick so the wait ends just after the due time. Example: a slot five
                // seconds ahead gives 50,000,001 ticks.
                rawTimeSpan = timeSlot.NextRunTime.Subtract(DateTime.UtcNow).Ticks + 1;
            }
            else
            {
                // A due time that has already passed gives a one-tick wait, so the slot is
                // dispatched on the next pass almost at once.
                rawTimeSpan = 1;
                if(logger.IsDebugEnabled) 
                    logger.DebugFormat("Execute: We just missed this time slot [{0}], so run it immediately.", timeSlot.NextRunTime.ToString("yyyy-MM-dd HH:mm:ss.fffffff"));
            }
            return TimeSpan.FromTicks(rawTimeSpan);
        }
        #endregion

        #region Debugging

        /// <summary>
        /// Builds a text listing of each callback's method name with its schedules, and the picked
        /// slot. It runs under the lock, so it does not interleave with changes to the schedules.
        /// </summary>
        public String GetDump()
        {
            string s = "";
            lock (this)
            {
                s += "Active Schedules: ";
                if (Schedules.Count > 0)
                {
                    s += Environment.NewLine;
                    foreach (KeyValuePair<ScheduleCallback, List<Schedule>> r in Schedules)
                    {
                        s += "     CallBack: " + r.Key.Method.Name + Environment.NewLine;
                        foreach (Schedule sc in r.Value)
                        {
                            s += "          Schedule: " + sc.ToString() + Environment.NewLine;
                        }
                    }

                    s += Environment.NewLine + "Next Schedule: ";
                    // Shows N/A when nothing is picked or the picked slot has no callback, as with
                    // the keep-alive slot. That slot is never listed above because it is not in
                    // Schedules.
                    if (NextTimeSlot != null && NextTimeSlot.Schedule.CallBack != null)
                    {
                        s += Environment.NewLine;
                        s += "     " + NextTimeSlot.Schedule.ToString() + Environment.NewLine;
                        s += "     Scheduled Start Time: " + NextTimeSlot.ScheduledRunTime.ToString() + Environment.NewLine;
                    }
                    else
                    {
                        s += "N/A";
                    }
                }
                else
                {
                    s += "N/A";
                }
            }

            return s;
        }
        #endregion
    }
}

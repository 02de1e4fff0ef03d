/*
 * Keeps named pools of reusable worker threads and hands queued work items to idle workers through
 * one dispatcher thread per pool. A caller puts a WorkItem in jobQueue under its lock and releases
 * jobSemaphore once. The dispatcher waits on that semaphore and dequeues the item. It then takes
 * an idle MwThreadPoolThread from threadQueue, creates one while threads.Count is below
 * maxNumberOfThreads, or otherwise blocks on threadQueueSemaphore, and hands the item over.
 * Workers come back through QueueThread, which re-enqueues them and releases threadQueueSemaphore,
 * while a 15-minute timer trims idle workers above startingNumberOfThreads. Locks are always taken
 * threads first, threadQueue second.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Configuration;
using System.Text;

namespace LANRITOR.Common
{
    /// <summary>
    /// Pool Of Threads for MWE and Hub to use instead of spawning new threads all the time.
    /// </summary>
    public class MwThreadPool
    {
        /// <summary>
        /// Static repository of thread pools that have been created in this appdomain.
        /// </summary>
        public static Dictionary<string, MwThreadPool> ThreadPools;

        /// <summary>
        /// Static Constructor - creates the default thread pool
        /// </summary>
        static MwThreadPool()
        {
            // Runs once per AppDomain before the type is first used, so the "Default" pool exists
            // before any caller can reach ThreadPools; it starts with 1 thread and may grow to 5
            // unless the configuration section overrides those numbers.
            ThreadPools = new Dictionary<string, MwThreadPool>();

            //create the default thread pool
            MwThreadPool defaultThreadPool = new MwThreadPool("Default", 1, 5);

            // Initialize must follow the constructor, because the constructor only starts the
            // dispatcher thread and the cleanup timer; the starting workers are created and queued
            // here.
            defaultThreadPool.Initialize();

            ThreadPools.Add("Default", defaultThreadPool);

            // Only the "Default" pool is shut down by this handler; pools made through
            // GetOrCreateThreadPool are left as they are.
            AppDomain.CurrentDomain.DomainUnload += CurrentDomain_DomainUnload;
        }

        /// <summary>
        /// Get the Specified Thread Pool, or create a new one using the settings provided.
        /// </summary>
        /// <param name="name">The name of the thread pool</param>
        /// <param name="startingNumberOfThreads">The number of threads to start the pool with</param>
        /// <param name="maxNumberOfThreads">The maximum number of threads the pool is allowed to create.</param>
        /// <returns>An Initialized MwThreadPool ready to accept work.</returns>
        public static MwThreadPool GetOrCreateThreadPool(string name, int startingNumberOfThreads, int maxNumberOfThreads)
        {
            MwThreadPool returnPool;

            // The lookup is made under the lock, so it cannot race with an Add and two callers
            // never create the same pool twice.
            lock (ThreadPools)
            {
                // A pool found by name is returned unchanged, and the thread counts passed in are
                // then ignored; a null name makes TryGetValue throw ArgumentNullException.
                if (!ThreadPools.TryGetValue(name, out returnPool))
                {
                    //create the requested thread pool
                    returnPool = new MwThreadPool(name, startingNumberOfThreads, maxNumberOfThreads);

                    // The pool is initialized before it is added, so any caller that finds it in
                    // ThreadPools gets one that already has its starting workers.
                    returnPool.Initialize();

                    ThreadPools.Add(name, returnPool);
                }
            }

            return returnPool;
        }

        private static void CurrentDomain_DomainUnload(Object sender, EventArgs e)
        {
            //get the default thread pool
            ThreadPools["Default"].Shutdown();
        }

        /// <summary>
        /// Changing this after Initialize adds or removes no threads; the value is only read again
        /// by the cleanup timer as the floor it trims down to.
        /// </summary>
        public int StartingNumberOfThreads
        {
            get { return startingNumberOfThreads; }
            set { startingNumberOfThreads = value; }
        }

        /// <summary>
        /// The dispatcher reads this each time no idle worker is free, so a new value applies from
        /// the next job on.
        /// </summary>
        public int MaxNumberOfThreads
        {
            get { return maxNumberOfThreads; }
            set { maxNumberOfThreads = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Each MwThreadPoolThread reads this in its own constructor, so it only affects workers
        /// created after it is set.
        /// </summary>
        public bool IsStaThreadPool { get; set; }

        /// <summary>
        /// Guards workItemList only; jobQueue and the thread collections use their own objects as
        /// locks.
        /// </summary>
        private object m_workItemLock = new object();

        /// <summary>
        /// Holds only items queued through the overloads that hand back a Guid, so RemoveWorkItem
        /// and DumpWorkItems can find them; the worker drops each one through CleanWorkItem when it
        /// finishes.
        /// </summary>
        private Dictionary<Guid, WorkItem> workItemList;
        /// <summary>
        /// Every worker the pool owns, busy or idle; guarded by lock(threads).
        /// </summary>
        private List<MwThreadPoolThread> threads;
        /// <summary>
        /// Idle workers waiting for a job; guarded by lock(threadQueue).
        /// </summary>
        private Queue<MwThreadPoolThread> threadQueue;
        /// <summary>
        /// Items not yet handed to a worker; lock(jobQueue) also guards taskIdentifiersInQueue.
        /// </summary>
        private Queue<WorkItem> jobQueue;
        /// <summary>
        /// Identifiers of items still in jobQueue; only the keys are used, to drop a second Run
        /// with the same identifier.
        /// </summary>
        private Dictionary<string, bool> taskIdentifiersInQueue = new Dictionary<string, bool>();
        /// <summary>
        /// Holds one count per item put into jobQueue.
        /// </summary>
        private Semaphore jobSemaphore;
        /// <summary>
        /// Holds one count per worker that QueueThread has put back into threadQueue.
        /// </summary>
        private Semaphore threadQueueSemaphore;
        private System.Threading.Thread threadPoolWorker;
        /// <summary>
        /// Lowest idle count the dispatcher has seen since the last cleanup; any excess over
        /// startingNumberOfThreads is the number of workers that stayed unused the whole time.
        /// </summary>
        private int minNumberOfThreadsInThePoolSinceLastCleanup;
        private System.Threading.Timer threadPoolCleanupTimer;

        private int startingNumberOfThreads;
        private int maxNumberOfThreads;
        private string name;

        private NicePerformanceCounter numberOfThreadsInThePool;
        private NicePerformanceCounter numberOfThreadsCreatedByThePool;

        /// <summary>
        /// Set once by Shutdown; the dispatcher and QueueThread check it after waking so they stop
        /// using the closed semaphores.
        /// </summary>
        private bool stopThreadPool;


        public MwThreadPool(string name, int startingNumberOfThreads, int maxNumberOfThreads)
        {
            stopThreadPool = false;
            this.name = name;
            this.startingNumberOfThreads = startingNumberOfThreads;
            this.maxNumberOfThreads = maxNumberOfThreads;

            // If the ThreadPools section has an entry with this pool's name, its StartThreadCount
            // and MaxThreadCount replace the arguments; any failure on the way leaves the
            // arguments in place.
            try
            {
                ThreadPoolSettingsSection settingsSection = (ThreadPoolSettingsSection)ConfigurationManager.GetSection("ThreadPools");
                if (settingsSection != null)
                {
                    ThreadPoolConfigurationCollection poolCollection = settingsSection.ThreadPoolConfigurationCollection;
                    if (poolCollection != null)
                    {
                        ThreadPoolConfigurationElement poolSettings = poolCollection.GetThreadPoolSettings(this.name);
                        if (poolSettings != null)
                        {
                            this.startingNumberOfThreads = Convert.ToInt32(poolSettings.ThreadPoolSettings["StartThreadCount"].Value);
                            this.maxNumberOfThreads = Convert.ToInt32(poolSettings.ThreadPoolSettings["MaxThreadCount"].Value);
                        }
                    }
                }
            }
            catch
            {
                //configuration is optional, keep the values passed in.
            }

            this.workItemList = new Dictionary<Guid, WorkItem>();
            this.threads = new List<MwThreadPoolThread>();
            this.threadQueue = new Queue<MwThreadPoolThread>();
            this.jobQueue = new Queue<WorkItem>();

            // Both counts start at zero: there are no jobs and no idle workers until Run and
            // QueueThread release them.
            this.threadQueueSemaphore = new Semaphore(0, int.MaxValue);
            this.jobSemaphore = new Semaphore(0, int.MaxValue);

            // NicePerformanceCounter swallows its own failures, so a missing counter category does
            // not stop the pool from being built.
            numberOfThreadsInThePool = new NicePerformanceCounter("Managed Workplace Thread Pool", "Number of Threads in the Pool", this.Name, false);
            numberOfThreadsCreatedByThePool = new NicePerformanceCounter("Managed Workplace Thread Pool", "Number of Threads managed by this Pool", this.Name, false);


            // As a background thread, the dispatcher does not keep the process alive on exit.
            threadPoolWorker = new System.Threading.Thread(new ThreadStart(this.WorkTheThreadPool));
            threadPoolWorker.IsBackground = true;

            threadPoolWorker.Start();

            // Seeding the minimum with startingNumberOfThreads makes the first cleanup trim
            // nothing; it only records the current idle count as the baseline.
            this.minNumberOfThreadsInThePoolSinceLastCleanup = this.startingNumberOfThreads;

            //thread cleanup runs every 15 mins.
            threadPoolCleanupTimer = new System.Threading.Timer(this.CleanupThreadPoolIfNecessary, null, 900000, 900000);
        }

        /// <summary>
        /// Get all the Tasks ready from processing.
        /// </summary>
        public void Initialize()
        {
            // Each new worker goes through QueueThread, which releases threadQueueSemaphore once
            // per worker, so with 3 starting threads both the idle queue and the semaphore count
            // end at 3.
            for (int i = 0; i < startingNumberOfThreads; i++)
            {
                MwThreadPoolThread aThread = new MwThreadPoolThread(this);
                threads.Add(aThread);
                // This counter tracks all workers owned by the pool, busy or idle.
                this.numberOfThreadsCreatedByThePool.RawValue = threads.Count;

                QueueThread(aThread);
            }
        }

        /// <summary>
        /// Lists only tracked items, numbered from 1; holding m_workItemLock keeps the dictionary
        /// from changing while it is enumerated.
        /// </summary>
        public string DumpWorkItems()
        {
            StringBuilder sb = new StringBuilder();

            lock (this.m_workItemLock)
            {
                sb.AppendFormat("Number of work items in the thread pools : {0}. {1}", workItemList.Count, Environment.NewLine);

                int i = 1;
                foreach (Guid keyValue in workItemList.Keys)
                {
                    sb.AppendFormat("     WorkItem {0}: {1}", i, Environment.NewLine);

                    sb.AppendFormat("           Guid:{0}, {1}",
                                      this.workItemList[keyValue].ItemGuid,
                                      Environment.NewLine);

                    sb.AppendFormat("           Status:{0}, {1}",
                                      this.workItemList[keyValue].Status.ToString("G"),
                                      Environment.NewLine);
                    i++;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Main Thread Pool work procedure. Threads work in this procedure until a 
        /// job is queued.
        /// </summary>
        private void WorkTheThreadPool()
        {
            // Each loop pass consumes one jobSemaphore count and dispatches at most one item.
            try
            {
                while (true)
                {
                    //wait for one job to arrive
                    jobSemaphore.WaitOne();

                    //Shutdown sets stopThreadPool to true, so break out of while
                    if (stopThreadPool)
                    {
                        break;
                    }


                    WorkItem aWorkItem;
                    lock (jobQueue)
                    {
                        // If a count is taken while the queue is empty, the count is dropped and
                        // the loop waits again.
                        if (jobQueue.Count == 0)
                            continue;
                        aWorkItem = jobQueue.Dequeue();
                        // The identifier is freed at dequeue time, so the same identifier can be
                        // queued again while the earlier item is still running.
                        if (aWorkItem.requestIdentifier != null && taskIdentifiersInQueue.ContainsKey(aWorkItem.requestIdentifier))
                        {
                            taskIdentifiersInQueue.Remove(aWorkItem.requestIdentifier);
                        }
                    }

                    //This consumes semaphore:threadQueueSemaphore
                    MwThreadPoolThread aThread;
                    //DO NOT over use the Semaphore. Cannot predict when a thread will be available. 
                    //Use boolean and counter with a lock statement.
                    if (!threadQueueSemaphore.WaitOne(0))
                    {
                        // No idle worker was free at once. A worker created here goes straight
                        // into threadQueue without releasing threadQueueSemaphore, because this
                        // same pass dequeues it below.
                        bool cannotCreateMoreThreads = false;
                        lock (this.threads)
                        {
                            // Example: with a maximum of 5 and 5 busy workers, nothing is created
                            // and the dispatcher blocks until a worker returns through
                            // QueueThread; jobs arriving meanwhile stay in jobQueue.
                            if (this.threads.Count < this.maxNumberOfThreads)
                            {
                                aThread = new MwThreadPoolThread(this);
                                this.threads.Add(aThread);
                                this.numberOfThreadsCreatedByThePool.RawValue = this.threads.Count;

                                lock (threadQueue)
                                {
                                    //Enqueue requires thread Queue Lock
                                    threadQueue.Enqueue(aThread);
                                }
                            }
                            else
                            {
                                cannotCreateMoreThreads = true;
                            }
                        }

                        if (cannotCreateMoreThreads)
                        {
                            threadQueueSemaphore.WaitOne();
                        }
                    }
                    // Shutdown releases threadQueueSemaphore to wake a dispatcher blocked above;
                    // this check stops it before it touches threadQueue.
                    if (stopThreadPool)
                    {
                        break;
                    }

                    //Thread pool Statistics
                    lock (threadQueue)
                    {
                        // threadQueue is not empty here, because either a semaphore count was
                        // taken for a queued worker or a new worker was just enqueued.
                        aThread = threadQueue.Dequeue();
                        this.numberOfThreadsInThePool.RawValue = threadQueue.Count;

                        // Recording the lowest idle count is what lets the cleanup timer decide
                        // how many workers were surplus.
                        if (this.threadQueue.Count < this.minNumberOfThreadsInThePoolSinceLastCleanup)
                            this.minNumberOfThreadsInThePoolSinceLastCleanup = this.threadQueue.Count;
                    }

                    // RunTask only hands the item over and wakes the worker; the dispatcher goes
                    // straight back to waiting for the next job.
                    aThread.RunTask(aWorkItem);

                    aWorkItem = null;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the dispatch loop; after Shutdown, errors from the closed
                // semaphores are expected and not logged.
                if (!stopThreadPool)
                {
                    MWLogger.Write(MWErrorCode.E10006, ex);
                }
            }
        }

        /// <summary>
        /// The item goes into jobQueue, then into workItemList, and jobSemaphore is released last,
        /// so the dispatcher never takes a count before the item is in the queue.
        /// </summary>
        public void Run(RunTask runTask, ref Guid workItemGuid)
        {
            WorkItem aWorkItem = new WorkItem(runTask);

            aWorkItem.Status = WorkItemStatus.Queued;

            workItemGuid = aWorkItem.ItemGuid;

            lock (jobQueue)
            {
                jobQueue.Enqueue(aWorkItem);
            }

            lock (this.m_workItemLock)
            {
                this.workItemList.Add(aWorkItem.ItemGuid, aWorkItem);
            }

            jobSemaphore.Release();
        }


        /// <summary>
        /// Tracked like the overload above, and the worker starts a timer that aborts the work once
        /// the timeout has passed.
        /// </summary>
        public void Run(RunTask runTask, TimeSpan timeout, ref Guid workItemGuid)
        {
            WorkItem aWorkItem = new WorkItem(runTask, timeout);

            aWorkItem.Status = WorkItemStatus.Queued;

            workItemGuid = aWorkItem.ItemGuid;

            lock (jobQueue)
            {
                jobQueue.Enqueue(aWorkItem);
            }

            lock (this.m_workItemLock)
            {
                this.workItemList.Add(aWorkItem.ItemGuid, aWorkItem);
            }

            jobSemaphore.Release();
        }

        /// <summary>
        /// Tracked, and the caller then blocks in the item's Wait; the worker signals completion,
        /// signals errors because the item is synchronous, and the timeout timer signals a timeout.
        /// </summary>
        public void RunAndWait(RunTask runTask, TimeSpan timeout, ref Guid workItemGuid)
        {
            WorkItem aWorkItem = new WorkItem(runTask, timeout, true);

            aWorkItem.Status = WorkItemStatus.Queued;

            workItemGuid = aWorkItem.ItemGuid;

            lock (jobQueue)
            {
                jobQueue.Enqueue(aWorkItem);
            }

            lock (this.m_workItemLock)
            {
                this.workItemList.Add(aWorkItem.ItemGuid, aWorkItem);
            }

            jobSemaphore.Release();

            aWorkItem.Wait();
        }

        /// <summary>
        /// The item is never put into workItemList, so RemoveWorkItem cannot cancel it and
        /// DumpWorkItems does not list it.
        /// </summary>
        public void Run(RunTask runTask)
        {
            lock (jobQueue)
            {
                jobQueue.Enqueue(new WorkItem(runTask));
            }

            jobSemaphore.Release();
        }

        public void Run(RunTask runTask, TimeSpan timeout)
        {
            lock (jobQueue)
            {
                jobQueue.Enqueue(new WorkItem(runTask, timeout));
            }

            jobSemaphore.Release();
        }

        /// <summary>
        /// If an item with the same identifier is still in jobQueue, the call is silently dropped.
        /// For example, two calls with "scan" before dispatch queue one item. A null identifier
        /// makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public void Run(RunTask runTask, TimeSpan? timeout, string taskIdentifier)
        {
            lock (jobQueue)
            {
                if (!taskIdentifiersInQueue.ContainsKey(taskIdentifier))
                {
                    jobQueue.Enqueue(new WorkItem(runTask, timeout, taskIdentifier));
                    taskIdentifiersInQueue.Add(taskIdentifier, true);

                    jobSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// This is the untracked form of RunAndWait, so no Guid exists with which to remove the
        /// item while the caller waits.
        /// </summary>
        public void RunAndWait(RunTask runTask, TimeSpan timeout)
        {
            WorkItem workItem = new WorkItem(runTask, timeout, true);

            lock (jobQueue)
            {
                jobQueue.Enqueue(workItem);
            }

            jobSemaphore.Release();

            workItem.Wait();
        }

        /// <summary>
        /// An unknown Guid does nothing. A running item has its worker aborted, a queued item is
        /// cut out of jobQueue, and in every case the Guid is then dropped from workItemList.
        /// </summary>
        public void RemoveWorkItem(Guid workItemGuid)
        {
            lock (m_workItemLock)
            {
                if (workItemList.ContainsKey(workItemGuid))
                {
                    WorkItem aWorkItem = this.workItemList[workItemGuid];

                    // The worker is found by reference comparison of its current item. The break
                    // right after AbortWork matters, because AbortWork calls ReplaceThread, which
                    // changes threads and would make the foreach throw if it went on; the nested
                    // lock(threads) is re-entrant on this thread.
                    if (aWorkItem.Status == WorkItemStatus.Processing)
                    {
                        lock (threads)
                        {
                            foreach (MwThreadPoolThread aThread in threads)
                            {
                                if (aThread.WorkItem == aWorkItem)
                                {
                                    aThread.AbortWork();
                                    break;
                                }
                            }
                        }
                    }
                    else if (aWorkItem.Status == WorkItemStatus.Queued)
                    {
                        lock (jobQueue)
                        {
                            // The queue is rebuilt in place without the item, and jobSemaphore
                            // gives up the count that the item held.
                            Queue<WorkItem> aQueue = new Queue<WorkItem>();

                            IEnumerator<WorkItem> jobs =
                                jobQueue.GetEnumerator();

                            while (jobs.MoveNext())
                            {
                                if (jobs.Current.ItemGuid != aWorkItem.ItemGuid)
                                    aQueue.Enqueue(jobs.Current);
                            }

                            // Example: a queue of 3 with the target among them gives aQueue 2
                            // items, so one jobSemaphore count is taken with a zero wait to keep
                            // counts in step with items.
                            if (aQueue.Count < jobQueue.Count)
                                jobSemaphore.WaitOne(0);

                            // The remaining items go back in their original order.
                            jobQueue.Clear();
                            foreach (WorkItem job in aQueue)
                                jobQueue.Enqueue(job);
                        }
                    }

                    //remove from workItemList
                    workItemList.Remove(workItemGuid);
                }
            }
        }

        /// <summary>
        /// Each worker calls this for every item it finishes, so a Guid that is absent, such as one
        /// for an untracked item, is simply ignored.
        /// </summary>
        public void CleanWorkItem(Guid workItemGuid)
        {
            lock (m_workItemLock)
            {
                if (workItemList.ContainsKey(workItemGuid))
                {
                    workItemList.Remove(workItemGuid);
                }
            }
        }

        /// <summary>
        /// Called by Initialize, by ReplaceThread, and by each worker after every item. The
        /// semaphore is not released once stopThreadPool is set, because Shutdown has closed it.
        /// </summary>
        internal void QueueThread(MwThreadPoolThread thread)
        {
            try
            {
                lock (threadQueue)
                {
                    threadQueue.Enqueue(thread);
                    this.numberOfThreadsInThePool.RawValue = this.threadQueue.Count;
                }

                if (!stopThreadPool)
                    threadQueueSemaphore.Release();
            }
            catch (Exception ex)
            {
                if (!stopThreadPool)
                {
                    MWLogger.Write(MWErrorCode.E10006, ex);
                }
            }
        }

        /// <summary>
        /// The aborted worker leaves threads and a fresh one takes its place in the idle queue, so
        /// the pool's worker count stays the same.
        /// </summary>
        internal void ReplaceThread(MwThreadPoolThread thread)
        {
            lock (threads)
            {
                threads.Remove(thread);

                MwThreadPoolThread aThread = new MwThreadPoolThread(this);
                threads.Add(aThread);

                QueueThread(aThread);
            }
        }

        /// <summary>
        /// Runs the same trim as the 15-minute timer, on the calling thread.
        /// </summary>
        public void RunThreadCleanup()
        {
            CleanupThreadPoolIfNecessary(null);
        }

        /// <summary>
        /// Example: with startingNumberOfThreads 2 and a lowest idle count of 5 since the last run,
        /// 3 idle workers are terminated.
        /// </summary>
        private void CleanupThreadPoolIfNecessary(object state)
        {
            //You should always lock threads first, threadQueue second.

            if (this.minNumberOfThreadsInThePoolSinceLastCleanup <= this.startingNumberOfThreads)
            {
                //There are no excess threads in the queue, no need to lock.
                this.minNumberOfThreadsInThePoolSinceLastCleanup = this.threadQueue.Count;
            }
            else
            {
                // The condition is checked again under both locks, because the timer and
                // RunThreadCleanup can run at the same time.
                lock (this.threads)
                {
                    lock (this.threadQueue)
                    {
                        if (this.minNumberOfThreadsInThePoolSinceLastCleanup <= this.startingNumberOfThreads)
                        {
                            //the thread pool must of just been cleaned up.
                            this.minNumberOfThreadsInThePoolSinceLastCleanup = this.threadQueue.Count;
                        }
                        else
                        {
                            // The loop runs minimum minus startingNumberOfThreads times, once for
                            // each worker that stayed idle since the last run.
                            for (int i = 0; i < this.minNumberOfThreadsInThePoolSinceLastCleanup - this.startingNumberOfThreads; i++)
                            {
                                //take a thread out of the threadQueue and clean it up.
                                this.threadQueueSemaphore.WaitOne();
                                // Taking a semaphore count before each Dequeue keeps the count
                                // equal to the number of queued workers. TerminateThreadCleanly
                                // wakes the worker so that it closes its semaphore and exits.
                                MwThreadPoolThread aThread = this.threadQueue.Dequeue();
                                aThread.TerminateThreadCleanly();
                                this.threads.Remove(aThread);
                            }

                            // The current idle count becomes the new baseline for the next period.
                            this.minNumberOfThreadsInThePoolSinceLastCleanup = this.threadQueue.Count;
                            this.numberOfThreadsInThePool.RawValue = this.threadQueue.Count;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first call does anything. The stop flag is set before the releases, so the
        /// woken dispatcher sees it and exits; each worker is then told to terminate and the list
        /// is cleared.
        /// </summary>
        public void Shutdown()
        {
            //check this is the first time through.
            if (!stopThreadPool)
            {
                try
                {
                    stopThreadPool = true;

                    // One release on each semaphore wakes the dispatcher whichever of the two
                    // waits it is blocked on.
                    jobSemaphore.Release();
                    threadQueueSemaphore.Release();

                    jobSemaphore.Close();
                    threadQueueSemaphore.Close();

                    threadPoolCleanupTimer.Dispose();

                    lock (this.threads)
                    {
                        foreach (MwThreadPoolThread aThread in threads)
                        {
                            aThread.TerminateThreadCleanly();
                        }

                        threads.Clear();
                    }
                }
                catch (Exception ex)
                {
                    MWLogger.Write(MWErrorCode.E10006, ex);
                }
            }//end of if check to see whether first time thru. 
        }

        /// <summary>
        /// Queued items plus busy workers, where busy means all workers minus idle ones. Example: 2
        /// queued, 5 workers and 3 idle give 4.
        /// </summary>
        public int GetNumberOfTasks()
        {
            return jobQueue.Count + (this.threads.Count - this.threadQueue.Count);
        }

        /// <summary>
        /// Counts busy and idle workers together.
        /// </summary>
        public int GetNumberOfThreadsManagedByPool()
        {
            return this.threads.Count;
        }

        /// <summary>
        /// Workers currently waiting in threadQueue for a job.
        /// </summary>
        public int GetNumberOfIdleThreads()
        {
            return threadQueue.Count;
        }
    }
}

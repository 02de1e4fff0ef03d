using System;
using System.Reflection;
using System.Threading;
using log4net;

namespace LANRITOR.Common
{
    /// <summary>
    /// A worker thread owned by an MwThreadPool.
    /// </summary>
    public class MwThreadPoolThread
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MwThreadPool pool;
        private Thread thread;
        private WorkItem workItem;
        private Semaphore semaphore;
        private bool isFull;
        private bool killThread;
        private System.Threading.Timer timeoutTimer;
        private volatile bool workProcedureEnded;

        public bool IsFull { get { return isFull; } }

        public MwThreadPoolThread(MwThreadPool pool)
        {
            this.pool = pool;
            thread = new Thread(this.Run);
            //declare STA for specified Threadpools
            if (pool.IsStaThreadPool)
            {
                thread.SetApartmentState(ApartmentState.STA);
            }

            thread.IsBackground = true;


            // This semaphore has a maximum count of 1. It carries either one job handoff or one
            // termination signal.
            semaphore = new Semaphore(0, 1);

            isFull = false;

            thread.Start();
        }

        public bool RunTask(WorkItem workItem)
        {
            lock (this)
            {
                // A thread that is already running a job refuses a new one and returns false.
                if (!isFull)
                {
                    workItem.Status = WorkItemStatus.Processing;

                    this.workItem = workItem;

                    isFull = true;

                    this.semaphore.Release();

                    return true;
                }

                return false;
            }
        }

        public void TerminateThreadCleanly()
        {
            lock (this)
            {
                killThread = true;

                try
                {
                    semaphore.Release();
                }
                catch (SemaphoreFullException)
                {
                    //Semaphore was already at maximum capacity
                }
            }
        }

        private void Cleanup()
        {
            semaphore.Close();
        }

        private void Run()
        {
            while (true)
            {
                semaphore.WaitOne();

                if (killThread)
                {
                    this.Cleanup();

                    return;
                }

                if (workItem.Timeout.HasValue)
                {
                    // The timer fires once, because the period is -1. Its due time is the timeout
                    // converted to milliseconds, so 30 s becomes 30000.
                    this.timeoutTimer = new System.Threading.Timer(this.AbortWork, null, Convert.ToInt32(this.workItem.Timeout.Value.TotalMilliseconds), -1);
                }

                //note: default value for a TimeSpan
                TimeSpan timeTaskTookInSeconds = TimeSpan.MinValue;

                try
                {
                    //Log inside the try-catch block so that we check to see if the thread was stopped during the logging.
                    if (logger.IsDebugEnabled)
                        logger.Debug("Thread starting work procedure");

                    DateTime startTime = DateTime.UtcNow;

                    //redundant try statement to capture the time the task took
                    try
                    {
                        // AbortWork reads this flag so that it does not abort a thread whose job
                        // has already returned.
                        this.workProcedureEnded = false;

                        //do the work
                        workItem.WorkProcedure.Invoke();
                    }
                    finally
                    {
                        this.workProcedureEnded = true;

                        timeTaskTookInSeconds = DateTime.UtcNow.Subtract(startTime);
                    }



                    //Log inside the try-catch block so that we check to see if the thread was stopped during the logging.
                    if (logger.IsDebugEnabled)
                        logger.Debug("Thread ending work procedure");

                    workItem.Status = WorkItemStatus.Completed;

                    workItem.SignalComplete();

                    //Log inside the try-catch block so that we check to see if the thread was stopped during the logging.
                    if (logger.IsDebugEnabled)
                        logger.Debug("Thread signalled work complete");
                }
                catch (ThreadAbortException e)
                {

                    logger.Info("Thread abort exception handled. Thread was busy for " + timeTaskTookInSeconds.TotalSeconds +
                        " secs. The exception details are: " + e.ToString());
                    // ResetAbort keeps the thread alive. The thread then marks itself to be killed
                    // and is replaced by the pool through ReplaceThread.
                    Thread.ResetAbort();
                    logger.Info("Thread Reset abort successfully");
                    TerminateThreadCleanly();
                    workItem.Status = WorkItemStatus.Aborted;

                    continue;
                }
                catch (Exception e)
                {
                    //Do not log as NDC is destroyed if thead has been interrupted
                    if (logger.IsDebugEnabled)
                        logger.Debug("Thread exception thrown " + e.ToString());
                    //non standard exceptions DUEL to MWAgent - Specifics
                    if ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) == ThreadState.AbortRequested)
                    {
                        logger.Info("Thread abort exception handled. Thread was busy for " + timeTaskTookInSeconds.TotalSeconds +
                            " secs. The exception details are: " + e.ToString());
                        Thread.ResetAbort();
                        logger.Info("Thread Reset abort successfully");
                        TerminateThreadCleanly();
                        workItem.Status = WorkItemStatus.Aborted;
                    }
                    else
                    {
                        workItem.Status = WorkItemStatus.Error;

                        // Only synchronous callers are woken up on an error. Asynchronous items
                        // just keep the Error status.
                        if (workItem.IsSynchronus)
                            //worker thread to break out of the Wait()
                            workItem.SignalComplete(e);
                    }
                    continue;
                }
                finally
                {
                    //remove the workItem from the work items list if it returned for any reason.
                    pool.CleanWorkItem(workItem.ItemGuid);

                    if (workItem.Timeout.HasValue)
                        this.timeoutTimer.Dispose();
                    if (logger.IsDebugEnabled)
                        logger.Debug("timeout timer disposed");

                    //workItem.WorkProcedure -- needs to be nulled because this reference is never cleaned up otherwise.
                    this.workItem.WorkProcedure = null; ;

                    isFull = false;

                    // A thread that was marked for termination is not returned to the idle queue.
                    // Its loop ends on the pending release.
                    if (!killThread)
                        pool.QueueThread(this);
                }
            }
        }

        private void AbortWork(object state)
        {
            try
            {
                // The waiter is signalled before the abort, so RunAndWait returns even if the
                // abort is slow.
                this.workItem.SignalTimeout();

                if (!this.workProcedureEnded)
                {

                    DateTime start = DateTime.UtcNow;

                    var r = this.workItem.WorkProcedure;
                    logger.Info("Attempting to abort thread " + thread.ManagedThreadId + " doing " +
                        ((r != null) ? r.Method.ToString() : "unknown"));

                    thread.Abort("Timeout");

                    logger.Info("Aborting thread " + thread.ManagedThreadId + " call returned in " + DateTime.UtcNow.Subtract(start).TotalMilliseconds + ".msec");

                    //be very careful refactoring things out to seperate methods MWServer has an extra stack frame until this is altered.
                    pool.ReplaceThread(this);
                }
            }
            catch (Exception ex)
            {
                logger.Fatal("Error occurred in an MWThreadPool belonging to the '" + pool.Name + "' thread pool: " + ex.ToString());
                throw;
            }
        }

        public void AbortWork()
        {
            try
            {
                //Can call repeatedly and thread will abort constantly unless we check to see if the work procedure as ended.
                if (!workProcedureEnded)
                {
                    thread.Abort();
                    pool.ReplaceThread(this);
                }
            }
            catch (Exception ex)
            {
                logger.Fatal("Error occurred in an MWThreadPool belonging to the '" + pool.Name + "' thread pool: " + ex.ToString());
                throw;
            }
        }

        public WorkItem WorkItem { get { return this.workItem; } }
    }
}

/*
 * Wraps a unit of work with an optional timeout and, for synchronous items, a semaphore that lets
 * a caller block until the item finishes. A worker reports completion, optionally with an
 * exception, through SignalComplete, or a timeout through SignalTimeout. Both lock the item and
 * the first to arrive wins: completion is ignored after a timeout, and a timeout is ignored after
 * completion. Wait then rethrows a TimeoutException or the stored exception on the waiting thread.
 */
using log4net;
using System;
using System.Reflection;
using System.Threading;

namespace LANRITOR.Common
{
    public class WorkItem
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public Nullable<TimeSpan> Timeout;
        private bool signalTimeoutException = false;
        private Semaphore wait;
        private bool isComplete;
        private bool isSynchronus;
        public RunTask WorkProcedure;

        public string requestIdentifier { get; set; } = null;

        public bool IsComplete
        {
            get { return isComplete; }
            set { isComplete = value; }
        }

        public bool IsSynchronus
        {
            get { return isSynchronus; }
            set { isSynchronus = value; }
        }

        public Guid ItemGuid { get; set; }

        public WorkItemStatus Status { get; set; } = WorkItemStatus.Unknown;

        public WorkItem()
        {
            this.Status = WorkItemStatus.Unknown;
            this.requestIdentifier = null;
            this.ItemGuid = Guid.NewGuid();
        }

        public WorkItem(RunTask workProcedure)
            : this(workProcedure, null, false, null) { }

        public WorkItem(RunTask workProcedure, Nullable<TimeSpan> timeout)
            : this(workProcedure, timeout, false, null) { }

        public WorkItem(RunTask workProcedure, Nullable<TimeSpan> timeout, string taskIdentifier)
            : this(workProcedure, timeout, false, taskIdentifier) { }

        public WorkItem(RunTask workProcedure, Nullable<TimeSpan> timeout, bool isSynchronous)
            : this(workProcedure, timeout, isSynchronous, null) { }

        public WorkItem(RunTask workProcedure, Nullable<TimeSpan> timeout, bool isSynchronous, string taskIdentifier)
        {
            this.Status = WorkItemStatus.Unknown; 
            this.ItemGuid = Guid.NewGuid();
            this.isSynchronus = isSynchronous;
            this.WorkProcedure = workProcedure;
            this.Timeout = timeout;

            if (isSynchronous)
            {
                // The semaphore starts with no count and allows at most one, so Wait blocks until
                // the single Release from a signal.
                this.wait = new Semaphore(0, 1);
            }
            this.requestIdentifier = taskIdentifier;
        }


        //semaphore will be release when completed
        private Exception workItemException;

        public void Wait()
        {
            if (this.wait != null)
            {
                // Blocks without a time limit because the Timeout value is not applied here. A
                // wait can only end through a signal. Items built without the synchronous flag
                // have no semaphore, so Wait returns at once and checks the flags as they stand.
                this.wait.WaitOne();
            }

            if (signalTimeoutException)
            {
                throw new TimeoutException();
            }

            if (this.workItemException != null)
            {
                // Invokes the non-public Exception method by reflection so the worker's original
                // stack trace is kept when the exception is thrown again on this thread.
                MethodInfo internalPreserveStackTrace = typeof(Exception).GetMethod(
                   "InternalPreserveStackTrace",
                   BindingFlags.Instance | BindingFlags.NonPublic);
                internalPreserveStackTrace.Invoke(this.workItemException, null);
                throw this.workItemException;
            }
        }

        public void SignalComplete(Exception ex)
        {
            lock (this)
            {
                // After a timeout has been signaled, a later completion stores nothing and does
                // not release the semaphore again.
                if (!signalTimeoutException)
                {
                    this.workItemException = ex;
                    this.isComplete = true;
                    if (this.wait != null)
                    {
                        wait.Release();
                    }
                }
            }
        }

        public void SignalComplete()
        {
            this.SignalComplete(null);
        }

        public void SignalTimeout()
        {
            lock (this)
            {
                // A timeout arriving after completion is ignored, so Wait reports the real result.
                if (!this.isComplete)
                {
                    this.signalTimeoutException = true;
                    if (this.wait != null)
                    {
                        wait.Release();
                    }
                }
            }
        }
    }
}

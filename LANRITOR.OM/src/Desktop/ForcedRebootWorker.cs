/*
 * Runs one blocking NotifyRebootRequiredWithInfo call on a BackgroundWorker thread so the caller
 * is not blocked. The caller builds it with a client and reboot details, calls Start, waits on
 * AsyncWaitHandle, then reads Result. Cancel releases that wait early and aborts the client.
 * Result stays null if the call fails with a caught exception or is cancelled, so a null Result
 * after the signal means no answer was received.
 */
using System;
using System.Threading;
using System.ComponentModel;
using LANRITOR.OM.DesktopReporter.OMDesktopService;
using System.Reflection;
using log4net;

namespace LANRITOR.OM.Desktop
{
    public class ForcedRebootWorker
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        BackgroundWorker worker;
        OMDesktopServiceClient client;
        RebootInfo info;

        /// <summary>
        /// Manual-reset and never reset in this class, so once completion or Cancel signals it, it
        /// stays signalled for every later wait.
        /// </summary>
        public ManualResetEvent AsyncWaitHandle = new ManualResetEvent(false);
        public WUANotifierResult? Result { get; set; }

        public ForcedRebootWorker(OMDesktopServiceClient client, RebootInfo information)
        {
            this.client = client;
            this.info = information;
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Signalled on every completion, including when DoWork threw an uncaught exception,
            // which BackgroundWorker passes in e.Error rather than rethrowing.
            AsyncWaitHandle.Set();
        }

        public void Start()
        {
            worker.RunWorkerAsync();
        }

        public void Cancel()
        {
            AsyncWaitHandle.Set();
            worker.CancelAsync();
            client.Abort();
        }

        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Result = client.NotifyRebootRequiredWithInfo(info);
            }
            catch (System.TimeoutException te)
            {
                logger.WarnFormat("NotifyRebootRequired : TimeoutException({0})", te.Message);
            }
            catch (System.ServiceModel.FaultException fe)
            {
                logger.ErrorFormat("NotifyRebootRequired : FaultException({0})", fe.Message);
            }
            catch (System.ServiceModel.EndpointNotFoundException ee)
            {
                logger.ErrorFormat("NotifyRebootRequired : EndpointNotFoundException({0})", ee.Message);
            }
            catch (System.ServiceModel.CommunicationException ce)
            {
                // FaultException and EndpointNotFoundException derive from CommunicationException,
                // so they have to be caught above this broader handler.
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("NotifyRebootRequired : CommunicationException({0})", ce.Message);
                }
            }
        }
    }
}

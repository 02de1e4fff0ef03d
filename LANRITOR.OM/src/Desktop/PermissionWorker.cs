/*
 * Asks the desktop service for permission through RequestPermission on a BackgroundWorker thread.
 * The full reply is kept in selectedResult and its wuaNotifierResult in Result. It is used like
 * the reboot workers: Start, wait on AsyncWaitHandle, read Result, while Cancel signals the handle
 * and aborts the client.
 */
using System.Threading;
using System.ComponentModel;
using LANRITOR.OM.DesktopReporter.OMDesktopService;

namespace LANRITOR.OM.Desktop
{
    public class PermissionWorker
    {
        BackgroundWorker worker;
        WUANotificationInfo info;
        OMDesktopServiceClient client;

        public ManualResetEvent AsyncWaitHandle = new ManualResetEvent(false);
        public WUANotifierResult_SelectedPatches selectedResult { get; set; }

        public WUANotifierResult? Result { get; set; }

        public PermissionWorker(OMDesktopServiceClient client, WUANotificationInfo information)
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
            // DoWork catches nothing, so a failed call arrives here as e.Error and still releases
            // waiters. With neither a result nor an error, the handle stays unset until Cancel
            // sets it.
            if (Result.HasValue || e.Error != null)
            {
                AsyncWaitHandle.Set();
            }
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
            selectedResult = client.RequestPermission(info);
            Result = selectedResult.wuaNotifierResult;
        }
    }
}

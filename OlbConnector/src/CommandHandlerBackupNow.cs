/*
 * Runs one on-line backup job through the SDK and publishes its started, progress and completion
 * events as JSON text through DataManager. Handle subscribes to callbacks, opens a listener wired
 * to OnStarted, OnProgress and OnCompleted, starts the job, then blocks until the listener reports
 * completion. Each callback passes its session contract to SerializeEvent. SerializeEvent builds
 * the JSON by hand from the contract plus the task id, process id and scheduled flag fixed at
 * construction. WriteEvent hands that text to the shared memory writer.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Web;
using Microsoft.Win32;
using SOS.SDK;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Contracts.DataContracts.Jobs.Backup;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Tools.Listeners.AggregatedListeners;
using System.Diagnostics;
using System.Collections.Concurrent;
using SOS.SDK.Contracts.DataContracts.Jobs;

namespace OlbConnector
{
    /// <summary>
    /// Handles backup jobs, including writing events to shared memory.
    /// </summary>
    class CommandHandlerBackupNow : CommandHandler
    {
        private DataManager _dataManager;
        private string _taskId;
        private bool _scheduled;
        private int _processId;

        public CommandHandlerBackupNow(DataManager dataManager, string taskId, bool scheduled) 
        {
            _dataManager = dataManager;
            // A null task id becomes empty, so the JSON always carries a quoted taskId value.
            _taskId = taskId != null ? taskId : "";
            _scheduled = scheduled;
            // Captured once; every serialized event reports this id as processId.
            _processId = Process.GetCurrentProcess().Id;

        }

        /// <summary>
        /// Blocks the calling thread for the whole job, while the callbacks below run during
        /// WaitForCompletion; the listener gets no handler in its third slot.
        /// </summary>
        public override void Handle()
        {
            // Subscribe the client to SDK callbacks
            InfrascaleClient.Get().SubscribeCallback(new SOS.SDK.Contracts.DataContracts.Requests.SubscribeCallbackRequest()
            {
                Identity = InfrascaleClient.GetIdentity()
            });

            // Run our listener async
            using (var listener = InfrascaleClient.Get().ListenOnlineBackupJob(OnStarted, OnProgress, null, OnCompleted))
            {
                // Get the username
                string username = WindowsIdentity.GetCurrent().Name;

                // Start an on-line backup job
                var sessionContract = InfrascaleClient.Get().RunOnlineBackupJob(new RunOnlineBackupJobRequest()
                {
                    Identity = InfrascaleClient.GetIdentity(),
                    WindowsUser = username,
                    CallingProcessName = Process.GetCurrentProcess().ProcessName
                });

                // The listener is opened before the job starts, but it can only be pointed at the
                // job after RunOnlineBackupJob returns the JobId; leaving the using block disposes
                // the listener.
                listener.FilterJobId = sessionContract.JobId;
                listener.WaitForCompletion(); // This is where the listener blocks until our event fires.
            } // using
        } // Handle()

        private void OnStarted(OnlineBackupJobSessionContract started)
        {
            string jsonString = SerializeEvent(started, false);
            WriteEvent(jsonString);
        }

        private void OnProgress(OnlineBackupJobSessionContract progress)
        {
            string jsonString = SerializeEvent(progress, false);
            WriteEvent(jsonString);
        }

        private void OnCompleted(OnlineBackupJobSessionContract completed)
        {
            // Passing true lets SerializeEvent add completion times even when the contract has no
            // CompletedUtc.
            string jsonString = SerializeEvent(completed, true);
            WriteEvent(jsonString);
        }

        private string CountAndSizeToString(CountAndSizeContract countAndSize)
        {
            // For example, Count 3 and SizeBytes 2048 give "3 (2048 bytes)".
            return String.Format("{0} ({1} bytes)", countAndSize.Count, countAndSize.SizeBytes);
        }

        public void WriteEvent(string jsonString)
        {
            // Null text is skipped, but the empty string that SerializeEvent returns for a null
            // contract is still written.
            if (_dataManager != null && jsonString != null)
            {
                _dataManager.WriteDataToSharedMemory(jsonString.ToString(), 0L);
            }
        }

        // Returns what will ultimately be written to shared memory as JSON.
        public string SerializeEvent(OnlineBackupJobSessionContract progress, bool completed)
        {
            // A null contract yields an empty string rather than JSON.
            if (progress == null)
            {
                return "";
            }

            // StartedUtc must have a value, otherwise .Value throws; times use the round-trip "o"
            // format, and progressPercentage is written unquoted as a number. The jobState object
            // is left open here so optional fields can follow.
            string jobState = String.Format(
                "{{\"taskId\":\"{0}\"," +
                "\"jobState\":{{" +
                "\"jobId\":\"{1}\"," +
                "\"sessionState\":\"{2}\"," +
                "\"jobType\":\"Backup\", " +
                "\"startedUtc\": \"{3:o}\"," +
                "\"startedLocal\": \"{4:o}\"," +
                "\"progressPercentage\": {5} ", _taskId, progress.JobId != null ? progress.JobId.ToString() : "",
                                                completed == true && (progress).BackupState == BackupStatesContract.Completed ? "Completed" : 
                                                (progress).BackupState.ToString(),
                                                progress.StartedUtc.Value.ToUniversalTime(),
                                                progress.StartedUtc.Value.ToLocalTime(),
                                                progress.ProgressPercentage.ToString());

            // When the event is marked completed but CompletedUtc is missing, the current time
            // fills both completion fields.
            if (completed || progress.CompletedUtc.HasValue == true)
            {
                jobState += String.Format(",\"completedUtc\": \"{0:o}\"",
                                        progress.CompletedUtc.HasValue == true ? progress.CompletedUtc.Value.ToUniversalTime() : DateTime.Now.ToUniversalTime());
                jobState += String.Format(",\"completedLocal\": \"{0:o}\"",
                                        progress.CompletedUtc.HasValue == true ? progress.CompletedUtc.Value.ToLocalTime() : DateTime.Now.ToLocalTime());
            }
            if (progress.ErrorMessage != null)
            {
                // JavaScriptStringEncode escapes quotes and backslashes in the message so the
                // surrounding JSON stays well formed.
                jobState += String.Format(",\"errorMessage\":\"{0}\"", HttpUtility.JavaScriptStringEncode(progress.ErrorMessage));
            }
            // The trailing comma is there for jobProgress. When Progress is null, the data object
            // is closed here instead and no comma is written.
            jobState += progress.Progress != null ? "}," : "}}";

            string jobProgress = "";
            if (progress.Progress != null)
            {
                // The closing braces end jobProgress and then the data object; each of the six
                // groups must be non-null or the property access throws.
                jobProgress = String.Format(
                        "\"jobProgress\":{{" +
                        "\"failedFiles\":{{\"count\":{0},\"sizeBytes\":{1} }}, " +
                        "\"uploadedFiles\": {{\"count\": {2},\"sizeBytes\": {3} }}," +
                        "\"unchangedFiles\": {{\"count\": {4},\"sizeBytes\": {5} }}," +
                        "\"totalFiles\": {{\"count\": {6},\"sizeBytes\": {7} }}," +
                        "\"backupSetFiles\": {{\"count\": {8},\"sizeBytes\": {9} }}," +
                        "\"modifiedFiles\": {{\"count\": {10},\"sizeBytes\": {11} }} }} }}",
                        progress.Progress.Failed.Count,
                        progress.Progress.Failed.SizeBytes,
                        progress.Progress.Uploaded.Count,
                        progress.Progress.Uploaded.SizeBytes,
                        progress.Progress.Unchanged.Count,
                        progress.Progress.Unchanged.SizeBytes,
                        progress.Progress.Total.Count,
                        progress.Progress.Total.SizeBytes,
                        progress.Progress.BackupSet.Count,
                        progress.Progress.BackupSet.SizeBytes,
                        progress.Progress.Modified.Count,
                        progress.Progress.Modified.SizeBytes);
            }

            // backupEventType and backupType are always 0. With no Progress the result reads like
            // {"backupEventType": 0, "processId": 1234, "backupType": 0, "scheduled": 1, "data":
            // {"taskId":"t1","jobState":{...}}  }.
            return String.Format(
                "{{\"backupEventType\": {0}, \"processId\": {1}, \"backupType\": {2}, \"scheduled\": {3}, \"data\": {4} {5} }}",
                0, _processId, 0, _scheduled == true ? 1 : 0, jobState, jobProgress);
        } // SerializeEvent()
    } // class CommandHandlerBackupNow
}

/*
 * Runs a full restore and reports its progress as JSON events. Handle first starts a
 * refresh-recovery-info job and blocks until it finishes. It then fetches the recovery items,
 * starts a recovery job for all of them into the given directory with the given conflict
 * resolution, and blocks again. While Handle waits, the listener calls OnStarted, OnProgress and
 * OnCompleted, and each builds a JSON string with SerializeEvent that WriteEvent puts at offset 0
 * of the DataManager's shared memory, replacing the previous event.
 */
using System;
using System.Diagnostics;
using System.Web.Script.Serialization;
using SOS.SDK;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Enums;
using SOS.SDK.Contracts.DataContracts.Jobs;
using SOS.SDK.Contracts.DataContracts.Jobs.Recovery;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Contracts.DataContracts.Responses;
using SOS.SDK.Tools.Listeners;
using SOS.SDK.Tools.Listeners.AggregatedListeners;

namespace OlbConnector
{
    class CommandHandlerRestore : CommandHandler
    {
        /// <summary>
        /// Optional; when null, WriteEvent drops every event and only the console lines remain.
        /// </summary>
        private DataManager _dataManager;
        private string _taskId;
        /// <summary>
        /// Taken once from the current process and written as processId in every event.
        /// </summary>
        private int _processId;
        private string _recoveryDir;
        ConflictResolutionContract _conflictResolution;

        public CommandHandlerRestore(DataManager dataManager,
                                     string taskId,
                                     string recoveryDir,
                                     ConflictResolutionContract conflictResolution)
        {
            _dataManager = dataManager;
            _taskId = taskId ?? "";
            _processId = Process.GetCurrentProcess().Id;
            _recoveryDir = recoveryDir;
            _conflictResolution = conflictResolution;
        }

        /// <summary>
        /// Subscribes for callbacks, opens a listener, starts the job and then waits on the
        /// listener; Handle calls GetRecoveryItems only after this returns.
        /// </summary>
        private void RefreshRecoveryInfo()
        {
            InfrascaleClient.Get().SubscribeCallback(new SubscribeCallbackRequest
            {
                Identity = InfrascaleClient.GetIdentity()
            });

            // refresh recovery info and wait until the job is finished
            using (var refreshRecoveryJobListener = InfrascaleClient.Get().ListenRefreshRecoveryInfoJob(OnRefreshStarted, null, null, OnRefreshCompleted))
            {
                var requestRefreshRecoveryInfo = new RunRefreshRecoveryInfoJobRequest
                {
                    Identity = InfrascaleClient.GetIdentity()
                };
                var refreshRecoveryInfoJobSessionContract = InfrascaleClient.Get().RunRefreshRecoveryInfoJob(requestRefreshRecoveryInfo);

                // The listener exists before the job starts, and the job id returned here becomes
                // its filter so that it follows only this job.
                refreshRecoveryJobListener.FilterJobId = refreshRecoveryInfoJobSessionContract.JobId;
                refreshRecoveryJobListener.WaitForCompletion();
            }
        }

        /// <summary>
        /// Only logs; nothing is written to shared memory for the refresh job.
        /// </summary>
        void OnRefreshStarted(RefreshRecoveryInfoJobSessionContract started)
        {
            Console.WriteLine(
                "Refresh - Recovery Job {0} is Started",
                started.JobId);
        }

        void OnRefreshCompleted(RefreshRecoveryInfoJobSessionContract completed)
        {
            Console.WriteLine(
                "Refresh - OnCompleted: {0}, account: {1}, refreshed: {2}, error message: {3}",
                completed.JobId, completed.AccountLogin, completed.RefreshedCount, completed.ErrorMessage != null ? completed.ErrorMessage : "null");

            Console.WriteLine(
                "\tRefresh of {0} file(s) is completed.",
                completed.RefreshedCount);
        }

        /// <summary>
        /// Runs synchronously: it returns only after both the refresh job and the recovery job have
        /// completed, and SDK exceptions propagate to the caller.
        /// </summary>
        public override void Handle()
        {
            RefreshRecoveryInfo();

            var requestineGetRecoveryItems = new GetRecoveryItemsRequest
            {
                Identity = InfrascaleClient.GetIdentity()
            };

            GetRecoveryItemsResponse response =
                InfrascaleClient.Get().GetRecoveryItems(requestineGetRecoveryItems);
            // Every returned item goes to the recovery job; nothing is filtered here.
            Console.WriteLine("GetRecoveryItems returned {0} file(s).", response.Items.Length);

            InfrascaleClient.Get().SubscribeCallback(new SubscribeCallbackRequest
            {
                Identity = InfrascaleClient.GetIdentity()
            });
            using (var recoveryJobListener = InfrascaleClient.Get().ListenRecoveryJob(OnStarted, OnProgress, null, OnCompleted))
            {
                var username = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

                var request = new RunRecoveryJobRequest
                {
                    Identity = InfrascaleClient.GetIdentity(),
                    Items = response.Items,
                    RestoreDestination = _recoveryDir,
                    ConflictResolution = _conflictResolution,
                    IncludePath = true
                };
                var recoveryJobSessionContract = InfrascaleClient.Get().RunRecoveryJob(request);

                // Same pattern as the refresh job: filter on the returned JobId, then block until
                // it completes.
                recoveryJobListener.FilterJobId = recoveryJobSessionContract.JobId;
                recoveryJobListener.WaitForCompletion();
            }
        }

        /// <summary>
        /// Passes completed false, so sessionState is taken from the job's own State.
        /// </summary>
        void OnStarted(RecoveryJobSessionContract started)
        {
            Console.WriteLine(
                "Restore - Restore Job {0} is Started, destdir: {1}, conflict resolution: {2}",
                started.JobId, _recoveryDir, _conflictResolution.ToString());

            string jsonStr = SerializeEvent(started, false);
            WriteEvent(jsonStr);
        }
        void OnProgress(RecoveryJobSessionContract progress)
        {
            string jsonStr = SerializeEvent(progress, false);
            WriteEvent(jsonStr);
        }
        /// <summary>
        /// Passes completed true, which forces sessionState to Completed and always adds
        /// completedUtc and completedLocal, using the current time if the job has none.
        /// </summary>
        void OnCompleted(RecoveryJobSessionContract completed)
        {
            Console.WriteLine(
                "Restore - OnCompleted: {0}, account: {1}, error message: {2}",
                completed.JobId, completed.AccountLogin, completed.ErrorMessage != null ? completed.ErrorMessage : "null");

            Console.WriteLine(
                "\tRestore of {0} file(s) is completed.",
                completed.Progress.Total.Count);

            string jsonStr = SerializeEvent(completed, true);
            WriteEvent(jsonStr);
        }

        string CountAndSizeToString(CountAndSizeContract countAndSize)
        {
            return String.Format("{0} ({1} bytes)", countAndSize.Count, countAndSize.SizeBytes);
        }

        /// <summary>
        /// Always writes at position 0, overwriting the previous event, so a reader sees only the
        /// newest one. A null DataManager or a null string writes nothing, but an empty string is
        /// still written.
        /// </summary>
        public void WriteEvent(string jsonString)
        {
            if (_dataManager != null && jsonString != null)
            {
                _dataManager.WriteDataToSharedMemory(jsonString.ToString(), 0);
            }
        }

        // completed is true if we call this method after restore is completed, so that
        // completedUtc is written even when the job does not report one
        public string SerializeEvent(RecoveryJobSessionContract progress, bool completed)
        {
            // A null session yields an empty string, which WriteEvent still writes as an empty
            // payload.
            if (progress == null)
            {
                return "";
            }
            // Opens both the outer data object and the nested jobState object and leaves them
            // open; each {{ and }} pair is an escaped brace. Both start times use the round-trip o
            // format, one converted to UTC and one to local time.
            string jobState = String.Format(@"{{""taskId"":""{0}"",""jobState"":{{""jobId"":""{1}"",""sessionState"":""{2}"",""jobType"":""Restore"", ""startedUtc"": ""{3:o}"",""startedLocal"": ""{4:o}"",""progressPercentage"": {5} ",
                                            _taskId,
                                            progress.JobId != null ? progress.JobId.ToString() : "",
                                            completed ? "Completed" : progress.State.ToString(),
                                            progress.StartedUtc.Value.ToUniversalTime(),
                                            progress.StartedUtc.Value.ToLocalTime(),
                                            progress.ProgressPercentage.ToString());

            // When completed is true but CompletedUtc is null, both completion fields fall back to
            // the current time.
            if (completed || progress.CompletedUtc != null)
            {
                jobState += String.Format(@",""completedUtc"": ""{0:o}""", progress.CompletedUtc.HasValue ? progress.CompletedUtc.Value.ToUniversalTime() : System.DateTime.Now.ToUniversalTime());
                jobState += String.Format(@",""completedLocal"": ""{0:o}""", progress.CompletedUtc.HasValue ? progress.CompletedUtc.Value.ToLocalTime() : System.DateTime.Now.ToLocalTime());
            }

            if (progress.ErrorMessage != null)
            {
                jobState += String.Format(@",""errorMessage"":""{0}""", progress.ErrorMessage);
            }
            // Closes the nested jobState object; the outer data object is still open.
            jobState += "}";

            string jobProgress = "";
            if (progress.Progress != null)
            {
                // The trailing }} after completedFiles closes the outer data object, so this
                // branch and the else branch each close it exactly once.
                jobProgress =
                  String.Format(@"""jobProgress"":{{""failedFiles"":{{""count"":{0},""sizeBytes"":{1} }}, ""totalFiles"": {{""count"": {2},""sizeBytes"": {3} }},""inProgressFiles"": {{""count"": {4},""sizeBytes"": {5} }},""completedFiles"": {{""count"": {6},""sizeBytes"": {7} }} }} }}",
                                progress.Progress.Failed.Count, progress.Progress.Failed.SizeBytes,
                                progress.Progress.Total.Count, progress.Progress.Total.SizeBytes,
                                progress.Progress.InProgress.Count, progress.Progress.InProgress.SizeBytes,
                                progress.Progress.Completed.Count, progress.Progress.Completed.SizeBytes);
            }
            else
            {
                // With no progress, the outer data object is closed here instead.
                jobState += "}";
            }
            // Example: taskId t1, process 42 and Progress null give {"backupEventType": 1,
            // "processId": 42, "data": {"taskId":"t1","jobState":{...}} }. When progress is
            // present, " ," and the jobProgress member are inserted before the final brace.
            string sajsonStr = String.Format(@"{{""backupEventType"": 1, ""processId"": {0}, ""data"": {1}" +
                                             ((String.IsNullOrEmpty(jobProgress) ? "" : " ,{2}") + " }}"),
                                             _processId,
                                             jobState,
                                             jobProgress);
            return sajsonStr;
        }
    }
}

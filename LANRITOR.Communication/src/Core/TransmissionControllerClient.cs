/*
 * Queues outgoing data as stored, numbered packages and ships them to a communication peer,
 * keeping the stored controller row (MaxPackageID and the peer's ack IDs) in step with what the
 * peer reports. SendData stores one package. SendPackagedData runs from a one-shot timer it
 * re-arms, or directly when queuing is off; it posts the packages after AckReceivedID as one
 * DataSubmission and passes the reply to ReportStatus. ReportStatus purges what the peer
 * processed, or repairs an out-of-sync state and raises an event on a background thread.
 * Initialize must run first, because it creates the row and the timers.
 */
using System;
using System.Collections.Generic;
using LANRITOR.DataAccess.Sql.Communication;
using System.Threading;
using System.Transactions;
using LANRITOR.Common;
using System.Configuration;

namespace LANRITOR.Communication.Core
{
    public class TransmissionControllerClient
    {
        /// <summary>
        /// Key of this client's row and packages; every data provider call passes it.
        /// </summary>
        private int m_controllerID;
        private ITransmissionControllerDataProvider m_dataProvider;
        private ICommunicationPeer m_peer;
        private ISerializer m_serializer;

        /// <summary>
        /// Copied into the Header of each DataSubmission built by SendPackagedData.
        /// </summary>
        private object m_dataSubmissionCustomHeader;
        private bool m_shouldDeserialize;
        /// <summary>
        /// Delay before each timed send, counted from the end of the previous send. Null means
        /// there is no send timer, so data goes out only through direct SendPackagedData calls.
        /// </summary>
        private TimeSpan? m_sendDataInterval;
        /// <summary>
        /// Byte limit passed to GetPackages when collecting undelivered packages, and compared with
        /// the size of the serialized submission before posting.
        /// </summary>
        private int m_maxSubmitionPackageLengthInBytes;
        /// <summary>
        /// When false, SendData posts right after storing the package instead of waiting for the
        /// timer.
        /// </summary>
        private bool m_shouldQueueData;

        /// <summary>
        /// One-shot timer with a period of zero. SendPackagedData stops it on entry and re-arms it
        /// on exit, so timed sends never pile up.
        /// </summary>
        private Timer m_sendDataTimer;
        /// <summary>
        /// Lets only one SendPackagedData run at a time, whether the timer or SendData started it.
        /// </summary>
        private Mutex m_sendDataMutex;

        /// <summary>
        /// Fires Cleanup 30 minutes after Initialize and then once a day.
        /// </summary>
        private Timer cleanupTimer;

        /// <summary>
        /// UTC time of the last successful status check or post.
        /// </summary>
        private DateTime m_timeOfLastCommunication;
        private MyTrace trace;
        /// <summary>
        /// While false, each send attempt first asks the peer for its status. A successful check
        /// sets it true and raises CommunicationAvailabilityChanged.
        /// </summary>
        private bool m_isConnectionUp;
        /// <summary>
        /// Set when the peer's processed ID lags its received ID, or when a post carrying packages
        /// did not move the peer's received ID. While it is set, a send attempt re-checks status
        /// instead of posting.
        /// </summary>
        private bool isCommunicationPeerSlow;
        /// <summary>
        /// Limits the E10007 trace to the first failure in a run of consecutive failures; each
        /// success clears it.
        /// </summary>
        private bool errorE10007Logged;
        public int ControllerID
        {
            get { return m_controllerID; }
            set { m_controllerID = value; }
        }

        /// <summary>
        /// Exposed to the out-of-sync conditions, which read and repair the same controller row.
        /// </summary>
        internal ITransmissionControllerDataProvider DataProvider
        {
            get { return m_dataProvider; }
        }

        public object DataSubmissionCustomHeader
        {
            get { return m_dataSubmissionCustomHeader; }
            set { m_dataSubmissionCustomHeader = value; }
        }

        public bool ShouldDeserialize
        {
            get { return m_shouldDeserialize; }
            set { m_shouldDeserialize = value; }
        }

        public TimeSpan? SendDataInterval
        {
            get { return m_sendDataInterval; }
            set { m_sendDataInterval = value;}
        }

        public int MaxSubmitionPackageLengthInBytes
        {
            get { return m_maxSubmitionPackageLengthInBytes; }
            set { m_maxSubmitionPackageLengthInBytes = value; }
        }

        public bool ShouldQueueData
        {
            get { return m_shouldQueueData; }
            set { m_shouldQueueData = value; }
        }

        public DateTime TimeOfLastCommunication
        {
            get { return m_timeOfLastCommunication; }
        }

        public MyTrace MyTrace
        {
            get { return this.trace; }
            set { this.trace = value; }
        }

        public bool IsConnectionUp
        {
            get { return m_isConnectionUp; }
            set { m_isConnectionUp = value; }
        }

        /// <summary>
        /// Backlog size above which Cleanup removes the oldest packages; the constructor sets it
        /// from configuration.
        /// </summary>
        public int MaxBackLogSizeInMb { get; set; }

        /// <summary>
        /// Defaults are a two-minute send interval, a 1024 * 1024 = 1,048,576 byte submission limit
        /// and queuing on. If the MaxBackLogSizeInMb app setting is missing or not numeric,
        /// int.TryParse fails and the limit falls back to 2000 MB.
        /// </summary>
        public TransmissionControllerClient(int controllerID, ITransmissionControllerDataProvider dataProvider, ICommunicationPeer peer, ISerializer serializer, IDataReceiver receiver, MyTrace trace)
        {
            m_controllerID = controllerID;
            this.m_sendDataInterval = new TimeSpan(0, 2, 0);
            this.m_maxSubmitionPackageLengthInBytes = 1024 * 1024;
            this.m_sendDataMutex = new Mutex();
            this.m_dataProvider = dataProvider;
            this.m_peer = peer;
            this.m_serializer = serializer;
            this.m_shouldQueueData = true;

            this.m_shouldDeserialize = true;
            this.trace = trace;

            this.errorE10007Logged = false;

            int maxBackLogSizeInMb;

            if (!int.TryParse(ConfigurationManager.AppSettings["MaxBackLogSizeInMb"], out maxBackLogSizeInMb))
                maxBackLogSizeInMb = 2000;
            
		    this.MaxBackLogSizeInMb = maxBackLogSizeInMb;
        }

        /// <summary>
        /// Must be called before sending. SendPackagedData uses the send timer whenever an interval
        /// is set, and later reads assume the status row exists.
        /// </summary>
        public void Initialize()
        {
            // Integrity repair runs before the status row is read, so the row checked next is the
            // one left after the repair.
            m_dataProvider.RepairDataIntegrityIssuesIfNecessary(this.ControllerID);

            TransmissionControllerDTO dto = m_dataProvider.GetTransmissionControllerStatus(this.ControllerID);
            // A controller with no row yet gets one with every counter at zero.
            if (dto == null)
            {
                dto = new TransmissionControllerDTO();
                dto.CommunicationControllerID = ControllerID;
                dto.AckProcessedID = 0;
                dto.AckReceivedID = 0;
                dto.MaxPackageID = 0;
                dto.ProcessedID = 0;
                dto.ReceivedID = 0;
                m_dataProvider.SetTransmissionControllerStatus(this.ControllerID, dto);
            }

            // A zero period makes the timer fire only once; SendPackagedData re-arms it after each
            // run.
            if (this.m_sendDataInterval.HasValue)
                this.m_sendDataTimer = new Timer(this.OnSendDataTimer, null, this.SendDataInterval.Value, TimeSpan.Zero);
            else
                this.m_sendDataTimer = null;

            this.cleanupTimer = new Timer(this.OnCleanupTimer, null, 
                TimeSpan.FromMinutes( 30 ),
                TimeSpan.FromDays( 1 ) );
        }

        /// <summary>
        /// Turns data into a Package and stores it. Raw bytes are kept as they are only when
        /// doNotSerialze is set and data really is a byte[]. Every other case, including a byte[]
        /// with the flag off, goes through the serializer.
        /// </summary>
        private Package PackageData(Guid referenceID, object data, bool doNotSerialze)
        {
            this.MyTrace.WriteLine("PackageData Enter");

            byte[] bytes = null;
            if (doNotSerialze && data is byte[])
            {
                bytes = (byte[])data;
            }
            else
            {
                bytes = m_serializer.Serialize(data);
            }
            
            this.MyTrace.WriteLine("Data Serialized");

            try
            {
                this.MyTrace.WriteLine("Creating new package");
                // Zero is a placeholder; the real sequence ID comes back from the provider when
                // the package is stored.
                Package package = new Package(0, referenceID, bytes);

                TransactionOptions options =
                   new TransactionOptions() {IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted};

                // With Required, this scope joins the caller's ambient transaction if there is
                // one, and the store then commits with it.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
            {
                this.MyTrace.WriteLine("Storing package");
                    package.SequenceID = m_dataProvider.PersistPackageAndUpdateTransmissionController(this.ControllerID, package);
                    this.MyTrace.WriteLine("Package with sequence id " + package.SequenceID + " created and stored");

                    scope.Complete();
                }

                return package;
}
            catch (Exception ex)
            {
                // The failure is traced and rethrown, so SendData stops before any send.
                this.MyTrace.WriteLine("ERROR --- Exception while trying to run PackageData: " + ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reconciles local state with a status reported by the peer. The conditions are tested in
        /// order, FutureAcknowledgement before OldAcknowledgement, and the first match wins. The
        /// tests read the row without a lock; the chosen repair re-tests under lock.
        /// </summary>
        private void ReportStatus(CommunicationStatus status)
        {

            this.MyTrace.WriteLine("Report Status enter");

            OutOfSyncCondition outOfSyncCondition = null;

            try
            {
                this.MyTrace.WriteLine("Checking Out out sync");
                List<OutOfSyncCondition> conditions = new List<OutOfSyncCondition>();
                conditions.Add(new FutureAcknowledgementCondition(this));
                conditions.Add(new OldAcknowledgementCondition(this));
                foreach (OutOfSyncCondition condition in conditions)
                {
                    if (condition.CheckCondition(status.ReceivedID, status.ProcessedID))
                    {
                        outOfSyncCondition = condition;
                        break;
                    }
                }

                // The repair opens its own Required scope, which joins this one. On both paths,
                // nothing commits until scope.Complete below.
                TransactionOptions options = new TransactionOptions() { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };

                // Now update my status
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
                {
                    if (outOfSyncCondition == null)
                    {
                        // The row is locked before purging, so the purge and the new ack IDs are
                        // written against one locked row and commit together.
                        TransmissionControllerDTO dto = m_dataProvider.GetTransmissionControllerStatusWithExclusiveLock(this.ControllerID);
                       
                        // purge packages that peer has already processed
                        {
                            this.MyTrace.WriteLine("PurgingPackages");
                            // Removes packages up to the peer's ProcessedID; MaxPackageID stays
                            // unchanged.
                            m_dataProvider.PurgePackages(this.ControllerID, status.ProcessedID);
                        }

                        // store status of the peer
                        {
                            dto.AckProcessedID = status.ProcessedID;
                            dto.AckReceivedID = status.ReceivedID;
                            this.MyTrace.WriteLine("PersistTransmissionControllerStatus");
                            m_dataProvider.SetTransmissionControllerStatus(this.ControllerID, dto);
                        }
                    }
                    else
                    {
                        // Out of Sync problem found. Get them back in sync.
                        this.MyTrace.WriteLine("OUTOFSYNC! - Repairing");
                        outOfSyncCondition.RepairCondition(status.ReceivedID, status.ProcessedID);
                        this.MyTrace.WriteLine("OUTOFSYNC! - Repairing - Done");
                    }

                    scope.Complete();
                }
            }
            catch (Exception ex)
            {
                this.MyTrace.WriteLine("ERROR - reporting status: " + ex.ToString());
                throw;
            }

            // Raised only after the transaction committed and no exception escaped. The handlers
            // run on their own thread, so this call does not wait for them.
            if (outOfSyncCondition != null)
                this.OnOutOfSyncConditionDetected(outOfSyncCondition);
        }

        /// <summary>
        /// Queries the peer and reconciles without posting anything; exceptions from the peer or
        /// ReportStatus reach the caller.
        /// </summary>
        public void CheckOutOfSync()
        {
            this.MyTrace.WriteLine("CheckOutOfSync enter");

            CommunicationStatus peerStatus = m_peer.CheckStatus();
            this.ReportStatus(peerStatus);

            this.MyTrace.WriteLine("CheckOutOfSync exit");
        }
      
        /// <summary>
        /// Returns the packages the peer has not acknowledged receiving, IDs AckReceivedID + 1
        /// through MaxPackageID, with the byte limit passed on to the provider. Example:
        /// AckReceivedID 10 and MaxPackageID 15 ask for 11 to 15. Equal values return an empty list
        /// without a query.
        /// </summary>
        public List<Package> GetUndeliveredPackagesToSend()
        {
            this.MyTrace.WriteLine("GetUndeliveredPackagesToSend enter");

                try
                {
                    TransactionOptions options = new TransactionOptions() { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };

                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
                    {
                        TransmissionControllerDTO dto = m_dataProvider.GetTransmissionControllerStatus(this.ControllerID);

                        List<Package> packages;
                        if (dto.AckReceivedID != dto.MaxPackageID)
                        {
                            int firstPackageID = dto.AckReceivedID + 1;
                            int lastPackageID = dto.MaxPackageID;
                            packages = m_dataProvider.GetPackages(this.ControllerID, firstPackageID, lastPackageID, this.m_maxSubmitionPackageLengthInBytes);
                        }
                        else
                        {
                            packages = new List<Package>();
                        }
                        scope.Complete();
                        return packages;
                    }
                }
                finally
                {
                    this.MyTrace.WriteLine("binarySem Release");
                }
        }

        /// <summary>
        /// When the stored backlog exceeds MaxBackLogSizeInMb, drops 25 of the oldest packages per
        /// run. It passes the number actually removed to UpdatePackageSequences and lowers
        /// MaxPackageID by it. Example: 25 purged with MaxPackageID 500 leaves 475; the ack IDs
        /// stay unchanged.
        /// </summary>
        public void Cleanup()
        {
            this.MyTrace.WriteLine("Cleanup routine started");

            int backLogSizeInMb = m_dataProvider.GetBacklogSizeInMb(this.ControllerID);

            this.MyTrace.WriteLine("Backlog is " + backLogSizeInMb.ToString() + " MB.");
            this.MyTrace.WriteLine("Max Backlog Size is " + this.MaxBackLogSizeInMb.ToString() + " MB.");

            if (backLogSizeInMb > MaxBackLogSizeInMb)
            {
                this.MyTrace.WriteLine("backLogSizeInMb > MaxBackLogSizeInMb");
                TransactionOptions options = new TransactionOptions() { IsolationLevel = System.Transactions.IsolationLevel.ReadCommitted };

                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
                {
                    // The row is locked first, so the purge, the resequencing and the new
                    // MaxPackageID commit as one unit.
                    TransmissionControllerDTO dto = m_dataProvider.GetTransmissionControllerStatusWithExclusiveLock(this.ControllerID);

                    int numberOfPurgedPackages = m_dataProvider.PurgeOldestPackages(this.ControllerID, 25);
                    this.MyTrace.WriteLine("Number of packages deleted is " + numberOfPurgedPackages.ToString());

                    m_dataProvider.UpdatePackageSequences(this.ControllerID, numberOfPurgedPackages);

                    dto.MaxPackageID = dto.MaxPackageID - numberOfPurgedPackages;

                    m_dataProvider.SetTransmissionControllerStatus(this.ControllerID, dto);

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Catches and traces every exception so that no failure escapes onto the timer thread; the
        /// daily schedule continues.
        /// </summary>
        public void OnCleanupTimer(object state)
        {
            try
            {
                this.Cleanup();
            }
            catch (Exception ex)
            {
                this.MyTrace.WriteLine("ERROR - running cleanup: " + ex.ToString());
            }
        }

        private void OnSendDataTimer(object state)
        {
            this.SendPackagedData();
        }

        public event WarningSendingDataTriggeredEventHandler WarningSendingDataTriggered;
        /// <summary>
        /// Runs the handlers on a background thread and waits at most 10 seconds. If they take
        /// longer, sending carries on while they are still running. It is called while the send
        /// mutex is held.
        /// </summary>
        protected void OnWarningSendingDataTriggered()
        {
            this.MyTrace.WriteLine("OnWarningSendingDataTriggered enter");
            if (this.WarningSendingDataTriggered != null)
            {
                Thread thread = new Thread(this.RunOnWarningSendingDataTriggered) { IsBackground = true };
                thread.Start();
                thread.Join(TimeSpan.FromSeconds(10));
            }
            this.MyTrace.WriteLine("OnWarningSendingDataTriggered exit");
        }
        /// <summary>
        /// Handlers are called one by one so each can be traced. An exception stops the remaining
        /// handlers and is caught and traced here.
        /// </summary>
        private void RunOnWarningSendingDataTriggered()
        {
            try
            {
            foreach (Delegate invocationMethod in this.WarningSendingDataTriggered.GetInvocationList())
            {
                // Target is null for static handlers, so only instance handlers are named in the
                // trace.
                if (invocationMethod.Target != null)
                    this.MyTrace.WriteLine("calling OnWarningSendingDataTriggered on " + invocationMethod.Target.GetType().FullName);

                WarningSendingDataTriggeredEventHandler handler = (WarningSendingDataTriggeredEventHandler)invocationMethod;
                handler.Invoke(this, new EventArgs());

                if (invocationMethod.Target != null)
                    this.MyTrace.WriteLine("OnWarningSendingDataTriggered on " + invocationMethod.Target.GetType().FullName + " succeeded");
            }
            }
            catch (Exception ex)
            {
                this.MyTrace.WriteLine("ERROR - OnWarningSendingDataTriggered handler: " + ex.ToString());
            }
        }

        public event PreparingSendDataEventHandler PreparingSendData;
        /// <summary>
        /// Handlers run synchronously on the sending thread. An exception from one ends the whole
        /// SendPackagedData run through its outer catch.
        /// </summary>
        protected void OnPreparingSendData()
        {
            this.MyTrace.WriteLine("OnPreparingSendData enter");
            if (this.PreparingSendData != null)
                this.PreparingSendData(this, new EventArgs());
            this.MyTrace.WriteLine("OnPreparingSendData exit");
        }

        public event CommunicationAvailabilityChangedEventHandler CommunicationAvailabilityChanged;
        /// <summary>
        /// Handler exceptions are logged as E10006 and swallowed so the send loop continues.
        /// SendPackagedData raises this on every failed attempt, but raises it for "up" only when
        /// the connection was marked down before.
        /// </summary>
        protected void OnCommunicationAvailabilityChanged(bool isCommunicationUp, Exception ex)
        {
            this.MyTrace.WriteLine("OnCommunicationAvailabilityChanged Enter");

            try
            {
                if (this.CommunicationAvailabilityChanged != null)
                    this.CommunicationAvailabilityChanged(this, new CommunicationAvailabilityChangedEventArgs(isCommunicationUp, ex));
            }
            catch (Exception unexpectedException)
            {
                MWLogger.Write(MWErrorCode.E10006, unexpectedException);
            }

            this.MyTrace.WriteLine("OnCommunicationAvailabilityChanged Exit");
        }

        public event OutOfSyncConditionDetectedEventHandler OutOfSyncConditionDetected;
        /// <summary>
        /// Handlers run on a new background thread, so ReportStatus, which may be running under the
        /// send mutex, does not wait for them.
        /// </summary>
        protected void OnOutOfSyncConditionDetected(OutOfSyncCondition outOfSyncCondition)
        {
            this.MyTrace.WriteLine("OnOutOfSyncConditionDetected Enter");

            RunOutOfSyncConditionHandler handler = new RunOutOfSyncConditionHandler(this, outOfSyncCondition);

            handler.Start();

            this.MyTrace.WriteLine("OnOutOfSyncConditionDetected Exit");
        }

        public event CommunicationDisruptionDetectedEventHandler CommunicationDisruptionDetected;
        /// <summary>
        /// Trace output from the handlers is indented between IncrementIndent and DecrementIndent.
        /// </summary>
        protected void OnCommunicationDisruptionDetected(string lastError)
        {
            this.MyTrace.WriteLine("OnCommunicationDisruptionDetected");
            this.MyTrace.IncrementIndent();
            if (this.CommunicationDisruptionDetected != null)
                this.CommunicationDisruptionDetected(this, new CommunicationDisruptionDetectedEventArgs(lastError));
            this.MyTrace.DecrementIndent();
            this.MyTrace.WriteLine("OnCommunicationDisruptionDetected - Leaving");
        }

        /// <summary>
        /// Carries the client and the detected condition into the background thread that raises
        /// OutOfSyncConditionDetected.
        /// </summary>
        private class RunOutOfSyncConditionHandler
        {
            TransmissionControllerClient tc;
            OutOfSyncCondition condition;

            public RunOutOfSyncConditionHandler(TransmissionControllerClient tc, OutOfSyncCondition condition)
            {
                this.tc = tc;
                this.condition = condition;
            }

            public void Start()
            {
                new Thread(Start_) { IsBackground = true }.Start();
            }

            /// <summary>
            /// The subscriber list is read when the thread runs. Handler exceptions are logged as
            /// E10006 with a description and are not rethrown.
            /// </summary>
            void Start_()
            {
                // The event is raised with the client as sender.
                if (this.tc.OutOfSyncConditionDetected != null)
                    try
                    {
                        this.tc.OutOfSyncConditionDetected(this.tc, new OutOfSyncConditionDetectedEventArgs(condition));
                    }
                    catch (Exception unexpectedException)
                    {
                        MWLogger.Write(MWErrorCode.E10006, unexpectedException,
                                 new MWLogEntryParameter("Description",
                                                         "The Onsite Manager has detected an unexpected error while attempting " +
                                                         "to correct an out of synchronization condition between the On-site Manager and the Service Center." +
                                                         "  The Onsite Manager and Service Center are still out of sync."));
                }
            }
        }

        /// <summary>
        /// Sends all undelivered packages in one post, with up to three attempts. An attempt first
        /// re-checks the peer when the connection is marked down or the peer is marked slow, and it
        /// posts only when the peer is reachable and not slow. Only a successful post ends the loop
        /// early, so three slow or failed checks end it without posting. A submission with no
        /// packages is still posted.
        /// </summary>
        public void SendPackagedData()
        {
            this.MyTrace.WriteLine("SendPackagedData Enter");
            // Cancels any pending timed run. The timer is re-armed at the end, so the next timed
            // send starts a full interval after this one ends.
            if (m_sendDataInterval.HasValue)
                this.m_sendDataTimer.Change(-1, -1);

            this.m_sendDataMutex.WaitOne();
            // Warning handlers are notified only after the mutex is taken, when this call is about
            // to send.
            OnWarningSendingDataTriggered();

            this.MyTrace.WriteLine("Mutex acquired");

            try
            {
                int retryAttempt = 0;
                bool wasSubmitted = false;

                while (!wasSubmitted && retryAttempt < 3)
                {
                    try
                    {
                        // Reconnect path, taken only when an earlier attempt or run left the
                        // connection marked down.
                        if (!m_isConnectionUp)
                        {
                            this.MyTrace.WriteLine("Connection was up");
                            CommunicationStatus peerStatus = m_peer.CheckStatus();
                            this.MyTrace.WriteLine("CheckStatus retrieved");
                            // Example: received 20 and processed 17 differ, so the peer is marked
                            // slow and this attempt will not post.
                            if (peerStatus.ProcessedID == peerStatus.ReceivedID)
                            {
                                this.MyTrace.WriteLine("isCommunicationPeerSlow = false;");
                                this.isCommunicationPeerSlow = false;
                            }
                            else
                            {
                                this.MyTrace.WriteLine("isCommunicationPeerSlow = true;");
                                this.isCommunicationPeerSlow = true;
                            }

                            m_isConnectionUp = true;
                            this.m_timeOfLastCommunication = DateTime.UtcNow;
                            this.ReportStatus(peerStatus);
                            this.OnCommunicationAvailabilityChanged(m_isConnectionUp, null);
                        }

                        // Reached only when no exception occurred, so the next failure is traced
                        // again.
                        this.errorE10007Logged = false;
                    }
                    catch (Exception checkStatusException)
                    {
                        if (!errorE10007Logged)
                        {
                            errorE10007Logged = true;
                            this.MyTrace.WriteLine("E10007: m_isConnectionUp = false (1): " + checkStatusException.ToString());
                        }

                        m_isConnectionUp = false;
                        OnCommunicationAvailabilityChanged(m_isConnectionUp, checkStatusException);
                    }

                    if (m_isConnectionUp)
                    {
                        // A slow peer is asked again. If it has caught up (processed equals
                        // received), posting goes ahead in this same attempt.
                        if (this.isCommunicationPeerSlow)
                        {
                            try
                            {
                                CommunicationStatus peerStatus = m_peer.CheckStatus();
                                if (peerStatus.ProcessedID == peerStatus.ReceivedID)
                                {
                                    this.isCommunicationPeerSlow = false;
                                    this.MyTrace.WriteLine("isCommunicationPeerSlow = false;");
                                }
                                else
                                {
                                    this.isCommunicationPeerSlow = true;
                                    this.MyTrace.WriteLine("isCommunicationPeerSlow = true;");
                                }

                                ReportStatus(peerStatus);
                                this.errorE10007Logged = false;
                            }
                            catch (Exception checkStatusException)
                            {
                                if (!errorE10007Logged)
                                {
                                    errorE10007Logged = true;
                                    this.MyTrace.WriteLine("E10007: m_isConnectionUp = false (2): " + checkStatusException.ToString());
                                }

                                m_isConnectionUp = false;
                                OnCommunicationAvailabilityChanged(m_isConnectionUp, checkStatusException);
                            }
                        }

                        if (!isCommunicationPeerSlow && m_isConnectionUp)
                        {
                            OnPreparingSendData();
                            DataSubmission submission = new DataSubmission();

                            // The row is read before the packages are collected; its AckReceivedID
                            // is compared below with the ReceivedID the peer returns.
                            TransmissionControllerDTO dto = m_dataProvider.GetTransmissionControllerStatus(this.ControllerID);

                            submission.CurrentMaxPackageID = dto.MaxPackageID;

                            submission.Header = this.DataSubmissionCustomHeader;
                            bool atLeastOnePackage = false;
                            foreach (Package package in GetUndeliveredPackagesToSend())
                            {
                                submission.AddPackage(package);
                                atLeastOnePackage = true;
                            }

                            byte[] bytes = m_serializer.Serialize(submission);
                            this.MyTrace.WriteLine("m_serializer.Serialize");
                            try
                            {
                                // An oversized submission is still posted; this branch only traces
                                // the size and queries the peer.
                                if (bytes.Length > this.MaxSubmitionPackageLengthInBytes)
                                {
                                    this.MyTrace.WriteLine("bytes.Length > MaxSubmitionPackageLegnthInBytes : " + bytes.Length.ToString());
                                    CommunicationStatus peerStatus = m_peer.CheckStatus();
                                }

                                this.MyTrace.WriteLine("Posting data '" + bytes.Length.ToString() + " bytes'");
                                DateTime start = DateTime.UtcNow;
                                CommunicationStatus status = m_peer.PostData(bytes);
                                // Example: 500,000 bytes posted in 2 seconds are traced as 250,000
                                // bytes per second.
                                double rate = bytes.Length / (DateTime.UtcNow.Subtract(start).TotalSeconds);
                                this.MyTrace.WriteLine("Data posted in " + rate.ToString() + " bytes per second");

                                m_isConnectionUp = true;
                                this.m_timeOfLastCommunication = DateTime.UtcNow;

                                wasSubmitted = true;
                                // Example: AckReceivedID was 30, packages 31 to 35 were posted and
                                // the peer still reports 30 received, so it took none and is
                                // marked slow. A post with no packages never marks the peer slow.
                                if ((dto.AckReceivedID == status.ReceivedID) && atLeastOnePackage)
                                {
                                    this.isCommunicationPeerSlow = true;
                                    this.MyTrace.WriteLine("isCommunicationPeerSlow = true;");
                                }
                                else
                                {
                                    this.isCommunicationPeerSlow = false;
                                    this.MyTrace.WriteLine("isCommunicationPeerSlow = false;");
                                }

                                // If this throws, the catch below marks the connection down.
                                // wasSubmitted is already true, so no retry follows.
                                ReportStatus(status);
                                this.errorE10007Logged = false;
                            }
                            catch (Exception postDataException)
                            {
                                if (!errorE10007Logged)
                                {
                                    errorE10007Logged = true;
                                    this.MyTrace.WriteLine("E10007: m_isConnectionUp = false (3): " + postDataException.ToString());
                                }

                                m_isConnectionUp = false;
                                OnCommunicationAvailabilityChanged(m_isConnectionUp, postDataException);
                            }
                        }
                    }

                    // Attempts that did not post, for any reason, count toward the limit of three.
                    if (!wasSubmitted)
                        retryAttempt++;
                }
            }
            catch (Exception ex)
            {
                // Any exception outside the inner catches, such as from OnPreparingSendData or
                // serialization, is logged as E10142 and ends the remaining attempts.
                this.MyTrace.WriteLine("ERROR: " + ex.ToString());
                MWLogger.Write(MWErrorCode.E10142, ex, new MWLogEntryParameter("Description", "Critical Error: Unexpected error has occurred on the Onsite Manager preventing communication with the Service Center."));
            }
            // Reached on every outcome because the catch above swallows everything. The mutex must
            // be released by the same thread that acquired it.
            this.m_sendDataMutex.ReleaseMutex();

            if (this.m_sendDataInterval.HasValue)
                this.m_sendDataTimer.Change(SendDataInterval.Value, TimeSpan.Zero);
        }

        /// <summary>
        /// The package is stored first. With queuing on, it waits for the next timed send.
        /// </summary>
        public void SendData(Guid referenceID, object data)
        {
            PackageData(referenceID, data, false);
            if (!m_shouldQueueData)
            {
                SendPackagedData();
            }
        }

        /// <summary>
        /// doNotSerialize takes effect only when data is a byte[].
        /// </summary>
        public void SendData(Guid referenceID, object data, bool doNotSerialize)
        {
            PackageData(referenceID, data, doNotSerialize);
            if (!m_shouldQueueData)
            {
                SendPackagedData();
            }
        }

        /// <summary>
        /// Stops and disposes both timers before closing the mutex. Either timer may be null, for
        /// example when Initialize never ran.
        /// </summary>
        public void Dispose()
        {
            if (this.m_sendDataTimer != null)
            {
                this.m_sendDataTimer.Change(-1, -1); // Stop the timer;
                this.m_sendDataTimer.Dispose();
            }
            if (this.cleanupTimer != null)
            {
                this.cleanupTimer.Change(-1, -1);
                this.cleanupTimer.Dispose();
            }
            this.m_sendDataMutex.Close();
        }

        public void RepairDataIntegrityIssuesIfNecessary()
        {
            // Suppress runs the repair outside any ambient transaction of the caller, so it
            // commits or fails on its own.
            using (TransactionScope snapshotScope = new TransactionScope(TransactionScopeOption.Suppress))
            {
                this.m_dataProvider.RepairDataIntegrityIssuesIfNecessary(this.ControllerID);
                snapshotScope.Complete();
            }
        }
    }
}

/*
 * Tracks a numbered stream of packages from a peer. ReceiveData deserializes a DataSubmission and
 * admits the batch only when its first sequence ID is exactly one past ProcessedID and also beyond
 * ReceivedID; it then hands each package to the IDataReceiver and advances ReceivedID. The
 * receiver later calls AcknowledgeProcessComplete for each ID in order, which raises ProcessedID
 * and persists it through the data provider inside a transaction. A one-slot semaphore serializes
 * acknowledgements, status checks and diagnostics. An acknowledgement holds that semaphore until
 * its transaction completes, and TransactionCompleted then releases it and, on abort, rolls the
 * counters back from a memento. Batches that keep being resent or refused without any progress
 * raise CommunicationDisruptionDetected.
 */
using System;
using System.Collections.Generic;
using LANRITOR.Communication.Common;
using System.Security.Cryptography;

using System.Data.SqlClient;
using LANRITOR.DataAccess.Sql;
using System.Threading;
using LANRITOR.Common;
using System.Transactions;
using log4net;
using System.Reflection;

namespace LANRITOR.Communication.Core
{
    /// <remarks>This is designed to  communication over the network, but it does not need to be a network. All commucication must be handled by the transmissioncontroller.
    /// You can access the members of this class concurrently while it is receiving data</remarks>
    public class TransmissionController
    {

        /// <summary>
        /// Logger named after this class. Most of its output is written at debug level only.
        /// </summary>
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// This class is for Transaction rollback purposes. this contains a copy of the transmissioncontroller fields that 
        /// should be rolled back if a transaction fails. 
        /// 
        /// You need to do a memcpy on the fileds in this class back to TransmissionController when rolling back
        /// </summary>
        private class TransmissionControllerMemento
        {
            /// <summary>
            /// Holds a copy of the counters, taken by SaveMemento before an acknowledgement changes
            /// them. RestoreMemento copies back AckProcessedID, AckReceivedID and ProcessedID.
            /// </summary>
            private Int32 m_maxPackageID;
            private Int32 m_ackReceivedID;
            private Int32 m_ackProcessedID;
            private Int32 m_processedID;
            private Int32 m_receievedID;

            /// <summary>
            /// Gets or sets the max package id.
            /// </summary>
            /// <value>The max package id.</value>
            public Int32 MaxPackageID
            {
                get { return m_maxPackageID; }
                set { m_maxPackageID = value; }
            }

            /// <summary>
            /// Gets or sets the ack received id.
            /// </summary>
            /// <value>The ack received id.</value>
            public Int32 AckReceivedID
            {
                get { return m_ackReceivedID; }
                set { m_ackReceivedID = value; }
            }

            /// <summary>
            /// Gets or sets the ack processed id.
            /// </summary>
            /// <value>The ack processed id.</value>
            public Int32 AckProcessedID
            {
                get { return m_ackProcessedID; }
                set { m_ackProcessedID = value; }
            }

            /// <summary>
            /// Gets or sets the processed id.
            /// </summary>
            /// <value>The processed id.</value>
            public Int32 ProcessedID
            {
                get { return m_processedID; }
                set { m_processedID = value; }
            }

            /// <summary>
            /// Gets or sets the received id.
            /// </summary>
            /// <value>The received id.</value>
            public Int32 ReceivedID
            {
                get { return m_receievedID; }
                set { m_receievedID = value; }
            }
        }

      
        /// <summary>
        /// Maps each cloned transaction from AcknowledgeProcessComplete to itself, so that
        /// TransactionCompleted can find it, read its final status and dispose it.
        /// </summary>
        private Dictionary<Transaction, Transaction> transactions = new Dictionary<Transaction,Transaction>();

        /// <summary>
        /// Counts acknowledgements rejected in a row for being out of sequence. An accepted
        /// acknowledgement resets it to zero.
        /// </summary>
        public int ConsecutivePackageOutOfOrderErrors { get; set; }

        /// <summary>
        /// Initializes a new instance of the TransmissionController class.
        /// </summary>
        public TransmissionController(
            int controllerID,
            ITransmissionControllerDataProvider dataProvider,
            ICommunicationPeer peer,
            ISerializer serializer,
            IDataReceiver receiver)
        {
            m_controllerID = controllerID;
            m_dataProvider = dataProvider;
            m_peer = peer;
            m_serializer = serializer;
            m_dataReceiver = receiver;
            m_shouldDeserialize = true;
            numberOfFailedPackageAdmissionAttempts = 0;
            numberOfTimesTheSamePackageHasBeenSent = 0;

            // Starts with its one slot free, so only one caller at a time holds it among
            // acknowledgement, status checks and diagnostics.
            binarySem = new Semaphore(1, 1);

        }

        /// <summary>
        /// Must run before any data is exchanged. It loads the persisted counters into this object,
        /// then persists them back with the second argument set to true.
        /// </summary>
        public void Initialize()
        {
            m_dataProvider.LoadTransmissionControllerStatus(this);

            // Whatever value ReceivedID was loaded with, it is set to ProcessedID. A batch
            // starting at ProcessedID + 1 is therefore accepted again: with ProcessedID 7, a batch
            // starting at 8 gets through even if 8 was delivered before.
            this.ReceivedID = ProcessedID;

            m_dataProvider.PersistTransmissionControllerStatus(this, true);
        }

        /// <summary>
        /// Subscribed to the ambient transaction in AcknowledgeProcessComplete. This handler is
        /// where the semaphore that method kept held is released.
        /// </summary>
        private void TransactionCompleted(object sender, TransactionEventArgs e)
        {
            
           
            // Runs only when the sender is the event's own transaction object. Otherwise nothing
            // here runs, including the semaphore release.
            if (sender == e.Transaction)
            {
                logger.Debug("TransactionCompleted");

                Transaction realTransaction = null;

                try
                {
                    // Looks up the clone stored for this transaction. If the lookup throws, the
                    // catch logs it, nothing is rolled back, and the finally still releases the
                    // semaphore.
                    realTransaction = transactions[e.Transaction];
                    // Aborted and InDoubt are both treated as not committed, so the in-memory
                    // counters go back to their values from before the acknowledgement. For
                    // example, ProcessedID returns from 8 to 7, and a repeated acknowledgement of
                    // 8 is then accepted.
                    if (realTransaction.TransactionInformation.Status == TransactionStatus.Aborted ||
                        realTransaction.TransactionInformation.Status == TransactionStatus.InDoubt)
                    {
                        logger.Debug("Transaction Aborted");
                        RestoreMemento();
                    }
                }
                catch (Exception ex)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("ERROR --- Exception while trying to run TransactionCompleted ex({0})", ex);
                    } 
                }
                finally
                {

                    if (realTransaction != null)
                    {
                        // Removes the stored entry and disposes the clone, so completed
                        // transactions do not build up in the dictionary.
                        transactions.Remove(realTransaction);
                        realTransaction.Dispose();
                    }

                    logger.Debug("Releasing semaphore in TransactionCompleted");
                    // Matches the WaitOne that AcknowledgeProcessComplete left held once it handed
                    // over the release.
                    this.binarySem.Release();
                    logger.Debug("Released semaphore in TransactionCompleted");
                }
                logger.Debug("Transaction Completed");
            }
        }

        /// <summary>
        /// Fires when the object has completed moving data from the wrapped package to the final spot. This is only 
        /// necessary when ReceiveData is called in an asynchronous method.
        /// </summary>
        public event DataUnpackagedCompleteEventHandler DataUnpackagedComplete;
        /// <summary>
        /// Raised at the end of every admitted batch in ReceiveData, even when a package failed
        /// part way through.
        /// </summary>
        protected void OnDataUnpackagedComplete()
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnDataUnpackagedComplete: controller({0})", m_controllerID);
            }
            if (DataUnpackagedComplete != null)
            {
                this.DataUnpackagedComplete(this, new EventArgs());
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnDataUnpackagedComplete - Leaving({0})", m_controllerID);
            }
        }

        /// <summary>
        /// Fires when the transmission controller detects a change in communciation availability.
        /// </summary>
        public event CommunicationAvailabilityChangedEventHandler CommunicationAvailabilityChanged;
        /// <summary>
        /// Exceptions thrown by subscribers are logged and not rethrown.
        /// </summary>
        protected void OnCommunicationAvailabilityChanged(bool isCommunicationUp, Exception ex)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnCommunicationAvailabilityChanged: controller({0})", m_controllerID);
            }
            try
            {
                if (CommunicationAvailabilityChanged != null)
                {
                    this.CommunicationAvailabilityChanged(this, new CommunicationAvailabilityChangedEventArgs(isCommunicationUp, ex));
                }
            }
            catch (Exception e)
            {
                MWLogger.Write(MWErrorCode.UnhandledException, e);
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnCommunicationAvailabilityChanged Exit: controller({0})", m_controllerID);
            }
        }

        /// <summary>
        /// Fires when the controller receives data from the peer. This event fires regardless of whether
        /// ReceiveData is called synchronously or Asynchronously.
        /// </summary>
        public event CommunicationPeerMadeContactEventHandler CommunicationPeerMadeContact;
        /// <summary>
        /// Called from ReceiveData and from the public CheckStatus. Exceptions thrown by
        /// subscribers are logged and swallowed, so they cannot stop data handling.
        /// </summary>
        protected void OnCommunicationPeerMadeContact(DateTime timeOfLastCommunication)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnCommunicationPeerMadeContact: controller({0})", m_controllerID);
            }
            try
            {
                if (CommunicationPeerMadeContact != null)
                {
                    this.CommunicationPeerMadeContact(this, new CommunicationPeerMadeContactEventArgs(timeOfLastCommunication));
                }
            }
            catch (Exception e)
            {
                MWLogger.Write(MWErrorCode.UnhandledException, e);
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnCommunicationPeerMadeContact - Leaving: controller({0})", m_controllerID);
            }
        }

        public event CommunicationDisruptionDetectedEventHandler CommunicationDisruptionDetected;
        /// <summary>
        /// Unlike the other raisers, this one lets subscriber exceptions propagate. In ReceiveData
        /// they reach the outer catch, where they are logged and rethrown.
        /// </summary>
        protected void OnCommunicationDisruptionDetected(string lastError)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnCommunicationDisruptionDetected: controller({0})", m_controllerID);
            }
            if (CommunicationDisruptionDetected != null)
            {
                this.CommunicationDisruptionDetected(this, new CommunicationDisruptionDetectedEventArgs(lastError));
            }
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OnCommunicationDisruptionDetected - Leaving: controller({0})", m_controllerID);
            }
        }


        /// <summary>
        /// First sequence ID of the previous non-empty batch, or null until one arrives. It is
        /// compared with each new batch to spot the peer resending the same batch.
        /// </summary>
        private Int32? lastSequenceIDReceived;
        /// <summary>
        /// Package ID attached to the latest error. It keeps its old value when a later error comes
        /// without a package ID.
        /// </summary>
        private Int32? packageIDOfLastError;
        private string lastError;
        public string LastError
        {
            get { return lastError; }
        }

        /// <summary>
        /// A null currentPackageID updates only the message and leaves the earlier package ID in
        /// place.
        /// </summary>
        public void SetLastError(string error, Int32? currentPackageID)
        {
            if (currentPackageID.HasValue)
            {
                this.packageIDOfLastError = currentPackageID;
            }
            lastError = error;
        }



        /// <summary>
        /// Unpacks data into the appropriate spots.
        /// </summary>
        /// <param name="data"></param>
        public CommunicationStatus ReceiveData(Byte[] data)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ReceiveData: controller({0})", m_controllerID);
            }

            // Contact is recorded and announced before the payload is parsed, so even data that
            // fails to deserialize counts as contact.
            m_timeOfLastCommunication = DateTime.UtcNow;
            OnCommunicationPeerMadeContact(m_timeOfLastCommunication);

            try
            {
                // If the envelope itself fails to deserialize, control goes to the outer catch,
                // which logs and rethrows; no counters change.
                DataSubmission dataBag = (DataSubmission)m_serializer.DeSerialize(data, typeof(DataSubmission));

                // MaxPackageID is taken from every envelope, including empty or refused ones.
                this.MaxPackageID = dataBag.CurrentMaxPackageID; // figure out who i'm talking to
                Object header = dataBag.Header;
                List<Package> Rpackages = dataBag.GetPackages();
  

                // An empty batch skips admission entirely and only reports status.
                if (Rpackages.Count > 0)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("Rpackages.Count > 0 - controller({0})", m_controllerID);
                    }
                   
                    // Counts consecutive calls whose first sequence ID matches the previous
                    // call's; any different first ID resets the count to 0. On the very first
                    // batch the count keeps its initial zero.
                    if (lastSequenceIDReceived.HasValue)
                    {
                        if(lastSequenceIDReceived.Value == Rpackages[0].SequenceID)
                        {
                            numberOfTimesTheSamePackageHasBeenSent++;
                        }
                        else
                        {
                            numberOfTimesTheSamePackageHasBeenSent = 0;
                        }                        
                    }
                    lastSequenceIDReceived = Rpackages[0].SequenceID;

                    // On the first resend, the current ProcessedID is recorded. Later checks
                    // compare against it to see whether processing has moved on since the peer
                    // started repeating.
                    if (numberOfTimesTheSamePackageHasBeenSent == 1)
                    {
                        this.processPackagedIDSinceLastTimeReceivedData = this.ProcessedID;
                    }

                    
                    // i'm going to say that if they've tried this 5 times and i still haven't processed it,
                    // then they need to reset the peer
                    // 10 is abrotrary, but it gives the peer time to finish processing it, because i completely block until we're 
                    // done processing it.
                    if (numberOfTimesTheSamePackageHasBeenSent > 4 && this.ProcessedID <= this.processPackagedIDSinceLastTimeReceivedData)
                    {
                        // Reached from the sixth consecutive arrival of the same batch (count
                        // above 4), as long as ProcessedID is no higher than the snapshot. It then
                        // fires again on every further repeat.
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("ReceiveData: disrupted repeat data controller({0}) rx({1}) proc({2}) repeat({3}) lastProc({4}) id last error({5})",
                                this.m_controllerID, this.ReceivedID, this.ProcessedID,
                               numberOfTimesTheSamePackageHasBeenSent, this.processPackagedIDSinceLastTimeReceivedData, this.packageIDOfLastError);

                        }

                        // This is a lifted comparison, so a null packageIDOfLastError gives false.
                        // Example with first sequence ID 50: an error on package 45 (greater than
                        // 40) passes its message on, while an error on package 38, or no error at
                        // all, passes an empty string.
                        if (this.packageIDOfLastError > (Rpackages[0].SequenceID - 10))
                        {
                            OnCommunicationDisruptionDetected(this.lastError);
                        }
                        else
                        {
                            // the error is too old
                            OnCommunicationDisruptionDetected("");
                        }

                    }

            

                    
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("ReceiveData: controller({0}) first package sid({1}) rx({2}) pid({3})",
                            this.m_controllerID, Rpackages[0].SequenceID, ReceivedID, this.ProcessedID);
                    }
                    // Admission rule: the batch must start exactly at ProcessedID + 1 and also
                    // beyond ReceivedID. With ProcessedID 7 and ReceivedID 7, a batch starting at
                    // 8 is accepted. With ReceivedID 9 (packages 8 and 9 delivered but not yet
                    // acknowledged), a resent 8 is refused, so the receiver does not get it twice.
                    if (Rpackages[0].SequenceID == this.ProcessedID + 1 && Rpackages[0].SequenceID > ReceivedID)
                    {
                        
                        // Resetting here makes the refusal counter count only refusals in a row.
                        numberOfFailedPackageAdmissionAttempts = 0;

                        
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("ReceiveData: controller({0}) package set accepted sid({1}) rx({2}) pid({3})",
                                this.m_controllerID, Rpackages[0].SequenceID, ReceivedID, this.ProcessedID);
                        }
                   


                        try
                        {
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("ReceiveData: controller({0}) foreach package in package set sid({1}) rx({2}) pid({3})",
                                    this.m_controllerID, Rpackages[0].SequenceID, ReceivedID, this.ProcessedID);
                            }



                            // Packages are delivered in batch order. Only the first package's ID
                            // was checked above; the later IDs are taken as sent.
                            foreach (Package package in Rpackages)
                            {
                                Object packageData = null;

                                // With deserialization off, the raw package data goes to the
                                // receiver unchanged.
                                if (ShouldDeserialize)
                                {
                                    try
                                    {
                                        // On failure, packageData stays null and the error is
                                        // recorded against this package. The package is still
                                        // delivered below as CorruptData, so the batch does not
                                        // stop.
                                        packageData = m_serializer.DeSerialize(package.Data);
                                    }
                                    catch (Exception exceptionOnSerialization)
                                    {
                                        // put an entry in the log. 
                                        MWLogger.Write(MWErrorCode.UnhandledException, exceptionOnSerialization,
                                                       new MWLogEntryParameter("Description", "An error has occurred while processing a packet of data on the Service Center from the Onsite Manager."));

                                        // log the error.
                                        this.SetLastError(exceptionOnSerialization.ToString(), package.SequenceID);
                                        if (logger.IsDebugEnabled)
                                        {
                                            logger.DebugFormat("ReceiveData: controller({0}) de-serialization error while processing packages. Data discarded ex({1}))",
                                               this.m_controllerID, exceptionOnSerialization);
                                        }
                                    }
                                }
                                else
                                {
                                    packageData = package.Data;
                                }

                                

                                // Any null value, whether from failed deserialization or from the
                                // package itself, is delivered as a CorruptData marker. This keeps
                                // the sequence moving and lets the receiver still acknowledge the
                                // package.
                                if (packageData == null)
                                {
                                    if (logger.IsDebugEnabled)
                                    {
                                        logger.DebugFormat("ReceiveData: controller({0}) Received corrupt data. Need to confirm its receipt and move on - package sid({1})",
                                                            this.m_controllerID, Rpackages[0].SequenceID);
                                    }
                                    // Sometimes packages get corrupted , 
                                    // it can happen because a package 
                                    // contains an exception from something on the OM. In this case,
                                    // we cannot deserialize the package and it will be null. We want
                                    // to received those data and it just gets NULL. we will also need to set the 
                                    // last error so that the disruption will kick in.
                                    m_dataReceiver.ReceiveData(package.SequenceID, header, new CorruptData());
                                }
                                else
                                {
                                    m_dataReceiver.ReceiveData(package.SequenceID, header, packageData);

                                }

                                // ReceivedID advances only after the receiver call returns, so if
                                // delivery throws, it stays at the last package delivered.
                                ReceivedID = package.SequenceID;

                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception from the receiver ends the loop, and the remaining
                            // packages in this batch are not delivered. The error is recorded
                            // against the batch's first ID, and the method still returns a status
                            // instead of throwing.
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("ReceiveData: controller({0}) ERROR --- Could not process packages  - package sid({1}) ex({2})",
                                    this.m_controllerID, Rpackages[0].SequenceID, ex);
                            }

                            this.SetLastError(ex.ToString(), Rpackages[0].SequenceID);
                            MWLogger.Write(MWErrorCode.UnhandledException, ex,
                                                       new MWLogEntryParameter("Description", "Critical Error: An unexpected error occurred while processing data from the Onsite Manager.  Processing any further data from the affected Onsite Manager has stopped."));
                        }

                        OnDataUnpackagedComplete();
                    }
                    else
                    {
                        // we can just pretend that it was received. we should not attempt to process it.
                        numberOfFailedPackageAdmissionAttempts++;
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("ReceiveData: controller({0}) Package set NOT accepted - package sid({1})  failure count({2})",
                                this.m_controllerID, Rpackages[0].SequenceID, numberOfFailedPackageAdmissionAttempts);
                        }

                        // i'm going to say that if they've tried this 5 times and i still haven't processed it,
                        // then they need to reset the peer
                        // 10 is abrotrary, but it gives the peer time to finish processing it, because i completely block until we're 
                        // done processing it.
                        if (numberOfFailedPackageAdmissionAttempts == 5 && this.ProcessedID <= this.processPackagedIDSinceLastTimeReceivedData)
                        {
                            // Fires only when the refusal count is exactly 5, so one run of
                            // refusals raises one disruption. It also requires that ProcessedID
                            // has not passed the resend snapshot, which stays 0 until a resend is
                            // seen.
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("ReceiveData: controller({0}) packages not getting processed  rx({1}) proc({2}) repeat({3}) lastProc({4}) id last error({5})",
                                    this.m_controllerID, this.ReceivedID, this.ProcessedID,
                                   numberOfTimesTheSamePackageHasBeenSent, this.processPackagedIDSinceLastTimeReceivedData, this.packageIDOfLastError);
 
                            }
                            // Applies the same ten-package age rule used for repeated batches.
                            if (this.packageIDOfLastError > (Rpackages[0].SequenceID - 10))
                            {
                                OnCommunicationDisruptionDetected(this.lastError);
                            }
                            else
                            {
                                // the error is too old
                                OnCommunicationDisruptionDetected("");
                            }

                        }
                       

                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("ReceiveData: controller({0}) end sid({1}) rx({2}) pid({3})",
                                this.m_controllerID, Rpackages[0].SequenceID, ReceivedID, this.ProcessedID);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                MWLogger.Write(MWErrorCode.UnhandledException, e, "Critical error receiving data.");
                // The envelope-level failure is rethrown after logging, so the caller sees it and
                // no status is returned.
                throw;
            }

            // Passes false because contact was already recorded at the start of this call.
            return CheckStatus(false);

        }



        /// <summary>
        /// Retrieves the current communication status.
        /// </summary>
        public CommunicationStatus CheckStatus()
        {
            // A status poll counts as contact, so it updates the last-communication time and
            // raises CommunicationPeerMadeContact.
            return CheckStatus(true);
        }

        private CommunicationStatus CheckStatus(bool updateTimeLastCommunication)
        {

            if (updateTimeLastCommunication)
            {
                this.m_timeOfLastCommunication = DateTime.UtcNow;
                OnCommunicationPeerMadeContact(this.m_timeOfLastCommunication);
            }

            CommunicationStatus returnStatus;
            // Blocks while an acknowledgement's transaction is still open, so a caller does not
            // read a ProcessedID whose transaction is still pending.
            binarySem.WaitOne();
           
            lock (this)
            {
                // Takes the received and processed IDs together under the instance lock, so the
                // pair is read at one point in time.
                returnStatus = new CommunicationStatus(m_receievedID, m_processedID);
            }

            binarySem.Release();

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("CheckStatus: controller({0}) receivedID({1}) processedID({2}) updateTimeLastCommunication({3})",
                             this.m_controllerID, returnStatus.ReceivedID, returnStatus.ProcessedID, updateTimeLastCommunication);
            }
            
           

            return returnStatus;
        }




        /// <summary>
        /// Acknowledges that the current package has finished processing
        /// </summary>
        /// <param name="sequenceID"></param>
        public void AcknowledgeProcessComplete(Int32 sequenceID)
        {
            // The semaphore is taken first and the instance lock second, the same order used by
            // CheckStatus and RunDiagnostics.
            binarySem.WaitOne();
            bool releasedSemaphore = false;
            lock (this)
            {
                try
                {

                    // Only the next ID in sequence is accepted. With ProcessedID 7, acknowledging
                    // 8 proceeds, while 7 or 9 raises the out-of-order count and throws
                    // PackageProcessedOutOfOrderException with ExpectedSequenceID 8.
                    if (sequenceID == m_processedID + 1)
                    {
                        this.ConsecutivePackageOutOfOrderErrors = 0;

                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("AcknowledgeProcessComplete: controller({0}) sequenceID({1}) processedID({2})",
                                this.m_controllerID, sequenceID, this.m_processedID);
                        }


                        // Saved before any change, so an aborted or failed transaction can put the
                        // counters back.
                        SaveMemento();
                        try
                        {
                            TransactionOptions options = new TransactionOptions();

                            options.IsolationLevel = IsolationLevel.ReadCommitted;

                            // Required joins the caller's ambient transaction if there is one. In
                            // that case the completion handler, and so the semaphore release,
                            // waits for that outer transaction to finish.
                            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, options))
                            {
                                // From this point the finally below no longer releases the
                                // semaphore; the transaction's completion handler takes over the
                                // release.
                                releasedSemaphore = true;
                                // TransactionCompleted later reads the final status from this
                                // clone and then disposes it.
                                Transaction adjustedTransaction = Transaction.Current.Clone();
                                transactions[adjustedTransaction] = adjustedTransaction;

                                Transaction.Current.TransactionCompleted += new TransactionCompletedEventHandler(TransactionCompleted);

                                // Incremented inside the transaction, so the persisted status
                                // carries the new value. If the transaction aborts, the completion
                                // handler puts the old value back.
                                m_processedID = m_processedID + 1;

                                if (logger.IsDebugEnabled)
                                {
                                    logger.DebugFormat("AcknowledgeProcessComplete: controller({0}) persisting acknowledgement to the DB sequenceID({1}) processedID({2})",
                                                        this.m_controllerID, sequenceID, this.m_processedID);
                                }

                                m_dataProvider.PersistTransmissionControllerStatus(this, false);

                                // Without Complete, disposing the scope rolls the transaction
                                // back, and the completion handler then restores the memento.
                                scope.Complete();
                            }
                        }
                        catch (Exception)
                        {
                            // Restores the counters at once on any failure, then rethrows. The
                            // completion handler may restore them again from the same memento.
                            RestoreMemento();                            
                            throw;
                        }
                    }
                    else
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("AcknowledgeProcessComplete: controller({0}) Rejecting acknowledgement because it is out of sequence sequenceID({1}) processedID({2})",
                                        this.m_controllerID, sequenceID, this.m_processedID);
                        }

                        this.ConsecutivePackageOutOfOrderErrors++;
                       
                        // Throwing inside the try still runs the finally, which releases the
                        // semaphore because it was never handed over.
                        throw new PackageProcessedOutOfOrderException()
                        {
                            CurrentSequenceID = sequenceID,
                            ExpectedSequenceID = this.m_processedID + 1,
                        };
                    }
                }
                finally
                {
                    if (!releasedSemaphore)
                    {
                        binarySem.Release();
                    }
                }
            }


        }




        public void Dispose()
        {

        }

        /// <summary>
        /// Overwrites the single memento, so only the latest acknowledgement can be rolled back.
        /// ReceivedID is not copied.
        /// </summary>
        private void SaveMemento()
        {
            memento = new TransmissionControllerMemento();
            memento.AckProcessedID = this.AckProcessedID;
            memento.AckReceivedID = this.AckReceivedID;
            memento.MaxPackageID = this.MaxPackageID;
            memento.ProcessedID = this.ProcessedID;
        }

        /// <summary>
        /// Puts back AckProcessedID, AckReceivedID and ProcessedID. MaxPackageID and ReceivedID
        /// keep their current values.
        /// </summary>
        private void RestoreMemento()
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("RestoreMemento: controller({0}) AckProcessedID({1}) AckReceivedID({2}) MaxPackageID({3}) ProcessedID({4}) ",
                                    m_controllerID, memento.AckProcessedID, memento.AckReceivedID, memento.MaxPackageID, memento.ProcessedID);
            }

            this.AckProcessedID = memento.AckProcessedID;
            this.AckReceivedID = memento.AckReceivedID;
            this.ProcessedID = memento.ProcessedID;
        }








        /// <summary>
        /// Checks that the controller status can still be persisted.
        /// </summary>
        public bool RunDiagnostics()
        {
            // Returns true only when the status is persisted and the transaction commits. Any
            // exception is logged at debug level and produces false.
            bool isAlive = false;
            binarySem.WaitOne();
            lock (this)
            {
                try
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("RunDiagnostics: controller({0}) PersistTransmissionControllerStatus", m_controllerID);
                    }
                    // RequiresNew runs the write in its own transaction, separate from any ambient
                    // one, so the result reflects this write alone.
                    using (TransactionScope scope = new TransactionScope(TransactionScopeOption.RequiresNew))
                    {
                        m_dataProvider.PersistTransmissionControllerStatus(this, false);
                        scope.Complete();
                    }
                    isAlive = true;
                }
                catch (Exception ex)
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("RunDiagnostics: controller({0}) ex({1})", m_controllerID, ex);
                    }
                }
                finally
                {
                    // Released in the finally here, unlike in an acknowledgement, because no
                    // transaction is left pending.
                    binarySem.Release();
                }
            }
            return isAlive;
        }

        /// <summary>
        /// Number of refusals in a row since the last admitted batch.
        /// </summary>
        private int numberOfFailedPackageAdmissionAttempts;
        /// <summary>
        /// Number of times in a row a batch with the same first sequence ID has arrived again; 0
        /// for a new batch.
        /// </summary>
        private int numberOfTimesTheSamePackageHasBeenSent;
        /// <summary>
        /// ProcessedID as it was when the current batch was first resent; 0 until a resend is seen.
        /// </summary>
        private int processPackagedIDSinceLastTimeReceivedData;

        private TransmissionControllerMemento memento;
        private int m_controllerID;




        public int ControllerID
        {
            get { return m_controllerID; }
            set { m_controllerID = value; }
        }

        private ITransmissionControllerDataProvider m_dataProvider;
        internal ITransmissionControllerDataProvider DataProvider
        {
            get { return m_dataProvider; }
        }

        private ICommunicationPeer m_peer;
        private ISerializer m_serializer;
        private IDataReceiver m_dataReceiver;
        /// <summary>
        /// Set to true by the constructor.
        /// </summary>
        private Boolean m_shouldDeserialize;

        public Boolean ShouldDeserialize
        {
            get { return m_shouldDeserialize; }
            set { m_shouldDeserialize = value; }
        }



        private DateTime m_timeOfLastCommunication;
        /// <summary>
        /// Set to UTC time by ReceiveData and by the public CheckStatus.
        /// </summary>
        public DateTime TimeOfLastCommunication
        {
            get { return m_timeOfLastCommunication; }
        }
       

        /// <summary>
        /// semaphore that limits send/receive/commit/transaction/rollback - any database modification
        /// </summary>
        private Semaphore binarySem;
        private Boolean m_isConnectionUp;
        /// <summary>
        /// Whether or not the connection to the remote endpoint is up.
        /// </summary>
        public Boolean IsConnectionUp
        {
            get { return m_isConnectionUp; }
            set
            {
                m_isConnectionUp = value;
            }
        }


        private int m_maxPackageID;
        /// <summary>
        /// Overwritten from each incoming envelope's CurrentMaxPackageID. It is saved in the
        /// memento, but RestoreMemento does not restore it.
        /// </summary>
        public int MaxPackageID
        {
            get { return m_maxPackageID; }
            set
            {
                m_maxPackageID = value;
            }
        }

        private Int32 m_ackReceivedID;
        public Int32 AckReceivedID
        {
            get { return m_ackReceivedID; }
            set
            {
                m_ackReceivedID = value;
            }
        }

        private Int32 m_ackProcessedID;
        public Int32 AckProcessedID
        {
            get { return m_ackProcessedID; }
            set
            {
                m_ackProcessedID = value;
            }
        }

        private Int32 m_processedID;
        /// <summary>
        /// Highest sequence ID acknowledged in order. Both the admission rule and
        /// AcknowledgeProcessComplete expect ProcessedID + 1 next.
        /// </summary>
        public Int32 ProcessedID
        {
            get { return m_processedID; }
            set
            {
                m_processedID = value;
            }
        }

        private Int32 m_receievedID;
        /// <summary>
        /// Last sequence ID handed to the receiver. It can run ahead of ProcessedID while
        /// acknowledgements are pending.
        /// </summary>
        public Int32 ReceivedID
        {
            get { return m_receievedID; }
            set
            {
                m_receievedID = value;
            }
        }
    }

    /// <summary>
    /// Information needed to create a Communication availability changed event.
    /// </summary>
    public class CommunicationAvailabilityChangedEventArgs : EventArgs
    {


        private bool isConnectionUp;

        /// <summary>
        /// whetehr or not the connection is availabl.
        /// </summary>
        public bool IsConnectionUp
        {
            get { return isConnectionUp; }
            set { isConnectionUp = value; }
        }

        private Exception exception;

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        /// <summary>
        /// Creates a new CommunicationAvailabilityChangedEventArgs Object.
        /// </summary>
        /// <param name="isConnectionUp"></param>
        /// <param name="exception"></param>
        public CommunicationAvailabilityChangedEventArgs(Boolean isConnectionUp, Exception exception)
        {
            this.isConnectionUp = isConnectionUp;
            this.exception = exception;
        }

    }

    /// <summary>
    /// Event args to the communication data changed event.
    /// </summary>
    public class CommunicationPeerMadeContactEventArgs : EventArgs
    {


        private DateTime timeOfLastCommunication;

        public DateTime TimeOfLastCommunication
        {
            get { return timeOfLastCommunication; }
            set { timeOfLastCommunication = value; }
        }


        /// <summary>
        /// Creates a new CommunicationPeerMadeContactEventArgs object.
        /// </summary>
        /// <param name="timeOfLastCommunication"></param>
        public CommunicationPeerMadeContactEventArgs(DateTime timeOfLastCommunication)
        {
            this.timeOfLastCommunication = timeOfLastCommunication;
        }
    }



    /// <summary>
    /// Event args for the OutOfSyncConditionDetectedEvent
    /// </summary>
    public class OutOfSyncConditionDetectedEventArgs : EventArgs
    {

        /// <summary>
        /// Creates a new OutOfSyncConditionDetectedEventArgs object.
        /// </summary>
        /// <param name="condition"></param>
        public OutOfSyncConditionDetectedEventArgs(OutOfSyncCondition condition)
        {
            this.condition = condition;
        }

        private OutOfSyncCondition condition;

        public OutOfSyncCondition Condition
        {
            get { return condition; }
            set { condition = value; }
        }
    }


    public class CommunicationDisruptionDetectedEventArgs : EventArgs
    {



        private string lastError;
        public string LastError
        {
            get { return lastError; }
            set { lastError = value; }
        }

        /// <summary>
        /// Carries the last error message, or an empty string when that error was more than ten
        /// packages older than the batch.
        /// </summary>
        public CommunicationDisruptionDetectedEventArgs(string lastError)
        {
            this.lastError = lastError;
        }
    }


    /// <summary>
    /// Thrown by AcknowledgeProcessComplete with the rejected ID and the ID it expected, which is
    /// ProcessedID + 1.
    /// </summary>
    public class PackageProcessedOutOfOrderException : ApplicationException
    {
        public Int32 CurrentSequenceID { get; set; }
        public Int32 ExpectedSequenceID { get; set; }
    }


  
}

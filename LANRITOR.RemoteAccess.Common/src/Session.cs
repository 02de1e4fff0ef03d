/*
 * Extends the session data with the live transfer channels used while a session runs.
 * CreateTransferChannels builds two TransferChannels that point at each other, plus one
 * HttpTransferChannel, and it must run before the channel properties are used, because they start
 * as null. Close marks the session Disconnected once, records why, closes the linked channels and
 * flags the HTTP channel as closed. Close runs under a lock, so concurrent calls do not both do
 * the work.
 */
using System;
using System.Runtime.Serialization;

namespace LANRITOR.RemoteAccess.Common
{
    [Serializable]
    [DataContract(Namespace = "http://LANRITOR.RemoteAccess.Common/6.2/")]
    public class Session : SessionBase
    {
        private TransferChannel siteGeneratedDataChannel = null;
        private TransferChannel techGeneratedDataChannel = null;
        private HttpTransferChannel httpChannel = null;

        #region Public Properties
        public TransferChannel SiteGeneratedDataChannel
        {
            get { return this.siteGeneratedDataChannel; }
            set { this.siteGeneratedDataChannel = value; }
        }

        public TransferChannel TechGeneratedDataChannel
        {
            get { return this.techGeneratedDataChannel; }
            set { this.techGeneratedDataChannel = value; }
        }

        public HttpTransferChannel HttpChannel
        {
            get { return httpChannel; }
            set { httpChannel = value; }
        }

        #endregion

        private object syncRoot = new object();

        public Session()
        {
        }
        
        /// <summary>
        /// Each channel is set as the other's LinkedChannel, so data generated on one side can be
        /// handed to the matching channel. Calling this again replaces all three channels.
        /// </summary>
        public void CreateTransferChannels()
        {
            this.techGeneratedDataChannel = new TransferChannel();
            this.siteGeneratedDataChannel = new TransferChannel();
            this.techGeneratedDataChannel.LinkedChannel = siteGeneratedDataChannel;
            this.siteGeneratedDataChannel.LinkedChannel = techGeneratedDataChannel;
            httpChannel = new HttpTransferChannel();
        }

        #region Public Functions

        public void Close(TerminationReason terminationReasonCode, string terminationReason)
        {
            // Deserialization does not run field initializers, so syncRoot can be null. This call
            // installs a lock object only when the field is still null, and it cannot swap out one
            // that another thread already uses.
            System.Threading.Interlocked.CompareExchange(ref this.syncRoot, new object(), null);
            lock (this.syncRoot)
            {
                // The status check makes Close run once. A second call finds the session
                // Disconnected and leaves the first reason, code and end time in place.
                if (this.status != ConnectionStatus.Disconnected)
                {
                    this.status = ConnectionStatus.Disconnected;
                    this.terminationReason = terminationReason;
                    this.terminationReasonCode = terminationReasonCode;
                    // With time tracking on, the end time is UTC. With it off, TimeEnded is
                    // cleared to null rather than left at any earlier value.
                    if (SupportsTimeTracking)
                        this.timeEnded = DateTime.UtcNow;
                    else
                        this.TimeEnded = null;

                    if (techGeneratedDataChannel != null)
                        techGeneratedDataChannel.Close(terminationReasonCode);
                    if (siteGeneratedDataChannel != null)
                        siteGeneratedDataChannel.Close(terminationReasonCode);

                    // Only the flag is set here. HttpTransferChannel.Close also signals its
                    // request event, but this does not, and GetResponse copies the flag into each
                    // message it returns.
                    if (httpChannel != null)
                        httpChannel.ChannelClosed = true;
                }
            }
        }

        #endregion
    }
}

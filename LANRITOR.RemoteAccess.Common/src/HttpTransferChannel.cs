using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;

namespace LANRITOR.RemoteAccess.Common
{
    /// <summary>
    /// Pairs requests from the viewer with responses from the service by transaction Guid. Every
    /// posted request is tracked in both buffers until its response is taken or it is dequeued.
    /// </summary>
    [Serializable]
    public class HttpTransferChannel
    {
        private ManualResetEvent requestHasArrivedEvent;
        private Dictionary<Guid, SoapTransferMessage> requestBuffer;
        private Dictionary<Guid, SoapTransferMessage> responseBuffer;

        private bool channelClosed;

        #region Public Properties

        public bool ChannelClosed
        {
            get { return channelClosed; }
            set { channelClosed = value; }
        }

        #endregion

        #region Constructors

        public HttpTransferChannel()
        {
            this.requestHasArrivedEvent = new ManualResetEvent(false);
            this.requestBuffer = new Dictionary<Guid, SoapTransferMessage>();
            this.responseBuffer = new Dictionary<Guid, SoapTransferMessage>();
        }
        #endregion

        #region Close Implementation
        /// <summary>
        /// Setting the event wakes any thread blocked in GetRequest, so it returns promptly instead
        /// of waiting out its 25 second timeout.
        /// </summary>
        public void Close()
        {
            channelClosed = true;
            this.requestHasArrivedEvent.Set();
        }
        #endregion

        #region Response Handling

        // called by the SessionService to deposit a response to a specific 
        // txGuid (transaction Guid) into a shared buffer (responseBuffer)
        // that is read by a different thread.
        //
        // Once the response has been added to this "return at will"
        // buffer, the thread fires off an AutoResetEvent
        // on the object that the response buffer.
        
        public void PostResponse(Guid txGuid, byte[] response)
        {
            // Throws KeyNotFoundException if txGuid was never posted or its response was already
            // taken.
            SoapTransferMessage message;
            lock (this.responseBuffer) message = this.responseBuffer[txGuid];
            message.Body = response;
            message.ItemArrivedEvent.Set();
        }

        // Returns a response for a specific transaction Guid, where
        // that response has been added to the response buffer by the service
        // thread. 
        //
        // GetResponse is called by the main handler
        // (process the SOAP action) thread and is used to synchronize
        // with the request emitted from the ActiveX control:  a thread
        // will send a request off to the remote endpoint through the control
        // Java VM and this method provides a framework for the thread to wait
        // synchronously for the response.
        
        public SoapTransferMessage GetResponse(Guid txGuid)
        {
            // Waits at most 2 minutes, that is 120000 ms. On timeout it returns null and the entry
            // is removed from responseBuffer.
            SoapTransferMessage pending;
            lock (this.responseBuffer) pending = this.responseBuffer[txGuid];
            if (pending.ItemArrivedEvent.WaitOne((int)TimeSpan.FromMinutes(2).TotalMilliseconds))
            {
                pending.ChannelClosed = ChannelClosed;
                lock (this.responseBuffer)
                {
                    this.responseBuffer.Remove(txGuid);
                }
                return pending;
            }
            else
            {
                lock (this.responseBuffer)
                {
                    this.responseBuffer.Remove(txGuid);
                }
                return null;
            }
        }
        #endregion

        #region Request Handling

        // PostRequest is called by the thread that asynchronously
        // receives packets from the ActiveX Control - as the packets
        // become parsed into SOAP requests by PacketSink, PostRequest
        // is called on the new SOAP request to place the request in 
        // the request buffer and fires off an AutoResetEvent on the 
        // buffer so that another thread the reads these SOAP requests
        // can quickly process them.
        public System.Guid PostRequest(SoapTransferMessage requestMessage)
        {
            // A fresh Guid per request keys both buffers. The caller uses the returned Guid to
            // collect the response.
            requestMessage.TransactionGuid = Guid.NewGuid();
            requestMessage.ItemArrivedEvent = new AutoResetEvent(false);

            // The request goes into responseBuffer first, so it is already present when a consumer
            // dequeues it and calls PostResponse.
            lock (this.responseBuffer) this.responseBuffer.Add(requestMessage.TransactionGuid, requestMessage);
            lock (this.requestBuffer) this.requestBuffer.Add(requestMessage.TransactionGuid, requestMessage);
            this.requestHasArrivedEvent.Set();
            return requestMessage.TransactionGuid;
        }

        // GetRequest is called by the thread that got a SOAP action
        // from the remote endpoint (the session viewer program).  Once the SOAP
        // request is handed off here, it is immediately serviced by the SessionService
        // thread.
        public SoapTransferMessage GetRequest()
        {
            // The event is reset only when nothing is queued. This keeps a request posted before
            // this call from being missed, and lets an event set by Close stay set.
            if (!RequestWaiting() && !channelClosed)
                requestHasArrivedEvent.Reset();
            // A signal can arrive while the buffer is empty, for example after Close, so the count
            // check under the lock returns null in that case.
            if (requestHasArrivedEvent.WaitOne(25000, true))
            {
                SoapTransferMessage firstRequest;
                lock (this.requestBuffer)
                {
                    if (this.requestBuffer.Count == 0)
                        return null;
                    // Dictionary enumeration order is not guaranteed to match insertion order, so
                    // requests are not strictly first in, first out.
                    firstRequest = this.requestBuffer.Values.First();
                    this.requestBuffer.Remove(firstRequest.TransactionGuid);
                }
                return firstRequest;
            }
            else
            {
                return null;
            }
        }
        private bool RequestWaiting()
        {
            lock (this.requestBuffer)
            {
                return this.requestBuffer.Count > 0;
            }
        }
        #endregion
    }
}

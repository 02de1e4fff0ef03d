/*
 * Two instances joined through LinkedChannel form an in-memory duplex pipe: Send on one enqueues
 * into the other, and Receive drains its own queue once the arrival event fires. Close marks a
 * channel closed and signals the event, so a Receive waiting on it returns at once with the closed
 * flag set.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Collections;

namespace LANRITOR.RemoteAccess.Common
{
	/// <summary>
	/// Summary description for TransferChannel.
	/// </summary>
    [Serializable]
    public class TransferChannel
	{
        #region Class Methods

        /// <summary>
        /// Closed Channel method
        /// </summary>
        public void Close(TerminationReason terminationReason)
        {
            this.channelClosed = true;
            this.terminationReason = terminationReason;
            // Wakes a waiting Receive even though no data was queued.
            this.dataHasArrivedEvent.Set();
        }

        /// <summary>
        /// Putdata method
        /// </summary>
        /// <param name="data"></param>
        public void PutData(byte[] data)
        {
            // The queue is synchronized, so producer and consumer threads can share it without
            // further locking.
            this.dataBuffer.Enqueue(data);
            this.dataHasArrivedEvent.Set();
        }

        /// <summary>
        /// Receive method
        /// </summary>
        /// <param name="closed"></param>
        /// <param name="terminationReason"></param>
        /// <returns></returns>
        public byte[][] Receive(out bool closed,out TerminationReason terminationReason)
        {
            // Waits up to one second. On timeout it returns null but still reports the current
            // closed state, so callers keep polling in a loop.
            if (!dataHasArrivedEvent.WaitOne(1000, false))
            {
                closed = channelClosed;
                terminationReason = this.terminationReason;
                return null;
            }

            // One slot more than the queue held, so an item enqueued during the copy can still
            // fit. Unused slots stay null, and after Close with nothing queued the result is a
            // single null entry.
            int elementCount = this.dataBuffer.Count + 1;
            byte[][] receivedData = new byte[elementCount][];
            int index = 0;
            while (index < elementCount && this.dataBuffer.Count > 0)
            {
                receivedData[index++] = (byte[])this.dataBuffer.Dequeue();
            }
            closed = channelClosed;
            terminationReason = this.terminationReason;
            return receivedData;
        }

        /// <summary>
        /// Send method
        /// </summary>
        /// <param name="data"></param>
        public void Send(byte[] data)
        {
            // Data sent to a closed peer is dropped silently. LinkedChannel must be set before the
            // first Send.
            if (this.LinkedChannel.ChannelClosed)
                return;
            this.LinkedChannel.PutData(data);
        }
        #endregion

        #region Class Properties

        /// <summary>
        /// LinkedChannel property
        /// </summary>
        public TransferChannel LinkedChannel
        {
            get
            {
                return this.linkedChannel;
            }
            set
            {
                this.linkedChannel = value;
            }
        }

        /// <summary>
        /// ChannelClosed property
        /// </summary>
        public bool ChannelClosed
        {
            get
            {
                return this.channelClosed;
            }
        }
        #endregion

        #region Class Declarations

        private TransferChannel linkedChannel;
        private bool channelClosed;
        /// <summary>
        /// One signal can cover several PutData calls, which is why Receive drains everything
        /// queued.
        /// </summary>
        private AutoResetEvent dataHasArrivedEvent = new AutoResetEvent(false);
        private TerminationReason terminationReason;

        private Queue dataBuffer = Queue.Synchronized(new Queue());
        #endregion
    }
}

/*
 * Links a local socket to an IHttpRasServiceWrapper using two background threads: one feeds socket
 * reads into Send, the other writes each received array to the socket. Both loops poll a shared
 * stop event between iterations. Any end or error on either side goes to CloseSession, which acts
 * only once: it sets the event, closes the wrapper and raises OnDataExchangeEnded with the socket.
 * The started event is raised synchronously inside StartExchange, so handlers must be attached
 * before calling it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Net.Sockets;
using System.IO;
using log4net;
using System.Reflection;

namespace LANRITOR.RemoteAccess.Common
{
    public class SocketHttpDataExchanger
    {
        /* Private */
        private Socket socket;
        private RemoteService service;
        /// <summary>
        /// Largest chunk taken from the socket per read; each chunk is forwarded as one frame.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 65536;
        /// <summary>
        /// Set by CloseSession. The loops check it only between iterations, so a thread blocked in
        /// a socket or wrapper call keeps waiting until that call returns or fails.
        /// </summary>
        private ManualResetEvent stopRequestedEvent = new ManualResetEvent(false);

        /* Services */
        private IHttpRasServiceWrapper rasService;

        /* Data */
        private bool isClosed;
        /// <summary>
        /// Lets CloseSession run its work only once; CloseSession sets it under lock(this).
        /// </summary>
        public bool IsClosed
        {
            get { return isClosed; }
            set { isClosed = value; }
        }

        public event EventHandler<SessionEventArgs> OnDataExchangeStarted;
        public event DataExchangeEndedHandler OnDataExchangeEnded;

        public Guid SessionGuid { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="sessionGuid">The session id</param>
        /// <param name="socket">The socket</param>
        /// <param name="service">Remote Services</param>
        /// <param name="rasServiceWrapper">HTTP wapper to the Ras service</param>
        public SocketHttpDataExchanger(Guid sessionGuid, Socket socket,
            RemoteService service, IHttpRasServiceWrapper rasServiceWrapper)
        {
            // Only stores the parts; no thread starts until StartExchange.
            this.SessionGuid = sessionGuid;
            this.socket = socket;
            this.service = service;

            this.rasService = rasServiceWrapper;
        }

        /// <summary>
        /// Starts the WCF Channel and Stream Handlers
        /// </summary>
        public void StartExchange()
        {
            // Background threads do not keep the process alive on their own.
            Thread sendDataToSocketThread = new Thread(SendDataToSocket);
            sendDataToSocketThread.IsBackground = true;
            sendDataToSocketThread.Name = "SendDataToSocket";

            Thread sendDataToWcfThread = new Thread(SendDataToWcf);
            sendDataToWcfThread.IsBackground = true;
            sendDataToWcfThread.Name = "SendDataToWcf";

            sendDataToSocketThread.Start();
            sendDataToWcfThread.Start();

            // Raised on the caller's thread after both threads have started, so data may already
            // be flowing when handlers see it.
            FireSessionStarted(new SessionEventArgs(SessionGuid, ConnectionStatus.Connected, TerminationReason.UnknownOrNoError));
        }

        /// <summary>
        /// Stops the exchanging of data
        /// </summary>
        public void StopExchange(TerminationReason error, string reason)
        {
            // Reported as Disconnected with the given reason. Has no effect once the session has
            // already closed.
            this.CloseSession(ConnectionStatus.Disconnected, error, reason);
        }

        /// <summary>
        /// Sends the Socket Data To WCF.
        /// </summary>
        private void SendDataToWcf()
        {
            int recBytes = 0;
            int sendBytes = 0;
            byte[] recBuf = null;
            bool receivingSocket = false;

            try
            {
                // The 1 ms wait only polls the stop event; the real blocking happens in
                // socket.Receive.
                while (!stopRequestedEvent.WaitOne(1, false))
                {
                    recBytes = 0;
                    recBuf = null;
                    sendBytes = MAX_BUFFER_SIZE;
                    recBuf = new byte[MAX_BUFFER_SIZE];
                    receivingSocket = true;
                    // Returns 0 only when the remote side has shut down its sending, which ends
                    // the session as EndOfSocketReached.
                    recBytes = socket.Receive(recBuf, sendBytes, SocketFlags.None);
                    receivingSocket = false;
                    if (recBytes == 0)
                    {
                        this.CloseSession(ConnectionStatus.Disconnected, TerminationReason.EndOfSocketReached, "End of socket reached");
                        break;
                    }

                    // An exact-size copy matters because Send builds the frame header from the
                    // array length: 1,200 bytes read go out as a 1,200-byte frame, not a
                    // 65,536-byte one.
                    byte[] buffer = new byte[recBytes];
                    Array.Copy(recBuf, 0, buffer, 0, recBytes);

                    rasService.Send( buffer );
                }
            }
            catch (SessionClosedException ex)
            {
                // The wrapper's termination reason and message are passed through unchanged.
                this.CloseSession(ConnectionStatus.Disconnected, ex.TerminationReason, ex.Message);
            }
            catch (System.Exception ex)
            {
                string errMsg;

                // The flag is still true only if socket.Receive threw, which tells which side
                // failed.
                if (receivingSocket)
                {
                    logger.Error(string.Format("Error receiving data from remote socket. {0}", ex.ToString()));
                    errMsg = string.Format("Error receiving data from remote socket {0}", ex.Message);

                    // Let's the buffer empties before closing the connection
                    Thread.Sleep(1000);

                    CloseSession(ConnectionStatus.Error, TerminationReason.SocketClosed, errMsg);
                }
                else
                {
                    logger.Error(string.Format("Error sending data to the Service Center. {0} ", ex.ToString()));
                    errMsg = string.Format("Error sending data to the Service Center. {0}", ex.Message);

                    CloseSession(ConnectionStatus.Error, TerminationReason.WcfError, errMsg);
                }
            }
        }

        /// <summary>
        /// Sends the Service Channel data to Socket.
        /// </summary>
        private void SendDataToSocket()
        {
            byte[][] buffer;
            bool sendingToSocket = false;

            try
            {
                while (!stopRequestedEvent.WaitOne(1, false))
                {
                    buffer = null;
                    // Blocks until the wrapper yields data. A null result just starts the next
                    // iteration.
                    buffer = rasService.Receive();

                    if (buffer != null)
                    {
                        for (int i = 0; i < buffer.GetLength(0); i++)
                        {
                            // Stops at the first null or empty entry, so arrays with unused
                            // trailing slots are handled.
                            if (buffer[i] == null || buffer[i].Length == 0)
                                break;

                            sendingToSocket = true;
                            socket.Send(buffer[i]);
                            sendingToSocket = false;
                        }
                    }
                }
            }
            catch (SessionClosedException ex)
            {
                CloseSession(ConnectionStatus.Disconnected, ex.TerminationReason, ex.Message);
            }
            catch (SocketException ex)
            {
                string errMsg;
                if (sendingToSocket)
                {
                    // The code treats 10060 as a socket timeout, as the general handler's comment
                    // marks it. Other codes wait a second before closing; a timeout closes at
                    // once.
                    if (ex.ErrorCode != 10060)
                    {
                        Thread.Sleep(1000);
                    }

                    errMsg = string.Format("Error sending data to socket. {0}", ex.Message);
                    CloseSession(ConnectionStatus.Error, ex.ErrorCode == 10060 ? TerminationReason.SocketTimedOutFromRemoteDevice : TerminationReason.SocketClosed, errMsg);
                }
                else
                {
                    // A SocketException raised outside the socket write is charged to the service
                    // side as StreamError.
                    errMsg = string.Format("Error receiving data from the Service Center. {0}", ex.Message);
                    CloseSession(ConnectionStatus.Error, TerminationReason.StreamError, errMsg);
                }
            }
            catch (System.Exception ex)
            {
                string errMsg;
                if (sendingToSocket)
                {
                    logger.Error(string.Format("Error sending data to socket. {0} ", ex.ToString()));
                    errMsg = string.Format("Error sending data to socket. {0}", ex.Message);

                    // Let's the buffer empties before closing the connection
                    Thread.Sleep(1000);

                    if (ex is SocketException && (ex as SocketException).ErrorCode == 10060)  //Timeout
                        CloseSession(ConnectionStatus.Error, TerminationReason.SocketTimedOutFromRemoteDevice, errMsg);
                    else
                        CloseSession(ConnectionStatus.Error, TerminationReason.SocketClosed, errMsg);
                }
                else
                {
                    // Errors from the wrapper's Receive that are not SessionClosedException end up
                    // here as StreamError.
                    logger.Error(string.Format("Error receiving data from the Service Center. {0}", ex.ToString()));
                    errMsg = string.Format("Error receiving data from the Service Center. {0}", ex.Message);
                    CloseSession(ConnectionStatus.Error, TerminationReason.StreamError, errMsg);
                }
            }
        }

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Closes the Session. Thread safe.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="terminationReasonCode"></param>
        /// <param name="exceptionDetails"></param>
        private void CloseSession(ConnectionStatus status, TerminationReason terminationReasonCode, string exceptionDetails)
        {
            // The lock plus the IsClosed check mean only the first of several concurrent calls
            // raises the ended event, so its status and reason are the ones reported.
            lock (this)
            {
                if (false == IsClosed)
                {
                    IsClosed = true;
                    try
                    {
                        this.stopRequestedEvent.Set();
                    }
                    catch (System.Exception ex)
                    {
                        // Catch any exception - anyway we will close the session.
                        logger.ErrorFormat(
                            "{0} error closing. {1}",
                            this.SessionGuid,
                            ex.ToString());
                    }

                    // The socket is handed over still open; this class never closes it.
                    FireSessionEnded(new SessionEventArgs(SessionGuid, status,
                        terminationReasonCode, exceptionDetails), this.socket);
                }
            }
        }


        private void FireSessionStarted(SessionEventArgs e)
        {
            if (OnDataExchangeStarted != null)
                OnDataExchangeStarted(this, e);
        }

        private void FireSessionEnded(SessionEventArgs e, Socket socket)
        {
            try
            {
                // The wrapper's Close may throw by design (HttpWrapper's always throws
                // SessionClosedException), so any exception is ignored before the ended event is
                // raised.
                rasService.Close();
            }
            catch (System.Exception)
            {
            }

            if (OnDataExchangeEnded != null)
                OnDataExchangeEnded(this, e, socket);
        }
    }
}

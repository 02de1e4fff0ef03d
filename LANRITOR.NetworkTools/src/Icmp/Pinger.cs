/*
 * Pings single IPv4 hosts over one shared raw ICMP socket and lets many threads wait for replies
 * at once. StartPinger must run before Ping: it binds the socket and starts the background
 * ReceivePingReplies loop. Ping registers a PingResponse per address in a locked dictionary, sends
 * an echo only if no entry was pending, and blocks on it. The receive loop signals the pending
 * entry whose address matches a reply's source.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using log4net;

namespace LANRITOR.NetworkTools.Icmp
{
    public class Pinger
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Guards the static SequenceNumber, and inside Ping also guards building and sending the
        /// shared packet.
        /// </summary>
        private static object incrementLock = new object();
        private static short SequenceNumber = 0;

        private Socket pingSocket;
        private Dictionary<string, PingResponse> pingResponses;
        public Action<IcmpResponse> callBack;
        private byte[] icmpPacket;
        private int icmpPacketSize;
        private object startLock = new object();

        public bool IsStarted { get; set; }

        /// <summary>
        /// Wraps from 32766 back to 0: 32765 becomes 32766, and the next call gives 0. Ping calls
        /// this while already holding incrementLock, and Monitor allows the same thread to enter
        /// again.
        /// </summary>
        public static void IncrementSequenceNumber()
        {
            lock (incrementLock)
            {
                if (SequenceNumber >= 32766)
                {
                    SequenceNumber = 0;
                    return;
                }
                SequenceNumber++;
            }
        }

        public Pinger()
        {
            pingResponses = new Dictionary<string, PingResponse>();
        }

        public void StartPinger()
        {
            lock (startLock)
            {
                // This early return makes repeated starts harmless.
                if (IsStarted)
                    return;

                pingSocket = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);

                //Bind the socket to the IP address and an anonymous port. 
                EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    pingSocket.Bind(ep);
                }
                catch (Exception)
                {
                    // On a bind failure the socket is closed and the error rethrown, leaving
                    // IsStarted false.
                    pingSocket.Close();
                    throw;
                }

                Thread receiveThread = new Thread(new ThreadStart(ReceivePingReplies));
                receiveThread.IsBackground = true;
                receiveThread.Start();

                IsStarted = true;
            }
        }

        /// <summary>
        /// Returns true if a reply from ipAddress arrives within timeout. Concurrent calls for the
        /// same address share one entry and one echo, and only the caller that created the entry
        /// sends.
        /// </summary>
        public bool Ping(string ipAddress, TimeSpan timeout)
        {
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ipAddress), 0);

            bool alreadyRegistered;
            PingResponse response = AddPingResponse(ipAddress, out alreadyRegistered);

            if (!alreadyRegistered)
            {
                lock (incrementLock)
                {
                    IncrementSequenceNumber();
                    // icmpPacket is an instance field shared by concurrent callers, so it and the
                    // sequence number are used under the lock.
                    icmpPacket = IcmpForWindows.GetIcmpPacket(IcmpForWindows.IdentifierForWindows, SequenceNumber, out icmpPacketSize);

                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("Legacy - IcmpForWindows packet sent to {0} with id={1} and Seq={2}", ipAddress, IcmpForWindows.IdentifierForWindows, SequenceNumber);

                    pingSocket.SendTo(icmpPacket, icmpPacketSize, SocketFlags.None, ep);
                }
            }

            // A reply that lands before Wait starts still counts, because the semaphore keeps the
            // release.
            response.Wait(timeout);
            lock (pingResponses)
            {
                PingResponse current;
                // Removal is skipped if the entry has been replaced, so a newer caller's pending
                // entry survives.
                if (pingResponses.TryGetValue(ipAddress, out current) && current == response)
                    pingResponses.Remove(ipAddress);
            }

            return response.IsUp;
        }

        private PingResponse AddPingResponse(string ipAddress, out bool pingResponseAlreadyRegistered)
        {
            lock (pingResponses)
            {
                PingResponse response;
                if (pingResponses.TryGetValue(ipAddress, out response))
                {
                    pingResponseAlreadyRegistered = true;
                }
                else
                {
                    response = new PingResponse();
                    pingResponseAlreadyRegistered = false;
                    pingResponses.Add(ipAddress, response);
                }
                return response;
            }
        }

        /// <summary>
        /// Replies from addresses with no pending entry, such as late ones after removal, are
        /// dropped.
        /// </summary>
        private void SignalPingResponse(string ipAddress)
        {
            PingResponse response = null;
            lock (pingResponses)
            {
                pingResponses.TryGetValue(ipAddress, out response);
            }

            if (response != null)
                response.Signal();
        }

        private void ClearPingResponse(string ipAddress)
        {
            lock (pingResponses)
            {
                pingResponses.Remove(ipAddress);
            }
        }

        public void ReceivePingReplies()
        {
            try
            {
                while (true)
                {
                    Byte[] receiveData = new Byte[1024];
                    EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);

                    int bytes = pingSocket.ReceiveFrom(receiveData, ref remoteEP);

                    // Datagrams shorter than the IP header plus the ICMP header are ignored.
                    if (bytes < 24)
                        continue;

                    IcmpForWindows receive = new IcmpForWindows(receiveData, bytes);
                    if (receive.Type == 0)
                    {
                        if (receive.Code == 0)
                        {
                            if (logger.IsDebugEnabled)
                            {
                                string fromIp = ((IPEndPoint)remoteEP).Address.ToString();
                                logger.DebugFormat("Legacy - IcmpForWindows packet returned from {0} with id={1} and Seq={2}", fromIp, receive.Identifier, receive.SequenceNumber);
                            }

                            // Matching uses the source address only; identifier and sequence
                            // number are not checked.
                            SignalPingResponse(((IPEndPoint)remoteEP).Address.ToString());
                        }
                    }
                }
            }
            catch (SocketException)
            {
                // A socket error ends the loop and marks the pinger stopped, so the next
                // GetIcmpResponse starts a new socket.
                pingSocket.Close();
                IsStarted = false;
            }
            catch (Exception)
            {
                pingSocket.Close();
                IsStarted = false;
                throw;
            }
        }

        /// <summary>
        /// One-shot wait handle per pending address. Signal releases a semaphore whose maximum
        /// count is 1, and the first Wait records IsUp or TimedOut.
        /// </summary>
        private class PingResponse
        {
            private Semaphore semaphore;
            private object shouldWaitOnSemaphoreLock;
            private bool shouldWaitOnSemaphore;

            public bool IsUp { get; set; }

            public bool TimedOut { get; set; }

            public PingResponse()
            {
                IsUp = false;
                TimedOut = false;
                semaphore = new Semaphore(0, 1);
                shouldWaitOnSemaphoreLock = new object();
                shouldWaitOnSemaphore = true;
            }

            /// <summary>
            /// The lock lets waiters in one at a time. Only the first blocks on the semaphore, and
            /// later waiters return at once with its recorded result.
            /// </summary>
            public void Wait(TimeSpan timeout)
            {
                lock (shouldWaitOnSemaphoreLock)
                {
                    if (shouldWaitOnSemaphore)
                    {
                        if (semaphore.WaitOne(timeout))
                        {
                            IsUp = true;
                            TimedOut = false;
                        }
                        else
                        {
                            IsUp = false;
                            TimedOut = true;
                        }
                        shouldWaitOnSemaphore = false;
                    }
                }
            }

            public void Signal()
            {
                try
                {
                    // A second reply before the waiter takes the count would exceed the maximum of
                    // 1. The resulting exception is logged as a warning and ignored.
                    semaphore.Release();
                }
                catch (SemaphoreFullException)
                {
                    logger.Warn("Semaphore full exception on Pinger class");
                }
            }
        }
    }
}

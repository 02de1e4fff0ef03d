/*
 * Listens on UDP port 6996 for identity packets, remembers the latest endpoint seen for each
 * sending address and lets callers query a known device for its GUID. One shared instance binds
 * the socket and runs a background receive loop. That loop updates the endpoint list and completes
 * any waiting query for the sender's address. GetDeviceGuid looks the address up in that list,
 * registers a RequestState, sends an empty identity packet to the remembered endpoint and waits up
 * to five seconds for the loop to hand back a reply. Both collections are locked on themselves
 * because the loop and the callers use them from different threads.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using LANRITOR.Common.CompressionLibrary;



namespace LANRITOR.NetworkTools.MW
{
    public class MwDiscoveryServer
    {
        private Socket socket;
        /// <summary>
        /// One entry per sender address; a newer packet from the same address replaces the older
        /// entry, port included.
        /// </summary>
        private List<MwEndPoint> mwEndPoints;
        /// <summary>
        /// Pending queries keyed by the address's string form; there is at most one per address,
        /// and a later query overwrites an earlier one.
        /// </summary>
        private Dictionary<string, RequestState> requests;



        public event DeviceIdentityQueryReceivedEventHandler DeviceIdentityQueryReceived;



        public static readonly MwDiscoveryServer Instance = new MwDiscoveryServer();



        private MwDiscoveryServer()
        {
            requests = new Dictionary<string, RequestState>();
            mwEndPoints = new List<MwEndPoint>();

            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // Binding in the constructor means creating the instance throws if port 6996 is
            // already taken.
            socket.Bind(new IPEndPoint(IPAddress.Any, 6996));

            Thread myThread = new Thread(StartReceive);
            myThread.IsBackground = true;
            myThread.Start();
        }
        private void StartReceive()
        {
            EndPoint remoteEndPoint;
            byte[] buffer;
            object decompressedDatagram;
            DeviceIdentityPacket deviceIdentityPacket;
            string ipString;
            RequestState requestState;
            MwEndPoint mwEndPoint;
            int i;

            while (true)
            {
                remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                // A fresh 1024-byte buffer for each datagram; a receive error just moves on to the
                // next datagram.
                buffer = new byte[1024];

                try
                {
                    socket.ReceiveFrom(buffer, ref remoteEndPoint);
                }
                catch (Exception)
                {
                    continue;
                }

                try
                {
                    // Datagrams that don't deserialize are skipped.
                    decompressedDatagram = CompressionHelper.DecompressAndDeserialize(buffer);
                }
                catch (Exception)
                {
                    continue;
                }

                if (decompressedDatagram is DeviceIdentityPacket)
                {
                    deviceIdentityPacket = (DeviceIdentityPacket)decompressedDatagram;

                    ipString = ((IPEndPoint)remoteEndPoint).Address.ToString();
                    lock (requests)
                    {
                        // Any identity packet from that address completes the query, whether or
                        // not it answers the packet that was sent.
                        if (requests.ContainsKey(ipString))
                        {
                            requestState = requests[ipString];
                            requestState.DeviceIdentityPacket = deviceIdentityPacket;
                            requestState.Signal();
                        }
                    }

                    mwEndPoint = new MwEndPoint(((IPEndPoint)remoteEndPoint).Address, ((IPEndPoint)remoteEndPoint).Port);
                    mwEndPoint.DeviceGuid = deviceIdentityPacket.DeviceGuid;
                    mwEndPoint.IPAddresses = deviceIdentityPacket.IPAddresses;

                    lock (mwEndPoints)
                    {
                        i = 0;
                        foreach (MwEndPoint m in mwEndPoints)
                        {
                            // Matches on address only, so i ends at the matching index, or at
                            // Count when the address is new.
                            if (mwEndPoint.Address.Equals(m.Address))
                                break;

                            i++;
                        }

                        if (i == mwEndPoints.Count)
                            mwEndPoints.Add(mwEndPoint);
                        else
                            mwEndPoints[i] = mwEndPoint;
                    }
                }
            }
        }
        public Guid? GetDeviceGuid(string ipAddress)
        {
            MwEndPoint mwEndPoint;
            RequestState requestState;
            byte[] serializedAndCompressedDatagram;
            bool answered;
            RequestState existing;

            mwEndPoint = null;
            lock (mwEndPoints)
            {
                foreach (MwEndPoint m in mwEndPoints)
                {
                    if (m.Address.ToString() == ipAddress)
                    {
                        mwEndPoint = m;
                        break;
                    }
                }
            }

            // Only addresses that have already sent an identity packet can be queried.
            if (mwEndPoint == null)
                return null;



            requestState = new RequestState();
            lock (requests)
                requests[mwEndPoint.Address.ToString()] = requestState;
            serializedAndCompressedDatagram = CompressionHelper.SerializeAndCompress(new DeviceIdentityPacket());
            // Sends to the address and port last seen from that device.
            socket.SendTo(serializedAndCompressedDatagram, mwEndPoint);
            // True if a reply arrived within five seconds.
            answered = requestState.Wait();
            lock (requests)
            {
                // Removes the entry only if it still belongs to this call; a concurrent query for
                // the same address may have replaced it and must keep waiting.
                if (requests.TryGetValue(mwEndPoint.Address.ToString(), out existing) && existing == requestState)
                    requests.Remove(mwEndPoint.Address.ToString());
            }
            if (answered)
                return requestState.DeviceIdentityPacket.DeviceGuid;
            else
                return null;
        }
        protected void OnDeviceIdentityQueryReceived(DeviceIdentityPacket deviceIdentityPacket)
        {
            if (DeviceIdentityQueryReceived != null)
                DeviceIdentityQueryReceived(this, new DeviceIdentityQueryReceivedEventArgs(deviceIdentityPacket));
        }



        private class RequestState
        {
            private System.Threading.Semaphore semaphore;



            public DeviceIdentityPacket DeviceIdentityPacket { get; set; }



            public RequestState()
            {
                // Starts with no permit and allows at most one, so Wait blocks until the first
                // Signal.
                semaphore = new System.Threading.Semaphore(0, 1);
            }



            public bool Wait()
            {
                return semaphore.WaitOne(5000);
            }
            public void Signal()
            {
                try
                {
                    // A second reply arriving before Wait takes the permit would exceed the
                    // maximum of one; that exception is swallowed, so extra replies are dropped.
                    semaphore.Release();
                }
                catch (SemaphoreFullException)
                {
                }
            }
        }
        /// <summary>
        /// An endpoint that also carries the GUID and the address list reported in the device's
        /// last packet.
        /// </summary>
        class MwEndPoint : IPEndPoint
        {
            public List<string> IPAddresses { get; set; }
            public Guid? DeviceGuid { get; set; }



            public MwEndPoint(IPAddress ipAddress, int port)
                : base(ipAddress, port)
            {
            }
        }
    }
}

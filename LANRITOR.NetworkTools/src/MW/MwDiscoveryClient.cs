/*
 * Announces this device's identity packet over UDP to one peer on port 6996 and tracks whether
 * that peer answers. A single shared instance owns a UDP client on a system-chosen port.
 * EstablishConnection starts a background listener on first use, sends the packet, restarts a
 * 30-second keep-alive timer and waits five seconds. The listener marks the connection live and
 * replies with the stored packet whenever an identity packet arrives. The timer resends the packet
 * and clears the flag after a minute of silence.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using LANRITOR.Common.CompressionLibrary;



namespace LANRITOR.NetworkTools.MW
{
    public class MwDiscoveryClient
    {
        private Timer keepAliveTimer;
        private UdpClient client;
        private Thread listenerThread;
        private DeviceIdentityPacket deviceIdentityPacket;
        private string ipAddress;



        public bool ConnectionEstablished { get; set; }
        public DateTime LastCommunication { get; set; }



        /// <summary>
        /// The private constructor makes this the only instance, so all callers share one socket,
        /// one peer and one flag.
        /// </summary>
        public static readonly MwDiscoveryClient Instance = new MwDiscoveryClient();
        


        private MwDiscoveryClient()
        {
            // Port 0 lets the system pick a free local port.
            client = new UdpClient(0);
            ConnectionEstablished = false;
        }



        public bool EstablishConnection(DeviceIdentityPacket deviceIdentityPacket, string ipAddress)
        {
            Thread myThread;
            byte[] serializedAndCompressedDatagram;

            // Only the first call starts a listener; later calls just change the packet and the
            // peer that it uses.
            if (listenerThread == null)
            {
                myThread = new Thread(StartListening);
                myThread.IsBackground = true;
                myThread.Start();
                listenerThread = myThread;
            }

            this.deviceIdentityPacket = deviceIdentityPacket;
            this.ipAddress = ipAddress;
            serializedAndCompressedDatagram = CompressionHelper.SerializeAndCompress(deviceIdentityPacket);
            try
            {
                // A send failure is ignored; the timer sends again every 30 seconds.
                client.Send(serializedAndCompressedDatagram, serializedAndCompressedDatagram.Length, new IPEndPoint(IPAddress.Parse(ipAddress), 6996));
            }
            catch (SocketException)
            { }



            if (keepAliveTimer != null)
                keepAliveTimer.Dispose();
            keepAliveTimer = new Timer(KeepAliveTimerCallback, null, TimeSpan.FromSeconds(30), TimeSpan.FromSeconds(30));

            // Blocks the caller for five seconds so the listener has time to see a reply. The flag
            // is not cleared beforehand, so a true value from earlier contact is returned
            // unchanged.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(5));



            return ConnectionEstablished;
        }
        private void KeepAliveTimerCallback(object state)
        {
            byte[] serializedAndCompressedDatagram;

            serializedAndCompressedDatagram = CompressionHelper.SerializeAndCompress(deviceIdentityPacket);
            try
            {
                client.Send(serializedAndCompressedDatagram, serializedAndCompressedDatagram.Length, new IPEndPoint(IPAddress.Parse(ipAddress), 6996));
            }
            catch (SocketException)
            { }



            // LastCommunication starts at DateTime's default value, so before any reply arrives
            // this check always clears the flag.
            if (DateTime.UtcNow.Subtract(LastCommunication) > TimeSpan.FromMinutes(1))
                ConnectionEstablished = false;
        }
        public void StartListening()
        {
            IPEndPoint ipEndPoint;
            byte[] receivedDatagram;
            object decompressedDatagram;
            byte[] serializedAndCompressedDatagram;

            while (true)
            {
                try
                {
                    ipEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    receivedDatagram = client.Receive(ref ipEndPoint);
                    decompressedDatagram = CompressionHelper.DecompressAndDeserialize(receivedDatagram);

                    if (decompressedDatagram is DeviceIdentityPacket)
                    {
                        ConnectionEstablished = true;
                        LastCommunication = DateTime.UtcNow;

                        serializedAndCompressedDatagram = CompressionHelper.SerializeAndCompress(deviceIdentityPacket);
                        // Replies to the stored peer address, not to the address of the sender.
                        client.Send(serializedAndCompressedDatagram, serializedAndCompressedDatagram.Length, new IPEndPoint(IPAddress.Parse(ipAddress), 6996));
                    }
                }
                catch (Exception)
                { }
            }
        }
    }
}

/*
 * Finds which IPv4 hosts answer ICMP echo requests, in three ways. The first uses the framework
 * Ping class with a growing TTL. The second uses the shared Pinger for one host with retries. The
 * third uses a raw ICMP socket that sends one echo to every address in a list while a background
 * ReceivePingReplies thread collects echo replies. In list scans the sending side owns the socket:
 * it sends, sleeps so replies can arrive, then closes the socket, which ends the receive loop.
 * ThisMachineSubnets derives the mask and network address for each active Ethernet IPv4 address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Reflection;
using log4net;
using System.Net.NetworkInformation;
using System.Threading;
using LANRITOR.NetworkTools.Arp;
using System.Net;

namespace LANRITOR.NetworkTools.Icmp
{
    public class DefaultIcmpProvider : IIcmpProvider, IProtocolProvider
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        NetworkTools tools;
        static ArpProvider arpProvider;
        static Pinger pinger;

        /// <summary>
        /// Pinger and ArpProvider are static, so every DefaultIcmpProvider shares one ping socket,
        /// one receive thread and one pending-reply table.
        /// </summary>
        static DefaultIcmpProvider()
        {
            pinger = new Pinger();
            arpProvider = new ArpProvider();
        }

        public DefaultIcmpProvider()
        {
            tools = new NetworkTools();
        }

        /// <summary>
        /// Sends up to four echoes with TTL 1 to 4 and don't-fragment set, and returns the first
        /// success with its TTL as HopCount. For example, a host that first answers at TTL 3 gives
        /// HopCount 3. Returns null when all four fail, after at most four timeouts.
        /// </summary>
        public IcmpResponseWithHopCountAndLatency Ping(string ipAddress, int timeout)
        {
            using (Ping ping = new Ping())
            {

                byte[] buffer = ASCIIEncoding.ASCII.GetBytes("MW Ping from Example Corp");

                for (int i = 0; i < 4; i++)
                {
                    int hopCount = i + 1;
                    PingReply reply = ping.Send(ipAddress, timeout, buffer, new PingOptions(hopCount, true));
                    if (reply.Status == IPStatus.Success)
                    {
                        return new IcmpResponseWithHopCountAndLatency { HopCount = hopCount, Milliseconds = Convert.ToInt32(reply.RoundtripTime) };
                    }
                }

                return null;
            }

        }

        /// <summary>
        /// Returns an IcmpResponse on the first answered attempt, otherwise null. A retries value
        /// below 1 sends nothing.
        /// </summary>
        public IcmpResponse GetIcmpResponse(string ipAddress, int timeout, int retries)
        {
            int retry = 1;

            // StartPinger checks IsStarted again under its own lock, so concurrent callers cannot
            // start it twice.
            if (!pinger.IsStarted)
            {
                //We don't need to stop the pinger (unless the SocketHandle changes or closes, which should never happen!)
                pinger.StartPinger();
            }



            if (logger.IsDebugEnabled)
                logger.DebugFormat("Legacy - Sending ICMP packet to {0}", ipAddress);

            while (retry <= retries)
            {
                // Each attempt waits longer. With timeout 500 and retries 3 the waits are 500,
                // 1000 and 1500 ms, up to 3000 ms in all.
                if (pinger.Ping(ipAddress, TimeSpan.FromMilliseconds(timeout * retry)))
                {
                    if (logger.IsDebugEnabled)
                        logger.DebugFormat("Legacy - ICMP packet returned from {0}", ipAddress);

                    return new IcmpResponse { IPAddress = ipAddress };

                }
                retry++;
            }

            if (logger.IsDebugEnabled)
                logger.DebugFormat("Legacy - No ICMP packet returned from {0}", ipAddress);
            return null;

        }

        /// <summary>
        /// Returns the addresses from ips that sent an echo reply while the socket was open.
        /// Replies arriving after SendIcmpPackets finishes its five-second wait are lost.
        /// </summary>
        public List<IcmpResponse> GetIcmpResponses(List<string> ips)
        {
            // This raw ICMP socket is shared by the sending code on this thread and by the receive
            // thread.
            Socket host = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
            ReceivePingReplies receivePinReplies;
            Thread receiveThread;
            try
            {
                //Bind the socket to the IP address and an anonymous port. 
                EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
                host.Bind(ep);

                // Start the thread Receiving 
                receivePinReplies = new ReceivePingReplies(host, ips);
                receiveThread = new Thread(new ThreadStart(receivePinReplies.Receive));
                receiveThread.IsBackground = true;
                receiveThread.Start();

                // SendPackets
                SendIcmpPackets(host, ips);
            }
            finally
            {
                // Closing the socket makes the blocked ReceiveFrom throw, which ends the receive
                // loop so Join below returns.
                host.Close();
            }
            receiveThread.Join();

            // The receive thread has ended, so the list no longer changes once it is returned.
            return receivePinReplies.IcmpResponses;
        }

        /// <param name="checkArp">This is needed fo our network scanner since without, it'll send packets and just wait a bit, the arp table isn't finished when we send everything out</param>
        private Dictionary<string, ArpEntry> SendIcmpPackets(Socket host, List<string> ips, bool checkArp = false)
        {
            // Returns address-keyed ARP entries gathered while sending, or an empty dictionary
            // when checkArp is false.
            Dictionary<string, ArpEntry> dictionary = new Dictionary<string, ArpEntry>();

            int packetSize;
            // Id and Sequence Number can be anything. 
            // Just chose them so that it would be easy to know when we 
            // spot our packets in a Sniffer.
            Int16 id = 1;
            Int16 seqNo = 1;
            // One echo request with identifier 1 and sequence 1 is built once and reused, so every
            // target receives identical bytes.
            byte[] icmpPacket = IcmpForWindows.GetIcmpPacket(id, seqNo, out packetSize);
            int ipCounter = 0;

            foreach (var ipAddress in ips)
            {
                // IPAddress.Parse throws on a malformed entry, which ends the loop after packets
                // have already gone to earlier addresses.
                IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ipAddress), 0);

                if (logger.IsDebugEnabled)
                    logger.DebugFormat("Sending ICMP packet to {0} with id={1} and Seq={2}", ipAddress, id, seqNo);

                // Sends are asynchronous. Any error on completing a send is caught and ignored, so
                // one failing target does not stop the loop.
                host.BeginSendTo(icmpPacket, 0, packetSize, SocketFlags.None, ep, asyncResult =>
                {
                    try
                    {
                        host.EndSendTo(asyncResult);
                    }
                    catch
                    {

                    }
                }, null);

                ipCounter++;

                // After every 50 addresses the loop pauses 50 ms and writes the running count to
                // the console. For example, 120 addresses pause after the 50th and the 100th.
                if (ipCounter % 50 == 0)
                {
                    Thread.Sleep(50);
                    Console.WriteLine(ipCounter);
                }

                // With checkArp set, the ARP table is merged in after every 100th address and once
                // more after the final wait.
                if (checkArp && ipCounter % 100 == 0)
                {
                    UpdateArpDictionary(ref dictionary);

                    if (logger.IsDebugEnabled)
                        logger.Debug("Arp dictionary size = " + dictionary.Count);
                }
            }

            // The five-second wait gives replies time to reach the receive thread before the
            // caller closes the socket.
            Thread.Sleep(5000);

            if (checkArp)
                UpdateArpDictionary(ref dictionary);

            return dictionary;
           
        }

        /// <summary>
        /// Adds only addresses not yet present, so the first entry seen for an address is kept. A
        /// failure reading the table is logged and the scan continues.
        /// </summary>
        void UpdateArpDictionary(ref Dictionary<string, ArpEntry> arpDictionary)
        {
            try
            {
                var arpEntries = arpProvider.GetLocalArpTable();

                foreach (var arpEntry in arpEntries)
                {
                    if (!arpDictionary.ContainsKey(arpEntry.IPAddress))
                        arpDictionary[arpEntry.IPAddress] = arpEntry;
                }
            }
            catch (Exception ex)
            {
                logger.Error("GetLocalArpTable exception", ex);
            }
        }

        #region GetResponses wanting ARP Table

        /// <summary>
        /// Passes each matching reply to callBack on the receive thread while sending, and returns
        /// the ARP dictionary from SendIcmpPackets. Returns null if the raw socket cannot be
        /// created.
        /// </summary>
        public Dictionary<string, ArpEntry> GetIcmpResponses(List<string> ips, bool checkArp, Action<IcmpResponse> callBack)
        {
            Socket host = null;
            try
            {
                host = new Socket(AddressFamily.InterNetwork, SocketType.Raw, ProtocolType.Icmp);
            }
            catch (SocketException sx)
            {
                logger.ErrorFormat("GetIcmpResponses: ex({0}) ", sx.Message);
                return null;
            }

            //Bind the socket to the IP address and an anonymous port. 
            EndPoint ep = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                // A Bind failure still closes the socket in finally and then propagates.
                host.Bind(ep);

                // Start the thread Receiving 
                ReceivePingReplies receivePinReplies = new ReceivePingReplies(host, ips, callBack);
                // This thread is not joined. Closing the socket after the final wait ends it, and
                // callbacks can run until then.
                Thread receiveThread = new Thread(new ThreadStart(receivePinReplies.Receive));
                receiveThread.IsBackground = true;
                receiveThread.Start();

                // SendPackets
                return SendIcmpPackets(host, ips, checkArp);
            }
            finally
            {
                host.Close();
            }

        }

        #endregion

        /// <summary>
        /// Counts only adapters that are up and of Ethernet type, so other interface types such as
        /// wireless are skipped. It adds one entry per IPv4 unicast address.
        /// </summary>
        public List<SubnetInformation> ThisMachineSubnets()
        {
            List<SubnetInformation> list = new List<SubnetInformation>();

            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    foreach (UnicastIPAddressInformation uniCast in adapter.GetIPProperties().UnicastAddresses)
                    {
                        if (uniCast.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            UInt32 ipAddressAsInteger = ConvertIPAddressToUint(uniCast.Address.GetAddressBytes());
                            UInt32 subnet = ConvertIPAddressToUint(uniCast.IPv4Mask.GetAddressBytes());
                            logger.Info( String.Format("Address {0} (uint {1}), Subnet {2} (uint {3})", uniCast.Address, ipAddressAsInteger, uniCast.IPv4Mask, subnet));

                            UInt32 localAddr = (ipAddressAsInteger & subnet);

                            SubnetInformation info = new SubnetInformation(subnet, localAddr);
                            list.Add(info);
                        }
                    }
                }
            }

            return list;
        }

        private UInt32 ConvertIPAddressToUint(byte[] bytes)
        {
            UInt32 convertNum;
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes, 0, 4);
                convertNum = BitConverter.ToUInt32(bytes, 0);
            }
            else
            {
                convertNum = BitConverter.ToUInt32(bytes, 0);
            }
            return convertNum;
        }

        #region ReceivePingReplies Class

        /// <summary>
        /// Collects replies on its own thread. With a callBack it reports each reply as it arrives;
        /// otherwise it fills IcmpResponses, which only the two-argument constructor creates.
        /// </summary>
        private class ReceivePingReplies
        {
            private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

            public System.Action<IcmpResponse> callBack = null;
            public ReceivePingReplies(Socket socket, List<string> ipList, System.Action<IcmpResponse> callBack)
            {
                this.socket = socket;
                this.callBack = callBack;

                // The HashSet makes each per-reply membership test constant time and collapses
                // duplicate addresses.
                this.ips = new HashSet<string>(ipList);
            }

            public ReceivePingReplies(Socket socket, List<string> ipList)
            {
                this.socket = socket;
                this.ips = new HashSet<string>(ipList);
                IcmpResponses = new List<IcmpResponse>();
            }

            public Socket socket { get; set; }

            private HashSet<string> ips;

            public List<IcmpResponse> IcmpResponses { get; set; }

            public void Receive()
            {
                try
                {
                    while (true)
                    {
                        Byte[] receiveData = new Byte[1024];
                        EndPoint remoteEP = new IPEndPoint(IPAddress.Any, 0);

                        // ReceiveFrom blocks until a datagram arrives. On this raw socket each
                        // datagram starts with its IPv4 header.
                        int bytes = socket.ReceiveFrom(receiveData, ref remoteEP);

                        // Anything shorter than a 20-byte IP header plus the 4-byte ICMP header is
                        // ignored.
                        if (bytes < 24)
                            continue;

                        IcmpForWindows receive = new IcmpForWindows(receiveData, bytes);
                        // Type 0 with code 0 is an ICMP echo reply; all other messages are
                        // skipped.
                        if (receive.Type == 0)
                        {
                            if (receive.Code == 0)
                            {
                                string fromIp = ((IPEndPoint)remoteEP).Address.ToString();

                                if (logger.IsDebugEnabled)
                                    logger.DebugFormat("Ping reply from IP address {0} with id={1} and Seq={2}", fromIp, receive.Identifier, receive.SequenceNumber);

                                // Replies are matched by source address only. Identifier and
                                // sequence are logged but not compared, and a host that answers
                                // twice is reported twice.
                                if (ips.Contains(fromIp))
                                {
                                    IcmpResponse response = new IcmpResponse();
                                    response.IPAddress = fromIp;

                                    if (logger.IsDebugEnabled)
                                        logger.DebugFormat("ICMP packet received from {0}", response.IPAddress);

                                    if (callBack != null)
                                        callBack(response);
                                    else if (IcmpResponses != null)
                                        IcmpResponses.Add(response);
                                }
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                    // this exception is expected, because we close the socket without waiting for responses
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        #endregion

    }

    public class DefaultIcmpProtocolProviderFactory : ProtocolProviderFactory<DefaultIcmpProvider>
    {
        /// <summary>
        /// Each call creates a new provider, but all providers share the static Pinger and
        /// ArpProvider.
        /// </summary>
        public override DefaultIcmpProvider CreateProvider()
        {
            return new DefaultIcmpProvider();
        }
    }
}

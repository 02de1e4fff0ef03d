namespace LANRITOR.NetworkTools.ZeroConf
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using System.Reflection;
	using Heijden.DNS;

	/// <summary>
	/// Discovers network devices using the Zero Conf protocol
	/// </summary>
	public class ZeroConfDiscoveryProvider : IZeroConfProvider, IProtocolProvider
	{
		#region private instance variables

		static private readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Defines the Zero Conf related state associated with the socket
		/// </summary>
		private class SocketState
		{
			/// <summary>
			/// Data sent from the device, this is query response
			/// </summary>
			public byte[] data;

			/// <summary>
			/// Socket on which the data was received.
			/// </summary>
			public Socket sock;
		}

		/// <summary>
		/// Defines the packet level attributes associated with the query we are initiating
		/// </summary>
		private class QueryPacket
		{
			/// <summary>
			/// Query string
			/// </summary>
			public string query;

			/// <summary>
			/// ZeroConf query type
			/// </summary>
			public QType qtype;

			/// <summary>
			/// ZeroConf query class
			/// </summary>
			public QClass qclass;

			/// <summary>
			/// Message Type 
			/// </summary>
			public MessageType dtype;

			/// <summary>
			/// Interface to use
			/// </summary>
			public int netInterface;
		}

		/// <summary>
		///  Defines the ZeroConf protocol message types
		/// </summary>
		private enum MessageType
		{
			Unknown = 0,
			Question = 1,
			Service = 2,
			Host = 3,
			Broadcast = 4
		}

		/// <summary>
		/// Lists of all network interface
		/// </summary>
		private List<int> m_networkInterfaces;

		/// <summary>
		/// Multicast IP address used by ZeroConf
		/// </summary>
		IPAddress mcastIp;

		/// <summary>
		/// Flag to indiciate whether to keep processing results.
		/// </summary>
		private bool endQuery = false;

		/// <summary>
		/// Flag to indicate whether a query is active
		/// </summary>
		private bool queryActive = false;

		/// <summary>
		/// ZeroConf ip end point
		/// </summary>
		IPEndPoint mcastIE;

		/// <summary>
		/// Current session id
		/// </summary>
		private UInt16 mcastID;

		/// <summary>
		/// Rand object uses to calculate the next session ID
		/// </summary>
		private Random mcastRandom = new Random((Int32)DateTime.Now.Ticks & 0x0000FFFF);

		/// <summary>
		/// Holds all of the responses received
		/// </summary>
		private Queue<Response> m_responses;

		/// <summary>
		/// List of all sockets used in a query
		/// </summary>
		private List<Socket> m_sockets;

		/// <summary>
		/// List of all multicast sockets used in a query
		/// </summary>
		private List<Socket> m_multiCastSockets;

		/// <summary>
		/// Services that we are querying
		/// </summary>
		private List<String> m_services;

		/// <summary>
		/// List of results
		/// </summary>
		private List<ZeroConfResult> m_results;

		/// <summary>
		/// List of Broadcast results, these are only used when a service is not found
		/// </summary>
		private List<ZeroConfResult> m_resultsBroadcast;

		/// <summary>
		/// Lock object for multithreaded responses 
		/// </summary>
		private Object m_syncReponses = new Object();

		/// <summary>
		/// Lock object for services
		/// </summary>
		private Object m_syncServiceList = new Object();

		/// <summary>
		/// Lock object for multi threaded sockets 
		/// </summary>
		private Object m_syncSockets = new Object();

		/// <summary>
		/// Lock object for multi threaded sockets 
		/// </summary>
		private Object m_syncMultiCastSockets = new Object();

		/// <summary>
		/// Lock object for the session id
		/// </summary>
		private Object m_syncID = new Object();

		/// <summary>
		/// Thread running the response processor
		/// </summary>
		private Thread m_processorThread;

		/// <summary>
		/// Event used to notify main thread that a packet has arrived
		/// </summary>
		private AutoResetEvent receiveEvent;

		/// <summary>
		/// Event used to wait for the query period
		/// </summary>
		private AutoResetEvent timoutEvent;

		/// <summary>
		/// List of services to be queried and detailed.
		/// </summary>
		private List<string> services = new List<string>();

		/// <summary>
		/// Stats counter for packets and responses
		/// </summary>
		private static Int32 m_receivedPackets = 0;
		private static Int32 m_processedPackets = 0;
		private static Int32 m_hostResponses = 0;
		private static Int32 m_incompleteHostResponses = 0;
		private static Int32 m_dupHostResponses = 0;
		private static Int32 m_serviceResponses = 0;
		private static Int32 m_dupServiceResponses = 0;
		private static Int32 m_unknownResponses = 0;
		private static Int32 m_broadCastPacketsReceived = 0;
		private static Int32 m_broadCastPacketsProcessed = 0;
		private static Int32 m_incompleteBroadcastResponse = 0;

        /// <summary>
        /// Timeout in seconds
        /// </summary>
        private int timeout = 30;
        #endregion

        #region ctor
        /// <summary>
        /// Constructor, sets up the multicast end point and the initial session id.
        /// </summary>
        public ZeroConfDiscoveryProvider()
		{
			if(logger.IsDebugEnabled) { logger.DebugFormat("QueryZeroConfService"); }
			IPAddress.TryParse("224.0.0.251", out mcastIp);
			mcastIE = new IPEndPoint(mcastIp, 5353);
			mcastID = (UInt16)mcastRandom.Next(UInt16.MaxValue);
		}
		#endregion

		#region private methods
		/// <summary>
		/// Initializes the object with the available network interface of the specified type
		/// that isn't a loopback adapter
		/// </summary>
		/// <param name="networkInterfaceName">The Name of the interface or '' for auto</param>
		private void Initialize( string networkInterfaceName )
		{
			GetNetworkInterface(networkInterfaceName, IPAddress.Parse("224.0.0.251"));
			IPHostEntry entry = new IPHostEntry();
			entry = Dns.GetHostEntry(System.Environment.MachineName);
			IPAddress ipAddress = entry.AddressList[0];
		}

		/// <summary>
		/// Parameterless initializer, performs no initialization.
		/// </summary>
		private void Initialize()
		{
		}
		#endregion

		/// <summary>
		/// Synchroneous search for services in all networks where the running machine is attached to
		/// </summary>
		/// <param name="queryString">The service that is going to be searched</param>
		/// <param name="timeOutInSeconds">Timeout in seconds</param>
		/// <returns>An array of ZeroConfResult objects</returns>
		public ZeroConfResult[] QueryService( string queryString, int timeOutInSeconds )
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("QueryService: service({0}) timeout({1})", queryString, timeOutInSeconds); }

			// The check comes before any shared state is replaced, so a second call leaves the
			// active query untouched. A flag left set without a running processor is not a query.
			if (queryActive && m_processorThread != null && m_processorThread.IsAlive)
			{
				if(logger.IsDebugEnabled) { logger.DebugFormat("QueryService: a second query  while a query is active is not supported"); }
				return null;
			}

			timeout = timeOutInSeconds;  // Set the class variable to be used in the ReceiveData loop

			m_results = new List<ZeroConfResult>();
			m_resultsBroadcast = new List<ZeroConfResult>();

			m_responses = new Queue<Response>();
			m_sockets = new List<Socket>();
			m_multiCastSockets = new List<Socket>();
			m_services = new List<string>();

			receiveEvent = new AutoResetEvent(false);
			timoutEvent = new AutoResetEvent(false);

			m_receivedPackets = 0;
			m_processedPackets = 0;
			m_hostResponses = 0;
			m_incompleteHostResponses = 0;
			m_dupHostResponses = 0;
			m_serviceResponses = 0;
			m_dupServiceResponses = 0;
			m_unknownResponses = 0;

			queryActive = true; // flag to service queries to process results
			this.endQuery = false; // flag to response processors

			m_networkInterfaces = GetNetworkInterface(null, IPAddress.Parse("224.0.0.251"));

			StartResponseProcessor();

			StartZeroConfMulticastReceiver();

			// The PTR query for the service name goes out on every interface, and each reply is
			// handled by ProcessData, which then sends host queries for the service instances it
			// finds.
			Query(queryString, QType.PTR, QClass.IN, MessageType.Service );

			timoutEvent.Reset();
			// This wait is the whole query window. It uses the same timeout that each ReceiveData
			// loop uses for its own deadline, so the senders and the receivers stop at about the
			// same time.
			timoutEvent.WaitOne( timeout * 1000 );

			// Once this is set, ManageQuery threads that start later return without sending, and
			// the multicast callbacks stop re-arming their receives.
			endQuery = true;

			StopZeroConfMulticastReceiver();

			// Close all the open sockets that are associated with the initial
			// service queries
			lock (m_syncSockets)
			{
				// Closing these sockets unblocks any ReceiveMessageFrom that is still waiting.
				// That thread then leaves through its SocketException handler and its finally
				// block.
				foreach (Socket s in m_sockets)
				{
					try
					{
						s.Close();
					}
					catch (NullReferenceException) { }
				}
			}

			// Allow time for unicast responses to the service queries to be processed
			// and host queries to be sent on the sockets before terminating queryActive flag
			timoutEvent.Reset();
			// ProcessData keeps looping only while queryActive is true, so this one-second grace
			// period lets queued replies drain before the flag is cleared.
			timoutEvent.WaitOne(1 * 1000);

			// Terminate the query
			queryActive = false;
			receiveEvent.Set();
			m_processorThread.Join();

			int addedBroadCasts = 0;

			// Add the broadcast results that are not already in the results
			foreach (ZeroConfResult broadcast in m_resultsBroadcast)
			{
				// Results are matched on IP address plus service name, so a device announcing
				// several services produces several results. Broadcast results are added only when
				// the direct query did not already produce that pair.
				if (m_results.FirstOrDefault(z => z.IPAddress == broadcast.IPAddress && z.ServiceName == broadcast.ServiceName) == null)
				{
					addedBroadCasts++;
					m_results.Add(broadcast);
				}
			}

			// Output statistics if debug is on
			if (logger.IsDebugEnabled)
			{
				logger.DebugFormat("QueryService: stats found {0} services {1} results", m_services.Count, m_results.Count);

				m_services.Sort();
				foreach (string service in m_services)
				{
					logger.DebugFormat("QueryService: {0}", service);
				}

				foreach (ZeroConfResult z in m_results.OrderBy(z => z.ServiceName).ThenBy(z => z.HostName))
				{
					logger.DebugFormat("QueryService: {0}", z.ToString());
				}

				logger.DebugFormat("QueryService: stats sockets({0}) packets received({1}) processed({2})", m_sockets.Count, m_receivedPackets, m_processedPackets);
				logger.DebugFormat("QueryService: stats broadcasts packets received({0}) broadcast packets processed({1}) used broadcasts results({2})", m_broadCastPacketsReceived, m_broadCastPacketsProcessed, addedBroadCasts);
				logger.DebugFormat("QueryService: stats serviceResponses({0}) dupServiceResponses({1}) unknownResponses({2})", m_serviceResponses, m_dupServiceResponses, m_unknownResponses);
				logger.DebugFormat("QueryService: stats hostResponsePackets({0}) incompleteHostResponsePackets({1}) dupHostResponses({2}) ", m_hostResponses, m_incompleteHostResponses, m_dupHostResponses);
			}


			return m_results.ToArray();
		}

		/// <summary>
		/// Initiates a Query process that has multiple steps.  1) The query resolution process processes results,
		/// 2) In this method the ManageQuery threads are initiated for each interface,
		/// 3) Multiple trhead ManageQuery methods are called with query packets
		/// 4) ManageQuery formats and sends a Query Packet to the Zero Conf Multicast Address and send it out, 
		/// 5) ReceiveData collects the unicast responses and enques them to the response queue
		/// 
		/// The response processor handles responses, if service responses are recieved then the host queries are made.
		/// </summary>
		/// <param name="queryString">Query string including the service suffix used in the request</param>
		/// <param name="qtype">Query type</param>
		/// <param name="qclass">Query class</param>
		/// <param name="dtype">Message type</param>
		private void Query( string queryString, QType qtype, QClass qclass, MessageType dtype )
		{
			// Iterate over the network interfaces and queyr for the service on each interface
			foreach (int netInterface in m_networkInterfaces)
			{
				QueryPacket packet = new QueryPacket();
				packet.query = queryString;
				packet.qtype = qtype;
				packet.qclass = qclass;
				packet.dtype = dtype;
				packet.netInterface = netInterface;

				Thread t = new Thread(new ParameterizedThreadStart(ManageQuery)); 
				t.IsBackground = true;
				t.Start(packet);
			}
		}

		/// <summary>
		/// This determines the interface for multicast packet assembles the packet and 
		/// performs the network send.
		/// </summary>
		/// <param name="obj">The query packet</param>
		private void ManageQuery(object obj)
		{
			if (endQuery) { return; }

			Socket socket = null;
			try
			{
				QueryPacket queryPacket = obj as QueryPacket;

				Question q = new Question(queryPacket.query, queryPacket.qtype, queryPacket.qclass);
				Request r = new Request();
				r.AddQuestion(q);
				// mcastID is shared by the ManageQuery threads, so it is taken under a lock. The ID
				// is a 16-bit value; 0 is skipped because a reply with ID 0 is classified as
				// Broadcast in IdentifyResponse.
				lock (m_syncID)
				{
					if (mcastID == 0) { mcastID = 1; }
					r.header.ID = mcastID++;
				}
				r.header.RD = true;

				//
				// The following section sets up the socket on which to send the service
				// request netInterface is the index of the IPv4 interface
				// may need to use IP property interface for IPv6
				//
				socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

				// Only send this once outbound on each of the interfaces
				socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 1);
				socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true);
				// MulticastInterface takes the interface index in network byte order; the index
				// comes from IPv4InterfaceProperties.Index.
				socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(queryPacket.netInterface));


				// Send the service request
				byte[] bytes = r.Data;
				// The socket is implicitly bound to an ephemeral port by SendTo. Replies sent to
				// that port come back on this same socket, and ReceiveData reads them there.
				int rc = socket.SendTo(bytes, mcastIE);
				int port = ((IPEndPoint)socket.LocalEndPoint).Port;

				lock (m_syncSockets)
				{
					// The socket is registered so that QueryService can close it and end the
					// blocking receive below.
					m_sockets.Add(socket);
				}

				//
				// Setup the reciever to recieve the service responses
				//
				ReceiveData(queryPacket.query, socket);
			}
			catch (SocketException sex)
			{
				logger.ErrorFormat("ManageQuery: sex({0})", sex);
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("ManageQuery: ex({0})", ex);
			}
			finally
			{
				if (socket != null)
				{
					socket.Close();
				}
			}
		}

		/// <summary>
		/// Receives responses to the service query until the timeout elapses.
		/// </summary>
		/// <param name="serviceName">Description of the servicename used in the call</param>
		public void ReceiveData( string serviceName, Socket receiveSocket )
		{
			Boolean timeOut = true;
			DateTime endTime = DateTime.Now.AddSeconds(timeout);

			Byte[] bytes = new Byte[9000];
			int len = 0;

			try
			{
				// The receive timeout is set to the time left before endTime, so a quiet socket
				// stops waiting at the deadline even if it is never closed.
				while (timeOut)
				{
					int remaining = (int)(endTime - DateTime.Now).TotalMilliseconds;
					if (remaining <= 0)
					{
						break;
					}
					receiveSocket.ReceiveTimeout = remaining;
					EndPoint peer = new IPEndPoint(IPAddress.Any, 5353);
					SocketFlags flags = SocketFlags.None;
					IPPacketInformation info;
					// The buffer holds the largest mDNS message (9000 bytes). The copy below
					// keeps only the len bytes that were actually received.
					len = receiveSocket.ReceiveMessageFrom(bytes, 0, bytes.Length, ref flags, ref peer, out info );

					Interlocked.Increment(ref m_receivedPackets);


					byte[] arr = new Byte[len];
					Array.Copy(bytes, arr, len);

					Response response = new Response((IPEndPoint)peer, arr);

					if(logger.IsDebugEnabled) { logger.DebugFormat("ReceiveData - query({0}), local address({1}) port({2}) interface({3})  AnswerCount({4}) AdditionalCount({5})", response.header.ID, ((IPEndPoint)peer).Address, ((IPEndPoint)peer).Port, info.Interface, response.header.ANCOUNT, response.header.ARCOUNT); }

					//
					// Dispatch to the main thread for processing
					//
					lock (m_syncReponses)
					{
						m_responses.Enqueue(response);
					}
					// Waking the processor here avoids its one-second polling delay.
					receiveEvent.Set();  // Notify the response thread .

					// Check to see if this thread has timed out
					if (DateTime.Now > endTime)
					{
						timeOut = false;
					}
				}

				logger.Info("ReceiveData timed out");
			}
			catch (SocketException sex)
			{
				// A closed socket raises SocketException. This is the normal way the receive ends,
				// so it is not logged.
				return;
			}
			finally
			{
				timeOut = false;

				receiveEvent.Set();  // In case we terminate

				if (receiveSocket != null)
				{
					receiveSocket.Close();
					receiveSocket = null;
				}
			}
		}

		/// <summary>
		/// Starts the response processor 
		/// </summary>
		private void StartResponseProcessor()
		{
			Thread t = new Thread(new ThreadStart(ProcessData));
			t.IsBackground = true;
			m_processorThread = t;
			t.Start();
		}

		/// <summary>
		/// Performs the process function on all of the responses that are
		/// on the queue.
		/// </summary>
		public void ProcessData()
		{
			do
			{
				// Count is read outside the lock. Only this thread dequeues, so a non-zero count
				// still has an item when the lock is taken.
				while(this.m_responses.Count > 0)
				{
					Response response;
					lock (m_syncReponses)
					{
						response = m_responses.Dequeue();
					}
					Interlocked.Increment(ref m_processedPackets);


					MessageType responseType = IdentifyResponse(response);

					// If this is a service response parse it add the services if they are not
					// duplicates and method a Host Query
					if (responseType == MessageType.Service)
					{
						// The service list is locked while the host queries are started. This
						// keeps a service from being queried twice when duplicate answers arrive.
						List<string> services = ParseServiceResponse(response);
						lock(m_syncServiceList)
						{
							foreach (string service in services)
							{
								// Only process the new ones
								if (m_services.Contains(service) == true)
								{
									Interlocked.Increment(ref m_dupServiceResponses);
								}
								else
								{
									m_services.Add(service);
									//This is where unicast queries are construced
									Query(service, QType.PTR, QClass.IN, MessageType.Host);
								}
							}
						}
					}
	
					// If this is a host response parse it and save it if it isn't a duplicate
					if (responseType == MessageType.Host)
					{
						ZeroConfResult r = ParseHostResponse(response);
						if (r != null)
						{
							// Check for a duplicate
							if (m_results.FirstOrDefault(z => z.IPAddress == r.IPAddress && z.ServiceName == r.ServiceName) == null)
							{
								m_results.Add(r);
							}
							else
							{
								Interlocked.Increment(ref m_dupHostResponses);
							}
						}
					}

					if (responseType == MessageType.Broadcast)
					{
						// Broadcast packets are counted twice in m_processedPackets, once above
						// and once here.
						Interlocked.Increment(ref m_processedPackets);
						List<ZeroConfResult> r = ParseBroadcastResponse(response);
						if (r != null && r.Count > 0)
						{
							m_resultsBroadcast.AddRange(r);
						}
					}

				}

				// Wait for a new response object
				receiveEvent.WaitOne(1 * 1000);
			}
			while (queryActive);
		}

		/// <summary>
		/// Classifies a reply by its header. No answers gives Unknown. ID 0 gives Broadcast,
		/// because unsolicited announcements carry ID 0. No additionals means the answers are
		/// inspected: a TXT record makes it Host, PTR alone makes it Service. Any reply that has
		/// additionals is treated as Host.
		/// </summary>
		private MessageType IdentifyResponse(Response response)
		{
			MessageType type = MessageType.Unknown;

			// Need to handle it could be one or the
			// other also mDns response is different in the 
			// time period at the start of the query

			if (response.header.ANCOUNT == 0)
			{
				type = MessageType.Unknown;
			}
			else if (response.header.ID == 0)
			{
				type = MessageType.Broadcast;
			}
			else if (response.header.ARCOUNT == 0)
			{
				// Check the type of response
				foreach (AnswerRR answer in response.Answers)
				{
					if (answer.Type == Heijden.DNS.Type.PTR)
					{
						// This is a service response
						type = MessageType.Service;
					}
					else if (answer.Type == Heijden.DNS.Type.TXT)
					{
						// This is a host report that arrives first some times
						// usually it is available
						type = MessageType.Host;
						// TXT wins even over PTR records that come before it, because the loop
						// stops here.
						break;  // This is a definitive answer
					}
				}
			}
			else
			{
				type = MessageType.Host;
			}
			return type;
		}
	
		/// <summary>
		/// Process service response, it should return a list of service responses.  This then enables 
		/// the host query to be sent to determine more detail about the service for each IP address in the
		/// network.
		/// </summary>
		/// <param name="response">DNS response</param>
		/// <returns>List of service responses</returns>
		private List<string> ParseServiceResponse(Response response)
		{
			List<string> responseList = new List<string>();
			string serviceName = string.Empty;

			Interlocked.Increment(ref m_serviceResponses);

			// Check the type of response
			if (response.header.ANCOUNT > 0)
			{
				foreach (AnswerRR answer in response.Answers)
				{
					// Only PTR answers with a non-empty owner name count. The record data, with
					// '#' turned into '.' and outer dots trimmed, becomes the service name for the
					// next host query.
					if (answer.Type == Heijden.DNS.Type.PTR && !string.IsNullOrEmpty(answer.NAME))
					{
						serviceName = TransformDomainName(answer.RECORD.ToString());


						if (responseList.Contains(serviceName))
						{
							// This is a duplicate
							Interlocked.Increment(ref m_dupServiceResponses);
						}
						else
						{
							responseList.Add(serviceName);
						}
					}
				}
			}

			return responseList;
		}

		/// <summary>
		/// Processes value response and return a value object
		/// </summary>
		/// <param name="response">DNS response</param>
		/// <returns>The host result or null when the response is incomplete</returns>
		private ZeroConfResult ParseHostResponse(Response response)
		{
			Interlocked.Increment(ref m_hostResponses);

			if (response.header.ANCOUNT == 0)
			{
				return null;
			}

			ZeroConfResult r = new ZeroConfResult();

			r.Ips = new List<IPAddress>();
			r.PropertyList = new Dictionary<string, string>();
			r.Transaction = (int)response.header.ID;


			// First process answers this carries most of the answers some devices carry everything
			// in answers, this is the mDNS simplified as well
			if (response.header.ANCOUNT >= 1)
			{
				foreach (AnswerRR answer in response.Answers)
				{
					if (answer.Type == Heijden.DNS.Type.PTR)
					{
						RecordPTR h = (RecordPTR)answer.RECORD;
						// If there are several PTR answers, the last one sets HostName,
						// ServiceName and TTL.
						r.HostName = ExtractHostResourceName(answer.RECORD.ToString());
						r.ServiceName = ExtractServiceFromResourceName(answer.NAME);
						r.TTL = answer.TTL;
					}

					if (answer.Type == Heijden.DNS.Type.A)
					{
						RecordA h = (RecordA)answer.RECORD;
						// The first A record fixes IPAddress, and every A record is still
						// collected in Ips.
						if (string.IsNullOrEmpty(r.IPAddress))
						{
							r.IPAddress = h.Address.ToString();
						}

						r.Ips.Add(h.Address);
					}

				}
			}

			// Next process the Additionals this cary some Adds Text records and for other devices
			// they carry all the information.
			foreach (AdditionalRR add in response.Additionals)
			{
				if (add.Type == Heijden.DNS.Type.A)
				{
					string domainName = add.NAME;
					RecordA a = (RecordA)add.RECORD;
					if (string.IsNullOrEmpty(r.IPAddress))
					{
						r.IPAddress = a.Address.ToString();
					}
					r.Ips.Add(a.Address);

					// If however you do choose to put the TXT records in the additional,
					// or if you are using the mDNS RR-bundling option,
					// then the TXT record MUST be placed before any other record type that references it.
					ProcessProperty(domainName, r.PropertyList);
				}
				else if (add.Type == Heijden.DNS.Type.TXT)
				{
					RecordTXT t = (RecordTXT)add.RECORD;
					if (string.IsNullOrEmpty(r.ServiceName))
					{
						r.ServiceName = ExtractServiceFromResourceName(add.NAME);
					}
					if (string.IsNullOrEmpty(r.HostName))
					{
						r.HostName = ExtractHostResourceName(add.NAME);
					}

					// Process the values from the TXT record
					ProcessProperty(t.TXT, r.PropertyList);
				}
			}

			// Protect against responses from dummy devices such a
			// Motorola or other devices that return responses but have no
			// service or host
			if (string.IsNullOrEmpty(r.IPAddress) || string.IsNullOrEmpty(r.ServiceName) || string.IsNullOrEmpty(r.HostName))
			{
				Interlocked.Increment(ref m_incompleteHostResponses);
				return null;
			}

			return r;
		}

		/// <summary>
		/// Parses the broadcast response where the response contains a service in the 
		/// either the name or the properties it is aggregate of the Host response
		/// </summary>
		/// <param name="response">DNS response</param>
		/// <returns>List of broadcast results or null when there are no additionals</returns>
		private List<ZeroConfResult> ParseBroadcastResponse(Response response)
		{
			// An announcement with no additionals gives null, and the caller skips it.
			if (response.header.ARCOUNT == 0)
			{
				return null;
			}

			List<ZeroConfResult> list = new List<ZeroConfResult>();
			string ip = string.Empty;
			List<IPAddress> ips = new List<IPAddress>();

			foreach (AdditionalRR add in response.Additionals)
			{
				if (add.Type == Heijden.DNS.Type.A)
				{
					RecordA a = (RecordA)add.RECORD;
					if (string.IsNullOrEmpty(ip))
					{
						ip = a.Address.ToString();
					}
					ips.Add(a.Address);
				}
			}

			// With no A record, the packet's source address stands in as the device address.
			if(string.IsNullOrEmpty(ip))
			{
				ip = response.Server.Address.ToString();
				ips.Add(response.Server.Address);
			}

			foreach (AdditionalRR add in response.Additionals)
			{
				if (add.Type == Heijden.DNS.Type.TXT)
				{
					// We have a service broadcast
					ZeroConfResult r = new ZeroConfResult();
					r.IPAddress = ip;
					r.Ips = ips;
					r.PropertyList = new Dictionary<string, string>();
					r.Transaction = (int)response.header.ID;
					r.ServiceName = ExtractServiceFromResourceName(add.NAME);
					r.HostName = ExtractHostResourceName(add.NAME);

					// Process the values from the TXT record
					RecordTXT t = (RecordTXT)add.RECORD;
					ProcessProperty(t.TXT, r.PropertyList);

					if (string.IsNullOrEmpty(r.IPAddress) || string.IsNullOrEmpty(r.ServiceName) || string.IsNullOrEmpty(r.HostName))
					{
						Interlocked.Increment(ref m_incompleteBroadcastResponse);
						if (logger.IsDebugEnabled) { logger.DebugFormat("ParseBroadcastResponse: incomplete resource({0}) result {1}", add.NAME, r.ToString()); }
					}
					else
					{
						list.Add(r);
					}
				}

			}

			return list;
		}

		/// <summary>
		/// This method processes phases this with data split by '=' chars
		/// and properites that are split by '#' elements
		/// </summary>
		/// <param name="data"></param>
		/// <param name="propertyList"></param>
		private void ProcessProperty(string data, Dictionary<string, string> propertyList)
		{
			// Text without '=' adds nothing. Fields are split on '#', and only fields of exactly
			// one '=' count, so "a=b=c" is dropped. For example "k=v#x=" gives k to v and x to an
			// empty value. A repeated key keeps its first value.
			if (data.Contains("="))
			{
				// Properties are delimited
				string[] properties = data.Split('#');
				if (properties.Length > 0)
				{
					foreach (string property in properties)
					{
						if (property.Contains("="))
						{
							string[] values = property.Split('=');
							if (values.Length == 2)
							{
								if (!string.IsNullOrEmpty(values[0]))
								{
									if (!string.IsNullOrEmpty(values[1]))
									{
										if (!propertyList.ContainsKey(values[0]))
										{
											propertyList.Add(values[0], values[1]);
										}
										else
										{
											logger.DebugFormat("ProcessProperty: duplicate key({0}) ", values[0]);
										}
									}
									else
									{
										if (!propertyList.ContainsKey(values[0]))
										{
											propertyList.Add(values[0], string.Empty);
										}
										else
										{
											logger.DebugFormat("ProcessProperty: duplicate key({0}) ", values[0]);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// This method processes phases this with data split by '=' chars
		/// and properites that are a data list. A list may be 
		/// 
		/// TXT "name=Xerox WorkCentre Pro 432" "EIDL=Watch Remote UI Status Page to manage your machine"
		/// </summary>
		/// <param name="data"></param>
		/// <param name="propertyList"></param>
		private void ProcessProperty(List<string> data, Dictionary<string, string> propertyList)
		{
			// Properties are delimited
			if (data != null && data.Count > 0 )
			{
				foreach (string property in data)
				{
					if (property.Contains("="))
					{
						// Entries with more than one '=' split into more than two parts and are
						// skipped. For example "url=a=b" is ignored.
						string[] values = property.Split('=');
						if (values.Length == 2)
						{
							if (!string.IsNullOrEmpty(values[0]))
							{
								if (!string.IsNullOrEmpty(values[1]))
								{
									if (!propertyList.ContainsKey(values[0]))
									{
										propertyList.Add(values[0], values[1]);
									}
									else
									{
										logger.DebugFormat("ProcessProperty: duplicate key({0}) ", values[0]);
									}
								}
								else
								{
									if (!propertyList.ContainsKey(values[0]))
									{
										propertyList.Add(values[0], string.Empty);
									}
									else
									{
										logger.DebugFormat("ProcessProperty: duplicate key({0}) ", values[0]);
									}
								}
							}
						}
					}
				}
			}

		}

		#region Multicast Broadcast

		/// <summary>
		/// Called to force remote devices to issue broadcasts, this should result in a 
		/// broadcast request against those devices that are participating
		/// </summary>
		public void SendMultiCastQuestion(string queryString, int timeOutInSeconds)
		{
			if (logger.IsDebugEnabled) { logger.DebugFormat("SendMultiCastQuestion: service({0}) timeout({1})", queryString, timeOutInSeconds); }
			timeout = timeOutInSeconds;  // Set the class variable to be used in the ReceiveData loop

			Question q = new Question(queryString, QType.PTR, QClass.IN);
			Request r = new Request();
			r.AddQuestion(q);

			// The random ID cannot be 0, because Next excludes the upper bound. This follows from
			// Next(UInt16.MaxValue) returning at most 65534.
			r.header.ID = (UInt16)mcastRandom.Next(UInt16.MaxValue);
			r.header.RD = true;

			IPAddress.TryParse("224.0.0.251", out mcastIp);
			IPEndPoint mcastEndPoint = new IPEndPoint(mcastIp, 5353);

			//
			// The following section sets up the socket on which to send the service
			// request
			//
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

			try
			{
				// Send the service request
				byte[] bytes = r.Data;
				s.SendTo(bytes, mcastEndPoint);
			}
			finally
			{
				s.Close();
			}
			// Setting queryActive keeps a later response processor looping. Only
			// RunZeroConfMulticastReceiver or QueryService clears it again.
			queryActive = true;
		}

		/// <summary>
		/// Receives multicast packets for a certain period of time that are broadcast.  The service list
		/// is returned to the caller at the end of the receiving time.
		/// </summary>
		public ZeroConfResult[] RunZeroConfMulticastReceiver()
		{
			//
			// Initialize
			//
			m_results = new List<ZeroConfResult>();
			m_resultsBroadcast = new List<ZeroConfResult>();
			m_responses = new Queue<Response>();
			m_services = new List<String>();
			// This path sends no query of its own and relies only on announcements heard during
			// the timeout. Broadcast results are collected into m_resultsBroadcast and merged
			// into m_results at the end.
			m_networkInterfaces = GetNetworkInterface(null, IPAddress.Parse("224.0.0.251"));
			receiveEvent = new AutoResetEvent(false);
			timoutEvent = new AutoResetEvent(false);

			queryActive = true;
			endQuery = false;

			StartResponseProcessor();

			StartZeroConfMulticastReceiver();

			timoutEvent.Reset();
			timoutEvent.WaitOne(timeout * 1000);
			// endQuery is reset before the receivers start, so each callback keeps re-arming
			// until this point.
			endQuery = true;

			if (logger.IsDebugEnabled) { logger.DebugFormat("StartZeroConfMulticastReceiver timeout"); }

			StopZeroConfMulticastReceiver();

			queryActive = false;

			// Allow time for unicast responses to the service queries to be processed
			// and host queries to be sent on the sockets
			timoutEvent.Reset();
			timoutEvent.WaitOne(1 * 1000);

			if (logger.IsDebugEnabled) { logger.DebugFormat("StartZeroConfMulticastReceiver: stats responses({0}) broadcasts({1})", m_responses.Count, m_broadCastPacketsReceived); }

			receiveEvent.Set();
			m_processorThread.Join();

			foreach (ZeroConfResult broadcast in m_resultsBroadcast)
			{
				if (m_results.FirstOrDefault(z => z.IPAddress == broadcast.IPAddress && z.ServiceName == broadcast.ServiceName) == null)
				{
					m_results.Add(broadcast);
				}
			}

			return m_results.ToArray();
		}

		/// <summary>
		/// Starts the ZeroConf multicast receiver for each IPv4 interface on the host
		/// servvice requests may be issued by this for a period if the peer issues
		/// multicast requests.
		/// </summary>
		private void StartZeroConfMulticastReceiver()
		{
			m_broadCastPacketsReceived = 0;
			m_broadCastPacketsProcessed = 0;

			m_multiCastSockets = new List<Socket>();
			foreach (int netInterface in m_networkInterfaces)
			{
				Thread t = new Thread(new ParameterizedThreadStart(ZeroConfMulticastReceiver));
				t.IsBackground = true;
				t.Start(netInterface);
			}
		}

		/// <summary>
		/// Stop the multicast socket listeners.
		/// </summary>
		private void StopZeroConfMulticastReceiver()
		{
			// m_multiCastSockets is read here without its lock, while the receiver threads may
			// still be adding sockets.
			foreach (Socket socket in m_multiCastSockets)
			{
				socket.Close();
			}
		}

		/// <summary>
		/// Initiates a Listener on each IPv4 interface.
		/// </summary>
		/// <param name="obj">The interface index</param>
		private void ZeroConfMulticastReceiver(object obj)
		{
			int netInterface = (int)obj;
			try
			{
				//
				// This section configures the socket over which to receive the service response
				//
				Socket mCastSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				lock (m_syncMultiCastSockets)
				{
					m_multiCastSockets.Add(mCastSocket);
				}
				mCastSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.PacketInformation, true);

				// Allows the socket to be bound to same address and port as other applications
				// that are using ZeroConf and allows other applications to use the same socket bind
				mCastSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

				// Don't deliver a copy back to self
				mCastSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, 0);

				// Set the interface to be used for multicast
				mCastSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.HostToNetworkOrder(netInterface));


				// Bind the recieve socket to port 5353
				IPEndPoint localIpEndPoint = new IPEndPoint(IPAddress.Any, 5353);
				mCastSocket.Bind(localIpEndPoint);

				// Sets the socket to recieve mulitcast packets
				mCastSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse("224.0.0.251"), IPAddress.Any));

				// Setup the IP end point to capture the source of the data
				EndPoint srcEndPoint = new IPEndPoint(IPAddress.Any, 5353);

				SocketState state = new SocketState();
				state.data = new Byte[9000];
				state.sock = mCastSocket;

				// Setup the asynch listener for this multicast address
				mCastSocket.BeginReceiveMessageFrom(state.data, 0, state.data.Length, SocketFlags.None, ref srcEndPoint, new AsyncCallback(ZeroConfMulticastReceiverCallback), state);
			}
			catch (SocketException sex)
			{
				logger.ErrorFormat("ZeroConfMulticastReceiver: sex({0})", sex);
				return;
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("ZeroConfMulticastReceiver: ex({0})", ex);
				return;
			}
		}

		/// <summary>
		/// ZeroConf responses will come into this callback.
		/// </summary>
		/// <param name="ar">The asynchronous receive result</param>
		private void ZeroConfMulticastReceiverCallback(IAsyncResult ar)
		{
			try
			{
				//
				// Retrieve the state and reset the sockes to the sock value props it recev to
				//
				SocketState state = (SocketState)ar.AsyncState;
				Socket mCastSocket = state.sock;
				IPEndPoint serverIp = new IPEndPoint(IPAddress.Any, 5353);
				EndPoint srcEndPoint = (EndPoint)serverIp;
				SocketFlags sf = SocketFlags.None;

				IPPacketInformation ipPacketInfo = new IPPacketInformation();
				// Closing the socket makes EndReceiveMessageFrom throw. The exception is swallowed
				// below, and that ends this receive chain.
				int rc = mCastSocket.EndReceiveMessageFrom(ar, ref sf, ref srcEndPoint, out ipPacketInfo);

				serverIp = (IPEndPoint)srcEndPoint;
				// The whole buffer is parsed without being trimmed to rc. The same buffer
				// is also reused for the next receive, which starts below.
				Response response = new Response(serverIp, state.data);

				Interlocked.Increment(ref m_broadCastPacketsReceived);

				// This is a broadcast, if it is then add it add it to the 
				// results and capture
				if (response.header.ID == 0 && response.header.ANCOUNT > 0)
				{
					Interlocked.Increment(ref m_broadCastPacketsProcessed);
					// 
					// Dispatch to the main thread for processing
					//
					lock (m_syncReponses)
					{
						m_responses.Enqueue(response);
					}

					//
					// For debugging
					//
					if(logger.IsDebugEnabled) { logger.DebugFormat("ZeroConfMulticastReceiverCallback - tid({0}) server({1}) interface({2}) query({3}) AnswerCount({4}) AdditionalCount({5})", Thread.CurrentThread.ManagedThreadId, serverIp.Address, ipPacketInfo.Interface, response.header.ID, response.header.ANCOUNT, response.header.ARCOUNT); }
				}

				// Don't re-enter the receive until endRecieve has been called
				if (!endQuery)
				{
					mCastSocket.BeginReceiveMessageFrom(state.data, 0, state.data.Length, SocketFlags.None, ref srcEndPoint, new AsyncCallback(ZeroConfMulticastReceiverCallback), state);
				}
			}
			catch (SocketException sex)
			{
				RestartMulticastReceive(ar, sex);
				return;
			}
			catch (Exception ex)
			{
				RestartMulticastReceive(ar, ex);
				return;
			}
		}

		/// <summary>
		/// Logs a receive error and re-arms the multicast receive while the query is running.
		/// </summary>
		private void RestartMulticastReceive(IAsyncResult ar, Exception error)
		{
			if (endQuery) { return; }
			logger.ErrorFormat("ZeroConfMulticastReceiverCallback: ex({0})", error);
			try
			{
				SocketState state = (SocketState)ar.AsyncState;
				EndPoint srcEndPoint = new IPEndPoint(IPAddress.Any, 5353);
				state.sock.BeginReceiveMessageFrom(state.data, 0, state.data.Length, SocketFlags.None, ref srcEndPoint, new AsyncCallback(ZeroConfMulticastReceiverCallback), state);
			}
			catch (Exception ex)
			{
				logger.ErrorFormat("ZeroConfMulticastReceiverCallback: ex({0})", ex);
			}
		}
		#endregion


		#region Utility Methods

		/// <summary>
		/// Finds the machine's IPv4 non loopback interfaces and returns them in 
		/// a list of indexes.
		/// </summary>
		/// <returns></returns>
		public static List<int> GetNetworkInterface(string interfaceName, IPAddress mcastIP)
		{
			IPAddress unicastAddress = IPAddress.None;
			List<int> interfaceList = new List<int>();
			int index = -1;

			foreach (System.Net.NetworkInformation.NetworkInterface networkInterface in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
			{
				// Only interfaces that are up, multicast-capable, Ethernet and not loopback are
				// chosen. An empty or null interfaceName accepts all of them, otherwise the name
				// must match exactly. Wireless interfaces are excluded by the Ethernet test.
				if (networkInterface.SupportsMulticast &&
					networkInterface.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback &&
					networkInterface.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Ethernet &&
						(string.IsNullOrEmpty(interfaceName) || networkInterface.Name.Equals(interfaceName)) &&
						networkInterface.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up)
				{
					System.Net.NetworkInformation.IPInterfaceProperties p = networkInterface.GetIPProperties();

					// Does this interface support IPv4
					if (networkInterface.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
					{
						System.Net.NetworkInformation.IPv4InterfaceProperties ip4 = p.GetIPv4Properties();
						// The index is read before the null check below and is used even when no
						// IPv4 unicast address is found.
						index = ip4.Index;

						// Look for the unicast address on the interface
						if (ip4 != null)
						{
							foreach (System.Net.NetworkInformation.IPAddressInformation address in p.UnicastAddresses)
							{
								if (address.Address.AddressFamily == AddressFamily.InterNetwork)
								{
									unicastAddress = address.Address;
									break;
								}
							}
						}

						// Add this interface and print some debugging
						if (!interfaceList.Contains(index))
						{
							interfaceList.Add(index);
							if(logger.IsDebugEnabled) { logger.DebugFormat("GetNetworkInterface multicast match : interface({0}) address unicast({1})", index, unicastAddress); }
						}
					}
				}
			}

			return interfaceList;
		}

		/// <summary>
		/// clean up service 
		/// </summary>
		/// <param name="resoureName"></param>
		/// <returns></returns>
		private string ExtractServiceFromResourceName(string resoureName)
		{
			string serviceName = string.Empty;

			if (!string.IsNullOrEmpty(resoureName))
			{
				// '#' is treated as a label separator. The name is reversed so that the last three
				// labels can be cut from the end. For example "Printer.local._ipp._tcp.local"
				// becomes "_ipp._tcp.local" after cutting and reversing back.
				serviceName = resoureName.Trim().Replace('#', '.');
				serviceName = serviceName.Trim(new char[] { '.' });

				// Reverse the string s it is consistent with RFC format
				// this puts the service into RFC format i.e. _ipp._tcp.local
				char[] arr = serviceName.ToCharArray();
				Array.Reverse(arr);
				serviceName = new string(arr);

				// Snip the suffixes off
				int index = serviceName.IndexOf('.');
				if (index > 0)
				{
					index = serviceName.IndexOf('.', index + 1);
				}

				if (index > 0)
				{
					index = serviceName.IndexOf('.', index + 1);
				}

				// With fewer than three dots, index is -1 and the whole name is kept.
				if (index > 0 && index < serviceName.Length)
				{
					serviceName = serviceName.Substring(0, index);
				}

				// Reverse it back to a normal service name
				arr = serviceName.ToCharArray();
				Array.Reverse(arr);
				serviceName = new string(arr);

			}
			return serviceName;
		}


		/// <summary>
		/// Extracts host name from resource name like '000f516d36da - Windows 7#.mom#'
		/// In this case '000f516d36da - Windows 7'
		/// </summary>
		/// <param name="domainName"></param>
		/// <returns></returns>
		private string ExtractHostResourceName(string domainName)
		{
			string hostname = string.Empty;

			if (!string.IsNullOrEmpty(domainName))
			{
				// Only the part before the first '#' is kept. A name with no '#' is returned
				// unchanged.
				string[] elements = domainName.Split('#');
				if (elements != null && elements.Length > 0)
				{
					hostname = elements[0];
				}
			}

			return hostname;
		}

		/// <summary>
		/// Transforms a domain name out of a PTR record
		/// </summary>
		/// <param name="resoureName"></param>
		/// <returns></returns>
		private string TransformDomainName(string resoureName)
		{
			//if _http._tcp.local is returned from a query then the service name is found in the PTR record

			string retVal = string.Empty;

			if (!string.IsNullOrEmpty(resoureName))
			{
				// '#' stands in for '.', and leading and trailing dots are removed. For example
				// "#_ipp#_tcp#local#" becomes "_ipp._tcp.local".
				retVal = resoureName.Trim().Replace('#', '.');
				retVal = retVal.Trim(new char[] { '.' });
			}

			return retVal;
		}

		#endregion

	}
}

/*
 * Sends audit records of remote-access sessions to a forwarding service over .NET Remoting on the
 * local machine. A single instance is built when the class is first used: it registers a TCP
 * client channel, reads the remoting port from configuration and creates a proxy for the
 * forwarder. Write checks the session details, copies them into an AuditSessionRecord and passes
 * it to that proxy. A failed call drops the proxy, and the next Write rebuilds it from the stored
 * URL.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Configuration;
using LANRITOR.Common.Configuration;
namespace LANRITOR.RemoteAccess
{
    public class AuditSessionLogger
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
  
        /// <summary>
        /// Proxy for the remote forwarder; null when setup or the last forward call failed, which
        /// makes Write try to reconnect before it sends anything.
        /// </summary>
        private MWRemotingInterfaces.IAuditSessionForwarder m_forwarder = null;
  
        /// <summary>
        /// Endpoint of the forwarder; stays null if the configuration lookup throws, and then Write
        /// can never reconnect.
        /// </summary>
        private string m_remoteURL = null;

        /// <summary>
        /// Built eagerly by the static initializer, so the channel registration and proxy setup run
        /// once, the first time the class is used.
        /// </summary>
        private static volatile AuditSessionLogger m_instance = new AuditSessionLogger();

        private AuditSessionLogger()
        {
            logger.Debug("c'tor");
            Initialize();
        }

        public static AuditSessionLogger Instance
        {
            get
            {
                return m_instance;
            }
        }

        private void Initialize()
        {
            logger.Debug("Initialize");
            string port = null;

            // Binary client formatter, so records travel in binary form over the channel.
            BinaryClientFormatterSinkProvider binaryFormat = new BinaryClientFormatterSinkProvider();

            IDictionary props = new Hashtable();
            // Port 0 lets the system pick a free port for the channel instead of a fixed one.
            props["port"] = 0;
            props["name"] = "AuditSessionLogger";
           
            // Only logs the channels already registered in the process.
            for (int i = 0; i < ChannelServices.RegisteredChannels.Length; i++)
            {
                logger.DebugFormat("Initialize: Registered Channel Name({0})", ChannelServices.RegisteredChannels[i].ChannelName);
            }
            // Sits outside the try, so any exception from registration leaves the constructor
            // instead of being logged.
            ChannelServices.RegisterChannel(new TcpChannel(props, binaryFormat, null), false);
                                                      
            try
            {
                if (m_remoteURL == null)
                {
                    port = (new Configurator()).GetKey("MW/General", "RemotingPort");
                    m_remoteURL = "tcp://localhost:" + port + "/ExpertSystemRemote";
                }

                logger.DebugFormat("Initialize: url({0})", m_remoteURL);

                // GetObject builds the proxy locally, so an unreachable server usually shows up
                // only at the first forward call in Write.
                m_forwarder = (MWRemotingInterfaces.IAuditSessionForwarder)Activator.GetObject(typeof(MWRemotingInterfaces.IAuditSessionForwarder), m_remoteURL);
            }
            catch (ConfigurationErrorsException ce)
            {
                m_forwarder = null;
                logger.ErrorFormat("Initialize: failed to find config info, error({0})", ce.Message);
            }
            catch (FileLoadException fe)
            {
                m_forwarder = null;
                logger.ErrorFormat("Initialize: failed load assembly, error({0})", fe.Message);
            }
            catch (FileNotFoundException fne)
            {
                m_forwarder = null;
                logger.ErrorFormat("Initialize: failed to find config file, error({0})", fne.Message);
            }
            catch (RemotingException re)
            {
                m_forwarder = null;
                logger.ErrorFormat("Initialize: failed error({0})", re.Message);
            }
            catch (MemberAccessException me)
            {
                m_forwarder = null;
                logger.ErrorFormat("Initialize: failed error ({0})", me.Message);
            }
        }

        public bool Write(string userName, IPAddress hostIP, string hostDNS, short hostPort, IPAddress clientIP, string clientDNS, string protocol, DateTime startTime, DateTime endTime, string reason)
        {
            // Reconnects only when a URL was found earlier; without one, every Write returns
            // false.
            if (m_forwarder == null && m_remoteURL != null)
            {
                try
                {
                    m_forwarder = (MWRemotingInterfaces.IAuditSessionForwarder)Activator.GetObject(typeof(MWRemotingInterfaces.IAuditSessionForwarder), m_remoteURL);
                }
                catch (RemotingException re)
                {
                    m_forwarder = null;
                    logger.ErrorFormat("Write: reconnect failed error({0})", re.Message);
                }
            }

            // Returns false before any argument checks, so bad arguments are reported only while a
            // proxy exists.
            if (m_forwarder == null)
            {
                return false;
            }

            // hostDNS and clientIP are copied without checks and may be null; the other reference
            // and string arguments throw ArgumentException when null or empty.
            AuditSessionRecord record = new AuditSessionRecord();

            if (String.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("Must not be null or empty", "Username");
            }

            record.Username = userName;

            if (String.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("Must not be null or empty", "Username");
            }

            record.Username = userName;

            record.HostPort = hostPort;

            record.HostDNS = hostDNS;

            if (hostIP == null)
            {
                throw new ArgumentException("Must not be null or empty", "hostIP");
            }
            record.HostIp = hostIP;

            if (String.IsNullOrEmpty(clientDNS))
            {
                throw new ArgumentException("Must not be null or empty", "ClientDNS");
            }
            record.ClientDNS = clientDNS;

            record.ClientIp = clientIP;

            if (String.IsNullOrEmpty(protocol))
            {
                throw new ArgumentException("Must not be null or empty", "Protocol");
            }
            record.Protocol = protocol;

            // Both times keep the caller's DateTimeKind, and no check requires endTime to come
            // after startTime.
            if (startTime.Kind == DateTimeKind.Unspecified)
            {
                record.TimeStarted = DateTime.SpecifyKind(startTime, DateTimeKind.Unspecified);
            }
            else
            {
                record.TimeStarted = startTime;
            }

            if (endTime.Kind == DateTimeKind.Unspecified)
            {
                record.TimeEnded = DateTime.SpecifyKind(endTime, DateTimeKind.Unspecified);
            }
            else
            {
                record.TimeEnded = endTime;
            }

            if (String.IsNullOrEmpty(reason))
            {
                throw new ArgumentException("Must not be null or empty", "reason");
            }
            record.TerminationReason = reason;

            // Any exception from the forward call is logged and turned into false, and the proxy
            // is dropped so the next Write rebuilds it.
            try
            {
                m_forwarder.ForwardAuditRecord(record);
            }
            catch (RemotingException re)
            {
                m_forwarder = null;
                logger.ErrorFormat("Write failed: {0})", re.Message);
                return false;
            }
            catch (SocketException se)
            {
                m_forwarder = null;
                logger.ErrorFormat("Write failed: {0})", se.Message);
                return false;
            }
            catch (Exception e)
            {
                m_forwarder = null;
                logger.ErrorFormat("Write failed: {0})", e.Message);
                return false;
            }
            return true;
        }
    }
}

/*
 * Opens the TCP connection to the server on the target device that a connection request names, and
 * starts tunnelling it to the bridge server through a HostDataExchanger. Start connects the
 * socket; on failure it closes the socket and raises the stopped event. On success it wires the
 * exchanger's events so that a started exchange raises OnServerAppStarted and an ended one closes
 * the socket and raises OnServerAppStopped. Raising the stopped event first asks the host gateway
 * to close the session and then releases the gateway channel, whether or not that call succeeded.
 */
using LANRITOR.RemoteAccess.Common;
using System;
using System.Net.Sockets;
using System.Net;



using log4net;
using System.Reflection;







using Midalin.MW.OM.Business.Properties;
using System.ServiceModel;
using System.ServiceModel.Channels;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Business.Administration.Client;

namespace Midalin.MW.OM.Business.RemoteAccess.Servers
{
    /// <summary>
    /// Encapsulates the RAS server app.
    /// </summary>
    public class ServerApplication
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region constructor

        public ServerApplication(ConnectionRequest request)
        {
            this.request = request;
        }

        #endregion

        #region fields

        /// <summary>
        /// Shared with subclasses, which read the host address, session Guid and custom parameters
        /// from it.
        /// </summary>
        protected ConnectionRequest request;
        /// <summary>
        /// Null until Start gets a connected socket; replaced on each later successful Start.
        /// </summary>
        protected HostDataExchanger dataExchanger;

        #endregion

        #region events

        public event EventHandler<SessionEventArgs> OnServerAppStarted;

        #endregion

        #region public methods

        public event EventHandler<SessionEventArgs> OnServerAppStopped;


        public ConnectionRequest Request
        {
            get { return request; }
        }

        public bool Start()
        {
            
            bool ret = false;

            
            // Read before the socket is opened and passed to the exchanger as the bridge server
            // URI.
            string baseUrl = (AdminProxy.CurrentAdminProxy as IServiceConfigurationProvider).GetBaseServiceUrl();


            // open a socket to the server that was specified on the host
            Socket socket = null;

            try
            {
                // IPAddress.Parse throws inside the try for a host name or malformed address, and
                // that becomes CouldNotCreateSocketWithRemoteDevice.
                IPEndPoint serverIPEndPoint = new IPEndPoint(IPAddress.Parse(request.HostIP), request.HostPort);
                // The socket is IPv4, blocking, and a send gives up after one minute (60000 ms).
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Blocking = true;
                socket.SendTimeout = (int)TimeSpan.FromMinutes(1).TotalMilliseconds;
                socket.Connect(serverIPEndPoint);
            }
            catch (Exception e)
            {
                logger.Error(string.Format("{0} could not create socket connection.", request), e);
                ret = false;
                string failureMessage = string.Empty;
                // For a pushable server the message is prefixed with the note that the server
                // could at least be pushed, since Push runs before Start.
                if (this is IPushableServer)
                {
                    failureMessage = string.Format(Resources.AtLeastAbleToPushServerFormat, this.request.RemoteService);
                }
                failureMessage += string.Format(Resources.CouldNotConnectMessageFormat, this.request.HostIP, this.request.HostPort);
                SessionEventArgs args = new SessionEventArgs(this.request.SessionGuid, ConnectionStatus.Error, TerminationReason.CouldNotCreateSocketWithRemoteDevice, failureMessage);
                // Closed here because no exchanger will take over the socket on this path.
                if (socket != null)
                    socket.Close();
                this.FireAppStoppedEvent(args);

                

                return ret;
            }
            
            // setup data exchange between the server socket and remote site using the HTTP tunnel
            logger.InfoFormat("{0} successfully opened socket connection.", request); 

	    
            // From here the exchanger holds the socket; it comes back through the end event, where
            // HandleSocket closes it.
            dataExchanger = new HostDataExchanger(request, socket, baseUrl);
            dataExchanger.OnDataExchangeStarted += new EventHandler<SessionEventArgs>(dataExchanger_OnDataExchangeStarted);
            dataExchanger.OnDataExchangeEnded += new DataExchangeEndedHandler(dataExchanger_OnDataExchangeEnded);

            // start the exchange
            dataExchanger.StartExchange();

            
            return ret;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Closes the socket before raising the stopped event, so OnServerAppStopped listeners see
        /// the connection already closed.
        /// </summary>
        void dataExchanger_OnDataExchangeEnded(object sender, SessionEventArgs e, Socket socket)
        {
            HandleSocket(socket);
            this.FireAppStoppedEvent(e);
        }

        void dataExchanger_OnDataExchangeStarted(object sender, SessionEventArgs e)
        {
            this.FireAppStartedEvent(e);
        }

        public void Stop()
        {

        }

        protected void FireAppStartedEvent(SessionEventArgs e)
        {
            if (OnServerAppStarted != null)
                this.OnServerAppStarted.Invoke(this, e);
        }

        /// <summary>
        /// The gateway client is fetched fresh here rather than reused, and a CloseFromSite failure
        /// is only logged so the stopped event still fires. If fetching the client itself throws,
        /// hostGateway stays null and CloseChannel skips it.
        /// </summary>
        protected void FireAppStoppedEvent(SessionEventArgs e)
        {
            // close our connection with the host gateway
            IHostGatewayV6 hostGateway = null;
            try
            {
                hostGateway = AdminProxy.CurrentAdminProxy.GetHostGatewayService();
                hostGateway.CloseFromSite(e.SessionGuid, e.TerminationReasonCode, e.TerminationReason);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Could not call 'CloseFromSite'. Exception: {0}. Termination reason would have been '{1}'", ex.ToString(), e.TerminationReasonCode);
            }
            CloseChannel(hostGateway as IChannel);
            if (OnServerAppStopped != null)
                this.OnServerAppStopped.Invoke(this, e);
        }

        /// <summary>
        /// A socket that is null or no longer connected is left alone; only a connected one is
        /// closed.
        /// </summary>
        private void HandleSocket(Socket socket)
        {
            if (socket == null)
                return;
            if (!socket.Connected)
                return;
            socket.Close();
        }

        /// <summary>
        /// Same rule as WcfWrapper.Close: a healthy channel is closed, a faulted one is aborted,
        /// and Abort is the fallback if Close throws.
        /// </summary>
        private void CloseChannel(IChannel channel)
        {
            if (channel != null)
            {
                try
                {
                    if (channel.State != System.ServiceModel.CommunicationState.Faulted)
                    {
                        channel.Close();
                    }
                    else
                    {
                        channel.Abort();
                    }
                }
                catch (Exception)
                {
                    channel.Abort();
                }
            }
        }

        #endregion

    }
}

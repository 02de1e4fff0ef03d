/*
 * Connects a TCP socket on the local device to the bridge server over HTTP for one remote-access
 * session, and wraps the gateway service calls that move byte blocks to and from the technician.
 * HostDataExchanger builds an HttpWrapper and a SocketHttpDataExchanger from the request, then
 * relays that inner exchanger's start and end events with itself as the sender. StartExchange and
 * StopExchange pass straight through, so subscribers must be attached before StartExchange to see
 * the start. WcfWrapper holds one gateway service client per session Guid and turns session-closed
 * faults into SessionClosedException.
 */
using System;
using System.Net.Sockets;
using LANRITOR.RemoteAccess.Common;
using LANRITOR.Business.Administration.Common.RemoteAccess;
using LANRITOR.Business.Administration.Common;
using System.ServiceModel.Channels;
using System.ServiceModel;
using log4net;
using System.Reflection;
using System.Web;
using Midalin.MW.OM.Business.Common;

namespace Midalin.MW.OM.Business.RemoteAccess
{
    public class HostDataExchanger
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region constants

        private const int MAX_BUFFER_SIZE = 65536; // 64k

        #endregion

        #region Member Variables

        private ConnectionRequest request;
        private SocketHttpDataExchanger internalDataExchanger;
        private Guid omGuid;
        private HttpWrapper httpWrapper;
        #endregion

        #region events

        public event EventHandler<SessionEventArgs> OnDataExchangeStarted;
        public event DataExchangeEndedHandler OnDataExchangeEnded;

        #endregion

        #region IDataExchanger Members


        /// <summary>
        /// Enum.Parse throws ArgumentException when request.RemoteService is not a RemoteService
        /// name, so a bad service string fails here before any exchanger exists. The socket goes to
        /// the inner exchanger, which hands it back in the end event.
        /// </summary>
        public HostDataExchanger(ConnectionRequest request, Socket socket, string bridgeServerUri)
        {
            this.request = request;

            this.omGuid = ApplicationContext.GetOMGuid();
            this.httpWrapper = new HttpWrapper(request.SessionGuid, bridgeServerUri, omGuid, "OM");
            RemoteService service = (RemoteService)Enum.Parse(typeof(RemoteService), request.RemoteService);
            internalDataExchanger = new SocketHttpDataExchanger(request.SessionGuid, socket, service, httpWrapper);
            // Both inner events are hooked in the constructor, so any exchange started later
            // reaches the relays below.
            internalDataExchanger.OnDataExchangeStarted += new EventHandler<SessionEventArgs>(internalDataExchanger_OnDataExchangeStarted);
            internalDataExchanger.OnDataExchangeEnded += new DataExchangeEndedHandler(internalDataExchanger_OnDataExchangeEnded);
        }



        /// <summary>
        /// Passes the socket on unchanged so the outer listener can deal with it once the session
        /// is over.
        /// </summary>
        private void internalDataExchanger_OnDataExchangeEnded(object sender, SessionEventArgs args, Socket socket)
        {
            this.FireSessionEnded(args, socket);
        }

        private void internalDataExchanger_OnDataExchangeStarted(object sender, SessionEventArgs e)
        {
            this.FireSessionStarted(e);
        }

        public void StartExchange()
        {
            internalDataExchanger.StartExchange();
        }


        public void StopExchange(TerminationReason error, string reason)
        {
            internalDataExchanger.StopExchange(error, reason);
        }


        #endregion


        private void FireSessionStarted(SessionEventArgs e)
        {
            if (OnDataExchangeStarted != null)
                this.OnDataExchangeStarted.Invoke(this, e);
        }

        /// <summary>
        /// With no subscriber the end is dropped and the socket stays as the inner exchanger left
        /// it.
        /// </summary>
        private void FireSessionEnded(SessionEventArgs e, Socket socket)
        {
            if (OnDataExchangeEnded != null)
                this.OnDataExchangeEnded.Invoke(this, e, socket);
        }
    }

    public class WcfWrapper : IHttpRasServiceWrapper
    {
        /// <summary>
        /// Fetched once in the constructor from the current admin proxy and reused for every
        /// Receive and Send of this session.
        /// </summary>
        IHostGatewayV6 hostGateway;
        private Guid sessionGuid;

        public WcfWrapper(Guid sessionGuid)
        {
            this.sessionGuid = sessionGuid;
            hostGateway = AdminProxy.CurrentAdminProxy.GetHostGatewayService();

        }

        #region IHttpRasSessionServices Members

        /// <summary>
        /// Returns whatever blocks the gateway holds for this session. A SessionClosedFault becomes
        /// SessionClosedException carrying the fault's termination reason; any other exception
        /// propagates unchanged.
        /// </summary>
        public byte[][] Receive()
        {
            try
            {
                return hostGateway.ReceiveFromTech(sessionGuid);
            }
            catch (FaultException<SessionClosedFault> ex)
            {
                throw new SessionClosedException(ex.Detail.TerminationReason, null);
            }
        }

        public void Send(byte[] bytes)
        {
            try
            {
                hostGateway.SendToTech(sessionGuid, bytes);
            }
            catch (FaultException<SessionClosedFault> ex)
            {
                throw new SessionClosedException(ex.Detail.TerminationReason, null);
            }
        }

        /// <summary>
        /// Only a client that is also an IChannel is closed. A faulted channel is aborted, because
        /// Close on a faulted WCF channel throws, and any exception from Close also falls back to
        /// Abort.
        /// </summary>
        public void Close()
        {
            object channel = hostGateway as IChannel;

            if (channel != null)
            {
                try
                {
                    if (((IChannel)channel).State != CommunicationState.Faulted)
                    {
                        ((IChannel)channel).Close();
                    }
                    else
                    {
                        ((IChannel)channel).Abort();
                    }
                }
                catch (Exception)
                {
                    ((IChannel)channel).Abort();
                }
            }
        }

        #endregion
    }
}

/*
 * Listens for RAS commands from the fast command poller. For commands that name the
 * ManagementTools remote service, it runs an HttpTransferClient session and re-raises that
 * session's start and stop events from the shared Instance. Initialize must be called with the
 * poller before any command is handled.
 */
#region Using directives

using System.Reflection;

using log4net;

using LANRITOR.Communication.Commands;
using LANRITOR.RemoteAccess.Common;
using System;

#endregion

namespace Midalin.MW.RemoteControlServer.Business
{
    public class RmtSessionRequestManager
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The single shared instance; subscribers attach to its HttpTransferStarted and
        /// HttpTransferStopped events.
        /// </summary>
        public static readonly RmtSessionRequestManager Instance = new RmtSessionRequestManager();

        private ExpertSystemProxy expertSystem;

        #endregion

        #region Events

        public event EventHandler<EventArgs> HttpTransferStarted;
        public event EventHandler<EventArgs> HttpTransferStopped;

        #endregion

        #region Public Methods

        public void Initialize(FastCommandPoller poller)
        {
            poller.OnRasCommandReceived += new RasCommandHandler(poller_OnRasCommandReceived);
            this.expertSystem = new ExpertSystemProxy();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs on whatever thread the poller raises the event on and blocks that thread until the
        /// session ends, because Start returns only after its polling loop stops.
        /// </summary>
        void poller_OnRasCommandReceived(object sender, RasCommand command)
        {
            ConnectionRequest request = new ConnectionRequest(
                command.SessionGuid,
                command.DeviceGuid,
                command.HostIP,
                command.HostPort,
                command.RemoteService,
                command.CustomParameters,
                command.RequiresConsent);

            // Enum.Parse throws for a name that is not a RemoteService member; any service other
            // than ManagementTools is ignored.
            if ((RemoteService)Enum.Parse(typeof(RemoteService), request.RemoteService) != RemoteService.ManagementTools)
            {
                return;
            }

            logger.InfoFormat("Connection request received: {0}", request);

            HttpTransferClient client = new HttpTransferClient(request.SessionGuid);
            client.TransferStarted += new EventHandler<EventArgs>(transferClient_TransferStarted);
            client.TransferStopped += new EventHandler<EventArgs>(transferClient_TransferStopped);

            //start the transfer
            client.Start();
        }

        /// <summary>
        /// Re-raised with this manager as the sender and new empty arguments.
        /// </summary>
        void transferClient_TransferStarted(object sender, EventArgs e)
        {
            if (this.HttpTransferStarted != null)
            {
                HttpTransferStarted(this, new EventArgs());
            }
        }

        void transferClient_TransferStopped(object sender, EventArgs e)
        {
            if (this.HttpTransferStopped != null)
            {
                HttpTransferStopped(this, new EventArgs());
            }
        }

        #endregion
    }
}

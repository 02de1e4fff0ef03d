using System;
using Midalin.MW.RemoteControlServer.Business;
using LANRITOR.Communication.Commands;
using System.ServiceModel;
using System.Reflection;
using log4net;
using LANRITOR.Security.Cryptography;
using Midalin.MW.OM.Business.Common;
using LANRITOR.RemoteAccess.Common;
using LANRITOR.OM.Desktop;
using Midalin.MW.OM.Business.RemoteAccess.Servers;
using LANRITOR.OM.DesktopReporter.OMDesktopService;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Client;

namespace Midalin.MW.OM.Business.RemoteAccess
{
    /// <summary>
    /// Receives,validates and processes a host's request for connection from the configured start station.
    /// </summary>
    public class SessionRequestManager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static readonly SessionRequestManager Instance = new SessionRequestManager();

        private ExpertSystemProxy expertSystem;

        /// <summary>
        /// Subscribes to RAS commands from the poller. Calling this more than once adds the handler
        /// again, so each command would be processed more than once.
        /// </summary>
        public void Initialize(FastCommandPoller poller)
        {
            poller.OnRasCommandReceived += new RasCommandHandler(poller_OnRasCommandReceived);
            expertSystem = new ExpertSystemProxy();

        }

	 
        /// <summary>
        /// We've received a connection request, so we need to process it.
        /// </summary>
        private void poller_OnRasCommandReceived(object sender, RasCommand command)
        {
            // first see if we should process this request. we may need to ask desktop for user consent
            ConnectionRequest request = new ConnectionRequest(command.SessionGuid, command.DeviceGuid, command.HostIP, command.HostPort, command.RemoteService, command.CustomParameters, command.RequiresConsent);
            // Parsed before consent is asked, so a request naming an unknown service throws before
            // the user is prompted.
            RemoteService service = (RemoteService)Enum.Parse(typeof(RemoteService), request.RemoteService);

            logger.InfoFormat("Connection request received: {0}", request);
            // Requests that need no consent go ahead as if the user had allowed them.
            AllowDenyResult userConsentResult = AllowDenyResult.Yes; // default alloy user consent
            
            // may need to get user consent
            if (request.RequiresConsent)
            {
                logger.InfoFormat("{0} needs consent from desktop user.", request);
                userConsentResult = DesktopReporter.Instance.GetUserConsent();
                logger.InfoFormat("{0} consent result: {1}", request, userConsentResult);

                // The consent result goes back to the command service for both allow and deny, and
                // it is sent only when consent was needed.
                RasCommandResult commandResponse = new RasCommandResult();
                commandResponse.CommandGuid = command.CommandGuid;
                commandResponse.OMGuid = command.OMGuid;
                commandResponse.ConnectionEstablished = true;
                commandResponse.ConsentResult = ConvertAlloyDenyToConsent(userConsentResult);
                commandResponse.OriginatorAddress = command.OriginatorAddress;

                AdminProxy.CurrentAdminProxy.GetOMCommandService().AddCommandResult(commandResponse);

                // if consent required, if deny, return
                if (request.RequiresConsent && userConsentResult != AllowDenyResult.Yes)
                {
                    // Any answer other than Yes, including a timeout, stops the session
                    // before a server app starts.
                    return;
                }
            }

            if (request.RemoteService == "FileTransfer")
            {
                // This function is not implemented in this version of OM.
                // This is here for the sake of completeness.                
                return;
            }
            else
            {
                // start server app
                ServerApplication serverApp = new ServerApplication(request);
                serverApp.OnServerAppStarted += new EventHandler<SessionEventArgs>(serverApp_OnServerAppStarted);
                serverApp.OnServerAppStopped += new EventHandler<SessionEventArgs>(serverApp_OnServerAppStopped);

                // Only PushedApplication subclasses implement IPushableServer. A failed push has
                // already raised the stopped event, so returning here is enough.
                if (serverApp is IPushableServer) // if this is the case, we just installed an application appliance on the device.
                {
                    if (!(serverApp as IPushableServer).Push()) // if we could not push it, we're finished
                        return;
                }

                serverApp.Start();




            }

        }
      
        /// <summary>
        /// Reports to the desktop that remote control is active.
        /// </summary>
        void serverApp_OnServerAppStarted(object sender, SessionEventArgs e)
        {
            logger.InfoFormat("Session {0} started.", e.SessionGuid);

            DesktopReporter.Instance.SendStatus(OMLSTATUS.OML_RAS_CONNECTED);

        }

        /// <summary>
        /// Reports to the desktop that remote control is inactive. The termination reason decides
        /// whether a pushed appliance is uninstalled.
        /// </summary>
        void serverApp_OnServerAppStopped(object sender, SessionEventArgs e)
        {
            logger.InfoFormat("Session {0} ended. Status: {1} TerminationReasonCode: {2} TerminationDetails: {3}", e.SessionGuid, e.ConnectionStatus, e.TerminationReasonCode, e.TerminationReason);

            DesktopReporter.Instance.SendStatus(OMLSTATUS.OML_RAS_DISCONNECTED);

            ServerApplication app = sender as ServerApplication;
            RemoteService service = (RemoteService)Enum.Parse(typeof(RemoteService), app.Request.RemoteService);            
            if (app != null)
            {   
                if (TerminationBehaviour.GetReasonBehaviour(e.TerminationReasonCode).ServerAppHandlingOption == ServerAppAdministration.Stop && sender is IPushableServer)
                {
                    (sender as IPushableServer).Pull();
                }
            }
        }
        
       

        /// <summary>
        /// Any value not listed becomes Error.
        /// </summary>
        private ConsentResult ConvertAlloyDenyToConsent(AllowDenyResult result)
        {
            switch (result)
            {
                case AllowDenyResult.No:
                    return ConsentResult.Denied;

                case AllowDenyResult.Timeout:
                    return ConsentResult.TimedOut;

                case AllowDenyResult.NOTSUPPORTED:
                    return ConsentResult.NotSupported;

                case AllowDenyResult.NoActiveUsers:
                    return ConsentResult.NoActiveUsers;

                case AllowDenyResult.Yes:
                    return ConsentResult.Allowed;

                default:
                    return ConsentResult.Error;
            }

        }

    }
}

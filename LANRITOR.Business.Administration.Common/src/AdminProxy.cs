using LANRITOR.Business.Administration.Common.Commands;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Common.RemoteAccess;

namespace LANRITOR.Business.Administration.Common
{
    /// <summary>
    /// Hands out the clients of the Service Center's services. Each program installs its own
    /// proxy as CurrentAdminProxy at start (the service, the installer, the remote tools agent);
    /// a program that does not use a service throws from its getter.
    /// </summary>
    public abstract class AdminProxy
    {
        public static AdminProxy CurrentAdminProxy { get; set; }

        public abstract IOMCommandServiceV6 GetOMCommandService();

        public abstract IOMInstallerServiceV8 GetInstallerService();

        public abstract ITransmissionControllerV6 GetTransmissionControllerService();

        public abstract IBridgeV6 GetBridgeService();

        public abstract IHostGatewayV6 GetHostGatewayService();

        public abstract IErrorReportingV6 GetErrorReportingService();

        public abstract IAppServerCommunicationV6hf GetAppServerCommunicationService();

        /// <summary>
        /// Only the technician's side talks to the tech gateway; an on-site proxy keeps this one.
        /// </summary>
        public virtual ITechGatewayV6 GetTechGatewayService()
        {
            throw new System.NotSupportedException();
        }
    }
}

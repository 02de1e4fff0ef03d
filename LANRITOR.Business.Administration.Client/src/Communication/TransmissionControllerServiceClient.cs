/*
 * Proxy for the transmission controller service that checks a status or posts a data block for a
 * GUID; both calls log at debug level, then return the service's CommunicationStatus unchanged.
 */
using LANRITOR.Communication.Core;
using LANRITOR.Business.Administration.Common.Communication;
using System.Reflection;
using log4net;
using LANRITOR.Security.Authentication;

namespace LANRITOR.Business.Administration.Client.Communication
{
    public class TransmissionControllerServiceClient : WcfServiceProxy<ITransmissionControllerV6>, ITransmissionControllerV6
    {
        /// <summary>
        /// One logger shared by all instances; GetCurrentMethod in this static initializer yields
        /// this class as the declaring type.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public override string ServiceName
        {
            get
            {
                return "TransmissionController.svc";
            }
        }

        /// <summary>
        /// The optional header service is forwarded to the base proxy, unlike the other clients
        /// shown, which pass two arguments.
        /// </summary>
        public TransmissionControllerServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName, IAuthenticationHeaderService authenticationHeaderService = null)
            : base(configProvider, endPointConfigurationName, authenticationHeaderService)
        {
        }

        public CommunicationStatus CheckOMStatus(System.Guid omGuid)
        {
            // Skips formatting the message when debug logging is off.
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("CheckOMStatus: om({0})", omGuid);
            }
            return Channel.CheckOMStatus(omGuid);
        }

        public CommunicationStatus PostOMData(System.Guid omGuid, byte[] data)
        {
            if (logger.IsDebugEnabled)
            {
                // Only the GUID is logged, not the byte payload.
                logger.DebugFormat("PostOMData: om({0})", omGuid);
            }
            return Channel.PostOMData(omGuid, data);
        }
    }
}

using System;
using LANRITOR.Business.Administration.Common.Communication;
using LANRITOR.Communication.Core;

namespace LANRITOR.Business.Administration.Client.Communication
{
    /// <summary>
    /// The Service Center's TransmissionController service as the peer of a site's
    /// TransmissionControllerClient: each post and status check names the site.
    /// </summary>
    public class TransmissionControllerPeer : ICommunicationPeer
    {
        private readonly ITransmissionControllerV6 service;
        private readonly Guid omGuid;

        public TransmissionControllerPeer(ITransmissionControllerV6 service, Guid omGuid)
        {
            this.service = service;
            this.omGuid = omGuid;
        }

        public CommunicationStatus PostData(byte[] data)
        {
            return service.PostOMData(omGuid, data);
        }

        public CommunicationStatus CheckStatus()
        {
            return service.CheckOMStatus(omGuid);
        }
    }
}

using System;
using System.ServiceModel;
using LANRITOR.Communication.Core;

namespace LANRITOR.Business.Administration.Common.Communication
{
    /// <summary>
    /// TransmissionController.svc: the receiving end of a site's numbered packages. Both calls
    /// answer with how far the Service Center has received and processed the site's packages.
    /// </summary>
    [ServiceContract]
    public interface ITransmissionControllerV6
    {
        [OperationContract]
        CommunicationStatus CheckOMStatus(Guid omGuid);

        [OperationContract]
        CommunicationStatus PostOMData(Guid omGuid, byte[] data);
    }
}

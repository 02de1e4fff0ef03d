using System.ServiceModel;

namespace LANRITOR.Business.Administration.Common.Communication
{
    /// <summary>
    /// AppServerCommunication.svc: tells the Service Center's web instances that a package changed.
    /// </summary>
    [ServiceContract]
    public interface IAppServerCommunicationV6hf
    {
        [OperationContract]
        void NotifyWebInstanceCCPackagesChanged();

        [OperationContract]
        void NotifyWebInstanceMacDMPackageChanged();

        [OperationContract]
        void NotifyDiagnosticCollectorPackageChanged();
    }
}

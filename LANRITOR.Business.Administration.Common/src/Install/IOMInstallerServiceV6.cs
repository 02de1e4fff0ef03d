using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using LANRITOR.Common.OMInstall;

namespace LANRITOR.Business.Administration.Common.Install
{
    /// <summary>
    /// Installer.svc: registration of a site's manager with the Service Center, and what an
    /// installation fetches from it.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(DeviceManager))]
    [ServiceKnownType(typeof(MobileDeviceManager))]
    [ServiceKnownType(typeof(OnsiteManager))]
    public interface IOMInstallerServiceV6
    {
        [OperationContract]
        byte[] GetManagedElements(Guid omGuid, Guid deviceGuid);

        [OperationContract]
        byte[] GetConcreteTableBasedManagedElements(Guid omGuid, Guid deviceGuid);

        [OperationContract]
        byte[] GetSeedTables(Guid omGuid, Guid deviceGuid, List<SeedTableInfo> seedTables);

        [OperationContract]
        SCRegistrationResponse RegisterAgent(MonitoringAgent agent);

        [OperationContract]
        SCRegistrationResponse ReRegisterAgent(MonitoringAgent agent);

        [OperationContract]
        SCRegistrationResponse PostNewLA(string varCode, Guid laGuid, Guid customerGuid, OMLType omlType, DateTime timeAtSite, string version, string osVersion, int mwExpertPort);

        [OperationContract]
        SCRegistrationResponse PostNewAgent(MonitoringAgent agent);

        [OperationContract]
        SCInfo GetSCInfo();

        [OperationContract]
        bool IsVarDomainNameValid(string domainName);

        [OperationContract]
        void ReportOMUninstall(Guid omGuid);

        [OperationContract]
        byte[] GetOMLBrandingData(Guid omlGuid, out string Error);

        [OperationContract]
        void PostOMUpgrade(List<Guid> omGuids);

        [OperationContract]
        void UpgradeCustomersOMLs(List<Guid> customersGuids);

        [OperationContract]
        string GetOMPrimaryUpgradePackageUrl(Guid omGuid);

        [OperationContract]
        bool SaveOMInstallHistory(DataSet ds, out string Error);

        [OperationContract]
        void ReportOMLUninstall(Guid omlGuid);
    }

    [ServiceContract]
    public interface IOMInstallerServiceV8 : IOMInstallerServiceV6
    {
        [OperationContract]
        byte[] GetMacDMInstallBinary(Guid customerGuid, int varID);

        [OperationContract]
        SCOmInstallCheckResponse CheckOmInstall(OMInstallCheckAgent agent);

        [OperationContract]
        bool IsDeviceGuidValid(Guid customerGuid, Guid deviceGuid);

        [OperationContract]
        bool IsCustomerEnrolled(Guid customerGuid);

        [OperationContract]
        Version GetSCInstallationVersion();

        [OperationContract]
        string GetLanritorPortalUrl();
    }
}

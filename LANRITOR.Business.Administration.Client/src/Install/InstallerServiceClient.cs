/*
 * WCF client proxy for the installer service; each method forwards its arguments to the channel
 * that WcfServiceProxy builds on first use and returns the service's result unchanged. One class
 * serves both the V8 and V6 installer contracts. The two obsolete registration calls are the only
 * methods that never reach the service. They throw at once, so callers must move to RegisterAgent.
 */
#region Using directives

using System;

using System.Data;
using System.ServiceModel;
using System.Collections.Generic;

using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Business.Administration.Client;
using LANRITOR.Common.OMInstall;
using LANRITOR.Common;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using LANRITOR.Communication.Commands;

#endregion

namespace LANRITOR.Business.Administration.Client.Install
{
    /// <summary>
    /// Client class to access proxy objects.
    /// </summary>
    public class InstallerServiceClient : WcfServiceProxy<IOMInstallerServiceV8>, IOMInstallerServiceV8, IOMInstallerServiceV6
    {
        /// <summary>
        /// Relative path appended to the configured base service URL when the channel is built. A
        /// SiteGuid query string may follow it if the configuration provider asks for the client ID
        /// to be appended.
        /// </summary>
        public override string ServiceName
        {
            get { return "Installer.svc"; }
        }

        /// <summary>
        /// The authentication header service is optional; when it is null, the base class adds no
        /// authentication header behavior to the endpoint.
        /// </summary>
        public InstallerServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName, LANRITOR.Security.Authentication.IAuthenticationHeaderService authenticationHeaderService = null)
            : base(configProvider, endPointConfigurationName, authenticationHeaderService)
        {
        }

        /// <summary>
        /// Like every pass-through here, this reads Channel, so the first call of any method builds
        /// the channel. After the provider reports a URL change, the next call rebuilds it.
        /// </summary>
        public byte[] GetMacDMInstallBinary(Guid customerGuid, int varID)
        {
            return Channel.GetMacDMInstallBinary(customerGuid, varID);
        }

        public void PostOMUpgrade( List<Guid> omGuids)
        {
            Channel.PostOMUpgrade(omGuids);
        }

        public void UpgradeCustomersOMLs(List<Guid> customersGuids)
        {
            Channel.UpgradeCustomersOMLs(customersGuids);
        }

        public string GetOMPrimaryUpgradePackageUrl(Guid omGuid)
        {
            return Channel.GetOMPrimaryUpgradePackageUrl(omGuid);
        }

        /// <summary>
        /// The service fills Error through the out parameter, and the bool result is passed back
        /// unchanged.
        /// </summary>
        public bool SaveOMInstallHistory(DataSet ds, out string Error)
        {
            return Channel.SaveOMInstallHistory(ds, out Error);
        }

        public void ReportOMLUninstall(Guid omlGuid)
        {
            Channel.ReportOMLUninstall(omlGuid);
        }

        public byte[] GetManagedElements(Guid omGuid, Guid deviceGuid)
        {
            return Channel.GetManagedElements(omGuid, deviceGuid);
        }

        public byte[] GetConcreteTableBasedManagedElements(Guid omGuid, Guid deviceGuid)
        {
            return Channel.GetConcreteTableBasedManagedElements(omGuid, deviceGuid);
        }

        public byte[] GetSeedTables(Guid omGuid, Guid deviceGuid, List<SeedTableInfo> seedTables)
        {
            return Channel.GetSeedTables(omGuid, deviceGuid, seedTables);
        }
                
        public SCRegistrationResponse RegisterAgent(MonitoringAgent agent) {
            return Channel.RegisterAgent(agent);
        }

        public SCRegistrationResponse ReRegisterAgent(MonitoringAgent agent) {
            return Channel.ReRegisterAgent(agent);
        }

        /// <summary>
        /// Kept to satisfy the interface but never contacts the service: any call raises
        /// NotSupportedException and points the caller to RegisterAgent.
        /// </summary>
        [Obsolete("Remove this method when we no longer support 2012R1 FP2 (7.0.1). Use RegisterAgent instead")]
        public SCRegistrationResponse PostNewLA(string varCode, Guid laGuid, Guid customerGuid, OMLType omlType, DateTime timeAtSite, string version, string osVersion, int mwExpertPort)
        {
            throw new NotSupportedException("Use RegisterAgent instead.");
        }
        /// <summary>
        /// Throws NotSupportedException without sending anything, even though it takes the same
        /// MonitoringAgent that RegisterAgent accepts.
        /// </summary>
        [Obsolete("Remove this method when we no longer support 2012R1 FP2 (7.0.1). Use RegisterAgent instead")]
        public SCRegistrationResponse PostNewAgent(MonitoringAgent agent)
        {
            throw new NotSupportedException("Use RegisterAgent instead.");
        }

        public SCInfo GetSCInfo()
        {
            return Channel.GetSCInfo();
        }

        public bool IsVarDomainNameValid(string domainName)
        {
            return Channel.IsVarDomainNameValid(domainName);
        }

        public SCOmInstallCheckResponse CheckOmInstall(OMInstallCheckAgent agent)
        {
            return Channel.CheckOmInstall(agent);
        }
                
        public void ReportOMUninstall(Guid omGuid)
        {
            Channel.ReportOMUninstall(omGuid);
        }   

        /// <summary>
        /// Error comes back through the out parameter alongside the returned bytes.
        /// </summary>
        public byte[] GetOMLBrandingData(Guid omlGuid, out string Error)
        {
            return Channel.GetOMLBrandingData(omlGuid, out Error);
        }

        public bool IsDeviceGuidValid(Guid customerGuid, Guid deviceGuid)
        {
            return Channel.IsDeviceGuidValid(customerGuid, deviceGuid);
        }

        public bool IsCustomerEnrolled(Guid customerGuid)
        {
            return Channel.IsCustomerEnrolled(customerGuid);
        }

        public Version GetSCInstallationVersion()
        {
            return Channel.GetSCInstallationVersion();
        }

        public string GetLanritorPortalUrl()
        {
            return Channel.GetLanritorPortalUrl();
        }

    }
}

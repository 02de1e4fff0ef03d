/*
 * Client proxy for the installer service at Installer.svc. Each member passes its arguments to the
 * WCF channel, which WcfServiceProxy creates on first use, and returns the channel's result
 * unchanged. The channel is typed as IOMInstallerServiceV8. Members from the older
 * IOMInstallerServiceV6 contract cast the channel to that interface first, so the runtime channel
 * must implement both. PostNewLA and PostNewAgent never call the service.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Install;

namespace LANRITOR.Business.Administration.Client.Install
{
	public class InstallerServiceClient : WcfServiceProxy<IOMInstallerServiceV8>, IOMInstallerServiceV8, IOMInstallerServiceV6
	{
		public override string ServiceName { get { return "Installer.svc"; } }

		public InstallerServiceClient(IServiceConfigurationProvider configProvider, string endPointConfigurationName) : base(configProvider, endPointConfigurationName) { }

		#region Members
		public byte[] GetMacDMInstallBinary(Guid customerGuid, int varID)
		{
			return Channel.GetMacDMInstallBinary(customerGuid, varID);
		}
		/// <summary>
		/// If the runtime channel does not implement IOMInstallerServiceV6, this cast throws
		/// InvalidCastException before any message is sent. The same holds for every member below
		/// that casts to V6.
		/// </summary>
		public void PostOMUpgrade(List<Guid> omGuids)
		{
			((IOMInstallerServiceV6)Channel).PostOMUpgrade(omGuids);
		}
		public void UpgradeCustomersOMLs(List<Guid> customersGuids)
		{
			((IOMInstallerServiceV6)Channel).UpgradeCustomersOMLs(customersGuids);
		}
		public string GetOMPrimaryUpgradePackageUrl(Guid omGuid)
		{
			return ((IOMInstallerServiceV6)Channel).GetOMPrimaryUpgradePackageUrl(omGuid);
		}
		/// <summary>
		/// The bool result and the out Error value are both taken from the service reply and passed
		/// back without any check here.
		/// </summary>
		public bool SaveOMInstallHistory(DataSet ds, out string Error)
		{
			return ((IOMInstallerServiceV6)Channel).SaveOMInstallHistory(ds, out Error);
		}
		public void ReportOMLUninstall(Guid omlGuid)
		{
			((IOMInstallerServiceV6)Channel).ReportOMLUninstall(omlGuid);
		}
		public byte[] GetManagedElements(Guid omGuid, Guid deviceGuid)
		{
			return ((IOMInstallerServiceV6)Channel).GetManagedElements(omGuid, deviceGuid);
		}
		public byte[] GetConcreteTableBasedManagedElements(Guid omGuid, Guid deviceGuid)
		{
			return ((IOMInstallerServiceV6)Channel).GetConcreteTableBasedManagedElements(omGuid, deviceGuid);
		}
		public byte[] GetSeedTables(Guid omGuid, Guid deviceGuid, List<SeedTableInfo> seedTables)
		{
			return ((IOMInstallerServiceV6)Channel).GetSeedTables(omGuid, deviceGuid, seedTables);
		}
		/// <summary>
		/// Registration goes through the V6 contract. The registration response is returned as the
		/// service sent it, and the two obsolete members below send callers here.
		/// </summary>
		public LANRITOR.Common.OMInstall.SCRegistrationResponse RegisterAgent(MonitoringAgent agent)
		{
			return ((IOMInstallerServiceV6)Channel).RegisterAgent(agent);
		}

		/// <summary>
		/// This method updates an agent that affects configuration.
		/// </summary>
		/// <param name="agent"></param>
		/// <returns></returns>
		public LANRITOR.Common.OMInstall.SCRegistrationResponse ReRegisterAgent(MonitoringAgent agent)
		{
			return ((IOMInstallerServiceV6)Channel).ReRegisterAgent(agent);
		}

		/// <summary>
		/// Any call throws NotSupportedException, whatever the arguments, and the channel is never
		/// touched.
		/// </summary>
		[Obsolete("Remove this method when we no longer support 2012R1 FP2 (7.0.1). Use RegisterAgent instead")]
		public LANRITOR.Common.OMInstall.SCRegistrationResponse PostNewLA(string varCode, Guid laGuid, Guid customerGuid, LANRITOR.Common.OMInstall.OMLType omlType, DateTime timeAtSite, string version, string osVersion, int mwExpertPort)
		{
			throw new NotSupportedException("Use RegisterAgent instead.");
		}
		[Obsolete("Remove this method when we no longer support 2012R1 FP2 (7.0.1). Use RegisterAgent instead")]
		public LANRITOR.Common.OMInstall.SCRegistrationResponse PostNewAgent(MonitoringAgent agent)
		{
			throw new NotSupportedException("Use RegisterAgent instead.");
		}
		/// <summary>
		/// From here on, members call the V8-typed channel directly, without a cast.
		/// </summary>
		public SCInfo GetSCInfo()
		{
			return Channel.GetSCInfo();
		}
		public Boolean IsVarDomainNameValid(string domainName)
		{
			return Channel.IsVarDomainNameValid(domainName);
		}
		public LANRITOR.Common.OMInstall.SCOmInstallCheckResponse CheckOmInstall(OMInstallCheckAgent agent)
		{
			return Channel.CheckOmInstall(agent);
		}
		public void ReportOMUninstall(Guid omGuid)
		{
			Channel.ReportOMUninstall(omGuid);
		}
		/// <summary>
		/// The branding bytes are returned and Error is set from the reply. Neither is inspected
		/// here.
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

		/// <summary>
		/// The URL for VAR settings and vTech portal
		/// </summary>
		/// <returns>Base URL for vTech portal</returns>
		public string GetLanritorPortalUrl()
		{
			return Channel.GetLanritorPortalUrl();
		}

		#endregion
	}
}

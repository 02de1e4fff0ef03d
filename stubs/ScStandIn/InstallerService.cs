// Stand-in for the SC's Installer.svc (see WcfServices.cs): RegisterAgent and ReRegisterAgent
// accept an agent whose customer and reseller domain stand in <dataDir>/customers.txt, and write
// it to <dataDir>/Agents/<agent>.txt; anything else is refused with the reason. SaveOMInstallHistory
// keeps the install status of a registered site as <dataDir>/InstallHistory/<site>/<n>.xml;
// ReportOMUninstall/ReportOMLUninstall move a registered site's file to <dataDir>/Uninstalled/;
// an unknown site is refused. GetSCInfo gives this SC's addresses; it and the registration say
// whether the SC is hosted (customers.txt names a reseller other than "Default").
// GetSCInstallationVersion answers the SC version written in <dataDir>/SCVersion.txt;
// IsVarDomainNameValid: the reseller domain stands in customers.txt.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Common.OMInstall;

namespace ScStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class InstallerService : IOMInstallerServiceV8
    {
        public SCRegistrationResponse RegisterAgent(MonitoringAgent agent)
        {
            SCRegistrationResponse response = new SCRegistrationResponse();
            string varDomainName;
            if (!Program.ReadCustomers().TryGetValue(agent.CustomerGuid.ToString(), out varDomainName))
            {
                response.ErrorMessages = new[] { "CustomerGuid could not be found" };
            }
            else if (!string.Equals(varDomainName, agent.VarCode, StringComparison.OrdinalIgnoreCase))
            {
                response.ErrorMessages = new[] { "The customer does not belong to " + agent.VarCode };
            }
            else
            {
                DeviceManager manager = agent as DeviceManager;
                OnsiteManager onsiteManager = agent as OnsiteManager;
                File.WriteAllLines(AgentFile(agent.AgentGuid), new[]
                {
                    "CustomerGuid=" + agent.CustomerGuid, "VarCode=" + agent.VarCode, "Version=" + agent.Version,
                    "OSVersion=" + agent.OSVersion, "TimeOnAgent=" + agent.TimeOnAgent.ToString("o"),
                    "MWExpertSystemPort=" + (manager != null ? manager.MWExpertSystemPort.ToString() : onsiteManager != null ? onsiteManager.MWExpertSystemPort.ToString() : ""),
                    "InstallMode=" + (manager == null ? "" : manager.InstallMode.ToString()),
                    "InstallMachine=" + (onsiteManager == null ? "" : onsiteManager.InstallMachineName + " " + onsiteManager.InstallMachineGuid)
                });
                response.Success = true;
                response.IsHosted = IsHosted();
            }
            return response;
        }

        public SCRegistrationResponse ReRegisterAgent(MonitoringAgent agent)
        {
            return RegisterAgent(agent);
        }

        public byte[] GetManagedElements(Guid omGuid, Guid deviceGuid) { throw new NotSupportedException(); }
        public byte[] GetConcreteTableBasedManagedElements(Guid omGuid, Guid deviceGuid) { throw new NotSupportedException(); }
        public byte[] GetSeedTables(Guid omGuid, Guid deviceGuid, List<SeedTableInfo> seedTables) { throw new NotSupportedException(); }
        public SCRegistrationResponse PostNewLA(string varCode, Guid laGuid, Guid customerGuid, OMLType omlType, DateTime timeAtSite, string version, string osVersion, int mwExpertPort) { throw new NotSupportedException(); }
        public SCRegistrationResponse PostNewAgent(MonitoringAgent agent) { throw new NotSupportedException(); }
        /// <summary>
        /// This SC's addresses, from the endpoint the call came in on: ScWebServices.asmx beside
        /// Installer.svc, its site on the port below.
        /// </summary>
        public SCInfo GetSCInfo()
        {
            Uri installer = OperationContext.Current.EndpointDispatcher.EndpointAddress.Uri;
            return new SCInfo
            {
                SCMessagingUrl = new Uri(installer, "ScWebServices.asmx").ToString(),
                ScUrl = installer.Scheme + "://" + installer.Host + ":" + (installer.Port - 1) + "/",
                IsHosted = IsHosted()
            };
        }

        /// <summary>
        /// Hosted when customers.txt names a reseller other than "Default", the one reseller of a
        /// self-hosted SC.
        /// </summary>
        static bool IsHosted()
        {
            return Program.ReadCustomers().Values.Any(v => !string.Equals(v, "Default", StringComparison.OrdinalIgnoreCase));
        }
        public bool IsVarDomainNameValid(string domainName) { return Program.ReadCustomers().Values.Any(v => string.Equals(v, domainName, StringComparison.OrdinalIgnoreCase)); }
        public void ReportOMUninstall(Guid omGuid) { ReportUninstall(omGuid, "Onsite Manager"); }
        public byte[] GetOMLBrandingData(Guid omlGuid, out string Error) { throw new NotSupportedException(); }
        public void PostOMUpgrade(List<Guid> omGuids) { throw new NotSupportedException(); }
        public void UpgradeCustomersOMLs(List<Guid> customersGuids) { throw new NotSupportedException(); }
        public string GetOMPrimaryUpgradePackageUrl(Guid omGuid) { throw new NotSupportedException(); }
        public void ReportOMLUninstall(Guid omlGuid) { ReportUninstall(omlGuid, "Device Manager"); }

        public bool SaveOMInstallHistory(DataSet ds, out string Error)
        {
            Error = "";
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0 || !ds.Tables[0].Columns.Contains("OMGuid"))
            {
                Error = "No install status was sent.";
                return false;
            }
            string site = Convert.ToString(ds.Tables[0].Rows[0]["OMGuid"]);
            Guid siteGuid;
            if (!Guid.TryParse(site, out siteGuid) || !File.Exists(AgentFile(siteGuid)))
            {
                Error = "Unknown site " + site;
                return false;
            }
            string dir = Path.Combine(StandInState.SiteDir("InstallHistory"), siteGuid.ToString());
            Directory.CreateDirectory(dir);
            ds.WriteXml(Path.Combine(dir, Directory.GetFiles(dir).Length + 1 + ".xml"), XmlWriteMode.WriteSchema);
            return true;
        }

        static string AgentFile(Guid agentGuid)
        {
            return Path.Combine(StandInState.SiteDir("Agents"), agentGuid + ".txt");
        }

        static void ReportUninstall(Guid agentGuid, string product)
        {
            string agentFile = AgentFile(agentGuid);
            if (!File.Exists(agentFile))
            {
                throw new FaultException("Unknown site " + agentGuid);
            }
            string uninstalled = Path.Combine(StandInState.SiteDir("Uninstalled"), agentGuid + ".txt");
            File.Copy(agentFile, uninstalled, true);
            File.AppendAllText(uninstalled, "Uninstalled=" + product + " " + DateTime.UtcNow.ToString("o") + Environment.NewLine);
            File.Delete(agentFile);
        }
        public byte[] GetMacDMInstallBinary(Guid customerGuid, int varID) { throw new NotSupportedException(); }
        public SCOmInstallCheckResponse CheckOmInstall(OMInstallCheckAgent agent) { throw new NotSupportedException(); }
        public bool IsDeviceGuidValid(Guid customerGuid, Guid deviceGuid) { throw new NotSupportedException(); }
        public bool IsCustomerEnrolled(Guid customerGuid) { throw new NotSupportedException(); }
        public Version GetSCInstallationVersion() { return new Version(File.ReadAllText(Path.Combine(StandInState.DataDir, "SCVersion.txt")).Trim()); }
        public string GetLanritorPortalUrl() { throw new NotSupportedException(); }
    }
}

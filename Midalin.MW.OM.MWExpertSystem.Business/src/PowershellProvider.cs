/*
 * Creates PowerShell runspaces and runspace pools aimed at one monitored device. Each call asks
 * the host service over WCF for the device's Windows credential and best IP address. When a
 * credential is found, the runspace targets WinRM on that address; when none is found, it runs
 * locally. The constructor stores the device and plugin GUIDs and reads the plugin version from
 * the database. Failures are logged and rethrown wrapped in InternalMonitoringException.
 */
namespace Midalin.MW.OM.MWExpertSystem.Business.Sdk.Data.Powershell
{
    #region - using -

    using System;
    using System.Linq;
    using System.Management.Automation;
    using System.Management.Automation.Runspaces;

    using HostService;

    using LANRITOR.Common.MWLogger;
    using LANRITOR.DataAccess.Sql.Entities;
    using LANRITOR.Security.CredentialManagement;
    using LANRITOR.Sdk.Monitoring;
    using LANRITOR.Sdk.Common.PluginDataModel;

    #endregion

    public class PowershellProvider : IPowershellProvider
    {
        private Guid _deviceGuid;
        private Guid _pluginGuid;
        private Guid _pluginVersionGuid;

        private WSManConnectionInfo GetConnectionInfo()
        {
            IOMService hostService = null;

            try
            {
                hostService = WcfServiceManager.GetWcfRemoteObject<IOMService>
                    ("host_service",
                    PluginManager.HostServiceOwner,
                    "IOMService");

                // A null credential passes through the cast and leads to the null return below. A
                // credential of another type makes the cast throw, which ends up in the catch.
                var credential = (WindowsCredential)hostService.GetCredentials(_deviceGuid, AuthenticationType.Windows);
                if (credential != null)
                {
                    PSCredential poshCredential = new PSCredential(
                        credential.GetFullyQualifiedUserName(), credential.Password.ConvertToSecureString());

                    string deviceAddress = hostService.GetBestIPAddress(_deviceGuid);

                    // Plain HTTP without SSL (false) to WinRM port 5985 at /wsman, using the
                    // default Microsoft.PowerShell endpoint.
                    return new WSManConnectionInfo(false, deviceAddress, 5985, "/wsman",
                                                   "http://schemas.microsoft.com/powershell/Microsoft.PowerShell", poshCredential);
                }

                return null;
            }
            catch (Exception ex)
            {
                Logger.WriteLog(MonitoringErrorCodes.PluginExecutionFail, ex);
                throw new InternalMonitoringException(ex);
            }
            finally
            {
                // Runs on every path, including after an exception, so the WCF channel is closed
                // whether or not the lookup succeeded.
                WcfServiceManager.CloseChannel(hostService as System.ServiceModel.Channels.IChannel);
            }
        }

        public PowershellProvider(Guid deviceGuid, Guid pluginGuid)
        {
            _deviceGuid = deviceGuid;
            _pluginGuid = pluginGuid;

            using (var db = EntityContextManager.GetObjectContext<PluginEntities>("PluginModel"))
            {
                // Single throws unless exactly one version row exists for the plugin, so
                // construction fails on none or several.
                _pluginVersionGuid = db.PluginVersions.Single(pv => pv.PluginGuid == _pluginGuid).PluginVersionGuid;
            }
        }

        public Runspace GetRunspace()
        {
            try
            {
                RunspaceConnectionInfo connectionInfo = GetConnectionInfo();

                if (connectionInfo != null)
                {
                    return RunspaceFactory.CreateRunspace(connectionInfo);
                }

                // Without a Windows credential this runspace runs on the local machine, not the
                // device.
                return RunspaceFactory.CreateRunspace();
            }
            catch (Exception ex)
            {
                // An exception from GetConnectionInfo is already logged and wrapped there, so here
                // it is logged again and wrapped a second time.
                Logger.WriteLog(MonitoringErrorCodes.PluginExecutionFail, ex);
                throw new InternalMonitoringException(ex);
            }
        }

        public RunspacePool GetRunspacePool()
        {
            try
            {
                RunspaceConnectionInfo connectionInfo = GetConnectionInfo();
                if (connectionInfo != null)
                {
                    // The pool keeps at least one and at most two remote runspaces.
                    return RunspaceFactory.CreateRunspacePool(1, 2, connectionInfo);
                }

                // Without Windows credentials the pool runs on the local machine instead of the
                // device.
                return RunspaceFactory.CreateRunspacePool(1, 2);
            }
            catch (Exception ex)
            {
                Logger.WriteLog(MonitoringErrorCodes.PluginExecutionFail, ex);
                throw new InternalMonitoringException(ex);
            }
        }
    }
}

using System.Drawing;

using LANRITOR.Sdk.Configuration;
using LANRITOR.Sdk.Data.Context;
using LANRITOR.Sdk.Presentation;
using LANRITOR.Sdk.Presentation.DisplayProvider;


namespace LANRITOR.Sdk
{
    /// <summary>
    /// Represents the base behavior for any service module.
    /// </summary>
    public abstract class ServiceModuleBase
    {
        public abstract Image GetIcon(IconSize size);

        public virtual void Install(IInstallContext context) { }

        public virtual void Activate(IActivationContext context) { }

        public virtual void Uninstall(IConfigurationContext context) { }

        public virtual MultiSiteDisplayProvider GetMultiSiteProvider()
        {
            return null;
        }
        
        public virtual SiteDisplayProvider GetSiteProvider()
        {
            return null;
        }
        
        public virtual DeviceDisplayProvider GetDeviceProvider()
        {
            return null;
        }

        [System.Obsolete("Use GetConfigurationProvider")]
        public virtual IMultiSiteConfigurationProvider GetMultiSiteConfigurationProvider()
        {
            return null;
        }

        public virtual ConfigurationProvider GetConfigurationProvider()
        {
            return null;
        }

        public virtual LANRITOR.Sdk.Configuration.PolicyProvider GetPolicyProvider()
        {
            return null;
        }

        public virtual MonitoringAlertingProvider GetMonitoringAlertingProvider()
        {
            return null;
        }

        /// <summary>
        /// Retrieve the handler for downloads.
        /// </summary>
        public virtual DownloadHandler GetDownloadHandler()
        {
            return null;
        }

        /// <summary>
        /// Retrieve modile information such as version.
        /// </summary>
        public virtual ServiceModuleInfo GetServiceModuleInfo()
        {
            return null;
        }

        /// <summary>
        /// Retrieve the handler for executing actions
        /// </summary>
        public virtual CommandHandler GetCommandHandler()
        {
            return null;
        }

        /// <summary>
        /// Retrieve the handler for retrieving charts
        /// </summary>
        public virtual ChartFilteringHandler GetChartFilteringHandler()
        {
            return null;
        }

        /// <summary>
        /// Retrieve the handler for exporting policies
        /// </summary>
        public virtual PolicyHandler GetPolicyHandler()
        {
            return null;
        }
    }
}

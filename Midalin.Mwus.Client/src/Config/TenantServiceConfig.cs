using Midalin.Mwus.Client.Services;
using Midalin.Mwus.Client.Interfaces;
using SimpleInjector;
using System;

namespace Midalin.Mwus.Client.Config
{
    /// <summary>
    /// Helpers for configuring Tenant API.
    /// </summary>
    public static class TenantServiceConfig
    {
        /// <summary>
        /// Register API services with tenant configuration provider registered within the container.
        /// </summary>
        /// <param name="container"></param>
        public static void RegisterServices(Container container)
        {
            container.Register<ITenantGuidContainer>(() => new TenantGuidContainer(container.GetInstance<ITenantConfigProvider>().TenantGuid), Lifestyle.Singleton);
            container.Register<ITenantConfigService, TenantConfigService>();
            container.Register<ITargetGroupService, TargetGroupService>();
            container.Register<IApprovalService, ApprovalService>();
            container.Register<IDeviceService, DeviceService>();
            container.Register<IPatchStatusService, PatchStatusService>();
        }
        /// <summary>
        /// Register API services and provide tenant configuration provider implementation.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="configProvider"></param>
        public static void RegisterServices(Container container, ITenantConfigProvider configProvider)
        {
            container.RegisterInstance(configProvider);
            RegisterTenantApiServices(container, configProvider.TenantGuid);
        }
        /// <summary>
        /// Register API services and configure tenant configuration provider within the container with given settings.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        /// <param name="tenantGuid"></param>
        /// <param name="apiKey"></param>
        public static void RegisterServices(Container container, string baseUrl, Guid tenantGuid, string apiKey)
        {
            RegisterTenantRestClient(container, baseUrl, tenantGuid, apiKey);
            RegisterTenantApiServices(container, tenantGuid);
        }
        /// <summary>
        /// Update tenant configuraton provider implementation within the container with new API base URL.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        public static void UpdateBaseUrl(Container container, string baseUrl)
        {
            ServiceConfigUtils.UpdateBaseUrl<ITenantConfigProvider>(container, baseUrl);
        }
        /// <summary>
        /// Update tenant configuraton provider implementation within the container with new API key.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="apiKey"></param>
        public static void UpdateApiKey(Container container, string apiKey)
        {
            var configProvider = container.GetInstance<ITenantConfigProvider>();
            configProvider.ApiKey = apiKey;
        }

        private static void RegisterTenantRestClient(Container container, string baseUrl, Guid tenantGuid, string apiKey)        
        {
            container.RegisterInstance<ITenantConfigProvider>(new SimpleTenantConfigProvider(baseUrl, tenantGuid, apiKey));
            container.Register<ITenantRestClient, TenantRestClient>();
        }        

        private static void RegisterTenantApiServices(Container container, Guid tenantGuid)
        {          
            container.RegisterInstance<ITenantGuidContainer>(new TenantGuidContainer(tenantGuid));
            container.Register<ITenantConfigService, TenantConfigService>();
            container.Register<ITargetGroupService, TargetGroupService>();
            container.Register<IApprovalService, ApprovalService>();
            container.Register<IDeviceService, DeviceService>();
            container.Register<IPatchStatusService, PatchStatusService>();
        }
    }
}

using Midalin.Mwus.Client.Interfaces;
using Midalin.Mwus.Client.Services;
using SimpleInjector;

namespace Midalin.Mwus.Client.Config
{
    /// <summary>
    /// Helpers for configuring Admin API.
    /// </summary>
    public static class AdminServiceConfig
    {
        /// <summary>
        /// Administrator username, required for all requests to Admin API.
        /// </summary>
        public const string AdministratorUsername = "00000000-0000-0000-0000-000000000000";

        /// <summary>
        /// Register API services with default admin configuration provider registered within the container.
        /// </summary>
        /// <param name="container"></param>
        public static void RegisterServices(Container container)
        {
            RegisterAdminApiServices(container);
        }
        /// <summary>
        /// Register API services and provide admin configuration provider implementation.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="configProvider"></param>
        public static void RegisterServices(Container container, IAdminConfigProvider configProvider)
        {
            container.RegisterInstance(configProvider);
            RegisterAdminApiServices(container);
        }
        /// <summary>
        /// Register API services and configure admin configuration provider within the container with given settings.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        /// <param name="apiKey"></param>
        public static void RegisterServices(Container container, string baseUrl, string apiKey)
        {
            RegisterAdminRestClient(container, baseUrl, apiKey);
            RegisterAdminApiServices(container);
        }
        /// <summary>
        /// Update admin configuraton provider implementation within the container with new API base URL.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        public static void UpdateBaseUrl(Container container, string baseUrl)
        {
            ServiceConfigUtils.UpdateBaseUrl<IAdminConfigProvider>(container, baseUrl);
        }
        private static void RegisterAdminRestClient(Container container, string baseUrl, string apiKey)
        {
            container.RegisterInstance<IAdminConfigProvider>(new SimpleAdminConfigProvider(baseUrl, apiKey));
            container.Register<IAdminRestClient, AdminRestClient>();
        }

        private static void RegisterAdminApiServices(Container container)
        {
            container.Register<IConfigService, ConfigService>();
            container.Register<ITenantService, TenantService>();
            container.Register<IMetadataService, MetadataService>();
        }
    }
}

using SimpleInjector;
using Midalin.Mwus.Client.Interfaces;
using Midalin.Mwus.Client.Services;

namespace Midalin.Mwus.Client.Config
{
    /// <summary>
    /// Helpers for configuring Diags API.
    /// </summary>
    public static class DiagsServiceConfig
    {
        /// <summary>
        /// Register API services with default diag configuration provider registered within the container.
        /// </summary>
        /// <param name="container"></param>
        public static void RegisterServices(Container container)
        {
            RegisterDiagApiServices(container);
        }

        /// <summary>
        /// Register API services and provide diags configuration provider implementation.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="configProvider"></param>
        public static void RegisterServices(Container container, IDiagsConfigProvider configProvider)
        {
            container.RegisterInstance(configProvider);
            RegisterDiagApiServices(container);
        }

        /// <summary>
        /// Register API services and configure diags configuration provider within the container with given settings.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        public static void RegisterServices(Container container, string baseUrl)
        {
            RegisterDiagRestClient(container, baseUrl);
            RegisterDiagApiServices(container);
        }

        /// <summary>
        /// Update diags configuraton provider implementation within the container with new API base URL.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        public static void UpdateBaseUrl(Container container, string baseUrl)
        {
            ServiceConfigUtils.UpdateBaseUrl<IDiagsConfigProvider>(container, baseUrl);
        }

        private static void RegisterDiagRestClient(Container container, string baseUrl)
        {
            container.RegisterInstance<IDiagsConfigProvider>(new SimpleDiagsConfigProvider(baseUrl));
            container.Register<IDiagsRestClient, DiagsRestClient>();
        }

        private static void RegisterDiagApiServices(Container container)
        {
            container.Register<IDiagsService, DiagsService>();
        }
    }
}

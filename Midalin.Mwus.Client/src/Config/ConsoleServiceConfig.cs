using Midalin.Mwus.Client.Interfaces;
using Midalin.Mwus.Client.Services;
using SimpleInjector;

namespace Midalin.Mwus.Client.Config
{
    /// <summary>
    /// Helpers for configuring Console API.
    /// </summary>
    public static class ConsoleServiceConfig
    {
        /// <summary>
        /// Register API services with default console configuration provider registered within the container.
        /// </summary>
        /// <param name="container"></param>
        public static void RegisterServices(Container container)
        {
            RegisterConsoleApiServices(container);
        }

        /// <summary>
        /// Register API services and provide console configuration provider implementation.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="configProvider"></param>
        public static void RegisterServices(Container container, IConsoleConfigProvider configProvider)
        {
            container.RegisterInstance(configProvider);
            RegisterConsoleApiServices(container);
        }

        /// <summary>
        /// Register API services and configure console configuration provider within the container with given settings.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        public static void RegisterServices(Container container, string baseUrl)
        {
            RegisterConsoleRestClient(container, baseUrl);
            RegisterConsoleApiServices(container);
        }

        /// <summary>
        /// Update console configuraton provider implementation within the container with new API base URL.
        /// </summary>
        /// <param name="container"></param>
        /// <param name="baseUrl"></param>
        public static void UpdateBaseUrl(Container container, string baseUrl)
        {
            ServiceConfigUtils.UpdateBaseUrl<IConsoleConfigProvider>(container, baseUrl);
        }

        private static void RegisterConsoleRestClient(Container container, string baseUrl)
        {
            container.RegisterInstance<IConsoleConfigProvider>(new SimpleConsoleConfigProvider(baseUrl));
            container.Register<IConsoleRestClient, ConsoleRestClient>();
        }

        private static void RegisterConsoleApiServices(Container container)
        {
            container.Register<IConsoleService, ConsoleService>();
        }
    }
}

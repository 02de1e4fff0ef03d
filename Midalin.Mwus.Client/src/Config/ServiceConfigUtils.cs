/*
 * Checks a new base URL and writes it into whichever config provider the container resolves for
 * the given interface. The Simple*ConfigProvider classes are plain holders of base URL, API key
 * and tenant Guid that the Register overloads place in the container with RegisterInstance.
 * SimpleInjector returns that same object on every resolve, so changing its BaseUrl or ApiKey
 * affects every later request without registering anything again.
 */
using Midalin.Mwus.Client.Interfaces;
using SimpleInjector;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Midalin.Mwus.Client.Config
{
    internal static class ServiceConfigUtils
    {
        [SuppressMessage("Globalization", "CA1303:Do not pass literals as localized parameters")]
        [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
        public static void UpdateBaseUrl<IMyConfigProvider>(Container container, string baseUrl)
            where IMyConfigProvider : class, IBaseUrlProvider
        {
            _ = new Uri(baseUrl, UriKind.Absolute);
            var configProvider = container.GetInstance<IMyConfigProvider>();
            configProvider.BaseUrl = baseUrl;
        }
    }

    public class SimpleAdminConfigProvider : SimpleBaseUrlProvider, IAdminConfigProvider
    {
        public string ApiKey { get; private set; }

        public SimpleAdminConfigProvider(string baseUrl, string apiKey) : base(baseUrl)
        {
            ApiKey = apiKey;
        }
    }

    public class SimpleBaseUrlProvider : IBaseUrlProvider
    {
        /// <summary>
        /// Settable so that UpdateBaseUrl can replace the URL after registration.
        /// </summary>
        public string BaseUrl { get; set; }

        public SimpleBaseUrlProvider(string baseUrl)
        {
            BaseUrl = baseUrl;
        }
    }

    public class SimpleConsoleConfigProvider : SimpleBaseUrlProvider, IConsoleConfigProvider
    {
        public SimpleConsoleConfigProvider(string baseUrl) : base(baseUrl)
        {
        }
    }

    public class SimpleDiagsConfigProvider : SimpleBaseUrlProvider, IDiagsConfigProvider
    {
        public SimpleDiagsConfigProvider(string baseUrl) : base(baseUrl)
        {
        }
    }
    
    public class SimpleTenantConfigProvider : SimpleBaseUrlProvider, ITenantConfigProvider
    {
        public Guid TenantGuid { get; private set; }

        /// <summary>
        /// Public setter, unlike TenantGuid, so TenantServiceConfig.UpdateApiKey can swap the key
        /// on the registered instance.
        /// </summary>
        public string ApiKey { get; set; }

        public SimpleTenantConfigProvider(string baseUrl, Guid tenantGuid, string apiKey) : base(baseUrl)
        {
            TenantGuid = tenantGuid;
            ApiKey = apiKey;
        }
    }
}

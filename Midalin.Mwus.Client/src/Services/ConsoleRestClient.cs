using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System;

namespace Midalin.Mwus.Client.Services
{
    /// <summary>
    /// Used to create Console services.
    /// </summary>
    public class ConsoleRestClient : RestClientBase, IConsoleRestClient
    {
        /// <summary>
        /// Creates a new console client.
        /// </summary>
        /// <param name="configProvider">Provides the basic configuration.</param>
        public ConsoleRestClient(IConsoleConfigProvider configProvider)
            : base(configProvider.BaseUrl)
        { }
    }
}

using System;

namespace LANRITOR.Business.Administration.Client
{
    /// <summary>
    /// Configure the base address for the service and how to make a connection.
    /// </summary>
    public interface IServiceConfigurationProvider
    {
        event UrlUpdatedHandler OnUrlUpdated;

        /// <summary>
        /// If ClientID is needed for each service call. 
        /// </summary>
        bool AppendClientIDToUrl { get; set; }

        /// <summary>
        /// This is a small helper method which returns the base URL which the client can access
        /// the web services on.
        /// 
        /// Usage
        /// ReturnValue + "/<YOUR SERVICE>.svc"
        /// </summary>
        /// <returns>Base URI to use when accessing the web services (see example above)</returns>
        string GetBaseServiceUrl();

        /// <returns>ClientID that can be used to identify special CC VARs defined in the VAR DB (internal use only).</returns>
        Guid? GetClientID();
    }

    public delegate void UrlUpdatedHandler(object sender, Uri remoteAddress);
}

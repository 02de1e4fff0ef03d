namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Provides base URL of NOC Server REST API for given service client
    /// </summary>
    public interface IBaseUrlProvider
    {
        /// <summary>
        /// Base URL of Managed Workplace REST API for given instance
        /// </summary>
        string BaseUrl { get; set; }
    }
}

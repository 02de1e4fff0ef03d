using RestSharp;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Handles communication with PatchServer API for MWUS console services
    /// </summary>
    public interface IConsoleRestClient : IRestClient
    {
    }
}

using RestSharp;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Handles communication with PatchServer API for MWUS admin services
    /// </summary>
    public interface IAdminRestClient : IRestClient
    {
    }
}

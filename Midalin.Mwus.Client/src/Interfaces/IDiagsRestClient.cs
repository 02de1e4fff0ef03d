using RestSharp;

namespace Midalin.Mwus.Client.Interfaces
{
    /// <summary>
    /// Handles communication with PatchServer API for MWUS diags services
    /// </summary>
    public interface IDiagsRestClient : IRestClient
    {
    }
}

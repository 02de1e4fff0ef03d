/*
 * Creates the diagnostics REST client at the configured base URL, with no authenticator.
 */
using Midalin.Mwus.Client.Interfaces;

namespace Midalin.Mwus.Client.Services
{
    public class DiagsRestClient : RestClientBase, IDiagsRestClient
    {
        public DiagsRestClient(IDiagsConfigProvider configProvider) : base(configProvider.BaseUrl)
        {
        }
    }
}

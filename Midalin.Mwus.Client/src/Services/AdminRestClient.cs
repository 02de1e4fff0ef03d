/*
 * Builds the admin REST client at the configured base URL and signs every request with HTTP Basic
 * credentials: the fixed AdministratorUsername and the configured API key.
 */
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using RestSharp.Authenticators;

namespace Midalin.Mwus.Client.Services
{
    public class AdminRestClient : RestClientBase, IAdminRestClient
    {
        public const string AdministratorUsername = "2EDAF60C-17FA-449D-916E-2AD20CC63B57";

        public AdminRestClient(IAdminConfigProvider configProvider)
            : base(configProvider.BaseUrl)
        {
            Authenticator = new HttpBasicAuthenticator(AdministratorUsername, configProvider.ApiKey);
        }
    }
}

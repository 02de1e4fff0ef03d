/*
 * Gets an OAuth2 client-credentials access token from an identity provider and puts it in a SOAP
 * header on each outgoing WCF request. The provider's base URL comes from the IdPBaseUrl app
 * setting. The token endpoint is read from the provider's discovery document, and the scopes are
 * joined with single spaces. No token is cached, so every BeforeSendRequest makes two blocking
 * HTTP calls, discovery first and then the token request.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using IdentityModel.Client;

namespace LANRITOR.Business.Administration.Client
{
    public class ClientHeaderMessageInspector : IClientMessageInspector, IDispatchMessageInspector
    {
        private string idpClientID;
        private string idpClientSecret;
        private List<string> clientIdpScopes;

        public ClientHeaderMessageInspector(string idpClientID, string idpClientSecret, List<string> clientIdpScopes)
        {
            this.idpClientID = idpClientID;
            this.idpClientSecret = idpClientSecret;
            this.clientIdpScopes = clientIdpScopes;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState)
        {

        }

        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            var tokenresponse = GetIdpToken();

            // This is a SOAP message header, not an HTTP header. Its name is Authorization, its
            // namespace is the empty string, and its value is the word Bearer, a space and the
            // access token.
            var header = MessageHeader.CreateHeader("Authorization", string.Empty, "Bearer " + tokenresponse);
            request.Headers.Add(header);

            // Returning null means AfterReceiveReply receives a null correlation state.
            return null;
        }

		public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
		{
			return null;
		}

        public void BeforeSendReply(ref Message reply, object correlationState)
        {

        }

        private string GetIdpToken()
        {
            string idpBaseUrl = ConfigurationManager.AppSettings.Get("IdPBaseUrl");

            using (var httpClient = new System.Net.Http.HttpClient())
            {
                // Blocks the calling thread until discovery completes. A discovery error throws
                // before any token request is sent.
                var disco = httpClient.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest { Address = idpBaseUrl, Policy = { RequireHttps = false } }).GetAwaiter().GetResult();
                if (disco.IsError) throw new Exception("ClientBearerTokenAuthenticationBehavior.GetIdpToken() - Error reading IdP Discovery Document: " + disco.Error);

                var tokenResponse = httpClient.RequestClientCredentialsTokenAsync(new ClientCredentialsTokenRequest
                {
                    Address = disco.TokenEndpoint,

                    ClientId = this.idpClientID,
					ClientSecret = this.idpClientSecret,
                    Scope = string.Join(" ", clientIdpScopes)
                }).GetAwaiter().GetResult();

                // The exception text includes the raw response from the token endpoint.
                if (tokenResponse.IsError) throw new Exception("ClientBearerTokenAuthenticationBehavior.GetIdpToken() - Error: " + tokenResponse.Raw);

                return tokenResponse.AccessToken;
            }
        }
    }
}

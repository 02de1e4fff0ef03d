/*
 * Message inspector that gets an OAuth client-credentials access token from the identity provider
 * named by the IdPBaseUrl app setting. It puts that token in a SOAP header named Authorization on
 * each outgoing request. BeforeSendRequest calls GetIdpToken, which reads the IdP discovery
 * document to find the token endpoint. It then requests the token with the ID, secret and scopes
 * given to the constructor. Both HTTP calls are made synchronously with a fresh HttpClient, and a
 * new token is requested for every message. The reply and dispatch-side methods do nothing.
 */
using System;
using System.Configuration;

using log4net;

using IdentityModel.Client;


using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

using System.Collections.Generic;

namespace LANRITOR.Business.Administration.Client {
    public class ClientHeaderMessageInspector:IClientMessageInspector, System.ServiceModel.Dispatcher.IDispatchMessageInspector {
        private string idpClientID;
        private string idpClientSecret;
        private List<string> clientIdpScopes;

        public ClientHeaderMessageInspector(string idpClientID, string idpClientSecret, List<String> clientIdpScopes) {
            this.idpClientID = idpClientID;
            this.idpClientSecret = idpClientSecret;
            this.clientIdpScopes = clientIdpScopes;
        }

        public void AfterReceiveReply(ref Message reply, object correlationState) {
        }

        /// <summary>
        /// Any exception from GetIdpToken propagates out of this method, so the call fails before
        /// the request is sent. The header has an empty namespace and the value "Bearer
        /// &lt;token&gt;". Null is returned because no correlation state is needed.
        /// </summary>
        public object BeforeSendRequest(ref Message request, IClientChannel channel) {                        
            var token = GetIdpToken();
            // Append BearerToken to WCF Authorization Header
            MessageHeader h = MessageHeader.CreateHeader("Authorization", String.Empty, "Bearer " + token);
            request.Headers.Add(h);

            return null;
        }

        

        public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext) {
            return null;
        }

        public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState) {
        }

        string GetIdpToken() {
            var url = ConfigurationManager.AppSettings["IdPBaseUrl"];

            using (var c = new System.Net.Http.HttpClient()) {
                // RequireHttps is turned off in the discovery policy, so an http base URL is
                // accepted.
                var disco = c.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest() {
                    Address = url,
                    Policy = { RequireHttps = false }
                }).GetAwaiter().GetResult();

                if (disco.IsError) {
                    throw new Exception("ClientBearerTokenAuthenticationBehavior.GetIdpToken() - Error reading IdP Discovery Document: " + disco.Error);
                }

                // Scopes are joined by single spaces, so a list of "read" and "write" is sent as
                // "read write".
                var tokenResponse = c.RequestClientCredentialsTokenAsync(
                  new ClientCredentialsTokenRequest() {
                      Address = disco.TokenEndpoint,
                      ClientId = idpClientID,
                      ClientSecret = idpClientSecret,
                      Scope = String.Join(" ", clientIdpScopes)                      
                  }).GetAwaiter().GetResult();                  

                if (tokenResponse.IsError) {
                    throw new Exception("ClientBearerTokenAuthenticationBehavior.GetIdpToken() - Error: " + tokenResponse.Raw);
                }

                return tokenResponse.AccessToken;
            }
        }
    }
}

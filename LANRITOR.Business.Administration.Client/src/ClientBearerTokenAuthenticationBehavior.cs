/*
 * Endpoint behavior that hands the stored IdP client ID, secret and scope list to a new
 * ClientHeaderMessageInspector, which then fetches a client-credentials token and attaches it to
 * outgoing calls. This class only holds the credentials; nothing is checked or fetched until a
 * message is sent.
 */
using System;

using log4net;

using IdentityModel.Client;


using System.Collections.Generic;

namespace LANRITOR.Business.Administration.Client {
    public class ClientBearerTokenAuthenticationBehavior:System.ServiceModel.Description.IEndpointBehavior {
        private string clientIdpClientID;
        private string clientIdpClientSecret;
        private List<string> clientIdpScopes;
                
        public ClientBearerTokenAuthenticationBehavior(string idpClientID, string idpClientSecret, List<String> clientIdpScopes) {
            clientIdpClientID = idpClientID;
            clientIdpClientSecret = idpClientSecret;
            this.clientIdpScopes = clientIdpScopes;
        }

        public void AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters) {

        }

        /// <summary>
        /// On the client side the inspector runs before every request, so each call through this
        /// endpoint carries a bearer token.
        /// </summary>
        public void ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime) {
            clientRuntime.MessageInspectors.Add(new ClientHeaderMessageInspector(clientIdpClientID, clientIdpClientSecret, clientIdpScopes));
        }


        public void ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher) {
            // The inspector's dispatch methods do nothing, so this service-side registration adds
            // no header handling.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new ClientHeaderMessageInspector(clientIdpClientID, clientIdpClientSecret, clientIdpScopes));
        }
        public void Validate(System.ServiceModel.Description.ServiceEndpoint endpoint) {
        }
    }
}

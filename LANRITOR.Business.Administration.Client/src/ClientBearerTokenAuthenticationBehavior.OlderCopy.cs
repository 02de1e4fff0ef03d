/*
 * Attaches a ClientHeaderMessageInspector to a WCF endpoint so that requests sent through it carry
 * a bearer token. Each inspector it creates gets the client ID, secret and scope list given to the
 * constructor, unchanged.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace LANRITOR.Business.Administration.Client
{
    public class ClientBearerTokenAuthenticationBehavior : IEndpointBehavior
    {
        private string clientIdpClientID;
		private string clientIdpClientSecret;
        private List<string> clientIdpScopes;

        public ClientBearerTokenAuthenticationBehavior(string idpClientID, string idpClientSecret, List<string> clientIdpScopes)
        {
            this.clientIdpClientID = idpClientID;
			this.clientIdpClientSecret = idpClientSecret;
            this.clientIdpScopes = clientIdpScopes;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {

        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // On the client side, every request sent through this endpoint goes through the
            // inspector's BeforeSendRequest, which fetches a token and then adds the header.
            clientRuntime.MessageInspectors.Add(new ClientHeaderMessageInspector(clientIdpClientID, clientIdpClientSecret, clientIdpScopes));
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // On the service side, the same inspector type is added, but its AfterReceiveRequest
            // only returns null and reads no header.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new ClientHeaderMessageInspector(clientIdpClientID, clientIdpClientSecret, clientIdpScopes));
        }

        public void Validate(ServiceEndpoint endpoint)
        {

        }
    }
}

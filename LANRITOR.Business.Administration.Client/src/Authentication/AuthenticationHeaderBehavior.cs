using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using LANRITOR.Security.Authentication;

namespace LANRITOR.Business.Administration.Client.Authentication;

/// <summary>
/// Custom Endpoint Behavior - used by WCF client. This bit of code will allow LANRITOR to send in HTTP Headers on client calls that can then 
/// be validated by the server. This is important to legitimize the calls to the web-services.
/// </summary>
public class AuthenticationHeaderBehavior : IEndpointBehavior
{
    private readonly IAuthenticationHeaderService _authenticationHeaderService;

    public AuthenticationHeaderBehavior(IAuthenticationHeaderService authenticationHeaderService = null)
    {
        _authenticationHeaderService = authenticationHeaderService;
    }

    public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
    {
      
    }

    public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
    {
        clientRuntime.MessageInspectors.Add(new AuthenticationMessageInspector(_authenticationHeaderService));
    }

    public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
    {
     
    }

    public void Validate(ServiceEndpoint endpoint)
    {
   
    }
}

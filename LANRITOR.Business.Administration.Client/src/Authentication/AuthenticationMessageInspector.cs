using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using LANRITOR.Security.Authentication;

namespace LANRITOR.Business.Administration.Client.Authentication;
/// <summary>
/// Custom Message Inspector - used by WCF client. This bit of code will allow LANRITOR to send in HTTP Headers on client calls that can then 
/// be validated by the server. This is important to legitimize the calls to the web-services.
/// </summary>
public class AuthenticationMessageInspector : IClientMessageInspector
{
    private readonly IAuthenticationHeaderService _authenticationHeaderService;

    public AuthenticationMessageInspector(IAuthenticationHeaderService authenticationHeaderService)
    {
        _authenticationHeaderService = authenticationHeaderService;
    }

    public void AfterReceiveReply(ref Message reply, object correlationState)
    {
             
    }

    public object BeforeSendRequest(ref Message request, IClientChannel channel)
    {
        if (_authenticationHeaderService == null)
        {
            return null;
        }
        var (username, password) = _authenticationHeaderService.GenerateAuthHeader();
        var authenticationHeader = new WCFAuthenticationHeader { Username = username, Password = password };
        var messageHeader = MessageHeader.CreateHeader("AuthHeader", "http://tempuri.org", authenticationHeader);
        request.Headers.Add(messageHeader);
        return null;
    }
}

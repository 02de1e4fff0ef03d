using Microsoft.Web.Services3.Design;
using Microsoft.Web.Services3.Security.Tokens;

namespace Midalin.MW.OM.Business.Common.SCCommunication
{
    /// <summary>
    /// The WSE security of the calls to the central server's ScWebServices: the installer's user
    /// name token, its password sent as a digest, under a UsernameOverTransport policy.
    /// </summary>
    public static class WseSecurityProvider
    {
        private const string UserName = "MWInstall";
        private const string Password = "ScWse-3d7c91f4";

        public static Policy GetPolicy()
        {
            return new Policy(new UsernameOverTransportAssertion());
        }

        public static UsernameToken GetToken()
        {
            return new UsernameToken(UserName, Password, PasswordOption.SendHashed);
        }
    }
}

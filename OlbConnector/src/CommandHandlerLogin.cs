/*
 * Signs in to the SDK with the stored login and password, then saves the returned identity on
 * InfrascaleClient, where later requests read it through GetIdentity.
 */
using SOS.SDK;
using SOS.SDK.Contracts.DataContracts.Requests;
using SOS.SDK.Contracts.DataContracts;

namespace OlbConnector
{
    class CommandHandlerLogin : CommandHandler
    {
        private string m_login;
        private string m_password;

        // Constructor
        public CommandHandlerLogin(string login, string password)
        {
            m_login = login;
            m_password = password;
        }

        // Handle
        public override void Handle()
        {
            var request = new SignInRequest
            {
                Credentials = new CredentialsContract
                {
                    Login = m_login,
                    Password = m_password
                }
            };

            // A failing SignIn throws out to Main, which reports it.
            InfrascaleClient.SetIdentity(InfrascaleClient.Get().SignIn(request).Identity);
        }
    }
}

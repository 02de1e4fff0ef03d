/*
 * Applies proxy settings to the backup service. The constructor stores the enabled flag, address,
 * port and credentials, and Handle copies them unchanged into a SetInternetSettingsRequest with
 * the shared identity before sending it through the shared client.
 */
using System;
using SOS.SDK;
using SOS.SDK.Contracts.DataContracts;
using SOS.SDK.Contracts.DataContracts.Requests;

namespace OlbConnector
{
    class CommandHandlerProxy : CommandHandler
    {
        bool m_enabled;
        string m_address;
        ushort m_port;
        string m_user;
        string m_password;

        public CommandHandlerProxy(bool enabled, string address, UInt16 port, string user, string password)
        {
            m_enabled = enabled;
            m_address = address;
            m_port = port;
            m_user = user;
            m_password = password;
        }

        public override void Handle()
        {
            // Nothing is checked here: an empty address or a zero port is passed to the service as
            // given.
            var request = new SetInternetSettingsRequest
            {
                Identity = InfrascaleClient.GetIdentity(),
                InternetSettings = new InternetSettingsContract
                {
                    ProxyEnable = m_enabled,
                    Address = m_address,
                    Port = m_port,
                    User = m_user,
                    Password = m_password
                }
            };
            InfrascaleClient.Get().SetInternetSettings(request);
        }
    }
}

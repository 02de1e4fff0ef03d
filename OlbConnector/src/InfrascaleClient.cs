/*
 * Holds one SDK client and one identity in static fields that every command handler uses; the
 * client is created on the first Get and reused after that.
 */
using SOS.SDK.Contracts.DataContracts;

namespace OlbConnector
{
    class InfrascaleClient
    {
        private static SOS.SDK.IInfrascaleClient m_client = null;
        private static IdentityContract m_identity = null;

        public static SOS.SDK.IInfrascaleClient Get()
        {
            if (m_client == null)
            {
                m_client = new SOS.SDK.InfrascaleClient(
                    @"net.pipe://localhost/SAgentOnlineBackupService/sdk",
                    true);
            }
            return m_client;
        }

        public static void SetIdentity(IdentityContract identity)
        {
            m_identity = identity;
        }

        public static IdentityContract GetIdentity()
        {
            // Returns null until SetIdentity has been called.
            return m_identity;
        }
    }
}

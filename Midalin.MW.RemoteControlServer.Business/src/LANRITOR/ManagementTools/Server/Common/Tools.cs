using System.Data;
using System.Security.Principal;
using LANRITOR.NetworkTools.Wmi;

namespace LANRITOR.ManagementTools.Server.Common
{
    /// <summary>
    /// WMI queries of the tool services on this machine, through 015's WMI provider.
    /// </summary>
    public static class Tools
    {
        public static DataSet ExecuteWmiQuery(string query)
        {
            DefaultWmiProvider provider = new DefaultWmiProvider();
            using (WmiSession session = provider.Connect("localhost"))
            {
                return provider.ExecuteWmiQuery(session, new WmiQuery(query));
            }
        }

        /// <summary>The account name (DOMAIN\user) of a SID; null when no account has it any more.</summary>
        public static string GetNameFromSID(string sid)
        {
            try
            {
                return ((NTAccount)new SecurityIdentifier(sid).Translate(typeof(NTAccount))).Value;
            }
            catch (IdentityNotMappedException)
            {
                return null;
            }
        }
    }
}

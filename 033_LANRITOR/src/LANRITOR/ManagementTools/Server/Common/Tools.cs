using System.Data;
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
    }
}

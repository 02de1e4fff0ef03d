using System;

namespace LANRITOR.NetworkTools.Wmi
{
    /// <summary>
    /// One open connection of a WMI provider to a host. Connection holds what the provider works
    /// over (a ManagementScope for DefaultWmiProvider, a WSMan client for the WS-Man provider);
    /// BackupConnection a second connection that provider falls back to.
    /// </summary>
    public partial class WmiSession : IDisposable
    {
        public object Connection { get; set; }
        public object BackupConnection { get; set; }
        public bool BackupConnectionSet { get; set; }
        public string IPAddress { get; set; }

        public bool IsLocalIpAddress
        {
            get
            {
                if (string.IsNullOrEmpty(IPAddress) || string.Equals(IPAddress, "localhost", StringComparison.OrdinalIgnoreCase))
                    return true;
                System.Net.IPAddress ip;
                if (!System.Net.IPAddress.TryParse(IPAddress, out ip))
                    return false;
                if (System.Net.IPAddress.IsLoopback(ip))
                    return true;
                foreach (System.Net.IPAddress local in System.Net.Dns.GetHostAddresses(System.Net.Dns.GetHostName()))
                    if (local.Equals(ip))
                        return true;
                return false;
            }
        }

        public WmiSession(object connection)
        {
            Connection = connection;
        }

        public void Dispose()
        {
            IDisposable connection = Connection as IDisposable;
            if (connection != null)
                connection.Dispose();
            IDisposable backup = BackupConnection as IDisposable;
            if (backup != null && !ReferenceEquals(backup, this))
                backup.Dispose();
        }
    }
}

// Stand-in for the WSUS administration API (Microsoft.UpdateServices.Administration), a Windows
// server product: the update server of this machine keeps its proxy configuration in one XML file,
// %WSUS_CONFIG_FILE% (default: <CommonApplicationData>\UpdateServices\Configuration.xml), which
// Save writes and GetConfiguration reads. Only the members that the project calls are here.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Microsoft.UpdateServices.Administration
{
    public interface IUpdateServer
    {
        IUpdateServerConfiguration GetConfiguration();
    }

    public interface IUpdateServerConfiguration
    {
        bool UseProxy { get; set; }
        string ProxyName { get; set; }
        int ProxyServerPort { get; set; }
        bool AnonymousProxyAccess { get; set; }
        string ProxyUserDomain { get; set; }
        string ProxyUserName { get; set; }
        bool AllowProxyCredentialsOverNonSsl { get; set; }
        void SetProxyPassword(string password);
        void Save();
    }

    public class AdminProxy
    {
        public static IUpdateServer GetUpdateServer() { return new UpdateServer(); }
    }

    internal class UpdateServer : IUpdateServer
    {
        internal static string ConfigFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("WSUS_CONFIG_FILE");
                return String.IsNullOrEmpty(file)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "UpdateServices", "Configuration.xml")
                    : file;
            }
        }

        public IUpdateServerConfiguration GetConfiguration()
        {
            if (!File.Exists(ConfigFile))
                return new UpdateServerConfiguration();
            using (var s = File.OpenRead(ConfigFile))
                return (UpdateServerConfiguration)new XmlSerializer(typeof(UpdateServerConfiguration)).Deserialize(s);
        }
    }

    public class UpdateServerConfiguration : IUpdateServerConfiguration
    {
        public bool UseProxy { get; set; }
        public string ProxyName { get; set; }
        public int ProxyServerPort { get; set; }
        public bool AnonymousProxyAccess { get; set; }
        public string ProxyUserDomain { get; set; }
        public string ProxyUserName { get; set; }
        public bool AllowProxyCredentialsOverNonSsl { get; set; }
        /// <summary>Kept as set; the real server stores it protected.</summary>
        public string ProxyPassword { get; set; }

        public void SetProxyPassword(string password) { ProxyPassword = password; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(UpdateServer.ConfigFile)));
            using (var s = File.Create(UpdateServer.ConfigFile))
                new XmlSerializer(typeof(UpdateServerConfiguration)).Serialize(s, this);
        }
    }
}

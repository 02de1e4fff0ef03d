using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using LANRITOR.Common;
using LANRITOR.DataAccess.Sql;
using Midalin.MW.OM.DataAccess;
using Xunit;

namespace LANRITOR.Tests.Service
{
    /// <summary>
    /// Main.RegisterWithServiceCenter and IsRegistered against the central-server stand-in, run in
    /// an application domain that reads the service's own config (its endpoints and binding) with
    /// ServiceCenterURL pointed at the stand-in; and the service's start on an unregistered site.
    /// </summary>
    public class RegistrationTests : IDisposable
    {
        private readonly string dataDir = ProgramRunner.NewDir();
        private Process standIn;
        private AppDomain domain;

        public class Registrar : MarshalByRefObject
        {
            public string Register(string database, Guid customerGuid, string domainName)
            {
                ConnectionStringProvider.CurrentProvider = new DefaultConnectionStringProvider(
                    "Data Source=" + database + "; Password=; Max Database Size=512;", DefaultConnectionStringProvider.DB_PROVIDER_SQLCE35);
                DataBaseUtil.TestDbConnection();
                LANRITOR.Common.Configuration.Configurator.MWExpertSystemConfigPathOverride = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
                var main = new global::MWExpertSystem.Main();
                bool registered = main.RegisterWithServiceCenter(customerGuid, domainName, new Version(12, 0, 3, 4));
                System.Transactions.Transaction.Current = null;
                return registered + " " + main.IsRegistered() + " " + OMCommonDataProvider.GetValueFromMWConfig("InstallationID");
            }
        }

        public void Dispose()
        {
            if (standIn != null && !standIn.HasExited)
            {
                standIn.Kill();
                standIn.WaitForExit();
            }
            if (domain != null) AppDomain.Unload(domain);
        }

        private Registrar StartStandInAndDomain()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ScStandIn.exe");
            standIn = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + dataDir + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening"))
            {
            }

            var config = new XmlDocument();
            config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MWExpertSystem.exe.config"));
            config.SelectSingleNode("/configuration/MW/Primary/add[@key='ServiceCenterURL']/@value").Value = "http://127.0.0.1:" + (port + 1) + "/scmessaging/";
            string configFile = Path.Combine(dataDir, "MWExpertSystem.exe.config");
            config.Save(configFile);
            domain = AppDomain.CreateDomain("MWExpertSystem", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = configFile,
            });
            return (Registrar)domain.CreateInstanceAndUnwrap(typeof(Registrar).Assembly.FullName, typeof(Registrar).FullName);
        }

        // Rests on two lines outside 012: 023's AuthenticationHeaderBehavior adds its inspector to
        // ClientRuntime.MessageInspectors (Mono does not implement ClientMessageInspectors, the same
        // collection), and 039's MonitoringAgent has [KnownType(typeof(DeviceManager))], without
        // which the DeviceManager that Main sends is refused.
        [Fact]
        public void AnAcceptedCustomerRegistersTheSiteAndAnUnknownOneLeavesItUnregistered()
        {
            Guid customer = Guid.NewGuid();
            File.WriteAllText(Path.Combine(dataDir, "customers.txt"), customer + "=reseller.example\n");
            string database = Path.Combine(dataDir, "MWData.sdf");
            new System.Data.SqlServerCe.SqlCeEngine("Data Source=" + database).CreateDatabase();
            using (var connection = new System.Data.SqlServerCe.SqlCeConnection("Data Source=" + database))
            {
                connection.Open();
                string sql = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "MWData.sql"));
                foreach (string statement in sql.Split(';'))
                {
                    if (statement.Trim().Length > 0)
                    {
                        using (var command = new System.Data.SqlServerCe.SqlCeCommand(statement, connection)) command.ExecuteNonQuery();
                    }
                }
            }
            Registrar registrar = StartStandInAndDomain();

            string[] refused = registrar.Register(database, Guid.NewGuid(), "reseller.example").Split(' ');
            Assert.Equal(new[] { "False", "False" }, new[] { refused[0], refused[1] });

            string[] accepted = registrar.Register(database, customer, "reseller.example").Split(' ');
            Assert.Equal(new[] { "True", "True", refused[2] }, accepted);
            string agent = File.ReadAllText(Path.Combine(dataDir, "Agents", accepted[2] + ".txt"));
            Assert.Contains("CustomerGuid=" + customer, agent);
            Assert.Contains("VarCode=reseller.example", agent);
            Assert.Contains("Version=12.0.3.4", agent);
        }

        // An installed Onsite Manager site not yet registered: the service starts MWInstallManager.exe OMSilentRegistration
        // beside it, which registers the site at the stand-in, and goes on to its modules.
        [Fact]
        public void OnAnUnregisteredSiteTheServiceHasTheInstallManagerRegisterIt_AndGoesOn()
        {
            using (var site = new LANRITOR.Tests.Installers.InstalledSite(false, LANRITOR.Tests.Installers.InstalledSite.Current))
            {
                using (var cp = Process.Start(new ProcessStartInfo("sh", "-c \"find '" + AppDomain.CurrentDomain.BaseDirectory + "' -maxdepth 1 -type f -exec cp -ln -t '" + site.Bin + "' {} +\"") { UseShellExecute = false }))
                    cp.WaitForExit();   // the installed bin (hard links: Mono runs a symbolic link from its target's folder)
                File.WriteAllText(Path.Combine(site.Bin, "InstallPreference.xml"), "<OmIntallPreference/>");
                File.WriteAllText(Path.Combine(site.Bin, "InstallSupport.xml"), "<OmIntallSupport/>");
                foreach (string statement in File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "Communication.sql")).Split(';'))
                    if (statement.Trim().Length > 0) LANRITOR.Tests.Installers.InstalledSite.Sql(Path.Combine(site.Bin, "MWData.sdf"), statement);
                string config = Path.Combine(site.Bin, "MWExpertSystem.exe.config");
                var xml = new XmlDocument();
                xml.Load(config);
                xml.SelectSingleNode("/configuration/connectionStrings/add[@name='MWData']/@connectionString").Value = "Data Source=" + Path.Combine(site.Bin, "MWData.sdf");
                xml.Save(config);
                using (var service = new ServiceProcess(site.Dir, site.Bin, Path.Combine(site.Dir, "drive")))
                {
                    Assert.True(service.WaitFor("OM is registered"), service.Output + site.Log);
                    Assert.Contains("OM still not registered. Attempting to register", service.Output);
                    Assert.Equal("true", site.MWConfig("Registered"));
                    Assert.Contains("CustomerGuid=" + site.SiteGuid, File.ReadAllText(site.Sc("Agents", site.SiteGuid + ".txt")));
                    Assert.True(File.Exists(site.Sc("OMSettings", site.SiteGuid + ".xml")) && File.Exists(site.Sc("OMInstallResult", site.SiteGuid + ".xml")));
                    Assert.True(service.WaitFor("Transmission to the Service Center started for site " + site.SiteGuid), service.Output);
                    Assert.True(service.WaitFor("Manager: running"), service.Output);
                }
            }
        }
    }
}

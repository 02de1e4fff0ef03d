using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using Xunit;

namespace LANRITOR.Tests.Service
{
    /// <summary>
    /// ProjectInstaller's file steps, run the way setup runs them: installutil on MWExpertSystem.exe
    /// in a site's bin folder (a copy of the exe and its libraries, with no config yet), with the
    /// Onsite Manager\Install values the setup writes in a Mono registry of its own.
    /// </summary>
    public class ProjectInstallerTests
    {
        private static XmlDocument Install(string site, bool deviceManager)
        {
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            string from = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(from))
            {
                string name = Path.GetFileName(file);
                if (name.EndsWith(".dll") || name.EndsWith(".exe"))
                    File.Copy(file, Path.Combine(bin, name));
            }
            string key = Path.Combine(site, "registry", "LocalMachine", "software", "level platforms", "managed workplace", "onsite manager", "install");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>\n"
                + "<value name=\"Path\"\ntype=\"string\">" + site + "/</value>\n"
                + "<value name=\"LanritorInstallType\"\ntype=\"string\">FRESH</value>\n"
                + "<value name=\"IsOML\"\ntype=\"string\">" + deviceManager + "</value>\n"
                + "<value name=\"ConnectionString\"\ntype=\"string\">Data Source=DBHOST\\MW;Integrated Security=True</value>\n</values>");

            var psi = new ProcessStartInfo("mono", "/usr/lib/mono/4.5/installutil.exe MWExpertSystem.exe")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = bin,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(site, "registry");
            using (var process = Process.Start(psi))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                Assert.True(process.WaitForExit(120000), output);
            }
            var config = new XmlDocument();
            config.Load(Path.Combine(bin, "MWExpertSystem.exe.config"));
            return config;
        }

        private static string Value(XmlDocument config, string xpath)
        {
            return config.SelectSingleNode(xpath).Value;
        }

        [Fact]
        public void AnOnsiteManagerGetsSqlServerAndADeviceManagerSqlCe_AndTheLogsFolder()
        {
            if (Type.GetType("Mono.Runtime") == null) return;
            string site = ProgramRunner.NewDir();
            XmlDocument config = Install(site, false);
            Assert.True(Directory.Exists(Path.Combine(site, "Logs")));
            Assert.Equal("System.Data.SqlClient", Value(config, "/configuration/connectionStrings/add[@name='MWData']/@providerName"));
            Assert.StartsWith(@"Data Source=.\MW;Integrated Security=True;initial catalog=MWData;", Value(config, "/configuration/connectionStrings/add[@name='MWData']/@connectionString"));
            Assert.Equal("System.Data.SqlClient", Value(config, "/configuration/appSettings/add[@key='DbProviderName']/@value"));
            Assert.Equal(site + "/", Value(config, "/configuration/MW/General/add[@key='RootPath']/@value"));

            string deviceManager = ProgramRunner.NewDir();
            config = Install(deviceManager, true);
            Assert.Equal("System.Data.SqlServerCe.3.5", Value(config, "/configuration/connectionStrings/add[@name='MWData']/@providerName"));
            Assert.Equal("Data Source=" + Path.Combine(deviceManager, "bin", "MWData.sdf") + "; Password=; Max Database Size=512;",
                Value(config, "/configuration/connectionStrings/add[@name='MWData']/@connectionString"));
            Assert.Equal("System.Data.SqlServerCe.3.5", Value(config, "/configuration/appSettings/add[@key='DbProviderName']/@value"));
        }
    }
}

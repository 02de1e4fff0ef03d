using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security;
using System.Xml;
using LANRITOR.Tests.Tools;

namespace LANRITOR.Tests.Installers
{
    /// <summary>
    /// An installed Device Manager (dm) or Onsite Manager site for MWInstallManager.exe, in a folder of its own: the
    /// registry the setup wrote (Install key with Path, MWProductVersion, IsOML; the service's ImagePath; .NET 4.8 and 3.5 SP1) under
    /// its own MONO_REGISTRY_PATH, site\bin with MWExpertSystem.exe.config (ServiceCenterURL at the stand-in; DbType SqlCe
    /// on an Onsite Manager), LANRITOR.Setup.dll and MWData.sdf (InstallationID, CustomerGuid, version), the setup folder the program runs
    /// from (links of the tests' files), and ScStandIn accepting the customer (an Onsite Manager's is its site).
    /// </summary>
    internal sealed class InstalledSite : IDisposable
    {
        public static readonly Version Current = new Version(FileVersionInfo.GetVersionInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MWInstallManager.exe")).FileVersion);
        public static readonly Version Older = new Version(Current.Major, Current.Minor, Current.Build, Current.Revision - 1);
        public readonly string Dir = ProgramRunner.NewDir(), Setup, Bin, ScMessagingUrl;
        public readonly Guid SiteGuid = Guid.NewGuid(), Customer = Guid.NewGuid();
        private readonly string installKey;
        private readonly Process standIn;

        public InstalledSite(bool dm, Version installed, params string[] installValues)
        {
            Setup = Path.Combine(Dir, "setup");
            Bin = Path.Combine(Dir, "site", "bin");
            Directory.CreateDirectory(Setup);
            Directory.CreateDirectory(Bin);
            Directory.CreateDirectory(Sc());
            string tests = AppDomain.CurrentDomain.BaseDirectory;
            using (var link = Process.Start(new ProcessStartInfo("sh", "-c \"find '" + tests + "' -maxdepth 1 -type f -exec cp -l -t '" + Setup + "' {} + 2>/dev/null || find '"
                + tests + "' -maxdepth 1 -type f -exec cp -t '" + Setup + "' {} +\"") { UseShellExecute = false }))
                link.WaitForExit();

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            ScMessagingUrl = "http://127.0.0.1:" + (port + 1) + "/scmessaging/ScWebServices.asmx";
            File.WriteAllText(Sc("customers.txt"), (dm ? Customer : SiteGuid) + "=var.example.test\n");
            File.WriteAllText(Sc("SCVersion.txt"), Current.ToString());

            installKey = LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install");
            var values = new List<string> { "Path=" + Path.Combine(Dir, "site") + "\\", "IsOML=" + dm };
            if (installed != null) values.Add("MWProductVersion=" + installed);
            installed = installed ?? Current;
            values.AddRange(installValues);
            WriteKey(installKey, values.ToArray());
            WriteKey(@"SYSTEM\CurrentControlSet\Services\MWExpertSystem", "ImagePath=" + Path.Combine(Bin, "MWExpertSystem.exe"));
            WriteKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full", "Install=1", "Release=528040");
            WriteKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5", "Install=1", "SP=1");

            var config = new XmlDocument();
            config.Load(Path.Combine(tests, "MWExpertSystem.exe.config"));
            XmlNode primary = config.SelectSingleNode("/configuration/MW/Primary");
            primary.SelectSingleNode("add[@key='ServiceCenterURL']/@value").Value = ScMessagingUrl;
            primary.SelectSingleNode("add[@key='DataConnectionString']/@value").Value = "Data Source=" + Path.Combine(Bin, "MWData.sdf");
            if (!dm) primary.InnerXml += "<add key='DbType' value='SqlCe'/>";
            config.Save(Path.Combine(Bin, "MWExpertSystem.exe.config"));
            File.Copy(Path.Combine(tests, "LANRITOR.Setup.dll"), Path.Combine(Bin, "LANRITOR.Setup.dll"));
            string sdf = Path.Combine(Bin, "MWData.sdf");
            new SqlCeEngine("Data Source=" + sdf).CreateDatabase();
            foreach (string statement in File.ReadAllText(Path.Combine(tests, "Schema", "MWData.sql")).Split(';'))
                if (statement.Trim().Length > 0) Sql(sdf, statement);
            foreach (string row in new[] { "InstallationID=" + SiteGuid, "CustomerGuid=" + (dm ? Customer : SiteGuid), "VarDomainName=var.example.test",
                "VersionNumber=" + installed.ToString(3), "BuildNumber=" + installed.Revision })
                Sql(sdf, "INSERT INTO MWConfig ([Key], [Value]) VALUES (@p0, @p1)", row.Split('='));

            bool mono = Type.GetType("Mono.Runtime") != null;
            string exe = Path.Combine(tests, "ScStandIn.exe");
            standIn = Process.Start(new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port + " \"" + Sc() + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            for (string line; (line = standIn.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening");) { }
        }

        public string Sc(params string[] path)
        {
            var parts = new List<string> { Dir, "sc" };
            parts.AddRange(path);
            return Path.Combine(parts.ToArray());
        }

        public string Log
        {
            get { return File.ReadAllText(Path.Combine(Dir, "drive", "Program Files", "Level Platforms", "LANRITORSetupLogs", "LanritorSetups.log")); }
        }

        /// <summary>MWInstallManager.exe &lt;args&gt; from the setup folder; its exit code.</summary>
        public int Run(params string[] args)
        {
            string output;
            return ToolRunner.Run(Path.Combine(Setup, "MWInstallManager.exe"), new Dictionary<string, string>
                { { "MONO_REGISTRY_PATH", Path.Combine(Dir, "registry") }, { "SystemDrive", Path.Combine(Dir, "drive") } }, null, out output, args);
        }

        /// <summary>A value of the Install key, as the runs left it; null when there is none.</summary>
        public string Reg(string name)
        {
            var values = new XmlDocument();
            values.Load(Path.Combine(KeyDir(installKey), "values.xml"));
            XmlNode value = values.SelectSingleNode("/values/value[@name='" + name + "']");
            return value == null ? null : value.InnerText;
        }

        public string MWConfig(string key)
        {
            return Convert.ToString(Sql(Path.Combine(Bin, "MWData.sdf"), "SELECT [Value] FROM MWConfig WHERE [Key] = @p0", key));
        }

        /// <summary>The CDN's package &lt;name&gt;.7z (a zip, which the 7z stand-in opens as well) holding the named files, with its manifest.</summary>
        public void Cdn(string name, params string[] files)
        {
            string dir = Sc("Cdn", Current.ToString()), package = Path.Combine(dir, name + ".7z");
            Directory.CreateDirectory(dir);
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
                foreach (string file in files)
                    using (var writer = new StreamWriter(zip.CreateEntry(file).Open())) writer.Write("not " + file + " here");
            string hash;
            using (MD5 md5 = MD5.Create()) hash = Convert.ToBase64String(md5.ComputeHash(File.ReadAllBytes(package)));
            File.WriteAllText(Path.Combine(dir, name + ".json"), "{\"PackageName\":\"" + name + ".7z\",\"PackageURL\":\"" + ScMessagingUrl.Replace("ScWebServices.asmx", "cdn/")
                + Current + "/" + name + ".7z\",\"PackageHash\":\"" + hash + "\"}");
        }

        public static object Sql(string sdf, string sql, params object[] values)
        {
            using (var connection = new SqlCeConnection("Data Source=" + sdf))
            {
                connection.Open();
                using (var command = new SqlCeCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                    return command.ExecuteScalar();
                }
            }
        }

        private string KeyDir(string key)
        {
            return Path.Combine(Dir, "registry", "LocalMachine", key.ToLowerInvariant().Replace('\\', Path.DirectorySeparatorChar));
        }

        private void WriteKey(string key, params string[] values)
        {
            Directory.CreateDirectory(KeyDir(key));
            string xml = "<values>\n";
            foreach (string value in values)
            {
                int eq = value.IndexOf('=');
                xml += "<value name=\"" + value.Substring(0, eq) + "\"\ntype=\"string\">" + SecurityElement.Escape(value.Substring(eq + 1)) + "</value>\n";
            }
            File.WriteAllText(Path.Combine(KeyDir(key), "values.xml"), xml + "</values>");
        }

        public void Dispose()
        {
            if (!standIn.HasExited) standIn.Kill();
            standIn.WaitForExit();
            standIn.Dispose();
        }
    }
}

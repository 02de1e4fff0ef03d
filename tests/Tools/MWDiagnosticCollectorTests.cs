using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace LANRITOR.Tests.Tools
{
    public class MWDiagnosticCollectorTests
    {
        /// <summary>A Mono registry store whose MWExpertSystem service runs from &lt;om&gt;\bin.</summary>
        static Dictionary<string, string> Registry(string dir, string om)
        {
            string reg = Path.Combine(dir, "registry");
            string key = Path.Combine(reg, "LocalMachine", "system", "currentcontrolset", "services", "mwexpertsystem");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"ImagePath\" type=\"string\">\"" + om.Replace('/', '\\') + "\\bin\\MWExpertSystem.exe\"</value></values>");
            return new Dictionary<string, string> { { "MONO_REGISTRY_PATH", reg } };
        }

        [Fact]
        public void OmLogs_AreZipped_AndAMissingLogsFolderExitsWith5()
        {
            string dir = ProgramRunner.NewDir(), om = Path.Combine(dir, "om"); // the collector lower-cases the path
            Directory.CreateDirectory(Path.Combine(om, "logs", "old"));
            File.WriteAllText(Path.Combine(om, "logs", "MWExpertSystem.log"), "log");
            File.WriteAllText(Path.Combine(om, "logs", "old", "MWExpertSystem.1.log"), "older");
            var env = Registry(dir, om);
            string zip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OM.zip"), output;
            try
            {
                Assert.Equal(0, ToolRunner.Run("MWDiagnosticCollector.exe", env, "", out output, "OM"));
                using (var archive = ZipFile.OpenRead(zip))
                    Assert.Equal(new[] { "MWExpertSystem.log", "old/MWExpertSystem.1.log" },
                        archive.Entries.Select(e => e.FullName.Replace('\\', '/')).OrderBy(n => n).ToArray());
                Assert.False(Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OMLogsTemp")));

                File.Delete(zip);
                Directory.Delete(Path.Combine(om, "logs"), true);
                Assert.Equal(5, ToolRunner.Run("MWDiagnosticCollector.exe", env, "", out output, "OM"));
                Assert.False(File.Exists(zip));
            }
            finally
            {
                File.Delete(zip);
            }
        }

        [Fact]
        public void TheSetupLog_IsCopiedIntoTheNewLanritorSetupLogsFolder_AndZipped()
        {
            string dir = ProgramRunner.NewDir(), msi = Path.Combine(dir, "msi", "setup.log");
            Directory.CreateDirectory(Path.GetDirectoryName(msi));
            File.WriteAllText(msi, "setup");
            string reg = Path.Combine(dir, "registry");
            string key = Path.Combine(reg, "LocalMachine", "software", "level platforms", "managed workplace", "onsite manager", "install");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"),
                "<values><value name=\"MsiLogFileLocation\" type=\"string\">" + msi + "</value></values>");
            var env = new Dictionary<string, string> { { "MONO_REGISTRY_PATH", reg }, { "SystemDrive", Path.Combine(dir, "drive") } };
            string zip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setup.zip"), output;
            try
            {
                Assert.Equal(0, ToolRunner.Run("MWDiagnosticCollector.exe", env, "", out output, "Setup"));
                using (var archive = ZipFile.OpenRead(zip))
                    Assert.Equal(new[] { "setup.log" }, archive.Entries.Select(e => e.FullName).ToArray());
            }
            finally
            {
                File.Delete(zip);
            }
        }
    }
}

using System.IO;
using System.Xml;
using Xunit;

namespace LANRITOR.Tests.MWConfigUpdater
{
    public class MWConfigUpdaterTests
    {
        static string Value(string file, string xpath)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            var node = doc.SelectSingleNode(xpath);
            return node == null ? null : node.Value;
        }

        [Fact]
        public void ScMonitorConfig_KeepsCustomerValues_AndClearsLicenseServer()
        {
            string dir = ProgramRunner.NewDir();
            string oldFile = Path.Combine(dir, "old", "SCMonitor.exe.config");
            string newFile = Path.Combine(dir, "SCMonitor.exe.config");
            Directory.CreateDirectory(Path.GetDirectoryName(oldFile));
            File.WriteAllText(oldFile, "<configuration><appSettings><add key='A' value='customer'/><add key='LicenseServer' value='lic.example'/></appSettings></configuration>");
            File.WriteAllText(newFile, "<configuration><appSettings><add key='A' value='default'/><add key='LicenseServer' value='new.example'/><add key='B' value='new-only'/></appSettings></configuration>");

            string output;
            int code = ProgramRunner.Run("MWConfigUpdater.exe", dir, out output, oldFile, newFile);

            Assert.Equal(1, code);
            Assert.Equal("customer", Value(newFile, "/configuration/appSettings/add[@key='A']/@value"));
            Assert.Equal("", Value(newFile, "/configuration/appSettings/add[@key='LicenseServer']/@value"));
            Assert.Equal("new-only", Value(newFile, "/configuration/appSettings/add[@key='B']/@value"));
        }
    }
}

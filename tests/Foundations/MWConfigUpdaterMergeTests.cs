using System.IO;
using System.Xml;
using Xunit;

namespace LANRITOR.Tests.Foundations
{
    /// <summary>
    /// MWConfigUpdater.exe merges each kind of old config file into the new one (SCMonitor is in
    /// tests/MWConfigUpdater). Paths are given as the installer gives them, with backslashes.
    /// </summary>
    public class MWConfigUpdaterMergeTests
    {
        static string Merge(string kind, string oldXml, string newXml, params string[] extra)
        {
            string dir = ProgramRunner.NewDir();
            Directory.CreateDirectory(Path.Combine(dir, "old", Path.GetDirectoryName(kind)));
            Directory.CreateDirectory(Path.Combine(dir, Path.GetDirectoryName(kind)));
            File.WriteAllText(Path.Combine(dir, "old", kind), oldXml);
            File.WriteAllText(Path.Combine(dir, kind), newXml);
            string output;
            var args = new string[2 + extra.Length];
            args[0] = "old\\" + kind.Replace('/', '\\');
            args[1] = kind.Replace('/', '\\');
            extra.CopyTo(args, 2);
            Assert.Equal(1, ProgramRunner.Run("MWConfigUpdater.exe", dir, out output, args));
            return Path.Combine(dir, kind);
        }

        static string Value(string file, string xpath)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            XmlNode node = doc.SelectSingleNode(xpath);
            return node == null ? null : node.Value;
        }

        const string Session = "<system.web><sessionState mode='StateServer' stateConnectionString='tcpip=127.0.0.1:42424' timeout='30'/></system.web>";
        const string NewSession = "<system.web><sessionState mode='InProc' timeout='20'/></system.web>";

        [Fact]
        public void MWExpertSystemConfig_KeepsCustomerValues_AndAppliesUpgradeRules()
        {
            string file = Merge("MWExpertSystem.exe.config",
                "<configuration><MW><Primary><add key='P' value='customer'/><add key='MaxWmiObjectsReturned' value='5'/></Primary>" +
                "<AutomatedTask><add key='MinFileSizeForBitsDownload' value='100'/></AutomatedTask>" +
                "<MWCommunication><add key='WebserviceTimeout' value='600'/></MWCommunication></MW>" +
                "<appSettings><add key='LogPath' value='C:\\MW\\Log.txt'/><add key='MwThreadPool_MaxNrThreads' value='50'/><add key='Telerik.Skin' value='old'/></appSettings></configuration>",
                "<configuration><MW><Primary><add key='P' value='default'/><add key='MaxWmiObjectsReturned' value='1'/></Primary>" +
                "<AutomatedTask><add key='MinFileSizeForBitsDownload' value='20000'/></AutomatedTask>" +
                "<MWCommunication><add key='WebserviceTimeout' value='300'/></MWCommunication>" +
                "<Checkup><add key='IPAddressHistoryDaysToKeep' value='30'/></Checkup></MW>" +
                "<appSettings><add key='LogPath' value='C:\\MW\\Log.txt'/><add key='MwThreadPool_MaxNrThreads' value='100'/><add key='Telerik.Skin' value='new'/></appSettings></configuration>",
                "6.0");

            Assert.Equal("customer", Value(file, "//MW/Primary/add[@key='P']/@value"));
            Assert.Equal("10000", Value(file, "//MW/Primary/add[@key='MaxWmiObjectsReturned']/@value"));
            Assert.Equal("20000", Value(file, "//MW/AutomatedTask/add[@key='MinFileSizeForBitsDownload']/@value"));
            Assert.Equal("300", Value(file, "//MW/MWCommunication/add[@key='WebserviceTimeout']/@value"));
            Assert.Equal("7", Value(file, "//MW/Checkup/add[@key='IPAddressHistoryDaysToKeep']/@value"));
            Assert.Equal("700", Value(file, "//appSettings/add[@key='MwThreadPool_MaxNrThreads']/@value"));
            Assert.Equal("new", Value(file, "//appSettings/add[@key='Telerik.Skin']/@value"));
            Assert.Equal("c:\\mw\\TraceExpertSystem.txt", Value(file, "//appSettings/add[@key='LogPath']/@value"));
        }

        [Fact]
        public void OMNetworkServiceAndSCWorkerConfigs_KeepCustomerValues()
        {
            string om = Merge("OMNetworkService.exe.config",
                "<configuration><appSettings><add key='A' value='customer'/><add key='RegistrationURL' value='http://old'/></appSettings>" +
                "<system.diagnostics><switches><add name='S' value='4'/></switches></system.diagnostics></configuration>",
                "<configuration><appSettings><add key='A' value='default'/><add key='RegistrationURL' value='http://new'/><add key='LogPath' value='Log.txt'/></appSettings>" +
                "<system.diagnostics><switches><add name='S' value='0'/></switches></system.diagnostics></configuration>");
            Assert.Equal("customer", Value(om, "//appSettings/add[@key='A']/@value"));
            Assert.Equal("", Value(om, "//appSettings/add[@key='RegistrationURL']/@value"));
            Assert.Equal("OMNetworkServiceTrace.txt", Value(om, "//appSettings/add[@key='LogPath']/@value"));
            Assert.Equal("4", Value(om, "//switches/add[@name='S']/@value"));

            string worker = Merge("SCWorker.exe.config",
                "<configuration><applicationSettings><LANRITOR.SC.UserManagement.UserManagementSettings><setting name='Days'><value>90</value></setting><setting name='Empty'><value></value></setting></LANRITOR.SC.UserManagement.UserManagementSettings></applicationSettings></configuration>",
                "<configuration><applicationSettings><LANRITOR.SC.UserManagement.UserManagementSettings><setting name='Days'><value>30</value></setting><setting name='Empty'><value>5</value></setting></LANRITOR.SC.UserManagement.UserManagementSettings></applicationSettings></configuration>");
            Assert.Equal("90", Value(worker, "//setting[@name='Days']/value/text()"));
            Assert.Equal("5", Value(worker, "//setting[@name='Empty']/value/text()"));
        }

        [Fact]
        public void WebConfigs_AreToldApartByTheirFolder()
        {
            string oldXml = "<configuration><appSettings><add key='A' value='customer'/><add key='RegistrationURL' value='http://old'/></appSettings>" + Session + "</configuration>";
            string newXml = "<configuration><appSettings><add key='A' value='default'/><add key='RegistrationURL' value='http://new'/></appSettings>" + NewSession + "</configuration>";

            string sc = Merge("sc/web.config", oldXml, newXml);
            Assert.Equal("customer", Value(sc, "//appSettings/add[@key='A']/@value"));
            Assert.Equal("", Value(sc, "//appSettings/add[@key='RegistrationURL']/@value"));
            Assert.Equal("tcpip=127.0.0.1:42424", Value(sc, "//sessionState/@stateConnectionString"));

            string varAdmin = Merge("varadmin/web.config", oldXml, newXml);
            Assert.Equal("default", Value(varAdmin, "//appSettings/add[@key='A']/@value"));
            Assert.Equal("StateServer", Value(varAdmin, "//sessionState/@mode"));

            string messaging = Merge("scmessaging/web.config", oldXml, newXml);
            Assert.Equal("customer", Value(messaging, "//appSettings/add[@key='A']/@value"));
            Assert.Equal("http://old", Value(messaging, "//appSettings/add[@key='RegistrationURL']/@value"));
            Assert.Equal("InProc", Value(messaging, "//sessionState/@mode"));
        }

        [Fact]
        public void VarAdminWebConfig_KeepsEveryAttributeOfTheStateServerSession()
        {
            string oldXml = "<configuration><system.web><sessionState mode='StateServer' stateConnectionString='tcpip=127.0.0.1:42424'" +
                " timeout='30' stateNetworkTimeout='60' cookieName='VarAdminSession'/></system.web></configuration>";

            string varAdmin = Merge("varadmin/web.config", oldXml, "<configuration>" + NewSession + "</configuration>");
            Assert.Equal("StateServer", Value(varAdmin, "//sessionState/@mode"));
            Assert.Equal("30", Value(varAdmin, "//sessionState/@timeout"));
            Assert.Equal("60", Value(varAdmin, "//sessionState/@stateNetworkTimeout"));
            Assert.Equal("VarAdminSession", Value(varAdmin, "//sessionState/@cookieName"));
        }
    }
}

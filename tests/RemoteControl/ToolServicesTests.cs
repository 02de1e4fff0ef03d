using System;
using System.Diagnostics;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using LANRITOR.ManagementTools.Entities;
using LANRITOR.ManagementTools.Server;
using LANRITOR.ManagementTools.Server.Common;
using LANRITOR.ManagementTools.Server.ServiceInterfaces;
using Xunit;

namespace LANRITOR.Tests.RemoteControl
{
    /// <summary>The agent's tool services, found by MEF, answered through their WCF endpoints.</summary>
    public class ToolServicesTests : IClassFixture<ToolServicesTests.Agent>
    {
        /// <summary>
        /// Finds the tool service hosts as ServicesHostController does (MEF over the folder of the agent's DLL, in a domain
        /// without the runner's shadow copy) and starts them on the controller's binding without its security: Mono's HTTP
        /// listener has no Windows (Negotiate) authentication, which the controller's own binding demands.
        /// </summary>
        public class AgentDomainHost : MarshalByRefObject
        {
            private IToolServiceHost[] hosts;

            public void Start(int port)
            {
                string dir = Path.GetDirectoryName(typeof(ServicesHostController).Assembly.Location);
                var container = new CompositionContainer(new DirectoryCatalog(dir, "Midalin.MW.RemoteControlServer.Business.*"));
                hosts = container.GetExportedValues<IToolServiceHost>().ToArray();
                var controller = new ServicesHostController();
                foreach (IToolServiceHost h in hosts)
                {
                    var binding = (BasicHttpBinding)controller.CreateBinding();
                    binding.Security = new BasicHttpSecurity();
                    h.Start(binding, port);
                }
            }

            public void Stop()
            {
                foreach (IToolServiceHost h in hosts)
                {
                    h.Stop();
                }
            }
        }

        /// <summary>One agent domain for the class; it is not unloaded (Mono's domain unload with live listener threads kills the test host).</summary>
        public class Agent : IDisposable
        {
            public readonly int Port = new ServiceAddressResolver().ServicesPort;
            private readonly AgentDomainHost host;

            public Agent()
            {
                AppDomain domain = AppDomain.CreateDomain("RmtAgent", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                host = (AgentDomainHost)domain.CreateInstanceAndUnwrap(typeof(AgentDomainHost).Assembly.FullName, typeof(AgentDomainHost).FullName);
                host.Start(Port);
            }

            public void Dispose()
            {
                host.Stop();
            }
        }

        private readonly int port;

        public ToolServicesTests(Agent agent)
        {
            port = agent.Port;
        }

        private T Open<T>()
        {
            var factory = new ChannelFactory<T>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new ServiceAddressResolver().GetEndpointAddress(typeof(T), port));
            return factory.CreateChannel();
        }

        [Fact]
        public void FileManagerBrowsesAndMovesAFolderInChunks()
        {
            string dir = ProgramRunner.NewDir();
            File.WriteAllText(Path.Combine(dir, "b.txt"), "0123456789");
            Directory.CreateDirectory(Path.Combine(dir, "a"));
            IFileManager fm = Open<IFileManager>();

            BaseViewSummary view = fm.GetContents(new DirectoryView { FullName = dir });
            Assert.True(view.Succeeded, view.EntireExeption);
            Assert.Equal(2, view.TotalCount);
            Assert.Equal("a", view.Directories[0].Name);
            Assert.Equal("b.txt", view.Files[0].Name);

            FilePart first = fm.DownloadFileChunk(Path.Combine(dir, "b.txt"), 0, 6);
            FilePart last = fm.DownloadFileChunk(Path.Combine(dir, "b.txt"), 6, 6);
            Assert.False(first.EndOfFile);
            Assert.True(last.EndOfFile);
            string copy = Path.Combine(dir, "a", "c.txt");
            Assert.True(fm.UploadFileChunk(copy, first.Bytes, true).Succeeded);
            Assert.True(fm.UploadFileChunk(copy, last.Bytes, false).Succeeded);
            Assert.Equal("0123456789", File.ReadAllText(copy));

            OperationResult missing = fm.DeleteFolder(new DirectoryView { FullName = Path.Combine(dir, "none") });
            Assert.False(missing.Succeeded);
        }

        [Fact]
        public void ProcessServiceKillsAProcessAndTargetContextAnswers()
        {
            Process sleeper = Process.Start(new ProcessStartInfo("sleep", "60") { UseShellExecute = false });
            IProcessManagement pm = Open<IProcessManagement>();

            Assert.True(pm.KillProcess(sleeper.Id).Succeeded);
            Assert.True(sleeper.WaitForExit(5000));
            Assert.False(pm.KillProcess(sleeper.Id).Succeeded);

            OperationResult context = Open<ITargetContext>().GetTargetContext();
            Assert.True(context.Succeeded);
            Assert.Equal(Environment.OSVersion.Version.ToString(), ((TargetContext)context.ReturnValue).OSVersionString);
        }

        /// <summary>The keys are read through WMI, which Mono lacks: the service answers its error result.</summary>
        [Fact]
        public void RegistryEditorAnswersBesideTheOtherHosts()
        {
            OperationResult keys = Open<IRegistryEditorService>().GetChildKeys("HKLM");
            Assert.False(keys.Succeeded);
            Assert.Equal("Failed to retrieve child keys.", keys.ErrorMessage);
        }

        /// <summary>
        /// The safe-boot setting is read and set through bcdedit, which Mono lacks: the call's fault names it. A bcdedit
        /// on PATH (the hosts run in this process) keeps the mode it is set to.
        /// </summary>
        [Fact]
        public void RebootServiceReadsAndSetsTheSafeBootSettingThroughBcdedit()
        {
            IReBootService reboot = Open<IReBootService>();
            Assert.True(reboot.IsOnline());
            var fault = Assert.Throws<FaultException<ExceptionDetail>>(() => reboot.GetSafeMode());
            Assert.Contains("bcdedit", fault.Detail.Message);

            string dir = ProgramRunner.NewDir(), bcdedit = Path.Combine(dir, "bcdedit.exe"), path = Environment.GetEnvironmentVariable("PATH");
            File.WriteAllText(bcdedit, "#!/bin/sh\ncase $1 in /set) echo safeboot $4 >$0.txt;; /enum) cat $0.txt;; esac\n");
            Process.Start("chmod", "+x " + bcdedit).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
            try
            {
                Assert.True(reboot.SetSafeMode(SafeBootOption.SafemodeMinimal).Succeeded);
                Assert.Equal(SafeBootOption.SafemodeMinimal, reboot.GetSafeMode());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>
        /// A metadata behavior that the agent's config gives every service (an unnamed behavior with serviceMetadata) is
        /// the one each host finds and sets up: the hosts open beside it.
        /// </summary>
        [Fact]
        public void HostsOpenWithTheConfigsMetadataBehavior()
        {
            string config = Path.Combine(ProgramRunner.NewDir(), "agent.config");
            File.WriteAllText(config, File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile).Replace("</configuration>",
                "<system.serviceModel><behaviors><serviceBehaviors><behavior name=\"\"><serviceMetadata/></behavior></serviceBehaviors></behaviors></system.serviceModel></configuration>"));
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int otherPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            AppDomain domain = AppDomain.CreateDomain("RmtAgentConfigured", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
            var agent = (AgentDomainHost)domain.CreateInstanceAndUnwrap(typeof(AgentDomainHost).Assembly.FullName, typeof(AgentDomainHost).FullName);

            agent.Start(otherPort);
            try
            {
                var factory = new ChannelFactory<IStartupManager>(new BasicHttpBinding(), new ServiceAddressResolver().GetEndpointAddress(typeof(IStartupManager), otherPort));
                Assert.True(factory.CreateChannel().GetTargetContext().Succeeded);
            }
            finally
            {
                agent.Stop();
            }
        }

        /// <summary>The service checks for a domain controller through netapi32 when it starts, which Mono lacks: each call answers that fault.</summary>
        [Fact]
        public void UserGroupServiceAnswersTheNetApiFailure()
        {
            var fault = Assert.Throws<FaultException<ExceptionDetail>>(() => Open<IUserGroupService>().GetAllLocalUsers());
            Assert.Contains("UserGroupService", fault.Detail.Message);
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LANRITOR.Common.Configuration;
using DesktopReporter = LANRITOR.OM.Desktop.DesktopReporter;
using LANRITOR.OM.DesktopReporter.OMDesktopService;
using Microsoft.Win32;
using Xunit;

namespace LANRITOR.Tests.Desktop
{
    /// <summary>
    /// OMDesktop.exe as its own process under Xvfb, with an Onsite Manager install in the registry and
    /// a system tray (trayer) for its icon; the service side is DesktopReporter (041) in its own
    /// AppDomain with the service's config as built. Mono names a process by its
    /// executable, so OMDesktop runs under a copy of mono called OMDesktop, as DesktopReporter finds it by name.
    /// </summary>
    public class OMDesktopTests : IDisposable
    {
        const string InstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";
        static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        readonly string install = ProgramRunner.NewDir();
        readonly Process tray;

        public OMDesktopTests()
        {
            string bin = Path.Combine(install, "bin"), xml = Path.Combine(bin, "omdesktop.xml");
            Directory.CreateDirectory(bin);
            Run("ln", "-s bin \"" + Path.Combine(install, "Bin") + "\"");
            Service.ServiceProcess.InstallBin(install, "http://127.0.0.1:46181/Messaging");
            File.Delete(xml);
            File.WriteAllText(xml, File.ReadAllText(Path.Combine(Here, "omdesktop.xml")).Replace("<ucdelay>60</ucdelay>", "<ucdelay>3</ucdelay>"));
            File.Copy(Process.GetCurrentProcess().MainModule.FileName, Path.Combine(install, "OMDesktop"));
            Run("chmod", "+x \"" + Path.Combine(install, "OMDesktop") + "\"");
            SetValue(InstallKey, "IsOML", "True");
            SetValue(InstallKey, "Path", install + "/");
            SetValue(InstallKey, "CustomerGuid", "6f9619ff-8b86-d011-b42d-00c04fc964ff");
            SetValue(@"SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", "WinNT");
            tray = Process.Start(new ProcessStartInfo("trayer", "--edge bottom --align right --widthtype pixel --width 48 --height 24") { UseShellExecute = false });
        }

        public void Dispose()
        {
            End(tray);
        }

        static void End(Process p)
        {
            if (p != null && !p.HasExited) { p.Kill(); p.WaitForExit(); }
        }

        // Written through at once: Mono keeps registry changes in memory for a while, and OMDesktop reads them at its start.
        static void SetValue(string key, string name, string value)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue(name, value);
                k.Flush();
            }
        }

        static string Run(string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output.Trim();
            }
        }

        Process StartDesktop(params string[] args)
        {
            var psi = new ProcessStartInfo(Path.Combine(install, "OMDesktop"), "\"" + Path.Combine(Here, "OMDesktop.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = Here,
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        // The tray icon sits at the right end of the tray at the bottom right of the screen.
        static int[] Icon()
        {
            string[] size = Run("xdotool", "getdisplaygeometry").Split(' ');
            return new[] { int.Parse(size[0]) - 12, int.Parse(size[1]) - 12 };
        }

        // The placeholder icons: happy is green, sad is red (read as "r,g,b" of the icon's middle).
        static bool IconIs(bool happy)
        {
            int[] at = Icon();
            string pixel = Run("import", "-window root -crop 1x1+" + at[0] + "+" + at[1] + " -depth 8 txt:-");
            int open = pixel.IndexOf(": (");
            if (open < 0) return false;
            string[] rgb = pixel.Substring(open + 3).Split(',', ')');
            int red = (int)double.Parse(rgb[0]), green = (int)double.Parse(rgb[1]);
            return happy ? green > red + 40 : red > green + 40;
        }

        // The first check that holds ends the wait: a tray icon being redrawn reads as neither colour for a moment.
        static void WaitFor(Func<bool> done, int seconds)
        {
            bool held = done();
            for (int i = 0; i < seconds * 4 && !held; i++) { Thread.Sleep(250); held = done(); }
            Assert.True(held);
        }

        static string Window(string title)
        {
            return Run("timeout", "60 xdotool search --sync --onlyvisible --name \"" + title + "\"").Split('\n')[0];
        }

        static void Click(string window, int x, int y)
        {
            Thread.Sleep(1000);
            Run("xdotool", "mousemove --window " + window + " " + x + " " + y + " click 1");
        }

        [Fact]
        public void TrayMenuTicket_IsKeptByTheScTicketService()
        {
            string data = ProgramRunner.NewDir();
            var sc = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Here, "ScStandIn.exe") + "\" 46181 \"" + data + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            Process desktop = null;
            try
            {
                string line;
                while ((line = sc.StandardOutput.ReadLine()) != null && !line.StartsWith("ScStandIn listening")) { }
                desktop = StartDesktop();
                WaitFor(() => IconIs(true), 30);
                int[] at = Icon();
                Run("xdotool", "mousemove " + at[0] + " " + at[1] + " click 3");
                Thread.Sleep(1000);
                Run("xdotool", "mousemove_relative -- -100 -42 click 1");
                Click(Window("Request service"), 270, 295);
                string ticket = Path.Combine(data, "Tickets", "1.xml");
                // Under Mono a call made on a WinForms thread now and then waits for its send timeout (60 s), mostly the
                // first, the form's device link; the ticket goes after it (README).
                WaitFor(() => File.Exists(ticket), 90);
                string kept = File.ReadAllText(ticket);
                Assert.Contains("<Title>Service request</Title>", kept);
                Assert.Contains("6f9619ff-8b86-d011-b42d-00c04fc964ff", kept);
                Assert.Contains("Please describe the problem.", kept);
                Window("Service ticket");
            }
            finally
            {
                End(desktop);
                End(sc);
            }
        }

        [Fact]
        public void DesktopReporter_ReachesTheDesktop_AndStopSwitchEndsIt()
        {
            WithReporter((reporter, desktop) =>
            {
                reporter.Status(OMLSTATUS.OML_SC_NOTCONNECTED);
                WaitFor(() => IconIs(false), 10);
                reporter.Status(OMLSTATUS.OML_SC_CONNECTED);
                WaitFor(() => IconIs(true), 10);

                Task<AllowDenyResult> consent = Task.Run(() => reporter.Consent());
                Click(Window("Remote access request"), 240, 133);
                Assert.Equal(AllowDenyResult.Yes, consent.Result);
                Assert.Equal(AllowDenyResult.Timeout, reporter.Consent());

                Task<WUANotifierResult> permission = Task.Run(() => reporter.Permission(WUAInfoType.Install));
                Click(Window("Onsite Manager"), 240, 105);
                Assert.Equal(WUANotifierResult.Ok, permission.Result);

                Task<WUANotifierResult> reboot = Task.Run(() => reporter.Reboot());
                Click(Window("Onsite Manager"), 328, 105);
                Assert.Equal(WUANotifierResult.Postpone, reboot.Result);

                // A prompt still open (asked here on a channel of its own) is closed by DesktopReporter's cancel.
                var other = new OMDesktopServiceClient(new System.ServiceModel.NetTcpBinding(), new System.ServiceModel.EndpointAddress(
                    "net.tcp://127.0.0.1:" + (6000 + Process.GetCurrentProcess().SessionId) + "/OMDesktopService"));
                // Mono leaves the ambient transaction of a net.tcp channel's opening on its thread, here a pool thread.
                reboot = Task.Run(() => { try { return other.NotifyRebootRequired(); } finally { System.Transactions.Transaction.Current = null; } });
                Window("Onsite Manager");
                reporter.Cancel();
                Assert.Equal(WUANotifierResult.Postpone, reboot.Result);
                other.Abort();

                string output;
                Assert.Equal(1, ProgramRunner.Run("OMDesktop.exe", Here, out output, "/stop_mysession_services"));
                Assert.True(desktop.WaitForExit(10000));
            });
        }

        [Fact]
        public void RemoteSessionStatus_WithoutItsBalloon_UpdatesTheTray()
        {
            string xml = Path.Combine(install, "bin", "omdesktop.xml");
            File.WriteAllText(xml, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(xml), "<balloons>.*</balloons>", "", System.Text.RegularExpressions.RegexOptions.Singleline));
            WithReporter((reporter, desktop) =>
            {
                // A remote session connects with no balloon configured for it; the next status still reaches the tooltip.
                reporter.Status(OMLSTATUS.OML_SC_CONNECTED);
                reporter.Status(OMLSTATUS.OML_RAS_CONNECTED);
                reporter.Status(OMLSTATUS.OML_SC_NOTCONNECTED);
                WaitFor(() => IconIs(false), 10);
                int[] at = Icon();
                Run("xdotool", "mousemove 0 0 mousemove " + at[0] + " " + at[1]);
                Assert.NotEqual("", Window("^Onsite Manager: Not connected to the Service Center$")); // the icon's tooltip
            });
        }

        /// <summary>OMDesktop (/l) with its icon up, and DesktopReporter started in the AppDomain that plays the service's process.</summary>
        void WithReporter(Action<ReporterHost, Process> run)
        {
            string config = Path.Combine(install, "bin", "MWExpertSystem.exe.config");
            AppDomain domain = AppDomain.CreateDomain("MWExpertSystem", null, new AppDomainSetup { ApplicationBase = Here, ConfigurationFile = config });
            Process desktop = StartDesktop("/l");
            try
            {
                WaitFor(() => IconIs(true), 30);
                var reporter = (ReporterHost)domain.CreateInstanceAndUnwrap(typeof(ReporterHost).Assembly.FullName, typeof(ReporterHost).FullName);
                reporter.Start(config);
                run(reporter, desktop);
            }
            finally
            {
                Run("xdotool", "mousemove 0 0"); // off the icon, where the next test's tray icon shows no tooltip
                End(desktop);
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void ScLocatorUnreachable_GivesNoMessagingUrl()
        {
            string config = Path.Combine(install, "locator.config");
            File.WriteAllText(config, "<configuration><appSettings><add key='SCLocatorURL' value='http://127.0.0.1:1/ScLocator'/></appSettings></configuration>");
            AppDomain domain = AppDomain.CreateDomain("OMDesktop", null, new AppDomainSetup { ApplicationBase = Here, ConfigurationFile = config });
            try
            {
                domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("url", LANRITOR.OM.Desktop.SCLocatorUtil.GetScMessagingUrl(Guid.NewGuid())));
                Assert.Null(domain.GetData("url"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>DesktopReporter in the AppDomain that plays the service's process.</summary>
        public class ReporterHost : MarshalByRefObject
        {
            public void Start(string mwConfig)
            {
                Configurator.MWExpertSystemConfigPathOverride = mwConfig;
                DesktopReporter.Instance.StartReporting();
            }

            public void Status(OMLSTATUS status) { DesktopReporter.Instance.SendStatus(status); }
            public AllowDenyResult Consent() { return DesktopReporter.Instance.GetUserConsent(new UserConsentCredentials { Address = "127.0.0.1" }); }
            public WUANotifierResult Permission(WUAInfoType type) { return DesktopReporter.Instance.RequestPermission(new WUANotificationInfo { infoType = type }).wuaNotifierResult; }
            public WUANotifierResult Reboot() { return DesktopReporter.Instance.NotifyRebootRequired(); }
            public void Cancel() { DesktopReporter.Instance.CancelPatchNotifications(); }
        }
    }
}

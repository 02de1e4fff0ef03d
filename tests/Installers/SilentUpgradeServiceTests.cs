using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace LANRITOR.Tests.Installers
{
    /// <summary>MWSilentUpgrade.exe hosted by mono-service: its start launches the program the installer registered, once.</summary>
    public class SilentUpgradeServiceTests
    {
        private const string InstallKey = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";

        [Fact]
        public void ServiceStartLaunchesTheRegisteredProgramAndClearsRebootPending()
        {
            string dir = ProgramRunner.NewDir();
            string marker = Path.Combine(dir, "launched");
            LANRITOR.Common.Utils.WriteRegistryValue(InstallKey, "MWInstallLauncher_OnStart_Exe_Dir", "/bin");
            LANRITOR.Common.Utils.WriteRegistryValue(InstallKey, "MWInstallLauncher_OnStart_Exe_FileName", "touch");
            LANRITOR.Common.Utils.WriteRegistryValue(InstallKey, "MWInstallLauncher_OnStart_Exe_Argument", marker);
            LANRITOR.Common.Utils.WriteRegistryValue(InstallKey, "MWInstallLauncher_RebootPending", "true");

            string lockFile = Path.Combine(dir, "service.lock");
            var psi = new ProcessStartInfo("mono-service", "-l:\"" + lockFile + "\" -d:\"" + dir + "\" \""
                + Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "MWSilentUpgrade.exe") + "\"") { UseShellExecute = false };
            using (Process.Start(psi)) { }
            for (int i = 0; i < 100 && !File.Exists(marker); i++) Thread.Sleep(200);
            if (File.Exists(lockFile))
                using (Process kill = Process.Start("kill", File.ReadAllText(lockFile).Trim())) kill.WaitForExit();

            Assert.True(File.Exists(marker));
            Assert.Equal("", LANRITOR.Common.Utils.ReadRegistryValue(InstallKey, "MWInstallLauncher_RebootPending"));
        }
    }
}

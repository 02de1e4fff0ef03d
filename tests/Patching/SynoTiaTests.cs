using System.IO;
using System.Linq;
using Xunit;

namespace LANRITOR.Tests.Patching
{
    /// <summary>SynoTia.exe run as a process over the stand-in update agent and a list of updates.</summary>
    public class SynoTiaTests
    {
        const string Kb1 = "11111111-1111-1111-1111-111111111111";
        const string Kb2 = "22222222-2222-2222-2222-222222222222";
        const string Kb3 = "33333333-3333-3333-3333-333333333333";

        // KB1: deadline passed, needs a reboot, EULA not accepted; KB2: no deadline; KB3: deadline
        // ahead; KB4: installed. The update service starts disabled.
        static string NewAgent()
        {
            string dir = ProgramRunner.NewDir();
            File.WriteAllLines(Path.Combine(dir, "updates.txt"), new[]
            {
                Kb1 + "|Security Update KB1|2020-01-01T00:00:00Z|reboot",
                Kb2 + "|Update KB2||eula",
                Kb3 + "|Update KB3|2099-01-01T00:00:00Z|eula",
                "44444444-4444-4444-4444-444444444444|Update KB4||eula,downloaded,installed",
                "ServiceEnabled=False",
            });
            return dir;
        }

        static string Flags(string dir, string updateId)
        {
            return File.ReadAllLines(Path.Combine(dir, "updates.txt")).Single(l => l.StartsWith(updateId)).Split('|')[3];
        }

        [Fact]
        public void Scan_ListsUpdatesNotInstalled_OrTheOneAsked()
        {
            string dir = NewAgent(), output;

            Assert.Equal(0, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "SCAN"));
            Assert.Contains("INFO Security Update KB1", output);
            Assert.Contains("INFO Update KB3", output);
            Assert.DoesNotContain("KB4", output);

            Assert.Equal(0, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "Scan", "-u", Kb2));
            Assert.Contains("INFO Update KB2", output);
            Assert.DoesNotContain("KB1", output);
        }

        [Fact]
        public void ScanDownload_AcceptsEulasAndDownloads_WithoutInstalling_ScanDownloadInstallThenInstalls()
        {
            string dir = NewAgent(), output;

            Assert.Equal(0, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "SCANDOWNLOAD"));

            Assert.Contains("UpdatesDownloaded: 3", output);
            Assert.Equal("downloaded,eula,reboot", Flags(dir, Kb1));
            Assert.Contains("ServiceEnabled=True", File.ReadAllText(Path.Combine(dir, "updates.txt")));

            Assert.Equal(0, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "SCANDOWNLOADINSTALL"));
            Assert.Equal("downloaded,eula,installed", Flags(dir, Kb2));
        }

        [Fact]
        public void ScanDownloadInstall_InstallsAll_AndCommitsTheReboot()
        {
            string dir = NewAgent(), output;

            Assert.Equal(0, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "ScanDownloadInstall"));

            Assert.Contains("Installation committed", output);
            Assert.Equal("committed,downloaded,eula,installed,reboot", Flags(dir, Kb1));
            Assert.Equal("downloaded,eula,installed", Flags(dir, Kb3));
            ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "SCAN");
            Assert.DoesNotContain("KB", output);
        }

        [Fact]
        public void DetectNow_InstallsOnlyPastDeadline_DownloadingAgainOn0x8024200D()
        {
            string dir = NewAgent(), output;
            string list = Path.Combine(dir, "updates.txt");
            File.WriteAllText(list, File.ReadAllText(list).Replace("|reboot", "|reboot,redownload"));

            Assert.Equal(0, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "DETECTNOW"));

            Assert.Contains("needs to be downloaded again", output);
            Assert.Contains("attempt# 2", output);
            Assert.Contains("installed", Flags(dir, Kb1));
            Assert.Equal("eula", Flags(dir, Kb2));
            Assert.Equal("eula", Flags(dir, Kb3));
        }

        [Fact]
        public void HelpAndUnknownAction_PrintUsage_AndExit1()
        {
            string dir = NewAgent(), output;

            Assert.Equal(1, ProgramRunner.Run("SynoTia.exe", dir, out output, "-h"));
            Assert.Contains("USAGE arguments:", output);

            Assert.Equal(1, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "INSTALL"));
            Assert.Contains("Invalid action", output);
            Assert.Contains("USAGE arguments:", output);
        }

        [Fact]
        public void MalformedUpdateGuid_Exits1_WithoutTouchingTheAgent()
        {
            string dir = NewAgent(), output;
            string before = File.ReadAllText(Path.Combine(dir, "updates.txt"));

            Assert.Equal(1, ProgramRunner.Run("SynoTia.exe", dir, out output, "-a", "SCANDOWNLOAD", "-u", "KB1"));

            Assert.Contains("FormatException", output);
            Assert.Equal(before, File.ReadAllText(Path.Combine(dir, "updates.txt")));
        }
    }
}

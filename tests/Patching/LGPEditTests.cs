using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace LANRITOR.Tests.Patching
{
    /// <summary>LGPEdit.exe run as a process; the patch policy lands in the (Mono-emulated) registry.</summary>
    public class LGPEditTests
    {
        const string WU = @"Software\Policies\Microsoft\Windows\WindowsUpdate";

        static readonly string[] Policy =
        {
            "WUServer=http://127.0.0.1:8530", "WUStatusServer=http://127.0.0.1:8531", "TargetGroup=Servers",
            "TargetGroupEnabled=1", "ElevateNonAdmins=0", "AUOptions=4", "AutoInstallMinorUpdates=0",
            "DetectionFrequency=22", "DetectionFrequencyEnabled=1", "NoAutoUpdate=0",
            "AlwaysAutoRebootAtScheduledTime=1", "AlwaysAutoRebootAtScheduledTimeMinutes=15",
            "ScheduledInstallDay=0", "ScheduledInstallTime=3", "UseWUServer=1",
            "NoAutoRebootWithLoggedOnUsers=true", "RebootRelaunchTimeoutEnabled=false", "RebootRelaunchTimeout=30",
            "RebootWarningTimeoutEnabled=", "RebootWarningTimeout=", "RescheduleWaitTimeEnabled=",
            "RescheduleWaitTime=", "DisableDualScan=1",
        };

        static int Run(string[] policy, out string output, params string[] args)
        {
            string dir = ProgramRunner.NewDir();
            string file = Path.Combine(dir, "patch.cfg");
            File.WriteAllLines(file, policy);
            return ProgramRunner.Run("LGPEdit.exe", dir, out output, args.Select(a => a == "{cfg}" ? file : a).ToArray());
        }

        static object Value(string key, string name)
        {
            using (var k = Registry.LocalMachine.OpenSubKey(key))
            {
                return k?.GetValue(name);
            }
        }

        [Fact]
        public void PatchSet_WritesThePolicy_ThenPatchRemove_DeletesIt()
        {
            string output;

            Assert.Equal(0, Run(Policy, out output, "Patch", "Set", "{cfg}"));
            Assert.Equal("http://127.0.0.1:8530", Value(WU, "WUServer"));
            Assert.Equal("http://127.0.0.1:8530", Value(WU, "WUStatusServer"));
            Assert.Equal("Servers", Value(WU, "TargetGroup"));
            Assert.Equal(4, Value(WU + @"\AU", "AUOptions"));
            Assert.Equal(1, Value(WU + @"\AU", "NoAutoRebootWithLoggedOnUsers"));
            Assert.Equal(0, Value(WU + @"\AU", "RebootRelaunchTimeoutEnabled"));
            Assert.Null(Value(WU + @"\AU", "RebootWarningTimeout"));

            Assert.Equal(0, Run(Policy, out output, "Patch", "Remove"));
            using (var k = Registry.LocalMachine.OpenSubKey(WU))
            {
                Assert.Null(k);
            }
        }

        [Fact]
        public void PatchRemove_WithNoPolicySet_Exits0()
        {
            Registry.LocalMachine.DeleteSubKeyTree(WU, false);
            string output;

            Assert.Equal(0, Run(Policy, out output, "Patch", "Remove"));
            Assert.Null(Value(WU, "WUServer"));
        }

        [Fact]
        public void PatchSet_IncompletePolicy_Exits1_WritingNothing()
        {
            string output;

            Assert.Equal(1, Run(Policy.Where(l => !l.StartsWith("DisableDualScan")).ToArray(), out output, "Patch", "Set", "{cfg}"));

            Assert.Contains("Patch policy is incomplete", output);
            Assert.Contains("Set Policy failed", output);
        }

        [Fact]
        public void WrongCommandLine_PrintsUsage_AndExits1()
        {
            string output;

            Assert.Equal(1, Run(Policy, out output, "Patch", "Set"));
            Assert.Contains("Valid input is: LGPEdit Patch Set/Remove", output);
            Assert.Equal(1, Run(Policy, out output, "Patch", "Apply"));
            Assert.Contains("unknown action", output);
        }
    }
}

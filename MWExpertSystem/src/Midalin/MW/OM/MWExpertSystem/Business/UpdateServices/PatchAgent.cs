using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using log4net;
using LANRITOR.ExpertSystem.Factories;
using Microsoft.Win32;

namespace Midalin.MW.OM.MWExpertSystem.Business.UpdateServices
{
    /// <summary>
    /// The patch agent of a device: sets the device's Windows Update policy with LGPEdit.exe and
    /// asks Windows Update through SynoTia.exe, both beside the service. The two tools act on
    /// the machine they run on.
    /// </summary>
    public class PatchAgent
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(PatchAgent));
        private const string RebootRequiredKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\WindowsUpdate\Auto Update\RebootRequired";

        public PatchAgent(int deviceId, Guid deviceGuid)
        {
            DeviceID = deviceId;
            DeviceGuid = deviceGuid;
            MissingUpdates = new List<string>();
        }

        public int DeviceID { get; private set; }
        public Guid DeviceGuid { get; private set; }
        /// <summary>The policy (LGPEdit's key=value lines) last applied.</summary>
        public string PatchPolicy { get; private set; }
        public bool PolicyApplied { get; private set; }
        public List<string> MissingUpdates { get; private set; }
        public bool RebootRequired { get; private set; }

        /// <summary>
        /// Applies a changed policy and has Windows Update detect with it.
        /// </summary>
        internal void Configure(string patchPolicy)
        {
            if (patchPolicy == PatchPolicy)
            {
                return;
            }
            string policyFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PatchPolicy" + DeviceID + ".cfg");
            File.WriteAllText(policyFile, patchPolicy ?? "");
            string output;
            PolicyApplied = RunTool("LGPEdit.exe", out output, "Patch", "Set", policyFile) == 0;
            if (PolicyApplied)
            {
                PatchPolicy = patchPolicy;
                RunTool("SynoTia.exe", out output, "-a", "DETECTNOW");
            }
        }

        internal void ScanMissingUpdates()
        {
            string output;
            var updates = new List<string>();
            if (RunTool("SynoTia.exe", out output, "-a", "SCAN") == 0)
            {
                foreach (string line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int info = line.IndexOf(" INFO ");
                    if (info >= 0)
                    {
                        updates.Add(line.Substring(info + 6));
                    }
                }
            }
            MissingUpdates = updates;
        }

        internal void CheckRebootRequired()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RebootRequiredKey))
            {
                RebootRequired = key != null;
            }
            logger.Info("Device " + DeviceGuid + (RebootRequired ? ": reboot pending" : ": no reboot pending"));
        }

        public override string ToString()
        {
            return string.Format("Patch agent of device {0} ({1}): policy {2}, reboot {3}pending, {4} missing updates: {5}",
                DeviceID, DeviceGuid, PolicyApplied ? "applied" : "not applied", RebootRequired ? "" : "not ",
                MissingUpdates.Count, string.Join("; ", MissingUpdates.ToArray()));
        }

        /// <summary>
        /// Reverts the device's automatic Windows Update settings to their default state.
        /// </summary>
        public static void Deactivate(Device device)
        {
            string output;
            int exitCode = RunTool("LGPEdit.exe", out output, "Patch", "Remove");
            logger.Info("Windows Update settings of device " + device.DeviceGuid + (exitCode == 0 ? " reverted" : " not reverted: " + output));
        }

        private static int RunTool(string exeName, out string output, params string[] args)
        {
            var psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exeName),
                string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            };
            using (Process process = Process.Start(psi))
            {
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd() + error.Result;
                process.WaitForExit();
                logger.Info(exeName + " " + psi.Arguments + " exited " + process.ExitCode + Environment.NewLine + output);
                return process.ExitCode;
            }
        }
    }
}

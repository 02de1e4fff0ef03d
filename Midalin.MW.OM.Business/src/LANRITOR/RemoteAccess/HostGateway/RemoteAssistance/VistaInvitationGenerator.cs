/*
 * Vista-and-later variant of the invitation generator. It supplies the three Remote Assistance
 * registry values to force, opens firewall rules and ends stray msra.exe processes before
 * generation, then runs SetupMsra.vbs through the script runner so that msra.exe saves an
 * invitation file. The base class GenerateInvitation calls GetRegistryEntries, then EnableMsra,
 * then PrepareDevice and InvokeCommandLineScript, and afterwards reads and deletes the file at the
 * invitationFilePath set here. The protected fields credentials, preferredIP, isThisDevice,
 * password, invitationFileName and deviceState must already be filled by GenerateInvitation.
 * Firewall changes are recorded on deviceState so that cleanup in InvitationCommandHandler can run
 * the same executable again with argument 0.
 */
using System;
using System.Collections.Generic;
using Midalin.MW.SCInterface.RmmAgent.Automation;
using System.IO;
using Midalin.MW.OM.Business.Common.Protocols.Wmi;
using Midalin.MW.OM.Business.Properties;
using Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance;
using LANRITOR.NetworkTools.Wmi;
using LANRITOR.NetworkTools.WNet;
using Midalin.MW.OM.Business.RemoteAccess;

namespace LANRITOR.RemoteAccess.HostGateway.RemoteAssistance
{
    /// <summary>
    /// Chosen by InvitationGenerator.CreateInvitationGenerator for every OS type other than Win2000
    /// and WinXP.
    /// </summary>
    public class VistaInvitationGenerator : Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance.InvitationGenerator
    {
        private static readonly log4net.ILog logger =
           log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private const int ERROR_ELEVATION_REQUIRED = 740;

        public VistaInvitationGenerator()
        {
        }

        /// <summary>
        /// Invokes the vbscript command line.
        /// </summary>
        protected override void InvokeCommandLineScript()
        {
            // With credentials, a remote target is checked over an authenticated ADMIN$ connection
            // and a local one through this process's System folder. In either case a missing
            // msra.exe aborts with RANotInstalledException before any script runs.
            if(credentials != null)
            {
                WNetConnection conn = null;
                try
                {
                    if (!isThisDevice)
                    {
                        conn = new WNetConnection(credentials.GetFullyQualifiedUserName(), 
                                                  credentials.Password,
                                                  preferredIP,
                                                  "ADMIN$");
                        conn.Connect();

                        // A failed connection throws here, and the finally block still disconnects
                        // the connection object.
                        if (!conn.IsConnected)
                        {
                            throw new AdminShareNotAvailableException(Midalin.MW.OM.Business.Properties.Resources.CouldNotConnectToAdminShare);
                        }

                        // Checks the remote System32 through the admin share. ADMIN$ maps to the
                        // remote Windows directory, so a Windows folder on a drive other than C is
                        // still found.
                        if (!File.Exists(string.Format(@"\\{0}\ADMIN$\System32\msra.exe", preferredIP)))
                        {
                            throw new RANotInstalledException(Midalin.MW.OM.Business.Properties.Resources.RANotInstalled);
                        }
                    }
                    else
                    {
                        if (!File.Exists(string.Format(@"{0}\msra.exe", Environment.GetFolderPath(Environment.SpecialFolder.System))))
                        {
                            throw new RANotInstalledException(Midalin.MW.OM.Business.Properties.Resources.RANotInstalled);
                        }
                    }
                }
                finally
                {
                    // Runs on both the success and the exception paths, and only after the
                    // File.Exists checks that need the admin-share session.
                    if (conn != null)
                    {
                        conn.Disconnect();
                    }
                }
            }
            else
            {
                // If no credentials were given, assume connecting to self! :)
                if (!File.Exists(string.Format(@"\\{0}\ADMIN$\System32\msra.exe", preferredIP)))
                {
                    // Without credentials the check still goes through the target's ADMIN$ share
                    // under this process's own identity, even when isThisDevice is true.
                    throw new RANotInstalledException(Midalin.MW.OM.Business.Properties.Resources.RANotInstalled);
                }
            }

            // Check to see if LUA is enabled on the remote device.
            bool luaEnabled = false;
            using (WmiRegHelper wmiHelper = !isThisDevice && credentials != null ?
                                            new WmiRegHelper(preferredIP, credentials.GetFullyQualifiedUserName(), credentials.Password) :
                                            new WmiRegHelper(preferredIP))
            {
                uint currentRegEntryVal = wmiHelper.GetRegDWORD(WmiRegHelper.RegistryHive.HKLM,
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System",
                    "EnableLUA");
                luaEnabled = (currentRegEntryVal == 1);
            }

            int? returnCode = null;
            string standardOut = null;
            string standardError = null;
            string executedPath = null;
            // taskError starts at UNKNOWN and keeps that value unless the runner assigns one.
            AutomationTaskError taskError = AutomationTaskError.AUTOMATIONTASK_ERROR_UNKNOWN;
            
            // VBScript that can bypass UAC pop-up for Vista.
            string scriptFullPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "SetupMsra.vbs";

            string msraArgs;
            
            // In the local case the file is written under %PUBLIC% and read back through this
            // process's PUBLIC variable. In the remote case it is written under
            // %SYSTEMDRIVE%\Users\Public and read through that drive's administrative share.
            if (isThisDevice)
            {
                // The whole command is wrapped in double quotes so that the script receives it as
                // one argument. invitationFileName carries no extension, while the read path adds
                // .msrcincident, the name under which the file is expected to appear.
                msraArgs = String.Format(@"""msra.exe /saveasfile %PUBLIC%\{0} {1}""", invitationFileName, password);
                
                string publicPath = Environment.GetEnvironmentVariable("PUBLIC");
                invitationFilePath = String.Format(@"{0}\{1}.msrcincident", publicPath, invitationFileName);
            }
            else
            {
                // Resolved before the path is built because the UNC share name depends on it.
                // GetOSDriveLetter falls back to C when the lookup fails.
                string systemDriveLetter = GetOSDriveLetter();

                msraArgs = String.Format(@"""cmd.exe /c msra.exe /saveasfile %SYSTEMDRIVE%\Users\Public\{0} {1}""",
                                    invitationFileName,
                                    password);
                // Example: a WindowsDirectory of D:\Windows gives drive D, so the file is read
                // from \\<preferredIP>\D$\Users\Public\<invitationFileName>.msrcincident.
                invitationFilePath = String.Format(@"\\{0}\{1}$\Users\Public\{2}.msrcincident", 
                                                preferredIP, 
                                                systemDriveLetter,
                                                invitationFileName);
            }

            // Runs the script for the device identified by deviceGuid and preferredIP with the 30
            // second invitation timeout. Results come back only through the ref parameters, which
            // the check below inspects.
            bool returnValue = ScriptRunnerManager.Instance.ScriptRunner.RunScript(deviceGuid,
                                                                                   preferredIP,
                                                                                   scriptFullPath,
                                                                                   new List<string>(),
                                                                                   msraArgs,
                                                                                   true,
                                                                                   INVITATION_SCRIPT_TIMEOUT_IN_MS,
                                                                                   ref returnCode,
                                                                                   ref standardOut,
                                                                                   ref standardError,
                                                                                   ref executedPath,
                                                                                   ref taskError);

            // Each of these counts as failure: the runner returned false, there is no exit code,
            // the exit code is nonzero, standard output holds any text, or standard error contains
            // the 1008 marker. A successful run must therefore exit with 0 and print nothing to
            // standard output.
            if ((!returnValue)
                || (!returnCode.HasValue)
                || returnCode.Value != 0
                || (!string.IsNullOrEmpty(standardOut))
                || (standardError.Contains("Returned error code is 1008")))
            {
                logger.ErrorFormat("Failed to get invitation file for MSRA: {0} on device {1}. Return Code: {2}. " +
                    "\r\nTask Error: {3} \r\nStd Error: {4} \r\nStd Out: {5}", new object[] { scriptFullPath, preferredIP,
                            returnCode.HasValue ? returnCode.Value.ToString() : string.Empty,
                            taskError, standardOut, standardError });

                logger.ErrorFormat("MSRA Script failed to execute. STDOUT: {0} STDERR: {1} ReturnCode: {2}",
                                    standardError, standardOut, returnCode.ToString());

                // Uses standard error for the exception text and falls back to standard output
                // when standard error is empty.
                string output = (string.IsNullOrEmpty(standardError) ? standardOut : standardError);
                // The 1008 marker is mapped to the distinct NoUserLoggedOnException. Every other
                // failure becomes a plain Exception built from the RAScriptFailedFormat resource.
                if (standardError.Contains("Returned error code is 1008"))
                {
                    throw new NoUserLoggedOnException();
                }
                throw new Exception(string.Format(Midalin.MW.OM.Business.Properties.Resources.RAScriptFailedFormat, output));
            }
        }

        /// <summary>
        /// Returns the first character of Win32_OperatingSystem.WindowsDirectory on the target,
        /// connecting with credentials unless the target is this device. A query error, an empty
        /// result or a missing property all yield C. A failure in provider.Connect lies outside the
        /// try block and propagates to the caller.
        /// </summary>
        private string GetOSDriveLetter()
        {
            IWmiProvider provider = WmiProviderSelector.Instance().GetProvider(preferredIP);
            using (WmiSession session = isThisDevice ? provider.Connect(preferredIP) : provider.Connect(preferredIP, credentials))
            {
                try
                {
                    string windowsDirectoryKey = "WindowsDirectory";
                    List<CimObject> systemDriveObject = provider.QueryForCimObjects(session, "root/cimv2",
                        "Win32_OperatingSystem",
                        "Select WindowsDirectory from Win32_OperatingSystem");
                    if (systemDriveObject.Count > 0 && systemDriveObject[0].Properties.ContainsKey(windowsDirectoryKey))
                    {
                        string windowsDirectory = systemDriveObject[0].Properties[windowsDirectoryKey].GetFirstValue();
                        // Only the first character is kept, so D:\Windows gives D.
                        return windowsDirectory.Substring(0, 1);
                    }
                }
                catch (Exception exc)
                {
                    logger.Error("Could not retrieve OS drive letter.", exc);
                }
            }
            return "C";
        }

        /// <summary>
        /// This method performs the steps specific to Vista operating systems to prepare
        /// the device for RA session.
        /// </summary>
        protected override void PrepareDevice()
        {
            #region Enable Firewall
            // Firewall setup is best effort. Any exception is logged and swallowed, which leaves
            // HasFirewallChanges false, so cleanup skips the firewall revert.
            try
            {
                int? returnCode = null;
                string standardOut = null;
                string standardError = null;
                string executedPath = null;
                AutomationTaskError taskError = AutomationTaskError.AUTOMATIONTASK_ERROR_UNKNOWN;
                // The file name is stored on deviceState so that cleanup runs this same executable
                // from the assembly directory.
                string fileName = "MsraFirewallVista.exe";
                string firewallScriptFullPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), fileName);

                // This run passes argument 1, and cleanup in InvitationCommandHandler runs the
                // same file with 0.
                string scriptParams = "1";

                bool returnValue = ScriptRunnerManager.Instance.ScriptRunner.RunScript(deviceGuid,
                                                                                        preferredIP,
                                                                                        firewallScriptFullPath,
                                                                                        new List<string>(),
                                                                                        scriptParams,
                                                                                        false,
                                                                                        FIREWALL_SCRIPT_TIMEOUT_IN_MS,
                                                                                        ref returnCode,
                                                                                        ref standardOut,
                                                                                        ref standardError,
                                                                                        ref executedPath,
                                                                                        ref taskError);

                // Check if the firewall rules have been changed.
                if (returnCode.HasValue && returnCode.Value != 1)
                {
                    // Firewall has been changed.
                    deviceState.HasFirewallChanges = true;
                    // An exit code of 1, or no exit code at all, records nothing. Any other code
                    // marks the device, so cleanup later reruns the executable.
                    deviceState.FirewallScriptName = fileName;
                }
            }
            catch (Exception exc)
            {
                logger.Error("Error configuring firewall rules for Remote Assistance.", exc);
            }
            #endregion

            IWmiProvider provider = WmiProviderSelector.Instance().GetProvider(preferredIP);
            // Connection errors occur outside the try block and propagate out of PrepareDevice,
            // unlike failures of the termination itself.
            using (WmiSession session = isThisDevice ? provider.Connect(preferredIP) : provider.Connect(preferredIP, credentials))
            {
                try
                {
                    // Prepare the destination device by ensuring that no other msra sessions
                    // are currently active. This can happen when using eIS, and the user requests
                    // Remote Assistance.
                    // Currently we are making the design assumption for RA that only one MSRA session will
                    // occur per device.  If we ever support multiple MSRA sessions we will need to use process IDs from
                    // the device to make this kind of cleanup work.
                    provider.TerminateProcessByName(session, "msra.exe");
                }
                catch (Exception exc)
                {
                    // A failed termination is only logged, and invitation generation continues.
                    logger.Error("Error checking for existing Remote Assistance connections.", exc);
                }
            }
        }

        /// <summary>
        /// Method that reads the registry entries for MSRA on a windows Vista device.
        /// </summary>
        /// <returns>The list of registry settings.</returns>
        protected override List<MsraRegistryEntry> GetRegistryEntries()
        {
            // Each entry holds the value to force. EnableMsra replaces Value with the previous
            // value and sets Changed when the key already existed with a different value, and
            // DisableMsra restores only the Changed entries. Example: if fAllowToGetHelp was 0, it
            // is set to 1, the entry becomes Value 0 with Changed true, and cleanup writes 0 back.
            // A missing value is read as UInt32.MaxValue, written but never marked, so it stays 1
            // after cleanup.
            List<MsraRegistryEntry> msraRegistryEntries = new List<MsraRegistryEntry>();

            MsraRegistryEntry fAllowFullControl = new MsraRegistryEntry();
            fAllowFullControl.Key = "fAllowFullControl";
            fAllowFullControl.Path = @"SYSTEM\CurrentControlSet\Control\Remote Assistance";
            fAllowFullControl.Value = 1;
            msraRegistryEntries.Add(fAllowFullControl);

            MsraRegistryEntry fAllowToGetHelp = new MsraRegistryEntry();
            fAllowToGetHelp.Key = "fAllowToGetHelp";
            fAllowToGetHelp.Path = @"SYSTEM\CurrentControlSet\Control\Remote Assistance";
            fAllowToGetHelp.Value = 1;
            msraRegistryEntries.Add(fAllowToGetHelp);

            MsraRegistryEntry encTickets = new MsraRegistryEntry();
            encTickets.Key = "CreateEncryptedOnlyTickets";
            encTickets.Path = @"SYSTEM\CurrentControlSet\Control\Remote Assistance";
            // Forced to 0, unlike the other two entries, which are forced to 1.
            encTickets.Value = 0;
            msraRegistryEntries.Add(encTickets);

            return msraRegistryEntries;
        }
    }
}

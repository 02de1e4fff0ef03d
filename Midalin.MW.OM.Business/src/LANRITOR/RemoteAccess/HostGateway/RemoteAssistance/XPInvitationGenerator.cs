/*
 * Generates a Remote Assistance invitation on Windows 2000 and XP devices by supplying the three
 * steps that the base class GenerateInvitation runs in order. GetRegistryEntries lists the
 * Terminal Server DWORDs that EnableMsra will force to 1. PrepareDevice runs a firewall executable
 * and records any change in the shared deviceState. InvokeCommandLineScript checks that msra.exe
 * exists and runs SetupMsra.vbs to save the invitation. It also sets invitationFilePath, which
 * ReadInvitation then polls and DeleteInvitationFromDevice removes, so that path must match where
 * msra writes the file.
 */
using System;
using System.Collections.Generic;
using Midalin.MW.SCInterface.RmmAgent.Automation;
using System.IO;
using Midalin.MW.OM.Business.Common.Protocols.Wmi;
using Midalin.MW.OM.Business.Properties;
using Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance;
using Midalin.MW.OM.Business.RemoteAccess;
using LANRITOR.NetworkTools.WNet;

namespace LANRITOR.RemoteAccess.HostGateway.RemoteAssistance
{
    /// <summary>
    /// CreateInvitationGenerator returns this class for OSType.Win2000 and OSType.WinXP. Every
    /// other OS type gets VistaInvitationGenerator.
    /// </summary>
    public class XPInvitationGenerator : Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance.InvitationGenerator
    {
        private static readonly log4net.ILog logger =
           log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Constructs an instance of a XPInvitationGenerator
        /// </summary>
        public XPInvitationGenerator()
        {
        }

        /// <summary>
        /// Reads the registry entries for MSRA on a windows XP device.
        /// </summary>
        /// <returns>The list of registry settings.</returns>
        protected override List<MsraRegistryEntry> GetRegistryEntries()
        {
            // GenerateInvitation stores this list in deviceState.RegistryState. EnableMsra then
            // uses it for both the target values and the record of what existed before.
            List<MsraRegistryEntry> msraRegistryEntries = new List<MsraRegistryEntry>();

            MsraRegistryEntry fAllowFullControl = new MsraRegistryEntry();
            fAllowFullControl.Key = "fAllowFullControl";
            fAllowFullControl.Path = @"SYSTEM\CurrentControlSet\Control\Terminal Server";
            // The value 1 is the desired setting. If EnableMsra reads a different existing value,
            // for example 0, it writes 1 to the device, puts 0 back into Value and sets Changed.
            // DisableMsra then restores 0. A read of UInt32.MaxValue leaves Value at 1 and Changed
            // false, so DisableMsra skips that entry.
            fAllowFullControl.Value = 1;
            msraRegistryEntries.Add(fAllowFullControl);

            MsraRegistryEntry fAllowToGetHelp = new MsraRegistryEntry();
            fAllowToGetHelp.Key = "fAllowToGetHelp";
            fAllowToGetHelp.Path = @"SYSTEM\CurrentControlSet\Control\Terminal Server";
            fAllowToGetHelp.Value = 1;
            msraRegistryEntries.Add(fAllowToGetHelp);

            return msraRegistryEntries;
        }

        /// <summary>
        /// This method performs any tasks neccessary to prepare the device before
        /// the invitation is created.
        /// </summary>
        protected override void PrepareDevice()
        {
            // Every exception is logged and swallowed. A firewall failure therefore does not stop
            // GenerateInvitation from going on to InvokeCommandLineScript.
            try
            {
                int? returnCode = null;
                string standardOut = null;
                string standardError = null;
                string executedPath = null;
                AutomationTaskError taskError = AutomationTaskError.AUTOMATIONTASK_ERROR_UNKNOWN;
                string fileName = "MsraFirewallWinxp.exe";
                // The executable is expected in the same directory as the executing assembly.
                string firewallScriptFullPath = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), fileName);

                string scriptParams = "1";

                // The wait is bounded by FIREWALL_SCRIPT_TIMEOUT_IN_MS, which is 30000 ms. Only
                // returnCode is looked at afterwards.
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
                    // A missing return code or a code of 1 leaves HasFirewallChanges false. Any
                    // other code flags the change and records which script made it.
                    deviceState.FirewallScriptName = fileName;
                }
            }
            catch (Exception exc)
            {
                // Logged only; the caller sees no failure from this step.
                logger.Error("Error configuring firewall rules for Remote Assistance.", exc);
            }
        }

        /// <summary>
        /// Invokes the MSRA command line.
        /// </summary>
        protected override void InvokeCommandLineScript()
        {
            // msra.exe must be present before the script runs. The credentials and isThisDevice
            // together choose how the check is made.
            if (credentials != null)
            {
                WNetConnection conn = null;
                try
                {
                    if (!isThisDevice)
                    {
                        // Mapping ADMIN$ with the supplied credentials lets the UNC File.Exists
                        // check below authenticate to the remote device.
                        conn = new WNetConnection(credentials.GetFullyQualifiedUserName(), 
                                                  credentials.Password,
                                                  preferredIP,
                                                  "ADMIN$");
                        conn.Connect();

                        if (!conn.IsConnected)
                        {
                            // This throw happens inside the try, so the finally block still
                            // disconnects the connection.
                            throw new AdminShareNotAvailableException(Midalin.MW.OM.Business.Properties.Resources.CouldNotConnectToAdminShare);
                        }

                        // The ADMIN$ share maps to the remote Windows directory, so this path
                        // points at System32\msra.exe on the device.
                        if (!File.Exists(string.Format(@"\\{0}\ADMIN$\System32\msra.exe", preferredIP)))
                        {
                            throw new RANotInstalledException(Midalin.MW.OM.Business.Properties.Resources.RANotInstalled);
                        }
                    }
                    else
                    {
                        // For the local device, the check uses this machine's system folder and no
                        // share.
                        if (!File.Exists(string.Format(@"{0}\msra.exe", Environment.GetFolderPath(Environment.SpecialFolder.System))))
                        {
                            throw new RANotInstalledException(Midalin.MW.OM.Business.Properties.Resources.RANotInstalled);
                        }
                    }
                }
                finally
                {
                    // The connection is released on success and whenever one of the checks above
                    // throws.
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
                    // With no credentials, the UNC check runs under the current process identity,
                    // whatever isThisDevice is.
                    throw new RANotInstalledException(Midalin.MW.OM.Business.Properties.Resources.RANotInstalled);
                }
            }

            int? returnCode = null;
            string standardOut = null;
            string standardError = null;
            string executedPath = null;
            AutomationTaskError taskError = AutomationTaskError.AUTOMATIONTASK_ERROR_UNKNOWN;
            
            string msraArgs;

            // This choice sets both the msra command and invitationFilePath. The file name is the
            // 32-hex-digit GUID from GenerateInvitation, with .msrcincident appended. For example,
            // a remote device ends up with \\{ip}\C$\Documents and Settings\{user}\My
            // Documents\{guid}.msrcincident.
            if (isThisDevice)
            {
                // The whole command is wrapped in literal double quotes so it reaches the script
                // as a single argument.
                msraArgs = String.Format(@"""msra.exe /saveasfile %PUBLIC%\{0} {1}""",
                                            invitationFileName,
                                            password);
                
                // Determine where the invitation file will be created on XP
                string publicPath = Environment.GetEnvironmentVariable("PUBLIC");
                invitationFilePath = String.Format(@"{0}\{1}.msrcincident", publicPath, invitationFileName);
            }
            else
            {
                msraArgs = String.Format(@"""cmd.exe /c msra.exe /saveasfile C:\Documents and Settings\{0}\My Documents\{1} {2}""",
                                    credentials.UserName,
                                    invitationFileName,
                                    password);
                // The remote file is reached through the C$ share of preferredIP, using
                // credentials.UserName for the profile folder.
                invitationFilePath = String.Format(@"\\{0}\C$\Documents and Settings\{1}\My Documents\{2}.msrcincident", 
                                                    preferredIP, 
                                                    credentials.UserName,
                                                    invitationFileName);
            }

            // SetupMsra.vbs is expected beside the executing assembly, like the firewall
            // executable.
            string msraScriptFullPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SetupMsra.vbs";

            bool returnValue = ScriptRunnerManager.Instance.ScriptRunner.RunScript(deviceGuid,
                                                                                    preferredIP,
                                                                                    msraScriptFullPath,
                                                                                    new List<string>(),
                                                                                    msraArgs,
                                                                                    true,
                                                                                    INVITATION_SCRIPT_TIMEOUT_IN_MS,
                                                                                    ref returnCode,
                                                                                    ref standardOut,
                                                                                    ref standardError,
                                                                                    ref executedPath,
                                                                                    ref taskError);

            // Any one condition counts as failure: the runner returns false, there is no return
            // code, the code is nonzero, any standard output appears, or standard error contains
            // the 1008 marker. For example, a return code of 0 with some stdout text still fails.
            if ((!returnValue)
                || (!returnCode.HasValue)
                || returnCode.Value != 0
                || (!string.IsNullOrEmpty(standardOut))
                || (standardError.Contains("Returned error code is 1008")))
            {
                logger.ErrorFormat("Failed to get invitation file for MSRA: {0} on device {1}. Return Code: {2}. " +
                    "\r\nTask Error: {3} \r\nStd Error: {4} \r\nStd Out: {5}", new object[] {msraScriptFullPath, preferredIP, 
                            returnCode.HasValue ? returnCode.Value.ToString() : string.Empty,
                            taskError, standardOut, standardError });
                logger.ErrorFormat("MSRA Script failed to execute. STDOUT: {0} STDERR: {1} ReturnCode: {2}",
                                    standardError, standardOut, returnCode.ToString());

                // The 1008 marker is mapped to NoUserLoggedOnException, so callers can tell this
                // case apart from a generic script failure.
                if (standardError.Contains("Returned error code is 1008"))
                {
                    throw new NoUserLoggedOnException();
                }

                // The message uses standard error text when there is any, and otherwise falls back
                // to standard output.
                string output = (string.IsNullOrEmpty(standardError) ? standardOut : standardError);
                throw new Exception(string.Format(Midalin.MW.OM.Business.Properties.Resources.RAScriptFailedFormat, output));
            }
        }
    }
}

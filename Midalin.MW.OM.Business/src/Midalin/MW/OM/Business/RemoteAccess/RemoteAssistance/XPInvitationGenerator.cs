using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using System.Reflection;

namespace Midalin.MW.OM.Business.RemoteAccess.RemoteAssistance
{
    /// <summary>
    /// This class invites a device to join remote assistance session by creating a .msrcincident invitation file.
    /// </summary>
    public class XPInvitationGenerator : InvitationGenerator
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XPInvitationGenerator"/> class.
        /// </summary>
        public XPInvitationGenerator()
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Invokes the command line script for executing the .msrcincident file on the end point device
        /// </summary>
        protected override void InvokeCommandLineScript()
        {
            int? exitCode         = null;
            string stdError       = null;
            string stdOut         = null;
            string executedScript = null;
            SCInterface.RmmAgent.Automation.AutomationTaskError scriptingError =
                SCInterface.RmmAgent.Automation.AutomationTaskError.Undetermined;
            // msraxp.exe is expected beside this assembly; the invitation file name is quoted so a
            // name with spaces stays one argument.
            string msraPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\msraxp.exe";
            string arguments = string.Format("\"{0}\"", invitationFileName);
            // A false result or a nonzero exit code below is treated as failure.
            bool scriptStatus = ScriptRunnerManager.Instance.ScriptRunner.RunScript(deviceGuid, preferredIP, 
                msraPath, new List<string>(), arguments,
               false, INVITATION_SCRIPT_TIMEOUT_IN_MS, out exitCode, out stdError, out stdOut, out executedScript, out scriptingError);       
            
            // The path is set whether or not the script succeeded, so it is already available to
            // callers before the exit code check throws.
            invitationFilePath = string.Format("\\\\{0}\\ADMIN$\\{1}.msrcincident", preferredIP, invitationFileName);
 
           // A null exit code (the runner produced none) is not treated as an error here on its own.
           if (!scriptStatus || (exitCode.HasValue && exitCode.Value != 0))
           {
                logger.ErrorFormat("MSRA Script failed to execute. STDOUT: {0} STDERR: {1}", stdOut, stdError);
                // Standard output is preferred for the user-facing message; standard error is used
                // only when output is empty.
                string message = string.IsNullOrEmpty(stdOut) ? stdError : stdOut;
                throw new Exception(string.Format(Midalin.MW.OM.Business.Properties.Resources.RAScriptFailedFormat, message));
           }
        }

        /// <summary>
        /// Returns the list of registry entries to be applied on client device for allowing the invitation.
        /// </summary>
        /// <returns></returns>
        protected override List<MsraRegistryEntry> GetRegistryEntries() {
            // Each entry is written with value 1 to enable the setting on the device.
            List<MsraRegistryEntry> registryEntries = new List<MsraRegistryEntry>();

            MsraRegistryEntry fAllowToGetHelpEntry = new MsraRegistryEntry();
            fAllowToGetHelpEntry.Key = "fAllowToGetHelp";
            fAllowToGetHelpEntry.Path = @"SYSTEM\CurrentControlSet\Control\Terminal Server";
            fAllowToGetHelpEntry.Value = 0x01;
            registryEntries.Add(fAllowToGetHelpEntry);

            // The two unsolicited-help settings live under the policies key, not under the
            // Terminal Server control key used above.
            MsraRegistryEntry fAllowUnsolicitedEntry = new MsraRegistryEntry();
            fAllowUnsolicitedEntry.Key = "fAllowUnsolicited";
            fAllowUnsolicitedEntry.Path = @"SOFTWARE\Policies\Microsoft\Windows NT\Terminal Services";
            fAllowUnsolicitedEntry.Value = 0x01;
            registryEntries.Add(fAllowUnsolicitedEntry);

            MsraRegistryEntry fAllowUnsolicitedFullControlEntry = new MsraRegistryEntry();
            fAllowUnsolicitedFullControlEntry.Key = "fAllowUnsolicitedFullControl";
            fAllowUnsolicitedFullControlEntry.Path = @"SOFTWARE\Policies\Microsoft\Windows NT\Terminal Services";
            fAllowUnsolicitedFullControlEntry.Value = 0x01;
            registryEntries.Add(fAllowUnsolicitedFullControlEntry);

            return registryEntries;
        }

        /// <summary>
        /// Prepares the device for sending the invitation file
        /// </summary>
        protected override void PrepareDevice()
        {
            // Firewall preparation failures are logged and swallowed so the invitation can still
            // proceed.
            try
            {
                int? exitCode = null;
                string stdError = null;
                string stdOut = null;
                string executedScript = null;
                SCInterface.RmmAgent.Automation.AutomationTaskError scriptingError =
                    SCInterface.RmmAgent.Automation.AutomationTaskError.Undetermined;
                string scriptName = "MsraFirewallXP.exe";
                string scriptPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), scriptName);
                // The single parameter "1" is passed to the firewall tool; its exit code is then
                // compared against 1.
                string scriptParameters = "1";
                bool scriptStatus = ScriptRunnerManager.Instance.ScriptRunner.RunScript(deviceGuid, preferredIP, scriptPath, new List<string>(), 
                    scriptParameters, false, FIREWALL_SCRIPT_TIMEOUT_IN_MS, out exitCode, out stdError, out stdOut, out executedScript, out scriptingError);

                // Any exit code other than 1 is recorded as a firewall change, so the device state
                // remembers the tool name; a null exit code records nothing.
                if (exitCode.HasValue && exitCode.Value != 1)
                {
                    deviceState.HasFirewallChanges = true;
                    deviceState.FirewallScriptName = scriptName; 
                }
            }
            catch (Exception ex)
            {
                logger.Error("Error configuring firewall rules for Remote Assistance.", ex);    
            }
        }    

        #endregion

        #region Private data

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion  
    }
}

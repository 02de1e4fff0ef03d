/*
 * Runs as a Windows service whose OnStart launches one program named by values in the HKLM Install
 * key, then returns without waiting for it. Before reading those values, it deletes the
 * MWInstallLauncher_RebootPending value. If that attempt fails, it tries once more in the finally
 * block, so the flag is cleared whether or not the launch succeeds. ReadRegistryValue and
 * DeleteRebootPendingKey both pass the key path through the redirection helper, so a 64-bit
 * process uses the Wow6432Node copy of the SOFTWARE key. Errors are logged rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Configuration.Install;
using LANRITOR.Setup;
using Microsoft.Win32;

namespace MWSilentUpgrade
{
    public class MWInstallLauncherrService : ServiceBase
    {
        // Constants for reading/writing to Registry
        private const string MWKey = @"SOFTWARE\Level Platforms\Managed Workplace";
        private const string OMKey = MWKey + @"\Onsite Manager";
        /// <summary>
        /// All registry access in this class goes to this Install key under HKLM, which holds both
        /// the launch settings and the reboot flag.
        /// </summary>
        private const string OMInstallKey = OMKey + @"\Install";

        private System.ComponentModel.IContainer components;

        public MWInstallLauncherrService()
        {
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // Records whether the first deletion worked, so the finally block retries only after a
            // failure.
            bool bRebootPendingDeleted = false;

            SetupLog.Info("Starting MWInstallLauncher...");

            try
            {
                //Delete reboot pending key
                bRebootPendingDeleted = DeleteRebootPendingKey();

                //The .exe that will be launched
                String strExeDir = ReadRegistryValue(OMInstallKey, "MWInstallLauncher_OnStart_Exe_Dir");
                // A missing key or value reads as an empty string rather than null, so the
                // Path.Combine below does not throw for null.
                String strExeFileName = ReadRegistryValue(OMInstallKey, "MWInstallLauncher_OnStart_Exe_FileName");
                String strExeArgument = ReadRegistryValue(OMInstallKey, "MWInstallLauncher_OnStart_Exe_Argument");

                //Log values to setup.log
                SetupLog.Info("MWInstallLauncher_OnStart_Exe_FileName_Key = " + strExeFileName);
                SetupLog.Info("MWInstallLauncher_OnStart_Exe_Dir_Key = " + strExeDir);
                SetupLog.Info("MWInstallLauncher_OnStart_Exe_Argument_Key = " + strExeArgument);

                //Build full path to .exe
                string strLaunchExePath = Path.Combine(strExeDir, strExeFileName);

                //Launch the .exe
                using (Process p = new Process())
                {
                // The program runs in its own directory. If the directory and file name are both
                // empty, the path is empty, Start throws, and the catch below logs the error.
                p.StartInfo = new ProcessStartInfo()
                {
                    WorkingDirectory = strExeDir,
                    FileName = strLaunchExePath,
                    Arguments = strExeArgument
                };
                // Start does not wait for the program. Disposing the Process at the end of the
                // using block releases only this object, and the launched program keeps running.
                p.Start();
                SetupLog.Info("Launched " + strLaunchExePath + " " + strExeArgument);
                }

            }
            catch (Exception ex)
            {
                SetupLog.Fatal("MWInstallLauncher - OnStart() Exception: " + ex.ToString());
            }
            finally
            {
                if (!bRebootPendingDeleted)
                {
                    // This is the second and last attempt, and its result is ignored. For example,
                    // if the value is already absent, both calls fail and each logs a message.
                    DeleteRebootPendingKey();
                }
            }
            return;
        }

        /// <summary>
        /// There is nothing to stop, because the launched program is not tracked after OnStart.
        /// </summary>
        protected override void OnStop()
        {
        }

        private bool DeleteRebootPendingKey()
        {
            bool bOK = true;
            try
            {
                //Delete automatic start key after the .exe has been launched
                using (RegistryKey RootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryRedirectionFor64bitMode(OMInstallKey), true))
                {
                // If the Install key is missing, RootKey is null and this line throws. DeleteValue
                // also throws when the value is absent. In either case the catch makes the method
                // return false.
                RootKey.DeleteValue("MWInstallLauncher_RebootPending");
                RootKey.Close();
                }
                SetupLog.Info("Deleted registry entry MWInstallLauncher_RebootPending");
            }
            catch (Exception ex)
            {
                bOK = false;
                SetupLog.Info("DeleteRebootPendingKey() - " + ex.Message);
            }

            return bOK;
        }

        private string ReadRegistryValue(string strRootKey, string strName)
        {
            string strValue = "";
            // The key is opened read-only and is closed before the value is returned.
            RegistryKey RootKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(RegistryRedirectionFor64bitMode(strRootKey), false);
            if (RootKey != null)
            {
                Object oValue = RootKey.GetValue(strName);
                if (oValue != null)
                {
                    strValue = oValue.ToString();
                }
                RootKey.Close();
            }
            return strValue;
        }

        //Wow6432Node Node is added to key strings if running on a 64 bit machine...
        private string RegistryRedirectionFor64bitMode(string strKey)
        {
            // This is the same check as in ProjectInstaller: Wow6432Node is inserted after a
            // leading SOFTWARE\ only in a 64-bit process.
            if (IntPtr.Size == 8)
            {
                const string strKeyToFind = @"SOFTWARE\";
                if ((((strKey.ToUpper()).IndexOf(strKeyToFind)) == 0) && (strKey.ToUpper().IndexOf("WOW6432NODE") < 0))
                {
                    strKey = strKeyToFind + @"Wow6432Node\" + strKey.Substring(strKeyToFind.Length);
                }
            }
            return strKey;
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "MWSilentUpgrade";
        }

        #endregion
    }
}

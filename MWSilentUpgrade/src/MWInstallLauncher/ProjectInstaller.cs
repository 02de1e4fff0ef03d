/*
 * Registers a Windows service named MWInstallLauncher that runs as LocalSystem and starts
 * automatically. The installer framework finds this class through its RunInstaller attribute. The
 * constructor builds the process and service installers and adds them to Installers, so the base
 * Install, Rollback and Uninstall calls act on them. Install first records the installing user's
 * name under the HKLM Install key, using the 64-bit path rule, and then lets the base class create
 * the service. Rollback and Uninstall log, call the base steps and swallow any exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Install;
using System.ComponentModel;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Security.Principal;
using LANRITOR.Setup;

namespace MWInstallLauncher
{
    [RunInstaller(true)]
    public class ProjectInstaller : System.Configuration.Install.Installer
    {
        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceController serviceController1;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            // InitializeComponent must run before the two Add calls, because it creates the
            // installer objects they add.
            InitializeComponent();
            Installers.Add(serviceProcessInstaller1);
            Installers.Add(serviceInstaller1);
        }

        public override void Install(IDictionary stateSaver)
        {
            SetupLog.Info("Installing MWInstallLauncher Windows Service...");

            //Create reg key the service will use to save what account action .exe should be run as on reboot
            WriteRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "MWInstallLauncher_Install_UserName", Environment.UserName);
            // The user name is written before the service is created. If the Install key does not
            // exist, WriteRegistryValue skips the write silently and installation still goes on.
            base.Install(stateSaver);
        }

        public override void Rollback(IDictionary stateSaver)
        {
            try
            {
                SetupLog.Info("Rollbacking MWInstallLauncher Windows Service...");
                // Rollback reverses the recorded installer state, and the base Uninstall then
                // removes the service as well. An exception from either call skips the rest of the
                // try and is discarded, so it never reaches the caller.
                base.Rollback(stateSaver);
                SetupLog.Info("Rollbacking - MWInstallLauncher Windows Service...");
                base.Uninstall(stateSaver);
            }
            catch
            {
                //nothing to do here, we tried
            }
        }

        public override void Uninstall(IDictionary stateSaver)
        {
            try
            {
                //Even in case of service does not exists - nothing to do here...
                SetupLog.Info("Uninstall - MWInstallLauncher Windows Service...");
                // Errors such as a missing service are discarded, so uninstalling the package
                // continues.
                base.Uninstall(stateSaver);
                return;
            }
            catch
            {
                //nothing to do here, we tried
            }
        }

        private void WriteRegistryValue(string strRootKey, string strName, string strValue)
        {
            // The key is opened writable at the redirected path. OpenSubKey returns null when the
            // key is missing, so nothing is created in that case.
            RegistryKey oRK = Registry.LocalMachine.OpenSubKey(RegistryRedirectionFor64bitMode(strRootKey), true);
            if (oRK != null)
            {
                oRK.SetValue(strName, strValue);
                oRK.Close();
            }
        }

        //Wow6432Node Node is added to key strings if running on a 64 bit machine...
        private string RegistryRedirectionFor64bitMode(string strKey)
        {
            // IntPtr.Size is 8 only in a 64-bit process. Example: SOFTWARE\Level Platforms\Managed
            // Workplace becomes SOFTWARE\Wow6432Node\Level Platforms\Managed Workplace. Keys not starting
            // with SOFTWARE\, or already holding Wow6432Node, are returned unchanged. Both checks
            // ignore case.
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

        /// <summary>
        /// The installers fix the service identity. It runs under the LocalSystem account, so no
        /// user name or password is needed, it starts automatically at boot, and the base install
        /// and uninstall steps use the name MWInstallLauncher.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceController1 = new System.ServiceProcess.ServiceController();
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceController1
            // 
            this.serviceController1.ServiceName = "MWInstallLauncher";
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "Managed Workplace Installation Manager Service";
            this.serviceInstaller1.DisplayName = "MWInstallLauncher";
            this.serviceInstaller1.ServiceName = "MWInstallLauncher";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
        }

        #endregion
    }
}

#region

using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Principal;
using LANRITOR.Common;
using LANRITOR.Setup;
using Microsoft.Web.Administration;
using Microsoft.Win32;

#endregion

namespace Midalin.MW.Install.Business
{
    public class CheckDotNetVersion
    {
        #region public method

        /// <summary>
        ///     Determines if the .NET Framework 4.8 and Windows Activation Service are installed
        /// </summary>
        public static bool IsDotNet4OKForSC()
        {
            var bIsHttpActivationOk = false;
            var bIsWcfOk = false;

            try
            {
                // First check if .Net Frameowrk 4.8 is installed
                if (IsDotNetFramework48OK())
                {
                    // Then check if Windows Process Activation Service is installed and enabled.
                    var activationKeyForOsAboveWin8 =
                        @"SOFTWARE\Microsoft\ServerManager\ServicingStorage\ServerComponentCache\NET-WCF-HTTP-Activation45";

                    var activationKeyForOsBelowWin7 =
                        @"SOFTWARE\WOW6432Node\Microsoft\NET Framework Setup\NDP\v3.0\Setup\Windows Communication Foundation";


                    RegistryKey regKey = null;
                    regKey = Registry.LocalMachine.OpenSubKey(activationKeyForOsAboveWin8);
                    if (regKey != null)
                    {
                        var keyValue = regKey.GetValue(@"InstallState");
                        if (keyValue != null && keyValue.ToString() == @"1")
                        {
                            bIsHttpActivationOk = true;
                        }
                        regKey.Close();
                    }

                    regKey = Registry.LocalMachine.OpenSubKey(activationKeyForOsBelowWin7);
                    if (regKey != null)
                    {
                        var keyValue = regKey.GetValue(@"InstallSuccess");
                        if ((keyValue != null) && (keyValue.ToString() == @"1"))
                        {
                            bIsWcfOk = true;
                        }
                        regKey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal($"Bypassing .NET version check. Exception: {ex}");
                return false;
            }

            return bIsHttpActivationOk || bIsWcfOk;
        }

         /// <summary>
         ///     Determines if the .NET Framework 4.8 is installed
         /// </summary>
        public static bool IsDotNet4OKForDM()
        {
            return IsDotNetFramework48OK();
        }

        /// <summary>
        ///     Determines if the .NET Framework 4.8 is installed
        /// </summary>
        public static bool IsDotNet4OKForOM()
        {
            return IsDotNetFramework48OK();
        }

        /// <summary>
        ///     Determines if .NET V3.5 SP1 exists on the machine by reading the registry
        /// </summary>
        /// <returns>true if the  version found is not less than the passed version required.  otherwise returns false</returns>
        public static bool IsDotNet35P1OK()
        {
            var dot35SP1OrLater = false;

            try
            {
                var dotNet35RegKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5";
                var net35Key = Registry.LocalMachine.OpenSubKey(dotNet35RegKey);
                if (net35Key != null)
                {
                    var install = net35Key.GetValue(@"Install");
                    if ((install != null) && (install.ToString() == @"1"))
                    {
                        var sp = net35Key.GetValue(@"SP");
                        if ((sp != null) && (Convert.ToInt32(sp.ToString()) >= 1))
                        {
                            dot35SP1OrLater = true;
                        }
                    }
                    net35Key.Close();
                }
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("Bypassing .NET 3.5 SP1 check because an exception was caught during the check.\n" + ex.Message);
                dot35SP1OrLater = true;
            }

            return dot35SP1OrLater;
        }

        #endregion

        #region private method

        /// <summary>
        ///     Check whether the version of .Net Framework 4 that is installed is okay
        /// </summary>
        public static bool IsDotNetFramework48OK()
        {
            var dotNet48OrLater = false;
            var dotNet48RegKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            var net48Key = Registry.LocalMachine.OpenSubKey(dotNet48RegKey);
            if (net48Key != null)
            {
                var install = net48Key.GetValue(@"Install");
                if ((install != null) && (install.ToString() == @"1"))
                {
                    // Check the release if .Net 4 is installed
                    var releaseKey = net48Key.GetValue(@"Release");
                    if (releaseKey != null)
                    {
                        SetupLog.Info(@".NET 4 Release version: " + Convert.ToInt32(releaseKey.ToString()));

                        // 528040 is the the release key value for .Net 4.8
                        if (Convert.ToInt32(releaseKey) >= 528040)
                        {
                            dotNet48OrLater = true;
                        }
                    }
                }
                net48Key.Close();
            }

            return dotNet48OrLater;
        }
        #endregion
        /// <summary>
        /// Determines if the pre-requisite version of the ASP.net Core Runtime Windows Hosting Bundle is installed on the machine. 
        /// The approach is based on the following link for detecting installation of the Windows Hosting Bundle: 
        /// https://support.microsoft.com/en-gb/help/4489886/detecting-all-aspnet-core-runtime-and-hosting-bundle-versions-installe
        /// </summary>
        /// <returns>True if .Net framework sdk 8.0.6 hosting bundle is installed on the machine</returns>
        public static bool IsAspNetCoreWindowsHostingBundleInstalled()
        {
            var aspNetCoreWindowsHostingBundleInstalled = false;

            var keyStringPrefix = @"SOFTWARE\Microsoft\Updates\.NET\";
            var productName = "Windows Server Hosting";
            using (var rk1 = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(keyStringPrefix), false))
            {
                if (rk1 != null)
                {
                    foreach (var subkey in rk1.GetSubKeyNames())
                    {
                        using (var rk2 = rk1.OpenSubKey(subkey))
                        {
                            if (rk2.Name.ToUpper().Contains(productName.ToUpper()))
                            {
                                SetupLog.Info(
                                    $"IsAspNetCoreWindowsHostingBundleInstalled: Found registry key for ASP.NET Core Runtime Windows Hosting Bundle");

                                if (rk2.GetValue("PackageVersion") != null && rk2.GetValue("ThisVersionInstalled") != null)
                                {
                                    var actualVersion = new Version(rk2.GetValue("PackageVersion").ToString());
                                    var requiredVersion = new Version("8.0.6.0");
                                    if (actualVersion.CompareTo(requiredVersion) >= 0 && rk2.GetValue("ThisVersionInstalled").ToString().ToUpper().Equals("Y"))
                                    {
                                        SetupLog.Info(
                                            $"IsAspNetCoreWindowsHostingBundleInstalled: Found ASP.NET Core Runtime Windows Hosting Bundle version {actualVersion} is installed");
                                        aspNetCoreWindowsHostingBundleInstalled = true;
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
            return aspNetCoreWindowsHostingBundleInstalled;
        }

        /// <summary>
        /// Determines if the pre-requisite ASP.Net Core Module is enabled by checking if a global module with name "AspNetCoreModuleV2" is enabled in C:\Windows\System32\inetsrv\config\applicationHost.config.
        /// </summary>
        /// <returns>True if module aspNetCoreModuleName is enabled</returns>
        public static bool IsAspNetCoreModuleInstalled()
        {
            var aspNetCoreModuleInstalled = false;

            try
            {
                var iisVersion = SetupHelper.GetIISVersion();
                if (iisVersion < 7)
                {
                    SetupLog.Info(
                        $"IsAspNetCoreModuleInstalled: skip checking applicationHost.config for IIS Version {iisVersion}");
                    return aspNetCoreModuleInstalled;
                }
                using (var serverManager = new ServerManager())
                {
                    //Check if globalModule aspNetCoreModuleName is defined and enabled in applicationHost.config
                    var aspNetCoreModuleName = @"AspNetCoreModuleV2";
                    var hostConfiguration = serverManager.GetApplicationHostConfiguration();
                    var globalModulesSection = hostConfiguration.GetSection(@"system.webServer/globalModules");
                    var globalModulescollection = globalModulesSection.GetCollection();
                    var element = globalModulescollection.FirstOrDefault(a => a.GetAttributeValue("name").ToString().Equals(aspNetCoreModuleName, StringComparison.OrdinalIgnoreCase));
                    aspNetCoreModuleInstalled = element != null;
                }
            }
            catch (Exception e)
            {
                SetupLog.Warn(@"IsAspNetCoreModuleInstalled - an exception occurred checking applicationHost.config: " + e.ToString());
            }
            return aspNetCoreModuleInstalled;
        }

        /// <summary>
        /// Determines if the pre-requisite Application Initialization is enabled by checking if a global module with name "ApplicationInitializationModule" is enabled in C:\Windows\System32\inetsrv\config\applicationHost.config
        /// </summary>
        /// <returns>True if module applicationInitModuleName is enabled</returns>
        public static bool IsApplicationInitializationModuleInstalled()
        {
            var appInitModuleinstalled = false;

            try
            {
                var iisVersion = SetupHelper.GetIISVersion();
                if (iisVersion < 8)
                {
                    SetupLog.Info(
                        $"IsApplicationInitializationModuleInstalled: skip checking application initialization feature for unsupported IIS version {iisVersion}");
                    return appInitModuleinstalled;
                }
                using (var serverManager = new ServerManager())
                {
                    var applicationInitModuleName = "ApplicationInitializationModule";
                    var hostConfiguration = serverManager.GetApplicationHostConfiguration();
                    var globalModulesSection = hostConfiguration.GetSection(@"system.webServer/globalModules");
                    var globalModulescollection = globalModulesSection.GetCollection();
                    var element = globalModulescollection.FirstOrDefault(a => a.GetAttributeValue("name").ToString().Equals(applicationInitModuleName, StringComparison.OrdinalIgnoreCase));
                    appInitModuleinstalled = element != null;
                }
            }
            catch (Exception e)
            {
                SetupLog.Warn(@"IsApplicationInitializationModuleInstalled - an exception occurred checking applicationHost.config: " + e.ToString());
            }
            return appInitModuleinstalled;
        }

    }
}

using System;
using System.IO;
using System.Net;
using System.Xml;
using LANRITOR.Common;
using LANRITOR.Setup;
using Midalin.MW.Install.Business;

namespace MWInstallManager.OMInstall
{
    /// <summary>
    /// Helpers of the install manager: the exit info the installers read back, the default Onsite
    /// Manager database, URL checks and the Expect-100-Continue setting of the service configs.
    /// </summary>
    public static class OMHelper
    {
        private const string RegPathOMInstall = @"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install";

        /// <summary>
        /// Onsite Managers older than this (MW2011, 6.2.0) cannot be upgraded by this installation.
        /// </summary>
        public const string MinimumVersionForOmUpgrade = "6.2.0.0";

        /// <summary>
        /// Records how the run ended where the Device Manager setup and DMReportInstallStatus read it:
        /// DmExitCode ("0" success, "1" failure), DmExitError and DmErrorCode (InstallPackageErrorCode).
        /// </summary>
        public static void SaveExitInfoToRegstry(string exitCode, string exitError, int errorCode)
        {
            SetupHelper.WriteRegistryValue(RegPathOMInstall, CommonConst.RegKeyDmExitCode, exitCode);
            SetupHelper.WriteRegistryValue(RegPathOMInstall, CommonConst.RegKeyDmExitError, exitError);
            SetupHelper.WriteRegistryValue(RegPathOMInstall, CommonConst.RegKeyDmErrorCode, errorCode.ToString());
            SetupLog.Info(string.Format("Saved exit info: DmExitCode={0}, DmErrorCode={1}, DmExitError={2}", exitCode, errorCode, exitError));
        }

        /// <summary>
        /// The MWData database on the Onsite Manager's own SQL Express instance.
        /// </summary>
        public static string BuildOMDefaultConnectionString()
        {
            return "Integrated Security=SSPI;Initial Catalog=MWData;Data Source=.\\LPIMWOMEXPRESS";
        }

        /// <summary>
        /// True when the URL answers; otherwise errorMessage holds why not.
        /// </summary>
        public static bool IsURLValid(string url, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                WebRequest request = WebRequest.Create(url);
                using (request.GetResponse())
                {
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        public static void ModifyExpect100ContinueForMWExpertSystem(bool expect100Continue)
        {
            ModifyExpect100Continue("MWExpertSystem.exe.config", expect100Continue);
        }

        public static void ModifyExpect100ContinueForOMNetworkService(bool expect100Continue)
        {
            ModifyExpect100Continue("OMNetworkService.exe.config", expect100Continue);
        }

        /// <summary>
        /// Sets system.net/settings/servicePointManager expect100Continue in a service config in the
        /// Onsite Manager's bin folder.
        /// </summary>
        private static void ModifyExpect100Continue(string configFileName, bool expect100Continue)
        {
            string configFile = Path.Combine(Path.Combine(Utils.GetOMInstallPath(), "bin"), configFileName);
            XmlDocument doc = new XmlDocument();
            doc.Load(configFile);
            XmlElement element = doc.DocumentElement;
            foreach (string name in new[] { "system.net", "settings", "servicePointManager" })
            {
                XmlElement child = element[name];
                if (child == null)
                {
                    child = (XmlElement)element.AppendChild(doc.CreateElement(name));
                }
                element = child;
            }
            element.SetAttribute("expect100Continue", expect100Continue.ToString().ToLower());
            doc.Save(configFile);
            SetupLog.Info(string.Format("Set expect100Continue={0} in {1}", expect100Continue, configFile));
        }
    }
}

/*
 * Static configuration helpers for the installer. GetOMConnectionString finds the data connection
 * string once and caches it, using the registry when Configurator fails. GetInstallStatusDataSet
 * builds the one-row data set that reports an install result. SetNewInstallationID,
 * SetInstallationID and SetInstallType write MWConfig entries through UpdateMWConfig. The Service
 * Center URLs are read and written as keys under "MW/Primary" through Configurator. The save and
 * set methods catch and log their errors and report them as a bool or an out string, while the two
 * URL getters let exceptions reach the caller.
 */
using System;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security.Policy;
using System.Security.Cryptography.X509Certificates;
using Midalin.MW.OM.Business;
using LANRITOR.Common.OMInstall;
using LANRITOR.Setup;
using LANRITOR.Common;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Common.Configuration;
using Microsoft.ApplicationBlocks.Data;
using Microsoft.Win32;
using System.Security.Cryptography;


namespace Midalin.MW.OMInstall.Business.InstallManager
{
    public class ConfigurationHelper
    {
        public const string ServiceNameMWExpertSystem = "MWExpertSystem";
        public const string ServiceNameOMNetworkService = "OMNetworkService";
        public static string RequiredUltraVncVersion = "1.0.8.2";

        #region "Connection String, using DataAccess Configurator class"

        /// <summary>
        /// Process-wide cache for GetOMConnectionString. Null or empty means nothing has been found
        /// yet, so a failed lookup runs again on the next call.
        /// </summary>
        private static string omConnectionString;
        public ConfigurationHelper()
        { }

        /// <summary>
        /// Reads "DataConnectionString" under "MW/Primary" through Configurator first. The registry
        /// value "ConnectionString" is used only when that read throws. If Configurator returns an
        /// empty string without throwing, there is no fallback and the empty result is returned
        /// uncached. The result can be null or empty when neither source gives a value, so callers
        /// must check it.
        /// </summary>
        public static string GetOMConnectionString()
        {
            //Use cached value if available
            if (string.IsNullOrEmpty(omConnectionString))
            {
                try
                {
                    Configurator dataAccessConfigurator = new Configurator();
                    omConnectionString = dataAccessConfigurator.GetKey("MW/Primary", "DataConnectionString");
                    SetupLog.Info("Connection string read from MWExpertSystem.exe.config");
                }
                catch (Exception)
                {
                    // Errors in the registry fallback are logged as warnings and swallowed, which
                    // leaves the cache empty.
                    try
                    {
                        RegistryKey installKey = Registry.LocalMachine.OpenSubKey(Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"));
                        if (installKey != null)
                        {
                            // A missing value leaves the cache unset, and the key is still closed
                            // below.
                            object registryEntryValue = installKey.GetValue("ConnectionString");
                            if (registryEntryValue != null)
                            {
                                omConnectionString = registryEntryValue.ToString();
                                // Trimmed so that whitespace around the registry text does not
                                // become part of the connection string.
                                omConnectionString = omConnectionString.Trim();

                                SetupLog.Info("Connection string read from registry");
                            }
                            installKey.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        SetupLog.Warn(@"Exception while getting connection string from registry - SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install" + Environment.NewLine + ex.ToString());
                    }
                }
                finally
                {
                    // Logs only whether a value was found (True or False), never the connection
                    // string itself.
                    SetupLog.Info(string.Format("GetOMConnectionString() returns a connection string - {0}", !string.IsNullOrEmpty(omConnectionString)));
                }
            }
            return omConnectionString;
        }

        /// <summary>
        /// Builds a DataSet with one table and one row describing an install result for the Service
        /// Center report. If any step throws, it returns null and puts the message in strOutError;
        /// otherwise strOutError is empty. errorCode defaults to None and varDomainName to an empty
        /// string.
        /// </summary>
        public static DataSet GetInstallStatusDataSet(Guid omGuid, Guid TemplateGuid, string strCurrentVersion, OMInstallStatus eInstallStatus, string strLastError, string strSQLServerVersion, bool bIsSQLLocal, string strPackageDescription, string strInstallTitle, out string strOutError, InstallPackageErrorCode errorCode = InstallPackageErrorCode.None, string varDomainName = "")
        {
            strOutError = string.Empty;
            // A successful install never sends error text, whatever the caller passed in.
            if (eInstallStatus == OMInstallStatus.Success)
            {
                strLastError = string.Empty;
            }

            DataSet ds = new DataSet();
            try
            {
                DataTable dt = new DataTable();
                dt.Columns.Add("OMGuid");
                dt.Columns.Add("TemplateGuid");
                dt.Columns.Add("Version");
                dt.Columns.Add("InstallStatusID");
                dt.Columns.Add("LastError");
                dt.Columns.Add("OSName");
                dt.Columns.Add("OSVersion");
                dt.Columns.Add("SQLServerVersion");
                dt.Columns.Add("IsSqlLocal");
                dt.Columns.Add("PackageDescription");
                dt.Columns.Add("InstallTitle");
                // Only a Success data set has the UltraVncVersion column, so success and failure
                // reports have different table shapes.
                if (eInstallStatus == OMInstallStatus.Success)
                {
                    dt.Columns.Add("UltraVncVersion");
                }
                dt.Columns.Add("ErrorCode");
                dt.Columns.Add("VarDomainName");

                DataRow dr = dt.NewRow();
                dr["OMGuid"] = omGuid;
                SetupLog.Info("OMGuid= " + omGuid.ToString());
                dr["TemplateGuid"] = TemplateGuid;
                SetupLog.Info("TemplateGuid= " + TemplateGuid.ToString());
                dr["Version"] = strCurrentVersion;
                // The status and the error code are stored as their integer values, the same form
                // that ReportDMSilentNewInstallProgressToSC sends.
                dr["InstallStatusID"] = (int)eInstallStatus;
                dr["LastError"] = strLastError;

                dr["OSVersion"] = Environment.OSVersion.VersionString;
                dr["SQLServerVersion"] = strSQLServerVersion;
                // Stored as the text "True" or "False".
                dr["IsSqlLocal"] = bIsSQLLocal.ToString();
                dr["PackageDescription"] = strPackageDescription;
                dr["InstallTitle"] = strInstallTitle;
                dr["ErrorCode"] = (int)errorCode;
                dr["VarDomainName"] = varDomainName;

                dt.Rows.Add(dr);
                ds.Tables.Add(dt);
            }
            catch (Exception ex)
            {
                ds = null;
                strOutError = "GetInstallStatusDataSet() Exception: " + ex.Message;
                SetupLog.Fatal("GetInstallStatusDataSet() Exception: " + ex.ToString());
            }
            return ds;
        }

        /// <summary>
        /// Generates a random GUID and saves it as InstallationID in MWConfig. The out value is set
        /// before the write, so the caller gets the new GUID even when the write fails; that
        /// failure is only logged.
        /// </summary>
        public static void SetNewInstallationID(out Guid siteGuid)
        {
            siteGuid = Guid.NewGuid();

            SetupLog.Info("Generated a new InstallationID (Site GUID): " + siteGuid.ToString());

            try
            {
                UpdateMWConfig("InstallationID", siteGuid.ToString());
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("SetNewInstallationID() Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Saves a GUID supplied by the caller as InstallationID. As in SetNewInstallationID, a
        /// failed write is logged and not rethrown.
        /// </summary>
        public static void SetInstallationID(Guid siteGuid)
        {
            SetupLog.Info("Set InstallationID generated from SC: " + siteGuid.ToString());

            try
            {
                UpdateMWConfig("InstallationID", siteGuid.ToString());
            }
            catch (Exception ex)
            {
                SetupLog.Fatal("SetInstallationID() Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes InstallType as "LA" when bIsOML is true and "OM" otherwise. Errors are logged,
        /// not thrown.
        /// </summary>
        public static void SetInstallType(bool bIsOML)
        {
            try
            {
                string strInstallType = string.Empty;
                if (bIsOML)
                    strInstallType = "LA";
                else
                    strInstallType = "OM";
                UpdateMWConfig("InstallType", strInstallType);

            }
            catch (Exception ex)
            {
                SetupLog.Fatal("SetInstallType() Exception: " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads "AutoUpdateURL" under "MW/Primary". Unlike the save methods, it lets exceptions
        /// from Configurator reach the caller.
        /// </summary>
        public static string GetSCURLFromMWExpertSystemConfig()
        {
            string strSCURL = string.Empty;
            Configurator srvConfigurator = new Configurator();
            strSCURL = srvConfigurator.GetKey("MW/Primary", "AutoUpdateURL");
            return strSCURL;
        }

        /// <summary>
        /// Reads "ServiceCenterURL", the key written by SaveSCMessagingURLToMWExpertSystemConfig.
        /// Exceptions are not caught here.
        /// </summary>
        public static string GetSCMessagingURLFromMWExpertSystemConfig()
        {
            string strSCURL = string.Empty;
            Configurator srvConfigurator = new Configurator();
            strSCURL = srvConfigurator.GetKey("MW/Primary", "ServiceCenterURL");
            return strSCURL;
        }


        /// <summary>
        /// Saves the trimmed URL as "AutoUpdateURL". On failure it returns false and puts the
        /// exception message in strOutError. A null strURL also returns false, because Trim runs
        /// inside the try.
        /// </summary>
        public static bool SaveSCURLToMWExpertSystemConfig(string strURL, out string strOutError)
        {
            bool bRet = true;
            strOutError = string.Empty;

            try
            {
                Configurator srvConfigurator = new Configurator();
                srvConfigurator.SetKey("MW/Primary", "AutoUpdateURL", strURL.Trim());
            }
            catch (Exception ex)
            {
                strOutError = ex.Message;
                SetupLog.Fatal("SaveSCURLToMWExpertSystemConfig() Exception: " + ex.ToString());
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Follows the same pattern as SaveSCURLToMWExpertSystemConfig, but writes the
        /// "ServiceCenterURL" key.
        /// </summary>
        public static bool SaveSCMessagingURLToMWExpertSystemConfig(string strURL, out string strOutError)
        {
            bool bRet = true;
            strOutError = string.Empty;

            try
            {
                Configurator srvConfigurator = new Configurator();
                srvConfigurator.SetKey("MW/Primary", "ServiceCenterURL", strURL.Trim());
            }
            catch (Exception ex)
            {
                strOutError = ex.Message;
                SetupLog.Fatal("SaveSCMessagingURLToMWExpertSystemConfig() Exception: " + ex.ToString());
                bRet = false;
            }

            return bRet;
        }
        #endregion

        /// <summary>
        /// Writes one MWConfig entry and logs both name and value. Exceptions are not caught here,
        /// so each caller in this class wraps the call in try/catch.
        /// </summary>
        public static void UpdateMWConfig(string name, string value)
        {
            OMCommonDataProvider.SetValueInMWConfig(name, value);
            SetupLog.Info(string.Format("Updated MWConfig - {0} = {1}", name, value));
        }

        #region server certificate validation
        /// <summary>
        /// Certificate callback that Send in InstallManagerBase installs for the whole process. It
        /// accepts a server certificate only when the SSL stack reported no policy errors.
        /// </summary>
        public static bool ValidateServerCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
        #endregion
    }
}

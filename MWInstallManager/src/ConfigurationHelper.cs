using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;
using LANRITOR.Common.OMInstall;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using Microsoft.Win32;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net.NetworkInformation;

namespace MWInstallManager;

class ConfigurationHelper
{
    public const string ServiceNameMWExpertSystem = "MWExpertSystem";
    public const string ServiceNameOMNetworkService = "OMNetworkService";

    private static string? omConnectionString;

    public static string GetOMConnectionString(bool isDM)
    {
        if (string.IsNullOrEmpty(omConnectionString))
        {
            try
            {
                LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
                omConnectionString = cfg.GetKey("MW/Primary", "DataConnectionString");

                LANRITOR.Setup.SetupLog.Info(string.Format("Connection string from MWExpertSystem.exe.config - {0}", omConnectionString));
            }
            catch (FileNotFoundException) // Pre Angie : no MWExpertSystem Windows service
            {
                LANRITOR.Setup.SetupLog.Info("MWExpertSystem Windows service is not installed.");
                omConnectionString = GetOMConnectionStringFromRegistry(isDM);
            }
            catch (Exception ex)
            {
                LANRITOR.Setup.SetupLog.Info("GetOMConnectionString exception: " + ex.ToString());
                omConnectionString = GetOMConnectionStringFromRegistry(isDM);
            }
            finally
            {
                LANRITOR.Setup.SetupLog.Info(string.Format("GetOMConnectionString() returns - {0}", omConnectionString));
            }
        }

        return omConnectionString!;
    }

    private static string GetOMConnectionStringFromRegistry(bool isDM)
    {
        string strResult = string.Empty;
        try
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(LANRITOR.Common.Utils.RegistryRedirectionFor64bitMode(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install"));
            if (key != null)
            {
                if (isDM)
                {
                    object objValue = key.GetValue("Path");
                    if (objValue != null)
                    {
                        strResult = objValue.ToString();
                        strResult = Path.Combine(strResult, @"bin\MWData.sdf");
                    }
                }
                else
                {
                    object objValue = key.GetValue("ConnectionString");
                    if (objValue != null)
                    {
                        strResult = objValue.ToString();
                    }
                }

                key.Close();
            }
            
            if (!isDM && !string.IsNullOrEmpty(strResult))
            {
                SqlConnectionStringBuilder scsBuilder = new SqlConnectionStringBuilder(strResult);
                scsBuilder.InitialCatalog = "MWData";
                strResult = scsBuilder.ConnectionString;
            }
        }
        catch (Exception ex)
        {
            LANRITOR.Setup.SetupLog.Warn("Exception while getting connection string from registry - SOFTWARE\\Level Platforms\\Managed Workplace\\Onsite Manager\\Install" + Environment.NewLine + ex.ToString());
        }
        finally
        {
            LANRITOR.Setup.SetupLog.Info("Connection string from registry - " + strResult);
        }

        return strResult;
    }

    public static DataSet? GetInstallStatusDataSet(Guid omGuid, Guid TemplateGuid, string strCurrentVersion, OMInstallStatus eInstallStatus, string strLastError, string strSQLServerVersion, bool bIsSQLLocal, string strPackageDescription, string strInstallTitle, out string strOutError, InstallPackageErrorCode errorCode = InstallPackageErrorCode.None, string varDomainName = "")
    {
        strOutError = "";

        if (eInstallStatus == OMInstallStatus.Succeeded) // Clear error code column if install is successful
        {
            strLastError = "";
        }

        DataSet dsStatus = new DataSet();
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
            dt.Columns.Add("ErrorCode");
            dt.Columns.Add("VarDomainName");

            DataRow r = dt.NewRow();
            r["OMGuid"] = omGuid;
            LANRITOR.Setup.SetupLog.Info("OMGuid= " + omGuid.ToString());
            r["TemplateGuid"] = TemplateGuid;
            LANRITOR.Setup.SetupLog.Info("TemplateGuid= " + TemplateGuid.ToString());
            r["Version"] = strCurrentVersion;
            r["InstallStatusID"] = (int)eInstallStatus;
            r["LastError"] = strLastError;
            r["OSName"] = OMEnvironment.GetOSName();
            r["OSVersion"] = Environment.OSVersion.VersionString;
            r["SQLServerVersion"] = strSQLServerVersion;
            r["IsSqlLocal"] = bIsSQLLocal.ToString();
            r["PackageDescription"] = strPackageDescription;
            r["InstallTitle"] = strInstallTitle;
            r["ErrorCode"] = (int)errorCode;
            r["VarDomainName"] = varDomainName;

            dt.Rows.Add(r);

            dsStatus.Tables.Add(dt);
        }
        catch (Exception ex)
        {
            dsStatus = null;
            strOutError = "GetInstallStatusDataSet() Exception: " + ex.Message;
            LANRITOR.Setup.SetupLog.Fatal("GetInstallStatusDataSet() Exception: " + ex.ToString());
        }

        return dsStatus;
    }

    public static void SetNewInstallationID(out Guid siteGuid)
    {
        siteGuid = Guid.NewGuid();
        LANRITOR.Setup.SetupLog.Info("Generated a new InstallationID (Site GUID): " + siteGuid.ToString());
        try
        {
            UpdateMWConfig("InstallationID", siteGuid.ToString());
        }
        catch (Exception ex)
        {
            LANRITOR.Setup.SetupLog.Fatal("SetNewInstallationID() Exception: " + ex.ToString());
        }
    }

    // 18.3 will use the GUID that is generated on the SC for every new site onboarded
    public static void SetInstallationID(Guid siteGuid)
    {
        LANRITOR.Setup.SetupLog.Info("Set InstallationID generated from SC: " + siteGuid.ToString());
        try
        {
            UpdateMWConfig("InstallationID", siteGuid.ToString());
        }
        catch (Exception ex)
        {
            LANRITOR.Setup.SetupLog.Fatal("SetInstallationID() Exception: " + ex.ToString());
        }
    }

    public static void SetInstallType(bool bIsOML)
    {
        try
        {
            string strInstallType = "";
            if (bIsOML)
            {
                strInstallType = "LA";
            }
            else
            {
                strInstallType = "OM";
            }
            UpdateMWConfig("InstallType", strInstallType);
        }
        catch (Exception ex)
        {
            LANRITOR.Setup.SetupLog.Fatal("SetInstallType() Exception: " + ex.ToString());
        }
    }

    public static string GetSCURLFromMWExpertSystemConfig()
    {
        string strResult = "";
        LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
        strResult = cfg.GetKey("MW/Primary", "AutoUpdateURL");

        return strResult;
    }
    public static string GetSCMessagingURLFromMWExpertSystemConfig()
    {
        string strResult = "";
        LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
        strResult = cfg.GetKey("MW/Primary", "ServiceCenterURL");

        return strResult;
    }

    //18.1
    public static bool SavePrimaryNameToMWExpertSystemConfig(string primaryName, out string strOutError)
    {
        bool bResult = true;
        strOutError = "";

        try
        {
            LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
            cfg.SetKey("MW/General", "PrimaryName", primaryName.Trim());
        }
        catch (Exception ex)
        {
            strOutError = ex.Message;
            LANRITOR.Setup.SetupLog.Fatal("SavePrimaryNameToMWExpertSystemConfig() Exception: " + ex.ToString());
            bResult = false;
        }

        return bResult;
    }

    //18.1
    public static bool SaveDataServerNameToMWExpertSystemConfig(string dataServerName, out string strOutError)
    {
        bool bResult = true;
        strOutError = "";

        try
        {
            LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
            cfg.SetKey("MW/Primary", "DataServerName", dataServerName.Trim());
        }
        catch (Exception ex)
        {
            strOutError = ex.Message;
            LANRITOR.Setup.SetupLog.Fatal("SaveDataServerNameToMWExpertSystemConfig() Exception: " + ex.ToString());
            bResult = false;
        }

        return bResult;
    }

    public static bool SaveSCURLToMWExpertSystemConfig(string strURL, out string strOutError)
    {
        bool bResult = true;
        strOutError = "";

        try
        {
            LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
            cfg.SetKey("MW/Primary", "AutoUpdateURL", strURL.Trim());
        }
        catch (Exception ex)
        {
            strOutError = ex.Message;
            LANRITOR.Setup.SetupLog.Fatal("SaveSCURLToMWExpertSystemConfig() Exception: " + ex.ToString());
            bResult = false;
        }

        return bResult;
    }

    public static bool SaveSCMessagingURLToMWExpertSystemConfig(string strURL, out string strOutError)
    {
        bool bResult = true;
        strOutError = "";

        try
        {
            LANRITOR.Common.Configuration.Configurator cfg = new LANRITOR.Common.Configuration.Configurator();
            cfg.SetKey("MW/Primary", "ServiceCenterURL", strURL.Trim());
        }
        catch (Exception ex)
        {
            strOutError = ex.Message;
            LANRITOR.Setup.SetupLog.Fatal("SaveSCMessagingURLToMWExpertSystemConfig() Exception: " + ex.ToString());
            bResult = false;
        }

        return bResult;
    }

    // Use this method always to record install entries from the Install Manager
    public static void UpdateMWConfig(string name, string value)
    {
        Midalin.MW.OM.DataAccess.OMCommonDataProvider.SetValueInMWConfig(name, value);
        LANRITOR.Setup.SetupLog.Info(string.Format("Updated MWConfig - {0} = {1}", name, value));
    }

    public static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }
}

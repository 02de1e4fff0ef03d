/*
 * Entry point: sets the log file, chooses uninstall mode when the first argument is "Uninstall" in
 * any case, and runs ConfigureCertificate in that mode. It writes begin and end markers to the
 * log. An install run first removes the older certificate and then configures the current one.
 */
using System;
using System.IO;

using LANRITOR.Setup;

namespace OMConfigureCertificateTool
{
    class Program
    {
        static int Main(string[] args)
        {
            int ret = 0;

            bool isUninstall = false;
            SetupLog.LanritorSetupLogFile = Path.Combine(SetupLog.GetLanritorSetupLogFileDir(), "OMConfigureCertificateTool.log");

            if(args.Length > 0 && args[0].Equals("Uninstall", StringComparison.OrdinalIgnoreCase))
            {
                isUninstall = true;
            }

            if(isUninstall)
            {
                SetupLog.Info(Environment.NewLine + " ************* Begin Onsite Manager Configure Certificate Tool - Uninstall ************* ");
            }
            else
            {
                SetupLog.Info(Environment.NewLine + " ************* Begin of Onsite Manager Configure Certificate Tool ************* ");
            }

            try
            {
                ConfigureCertificate cc = new ConfigureCertificate(isUninstall);
                if (isUninstall)
                {
                    if (!cc.Uninstall())
                    {
                        SetupLog.Warn(string.Format("Failed to uninstall. Error: {0}", cc.LastError));
                    }
                }
                else
                {
                    cc.DeleteLegacyCert();
                    // A false result from Configure or Uninstall is only logged, and the exit code
                    // stays 0.
                    if (!cc.Configure())
                    {
                        SetupLog.Fatal(string.Format("Failed to configure. Error: {0}", cc.LastError));
                    }
                }
                
            }
            catch (Exception ex)
            {
                // The exit code is 1 only when an exception escapes ConfigureCertificate,
                // including one thrown from its constructor while it reads configuration.
                ret = 1;
                SetupLog.Fatal("OMConfigureCertificateTool exception: " + ex);
            }
            finally
            {
                if (isUninstall)
                {
                    SetupLog.Info(Environment.NewLine + " ************* End Onsite Manager Configure Certificate Tool - Uninstall ************* ");
                }
                else
                {
                    SetupLog.Info(" ************* End of Onsite Manager Configure Certificate Tool ************* ");
                }
            }

            return ret;
        }

    }
}

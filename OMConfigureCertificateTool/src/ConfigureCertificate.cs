/*
 * Sets up certificates and HTTP reservations for the services that AVConfigProvider describes,
 * using netsh.exe and the local machine certificate stores. Configure checks the install, connects
 * to the database, reserves URLs and opens firewall ports. If a service uses https, it loads the
 * stored PFX or creates a self-signed one, imports it into the My and Root stores, binds its
 * thumbprint to each SSL port, and saves any new certificate. Uninstall and DeleteLegacyCert undo
 * the store, binding and reservation steps. The steps share Thumbprint, PfxBytes, ReConfigSSL and
 * TempCertFilePath, so their order matters.
 */
using Midalin.MW.Install.Business;
using Midalin.MW.OM.DataAccess;
using LANRITOR.Common;
using LANRITOR.Common.Configuration;
using LANRITOR.Common.Security;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Setup;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace OMConfigureCertificateTool
{
    class ConfigureCertificate
    {
        /// <summary>
        /// The same constant protects the PFX when it is created and opens it when it is imported,
        /// so both uses must stay in step.
        /// </summary>
        private const string insecurePassword = "!NotValidPwd";

        /// <summary>
        /// The subject joins several attributes with '+' into one distinguished name, with a quoted
        /// common name taken from CertificateDataProvider.CertName. UninstallCertFromLocalMachine
        /// later finds the certificate by searching its issuer name for CertName, and for a
        /// self-signed certificate the issuer equals this subject.
        /// </summary>
        private string certSubjectX500 = "CN=\"" + CertificateDataProvider.CertName + "\"+OU=Obsavio RMM"
            + "+O=MIDALIN+L=Ottawa+S=Ontario+C=CA";

        private AVConfigProvider configProvider;
        /// <summary>
        /// A per-run file in the temp folder. OnStartupValidation sets the path, and the finally
        /// block in Configure deletes the file.
        /// </summary>
        string TempCertFilePath { get; set; }
        bool NeedToHandleCert { get; set; }
        /// <summary>
        /// True when the certificate came from the database. It makes ImportCertToLocalMachine
        /// remove the certificate before adding it again, and it stops Configure from saving the
        /// certificate back.
        /// </summary>
        bool ReConfigSSL { get; set; }
        private bool IsUninstall { get; set; }
        private string Thumbprint { get; set; }
        private byte[] PfxBytes { get; set; }

        /// <summary>
        /// Null until first read. The getter loads the ReConfigureFirewall app setting once and
        /// caches it, treating a missing setting as false; a non-boolean value makes
        /// Convert.ToBoolean throw.
        /// </summary>
        private bool? reConfigureFirewall = null;
        private bool ReConfigureFirewall
        {
            get
            {
                if (reConfigureFirewall.HasValue == false)
                {
                    object value = ConfigurationManager.AppSettings["ReConfigureFirewall"];
                    if (value != null)
                    {
                        reConfigureFirewall = Convert.ToBoolean(value);
                    }
                    else
                    {
                        reConfigureFirewall = false;
                    }
                }
                return reConfigureFirewall.Value;
            }
        }

        public string LastError { get; set; }
        public ConfigureCertificate(bool isUninstall)
        {
            IsUninstall = isUninstall;
            ReConfigSSL = false;
            configProvider = new AVConfigProvider();
            // Copied once here, so configuration changes made after the object is built are not
            // seen.
            NeedToHandleCert = configProvider.NeedToHandleCert;
        }

        public bool Configure()
        {
            if (OnStartupValidation() == false)
            {
                return false;
            }

            // URL reservations and firewall changes happen before the certificate step and run
            // whether or not any service uses https.
            HandleReserveWcfServiceUrl();
            try
            {
                if (NeedToHandleCert)
                {
                    // A stored thumbprint means a certificate already exists, so its PFX bytes are
                    // loaded. If those bytes come back null, the next block creates a new
                    // certificate instead.
                    if (!string.IsNullOrEmpty(CertificateDataProvider.GetOMCertThumbprint()))
                    {
                        PfxBytes = CertificateDataProvider.GetOMCertPfxBytes();
                        ReConfigSSL = true; //Already exist cert, just config ssl
                    }
                    if (PfxBytes == null)
                    {
                        ReConfigSSL = false;
                        PfxBytes = CreateSelfSignCertificatePfx();
                        if(PfxBytes == null)
                        {
                            LastError = "Failed to create a self-signed certificate file.";
                            return false;
                        }
                        SetupLog.Info("Created a self-signed certificate file.");
                    }
                    //Make sure cert file is new
                    SavePfxToTempCertFilePath();
                    // Both imports read the same temp file, and the thumbprint kept is the one
                    // from the Root import. HandleBindCertToPort reads Thumbprint, so binding must
                    // come after these imports.
                    ImportCertToLocalMachine(StoreName.My);
                    Thumbprint = ImportCertToLocalMachine(StoreName.Root);
                    
                    HandleBindCertToPort(false);
                }
            }
            finally
            {
                // Runs even when an import or netsh step throws, so the PFX file with its private
                // key is removed from the temp folder; the exception still reaches the caller.
                if (!string.IsNullOrEmpty(TempCertFilePath) && File.Exists(TempCertFilePath))
                {
                    File.Delete(TempCertFilePath);
                }
            }

            // Only a newly created certificate is saved. A certificate loaded from the database is
            // left as stored.
            if (NeedToHandleCert && ReConfigSSL == false)
            {
                CertificateDataProvider.SaveOMCert(Thumbprint, PfxBytes);
            }
            return true;

        }

        /// <summary>
        /// Also connects to the database and picks a fresh temp file name. An exception from any of
        /// these steps is stored in LastError and gives a false result.
        /// </summary>
        private bool OnStartupValidation()
        {
            bool result = false;
            try
            {
                if (!SetupHelper.IsOMInstalled())
                {
                    LastError = "Onsite Manager or Device Manager is not installed on this machine " + Environment.MachineName;
                    
                }

                Version omVersion = Utils.GetInstalledOMProductVersion();
                if (omVersion == null)
                {
                    LastError = "Could not find the existing OM/DM version.";
                }

                if (omVersion < new Version("9.0.0"))
                {
                    LastError = string.Format("The existing OM/DM version {0} does not require to configure a self-signed certificate.", omVersion);
                }

                InitConnectionString();
                // The GUID gives each run a unique name. This matters because
                // SavePfxToTempCertFilePath opens the file with FileMode.CreateNew.
                TempCertFilePath = Path.Combine(Path.GetTempPath(), "OM-" + Guid.NewGuid());
                result = true;
            }
            catch (Exception ex)
            {
                LastError = string.Format("Failed to initialize the Configure Certificate Tool. Exception: {0}", ex);
            }
            return result;
        }

        /// <summary>
        /// Registers the connection with SqlHelperGeneric so that CertificateDataProvider queries
        /// can run.
        /// </summary>
        private void InitConnectionString()
        {
            string providerName = null;
            string connectionString = new Configurator().GetKey("MW/Primary",
                    "DataConnectionString");
            
            // When the IsOML flag is set, the configured string is used unchanged with SQL Server
            // Compact. Otherwise the catalog is replaced with MWData for SQL Server, so a string
            // naming another database ends up pointing at MWData. ConnectionStringProvider gets
            // the unmodified string in both cases.
            if (CertificateDataProvider.IsOML())
            {
                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(connectionString, DatabaseType.SQLServerCE);
                providerName = "System.Data.SqlServerCe.3.5";
            }
            else
            {
                //Create database connection.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString)
                {
                    InitialCatalog = "MWData"
                };

                SqlHelperGeneric.NonMWExperSystemOnly_SetInstance(builder.ConnectionString, DatabaseType.SQLServer);
                providerName = "System.Data.SqlClient";
            }
            ConnectionStringProvider.CurrentProvider = new DefaultConnectionStringProvider(
                connectionString, providerName);
        }

        /// <summary>
        /// For each service, clears and re-adds its URL reservation. It then adds or removes the
        /// inbound firewall rule when the port differs from the default or the ReConfigureFirewall
        /// setting is on; with the default port and the setting off, the firewall is left alone.
        /// </summary>
        private void HandleReserveWcfServiceUrl() 
        {
             
            foreach (AVConfig avConfig in configProvider.AVConfigList)
            {
                HandleReserveWcfServiceUrl(avConfig.Schema, avConfig.Port, avConfig.DefaultPort);
                if (avConfig.Port != avConfig.DefaultPort || ReConfigureFirewall == true)
                {
                    Firewall fw = new Firewall();
                    if (IsUninstall == false)
                    {
                        fw.AddInBoundTcpPort(avConfig.FirewallRuleName, avConfig.Port);
                    }
                    else
                    {
                        fw.DeleteInBoundTcpPort(avConfig.FirewallRuleName, avConfig.Port);
                    }
                }
            }
        }

        private void HandleReserveWcfServiceUrl(string schema, int port, int defaultPort)
        {
            string exePath = @"netsh.exe";
            string arguments = "";

            DeleteUrlacl(exePath, port);

            if (port !=  defaultPort)
            {
                DeleteUrlacl(exePath, defaultPort);
            }
          
            if (!IsUninstall)
            {
                arguments = string.Format(@"http add urlacl url={0}://+:{1}/ user=""{2}""", schema, port, UserAccount.GetEveryoneAccountName());
                LaunchConfigureProcess(exePath, arguments);
            }
        }

        /// <summary>
        /// Checks six URLs for the port: the base URL plus its PolicyService/ and ReportService/
        /// paths, under both http and https, whatever scheme is in use.
        /// </summary>
        private void DeleteUrlacl(string exePath, int port)
        {
            string schema = "http";
            string baseUrl = string.Format(@"{0}://+:{1}/", schema, port);
            DeleteReservedUrl(exePath, baseUrl);
            string url = baseUrl + "PolicyService/";
            DeleteReservedUrl(exePath, url);
            url = baseUrl + "ReportService/";
            DeleteReservedUrl(exePath, url);

            schema = "https";
            baseUrl = string.Format(@"{0}://+:{1}/", schema, port);
            DeleteReservedUrl(exePath, baseUrl);
            url = baseUrl + "PolicyService/";
            DeleteReservedUrl(exePath, url);
            url = baseUrl + "ReportService/";
            DeleteReservedUrl(exePath, url);

        }

        /// <summary>
        /// Deletes only what netsh reports as present, so the delete command is not run for a
        /// reservation that does not exist.
        /// </summary>
        private void DeleteReservedUrl(string exePath, string url)
        {
            string arguments = "http show urlacl url=" + url;
            if (PortConfigurationExists(exePath, arguments, url))
            {
                arguments = "http delete urlacl url=" + url;
                LaunchConfigureProcess(exePath, arguments);
            }
        }

        private void HandleBindCertToPort(bool isUninstall)
        {
            foreach(AVConfig avConfig in configProvider.AVConfigList)
            {
                if (avConfig.EnableSSL)
                {
                    HandleBindCertToPort(avConfig.Port, avConfig.DefaultPort, isUninstall);
                }
            }
        }

        private void HandleBindCertToPort(int port, int defaultPort, bool isUninstall)
        {
            string appID = Assembly.GetExecutingAssembly().GetType().GUID.ToString();

            string exePath = @"netsh.exe";
            string arguments = "";

            arguments = string.Format(@"http show sslcert ipport=0.0.0.0:{0}", port);
            if (PortConfigurationExists(exePath, arguments, string.Format(@"0.0.0.0:{0}", port)))
            {
                arguments = string.Format(@"http delete sslcert ipport=0.0.0.0:{0}", port);
                LaunchConfigureProcess(exePath, arguments);
            }

            if (port != defaultPort)
            {
                arguments = string.Format(@"http show sslcert ipport=0.0.0.0:{0}", defaultPort);
                if (PortConfigurationExists(exePath, arguments, string.Format(@"0.0.0.0:{0}", defaultPort)))
                {
                    arguments = string.Format(@"http delete sslcert ipport=0.0.0.0:{0}", defaultPort);
                    LaunchConfigureProcess(exePath, arguments);
                }
            }
            if (!isUninstall)
            {
                arguments = string.Format(@"http add sslcert ipport=0.0.0.0:{0} certhash={1} appid={{{2}}}", port, Thumbprint, appID);
                LaunchConfigureProcess(exePath, arguments);
            }
            
        }

        /// <summary>
        /// Opens the PFX from the temp file with the shared password, keeps its key in the machine
        /// key set after the process ends, and returns the certificate's thumbprint. When
        /// ReConfigSSL is set, the certificate is removed from the store first and then added
        /// again.
        /// </summary>
        private string ImportCertToLocalMachine(StoreName storeName)
        {
            string thumbprint = "";

            X509Store certStore = new X509Store(storeName, StoreLocation.LocalMachine);
            certStore.Open(OpenFlags.ReadWrite);
            X509Certificate2 pkcs12Cert = new X509Certificate2(TempCertFilePath, insecurePassword,
                X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            thumbprint = pkcs12Cert.Thumbprint;
            if (ReConfigSSL)
            {
                certStore.Remove(pkcs12Cert); //certificate must exist in the store if ReConfigSSL
                SetupLog.Info("Removed certificate " + pkcs12Cert.FriendlyName + " from Local Computer store " + storeName.ToString() + ".");
            }
            certStore.Add(pkcs12Cert);
            certStore.Close();
            SetupLog.Info("Imported certificate " + pkcs12Cert.FriendlyName + " to Local Computer store " + storeName.ToString() + ".");

            return thumbprint;
        }

        /// <summary>
        /// Creates a self-signed certificate valid for 50 years from the current local time. The
        /// password is copied into a read-only SecureString, which is disposed in the finally block
        /// even if creation throws.
        /// </summary>
        private byte[] CreateSelfSignCertificatePfx()
        {
            byte[] certPfxBytes = null;
            DateTime validFrom = DateTime.Now;
            DateTime validTo = validFrom.AddYears(50);

            SecureString password = null;
            try
            {
                if (!string.IsNullOrEmpty(insecurePassword))
                {
                    password = new SecureString();
                    string passwordString = insecurePassword;
                    foreach (char c in passwordString)
                    {
                        password.AppendChar(c);
                    }
                    password.MakeReadOnly();
                }
                certPfxBytes = NativeCreateSelfSignedCert.CreateSelfSignCertificatePfx(
                certSubjectX500,           // create valid X500 distinguished name
                validFrom,
                validTo,
                password);                 // create an optional password protected certificate
            }
            finally 
            {
                if(password != null)
                {
                    password.Dispose();
                }
            }
            

            return certPfxBytes;
        }

        /// <summary>
        /// Needs PfxBytes and TempCertFilePath to be set. FileMode.CreateNew throws if the file
        /// already exists, so this can run only once per temp path.
        /// </summary>
        private string SavePfxToTempCertFilePath()
        {
            using (FileStream fileStream = new FileStream(TempCertFilePath, FileMode.CreateNew, FileAccess.Write))
            {
                fileStream.Write(PfxBytes, 0, PfxBytes.Length);
                fileStream.Close();
            }
            return TempCertFilePath;
        }

        private bool PortConfigurationExists(string exePath, string arguments, string portConfiguration)
        {
            bool exists = false;

            StringBuilder standardOutput = new StringBuilder();
            StringBuilder errorOutput = new StringBuilder();

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = exePath;
            startInfo.CreateNoWindow = true;
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            Process pProcess = new Process();

            pProcess.OutputDataReceived += (object seder, DataReceivedEventArgs e) => {
                standardOutput.Append(Environment.NewLine);
                standardOutput.Append(e.Data);
            };

            pProcess.ErrorDataReceived += (object seder, DataReceivedEventArgs e) => {
                errorOutput.Append(Environment.NewLine);
                errorOutput.Append(e.Data);
            };
            pProcess.StartInfo = startInfo;
            pProcess.Start();
            SetupLog.Info("Launched " + exePath + " with arguments: " + arguments);
            pProcess.BeginOutputReadLine();
            pProcess.BeginErrorReadLine();
            // WaitForExit without a timeout also waits for the redirected streams to finish, so
            // the builders hold all the output before it is checked.
            pProcess.WaitForExit();
            pProcess.CancelOutputRead();
            pProcess.CancelErrorRead();

            if (pProcess.ExitCode == 0 && standardOutput.ToString().Contains(portConfiguration))
            {
                exists = true;
            }

            pProcess.Dispose();
            return exists;
        }


        /// <summary>
        /// Runs netsh with the given arguments and waits for it to finish. Output beyond the prefix
        /// is logged as info. A non-zero exit code logs standard error as a warning and the exit
        /// code as fatal, then returns false without throwing.
        /// </summary>
        private bool LaunchConfigureProcess(string exePath, string arguments)
        {
            
            bool success = true;

            string prefix = "Standard Output: ";
            StringBuilder standardOutput = new StringBuilder(prefix);
            StringBuilder errorOutput = new StringBuilder();

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = exePath;
            startInfo.CreateNoWindow = true;
            startInfo.Arguments = arguments;
            startInfo.UseShellExecute = false;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            Process pProcess = new Process();

            pProcess.OutputDataReceived += (object seder, DataReceivedEventArgs e) => {
                standardOutput.Append(Environment.NewLine);
                standardOutput.Append(e.Data);
            };

            pProcess.ErrorDataReceived += (object seder, DataReceivedEventArgs e) => {
                errorOutput.Append(Environment.NewLine);
                errorOutput.Append(e.Data);
            };
            pProcess.StartInfo = startInfo;
            pProcess.Start();
            SetupLog.Info("Launched " + exePath + " with arguments: " + arguments);
            pProcess.BeginOutputReadLine();
            pProcess.BeginErrorReadLine();
            pProcess.WaitForExit();
            pProcess.CancelOutputRead();
            pProcess.CancelErrorRead();

            // Comparing against the trimmed prefix detects a run that printed nothing, so empty
            // output is not logged.
            if (standardOutput.ToString().Trim().Equals(prefix.Trim()) == false)
            {
                SetupLog.Info(standardOutput.ToString());
            }
            if (pProcess.ExitCode != 0)
            {
                if (string.IsNullOrEmpty(errorOutput.ToString()) == false)
                {
                    SetupLog.Warn(errorOutput.ToString());
                }
                success = false;
                SetupLog.Fatal(string.Format(@"Process {0}{1}ExitCode = {2}",
                    exePath, Environment.NewLine, pProcess.ExitCode));
            }
            pProcess.Dispose();
            return success;
        }

        /// <summary>
        /// Any exception is stored in LastError and gives false. The certificate steps run only
        /// when a service uses https, while the URL and firewall cleanup always runs.
        /// </summary>
        public bool Uninstall()
        {
            bool success = true;
            try
            {
                if (NeedToHandleCert)
                {
                    UninstallCertFromLocalMachine(StoreName.My);
                    UninstallCertFromLocalMachine(StoreName.Root);
                    HandleBindCertToPort(true);
                }
                HandleReserveWcfServiceUrl();
            }
            catch (Exception ex)
            {
                LastError = ex.ToString();
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Removes certificates under the older name from both stores and removes the SSL bindings
        /// for the https ports. Program calls this before Configure, which creates the bindings
        /// again.
        /// </summary>
        public void DeleteLegacyCert()
        {
            UninstallCertFromLocalMachine(StoreName.My, "MIDALIN Managed Workplace Onsite Manager Service");
            UninstallCertFromLocalMachine(StoreName.Root, "MIDALIN Managed Workplace Onsite Manager Service");
            HandleBindCertToPort(true);
        }

        /// <summary>
        /// Without certName, CertificateDataProvider.CertName is used. A certificate matches when
        /// its issuer name contains certName as a substring, and the loop stops after the first
        /// removal, so at most one certificate per store is removed.
        /// </summary>
        private void UninstallCertFromLocalMachine(StoreName storeName, string certName = null)
        {
            X509Store certStore = new X509Store(storeName, StoreLocation.LocalMachine);
            certStore.Open(OpenFlags.ReadWrite);
            if (certName == null)
            {
                certName = CertificateDataProvider.CertName;
            }
            X509Certificate2Enumerator enumerator = certStore.Certificates.GetEnumerator();
            while (enumerator.MoveNext())
            {
                X509Certificate2 certificate = enumerator.Current;
                if (certificate.IssuerName.Name.Contains(certName))
                {
                    certStore.Remove(certificate);
                    SetupLog.Info("Removed certificate " + certificate.IssuerName.Name + " from Local Computer store " + storeName.ToString() + ".");
                    break;
                }
            }
            certStore.Close();
        }

    }

}

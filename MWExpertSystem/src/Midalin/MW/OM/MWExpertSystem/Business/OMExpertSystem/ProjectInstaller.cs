/*
 * Registers and configures the MWExpertSystem Windows service during setup, branching on an
 * install type read from the registry. Install recreates a performance counter category first. On
 * "UPGRADE" it stops the running service (killing its process if the stop times out), reapplies
 * account and recovery settings and quotes the existing ImagePath. Otherwise it lets the base
 * installer register the service and writes Description and ImagePath itself. Both paths then
 * extract the config file if absent, rewrite its connection strings and paths for this machine,
 * create a Logs folder for Everyone and save the product version. Most failures are logged to the
 * setup log rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Data.SqlClient;
using System.IO;

using LANRITOR.Setup;


namespace Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem
{
		/// <summary>
		/// RunInstaller(true) lets installation tools discover and run this installer when the
		/// assembly is installed.
		/// </summary>
		[RunInstaller(true)]
		public class ProjectInstaller : System.Configuration.Install.Installer
		{
				/// <summary>
				/// Designer-created installer that fixes the account the service process runs
				/// under; it is added to Installers, so it only acts when base.Install or
				/// base.Uninstall runs.
				/// </summary>
				private ServiceProcessInstaller serviceProcessInstaller1;
				/// <summary>
				/// Designer-created installer holding the service name, display name and start
				/// mode; its AfterInstall event applies the recovery settings.
				/// </summary>
				private ServiceInstaller serviceInstaller1;
        /// <summary>
        /// Config file helper; Install extracts it when missing, while Uninstall and Rollback
        /// delete it.
        /// </summary>
        private ConfigFile assemblyConfigFile;
        /// <summary>
        /// Used here only to write entries to the setup log.
        /// </summary>
        private LANRITOR.Setup.Installer LanritorSetupInstaller;
        /// <summary>
        /// Source of the install type, the install root path and the database connection string
        /// that drive every branch below.
        /// </summary>
        private LanritorOMInstallRegistryReader OMRegistryReader;

				/// <summary>
				/// Required designer variable.
				/// </summary>
				private System.ComponentModel.Container components = null;

				/// <summary>
				/// InitializeComponent builds the child installers; the three helpers created after
				/// it are needed by Install, Uninstall and Rollback, so the constructor must run
				/// fully before any of them.
				/// </summary>
				public ProjectInstaller()
				{
						// This call is required by the Designer.
						InitializeComponent();

            assemblyConfigFile = new ConfigFile();
            LanritorSetupInstaller = new LANRITOR.Setup.Installer();
            OMRegistryReader = new LanritorOMInstallRegistryReader();
				}

				/// <summary> 
				/// Clean up any resources being used.
				/// </summary>
				protected override void Dispose( bool disposing )
				{
            // Standard dispose pattern: managed components are released only on an explicit
            // Dispose, never from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
						base.Dispose(disposing);
				}

				/// <summary>
				/// Install order matters: counters first, then service stop and settings on
				/// upgrade, config extraction, config rewrite, log folder, and registry
				/// registration last.
				/// </summary>
				public override void Install(System.Collections.IDictionary stateSaver)
        {
            bool installPerformanceCounters = true;
            // The comparison with "UPGRADE" is exact and case-sensitive; any other value,
            // including null, is treated as a fresh install.
            string strLanritorInstallType = OMRegistryReader.LanritorInstallType;
            LanritorSetupInstaller.WriteLogEntry("Installing MWExpertSystem service", System.Diagnostics.EventLogEntryType.Information);
            LanritorSetupInstaller.WriteLogEntry("LanritorInstallType = " + strLanritorInstallType, System.Diagnostics.EventLogEntryType.Information);

            // Runs before the branch, so the counter category is deleted and recreated on fresh
            // installs and upgrades alike.
            InstallPerformanceCounters();

            // Modify the service, as well as any registry settings we may need.
            if (strLanritorInstallType == "UPGRADE")
            {
                serviceInstaller1.StartType = ServiceStartMode.Automatic;
                serviceInstaller1.DelayedAutoStart = true;
                serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;

                // Stops the service only if it is running and waits up to 30 seconds. A timeout
                // falls through to the kill path below; any other failure is logged and the
                // upgrade carries on.
                try
                {
                    // Try to stop the MWExpertSystem service.
                    using (ServiceController s = new ServiceController("MWExpertSystem", "."))
                    {
                        if (s != null && s.Status == ServiceControllerStatus.Running)
                        {
                            s.Stop();
                            s.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30.0));
                        }
                    }
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    // Need to recover from Timeout Exceptions. We've seen 1053 timeouts during upgrade.
                    try
                    {
                        // Attempt to kill the process before we continue
                        System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName("MWExpertSystem");
                        // Only the first process named MWExpertSystem is killed; with no matching
                        // process nothing happens, and a failed kill is logged as an error.
                        if (processes.Length >= 1)
                        {
                            System.Diagnostics.Process process = processes[0];
                            process.Kill();
                        }
                    }
                    catch
                    {
                        LanritorSetupInstaller.WriteLogEntry("Unable to stop MWExpertSystem service with timeout Exception ", System.Diagnostics.EventLogEntryType.Error);
                    }
                }
                catch (Exception e)
                {
                    LanritorSetupInstaller.WriteLogEntry("Unable to stop MWExpertSystem service. " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                }

                //If the service account was LocalService, then set it back to LocalSystem
                WindowsServiceUpdater.SetServiceAccountToLocalSystem("MWExpertSystem");

                // Recovery settings must be applied directly here, because base.Install does not
                // run on upgrade, so the AfterInstall handler never fires on this path.
                UpdateMWExpertSystemServiceRecoverySettings();
            }
            else
            {
                // Fresh installs use LocalSystem, matching the account set in InitializeComponent.
                serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            }

            // Extraction happens only when the config file is absent. An extraction failure is
            // logged and Install continues; the rewrite below then logs the missing file.
            if (!assemblyConfigFile.Exists)
            {
                try
                {
                    installPerformanceCounters = assemblyConfigFile.Extract();
                }
                catch (Exception e)
                {
                    LanritorSetupInstaller.WriteLogEntry(e.Source.ToString() + e.Message, System.Diagnostics.EventLogEntryType.Error);
                }
            }


            // Runs for both install types and after extraction, so a freshly extracted file is
            // rewritten too.
            UpdateMWExpertSystemConfigFile(strLanritorInstallType);

            try
            {
                // Example: a registry path "C:\OM\" is trimmed to "C:\OM" and combined into
                // "C:\OM\Logs". A null path or access failure is caught below and only logged.
                string strLogPath = OMRegistryReader.Path;
                strLogPath = strLogPath.TrimEnd('\\');
                strLogPath = Path.Combine(strLogPath, "Logs");
                if (!Directory.Exists(strLogPath))
                {
                    Directory.CreateDirectory(strLogPath);
                }
                // Access is granted even when the folder already existed.
                GrantEveryoneAccessForFolder(strLogPath);
            }
            catch (Exception e)
            {
                LanritorSetupInstaller.WriteLogEntry(e.Source.ToString() + e.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }


            // Declared outside the try so the finally block can close whichever keys were opened
            // before a failure.
            Microsoft.Win32.RegistryKey rkHKLMSys = null;
            Microsoft.Win32.RegistryKey rkCurrentControlSet = null;
            Microsoft.Win32.RegistryKey rkHKLMServices = null;
            Microsoft.Win32.RegistryKey rkMWSrv = null;
            Microsoft.Win32.RegistryKey rkPerformance = null;
            try
            {
                // The base installer, and with it the AfterInstall handler, runs only on fresh
                // installs.
                if (strLanritorInstallType != "UPGRADE")
                {
                    //Call the base installer to register the service
                    base.Install(stateSaver);

                    //Add the Registry Parameters ( Description, and Performance objects)
                    rkHKLMSys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("System");
                    // OpenSubKey returns null for a missing key, so a missing level ends in a
                    // caught exception and the remaining values are not written.
                    rkCurrentControlSet = rkHKLMSys.OpenSubKey("CurrentControlSet");
                    rkHKLMServices = rkCurrentControlSet.OpenSubKey("Services");
                    // Opened writable, and only after base.Install, so the service key already
                    // exists.
                    rkMWSrv = rkHKLMServices.OpenSubKey(this.serviceInstaller1.ServiceName, true);
                    rkMWSrv.SetValue("Description", "Performs Managed Workplace maintenance and scheduled activities.");
                    // The executable path is quoted so that a path with spaces is read as a single
                    // executable.
                    rkMWSrv.SetValue("ImagePath", "\"" + Assembly.GetExecutingAssembly().Location + "\"");
                    // CreateSubKey opens Parameters or creates it; nothing is written to it here.
                    rkPerformance = rkMWSrv.CreateSubKey("Parameters");
                }
                else
                {
                    // On upgrade the service key is left as is, except for quoting an unquoted
                    // ImagePath.
                    AddQuotesToImagePathForAnUpgrade();
                }

                // Runs on both paths, but is skipped if any earlier step in this try throws.
                Midalin.MW.Install.Business.SetupHelper.SaveOMProductVersionToRegistry();

            }
            catch (Exception e)
            {
                // An exception whose message contains "The specified service already exists" is
                // ignored silently; every other exception is logged with its full text.
                if (e.Message.IndexOf("The specified service already exists") == -1)
                {
                    LanritorSetupInstaller.WriteLogEntry(e.ToString() + e.Message, System.Diagnostics.EventLogEntryType.Error);
                }
            }
            finally
            {
                // Free reasources from registry
                if (rkPerformance != null)
                {
                    // Keys are closed child first, the reverse of the order they were opened; the
                    // null checks skip keys that were never opened on the upgrade path or after an
                    // early failure.
                    rkPerformance.Close();
                }
                if (rkMWSrv != null)
                {
                    rkMWSrv.Close();
                }
                if (rkHKLMServices != null)
                {
                    rkHKLMServices.Close();
                }
                if (rkCurrentControlSet != null)
                {
                    rkCurrentControlSet.Close();
                }
                if (rkHKLMSys != null)
                {
                    rkHKLMSys.Close();
                }
            }
        }


        /// <summary>
        /// Fires only when base.Install runs serviceInstaller1, which means fresh installs only.
        /// </summary>
        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
          UpdateMWExpertSystemServiceRecoverySettings();
        }


        /// <summary>
        /// A failure is reported through the out message and logged as an error; it never stops the
        /// install.
        /// </summary>
        private void UpdateMWExpertSystemServiceRecoverySettings ()
        {
          LanritorSetupInstaller.WriteLogEntry("Setting MWExpertSystem service recovery configurations.", System.Diagnostics.EventLogEntryType.Information);
          string message;
          if (!WindowsServiceUpdater.UpdateRecoverySettings("MWExpertSystem", out message))
          {
            LanritorSetupInstaller.WriteLogEntry("Failed to set Recovery configurations for MWExpertSystem Windows Service - " + message, System.Diagnostics.EventLogEntryType.Error);
          }
        }


        /// <summary>
        /// The AfterInstall handler is attached before the installers are added. The base class
        /// runs the child installers in collection order, so the process installer comes before the
        /// service installer.
        /// </summary>
        private void InitializeComponent()
		{
                this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
                this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();

                this.serviceInstaller1.AfterInstall += new InstallEventHandler(serviceInstaller1_AfterInstall);

                // 
                // serviceProcessInstaller1
                // 
                this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
                // 
                // serviceInstaller1
                // 
                this.serviceInstaller1.DisplayName = "MWExpertSystem";
                this.serviceInstaller1.ServiceName = "MWExpertSystem";
                this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
                this.serviceInstaller1.DelayedAutoStart = true;
                this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
                
		}

	    /// <summary>
	    /// On upgrade Uninstall returns at once, so the service registration and the config file
	    /// stay in place for the install that follows.
	    /// </summary>
	    public override void Uninstall(System.Collections.IDictionary savedState)
        {
          string strLanritorInstallType = OMRegistryReader.LanritorInstallType;
          if (strLanritorInstallType == "UPGRADE")
          {
            return;
          }
          LanritorSetupInstaller.WriteLogEntry("Uninstalling MWExpertSystem service", System.Diagnostics.EventLogEntryType.Information);

            try
            {
                // Any base uninstall exception is swallowed without logging so that the config
                // file deletion below still runs.
                base.Uninstall(savedState);
            }
          catch
          {
          }

            try
            {
                if (assemblyConfigFile.Exists)
                {
                    assemblyConfigFile.Delete();
                }
            }
            catch(Exception e)
            {
                LanritorSetupInstaller.WriteLogEntry(e.Source.ToString() + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }

        }


        /// <summary>
        /// Unlike Uninstall, Rollback does not check the install type. A base rollback failure is
        /// logged, and the config file is still deleted afterwards.
        /// </summary>
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            try
            {
                base.Rollback(savedState);
            }
            catch (Exception e)
            {
                LanritorSetupInstaller.WriteLogEntry(e.Source.ToString() + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }

            try
            {
                if (assemblyConfigFile.Exists)
                {
                    assemblyConfigFile.Delete();
                }
            }
            catch (Exception e)
            {
                LanritorSetupInstaller.WriteLogEntry(e.Source.ToString() + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }
        }


        /// <summary>
        /// The category is deleted first because PerformanceCounterCategory.Create throws when the
        /// category already exists. Registry.SetValue then creates the Performance key path if it
        /// is missing before writing FileMappingSize.
        /// </summary>
        private void InstallPerformanceCounters()
        {
            try
            {
                // Delete any old performance objects, in case we have left them around from a utility.
                if (System.Diagnostics.PerformanceCounterCategory.Exists("Managed Workplace Thread Pool"))
                {
                    System.Diagnostics.PerformanceCounterCategory.Delete("Managed Workplace Thread Pool");
                }

                // We need to create the Thread Performance Counter.
                System.Diagnostics.CounterCreationData ccNumThreadsInPool = new System.Diagnostics.CounterCreationData("Number of Threads in the Pool", "Number of Threads in the Pool", System.Diagnostics.PerformanceCounterType.NumberOfItems32);
                // Both counters are NumberOfItems32, plain instantaneous counts.
                System.Diagnostics.CounterCreationData ccNumThreadsManagedByPool = new System.Diagnostics.CounterCreationData("Number of Threads managed by this Pool", "Number of Threads managed by this Pool", System.Diagnostics.PerformanceCounterType.NumberOfItems32);
                System.Diagnostics.CounterCreationDataCollection ccCreationCollection = new System.Diagnostics.CounterCreationDataCollection();
                ccCreationCollection.Add(ccNumThreadsInPool);
                ccCreationCollection.Add(ccNumThreadsManagedByPool);

                // MultiInstance lets each pool publish its own named instance of the two counters.
                System.Diagnostics.PerformanceCounterCategory.Create("Managed Workplace Thread Pool", "Onsite Manager Thread Pool",
                System.Diagnostics.PerformanceCounterCategoryType.MultiInstance, ccCreationCollection);

                // Setup the Custom buffersize.
                Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\Managed Workplace Thread Pool\Performance",
                                "FileMappingSize", 1310720, Microsoft.Win32.RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                // Any failure, including one in the initial delete, is logged and Install
                // continues without counters.
                LanritorSetupInstaller.WriteLogEntry(e.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
        }

        // Updates the Managed Workplace ExpertSystem Config File depending on a fresh install or upgrade install
        private bool UpdateMWExpertSystemConfigFile(string strLanritorInstallType)
        {
            // Stays true unless the config file is missing or an exception aborts the rewrite.
            bool retVal = true;
            try
            {
                Assembly a = Assembly.GetExecutingAssembly();
                // The config file sits beside the executing assembly, for example
                // "MWExpertSystem.exe" paired with "MWExpertSystem.exe.config".
                FileInfo fi = new FileInfo(a.Location + ".config");
                if (!fi.Exists)
                {
                    LanritorSetupInstaller.WriteLogEntry("Missing config file.", System.Diagnostics.EventLogEntryType.Error);
                    retVal = false;
                }
                else
                {
                    string strRootPath =OMRegistryReader.Path;
                    // isOML decides which role each connection string plays below: when true, the
                    // MWData entries point at the local database file and the Sql entries at the
                    // server, and the roles swap when false.
                    bool isOML = Midalin.MW.OM.Business.Common.OMHelpers.IsOML();
                    string strConnectionString = OMRegistryReader.ConnectionString;

                    if (!isOML)
                    {
                        try
                        {
                            // Example: DataSource "HOST\INST" becomes ".\INST", the local machine.
                            // "(local)" without a backslash and ".\INST" are unchanged, and
                            // "a\b\c" becomes ".\b". A parse failure is logged and the original
                            // string is kept.
                            SqlConnectionStringBuilder CSBuilder = new SqlConnectionStringBuilder(strConnectionString);
                            string dataSource = CSBuilder.DataSource;
                            string[] splitSource = dataSource.Split('\\');
                            if (splitSource.Length > 1 && !splitSource[0].Equals("."))
                            {
                                CSBuilder.DataSource = ".\\" + splitSource[1];
                                strConnectionString = CSBuilder.ConnectionString;
                            }
                        }
                        catch (Exception e)
                        {
                            LanritorSetupInstaller.WriteLogEntry("UpdateMWExpertSystemConfigFile() SqlConnectionStringBuilder Exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
                        }
                    }

                    // A malformed config throws here; the outer catch returns false and the file
                    // is not saved.
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.Load(fi.FullName);

                    // Update the Configuration Settings.
                    strRootPath = strRootPath.TrimEnd('\\');
                    // Example: root "C:\OM" gives a local data source of "C:\OM\bin\MWData.sdf"
                    // with a 512 size cap.
                    string strRootAndBinPath = Path.Combine(strRootPath, "bin");
                    string strDatabaceFilePath = Path.Combine(strRootAndBinPath, "MWData.sdf"); 
                    string strConnectionStringLocal = @"Data Source={0}; Password=; Max Database Size=512;";
                    strConnectionStringLocal = String.Format(strConnectionStringLocal, strDatabaceFilePath);

                    // Trailing semicolons are trimmed so the appended settings do not produce
                    // ";;". For example, "Data Source=.\X;Integrated Security=true;" becomes
                    // "…true;initial catalog=MWData;Max Pool Size=100;…".
                    strConnectionString = strConnectionString.TrimEnd(';');

                    string strConnectionStringRemote = strConnectionString + ";initial catalog=MWData;Max Pool Size=100;Min Pool Size=20;Connect Timeout=15;";

                    // ConnectionString Settings...
                    foreach (System.Xml.XmlNode node in xmlDoc["configuration"]["connectionStrings"])
                    {
                        // Only "add" elements are edited; comments and other nodes are skipped. An
                        // "add" element without the looked-up attribute throws and aborts the
                        // rewrite.
                        if (node.Name == "add")
                        {
                            switch (node.Attributes.GetNamedItem("name").Value)
                            {
                                // MWData and MWDataSql always receive opposite connection string
                                // and provider pairs, so the two never point at the same database.
                                case "MWData":
                                    if (isOML)
                                    {
                                        node.Attributes.GetNamedItem("connectionString").Value = strConnectionStringLocal;
                                        node.Attributes.GetNamedItem("providerName").Value = "System.Data.SqlServerCe.3.5";
                                    }
                                    else
                                    {
                                        node.Attributes.GetNamedItem("connectionString").Value = strConnectionStringRemote;
                                        node.Attributes.GetNamedItem("providerName").Value = "System.Data.SqlClient";
                                    }
                                    break;
                                case "MWDataSql":
                                    if (isOML)
                                    {
                                        node.Attributes.GetNamedItem("connectionString").Value = strConnectionStringRemote;
                                        node.Attributes.GetNamedItem("providerName").Value = "System.Data.SqlClient";
                                    }
                                    else
                                    {
                                        node.Attributes.GetNamedItem("connectionString").Value = strConnectionStringLocal;
                                        node.Attributes.GetNamedItem("providerName").Value = "System.Data.SqlServerCe.3.5";
                                    }
                                    break;
                            }
                        }
                    }

                    // Primary Settings...
                    foreach (System.Xml.XmlNode node in xmlDoc["configuration"]["MW"]["Primary"])
                    {
                        if (node.Name == "add")
                        {
                            switch (node.Attributes.GetNamedItem("key").Value)
                            {
                                // DataServerName and PrimaryName both take the local machine name.
                                case "DataServerName":
                                    node.Attributes.GetNamedItem("value").Value = Environment.MachineName;
                                    break;
                                // Follows the same swap as the MWData and MWDataSql connection
                                // strings.
                                case "DataConnectionString":
                                    if (isOML)
                                    {
                                        node.Attributes.GetNamedItem("value").Value = strConnectionStringLocal;
                                    }
                                    else
                                    {
                                        node.Attributes.GetNamedItem("value").Value = strConnectionStringRemote;
                                    }
                                    break;
                                case "DataConnectionStringSql":
                                    if (isOML)
                                    {
                                        node.Attributes.GetNamedItem("value").Value = strConnectionStringRemote;
                                    }
                                    else
                                    {
                                        node.Attributes.GetNamedItem("value").Value = strConnectionStringLocal;
                                    }
                                    break;
                                // Both URL settings are cleared to empty strings.
                                case "ServiceCenterURL":
                                    node.Attributes.GetNamedItem("value").Value = "";
                                    break;
                                case "AutoUpdateURL":
                                    node.Attributes.GetNamedItem("value").Value = "";
                                    break;
                            }
                        }
                    }

                    // General Settings...
                    foreach (System.Xml.XmlNode node in xmlDoc["configuration"]["MW"]["General"])
                    {
                        if (node.Name == "add")
                        {
                            switch (node.Attributes.GetNamedItem("key").Value)
                            {
                                // RootPath is written with its trailing backslashes trimmed.
                                case "RootPath":
                                    node.Attributes.GetNamedItem("value").Value = strRootPath;
                                    break;
                                case "PrimaryName":
                                    node.Attributes.GetNamedItem("value").Value = Environment.MachineName;
                                    break;
                            }
                        }
                    }

                    // DbProviderName matches the provider chosen for the MWData entry.
                    foreach (System.Xml.XmlNode node in xmlDoc["configuration"]["appSettings"])
                    {
                        if (node.Name == "add")
                        {
                            string setting = node.Attributes.GetNamedItem("key").Value;
                            if (setting == "DbProviderName")
                            {
                                if (isOML)
                                {
                                    node.Attributes.GetNamedItem("value").Value = "System.Data.SqlServerCe.3.5";
                                }
                                else
                                {
                                    node.Attributes.GetNamedItem("value").Value = "System.Data.SqlClient";
                                }
                            }
                        }
                    }

                    // The Antivirus section is only read when isOML is true, so a config without
                    // that section still saves otherwise.
                    if (isOML)
                    {
                      foreach (System.Xml.XmlNode node in xmlDoc["configuration"]["MW"]["Antivirus"])
                      {
                        if (node.Name == "add")
                        {
                          string setting = node.Attributes.GetNamedItem("key").Value;
                          if (setting == "AvPolicyServiceSchema")
                          {
                            node.Attributes.GetNamedItem("value").Value = "http";
                          }
                        }
                      }
                    }
                    
                    // Saved only after every section has been updated without an exception.
                    xmlDoc.Save(fi.FullName);
                }

            }
            catch (Exception e)
            {
                retVal = false;
                LanritorSetupInstaller.WriteLogEntry("UpdateMWExpertSystemConfigFile() Exception: " + e.Message, System.Diagnostics.EventLogEntryType.Error);
            }
            return retVal;
        }

        /// <summary>
        /// Reads the service's ObjectName from its registry key. If the key is absent it logs a
        /// warning and returns "MWService".
        /// </summary>
        private string GetServiceAccountName()
        {
            string regKey = @"SYSTEM\CurrentControlSet\Services\MWExpertSystem";
            string svcAccount = "";
            Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(regKey, false);
            if (rk != null)
            {
                svcAccount = rk.GetValue("ObjectName").ToString();
                rk.Close();
            }
            else
            {
                LanritorSetupInstaller.WriteLogEntry("Failed to get Managed Workplace service account info. - Service is not installed", System.Diagnostics.EventLogEntryType.Warning);
                svcAccount = "MWService";
            }
            return svcAccount;
        }

        /// <summary>
        /// Registry.GetValue returns null for a missing key or value, so nothing changes then. An
        /// existing unquoted value is replaced entirely by the quoted path of the current assembly.
        /// </summary>
        private void AddQuotesToImagePathForAnUpgrade()
        {
            //This method is only for upgrades. So do not call for fresh installs

            //On upgrade, add quotes to the ImagePath value in the registry for this service
            try
            {
              string regKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\MWExpertSystem";
              string valueToUpdate = "ImagePath";
              object imagePathValue = Microsoft.Win32.Registry.GetValue(regKey, valueToUpdate, null);
              if ((imagePathValue != null) && (!imagePathValue.ToString().StartsWith("\"")))
              {
                Microsoft.Win32.Registry.SetValue(regKey, valueToUpdate, "\"" + Assembly.GetExecutingAssembly().Location + "\"", Microsoft.Win32.RegistryValueKind.String);
              }
            }
            catch (Exception e)
            {
              LanritorSetupInstaller.WriteLogEntry("Onsite Manager upgrade failed to update ImagePath to MWExpertSystem Windows Service: " + e.Message, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Resolves the Everyone SID ("WD") to its account name before passing it on, so this works
        /// on systems with localized account names. Any failure is logged as a warning asking for
        /// manual permission setup.
        /// </summary>
        private void GrantEveryoneAccessForFolder(string  strPath)
        {
            try
            {
              System.Security.Principal.SecurityIdentifier accessSID = new System.Security.Principal.SecurityIdentifier("WD"); //Everyone account
              System.Security.Principal.NTAccount account = (System.Security.Principal.NTAccount)accessSID.Translate(typeof(System.Security.Principal.NTAccount));

              LANRITOR.Security.SecurityDescriptor.SetFolerSecurity(strPath, account.Value);
            }
            catch (Exception e)
            {
              string error = e.Source + " Unable to set security permissions on " + strPath + " for Everyone account Configure the permissions manually, granting read and write access to Everyone." + e.Message;
              LanritorSetupInstaller.WriteLogEntry(error, System.Diagnostics.EventLogEntryType.Warning);
            }
        }

    }
}

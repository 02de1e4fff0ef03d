/*
 * Hosts the expert-system process as a Windows service and reacts to the control manager's start,
 * stop, shutdown, pause, continue, power and custom-command callbacks. OnStart does only short
 * work and hands the rest to Init on a background thread. Init waits for the database and for site
 * registration, then calls LoadProjects. LoadProjects kills processes left by an earlier run,
 * starts each business module's entry point, and only at the end starts the Manager's own Init
 * thread. OnCustomCommand maps numeric commands onto dumps, forced polls, scans and toggles, and
 * OnStop tears the modules down in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using log4net;
using LANRITOR.ExpertSystem.ManagerNS;
using LANRITOR.Security.Authentication;
using LANRITOR.Security.Cryptography;
using System.Reflection;
using LANRITOR.Common;
using System.Configuration;
using System.ServiceProcess;
using System.IO;
using System.Management;
using Midalin.MW.OM.Business.Common;
using Midalin.MW.OM.DataAccess;
using LANRITOR.ExpertSystem.Factories;
using LANRITOR.DataAccess.Sql;
using LANRITOR.Business.Administration.Common;
using LANRITOR.Business.Administration.Common.Install;
using LANRITOR.Security.Authentication.Logging;
using LANRITOR.SelfHealth.MemoryManagement;
using Midalin.MW.OM.MWExpertSystem.Business.Controller;
using Midalin.MW.OM.MWExpertSystem.Business.Communication;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.OpenPortScan;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.PatchSecurityScan;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.SiteSecurityScan;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment;
using Midalin.MW.OM.MWExpertSystem.Business.Sdk;
using Midalin.MW.OM.MWExpertSystem.Business.RmmAgentFramework;
using Midalin.MW.OM.MWExpertSystem.Business.PluginManagement;
using Midalin.MW.OM.MWExpertSystem.Business.Alerting;
using Midalin.MW.OM.MWExpertSystem.Business.Automation;
using Midalin.MW.OM.MWExpertSystem.Business.UpdateServices;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.DataProviders;
using LANRITOR.OM.Desktop;
using Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices;
using Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Manager;
using LANRITOR.Common.OMInstall;
using Midalin.MW.OM.MWExpertSystem.Business.S1;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.SecurityAssessment.Common;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.SnmpCounter;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PerformanceCounter;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.PluginMonitor;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Asset;
using Midalin.MW.OM.MWExpertSystem.Business.OMExpertSystem.AssetCollection;
using Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC;
using LANRITOR.ExpertSystem.ActionManagers;
using LANRITOR.ExpertSystem.Monitoring.Plugin;
using LANRITOR.ExpertSystem.ProtocolManagers.SnmpManagerNS;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.PTBS;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.ConfigServiceUrlManager;
using Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport;
using Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.Deployment;
using Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.DeploymentStatusReport;
using Midalin.MW.OM.MWExpertSystem.Business.MicrosoftDefender;
using Midalin.MW.OM.MWExpertSystem.Business.Monitoring.MicrosoftDefender;
using System.Data;
using LANRITOR.NetworkTools.Wmi;
using Midalin.MW.OM.MWExpertSystem.Business.BitLocker;
using Midalin.MW.OM.MWExpertSystem.Business.SupportAssistant;
using Midalin.MW.OM.MWExpertSystem.Business.MacOSPatch;
using Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.DeploymentStatusReport;
using Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.Deployment;
using Monitor = Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Monitor;

namespace MWExpertSystem
{
    public class Main : ServiceBase
    {
        /// <summary>
        /// Shared log4net logger. It is static but assigned only in the constructor, so it stays
        /// null until a Main has been built, and static members that log, such as KillProcessTree,
        /// depend on that.
        /// </summary>
        static private ILog logger;
        /// <summary>
        /// The Manager singleton, captured in LoadProjects. It is null until LoadProjects runs, and
        /// the RunScriptExe custom command calls through it.
        /// </summary>
        LANRITOR.ExpertSystem.ManagerNS.Manager mainService;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public Main()
        {
            // Sets ServiceName and session-change handling before logging is configured.
            InitializeComponent();
            // LogName is put in the log4net global context before the logger is fetched, so
            // appenders whose configuration refers to that property can resolve it from the first
            // message on.
            GlobalContext.Properties["LogName"] = "TraceExpertSystem";
            logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Starts the business modules once Init has confirmed the database and registration.
        /// Security comes first: a key hierarchy is built from the site GUID and handed to the
        /// authentication header service, and a cached credential provider and a credential-set
        /// processor are installed, so modules loaded below find them in place. The Manager's Init
        /// thread is created early but started last, after every entry point has returned.
        /// </summary>
        void LoadProjects()
        {
            Guid siteGuid = DataBaseUtil.GetSiteGUID();
            IKeyHierarchyContainer container = new Midalin.MW.OM.Business.Security.Cryptography.OnsiteManagerKeyContainer();
            // The hierarchy is keyed on the site GUID read from the database, and the same GUID is
            // then passed as text to AuthenticationHeaderService.
            container.EstablishHierarchy(siteGuid);
            AuthenticationHeaderService.Instance.Initialize(container, siteGuid.ToString());
            // Replaces the process-wide credential provider, so any lookup made after this line
            // uses the cached implementation.
            LANRITOR.Security.CredentialManagement.CredentialProvider.Instance = new Midalin.MW.OM.Business.Security.CredentialManagement.CachedCredentialProvider();
            // Adds the credential-set handler to the processors of the Service Center command
            // action, so credential commands received there are handled.
            LANRITOR.ExpertSystem.ActionManagers.ActionSCCommands.Instance().Processors.Add(new Midalin.MW.OM.Business.Security.CredentialManagement.CredentialSetService());
            mainService = Manager.Instance();
            // Attaches the empty Main_ActionManagersLoaded handler.
            ActionManagerFactory.Instance().ActionManagersLoaded += Main_ActionManagersLoaded;
            // A background thread cannot keep the process alive after the service stops. It is not
            // started until the end of this method.
            Thread thread = new Thread(this.mainService.Init);
            thread.IsBackground = true;

            // Before starting OM service make sure there are no monitor scripts running (left from 
            // previous OM service instance). 
            try
            {
                // Runs before any module starts, so the sweep matches processes left by an earlier
                // service instance and not ones this instance is about to launch.
                CleanUpChildProcessesLaunchedByOM();
            }
            catch (Exception ex)
            {
                // A cleanup failure is logged and ignored, so module loading still goes ahead.
                logger.ErrorFormat("CleanUpChildProcessesLaunchedByOM: Error = {0}.", ex.Message);
            }

            // Loading projects.
            Midalin.MW.OM.MWExpertSystem.Business.Automation.Entry.Main();
            //Se inicia el projecto Monitoring.
            Midalin.MW.OM.MWExpertSystem.Business.Monitoring.Entry.Main();
            //Se inicia el projecto Alerting.
            Midalin.MW.OM.MWExpertSystem.Business.Alerting.Entry.Main();

            //se inicia el proyecto PluginManagement
            Midalin.MW.OM.MWExpertSystem.Business.PluginManagement.Entry.Main();
            
            // The Velraren and S1 entry points load in both modes. Only the blocks guarded by
            // OMHelpers.IsOML() below differ between modes.
            Midalin.MW.OM.MWExpertSystem.Business.VelrarenServices.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.S1.Entry.Main();

            // Premium Remote Control
            Midalin.MW.OM.MWExpertSystem.Business.RemoteControl.PremiumRC.Entry.Main();

            // Load Support Assistant
            if (!OMHelpers.IsOML())
            {
                // Support Assistant, Site Security Scan and Mac OS patching load only when
                // OMHelpers.IsOML() is false.
                Midalin.MW.OM.MWExpertSystem.Business.SupportAssistant.Entry.Main();
            }

            // Site Security Scan
            if (!OMHelpers.IsOML())
            {
                // Instance() is called only so that the singleton gets created. The returned
                // object is discarded.
                SiteSecurityScanManager.Instance();
            }

            // The ASM modules load in the same order in both modes.
            Midalin.MW.OM.MWExpertSystem.Business.ASM.PTBS.Entry.Main();

            // Creates the patch-security and open-port scan singletons now, so they already exist
            // when the custom commands that use them arrive.
            PatchSecurityScanManager.Instance();
            OpenPortScanManager.Instance();
            Midalin.MW.OM.MWExpertSystem.Business.ASM.PatchStatusReport.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.ASM.ConfigServiceUrlManager.Entity.Main();

            // Deployment is loaded before its status report, in the same order used for the Avanan
            // pair below.
            Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.Deployment.Entry.Main();
            Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.FenvofenBackUp.DeploymentStatusReport.Entry.Main();

            Midalin.MW.OM.MWExpertSystem.Business.MicrosoftDefender.Entry.Main();

            // Load Mac OS Patch
            if (!OMHelpers.IsOML())
            {
                // Creates the manager singleton before the Mac OS patch entry point runs.
                MacOSPatchManager.Instance();
                Midalin.MW.OM.MWExpertSystem.Business.MacOSPatch.Entry.Main();
            }

            //BitLocker Sites with Users Assigned
            Midalin.MW.OM.MWExpertSystem.Business.BitLocker.Entry.Main();
            //Fenvofen Avanan Sites with Users Assigned
            Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.DeploymentStatusReport.Entry.Main();
            // The Avanan status report is loaded before its deployment, which is the reverse of
            // the Fenvofen order above.
            Midalin.MW.OM.MWExpertSystem.Business.ObsavioProducts.Avanan.Deployment.Entry.Main();

            //Plugin status check
            PlugInManager_Legacy.Instance().CheckPluginPorcessesForReboot();

            // Started only after every entry point above has returned, so Manager.Init runs with
            // all modules already loaded.
            thread.Start();
        }

        /// <summary>
        /// Attached to ActionManagerFactory.ActionManagersLoaded in LoadProjects. The body is
        /// empty, so raising that event has no effect in this class.
        /// </summary>
        void Main_ActionManagersLoaded(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Finds processes whose command line contains the install directory and kills those that
        /// also contain one of the script, monitor or remote-execution markers below. It then hands
        /// over to the parent-PID based cleanup. The install path is read from the registry, and
        /// its backslashes are doubled because a WQL string literal needs escaped backslashes:
        /// C:\OM becomes C:\\OM inside the query.
        /// </summary>
        private void CleanUpChildProcessesLaunchedByOM()
        {
            string omDir = Midalin.MW.Install.Business.SetupHelper.ReadRegistryValue(@"SOFTWARE\Level Platforms\Managed Workplace\Onsite Manager\Install", "Path");
            omDir = omDir.Replace(@"\", @"\\");
            // The % signs on both sides make LIKE a substring match on the install directory. Only
            // ProcessID and CommandLine are fetched.
            string queryStr = "select ProcessID, CommandLine " +
                " from Win32_Process where CommandLine like \"%" + omDir + "%\"";

            // Goes to the console, not the log, so it is seen only when the process runs with a
            // console attached.
            Console.WriteLine("Query = {0}.", queryStr);

            // Both the searcher and the result collection are disposed after the loop. The foreach
            // below is the body of the second using.
            using (var searcher = new ManagementObjectSearcher(queryStr))
            using (var instances = searcher.Get())

            // Go through all process outputs.
            foreach (ManagementObject instance in instances)
            {
                // Entries that lack a command line or process ID are skipped, because neither
                // value could be converted.
                if (instance["CommandLine"] != null && instance["ProcessID"] != null)
                {
                    // Retrieve process command line and ID.
                    string commandLine = Convert.ToString(instance["CommandLine"]);
                    int processId = Convert.ToInt32(instance["ProcessID"]);

                    // Filter our needed processes.
                    string strCommandLine = commandLine.ToUpper();
                    // The command line was upper-cased, so the markers match in any case. For
                    // example, "...\Bin\Monitors\probe.exe" matches BIN\MONITORS.
                    bool found =
                        strCommandLine.Contains("PAEXEC")
                        || strCommandLine.Contains("REMCOM")
                        || strCommandLine.Contains(@"ONSITE MANAGER\SCRIPTS")
                        || strCommandLine.Contains(@"BIN\MONITORS")
                        || strCommandLine.Contains(@"LPISCRIPTS")
                        || strCommandLine.Contains(@"MWAUTOMATIONRUNNER");

                    if (found)
                    {
                        logger.InfoFormat("CleanUpChildProcessesLaunchedByOM: Process found. ID = {0}. CommandLine = {1}.", processId, commandLine);

                        try
                        {
                            // GetProcessById throws when the process has already exited. That
                            // error and a failed Kill both land in the catch below, are logged at
                            // Info level, and the loop moves on to the next process.
                            using (Process process = Process.GetProcessById(processId))
                            if (process != null)
                            {
                                process.Kill();
                                logger.InfoFormat("CleanUpChildProcessesLaunchedByOM: Successfully kill process {0}.", processId);
                            }
                        }
                        catch (Exception ex2)
                        {
                            logger.InfoFormat("CleanUpChildProcessesLaunchedByOM: failed to kill process {0}. Error = {1}.", processId, ex2.Message);
                        }
                    }
                }
            }

            // Called outside the per-process try. An exception from the WMI query above therefore
            // skips it and reaches the caller in LoadProjects, which logs it.
            CleanUpAdditionalChildProcessesLaunchedByOM();
        }

        /// <summary>
        /// Kills children left behind by the previous service process, found through the PID saved
        /// in the MW config on the last start. The CleanUpChildProcessesAggressive setting controls
        /// it. A missing or unparsable value counts as true, so only a value that parses as false
        /// turns the cleanup off.
        /// </summary>
        private void CleanUpAdditionalChildProcessesLaunchedByOM()
        {
            bool isCleanUpChildProcessesAggressive;
            if (!Boolean.TryParse(ConfigurationManager.AppSettings["CleanUpChildProcessesAggressive"], out isCleanUpChildProcessesAggressive))
            {
                isCleanUpChildProcessesAggressive = true;
            }
            if (!isCleanUpChildProcessesAggressive)
            {
                return;
            }

            try
            {
                // On the first start after an upgrade, the method only clears the marker key and
                // returns, so nothing is killed on that start. The next start does the cleanup.
                string isFirstStartup = OMCommonDataProvider.GetValueFromMWConfig("IsFirstStartupAfterUpgrade");
                bool bIsFirstStartup = false;
                if (!string.IsNullOrEmpty(isFirstStartup))
                {
                    // Convert.ToBoolean accepts only true or false text, in any case. Any other
                    // non-empty value throws, and the outer catch ends the cleanup.
                    bIsFirstStartup = Convert.ToBoolean(isFirstStartup);
                }

                if (bIsFirstStartup)
                {
                    OMCommonDataProvider.DeleteKeyInMWConfig("IsFirstStartupAfterUpgrade");
                    return;
                }
                //restarting service for fresh install. will proceed to terminate remaining child processes.
                int? lastMwExpertSystemPid = null;
                string val = OMCommonDataProvider.GetValueFromMWConfig("LastMWExpertSystemPid");
                if (!string.IsNullOrEmpty(val))
                {
                    lastMwExpertSystemPid = Convert.ToInt32(val);
                }
                // The current PID is saved before the old one is used. The next start can then
                // find this process's children even if the rest of this cleanup fails.
                OMCommonDataProvider.SetValueInMWConfig("LastMWExpertSystemPid", Process.GetCurrentProcess().Id.ToString());

                // With no saved PID, as on the first start after a fresh install, there is nothing
                // to match children against, so nothing is killed.
                if (!lastMwExpertSystemPid.HasValue)
                {
                    return;
                }

                DataSet dsWmi;
                DateTime? previousProcessStartTime = null;
                DefaultWmiProvider wmiProvider = new DefaultWmiProvider();
                using (WmiSession wmiSession = wmiProvider.Connect("localhost"))
                {
                    try
                    {
                        // GetProcessById throws ArgumentException when no process has that PID,
                        // and previousProcessStartTime then stays null. The returned Process
                        // serves only as an existence check.
                        Process process = Process.GetProcessById(lastMwExpertSystemPid.Value);
                        var tempDataSet = wmiProvider.ExecuteWmiQuery(wmiSession, new WmiQuery("Select CreationDate FROM Win32_Process WHERE ProcessId = " + lastMwExpertSystemPid.Value));
                        if ((tempDataSet.Tables.Count > 0) && (tempDataSet.Tables[0].Rows.Count > 0))
                        {
                            // The value is cast straight to DateTime, so this relies on the WMI
                            // provider returning CreationDate already converted from its DMTF
                            // text.
                            previousProcessStartTime = (DateTime) tempDataSet.Tables[0].Rows[0]["CreationDate"];
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Process no longer active
                    }

                    // If some process now holds the old PID, its start time separates old children
                    // from new ones. A child of PID 4120 created before the current 4120 started
                    // must belong to the earlier owner of that PID, the previous service instance.
                    // Children created later belong to the unrelated new holder and are left
                    // alone.
                    if (previousProcessStartTime.HasValue)
                    {
                        // The start time is turned back into DMTF text because WQL compares
                        // CreationDate in that form.
                        dsWmi = wmiProvider.ExecuteWmiQuery(wmiSession,
                                new WmiQuery(string.Format("Select Name, ProcessID FROM Win32_Process WHERE ParentProcessId = {0} AND CreationDate < '{1}'",
                                                           lastMwExpertSystemPid.Value,
                                                           ManagementDateTimeConverter.ToDmtfDateTime(previousProcessStartTime.Value))));
                    }
                    else
                    {
                        // When no process holds the old PID, every process that still names it as
                        // parent is treated as a leftover child.
                        dsWmi = wmiProvider.ExecuteWmiQuery(wmiSession,
                                new WmiQuery(string.Format("Select Name, ProcessID FROM Win32_Process WHERE ParentProcessId = {0}",
                                                           lastMwExpertSystemPid.Value)));
                    }
                }

                // One of the two branches above always assigns dsWmi.
                foreach (DataRow row in dsWmi.Tables[0].Rows)
                {
                    var processName = (string) row["Name"];
                    // MWInstallManager.exe is skipped by name even when the previous instance
                    // started it, so an install or registration run in progress survives the
                    // cleanup.
                    if (string.Equals(processName, "MWInstallManager.exe", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    logger.Warn("Running taskkill on " + processName);
                    // Kills the whole tree, so grandchildren of the old service go as well.
                    KillProcessTree(Convert.ToInt32(row["ProcessId"]));
                }
            }
            catch (Exception ex)
            {
                // Any failure here, including bad config values or WMI errors, is logged as a
                // warning, and start-up continues.
                logger.Warn("Could not clean up additional child processes. Exception: " + ex);
            }
        }

        /// <summary>
        /// Runs taskkill with /PID, /T (include child processes) and /F (force), then logs what it
        /// printed. Both output streams are read to the end before WaitForExit, so the call blocks
        /// until taskkill finishes. A PID with no process shows up in taskkill's own error text,
        /// not as an exception here.
        /// </summary>
        public static void KillProcessTree(int processId)
        {
            Process taskKil = new Process();
            taskKil.StartInfo.UseShellExecute = false;
            taskKil.StartInfo.RedirectStandardError = true;
            taskKil.StartInfo.RedirectStandardOutput = true;
            taskKil.StartInfo.FileName = "taskkill";
            taskKil.StartInfo.Arguments = "/PID " + processId + " /T /F";
            taskKil.Start();
            // The null checks turn a missing stream read into an empty string, so the log line is
            // always built.
            string stdoutput = taskKil.StandardOutput.ReadToEnd() ?? "";
            string stderror = taskKil.StandardError.ReadToEnd() ?? "";
            taskKil.WaitForExit();
            logger.Info("taskkill PID " + processId + " returned with the following: StandartOut: " + stdoutput + " -- StandardError " + stderror);
        }

        /// <summary>
        /// Public wrapper over the protected OnStart, so code outside the class can start the
        /// service logic without the control manager.
        /// </summary>
        public void StartService(string[] args)
        {
            OnStart(args);
        }

        /// <summary>
        /// Keeps work on the control manager's thread short and moves the long start-up into Init
        /// on a background thread. The stopwatch exists only when debug logging is on, so the
        /// finally block times nothing otherwise.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            Stopwatch sw = null;

            if (logger.IsDebugEnabled)
            {
                sw = new Stopwatch();
                sw.Start();
                logger.DebugFormat("OnStart: begin");
            }

            try
            {
                int waitTime;
                // AdditionalStartUpTime is given in seconds and converted to milliseconds for
                // RequestAdditionalTime. A value of 120 asks for 120000 ms more before the start
                // counts as hung. A missing or non-numeric value skips the request.
                if (ConfigurationManager.AppSettings["AdditionalStartUpTime"] != null
                    && Int32.TryParse(ConfigurationManager.AppSettings["AdditionalStartUpTime"], out waitTime))
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("OnStart: apply AdditionalStartUpTime({0}) seconds", waitTime);
                    }

                    RequestAdditionalTime(waitTime*1000);
                }

                // Attached before any background thread starts, so failures in Init and
                // LoadProjects reach the handler.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                // Sets the process-wide callback. HTTPS connections made through
                // ServicePointManager are then accepted only when certificate validation reported
                // no errors.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

                // Kills every other process with the same name, so only this one keeps running.
                // Kill failures are swallowed, and the loop below then polls once a second until
                // the count by name drops to one.
                Process[] processCollection = Process.GetProcessesByName("MWExpertSystem");
                if (processCollection.Length > 1)
                {
                    foreach (Process process in processCollection)
                    {
                        if (logger.IsDebugEnabled)
                        {
                            logger.DebugFormat("OnStart: kill process({0}) out of {1} ", process.Id, processCollection.Length);
                        }
                        try
                        {
                            // The current process is in the list too and must not kill itself.
                            if (process.Id != Process.GetCurrentProcess().Id)
                            {
                                process.Kill();
                            }
                        }
                        catch
                        {
                        }
                    }

                    while (Process.GetProcessesByName("MWExpertSystem").Length > 1)
                    {
                        Thread.Sleep(1000);
                    }
                }

                // In OML mode the working set manager starts first, so memory management is active
                // at once, and desktop request reporting follows. In the other mode, a pending
                // MDPrep run key launches deployment. The run-once key is set only if the launch
                // succeeded, so a failed launch is tried again on the next start.
                if (OMHelpers.IsOML())
                {
                    if (logger.IsInfoEnabled)
                    {
                        logger.InfoFormat("OnStart: tid({0}) argc({1})", Thread.CurrentThread.ManagedThreadId, args.Length);
                    }

                    // Ensure the memory manager responds ASAP
                    WorkingSetManager.Instance.Start();

                    // Service Desktop Requests
                    DesktopReporter.Instance.StartReporting();
                }
                else if (OMInstallHelper.DoesMDPrepRunKeyExist())
                {
                    // Start deployment
                    if (OMInstallHelper.LaunchMDPrep())
                    {
                        // Set the registry key so it doesn't get run every time on startup
                        OMInstallHelper.SetMWMDPrepRunOnceKey(true);
                    }
                }

                // Init runs on a background thread so that OnStart can return in time while Init
                // waits, without limit, for the database and for registration.
                Thread thread = new Thread(Init);
                thread.IsBackground = true;
                thread.Start();

                base.OnStart(args);
            }
            finally
            {
                // The time logged covers only OnStart itself, not Init.
                if (logger.IsDebugEnabled && (sw != null))
                {
                    sw.Stop();
                    logger.DebugFormat("OnStart: end, processing for {0} milliseconds", sw.ElapsedMilliseconds);
                }
            }
        }

        /// <summary>
        /// Performs the long start-up in stages. It sends Trace output to log4net, configures the
        /// database connection from the MWData entry, and blocks until the database answers. It
        /// then starts change watching, makes sure the site is registered, translates rule search
        /// options once, and calls LoadProjects. Each stage relies on the ones before it, so moving
        /// a step ahead of the connection test or the registration loop would run it with no
        /// database or no registration.
        /// </summary>
        public void Init()
        {
            // The default trace listeners are replaced by one that forwards to log4net. AutoFlush
            // keeps trace output from waiting in a buffer.
            Trace.Listeners.Clear();
            Trace.Listeners.Add(new Log4NetTraceListener());
            Trace.AutoFlush = true;

            logger.Info("MWExpertSystem starting...");
            MWExpertSystemTestHost.Instance.OnStart();
            //Obtener los datos de la conexion a la base de datos.

            string connectionProviderName = ConfigurationManager.ConnectionStrings["MWData"].ProviderName;
            // An empty ProviderName falls back to the SQL Server client provider.
            if (string.IsNullOrEmpty(connectionProviderName))
            {
                connectionProviderName = "System.Data.SqlClient";
            }

            string connectionString = ConfigurationManager.ConnectionStrings["MWData"].ConnectionString;

            ConnectionStringProvider.CurrentProvider = new DefaultConnectionStringProvider(connectionString,
                                                                                           connectionProviderName);
            OMLogger.Instance.Listeners.Add(new MwLogEntryTraceListener());

            // The proxy receives the authentication header service instance now. That service is
            // initialized with the site key container only later, in LoadProjects.
            AdminProxy.CurrentAdminProxy = new Midalin.MW.OM.Business.OMAdminProxy(AuthenticationHeaderService.Instance);


            int count = 0;
            // Retries without limit every 10 seconds and logs the attempt count; the third failure
            // logs "Attempt count: 3". Start-up continues only once TestDbConnection returns
            // without throwing.
            while (true)
            {
                try
                {
                    DataBaseUtil.TestDbConnection();
                }
                catch (Exception ex)
                {
                    count++;
                    logger.Warn("The attempt to connect to the DB on service initialization failed. Retrying in 10 seconds. Attempt count: " + count + ". Error message was: " + ex.Message);
                    Thread.Sleep(10000);
                    continue;
                }
                break;
            }
            logger.Info("DB connection OK " + DateTime.Now);

            // start up the watch thread that will monitor any changes made to the MWData tables from the core OM
            if (OMHelpers.IsOML())
            {
                // In OML mode the watcher starts with a 10 ms pass-through delay and no initial
                // change interval. The other mode uses the watcher's defaults.
                WatchMwData.StartWatch(podPassthroughDelayMilliseconds: 10, initialChangeInterval: 0);
            }
            else
            {
                WatchMwData.StartWatch();
            }

            //Assure OM is registered
            if (!OMHelpers.IsOML())
            {
                // Registered counts as unregistered when it is empty or "false" in any case. Any
                // other value ends the loop.
                string registered = OMCommonDataProvider.GetValueFromMWConfig("Registered");
                while (string.IsNullOrEmpty(registered) || registered.Equals("false", StringComparison.OrdinalIgnoreCase))
                {
                    // With no MWInstallManager process running, one is started from the service's
                    // base directory with the OMSilentRegistration argument and waited on. If the
                    // flag is still unset after that, the loop pauses 50 seconds and reads it
                    // again.
                    if (IsMWInstallManagerRunning() == false)
                    {
                        logger.Warn("OM still not registered. Attempting to register");
                        ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MWInstallManager.exe"),
                        "OMSilentRegistration");
                        Process p = Process.Start(psi);

                        p.WaitForExit();
                    
                        registered = OMCommonDataProvider.GetValueFromMWConfig("Registered");
                        if (string.IsNullOrEmpty(registered) || registered.Equals("false", StringComparison.OrdinalIgnoreCase))
                        {
                            Thread.Sleep(50000);
                            registered = OMCommonDataProvider.GetValueFromMWConfig("Registered");
                        }
                    }
                    else
                    {
                        //Install manager is running so we wait
                        Thread.Sleep(3 * 60000);
                        // While the install manager is running, the loop waits three minutes and
                        // checks the process again. The flag is read again only on the branch that
                        // launches a registration.
                        logger.Warn("OM is not registered yet. MWInstallManager.exe is still running.");

                    }

                }
                logger.Info("OM is registered");
            }
            //Custom listern
            OMLogger.Instance.Listeners.Add(new ServiceCenterErrorLogging());

            logger.Info("Initializing service modules subsystem...");
            // The plugin host service is initialized after registration and before rule
            // translation and module loading.
            PluginManager.InitializeHostService();

            //
            // We only need to perform the translation once. Use this to help us persist when the translation is finished
            //
            string searchOptionsTranslated = OMCommonDataProvider.GetValueFromMWConfig("SearchOptionsTranslated");
            // Translation runs while SearchOptionsTranslated is missing or anything other than
            // "true" in any case.
            if (string.IsNullOrEmpty(searchOptionsTranslated)
                || (searchOptionsTranslated.Equals("true", StringComparison.OrdinalIgnoreCase) == false))
            {
                try
                {
                    logger.Info("Translate existing monitor/alert rule search options...");
                    // The flag is written in the finally block even when translation throws, so a
                    // failed translation is logged once and not retried.
                    MonitoringAlertRulesTranslation.TranslateAllRules();
                }
                catch (Exception exc)
                {
                    logger.Error("A problem in translating existing existing monitor/alert rule search options. "
                                 + Environment.NewLine + exc);
                }
                finally
                {
                    // Save the value, so that we know that we don't need to translate again in the future
                    OMCommonDataProvider.SetValueInMWConfig("SearchOptionsTranslated", "true");
                }
            }

            // Load projects
            LoadProjects();
        }

        /// <summary>
        /// Logs unhandled exceptions from any thread. ThreadAbortException is ignored, and
        /// AppDomainUnloadedException is ignored only while PluginManager reports that plugins are
        /// stopping. An OutOfMemoryException ends the process with exit code 1 after logging. For a
        /// ReflectionTypeLoadException, each loader exception is also logged, because the outer
        /// exception does not name the types that failed.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Filter out ThreadAbortException instances, as they typically mean that the process
            //   is being stopped, in which case logging would be pointless and probably distracting
            //   as the log entry would be located quite far down as the call stack will be intact
            //   from the start of the thread to the call to Thread.Abort.
            if (e.ExceptionObject is ThreadAbortException)
            {
                return;
            }

            //AppDomainUnloadedException is expected when or own TPD terminates an alert (not the case right now)
            if (PluginManager.StoppingPlugins && (e.ExceptionObject is AppDomainUnloadedException))
            {
                return;
            }

            try
            {
                logger.Fatal("------AN UNHANDLED EXCEPTION HAS OCCURRED------");
                // Each exception is recorded twice: in log4net and in OMLogger under the
                // unhandled-exception error code.
                logger.Error("Exception", (Exception)e.ExceptionObject);
                OMLogger.Write((MWErrorCode)Error.LogUnhandledException, (Exception)e.ExceptionObject);

                if (e.ExceptionObject is OutOfMemoryException)
                {
                    // When an unhandled OutOfMemoryException is thrown, CLR will have effectively gone into 
                    // a bad state (the exception only gets thrown when it fails blow up due to lack 
                    // of contiguous free memory).
                    // 
                    // So let's just exit right away. If we weren't exiting, SCM (service control manager) 
                    // would exit the service anyway because the MWExpertSystem process stopped.
                    Environment.Exit(1);
                }

                ReflectionTypeLoadException exc = e.ExceptionObject as ReflectionTypeLoadException;
                if (exc != null && exc.LoaderExceptions != null)
                {
                    foreach (Exception ex in exc.LoaderExceptions)
                    {
                        logger.Error(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // If logging itself fails, one fatal entry is attempted, and the handler returns
                // without throwing.
                logger.Fatal("Error logging exception in CurrentDomain_UnhandledException", ex);
            }
        }

        /// <summary>
        /// Accepts a server certificate only when SslPolicyErrors is None, meaning no name
        /// mismatch, chain error or missing certificate. OnStart and RegisterWithServiceCenter
        /// install it as the global ServicePointManager callback.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        /// <summary>
        /// Process names are looked up without the .exe extension. The result is true when at least
        /// one such process exists.
        /// </summary>
        private static bool IsMWInstallManagerRunning()
        {
            bool isRunning = false;

            Process[] processes = Process.GetProcessesByName("MWInstallManager");
            if (processes != null && processes.Length > 0)
            {
                //MWInstallManager is running.
                isRunning = true;
            }

            return isRunning;
        }

        /// <summary>
        /// Registers this site as an agent with the Service Center and records the outcome in the
        /// MW config. When the database has no site GUID, a new one is made and saved as
        /// InstallationID. A failed response or an exception sets the result to false, but
        /// CustomerGuid, Registered and VersionNumber are still written afterwards. Registered is
        /// stored as lower-case "true" or "false", the form that Init's loop checks.
        /// </summary>
        public bool RegisterWithServiceCenter(Guid customerGuid, string varDomainName, Version omVersion)
        {
            bool returnValue = true;
            string lstErrore = "";
            try
            {
                // Identify the system's OS
                string OsVersion = Environment.OSVersion.Version.ToString();
                // The port sent to the Service Center is always 0 here.
                int MwExpertSystemPort = 0;
                
                // Identify the useing the database
                Guid InstallationId = DataBaseUtil.GetSiteGUID();

                // If there is not a valid Guid create one and save it to MonitoringConfig     
                if (InstallationId.CompareTo(Guid.Empty) == 0)
                {
                    //Assigning  the new GUID to the  SiteGUID
                    InstallationId = Guid.NewGuid();
                    
                    OMCommonDataProvider.SetValueInMWConfig("InstallationID", InstallationId.ToString());
                }

                //Registering Light Agent Client with Service Center

                System.Net.ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;

                try
                {
                    // A new admin proxy replaces the one set in Init, and the installer service is
                    // taken from it.
                    AdminProxy.CurrentAdminProxy = new Midalin.MW.OM.Business.OMAdminProxy(AuthenticationHeaderService.Instance);
                    IOMInstallerServiceV6 _iOMServiceClient = AdminProxy.CurrentAdminProxy.GetInstallerService();

                    //agregar mapaeo de OM-Core a OM-Balanced
                    OMLType omLType = OMLType.Core;
                    // The agent type is fixed as Core and the install mode as normal. TimeOnAgent
                    // is taken in UTC.
                    DeviceManager _deviceManager = new DeviceManager();
                    _deviceManager.AgentGuid = InstallationId;
                    _deviceManager.CustomerGuid = customerGuid;
                    _deviceManager.MWExpertSystemPort = MwExpertSystemPort;
                    _deviceManager.OMLType = omLType;
                    _deviceManager.OSVersion = OsVersion;
                    _deviceManager.TimeOnAgent = DateTime.UtcNow;
                    _deviceManager.VarCode = varDomainName;
                    _deviceManager.Version = omVersion.ToString();
                    _deviceManager.InstallMode = InstallMode.OM_Normal;

                    SCRegistrationResponse response = _iOMServiceClient.RegisterAgent(_deviceManager);
                    if (!response.Success)
                    {
                        returnValue = false;
                        string listError = string.Empty;
                        // Error messages are joined with no separator, so "A" and "B" are logged
                        // as "AB".
                        foreach (string item in response.ErrorMessages)
                        {
                            listError += item;
                        }
                        lstErrore = listError;
                        logger.Error("Unable to register with the Service Center - RegisterAgent response ErrorMessage: " + listError);
                    }
                }
                catch (Exception ex)
                {
                    returnValue = false;
                    logger.Error("Unable to register with the Service Center - RegisterAgent Exception: " + ex.ToString());
                }

                // Written whether or not the registration call succeeded. Only an exception before
                // this point, such as in reading the site GUID, skips these writes.
                OMCommonDataProvider.SetValueInMWConfig("CustomerGuid", customerGuid.ToString());
                OMCommonDataProvider.SetValueInMWConfig("Registered", returnValue.ToString().ToLower());
                OMCommonDataProvider.SetValueInMWConfig("VersionNumber", omVersion.ToString());
            }
            catch (Exception ex)
            {
                // The outer catch covers the GUID lookup and the config writes. It returns false
                // and does not write Registered again.
                returnValue = false;
                logger.Error("Error occurred while trying to registerLight Agent: " + ex.ToString());
            }

           return returnValue;
        }


        #region public methods
        /// <summary>
        /// Registered is parsed with bool.TryParse, so a missing, empty or unparsable value gives
        /// false.
        /// </summary>
        public bool IsRegistered()
        {
            bool registered;
            bool.TryParse(OMCommonDataProvider.GetValueFromMWConfig("Registered"), out registered);

            return registered;
        }

        /// <summary>
        /// Public wrapper over the protected OnStop.
        /// </summary>
        public void StopService()
        {
            OnStop();
        }
        #endregion  
        /// <summary>
        /// Stops components in a fixed order. The Manager's projects go first, then automation
        /// tasks, all monitoring, any unsecapp processes and the base service stop. Last come the
        /// LightTPD server (non-OML only), the Velraren manager and the ASM config URL manager. An
        /// exception from a step outside a try ends the sequence and skips the later steps.
        /// </summary>
        protected override void OnStop()
        {
            logger.Debug("Main.cs - LANRITOR.ExpertSystem.ManagerNS.Manager.OnStop() - Start:" + DateTime.Now);
            //The project list is iterates and each project is stoped.
            Manager.Instance().StopAndCleanup();

            AutomationTaskManager.Instance().OnOMStop();

            logger.Info(" LANRITOR.ExpertSystem.ManagerNS.Manager.OnStop() - Start stopping all monitoring component.");
            //Let controller know that signal to do cleaning activities
            //Detenier todos los monitores.

            MonitoringService.Instance.Stop();
            logger.Info(" LANRITOR.ExpertSystem.ManagerNS.Manager.OnStop() - Stopped all monitoring component.");

            // WinUpdateWrapper run-as process should be killed!
            try
            {
                // Every process named unsecapp is targeted by name. The try covers the whole loop,
                // so a Kill that throws ends the loop and is logged as an error.
                Process[] processCollection = Process.GetProcessesByName("unsecapp"); // WinUpdateWrapper
                foreach (Process process in processCollection)
                {
                    process.Kill();
                }
            }
            catch (Exception excp)
            {
                logger.Error("Service OnStop() killing 'unsecapp': ", excp);
            }

            base.OnStop();

            // The thread count is taken after base.OnStop, while the later managers are still
            // running.
            logger.DebugFormat("Main.cs - LANRITOR.ExpertSystem.ManagerNS.Manager.OnStop() - End: threads({0})", Process.GetCurrentProcess().Threads.Count);

            
            if (!OMHelpers.IsOML())
            {
                UpdateServicesManager.StopLightTPDServer();
                logger.Info(" LANRITOR.ExpertSystem.ManagerNS.Manager.OnStop() - Stopped LightTPD Web Server");
            }

            VelrarenManagerFacade.Instance.GetVelrarenManager().OnStop();
            ASMConfigServiceUrlManager.Instance().OnStop();
        }

        /// <summary>
        /// In OML mode, system shutdown first stops desktop reporting and then releases the working
        /// set manager, the reverse of their start order in OnStart. The normal OnStop sequence
        /// then runs in both modes.
        /// </summary>
        protected override void OnShutdown()
        {
            if (OMHelpers.IsOML())
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("OnShutdown: tid({0})", Thread.CurrentThread.ManagedThreadId);
                }

                // Stop Desktop Request Processing
                DesktopReporter.Instance.StopReporting();
                // Release the memory manager
                WorkingSetManager.Instance.Stop();
            }
            OnStop();
        }

        protected override bool OnPowerEvent(PowerBroadcastStatus powerStatus)
        {
            // Returns true for every power event without acting on it.
            return true;
        }

        protected override void OnContinue()
        {
            // Only OML mode reacts to continue and pause, by restarting or stopping desktop
            // request reporting. The other mode ignores both.
            if (OMHelpers.IsOML())
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("OnContinue: tid({0})", Thread.CurrentThread.ManagedThreadId);
                }

                DesktopReporter.Instance.StartReporting();
            }
        }

        protected override void OnPause()
        {
            if (OMHelpers.IsOML())
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("OnPause: tid({0})", Thread.CurrentThread.ManagedThreadId);
                }

                DesktopReporter.Instance.StopReporting();
            }
        }

        /// <summary>
        /// Dispatches numeric custom commands sent through the control manager. Each case is
        /// independent, and a value that matches no case is logged and otherwise ignored. Most
        /// cases log state or ask a singleton to act at once. Several wrap their work in a try so
        /// that a failure is logged instead of propagating.
        /// </summary>
        protected override void OnCustomCommand(int command)
        {
            logger.Info("Custom command '" + command + "' has been triggered");

            switch (command)
            {
                case ((int)LightAgentConstants.Command.Probe):
                    // Probe only logs whether the Manager currently allows actions.
                    logger.Info("License valid: " + Manager.AllowAction);
                    break;
                // This case logs rather than scans. It writes one tab-separated line per SNMP
                // counter monitor, in ascending start delay: ID, monitored object GUID, polling
                // interval in seconds, start delay in milliseconds and next expected poll time. A
                // 300-second interval with a 1.5-second delay prints 300 and 1500.
                case ((int)LightAgentConstants.Command.ForceDiscoveryScan):
                    logger.Info("---------------------SNMP COUNTERS START------------------------");
                    logger.Info(Environment.NewLine);

                    // The monitors list declared here is reused by later cases in the same switch,
                    // and each of them assigns it before reading.
                    List<Monitor> monitors = MonitorRepository.Instance.GetMonitors(typeof(SnmpCounterMonitor));
                    monitors.Sort(delegate(Monitor x, Monitor y)
                                      {
                                          return (((SnmpCounterMonitor)x).StartDelayInterval.Value.CompareTo(((SnmpCounterMonitor)y).StartDelayInterval.Value));
                                      });

                    foreach (SnmpCounterMonitor pCounterUsageDataMonitor in monitors)
                    {
                        logger.Info(
                            pCounterUsageDataMonitor.MonitorID + "\t" +
                            pCounterUsageDataMonitor.MonitoredObject.MonitoredObjectGuid + "\t" +
                            Convert.ToInt32(pCounterUsageDataMonitor.PollingInterval.TotalSeconds).ToString() + "\t" +
                            Convert.ToInt32(pCounterUsageDataMonitor.StartDelayInterval.Value.TotalMilliseconds).ToString() + "\t" +
                            pCounterUsageDataMonitor.ExpectedNextPollTime.ToString()
                        );
                    }
                    logger.Info("---------------------SNMP COUNTERS END------------------------");
                    logger.Info(Environment.NewLine);

                    break;
                case ((int)LightAgentConstants.Command.TraceLogOff):
                    // Sets the global diagnostics switch. Off, Error, Warning, Info and Verbose
                    // each let through messages at that level and more severe ones.
                    MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Off;
                    break;
                case ((int)LightAgentConstants.Command.TraceLogError):
                    MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Error;
                    break;
                case ((int)LightAgentConstants.Command.TraceLogWarning):
                    MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Warning;
                    break;
                case ((int)LightAgentConstants.Command.TraceLogInformation):
                    MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Info;
                    break;
                case ((int)LightAgentConstants.Command.TraceLogVerbose):
                    MwDiagnostics.TraceLevelGlobal.Level = TraceLevel.Verbose;
                    break;
                case ((int)LightAgentConstants.Command.RunScriptExe):
                    // Runs through the Manager captured in LoadProjects.
                    mainService.RunScriptExe();
                    break;
               case ((int)LightAgentConstants.Command.RefresPatchPolicyCache):
                    // Delegates to the patch agent factory's timer reset and does nothing else
                    // here.
                    PatchAgentFactory.Instance().ResetPatchDataSetTimer();
                    break;
                case ((int)LightAgentConstants.Command.RefresPatchDevices):
                    // Raises a database-change notification naming PatchAgentConfigurations, so
                    // listeners of Manager.OnDbChanged react as if that table had changed.
                    DBChangedEventArgs ev = new DBChangedEventArgs();
                    ev.ChangedTables.Add("PatchAgentConfigurations");
                    Manager.OnDbChanged(this, ev);
                    break;
                case ((int)LightAgentConstants.Command.RefreshCommandsFromSC):
                    ActionSCCommands.Instance().RunGetCommandsFromSC();
                    break;
                case ((int)LightAgentConstants.Command.PrintStatePatchAgent):
                    PatchAgentFactory.Instance().GetState();
                    break;
                case ((int)LightAgentConstants.Command.RefreshCustomfieldOptions):
                    // Metadata synchronization is skipped in OML mode.
                    if (!OMHelpers.IsOML())
                    {
                        PatchAgentFactory.Instance().SynchronizeMetaData();
                    }
                    break;
                // Logs performance counter monitors and then asset monitors, in the same
                // tab-separated format as the SNMP dump. Asset lines show the device ID in place
                // of the monitored object GUID.
                case ((int)LightAgentConstants.Command.DumpPerformanceCounterScanTimes):
                    logger.Info("---------------------PERFORMANCE COUNTERS START------------------------");
                    logger.Info(Environment.NewLine);
                    monitors = MonitorRepository.Instance.GetMonitors(typeof(PerformanceCounterMonitor));
                    monitors.Sort(delegate(Monitor x, Monitor y)
                                      {
                                          return (((PerformanceCounterMonitor)x).StartDelayInterval.Value.CompareTo(((PerformanceCounterMonitor)y).StartDelayInterval.Value));
                                      });

                    foreach (PerformanceCounterMonitor pCounterUsageDataMonitor in monitors)
                    {
                        logger.Info(
                            pCounterUsageDataMonitor.MonitorID + "\t" +
                            pCounterUsageDataMonitor.MonitoredObject.MonitoredObjectGuid + "\t" +
                            Convert.ToInt32(pCounterUsageDataMonitor.PollingInterval.TotalSeconds).ToString() + "\t" +
                            Convert.ToInt32(pCounterUsageDataMonitor.StartDelayInterval.Value.TotalMilliseconds).ToString() + "\t" +
                            pCounterUsageDataMonitor.ExpectedNextPollTime.ToString()
                        );

                    }
                    logger.Info("---------------------PERFORMANCE COUNTERS END------------------------");
                    logger.Info(Environment.NewLine);

                    logger.Info("---------------------ASSET MONITORS------------------------");
                    logger.Info(Environment.NewLine);

                    monitors = MonitorRepository.Instance.GetMonitors(typeof(AssetMonitor));
                    monitors.Sort(delegate(Monitor x, Monitor y)
                                      {
                                          return (((AssetMonitor)x).StartDelayInterval.Value.CompareTo(((AssetMonitor)y).StartDelayInterval.Value));
                                      });

                    foreach (AssetMonitor pCounterUsageDataMonitor in monitors)
                    {
                        logger.Info(
                            pCounterUsageDataMonitor.MonitorID + "\t" +
                            pCounterUsageDataMonitor.Device.DeviceID + "\t" +
                            Convert.ToInt32(pCounterUsageDataMonitor.PollingInterval.TotalSeconds).ToString() + "\t" +
                            Convert.ToInt32(pCounterUsageDataMonitor.StartDelayInterval.Value.TotalMilliseconds).ToString() + "\t" +
                            pCounterUsageDataMonitor.ExpectedNextPollTime.ToString()
                        );

                    }
                    logger.Info("---------------------ASSET MONITORS END------------------------");
                    logger.Info(Environment.NewLine);
                    break;
                case ((int)LightAgentConstants.Command.RunCSharpCode):
                    try
                    {
                        using (StreamReader csFileReader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"\CSharpCode.cs"))
                        {
                            String fileContents = csFileReader.ReadToEnd();
                            CodeCompiler.Execute(fileContents, "RunCSharp", "Run");
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.Error(exc.ToString());
                    }
                    break;

                case ((int)LightAgentConstants.Command.ScanOfAllManagedDevices):
                    try
                    {
                        // Asks the asset scan manager to scan all devices and logs any error.
                        AssetScanManager.Instance.StartScanOfAllDevices();
                    }
                    catch (Exception exc)
                    {
                        logger.Error(exc.ToString());
                    }
                    break;

                // Each buffer is flushed before SendAllData runs, so the send includes data that
                // was still buffered when the command arrived.
                case ((int)LightAgentConstants.Command.ForceFlushAndSendAllData):
                    try
                    {
                        logger.Info("--------------------Flushing Buffers and SendAllData Start");
                        logger.Info(Environment.NewLine);

                        ManagedElementChangeSetBuffer.Instance.Flush();
                        BandwidthDataBuffer.Instance.Flush();
                        SnmpTrapBuffer.Instance.Flush();
                        SyslogBuffer.Instance.Flush();
                        PerformanceCounterDataBuffer.Instance.Flush();
                        PrinterDataBuffer.Instance.Flush();
                        SdkEventsBuffer.Instance.Flush();
                        ServiceCenter.Instance.SendAllData();

                        logger.Info("--------------------Flushing Buffers and SendAllData End");

                    }
                    catch (Exception exc)
                    {
                        logger.Error(exc.ToString());
                    }
                    break;
                case ((int)LightAgentConstants.Command.ForceRefreshPodAvailability):
                    try
                    {
                        // Refreshes active server availability only in OML mode. The other mode
                        // does nothing for this command.
                        if (OMHelpers.IsOML())
                        {
                            DesktopReporter.Instance.ReFreshActiveServers();
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.Error(exc.ToString());
                    }
                    break;
                case ((int)LightAgentConstants.Command.DumpRunningTaskInstances):
                    logger.Info("--------------------Dump All Running Automation Task Instances Start ");
                    logger.Info(Environment.NewLine);

                    // The dump comes back as text and is logged as one entry.
                    logger.Info(AutomationTaskManager.Instance().DumpRunningTaskInstances());

                    logger.Info("------------------- Dump All Running Automation Task Instances End ");

                    break;
                case ((int)LightAgentConstants.Command.DumpTaskSchedules):
                    logger.Info("--------------------Dump Automation Task Schedules Start ");
                    logger.Info(Environment.NewLine);

                    logger.Info(AutomationTaskManager.Instance().DumpTaskSchedules());

                    logger.Info("------------------- Dump Automation Task Schedules  End ");

                    break;
                case ((int)LightAgentConstants.Command.ResetTodayTasks):
                    logger.Info("------------------- Automation Task Scheduler Reset Start ");
                    // Delegates the reset to the automation task manager, between start and end
                    // markers.
                    AutomationTaskManager.Instance().ResetScheduler();
                    logger.Info("------------------- Automation Task Scheduler Reset End ");
                    break;

                case ((int)LightAgentConstants.Command.DumpDeviceStatus):
                    logger.Info("-------------------Dump Device Status start ");

                    try
                    {
                        // Logs the GUID, best IP and Up or Down state of each device. A failure
                        // logs only the stack trace, at Info level, and ends the dump early.
                        List<Device> lstDevices = DeviceFactory.Instance().GetDevices();

                        foreach (Device currentDevice in lstDevices)
                        {
                            logger.Info("------------Device Guid: " + currentDevice.DeviceGuid.ToString());
                            logger.Info("-----------------------Device Best IP: " + currentDevice.GetBestIP().IPString);

                            string deviceStatus = (currentDevice.IsUp) ? "Up" : "Down";
                            logger.Info("-----------------------Device Status: " + deviceStatus);
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.Info("---------------Failed to dump Device Status. Exception = " + exc.StackTrace);
                    }

                    logger.Info("-------------------Dump Device Status end ");
                    break;

                case ((int)LightAgentConstants.Command.RevertWindowsUpdateSettings):
                    logger.Info("-------------------Revert Automatic Windows Update settings to default state.");

                    try
                    {
                        string errorMsg = "";
                        List<Device> lstDevices = DeviceFactory.Instance().GetDevices();

                        foreach (Device currentDevice in lstDevices)
                        {
                            // Devices without a patch agent are skipped. For the rest, the static
                            // PatchAgent.Deactivate is called with the device, not with the agent
                            // that was found.
                            PatchAgent pAgent = PatchAgentFactory.Instance().GetPatchAgent(currentDevice.DeviceID);
                            if (pAgent != null)
                            {
                                PatchAgent.Deactivate(currentDevice);
                            }
                        }

                        logger.Info("---------------Revert Automatic Windows Update settings to default state - " + errorMsg);
                    }
                    catch (Exception exc)
                    {
                        logger.Info("---------------Failed to Revert Automatic Windows Update settings to default state. Exception = " + exc.StackTrace);
                    }

                    logger.Info("-------------------Revert Automatic Windows Update settings to default state end ");
                    break;

                case ((int)LightAgentConstants.Command.RefreshPluginManager):
                    logger.Info("-----------------Refresh OM Plugins");
                    PlugInManager_Legacy.Instance().Refresh();
                    break;

                case ((int)LightAgentConstants.Command.ScanBEServer):
                    logger.Info("-----------------SCAN BE Server");
                    // Polls every backend monitor at once. Each is cast to PollingMonitor, so this
                    // case expects the repository to hold only polling monitors for that component
                    // type.
                    monitors = MonitorRepository.Instance.GetMonitors((int)MWComponentType.BackendMonitor);
                    foreach (Monitor m in monitors)
                    {
                        PollingMonitor pm = (PollingMonitor)m;
                        pm.PollNow();
                        
                    }
                    logger.Info("-----------------SCAN BE Server DONE ---------");
                    break;

                case ((int)LightAgentConstants.Command.CheckPluginMonitors):
                    logger.Info("-----------Polling for all plugin monitors-------------------");
                    logger.Info(Environment.NewLine);

                    // Forces an immediate poll of every plugin polling monitor.
                    List<Monitor> monitorList = MonitorRepository.Instance.GetMonitors(typeof(PluginPollingMonitor));

                    foreach (Monitor m in monitorList)
                    {
                        PluginPollingMonitor item = (PluginPollingMonitor)m;
                        item.PollNow();
                    }
                    logger.Info("-----------Polling for all plugin monitors End-------------------");
                    break;

                case ((int)LightAgentConstants.Command.CheckPerfCountersNow):
                    logger.Info("-----------SCAN Performance Counter Monitor Now-------------------");
                    logger.Info(Environment.NewLine);

                    // Forces an immediate poll of every performance counter monitor.
                    List<PerformanceCounterMonitor> pcMonitors = MonitorRepository.Instance.GetMonitors(typeof(PerformanceCounterMonitor)).Cast<PerformanceCounterMonitor>().ToList();

                    foreach (PerformanceCounterMonitor pcMonitor in pcMonitors)
                    {
                        pcMonitor.PollNow();
                    }
                    logger.Info("-----------SCAN Performance Counter Monitor End-------------------");
                    break;

                case (int)LightAgentConstants.Command.LogAllLoggerInstances:
                    {
                        logger.Info("-----------List all Logger Instances Start-------------------");
                        // Collects the names of all log4net loggers, sorts them alphabetically and
                        // logs one name per entry.
                        log4net.ILog[] currentLoggers = LogManager.GetCurrentLoggers();
                        List<string> alLoggerNames = new List<string>();
                        foreach (log4net.ILog current in currentLoggers)
                        {
                            string loggerName = current.Logger.Name;
                            alLoggerNames.Add(loggerName);
                        }
                        alLoggerNames.Sort();
                        foreach (string name in alLoggerNames)
                        {
                            logger.Info(name);
                        }
                        logger.Info("-----------List all Logger Instances End-------------------");
                        break;
                    }
                case (int)LightAgentConstants.Command.ScanAllDevicesDetails:
                    {
                        logger.Info("-----------Manual trigger of full discovery scan start -------------------");
                        try
                        {
                            // The full scan (true) and the delta scan (false) differ only in the
                            // flag passed to ScanAllIpsAsync. Both turn on printer scanning first
                            // and start nothing if a scan of all IPs is already running.
                            ActionNwkScan.Instance().ScanForPrinters = true;

                            if (!ActionNwkScan.Instance().IsScanningAllIps)
                            {
                                ActionNwkScan.Instance().ScanAllIpsAsync(true);
                            }
                        }
                        catch (Exception exc)
                        {
                            logger.Error("Failed to start scan through controller command . Error: ", exc);
                        }
                        break;
                    }
                    case (int)LightAgentConstants.Command.DeltaScanOfAllManagedDevices:
                    {
                        logger.Info("-----------Manual trigger of delta discovery scan start -------------------");
                        try
                        {
                            ActionNwkScan.Instance().ScanForPrinters = true;

                            if (!ActionNwkScan.Instance().IsScanningAllIps)
                            {
                                ActionNwkScan.Instance().ScanAllIpsAsync(false);
                            }
                        }
                        catch (Exception exc)
                        {
                            logger.Error("Failed to start scan through controller command . Error: ", exc);
                        }
                        break;
                    }
                case (int)LightAgentConstants.Command.SynchronizeAlertSubjects:
                    {
                        logger.Info("-----------Synchronizing alert subjects-------------------");
                        try
                        {
                            // Failures are logged with the same message text as the scan cases.
                            AlertFactory.Instance().SynchronizeAlertSubjects();
                        }
                        catch (Exception exc)
                        {
                            logger.Error("Failed to start scan through controller command . Error: ", exc);
                        }
                        break;
                    }
                 case (int) LightAgentConstants.Command.CheckWindowsPendingRebootStatus:
                    {
                        // The pending reboot check is called with a null argument.
                        PatchAgentFactory.Instance().CheckPatchNowRebootRequired(null);
                        break;
                    }
                case (int)LightAgentConstants.Command.SiteSecurity:
                    {
                        // Site Security Scan is refused in OML mode. In the other mode it runs
                        // only while security assessment enrollment is on. Patch Security below
                        // applies only the enrollment check.
                        if (OMHelpers.IsOML())
                        {
                            logger.Info("Site Security Scan is turnoed off for DM");
                            break;
                        }

                        if (EnrollmentManager.Instance().GetSecurityAssessmentEnrollmentStatus().bEnrolled)
                        {
                            SiteSecurityScanManager.Instance().StartSiteSecurityScan();
                        }
                        else
                        {
                            logger.Info("Site Security Scan is disabled.");
                        }
                        break;
                    }
                case (int) LightAgentConstants.Command.PatchSecurity:
                    {
                        if (EnrollmentManager.Instance().GetSecurityAssessmentEnrollmentStatus().bEnrolled)
                        {
                            PatchSecurityScanManager.Instance().RunPatchSecurityScan();
                        }
                        else
                        {
                            logger.Info("Patch Security Scan is disabled.");
                        }
                        break;
                    }
                case (int)LightAgentConstants.Command.ToggleSecurityAssessmentEnrollmentStatus:
                    {
                        // Flips enrollment by saving a new status object that carries the inverse
                        // of the current bEnrolled value.
                        EnrollmentStatus currentStatus = EnrollmentManager.Instance().GetSecurityAssessmentEnrollmentStatus();
                        EnrollmentStatus updatedStatus = new EnrollmentStatus();
                        updatedStatus.bEnrolled = !currentStatus.bEnrolled;

                        EnrollmentManager.Instance().UpdateSecurityAssessmentEnrollmentStatus(updatedStatus);
                        break;
                    }
                case (int)LightAgentConstants.Command.ASMPatchStatusReportToSC:
                {
                    // Both ASM report commands send at once only when the report manager says it
                    // is initialized. Otherwise they log, and the command has to be sent again
                    // later.
                    ASMPatchStatusReportManager patchStatusReportMgr = ASMPatchStatusReportManager.Instance();
                    if (patchStatusReportMgr.IsInitialized)
                    {
                        patchStatusReportMgr.SendASMPatchDataToSCNow();
                    }
                    else
                    {
                        logger.Info("ASM Patch Status Report Manager is not initialized yet. Try again later");
                    }
                    break;
                }
                case (int)LightAgentConstants.Command.ASMPatchAgentDataReportToSC:
                {
                    ASMPatchStatusReportManager patchStatusReportMgr = ASMPatchStatusReportManager.Instance();
                    if (patchStatusReportMgr.IsInitialized)
                    {
                        patchStatusReportMgr.SendASMPatchDeviceDataToSCNow();
                    }
                    else
                    {
                        logger.Info("ASM Patch Status Report Manager is not initialized yet. Try again later");
                    }
                    break;
                }
                case (int)LightAgentConstants.Command.PTBSAgentVersionCheck:
                {
                    // The PTBS, IBU, Defender settings and BitLocker commands each hand straight
                    // to their manager singleton's trigger method.
                    PTBSManager.Instance().TriggerPTBSSelfUpgradeCheck();
                    break;
                }
                case (int)LightAgentConstants.Command.IBUAgentDeployment:
                {
                    IBUDeploymentManager.Instance().TriggerIBUAgentDeploymentNow();
                    break;
                }
                case (int)LightAgentConstants.Command.IBUDeploymentStatusReport:
                {
                    IBUDeploymentStatusReportManager.Instance().TriggerIBUDeploymentStatusReportNow();
                    break;
                }
                case (int)LightAgentConstants.Command.MicrosoftDefenderSettingsManagement:
                {
                    DefenderManager.Instance().UpdateMicrosoftDefenderSettingsNow();
                    break;
                }
                case (int)LightAgentConstants.Command.MicrosoftDefenderStatusCollection:
                {
                    // A new status monitoring component is created for each command rather than
                    // taken from a singleton.
                    MicrosoftDefenderStatusMonitoringComponent microsoftDefenderStatusMonitoringComponent = new MicrosoftDefenderStatusMonitoringComponent();
                    microsoftDefenderStatusMonitoringComponent.StartStatusCollectionNow();
                    break;
                }
                case (int)LightAgentConstants.Command.BitLockerSettingsManagement:
                {
                    BitLockerManager.Instance().SendBitLockerSettingsToSC();
                    break;
                }
                case (int)LightAgentConstants.Command.OpenPortScan:
                    {
                        // Toggles the open port scan enabled flag in the same way as enrollment.
                        // It does not run a scan.
                        OpenPortEnabledStatus currentStatus = OpenPortScanManager.Instance().GetOpenPortEnabledStatus();
                        OpenPortEnabledStatus updatedStatus = new OpenPortEnabledStatus();
                        updatedStatus.Enabled = !currentStatus.Enabled;

                        OpenPortScanManager.Instance().UpdateOpenPortEnabledStatus(updatedStatus);
                        break;
                    }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null unless something assigns it, and in that case only the base
            // class is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ServiceName identifies the service to the control manager. CanHandleSessionChangeEvent
        /// lets the service receive session change notifications.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanHandleSessionChangeEvent = true;
            this.ServiceName = "MWExpertSystem";
        }
    }
}

/*
 * Starts the per-user tray process and hosts the desktop WCF service. It first sets log4net's path
 * and file name, then loads the log4net configuration. It checks the configured role and reloads
 * configuration, and exits with -1 if the role is Shutdown or the reload fails. In the Desktop
 * role it acts on the command-line switches, which may kill other instances and exit, and then
 * opens an OMDesktopService host on a per-session address. It ends by running a WinForms message
 * loop on a DesktopContext with no main form. The static host reference is shared by startup, the
 * host event handlers and the ApplicationExit handler, which closes the host.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows.Forms;

using log4net;
using log4net.Config;

namespace LANRITOR.OM.Desktop
{
    [ServiceBehavior(UseSynchronizationContext = false)]
    internal static class OMDesktop
    {
        /// <summary>
        /// One logger named after the declaring type, shared by every method here.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger
        (
            MethodBase.GetCurrentMethod().DeclaringType
        );

        [STAThreadAttribute]
        static void Main(string[] args)
        {
            // Runs before logging is configured, so a debugger can be attached from the very first
            // step.
            if (Properties.Settings.Default.Debug) Debugger.Launch();

            // Both global properties are set before ConfigureAndWatch reads the config file.
            // Log4NetPath reads InstallDir before ReLoadConfigurationInfo has run.
            log4net.GlobalContext.Properties["LogPath"
                ] = Log4NetPath();
            // The user name makes the log file per user, e.g. user "user1" writes
            // "omdesktop_user1.log".
            log4net.GlobalContext.Properties["LogName"
                ] = "omdesktop_" + Environment.UserName + ".log";

            // Load log4net configuration
            XmlConfigurator.ConfigureAndWatch
            (
                new FileInfo
                (
                    new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath + ".config"
                )
            );

            logger.InfoFormat("OMDesktop start ------------------------");
            logger.InfoFormat("Try and remove any residual notifyicons");
            NativeMethods.RefreshSystemTay();

            // The role is checked before the configuration reload. This exit only logs a warning
            // and shows no message box.
            if (ConfigurationManager.Instance.Role == OMRole.Shutdown)
            {
                logger.Warn("application started in Tray mode but DM is installed");
                Environment.Exit(-1);
            }

            // A failed reload is reported to the user in a message box before exiting with -1.
            if (!ConfigurationManager.Instance.ReLoadConfigurationInfo())
            {
                MessageBox.Show("Fatal Application configuration error.", "OMDesktop Start Up",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                Environment.Exit(-1);
            }

            // Only the Desktop role handles switches and hosts the service. Other roles go
            // straight to the message loop with no host.
            if (ConfigurationManager.Instance.Role == OMRole.Desktop)
            {
                ExecuteParamters(args);
                StartIOMDesktop();
            }

            // Registered before Application.Run, so the host is closed when the message loop ends.
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

            // Specify use of a UI which renders in line with Windows XP UI guidelines.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Creating the context on this thread before Run keeps its UI objects on the thread
            // that runs the message loop.
            DesktopContext context = new DesktopContext();
            Thread.CurrentThread.Name = "OMDesktopUI";

            // Run application message loop without a form.
            Application.Run(context);
        }

        /// <summary>
        /// Set by StartIOMDesktop, cleared by OnClosed and read by the ApplicationExit handler. It
        /// is null when no host exists.
        /// </summary>
        private static ServiceHost m_desktopService = null;

        /// <summary>
        /// Handles no arguments or "/l" as a login, and the two stop switches. The comparisons are
        /// exact and case-sensitive. Any other argument list falls through and the service is still
        /// hosted. Both stop switches exit with 1, so they never reach StartIOMDesktop.
        /// </summary>
        private static void ExecuteParamters(string[] args)
        {
            // The login path kills other instances in the same session only, then signals the
            // change.
            if (args.Length == 0 || (args.Length == 1 && args[0].Equals("/l")))
            {
                logger.InfoFormat("OMDesktop: login");

                // terminateOtherOMDesktops is necessary to workaround the mac client issue
                // where the client logout does not fire an OnSessionChange notification.
                TerminateOtherOMDesktops(false);
                OMDesktopServiceControl.SignalMWExpertSystem();
                logger.InfoFormat("Signal MWExpertSystem there is a change in number of OMdesktop servers");
            }
            else if (args.Length == 1 && args[0].Equals("/stop_mysession_services"))
            {
                logger.InfoFormat("\n" + "OMDesktop: /stop_mysession_services");
                OMDesktopServiceControl.StopMWApplications();
                TerminateOtherOMDesktops(false);
                Environment.Exit(1);
            }
            else if (args.Length == 1 && args[0].Equals("/stop_allsessions_services"))
            {
                // Unlike the session switch, this kills instances in every session.
                logger.InfoFormat("\n" + "OMDesktop: /stop_allsessions_services");
                OMDesktopServiceControl.StopMWApplications();
                TerminateOtherOMDesktops(true);
                Environment.Exit(1);
            }
        }
        private static void StartIOMDesktop()
        {
            try
            {
                string address = null; // address for wcf
                int sessionId = Process.GetCurrentProcess().SessionId;
                // Create a ServiceHost for the OMDesktopService type.
                m_desktopService = new ServiceHost(typeof(OMDesktopService));
                // The binding name must match exactly. Any other value, including a different
                // case, takes the unsupported branch.
                if (string.Equals(Properties.Settings.Default.wcfBinding, "netTcpBinding"))
                {
                    address = string.Format("net.tcp://{0}:{1}/OMDesktopService",
                        Properties.Settings.Default.wcfIPAddress,
                        (Properties.Settings.Default.wcfTcpBasePort + Process.GetCurrentProcess().SessionId));
                    m_desktopService.AddServiceEndpoint(typeof(IOMDesktopService), new NetTcpBinding(), address);
                    // The metadata endpoint exists only for the TCP binding; the named-pipe setup
                    // adds none. Mono's net.tcp cannot share one port between two endpoints, so there
                    // it has none either.
                    if (Type.GetType("Mono.Runtime") == null)
                    m_desktopService.AddServiceEndpoint(typeof(IMetadataExchange), MetadataExchangeBindings.CreateMexTcpBinding(), address + "/mex");
                }
                else if (string.Equals(Properties.Settings.Default.wcfBinding, "netPipeBinding"))
                {

                    // The session id is appended to a fixed pipe name, e.g. session 3 gives
                    // "<prefix>-3", so each session listens on its own pipe.
                    address = string.Format("{0}-{1}", "net.pipe://127.0.0.1/A1762291-2A34-440A-A6D3-F8663332865D", sessionId);
                    m_desktopService.AddServiceEndpoint(typeof(IOMDesktopService), new NetNamedPipeBinding(), address);
                }
                else
                {
                    // The host has been created but is never opened before the process exits.
                    logger.ErrorFormat("{0} binding is not supported", Properties.Settings.Default.wcfBinding);
                    Environment.Exit(-1);
                }

                ServiceHost desktopService = m_desktopService;
                // The handlers are attached before Open, so the Opening and Opened transitions are
                // logged.
                desktopService.Opening += new EventHandler(OnOpening);
                desktopService.Opened += new EventHandler(OnOpened);
                desktopService.Faulted += new EventHandler(OnFaulted);
                desktopService.Closing += new EventHandler(OnClosing);
                desktopService.Closed += new EventHandler(OnClosed);

                // Endpoint details are only gathered when debug logging is on.
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("\t Service({0}) type({1}) configuration({2})",
                        m_desktopService.Description.Name,
                        m_desktopService.Description.ServiceType,
                        m_desktopService.Description.ConfigurationName);
                    logger.Debug("\t\tBase Addresses");
                    foreach (Uri addr in m_desktopService.BaseAddresses)
                    {
                        logger.InfoFormat("\t\tbaseaddress({0})",
                            addr.ToString());
                    }
                    logger.Debug("\t\tEnd Points");
                    foreach (ServiceEndpoint epoint in m_desktopService.Description.Endpoints)
                    {
                        logger.DebugFormat("\t\tname({0}) address({1})",
                            epoint.Name,
                            epoint.Address);
                    }
                }

                // Start the Service.
                m_desktopService.Open();
            }
            catch (Exception ex)
            {
                // Any failure while building or opening the host ends startup, so the message loop
                // never runs without the service.
                logger.ErrorFormat("Unhandled exception: {0}",
                    ex);
                // No message loop runs yet, so the host is aborted if it was created and the
                // process exits.
                if (m_desktopService != null) m_desktopService.Abort();
                Environment.Exit(-1);
            }
        }
        private static void OnClosing(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("AWCF Closing: tid({0}) ",
                    Thread.CurrentThread.ManagedThreadId);
            }
        }
        private static void OnClosed(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("WCF Closed: tid({0}) ",
                    Thread.CurrentThread.ManagedThreadId);
            }
            // Clearing the reference stops the ApplicationExit handler from closing an already
            // closed host.
            m_desktopService = null;
        }
        private static void OnFaulted(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("WCF Faulted: tid({0}) ",
                    Thread.CurrentThread.ManagedThreadId);
            }
        }
        private static void OnOpening(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("WCF Opening: tid({0}) ",
                    Thread.CurrentThread.ManagedThreadId);
            }
        }
        private static void OnOpened(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("WCF Opened: tid({0}) ",
                    Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Runs when the message loop ends. It leaves the host in place if OnClosed has already
        /// cleared it.
        /// </summary>
        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            logger.InfoFormat("Application_ApplicationExit: {0}",
                e.ToString());

            // A faulted host cannot be closed, so it is aborted instead.
            if (m_desktopService != null)
            {
                if (m_desktopService.State == CommunicationState.Faulted) m_desktopService.Abort();
                else m_desktopService.Close();
            }
        }
        /// <summary>
        /// Returns "&lt;InstallDir&gt;\Logs" if that folder exists, otherwise the local application
        /// data folder. It never creates a folder.
        /// </summary>
        private static string Log4NetPath()
        {
            string path = Path.Combine(ConfigurationManager.Instance.InstallDir, "Logs");
            if (!Directory.Exists(path))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            return path;
        }
        /// <summary>
        /// Finds processes by the name "OMDesktop" and never kills the current one. With
        /// allSessions false, only processes in the caller's session are killed.
        /// </summary>
        private static void TerminateOtherOMDesktops(bool allSessions)
        {
            foreach (Process p in Process.GetProcessesByName("OMDesktop"))
            {
                if (p.Id != Process.GetCurrentProcess().Id)
                {
                    if (allSessions || p.SessionId == Process.GetCurrentProcess().SessionId)
                    {
                        try
                        {
                            // Kill does not wait for the process to exit.
                            p.Kill();
                            logger.InfoFormat("TerminateOtherOMDesktops: process({0}) session({1})",
                                p.Id,
                                p.SessionId);
                        }
                        catch (Win32Exception wex)
                        {
                            // A process that cannot be killed is logged as an error and the loop
                            // continues with the next process.
                            logger.ErrorFormat("TerminateOtherOMDesktops: process({0}) session({1}) wex({2})",
                                p.Id,
                                p.SessionId,
                                wex);
                        }
                        catch (InvalidOperationException ioex)
                        {
                            // Kill throws InvalidOperationException when the process has already
                            // exited; that case is only logged as a warning.
                            logger.WarnFormat("TerminateOtherOMDesktops: process({0}) session({1}) ioex({2})",
                                p.Id,
                                p.SessionId,
                                ioex.Message);
                        }
                    }
                }
            }
        }
    }
}

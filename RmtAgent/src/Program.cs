/*
 * Starts a remote-control agent process and keeps it alive until a transfer ends. It first kills
 * any other RmtAgent processes, then configures logging and reads two arguments: a server Guid and
 * a messaging URL. It installs an RmtAdminProxy for that URL, starts the hosted servers and
 * initializes the command poller and the session request manager in that order. It then runs a
 * message loop: when a transfer starts, polling stops on a background thread; when the transfer
 * stops, the loop exits and Main returns.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using log4net;
using log4net.Config;
using Midalin.MW.RemoteControlServer.Business;
using LANRITOR.Common;
using System.Windows.Forms;

namespace LANRITOR.ManagementTools.Server.Agent
{
    class Program
    {
        private static log4net.ILog logger = null;

        static void Main(string[] args)
        {
            try
            {
                bool isInNonMIDALIN = true;

                // Runs before log4net is configured, so anything it reports goes only to the
                // console.
                KillAllRmtAgentsButMe();

                XmlConfigurator.Configure();
                logger = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
                
                logger.Info("Starting RmtAgent...");

                // With fewer than two arguments Main returns at once and the process ends without
                // starting any server.
                if (args.Length < 2)
                {
                    logger.Error("RA Server Guid and SC Messaging URL are required.");
                    return;
                }

                // A malformed Guid throws here; the outer catch logs it and the process ends.
                var raServerGuid = new Guid(args[0]);
                var externalSCMessagingUrl = args[1];

                var webTools = new WebTools();

                // Failing to force TLS 1.2 is not fatal: startup continues with whatever protocol
                // ServicePointManager already holds.
                if (!webTools.TrySetSecurityProtocolForScMessaging(new Uri(externalSCMessagingUrl), System.Net.SecurityProtocolType.Tls12))
                {
                    logger.Warn(string.Format("Main(). Unable to set the security protocol {0}", System.Net.SecurityProtocolType.Tls12));
                    logger.Warn(string.Format("Main(). System default security protocol \"{0}\" will be used.", System.Net.ServicePointManager.SecurityProtocol));
                }

                // Set before the servers start and the poller is initialized, so everything after
                // this line sees this proxy as AdminProxy.CurrentAdminProxy.
                LANRITOR.Business.Administration.Common.AdminProxy.CurrentAdminProxy = new RmtAdminProxy(externalSCMessagingUrl);

                ServicesHostController servicesHostController = new ServicesHostController();
                servicesHostController.StartAllServers();

                FastCommandPoller.Instance.Initialize(raServerGuid, isInNonMIDALIN);
                // Takes the poller just initialized, so FastCommandPoller must be set up first.
                RmtSessionRequestManager.Instance.Initialize(FastCommandPoller.Instance);

                RmtSessionRequestManager.Instance.HttpTransferStarted += Instance_HttpTransferStarted;
                RmtSessionRequestManager.Instance.HttpTransferStopped += Instance_HttpTransferStopped;

                // With no form, this loop runs until Application.Exit is called from
                // Instance_HttpTransferStopped.
                Application.Run();
            }
            catch (Exception ex)
            {
                // The logger is still null if the failure came before logging was configured, so
                // the console line below is then the only record.
                if (logger != null)
                    logger.Error("Error starting RmtAgent.", ex);

                Console.WriteLine(ex.ToString());
            }
        }

        static void Instance_HttpTransferStarted(object sender, EventArgs e)
        {
            // Stopping the poller on its own thread lets the event handler return without waiting;
            // as a background thread it cannot keep the process alive.
            Thread t = new Thread(StopPolling);
            t.IsBackground = true;
            t.Start();
        }

        static void Instance_HttpTransferStopped(object sender, EventArgs e)
        {
            // Ends Application.Run, which lets Main return and the process exit.
            Application.Exit();
        }

        private static void StopPolling()
        {
            FastCommandPoller.Instance.StopListening();
        }

        /// <summary>
        /// Matches by process name only, so any process named RmtAgent other than this one is
        /// killed; a failure to kill one does not stop the rest.
        /// </summary>
        private static void KillAllRmtAgentsButMe()
        {
            try
            {
                int currentId = Process.GetCurrentProcess().Id;

                foreach (Process p in Process.GetProcessesByName("RmtAgent"))
                {
                    // Skips the current process so the agent does not kill itself.
                    if (p.Id != currentId)
                    {
                        Console.WriteLine("Killing process ID: {0}", p.Id);
                        try
                        {
                            p.Kill();
                        }
                        catch (Exception killEx)
                        {
                            Console.WriteLine("Cannot kill RmtAgent from previous session. {0}", killEx);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("Cannot kill RmtAgent from previous session. {0}", ex);
            }
        }
    }
}

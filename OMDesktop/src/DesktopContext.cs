using System;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;
using LANRITOR.OM.Desktop.Configuration;

namespace LANRITOR.OM.Desktop
{
    /// <summary>
    /// The message loop's context: it makes the tray form and the consent form on the UI thread and
    /// holds what OMDesktopService needs to reach them from its WCF threads.
    /// </summary>
    internal class DesktopContext : ApplicationContext
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string SupportAssistantInstallKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Level Platforms\Managed Workplace\Support Assistant\Install";

        public static volatile bool SessionLocked = false;
        public static bool IsAdministrator;
        public static bool IsElevated;
        public static bool IsServer;
        public static ManualResetEvent UserConsentEvent = new ManualResetEvent(false);
        public static DesktopForm m_desktopForm;
        public static SynchronizationContext m_uiSyncContext;
        public static UserConsentForm m_userconsentForm;

        private RegistryMonitor m_registryMonitor;

        public DesktopContext()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            // Under UAC the administrators group counts only in an elevated token.
            IsElevated = principal.IsInRole(WindowsBuiltInRole.Administrator);
            IsAdministrator = IsElevated;
            object productType = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions", "ProductType", null);
            IsServer = "ServerNT".Equals(productType) || "LanmanNT".Equals(productType);

            m_desktopForm = new DesktopForm();
            m_userconsentForm = new UserConsentForm();
            m_userconsentForm.UserConsentEvent = UserConsentEvent;
            // The first control made on this thread installed the Windows Forms context.
            m_uiSyncContext = SynchronizationContext.Current;
            m_desktopForm.FormClosed += delegate { ExitThread(); };

            SystemEvents.SessionSwitch += OnSessionSwitch;

            // The Support Assistant's CheckWithSc flag, set by its service, asks the tray to fetch its profile.
            if (ConfigurationManager.Instance.Role == OMRole.Tray)
            {
                m_registryMonitor = new RegistryMonitor(SupportAssistantInstallKey, TimeSpan.FromSeconds(5));
                m_registryMonitor.RegChanged += delegate { m_desktopForm.CheckWithSC = ConfigurationManager.Instance.GetCheckWithSc(); };
                m_registryMonitor.Start();
            }

            logger.InfoFormat("DesktopContext: administrator({0}) server({1}) role({2})", IsAdministrator, IsServer, ConfigurationManager.Instance.Role);
        }

        private static void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock) SessionLocked = true;
            if (e.Reason == SessionSwitchReason.SessionUnlock) SessionLocked = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                SystemEvents.SessionSwitch -= OnSessionSwitch;
                if (m_registryMonitor != null) m_registryMonitor.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

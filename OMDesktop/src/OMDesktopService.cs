namespace LANRITOR.OM.Desktop
{
    using System.Reflection;
    using System.ServiceModel;
    using System.Threading;
    using System.Windows.Forms;
    using System.Security;

    using log4net;

    /// <summary>
    /// Multiple concurrency lets a consent call block on its wait without stopping status updates.
    /// All UI work is marshalled to the UI thread.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class OMDesktopService : IOMDesktopService
    {
        private static readonly ILog logger = LogManager.GetLogger
        (
            MethodBase.GetCurrentMethod().DeclaringType
        );

        private static readonly object consentLock = new object();

        /// <summary>
        /// Show UI for user consent
        /// </summary>
        /// <param name="ucc">User consent credentials provided by omserver</param>
        /// <returns>Yes or No</returns>
        public AllowDenyResult GetUserConsent(UserConsentCredentials ucc)
        {
            // ucc is dereferenced here only when debug logging is on; a null ucc is then passed on
            // to the form unchecked.
            if (logger.IsDebugEnabled) {

                logger.DebugFormat("{0}: tid({1}) started - nounce({2}) source({3}) sessionlocked({4})",
                    "GetUserConsent",
                    Thread.CurrentThread.ManagedThreadId,
                    ucc.Nounce,
                    ucc.Address,
                    DesktopContext.SessionLocked.ToString());
            }

            AllowDenyResult result = AllowDenyResult.No;

            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "GetUserConsent";

            // Don't show the form if the user's desktop is not
            // written to the console
            if (DesktopContext.SessionLocked)
            {
                // With the session locked no one can answer, so the call returns Ignored at once
                // rather than No.
                return AllowDenyResult.Ignored;
            }

            if (DesktopContext.m_userconsentForm == null)
            {
                logger.ErrorFormat("GetUserConsent: tid({0}) no UI form", 
                    Thread.CurrentThread.ManagedThreadId);
                return AllowDenyResult.NOTSUPPORTED;
            }

            // Send blocks until the form has been shown on the UI thread. The answer is then
            // awaited separately on the event.
            lock (consentLock)
            {
            DesktopContext.m_uiSyncContext.Send
            (
                new SendOrPostCallback( DesktopContext.m_userconsentForm.GetUserConsent ),
                ucc
            );

            // Waits without a timeout, so this WCF call is held until the user answers.
            DesktopContext.UserConsentEvent.WaitOne();

            // The result is read from the shared form; consent requests are taken one at a time
            // so each reads its own answer.
            result = DesktopContext.m_userconsentForm.Allowdeny;
            }

            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("{0}: tid({1}) finished result({2})",
                    "GetUserConsent",
                    Thread.CurrentThread.ManagedThreadId,
                    result.ToString());
            }

            return result;
        }

        // The wcfTcpBinding called this service across machine boundaries
        // for some  reason. The net.pipe:://127.0.0.1 doesn't not do that
        // so we need this method here so there is a binding for the service
        // that supports this call.
        public bool IsOnline()
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("IsOnline: tid({0})",
                    Thread.CurrentThread.ManagedThreadId);
            }
            return true;
        }

        /// <summary>
        /// Send omStatus information to show in form notifyicon
        /// </summary>
        /// <param name="omStatus"></param>
        public void OmStatus(OMLSTATUS omStatus)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("SendOmStatus: tid({0}) status({1})",
                    Thread.CurrentThread.ManagedThreadId,
                    omStatus);
            }

            // Renames the pooled WCF thread, which is only for logging.
            if (Thread.CurrentThread.Name == null)
                Thread.CurrentThread.Name = "SendOmStatus";

            // The desktop is not visible so tell the caller there isn't anything to update
            // state
            if (DesktopContext.m_desktopForm == null)
            {
                logger.ErrorFormat("OmStatus: tid({0}) no notifyicon form",
                    Thread.CurrentThread.ManagedThreadId);
                return;
            }

            // Post does not wait, so the caller returns before the notify icon is updated.
            DesktopContext.m_uiSyncContext.Post
            (
                new SendOrPostCallback(DesktopContext.m_desktopForm.UpdateOmStatus),
                omStatus
            );
        }
    }
}

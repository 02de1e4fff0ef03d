namespace LANRITOR.OM.Desktop
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Threading;
    using System.Windows.Forms;

    using log4net;

    /// <summary>
    /// The patch and reboot notifications (IWUANotifier) the service asks through DesktopReporter:
    /// each shows a prompt on the UI thread and waits for the user's answer; CancelPatchNotifications
    /// closes the prompts still open (in the other sessions once one session has answered).
    /// </summary>
    public partial class OMDesktopService
    {
        private static readonly ResourceManager m_resMgr = new ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource", Assembly.GetExecutingAssembly());
        private static readonly List<Form> m_prompts = new List<Form>();

        public WUANotifierResult_SelectedPatches RequestPermission(WUANotificationInfo info)
        {
            string text = m_resMgr.GetString(info.infoType == WUAInfoType.Download ? "omPatchDownloadStr" : "omPatchInstallStr");
            return new WUANotifierResult_SelectedPatches { wuaNotifierResult = Prompt("RequestPermission", text, true) };
        }

        public void SubmitProgress(WUAProgressInfo info)
        {
            logger.InfoFormat("SubmitProgress: tid({0}) type({1})", Thread.CurrentThread.ManagedThreadId, info.infoType);
        }

        public WUANotifierResult NotifyRebootRequired()
        {
            return Prompt("NotifyRebootRequired", m_resMgr.GetString("omRebootRequiredStr"), true);
        }

        // The reboot will happen: the user is told, and can only acknowledge.
        public WUANotifierResult NotifyRebootRequiredWithInfo(RebootInfo info)
        {
            return Prompt("NotifyRebootRequiredWithInfo", m_resMgr.GetString("omRebootForcedStr"), false);
        }

        public void CancelPatchNotifications()
        {
            logger.InfoFormat("CancelPatchNotifications: tid({0})", Thread.CurrentThread.ManagedThreadId);
            Form[] open;
            lock (m_prompts)
            {
                open = m_prompts.ToArray();
            }
            if (open.Length > 0 && DesktopContext.m_uiSyncContext != null)
            {
                DesktopContext.m_uiSyncContext.Post(delegate { foreach (Form f in open) f.Close(); }, null);
            }
        }

        /// <summary>
        /// Shows the prompt and blocks until it is answered: Ok, or Postpone when the user postpones
        /// or the prompt is closed unanswered. With the session locked no one can answer: Postpone.
        /// </summary>
        private WUANotifierResult Prompt(string operation, string text, bool postpone)
        {
            logger.InfoFormat("{0}: tid({1}) sessionlocked({2})", operation, Thread.CurrentThread.ManagedThreadId, DesktopContext.SessionLocked);
            if (DesktopContext.SessionLocked)
            {
                return WUANotifierResult.Postpone;
            }
            if (DesktopContext.m_uiSyncContext == null)
            {
                return WUANotifierResult.Error;
            }

            WUANotifierResult result = WUANotifierResult.Postpone;
            ManualResetEvent answered = new ManualResetEvent(false);
            DesktopContext.m_uiSyncContext.Send(delegate
            {
                Form form = new Form
                {
                    Text = m_resMgr.GetString("omServiceNameStr"),
                    Name = operation,
                    ClientSize = new Size(380, 130),
                    FormBorderStyle = FormBorderStyle.FixedDialog,
                    MaximizeBox = false,
                    MinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    TopMost = true,
                };
                form.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(356, 70) });
                Button ok = new Button { Text = m_resMgr.GetString("omPatchOkStr"), Location = new Point(200, 92), Size = new Size(80, 26) };
                ok.Click += delegate { result = WUANotifierResult.Ok; form.Close(); };
                form.Controls.Add(ok);
                if (postpone)
                {
                    Button later = new Button { Text = m_resMgr.GetString("omPatchPostponeStr"), Location = new Point(288, 92), Size = new Size(80, 26) };
                    later.Click += delegate { form.Close(); };
                    form.Controls.Add(later);
                }
                else
                {
                    result = WUANotifierResult.Ok;
                    ok.Location = new Point(288, 92);
                }
                form.FormClosed += delegate
                {
                    lock (m_prompts) m_prompts.Remove(form);
                    answered.Set();
                };
                lock (m_prompts) m_prompts.Add(form);
                form.Show();
                form.Activate();
            }, null);

            answered.WaitOne();
            logger.InfoFormat("{0}: tid({1}) result({2})", operation, Thread.CurrentThread.ManagedThreadId, result);
            return result;
        }
    }
}

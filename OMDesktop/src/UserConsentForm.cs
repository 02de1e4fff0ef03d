/*
 * A window that asks the user to allow or deny a request, then reports the answer through the
 * Allowdeny property and a shared ManualResetEvent. GetUserConsent applies the current
 * configuration, starts the countdown timer, resets the event and shows the window centred.
 * Clicking Allow or Deny, letting the timer expire or closing the window each store a result and
 * then set the event, so a waiting thread can read Allowdeny. The event must be assigned through
 * UserConsentEvent before any of these handlers run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;

using log4net;

using LANRITOR.OM.Desktop.Properties;


namespace LANRITOR.OM.Desktop
{
    /// <summary>
    /// UI for OM user consent
    /// </summary>
    public class UserConsentForm : Form
    {
        private ResourceManager m_resMgr;
        private ConfigurationManager m_configuration;
        private string m_userconsentTitle;
        private string m_userconsentText;
        private int m_userconsentDelay;
        /// <summary>
        /// Shared with the caller, who waits on it; it is only reset here, in GetUserConsent, and
        /// set by every outcome handler.
        /// </summary>
        private ManualResetEvent m_userconsentEvent;


        public ManualResetEvent UserConsentEvent
        {
            set { m_userconsentEvent = value;}
        }


        public AllowDenyResult Allowdeny { get { return m_allowdeny; } }
        /// <summary>
        /// Starts as Timeout, so a read of Allowdeny before any handler has run reports a timeout.
        /// </summary>
        private AllowDenyResult m_allowdeny = AllowDenyResult.Timeout;


        /// <summary>
        /// Ctor
        /// </summary>
        public UserConsentForm()
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("UserConsentForm: tid({0})", Thread.CurrentThread.ManagedThreadId);
            }
            InitializeComponent();
            m_resMgr = new ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource", Assembly.GetExecutingAssembly());

            m_userconsentTitle = m_resMgr.GetString("omUserConsentTitleStr");
            m_userconsentText = m_resMgr.GetString("omUserConsentTextStr");
            // Casting to int drops any fractional milliseconds, so a setting of 30.5 ms gives 30.
            m_userconsentDelay = (int)Settings.Default.allowdenyTimeout.TotalMilliseconds;

            // A Windows Forms timer rejects an interval below 1, so a zero timeout setting throws
            // here.
            userconsentTimer.Interval = m_userconsentDelay;

            // defaults
            this.Text = m_userconsentTitle;
            allowdenyTextBox.Text = m_userconsentText;

            // Configured values are applied now when present and applied again on every
            // GetUserConsent call.
            m_configuration = ConfigurationManager.Instance;
            if (m_configuration.HasInfo)
            {
                ApplyConfiguration();
            }
        }


        private void UserConsentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("UserConsentForm_FormClosing: tid({0})", Thread.CurrentThread.ManagedThreadId);
            }

            // fall through default to ignore
            // the user closed the window, leave the event to session timer as is

            m_allowdeny = AllowDenyResult.Ignored;

            // signal, continue while processing user consent for allow or deny
            // this also signals that the window is to close if current status is not timeout anymore
            m_userconsentEvent.Set();
        }


        private void allowButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("allowButton_Click: tid({0})", Thread.CurrentThread.ManagedThreadId);
            }

            // reply user consent allow
            m_allowdeny = AllowDenyResult.Yes;

            // signal, continue while processing user consent for allow or deny
            // this also signals that the window is to close if current status is not timeout anymore
            m_userconsentEvent.Set();

            userconsentTimer.Stop();
            // The window is hidden rather than closed, so the same form can be shown again for the
            // next request.
            Visible = false;
        }


        private void denyButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("denyButton_Click: tid({0})", Thread.CurrentThread.ManagedThreadId);
            }

            // reply user consent deny
            m_allowdeny = AllowDenyResult.No;

            // signal, continue while processing user consent for allow or deny
            // this also signals that the window is to close if current status is not timeout anymore
            m_userconsentEvent.Set();

            userconsentTimer.Stop();
            Visible = false;
        }


        private void userconsentTimer_Tick(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("userconsentTimer_Tick: tid({0})", Thread.CurrentThread.ManagedThreadId);
            }

            // Stopped first so the one-shot timeout cannot fire again while the window is hidden.
            userconsentTimer.Stop();

            // reply user consent timeout
            m_allowdeny = AllowDenyResult.Timeout;

            // signal, continue timeout
            m_userconsentEvent.Set();
            Visible = false;
        }


        private void ApplyConfiguration()
        {
            // A null or empty configured title or text keeps the current value, which starts as
            // the resource string.
            if (!string.IsNullOrEmpty(m_configuration.UserconsentTitle))
            {
                m_userconsentTitle = m_configuration.UserconsentTitle;
            }
            if (!string.IsNullOrEmpty(m_configuration.UserconsentText))
            {
                m_userconsentText = m_configuration.UserconsentText;
            }
            // A zero or negative delay keeps the previous interval; for example, 30 seconds
            // becomes 30000 ms.
            if (m_configuration.UserconsentDelay > 0)
            {
                // interval is in milliseconds, not second
                m_userconsentDelay = m_configuration.UserconsentDelay * 1000;
            }
            userconsentTimer.Interval = m_userconsentDelay;

            // assign to UI
            this.Text = m_userconsentTitle;
            allowdenyTextBox.Text = m_userconsentText;

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ApplyConfiguration: tid({0}) title({1}) text({2}) delay({3})",
                    Thread.CurrentThread.ManagedThreadId, m_userconsentTitle, m_userconsentText, m_userconsentDelay);
            }
        }


        public void GetUserConsent(object obj)
        {
            UserConsentCredentials credentials = obj as UserConsentCredentials;
            if (logger.IsInfoEnabled)
            {
                logger.InfoFormat("GetUserConsent: tid({0}) nounce({1}) source({2}) delay({3})",
                    Thread.CurrentThread.ManagedThreadId, credentials.Nounce, credentials.Address, (int)Settings.Default.allowdenyTimeout.TotalMilliseconds);
            }

            // Reapplied on every request, so configuration changes take effect the next time the
            // window is shown.
            ApplyConfiguration();

            // start allow deny timer
            userconsentTimer.Start();

            // reset the allowdeny op, i.e. to reopen allowdeny window because of the None op
            m_userconsentEvent.Reset();

            allowdenyTextBox.DeselectAll();
            // Centres the window in the working area; for example, a 1920x1040 area and a 400x200
            // window give (760, 420).
            DesktopLocation = new Point((SystemInformation.WorkingArea.Width - Width) / 2,
                                        (SystemInformation.WorkingArea.Height - Height) / 2);

            Show();
            // Brings the window to the foreground so the user sees the request without searching
            // for it.
            Activate();
        }


        #region Data
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion


        protected override void Dispose(bool disposing)
        {
            // The container holds the timer, so disposing it also stops and releases the timer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserConsentForm));
            allowdenyTextBox = new TextBox();
            allowButton = new Button();
            denyButton = new Button();
            userconsentTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // allowdenyTextBox
            // 
            allowdenyTextBox.BorderStyle = BorderStyle.None;
            resources.ApplyResources(allowdenyTextBox, "allowdenyTextBox");
            allowdenyTextBox.Name = "allowdenyTextBox";
            allowdenyTextBox.ReadOnly = true;
            allowdenyTextBox.TabStop = false;
            // 
            // allowButton
            // 
            resources.ApplyResources(allowButton, "allowButton");
            allowButton.Name = "allowButton";
            allowButton.UseVisualStyleBackColor = true;
            allowButton.Click += new EventHandler(allowButton_Click);
            // 
            // denyButton
            // 
            resources.ApplyResources(denyButton, "denyButton");
            denyButton.Name = "denyButton";
            denyButton.UseVisualStyleBackColor = true;
            denyButton.Click += new EventHandler(denyButton_Click);
            // 
            // userconsentTimer
            // 
            userconsentTimer.Tick += new EventHandler(userconsentTimer_Tick);
            // 
            // UserConsentForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(denyButton);
            Controls.Add(allowButton);
            Controls.Add(allowdenyTextBox);
            Name = "UserConsentForm";
            FormClosing += new FormClosingEventHandler(UserConsentForm_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }

        private System.Windows.Forms.TextBox allowdenyTextBox;
        private System.Windows.Forms.Button allowButton;
        private System.Windows.Forms.Button denyButton;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer userconsentTimer;
        #endregion
    }
}

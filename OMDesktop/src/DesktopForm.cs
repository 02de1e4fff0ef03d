/*
 * Drives a form kept out of the taskbar that shows the monitored service's state through a notify
 * icon, tooltip, balloon and a context menu built from configuration. The constructor loads
 * embedded defaults, applies ConfigurationManager data and starts a watchdog timer. Status values
 * arrive through UpdateOmStatus, and the timer tick falls back to a process check when none has
 * come within the heartbeat period; both paths set flags in shared fields and call RefreshStatus,
 * which turns those flags into the icon and texts. Menu clicks open URLs or mail, submit tickets,
 * or relaunch the executable with a stop option. The tick can also poll the SC for a tray profile,
 * backing off between failed attempts, and unpack a returned profile with 7-Zip.
 */
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;

using LANRITOR.Business.Administration.Common.SupportAssistant;
using LANRITOR.OM.Desktop.Wcf;
using LANRITOR.PSAFramework;
using log4net;
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Configuration;
using System.IO;
using System.ServiceProcess;


namespace LANRITOR.OM.Desktop
{
    public partial class DesktopForm : Form
    {
        /// <summary>
        /// Most log calls check IsDebugEnabled first, so their formatted arguments are built only
        /// when debug logging is on.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Read as 1 or 0. When a watchdog tick sees 1 it reloads the configuration, reruns
        /// InitializeApp and writes 0 back. Writes go through Interlocked.Exchange; reads are plain
        /// field reads.
        /// </summary>
        private int m_configurationHasChanged = 0;
        public int ConfigurationHasChanged
        {
            get { return m_configurationHasChanged; }
            set { System.Threading.Interlocked.Exchange(ref m_configurationHasChanged, value); }
        }

        /// <summary>
        /// When this is 1, every watchdog tick calls GoCheckWithSC. InitializeApp loads it from
        /// configuration, and it is set to 0 here and in configuration once a profile has been
        /// unpacked.
        /// </summary>
        private int m_checkWithSC = 0;
        public int CheckWithSC
        {
            get { return m_checkWithSC; }
            set { System.Threading.Interlocked.Exchange(ref m_checkWithSC, value); }
        }

        /// <summary>
        /// Null until RefreshStatus has run its non-startup path outside the Tray role, which sets
        /// the onsite or offsite text.
        /// </summary>
        public string LocationStatusMessage
        {
            get { return m_omlOnsiteMessage; }
        }

        /// <summary>
        /// Both flags are read from settings once, when the form is built. The tick uses them to
        /// decide whether to trim the working set and whether to log its size.
        /// </summary>
        private bool m_emptyWorkingSet = Properties.Settings.Default.emptyWorkingSet;
        private bool m_workingsetTrace = Properties.Settings.Default.workingSetTrace;
        /// <summary>
        /// Both times are taken at construction. The watchdog compares them to tell whether a
        /// status has arrived since startup, and it compares the heartbeat time with the current
        /// time to detect missed pulses.
        /// </summary>
        private DateTime m_startTime = DateTime.Now;
        private DateTime m_lastHeartbeat = DateTime.Now;
        private bool m_statusEnabled = false;
        private System.Threading.ManualResetEvent m_allowdenyEvent = new System.Threading.ManualResetEvent(false);
        private ResourceManager m_resMgr;
        private StatusForm m_statusForm = null;
        private ConfigurationManager m_configuration;
        private string m_omServiceName;
        private Icon m_happyNotifyIcon;
        private Icon m_sadNotifyIcon;
        private string m_defaultToolTip;
        private string m_notifyiconTooltip;
        private OMBalloonItem m_rasConnectedBalloonItem;

        /// <summary>
        /// This is the last known state of the monitored service. UpdateOmStatus and the watchdog
        /// tick write these fields, and RefreshStatus reads them to pick the icon. The matching
        /// Message fields hold the resource strings RefreshStatus derived from them, which the
        /// status form shows.
        /// </summary>
        private bool m_omlUp = false;
        private string m_omlStatusMessage;
        private bool m_omlConnectToSC = false;
        private string m_omlConnectToScMessage;
        private bool m_omlOnsite = false;
        private string m_omlOnsiteMessage;
        private bool m_omlRemoteSessionActive = false;  // assume no RAS session is active at this point
        private string m_omlRemoteSessionMessage;
        /// <summary>
        /// m_refreshStatus asks for the icon and texts to be redrawn, and RefreshStatus clears it
        /// at its end. m_refreshBalloon is cleared only at the start of UpdateOmStatus.
        /// </summary>
        private bool m_refreshStatus = false;
        private bool m_refreshBalloon = false;

        /// <summary>
        /// Back-off state for GoCheckWithSC. A value of 1 means no SC attempt has failed since the
        /// last good one. A value of 0 means attempts are skipped until ScAccessCounter is a
        /// multiple of ScAccessModulo.
        /// </summary>
        private int m_scAccessIsGood = 1;
        public int ScAccessIsGood
        {
            get { return m_scAccessIsGood; }
            set { System.Threading.Interlocked.Exchange(ref m_scAccessIsGood, value); }
        }
        /// <summary>
        /// Sets the spacing of SC attempts after failures. Each failed attempt doubles it, up to
        /// 16: 1, 2, 4, 8, 16.
        /// </summary>
        private int m_scAccessModulo = 1;
        public int ScAccessModulo
        {
            get { return m_scAccessModulo; }
            set { System.Threading.Interlocked.Exchange(ref m_scAccessModulo, value); }
        }
        /// <summary>
        /// Incremented on each skipped call and reset to 1 after each attempt, so the modulo test
        /// decides when the next attempt happens.
        /// </summary>
        private int m_scAccessCounter = 0;
        public int ScAccessCounter
        {
            get { return m_scAccessCounter; }
            set { System.Threading.Interlocked.Exchange(ref m_scAccessCounter, value); }
        }
        public DesktopForm()
        {


            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("DesktopForm ctor:  tid({0}) culture current({1}) ui({2})", System.Threading.Thread.CurrentThread.ManagedThreadId, System.Threading.Thread.CurrentThread.CurrentCulture.EnglishName, System.Threading.Thread.CurrentThread.CurrentUICulture.EnglishName);
            }

            // The resource manager must exist before InitializeApp runs, because
            // LoadDefaultConfiguration and RefreshStatus read strings from it.
            m_resMgr = new ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource", Assembly.GetExecutingAssembly());

            InitializeComponent();

            // InitializeApp uses the controls that InitializeComponent creates, such as the notify
            // icon, the menu strip and the timer.
            InitializeApp();

            // Reading Handle forces the native window to be created, so WndProc can receive
            // session-end messages even if the form is never shown.
            IntPtr handel = this.Handle;
        }

        /// <summary>
        /// Runs at construction and again on each configuration reload from the watchdog tick.
        /// Embedded defaults are loaded first, so a reload starts from the default icons and
        /// tooltip before ApplyConfiguration overrides them.
        /// </summary>
        private void InitializeApp()
        {
            LoadDefaultConfiguration();

            // ApplyConfiguration runs only when the configuration reports HasInfo; otherwise the
            // embedded defaults stay in force.
            m_configuration = ConfigurationManager.Instance;
            if (m_configuration.HasInfo)
            {
                ApplyConfiguration();
            }

            // Hiding is done here because ApplyConfiguration only ever makes the icon visible, and
            // it may not run at all.
            if (!m_configuration.NotifyiconFeature)
            {
                this.omNotifyIcon.Visible = false;
            }

            // We know OML is started at this point so
            this.omNotifyIcon.BalloonTipTitle = m_omServiceName;

            // Passing true makes RefreshStatus show the happy icon and the default tooltip in
            // either role, before any status has been received.
            this.m_refreshStatus = true;
            RefreshStatus(true);

            GetFootprint();

            // The interval comes from a TimeSpan setting, cast to int, so the interval in
            // milliseconds must fit in an int.
            this.omWatchdogTimer.Interval = (int)Properties.Settings.Default.watchdogInterval.TotalMilliseconds;
            this.omWatchdogTimer.Enabled = true;

            // Read last, so the first tick already knows whether to poll the SC.
            CheckWithSC = m_configuration.GetCheckWithSc();
        }

        /// <summary>
        /// Loads the service name, the default tooltip and both embedded icons. A missing resource
        /// name yields a null stream, which the Icon constructor rejects. Any exception in the try
        /// is logged and makes the method return false, and values assigned before the failure stay
        /// set.
        /// </summary>
        private bool LoadDefaultConfiguration()
        {
            Stream iconStream = null;
            this.m_omServiceName = m_resMgr.GetString("omServiceNameStr");
            try
            {
                iconStream = this.GetType().Assembly.GetManifestResourceStream("LANRITOR.OM.Desktop.icons.happy.ico");
                m_happyNotifyIcon = new Icon(iconStream);
                m_defaultToolTip = m_resMgr.GetString("omDefaultToolTipStr");
                iconStream = this.GetType().Assembly.GetManifestResourceStream("LANRITOR.OM.Desktop.icons.sad.ico");
                m_sadNotifyIcon = new Icon(iconStream);
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("LoadDefaultConfiguration: tid({0}) loading embedded icons error({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Does anything only when the notify icon feature is on. Within each list, later matching
        /// items overwrite earlier ones. A DEFAULT tooltip item takes precedence over ServiceName
        /// because it is applied after it.
        /// </summary>
        private bool ApplyConfiguration()
        {
            if (m_configuration.NotifyiconFeature)
            {
                omNotifyIcon.Visible = true;
                if (!string.IsNullOrEmpty(m_configuration.ServiceName))
                {
                    m_defaultToolTip = m_configuration.ServiceName;
                }
                // The menu is rebuilt only when action items exist. With none, the current context
                // menu items stay unchanged.
                if (m_configuration.ActionItems.Count > 0)
                {
                    CreateMenuItems();
                }
                if (m_configuration.BalloonItems.Count > 0)
                {
                    // Keeps the last RAS_CONNECTED item. RefreshStatus copies its title, text and
                    // icon type into the balloon when a remote session is active.
                    foreach (OMBalloonItem balloonItem in m_configuration.BalloonItems)
                    {
                        if (balloonItem.balloonType == OMBalloonType.RAS_CONNECTED)
                        {
                            m_rasConnectedBalloonItem = balloonItem;
                        }
                    }
                }
                if (m_configuration.IconItems.Count > 0)
                {
                    foreach (OMIconItem iconItem in m_configuration.IconItems)
                    {
                        if (iconItem.icontype == OMIconType.HAPPY)
                        {
                            m_happyNotifyIcon = iconItem.icon;
                        }
                        if (iconItem.icontype == OMIconType.SAD)
                        {
                            m_sadNotifyIcon = iconItem.icon;
                        }
                    }
                }
                if (m_configuration.TooltipItems.Count > 0)
                {
                    foreach (OMTooltipItem toolTipItem in m_configuration.TooltipItems)
                    {
                        if (toolTipItem.toolTipType == OMToolTipType.DEFAULT)
                        {
                            m_defaultToolTip = toolTipItem.toolTipText;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// WM_QUERYENDSESSION and WM_ENDSESSION arrive when Windows logs off or shuts down. Closing
        /// the form runs FormClosing, which hides the tray icon and disposes the status form.
        /// base.WndProc still runs afterwards, so the default handling of both messages is kept.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            const uint WM_QUERYENDSESSION = 0x11;
            const uint WM_ENDSESSION = 0x16;

            if (m.Msg == WM_QUERYENDSESSION)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("WndProc: tid({0}) msg({1}) wparm({2}) lparm({3})", System.Threading.Thread.CurrentThread.ManagedThreadId, m.Msg, m.WParam, m.LParam);
                }
                this.Close();
            }

            if (m.Msg == WM_ENDSESSION)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("WndProc: tid({0}) msg({1}) wparm({2}) lparm({3})", System.Threading.Thread.CurrentThread.ManagedThreadId, m.Msg, m.WParam, m.LParam);
                }
                this.Close();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Takes object so a boxed OMLSTATUS can be passed; any other value is logged and ignored.
        /// Each call resets both refresh flags, marks the service up, and updates one state field
        /// from the status. A refresh is requested only when that field changes. Example:
        /// OML_ONSITE while m_omlOnsite is already true and the service is already up leaves
        /// m_refreshStatus false, so nothing is redrawn.
        /// </summary>
        public void UpdateOmStatus(object omStatus)
        {
            if (!(omStatus is OMLSTATUS))
            {
                logger.ErrorFormat("UpdateOmStatus: tid({0}) input parameter is not an OMLStatus", System.Threading.Thread.CurrentThread.ManagedThreadId);
                return;
            }

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("UpdateOmStatus: tid({0}) status({1}) Up({2}) ConnectToSC({3}) Onsite({4}) RemoteActive({5})", System.Threading.Thread.CurrentThread.ManagedThreadId,
                    ((OMLSTATUS)omStatus).ToString(), m_omlUp, m_omlConnectToSC, m_omlOnsite, m_omlRemoteSessionActive);
            }
            m_refreshBalloon = false;
            m_refreshStatus = false;

            // assume it is up because we got this
            if (!m_omlUp)
            {
                m_refreshStatus = true;
            }
            // Any received status counts as proof that the service runs, so OML_STOPPED below is
            // the only way this call leaves it marked down.
            m_omlUp = true;

            OMLSTATUS status = (OMLSTATUS)omStatus;
            switch (status)
            {
                case OMLSTATUS.OML_STOPPED:
                    // m_omlUp was set to true just above, so this branch always requests a
                    // refresh.
                    if (m_omlUp)
                    {
                        m_refreshStatus = true;
                    }
                    m_omlUp = false;
                    break;
                // A RAS connect always refreshes and is the only status that sets
                // m_refreshBalloon, so every connect can show the balloon again.
                case OMLSTATUS.OML_RAS_CONNECTED:
                    m_refreshBalloon = true;
                    m_refreshStatus = true;
                    m_omlRemoteSessionActive = true;
                    break;
                case OMLSTATUS.OML_RAS_DISCONNECTED:
                    if (m_omlRemoteSessionActive)
                    {
                        m_refreshStatus = true;
                    }
                    m_omlRemoteSessionActive = false;
                    break;
                case OMLSTATUS.OML_SC_CONNECTED:
                    if (!m_omlConnectToSC)
                    {
                        m_refreshStatus = true;
                    }
                    m_omlConnectToSC = true;
                    break;
                case OMLSTATUS.OML_SC_NOTCONNECTED:
                    if (m_omlConnectToSC)
                    {
                        m_refreshStatus = true;
                    }
                    m_omlConnectToSC = false;
                    break;
                case OMLSTATUS.OML_ONSITE:
                    if (!m_omlOnsite)
                    {
                        m_refreshStatus = true;
                    }
                    m_omlOnsite = true;
                    break;
                case OMLSTATUS.OML_OFFSITE:
                    if (m_omlOnsite)
                    {
                        m_refreshStatus = true;
                    }
                    m_omlOnsite = false;
                    break;
            }
            // Updated for every valid status. The watchdog probes the process list only when this
            // time is older than the heartbeat setting.
            m_lastHeartbeat = DateTime.Now;

            if (m_refreshStatus)
            {
                RefreshStatus(false);
            }
        }

        // this method is included so we can dynamically establish the status based on 
        private void RefreshStatus(bool onStartup)
        {
            // On startup, and always in the Tray role, only the happy icon and the default tooltip
            // are set; the per-item texts keep their earlier values. In the Desktop role the icon
            // follows the SC connection, and the texts for SC, location, remote session and
            // service state are rebuilt from the current flags.
            if (onStartup || m_configuration.Role == OMRole.Tray)
            {
                omNotifyIcon.Icon = m_happyNotifyIcon;
                m_notifyiconTooltip = TrimNotifyMessage(m_defaultToolTip, "");
            }
            else
            {
                // Losing the SC connection shows the sad icon even when the service itself is up.
                if (m_omlConnectToSC)
                {
                    omNotifyIcon.Icon = m_happyNotifyIcon;
                    m_omlConnectToScMessage = m_resMgr.GetString("omConnectedToScStr");
                }
                else
                {
                    omNotifyIcon.Icon = m_sadNotifyIcon;
                    m_omlConnectToScMessage = m_resMgr.GetString("omNotconnectedToScStr");
                }

                // Now we combine service tips
                if (!m_omlConnectToSC)
                {
                    m_notifyiconTooltip = TrimNotifyMessage(m_defaultToolTip, m_omlConnectToScMessage);
                }
                else
                {
                    // m_omlStatusMessage is assigned further down, so this branch uses the text
                    // from the previous refresh. On the first Desktop refresh that text is null,
                    // and TrimNotifyMessage then returns the service text alone.
                    if (!m_omlUp)
                    {
                        m_notifyiconTooltip = TrimNotifyMessage(m_defaultToolTip, m_omlStatusMessage);
                    }
                    else
                    {
                        m_notifyiconTooltip = TrimNotifyMessage(m_defaultToolTip, "");
                    }
                }

                // Location Item
                if (m_omlOnsite)
                {
                    m_omlOnsiteMessage = m_resMgr.GetString("omOnSiteStr");
                }
                else
                {
                    m_omlOnsiteMessage = m_resMgr.GetString("omOffSiteStr");
                }

                // Remote Connection Item
                if (m_omlRemoteSessionActive)
                {
                    m_omlRemoteSessionMessage = m_resMgr.GetString("omRASActiveStr");
                    // The balloon title, text and icon are only copied here. The balloon is shown
                    // further down, and only when m_refreshBalloon and the notification feature
                    // allow it.
                    if (m_rasConnectedBalloonItem != null)
                    {
                        omNotifyIcon.BalloonTipTitle = m_rasConnectedBalloonItem.balloonTitle;
                        omNotifyIcon.BalloonTipText = m_rasConnectedBalloonItem.balloonText;
                        omNotifyIcon.BalloonTipIcon = m_rasConnectedBalloonItem.balloonIconType;
                    }
                }
                else
                {
                    m_omlRemoteSessionMessage = m_resMgr.GetString("omRASNotActiveStr");
                }

                // OM Status Item
                if (m_omlUp)
                {
                    m_omlStatusMessage = m_resMgr.GetString("omUpStr");
                }
                else
                {
                    m_omlStatusMessage = m_resMgr.GetString("omDwnStr");
                }
            }


            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("RefreshStatus: tid({0}) omlUp({1}) connectToSC({2}) onsite({3}) remoteSessionActive({4})", System.Threading.Thread.CurrentThread.ManagedThreadId, m_omlUp, m_omlConnectToSC, m_omlOnsite, m_omlRemoteSessionActive);
                logger.DebugFormat(" icontip({0}) remotetip({1})", this.m_notifyiconTooltip, this.m_omlRemoteSessionMessage);
            }

            // Every path reaches this assignment, so the tooltip is always replaced by the trimmed
            // text.
            omNotifyIcon.Text = m_notifyiconTooltip;

            // Because m_refreshBalloon is cleared only in UpdateOmStatus, a refresh from the
            // watchdog after an OML_RAS_CONNECTED status also passes this test.
            if (m_refreshBalloon && m_configuration.NotificationFeature && m_rasConnectedBalloonItem != null)
            {
                // The argument is the display time in milliseconds, passed to ShowBalloonTip.
                omNotifyIcon.ShowBalloonTip(30);
            }

            m_refreshStatus = false;
        }

        /// <summary>
        /// Builds tooltip text of at most 63 characters. With no error it is the service text
        /// alone, cut to 62. When the two lengths sum to 61 or less it is "service: error", where
        /// the separator adds two characters. Otherwise it is the error alone, cut to 62. Example:
        /// a 40-character service and a 20-character error join to 62 characters; a 50-character
        /// service with the same error gives just the error. Every path reads service.Length, so
        /// service must not be null.
        /// </summary>
        private string TrimNotifyMessage(string service, string error)
        {
            string trimmed = string.Empty;
            if (string.IsNullOrEmpty(error))
            {
                trimmed = service.Substring(0, Math.Min(service.Length, 62));
            }
            else if (service.Length + error.Length <= 61)
            {
                trimmed = string.Format("{0}: {1}", service, error);
            }
            else
            {
                trimmed = error.Substring(0, Math.Min(error.Length, 62));
            }
            return trimmed;
        }


        /// <summary>
        /// Win32 imports. EmptyWorkingSet asks Windows to remove as many pages as possible from the
        /// given process's working set, and MinimizeFootprint calls it on this process.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool SetProcessWorkingSetSize(IntPtr proc, int min, int max);

        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(IntPtr hwProc);

        /// <summary>
        /// Treats the service as up only when exactly one process has the configured name. Zero or
        /// several matches both count as down and are logged as errors. The watchdog calls this
        /// only after a heartbeat has been missed.
        /// </summary>
        private bool GetOmStatus()
        {
            Process[] omlProcess = Process.GetProcessesByName(LANRITOR.OM.Desktop.Properties.Settings.Default.omMonitoredService);

            if (omlProcess.Length == 1)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("GetOmStatus: tid({0}) name({1}) session({2}) process({3})", System.Threading.Thread.CurrentThread.ManagedThreadId, omlProcess[0].ProcessName, omlProcess[0].SessionId, omlProcess[0].Id);
                }
                return (true);
            }
            else
            {
                logger.ErrorFormat("GetOmStatus: tid({0}) omMonitoredService({1}) OML processes({2})", System.Threading.Thread.CurrentThread.ManagedThreadId, Properties.Settings.Default.omMonitoredService, omlProcess.Length);
                return (false);
            }
        }

        #region delegates
        private void OMDesktopForm_Load(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OMDesktopForm_Load: tid({0})", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Hides the tray icon so it does not stay in the notification area after the form closes,
        /// and releases the status form that double-clicks reuse.
        /// </summary>
        private void OMDesktopForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OMDesktopForm_FormClosing: tid({0})", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
            this.omNotifyIcon.Visible = false;
            if (m_statusForm != null)
            {
                m_statusForm.Dispose();
                m_statusForm = null;
            }
        }

        private void OMDesktopForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("OMDesktopForm_FormClosed: tid({0})", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Trims this process's working set through EmptyWorkingSet. The tick calls it on every run
        /// when the emptyWorkingSet setting is on.
        /// </summary>
        private static void MinimizeFootprint(int smin, int smax)
        {
            System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            EmptyWorkingSet(currentProcess.Handle);
        }

        /// <summary>
        /// Logs the paged, system, virtual and working-set sizes of this process. It reads them
        /// only when debug logging is enabled, so calling it otherwise costs little.
        /// </summary>
        private void GetFootprint()
        {
            if (logger.IsDebugEnabled)
            {
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                logger.DebugFormat("Memory - paged: ({0}) peak({1})", currentProcess.PagedMemorySize64, currentProcess.PeakPagedMemorySize64);
                logger.DebugFormat("Memory system: ({0}) nonepaged({1})", currentProcess.PagedSystemMemorySize64, currentProcess.NonpagedSystemMemorySize64);
                logger.DebugFormat("Memory - virtual: ({0}) peak({1})", currentProcess.VirtualMemorySize64, currentProcess.PeakVirtualMemorySize64);
                logger.DebugFormat("Memory - working set: ({0}) peak({1})", currentProcess.WorkingSet64, currentProcess.PeakWorkingSet64);
            }
        }

        /// <summary>
        /// A Windows Forms timer, so this runs on the UI thread. Each tick does, in order: SC
        /// profile polling, configuration reload, heartbeat checks for the Desktop role, one status
        /// refresh if any step asked for it, and working-set trimming or tracing. Because the
        /// reload comes before the Desktop checks, those checks see the reloaded role.
        /// </summary>
        private void omWatchdogTimer_Tick(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("omWatchdogTimer_Tick: tid({0})", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }

            // In the Tray role, while no profile sync GUID is stored, the SC is polled on every
            // tick. A false result from GoCheckWithSC disables the timer, which stops every later
            // tick and all the checks they would run.
            if (m_configuration.Role == OMRole.Tray)
            {
                if (m_configuration.GetProfileSyncGuid().Equals(System.Guid.Empty))
                {
                    if ((GoCheckWithSC() == false))
                    {
                        logger.Error("Site is no longer active. Disabling timer");
                        this.omWatchdogTimer.Enabled = false;
                    }
                }
            }

            // This poll is separate from the one above, so a Tray-role tick with an empty sync
            // GUID and CheckWithSC at 1 calls GoCheckWithSC twice.
            if (CheckWithSC == 1)
            {
                if ((GoCheckWithSC() == false))
                {
                    logger.Error("Site is no longer active. Disabling timer");
                    this.omWatchdogTimer.Enabled = false;
                }
            }

            // The order matters here. The configuration is read again, then InitializeApp rebuilds
            // the icons, menu and tooltip and rereads CheckWithSC, and only then is the flag
            // cleared.
            if (ConfigurationHasChanged == 1)
            {
                if (logger.IsInfoEnabled)
                {
                    logger.InfoFormat("omWatchdogTimer_Tick: tid({0}) reloading configuration", System.Threading.Thread.CurrentThread.ManagedThreadId);
                }
                m_configuration.ReLoadConfigurationInfo();
                InitializeApp();
                ConfigurationHasChanged = 0;
                this.m_refreshStatus = true;
            }

            // The Desktop role expects status pulses. Until a status arrives more than omHeartBeat
            // after startup, the first check forces a refresh on every tick. Example: with a
            // 60-second heartbeat and only one status, received 10 seconds after start, the gap is
            // 10 seconds, which is below 60, so every tick still refreshes.
            if (m_configuration.Role == OMRole.Desktop)
            {
                // See if we needed to get an initial status
                if (m_lastHeartbeat - m_startTime < Properties.Settings.Default.omHeartBeat)
                {
                    if (logger.IsInfoEnabled)
                    {
                        logger.InfoFormat("omWatchdogTimer_Tick: tid({0}) no MWExpertSystem Status received since startup", System.Threading.Thread.CurrentThread.ManagedThreadId);
                    }
                    m_refreshStatus = true;
                }
                // When no status has arrived for longer than omHeartBeat, the process list
                // decides. One matching process marks the service up. Otherwise it is marked down
                // and the SC connection is cleared as well, which gives the sad icon on the
                // refresh below.
                if (System.DateTime.Now - m_lastHeartbeat > Properties.Settings.Default.omHeartBeat)
                {
                    if (GetOmStatus())
                    {
                        if (!m_omlUp)
                        {
                            m_refreshStatus = true;
                        }
                        m_omlUp = true;
                    }
                    else
                    {
                        if (logger.IsInfoEnabled)
                        {
                            logger.InfoFormat("omWatchdogTimer_Tick: tid({0}) missed MWExpertSystem pulse and MWExpertSystem is down", System.Threading.Thread.CurrentThread.ManagedThreadId);
                        }
                        if (m_omlUp)
                        {
                            m_refreshStatus = true;
                        }
                        m_omlUp = false;
                        m_omlConnectToSC = false;
                    }
                }
            }

            // One refresh covers every change flagged above in this tick.
            if (m_refreshStatus)
            {
                RefreshStatus(false);
            }

            if (m_emptyWorkingSet)
            {
                MinimizeFootprint(-1, -1);
            }

            if (m_workingsetTrace)
            {
                GetFootprint();
            }
        }
        #endregion

        #region NotifyIcon Events
        private void omNotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("omNotifyIcon_BalloonTipClicked: tid({0})", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// A left click opens the same context menu as a right click, by invoking NotifyIcon's
        /// non-public ShowContextMenu through reflection. This depends on that private method
        /// existing in the runtime's NotifyIcon, because GetMethod returns null when it does not.
        /// </summary>
        private void omNotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                typeof(NotifyIcon).GetMethod("ShowContextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this.omNotifyIcon, null);
            }
        }

        /// <summary>
        /// Works only when m_statusEnabled is true. A single StatusForm is created on first use and
        /// reused. Every double-click copies the latest status texts, heartbeat time, role and user
        /// context into it before showing and activating it.
        /// </summary>
        private void omNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("omNotifyIcon_DoubleClick: tid({0})", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }

            if (m_statusEnabled)
            {
                if (m_statusForm == null)
                {
                    m_statusForm = new StatusForm();
                }
                m_statusForm.IsElevated = DesktopContext.IsElevated;
                m_statusForm.IsAdministrator = DesktopContext.IsAdministrator;
                m_statusForm.IsServer = DesktopContext.IsServer;
                m_statusForm.OmStatusMessage = m_omlStatusMessage;
                m_statusForm.ScStatusMessage = m_omlConnectToScMessage;
                m_statusForm.LocationStatusMessage = m_omlOnsiteMessage;
                m_statusForm.RasStatusMessage = m_omlRemoteSessionMessage;
                m_statusForm.LastContacted = m_lastHeartbeat;
                m_statusForm.Role = (m_configuration.Role == OMRole.Desktop) ? "DeskTop" : "Tray";
                m_statusForm.Show();
                m_statusForm.Activate();
            }
            else
            {
                return;
            }
        }
        #endregion

        #region ContextMenu Events

        /// <summary>
        /// Builds a mailto URI from the item's actionData and hands it to ActionBrowser. When the
        /// item asks for the device URL and one is configured, that URL is appended as the message
        /// body.
        /// </summary>
        private void notifyContextMenuStripEmail_Click(object sender, EventArgs e)
        {
            // Each menu item's Tag holds its OMActionItem, set in CreateMenuItems. Every click
            // handler casts the sender's Tag back to read its action data.
            OMActionItem item = (OMActionItem)((ToolStripItem)sender).Tag;
            string mailtoString = string.Empty;

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("notifyContextMenuStripEmail_Click: tid({0}) menu({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, item.actionType);
            }

            // If string does not start with mailto then add mailto to string
            if (item.actionData.StartsWith(@"mailto:"))
            {
                mailtoString = item.actionData;
            }
            else
            {
                mailtoString = @"mailto:" + item.actionData;
            }

            // If there is a device url to add to body of message
            if (item.actionDeviceUrl && ConfigurationManager.Instance.DeviceUrl != null)
            {
                // EscapeDataString percent-encodes the whole URL, including ':' and '/', so it
                // stays inside the body parameter of the mailto URI.
                string eurl = System.Uri.EscapeDataString(m_configuration.DeviceUrl.AbsoluteUri);
                mailtoString = string.Format(@"{0}?body={1}", mailtoString, "URL: " + eurl);
            }

            ActionBrowser(mailtoString);
        }

        /// <summary>
        /// Does not close this form itself; ActionExit only launches the executable again with a
        /// stop option.
        /// </summary>
        private void notifyContextMenuStripExit_Click(object sender, EventArgs e)
        {
            OMActionItem item = (OMActionItem)((ToolStripItem)sender).Tag;

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("notifyContextMenuStripExit_Click: tid({0}) menu({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, item.actionType);
            }

            ActionExit();

        }

        private void notifyContextMenuStripUrl_Click(object sender, EventArgs e)
        {
            OMActionItem item = (OMActionItem)((ToolStripItem)sender).Tag;

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("notifyContextMenuStripUrl_Click: tid({0}) menu({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, item.actionType);
            }

            ActionBrowser(item.actionData);
        }

        private void notifyContextMenuStripTicket_Click(object sender, EventArgs e)
        {
            OMActionItem item = (OMActionItem)((ToolStripItem)sender).Tag;
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("notifyContextMenuTicketUrl_Click:menu({0})", item.actionLabel);
            }

            ActionTicket(item);
        }

        /// <summary>
        /// Rebuilds the context menu from ActionItems in configuration order. A separator goes
        /// before an item whose type differs from the previous one, unless the previous item was a
        /// Label, so a Label heads the group that follows it. Exit items are held back and appended
        /// last, behind a separator. Only the last Exit item is kept, and none is added on a server
        /// for a non-administrator.
        /// </summary>
        private void CreateMenuItems()
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("CreateMenuItems: tid({0}) ", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }

            bool isLabel = false;
            bool separator = false;
            OMActiontype actionType = OMActiontype.UnKnown;
            ToolStripMenuItem notifyContextMenuStripItem = null;
            ToolStripMenuItem notifyContextMenuStripExitItem = null;

            // Clearing first makes a configuration reload replace the menu instead of appending to
            // it.
            this.notifyContextMenuStrip.Items.Clear();
            for (int i = 0; i < m_configuration.ActionItems.Count; i++)
            {
                separator = false;
                // Example: Label, Url, Url, Email, Exit becomes Label, Url, Url, separator, Email,
                // separator, Exit. The first Url gets no separator because isLabel is still true;
                // the Email gets one because the previous type was Url and it was not a Label.
                if ((actionType != OMActiontype.UnKnown) && (actionType != m_configuration.ActionItems[i].actionType) && (!isLabel))
                {
                    // set flag to add separator to end of previous set
                    separator = true;
                }

                switch (m_configuration.ActionItems[i].actionType)
                {
                    case OMActiontype.Email:
                        if (separator)
                        {
                            this.notifyContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        notifyContextMenuStripItem = new ToolStripMenuItem(m_configuration.ActionItems[i].actionLabel, null, new EventHandler(notifyContextMenuStripEmail_Click));
                        isLabel = false;
                        break;
                    case OMActiontype.Exit:
                        if (DesktopContext.IsServer && !DesktopContext.IsAdministrator)
                        {
                            // continue skips the shared add below and leaves actionType unchanged,
                            // so an Exit item never affects where separators go.
                            continue;
                        }
                        notifyContextMenuStripExitItem = new ToolStripMenuItem(m_configuration.ActionItems[i].actionLabel, null, new EventHandler(notifyContextMenuStripExit_Click));
                        notifyContextMenuStripExitItem.Tag = m_configuration.ActionItems[i];
                        continue;
                    case OMActiontype.Label:
                        if (separator)
                        {
                            this.notifyContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        // A Label item has no click handler, so it only shows text.
                        notifyContextMenuStripItem = new ToolStripMenuItem(m_configuration.ActionItems[i].actionLabel);
                        isLabel = true;
                        break;
                    case OMActiontype.Url:
                        if (separator)
                        {
                            this.notifyContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        notifyContextMenuStripItem = new ToolStripMenuItem(m_configuration.ActionItems[i].actionLabel, null, new EventHandler(notifyContextMenuStripUrl_Click));
                        isLabel = false;
                        break;
                    case OMActiontype.Ticket:
                        if (separator)
                        {
                            this.notifyContextMenuStrip.Items.Add(new ToolStripSeparator());
                        }
                        notifyContextMenuStripItem = new ToolStripMenuItem(m_configuration.ActionItems[i].actionLabel, null, new EventHandler(notifyContextMenuStripTicket_Click));
                        isLabel = false;
                        break;
                }
                // Tag carries the action item to the click handler that reads it.
                notifyContextMenuStripItem.Tag = m_configuration.ActionItems[i];
                this.notifyContextMenuStrip.Items.Add(notifyContextMenuStripItem);
                actionType = m_configuration.ActionItems[i].actionType;
            }
            if (notifyContextMenuStripExitItem != null)
            {
                this.notifyContextMenuStrip.Items.Add(new ToolStripSeparator());
                this.notifyContextMenuStrip.Items.Add(notifyContextMenuStripExitItem);
            }
        }

        /// <summary>
        /// Opens a URL or mailto URI through Process.Start, which passes it to the shell's
        /// registered handler. On a Win32Exception it shows an error box, using a localized message
        /// for mailto targets and the exception text otherwise. Any other exception is only logged
        /// and makes the method return false.
        /// </summary>
        private bool ActionBrowser(string urlData)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ActionBrowser: tid({0}) ", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }

            try
            {
                System.Diagnostics.Process.Start(urlData);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                logger.ErrorFormat("ActionStopService: tid({0})  ex({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, ex);
                // if you attempt to access a mailto: when no mail account is setup the win32exception is thrown
                string text;
                if (urlData.StartsWith(@"mailto"))
                {
                    text = m_resMgr.GetString("omActionMailFailedMessage");
                }
                else
                {
                    text = ex.Message;
                }
                MessageBox.Show(text, m_resMgr.GetString("omActionFailedTitle"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Exception ex)
            {
                logger.ErrorFormat("ActionBrowser: tid({0}) url({1}) ex({2})", System.Threading.Thread.CurrentThread.ManagedThreadId, urlData, ex);
                return (false);
            }

            return (true);
        }

        // We are stopping
        private void ActionExit()
        {
            // Starts this same executable again with a stop option. A server administrator gets
            // the option that stops services for all sessions; everyone else stops only the
            // current session. Without elevation the runas verb makes Windows ask for consent. A
            // refusal surfaces as a Win32Exception and is logged at info level; other failures are
            // logged as errors, and nothing is shown to the user.
            string exitOption = "/stop_mysession_services";

            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ActionExit: tid({0}) ", System.Threading.Thread.CurrentThread.ManagedThreadId);
            }

            if (DesktopContext.IsServer && DesktopContext.IsAdministrator)
            {
                exitOption = "/stop_allsessions_services";
            }

            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo = new System.Diagnostics.ProcessStartInfo();
            // UseShellExecute must be true for the runas verb to take effect.
            process.StartInfo.UseShellExecute = true;
            process.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            process.StartInfo.FileName = System.Windows.Forms.Application.ExecutablePath;
            process.StartInfo.Arguments = exitOption;
            if (!DesktopContext.IsElevated)
            {
                process.StartInfo.Verb = "runas";
            }
            logger.InfoFormat("ActionExit: options({0})", exitOption);
            try
            {
                process.Start();
            }
            catch (Win32Exception ex)
            {
                if (ex.Message.Contains("The operation was canceled by the user"))
                {
                    logger.InfoFormat("ActionExit: tid({0})  {1}", System.Threading.Thread.CurrentThread.ManagedThreadId, ex.Message);
                }
                else
                {
                    logger.ErrorFormat("ActionExit: tid({0})  ex({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, ex);
                }
            }

            catch (System.Exception ex)
            {
                logger.ErrorFormat("ActionExit: tid({0})  ex({1})", System.Threading.Thread.CurrentThread.ManagedThreadId, ex);
            }
        }

        /// <summary>
        /// Picks how a ticket is submitted from the item's ticket type. Full opens
        /// ServiceTicketForm, and UserInput opens ServiceTicketFastSubmit. NoInput builds the
        /// ticket here and submits it through TicketProxy with the configured confirmation text.
        /// result is never changed, so every ticket type, including one that no branch matches,
        /// returns true.
        /// </summary>
        private bool ActionTicket(OMActionItem actionItem)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("ActionTicket");
            }

            bool result = true;

            // Submit Ticket to WCF service w/ full input
            if (actionItem.ticket.tickettype == MWTicketType.Full)
            {
                new ServiceTicketForm() { ActionItem = actionItem }.Show();
                return result;
            }

            // Submit Ticket to WCF service w/ only email input
            if (actionItem.ticket.tickettype == MWTicketType.UserInput)
            {
                new ServiceTicketFastSubmit() { ActionItem = actionItem }.Show();
                return result;
            }

            if (actionItem.ticket.tickettype == MWTicketType.NoInput)
            {
                // Submit Ticket from configuration defined data and data availble from DesktopNotify
                // no dialog presented.
                TicketProxy.SubmitTicket(CreateTicketWithoutInput(actionItem), actionItem.ticket.confirmText);

            }

            return result;
        }

        /// <summary>
        /// Fills a new service-request ticket, with status New, from the action item's ticket
        /// settings and the configured customer GUID. The description starts with an optional
        /// device-URL line: a label, a space, then the URL, or nothing after the space when no URL
        /// is configured. A line with the label and the Windows user name follows, then the
        /// configured body.
        /// </summary>
        private MWTicket CreateTicketWithoutInput(OMActionItem actionItem)
        {
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("SubmitWithoutInput");
            }

            MWTicket ticket = new MWTicket();

            ticket.Site = new SiteInfo();
            ticket.Site.SiteGuid = m_configuration.CustomerGuid;
            ticket.Category = MWTicketCategory.ServiceRequests;
            ticket.Priority = actionItem.ticket.priority;
            ticket.Severity = actionItem.ticket.severity;
            ticket.EmailToAssignee = actionItem.ticket.emailAssignedTo;
            ticket.Status = MWTicketStatus.New;
            ticket.AssignedTo = actionItem.ticket.assignedTo;
            ticket.Title = actionItem.ticket.title;
            StringBuilder bodyString = new StringBuilder();
            if (actionItem.actionDeviceUrl)
            {
                bodyString.Append(m_resMgr.GetString("omTicketDeviceUrlStr"));
                bodyString.Append(" ");
                if (ConfigurationManager.Instance.DeviceUrl != null)
                {
                    // UnescapeDataString turns the percent-escapes in AbsoluteUri back into plain
                    // characters for the ticket text.
                    bodyString.Append(System.Uri.UnescapeDataString(ConfigurationManager.Instance.DeviceUrl.AbsoluteUri));
                }
                bodyString.Append(Environment.NewLine);
            }
            bodyString.Append(m_resMgr.GetString("omTicketUserIdStr"));
            bodyString.Append(" ");
            bodyString.Append(Environment.UserName);
            bodyString.Append(Environment.NewLine);
            bodyString.Append(actionItem.ticket.body);
            ticket.Description = bodyString.ToString();

            return (ticket);
        }
        #endregion

        /// <summary>
        /// Asks the SC, through SupportAssistantProxy.DownloadProfile, for a profile matching this
        /// customer, device, profile id and sync GUID, and unpacks any returned profile into the
        /// TrayConfig directory. A call is made when the last attempt succeeded, or when
        /// ScAccessCounter is a multiple of ScAccessModulo; otherwise only the counter advances.
        /// The result is DownloadProfile's success flag, or true when the call is skipped, and the
        /// watchdog stops its timer on false.
        /// </summary>
        private bool GoCheckWithSC()
        {
            bool success = true;

            Guid orgCustomerGuid = m_configuration.GetCustomerGuid();
            Guid deviceGuid = m_configuration.GetDeviceGuid();
            Guid profileSyncGuid = m_configuration.GetProfileSyncGuid();
            int profileId = m_configuration.GetProfileId();
            if (logger.IsDebugEnabled)
            {
                logger.DebugFormat("GoCheckWithSC: send customer({0}) device({1}) profile({2}) sync({3})", orgCustomerGuid, deviceGuid, profileId, profileSyncGuid);
            }

            // This logic will give the user back the tray client for each "Success", but will find a "my profile" for 
            // the site after a number of "Failures".
            if ((ScAccessIsGood == 1) || ((ScAccessCounter % ScAccessModulo) == 0))
            {
                {
                    // sc_call_fail becomes true only after a profile has been unpacked and saved.
                    // The finally block treats every other outcome as a failed attempt, including
                    // an exception or a reply without profile data.
                    bool sc_call_fail = false;
                    try
                    {
                        SaProfile saProfile = SupportAssistantProxy.DownloadProfile(orgCustomerGuid, deviceGuid, profileId, profileSyncGuid, out success);
                        if ((saProfile != null) && success)
                        {
                            if (logger.IsDebugEnabled)
                            {
                                logger.DebugFormat("GoCheckWithSC: received SaProfile({0})", saProfile);
                            }
                            // If a Tray Profile is returned from CheckWithSC(), save it to the Tray Config Directory

                            // User is now associated with a profile
                            if (saProfile.ProfileId != null)
                            {
                                // Unpacking needs both a sync GUID and non-empty profile bytes; a
                                // reply that carries only a profile id changes nothing here.
                                if (saProfile.ProfileSyncGuid != null && saProfile.Profile != null && saProfile.Profile.Length > 0)
                                {
                                    string configDirPath = Path.Combine(m_configuration.InstallDir, "TrayConfig");
                                    // Uncompress profile into TrayConfig directory
                                    if (UncompressNewProfile(saProfile.Profile, configDirPath))
                                    {
                                        //
                                        // Save the Profile ID if new profile
                                        //
                                        if (saProfile.ProfileId != null)
                                        {
                                            m_configuration.SetProfileId((int)saProfile.ProfileId);
                                        }
                                        //
                                        // Save the new Sync ID so desktop will be updated
                                        //
                                        if (saProfile.ProfileSyncGuid != null)
                                        {
                                            m_configuration.SetProfileSyncGuid(((System.Guid)saProfile.ProfileSyncGuid).ToString());
                                        }
                                        // Cleared the check so the OMWatchdog will not force change again
                                        m_configuration.SetCheckWithSc(0);
                                        // Clearing CheckWithSC here and in configuration stops the
                                        // tick's CheckWithSC poll. The back-off fields return to
                                        // their good starting state.
                                        CheckWithSC = 0;
                                        sc_call_fail = true;
                                        ScAccessIsGood = 1;
                                        ScAccessModulo = 1;
                                        ScAccessCounter = 1;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        logger.DebugFormat("GoCheckWithSC: ex{0})", e);
                    }
                    finally
                    {
                        // Back-off example: the first failure sets the modulo to 2 and the counter
                        // to 1. The next call finds 1 % 2 is not zero and raises the counter to 2,
                        // and the call after that finds 2 % 2 == 0 and tries again. The modulo
                        // stops at 16, so after repeated failures one attempt is made every 16
                        // calls.
                        if (!sc_call_fail)
                        {
                            ScAccessIsGood = 0;
                            ScAccessCounter = 1;
                            if (ScAccessModulo < 16)
                            {
                                ScAccessModulo = 2 * ScAccessModulo;
                            }
                            logger.InfoFormat("Access to the SC is failing. Will only re-attempt access in {0} timer ticks", ScAccessModulo);
                        }
                    }
                }
            }
            else
            {
                ScAccessCounter++;
            }

            return success;
        }

        /// <summary>
        /// Save zip to configuration directory, replacing any earlier one
        /// Unzip new zip over top of old files
        /// 7-zip will overwrite orginal files with identical names.
        ///  and create new files if new names is encoutered.
        /// </summary>
        /// <param name="compressedProfile"></param>
        /// <param name="dirPath"></param>
        /// <returns></returns>
        private bool UncompressNewProfile(byte[] compressedProfile, string dirPath)
        {
            // Returns true only when the archive was written and 7-Zip exited with code 0. Null or
            // empty data returns false before anything is written. A missing directory, or any
            // other exception, is logged and gives false.
            bool success = false;
            try
            {
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("UncompressNewProfile: location({0})", dirPath);
                }
                if (compressedProfile == null || compressedProfile.Length == 0)
                {
                    logger.ErrorFormat("UncompressNewProfile: null or empty raw compressed data");
                    return false;
                }
                // Write raw zip file to config directory
                string newProfileFilename = "CompressedProfileData.7z";
                // The archive is written into the directory whose files it will replace. Its fixed
                // name has no spaces, so it needs no quotes in the arguments, while the directory
                // path is quoted.
                File.WriteAllBytes(Path.Combine(dirPath, newProfileFilename), compressedProfile);
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("UncompressNewProfile: New {0} file saved.", newProfileFilename);
                }
                // Build 7-zip parameters. Unzip file in place and overwrite any existing files.
                string unzipArgs = string.Format(" x {0} -aoa -o\"{1}\"", newProfileFilename, dirPath);

                // NOTE: Normal Mode Only.
                // Execute 7-zip to extract new profile onto old profile in the TrayConfig directory.
                // 7-zip is expected in the install directory.
                string zPath = Path.Combine(m_configuration.InstallDir, "7z.exe");
                if (logger.IsDebugEnabled)
                {
                    logger.DebugFormat("UncompressNewProfile: cmd({0}) args{1})", zPath, unzipArgs);
                }
                // RunProcess starts 7z.exe in dirPath, so the bare archive name resolves there.
                // The x command extracts with stored paths, -aoa overwrites existing files without
                // asking, and -o sets the output directory. The call waits for 7-Zip to exit.
                if (RunProcess(dirPath, zPath, unzipArgs, true))
                {
                    success = true;
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UncompressNewProfile: New {0} file was unzipped.", newProfileFilename);
                    }
                }
                else
                {
                    if (logger.IsDebugEnabled)
                    {
                        logger.DebugFormat("UncompressNewProfile: Failed to unzip file({0}).", newProfileFilename);
                    }
                }
            }
            catch (Exception e)
            {
                logger.ErrorFormat("UncompressNewProfile: ex({0})", e);
            }
            return success;
        }

        /// <summary>
        /// Starts an executable directly, without the shell, and with no window, so processName
        /// must be the path of an executable file. With waitForExit it blocks the calling thread
        /// until the process ends, and it succeeds only on exit code 0; here that thread is the UI
        /// thread, through the watchdog tick. Without waitForExit it returns false right after
        /// starting. Exceptions from Start reach the caller.
        /// </summary>
        private bool RunProcess(string workingDirectory, string processName, string arguments, bool waitForExit)
        {
            bool success = false;

            Process newProcess = new Process();
            ProcessStartInfo procStartInfo = new ProcessStartInfo();

            procStartInfo.WorkingDirectory = workingDirectory;
            procStartInfo.FileName = processName;
            if (!string.IsNullOrEmpty(arguments))
            {
                procStartInfo.Arguments = arguments;
            }
            // CreateNoWindow takes effect only when UseShellExecute is false.
            procStartInfo.UseShellExecute = false;

            procStartInfo.CreateNoWindow = true;
            procStartInfo.WindowStyle = ProcessWindowStyle.Normal;

            newProcess.StartInfo = procStartInfo;

            newProcess.Start();


            if (waitForExit)
            {
                newProcess.WaitForExit();

                if (newProcess.ExitCode != 0)
                {
                    logger.ErrorFormat("RunProcess: error({0})", newProcess.ExitCode);
                }
                else
                {
                    success = true;
                }
            }

            newProcess.Dispose();
            return success;
        }
    }
}

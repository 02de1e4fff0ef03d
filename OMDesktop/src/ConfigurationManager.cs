using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using log4net;
using LANRITOR.PSAFramework;

namespace LANRITOR.OM.Desktop
{
    /// <summary>
    /// The desktop's configuration: the install's settings from the registry (through
    /// IConfigurationRepostory) and the tray configuration of omdesktop.xml, read through the typed
    /// omlconfigurationdataset. The Desktop role reads bin\omdesktop.xml of the install (the file
    /// DesktopReporter reads too); the Tray role reads the profile unpacked into TrayConfig.
    /// </summary>
    public class ConfigurationManager
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string ConfigurationFileName = "omdesktop.xml";

        private static readonly ConfigurationManager m_instance = new ConfigurationManager();
        public static ConfigurationManager Instance { get { return m_instance; } }

        private readonly IConfigurationRepostory m_repository = new RegistryConfigurationRepository();
        private Uri m_deviceUrl;
        private bool m_deviceUrlRead;

        public OMRole Role { get; private set; }
        public string InstallDir { get; private set; }
        public bool HasInfo { get; private set; }
        public Guid CustomerGuid { get; private set; }
        public Uri ScMessagingUrl { get; private set; }
        public string ServiceName { get; private set; }
        public bool UserconsentFeature { get; private set; }
        public bool NotifyiconFeature { get; private set; }
        public bool NotificationFeature { get; private set; }
        public string UserconsentTitle { get; private set; }
        public string UserconsentText { get; private set; }
        public int UserconsentDelay { get; private set; }
        public List<OMActionItem> ActionItems { get; private set; }
        public List<OMBalloonItem> BalloonItems { get; private set; }
        public List<OMIconItem> IconItems { get; private set; }
        public List<OMTooltipItem> TooltipItems { get; private set; }

        /// <summary>The device's page on the Service Center, asked of the ticket service once, when first needed.</summary>
        public Uri DeviceUrl
        {
            get
            {
                if (!m_deviceUrlRead)
                {
                    m_deviceUrl = m_repository.GetDeviceUrl();
                    m_deviceUrlRead = true;
                }
                return m_deviceUrl;
            }
        }

        /// <summary>The folder whose omdesktop.xml this role reads.</summary>
        public string ConfigurationDir
        {
            get { return Path.Combine(InstallDir, Role == OMRole.Tray ? "TrayConfig" : "bin"); }
        }

        private ConfigurationManager()
        {
            Clear();
            ReadInstall();
        }

        private void Clear()
        {
            HasInfo = false;
            ServiceName = null;
            UserconsentFeature = false;
            NotifyiconFeature = true;
            NotificationFeature = false;
            UserconsentTitle = null;
            UserconsentText = null;
            UserconsentDelay = 0;
            ActionItems = new List<OMActionItem>();
            BalloonItems = new List<OMBalloonItem>();
            IconItems = new List<OMIconItem>();
            TooltipItems = new List<OMTooltipItem>();
        }

        // An Onsite Manager install hosts the desktop service; a Support Assistant install only the tray.
        private void ReadInstall()
        {
            Role = m_repository.IsOML() ? OMRole.Desktop : OMRole.Tray;
            InstallDir = m_repository.GetOMInstalldir() ?? AppDomain.CurrentDomain.BaseDirectory;
            CustomerGuid = m_repository.GetCustomerGuid();
            ScMessagingUrl = m_repository.GetScMessagingUrl();
        }

        /// <summary>
        /// Reads the install's settings and the tray configuration again. Without a configuration file
        /// the defaults stay (HasInfo false); a file that cannot be read is an error.
        /// </summary>
        public bool ReLoadConfigurationInfo()
        {
            try
            {
                ReadInstall();
                Clear();
                string file = Path.Combine(ConfigurationDir, ConfigurationFileName);
                if (!File.Exists(file))
                {
                    logger.WarnFormat("ReLoadConfigurationInfo: no configuration({0})", file);
                    return true;
                }
                omlconfigurationdataset ds = new omlconfigurationdataset();
                ds.ReadXml(file);
                Read(ds);
                HasInfo = true;
                return true;
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("ReLoadConfigurationInfo: ex({0})", ex);
                return false;
            }
        }

        private void Read(omlconfigurationdataset ds)
        {
            foreach (DataRow row in ds.feature.Rows)
            {
                switch ((string)row["featurename"])
                {
                    case "userconsent": UserconsentFeature = (bool)row["featuresupport"]; break;
                    case "notifyicon": NotifyiconFeature = (bool)row["featuresupport"]; break;
                    case "notifyications": NotificationFeature = (bool)row["featuresupport"]; break;
                }
            }
            foreach (omlconfigurationdataset.userconsentRow row in ds.userconsent.Rows)
            {
                UserconsentTitle = row.uctitle;
                UserconsentText = row.uctext;
                UserconsentDelay = row.ucdelay;
            }
            foreach (DataRow row in ds.service.Rows)
            {
                ServiceName = row["servicename"] as string;
            }
            foreach (omlconfigurationdataset.tooltipRow row in ds.tooltip.Rows)
            {
                TooltipItems.Add(new OMTooltipItem { toolTipType = Parse(row.tooltiptype, OMToolTipType.UNKNOWN), toolTipText = row.tooltiptext });
            }
            foreach (DataRow row in ds.balloon.Rows)
            {
                BalloonItems.Add(new OMBalloonItem
                {
                    balloonType = Parse(row["balloontype"] as string, OMBalloonType.UNKNOWN),
                    balloonTitle = row["balloontitle"] as string,
                    balloonText = row["balloontext"] as string,
                    balloonIconType = Parse(row["balloonicon"] as string, ToolTipIcon.Info),
                });
            }
            foreach (DataRow row in ds.icon.Rows)
            {
                IconItems.Add(new OMIconItem
                {
                    icontype = Parse(row["icontype"] as string, OMIconType.UNKNOWN),
                    icon = new Icon(Path.Combine(ConfigurationDir, (string)row["iconfile"])),
                });
            }
            foreach (DataRow row in ds.action.Rows)
            {
                OMActionItem item = new OMActionItem
                {
                    actionType = Parse(row["actiontype"] as string, OMActiontype.UnKnown),
                    actionLabel = row["actionlabel"] as string,
                    actionData = row["actiondata"] as string,
                    actionDeviceUrl = row["actiondeviceurl"] is bool && (bool)row["actiondeviceurl"],
                };
                foreach (omlconfigurationdataset.actionurlRow url in row.GetChildRows("action_actionurl"))
                {
                    item.actionData = new UriBuilder(url.schema, url.host, url.port, url.path, url.query).Uri.AbsoluteUri;
                }
                foreach (omlconfigurationdataset.actionticketRow ticket in row.GetChildRows("action_actionticket"))
                {
                    item.ticket = ReadTicket(ticket);
                }
                ActionItems.Add(item);
            }
        }

        private static OMActionTicket ReadTicket(omlconfigurationdataset.actionticketRow row)
        {
            OMActionTicket ticket = new OMActionTicket
            {
                tickettype = Parse(row.tickettype, MWTicketType.Full),
                menu = row.menu,
                confirmText = row.confirmtext,
                priority = MWTicketPriority.Medium,
            };
            if (row.tickettitle != null)
            {
                ticket.title = row.tickettitle.title;
                ticket.hideTitle = row.tickettitle.hide;
            }
            if (row.ticketdescription != null)
            {
                ticket.body = row.ticketdescription.IsbodyNull() ? string.Empty : row.ticketdescription.body;
                ticket.hideBody = !row.ticketdescription.IshideNull() && row.ticketdescription.hide;
                ticket.linesInBody = Parse(row.ticketdescription.linesinbody, MWTicketLinesInBody.Multi);
            }
            if (row.ticketpriority != null)
            {
                ticket.priority = Parse(row.ticketpriority.priority, MWTicketPriority.Medium);
                ticket.hidePriority = row.ticketpriority.hide;
            }
            if (row.ticketseverity != null)
            {
                ticket.severity = int.Parse(row.ticketseverity.severity);
            }
            if (row.ticketassignedto != null)
            {
                ticket.assignedTo = int.Parse(row.ticketassignedto.assignedto);
            }
            if (row.ticketemailassignedto != null)
            {
                ticket.emailAssignedTo = row.ticketemailassignedto.forward;
            }
            if (row.userinput != null)
            {
                ticket.userInputRequired = row.userinput.requireuserinput;
                ticket.userInputPrompt = row.userinput.IsinputpromptNull() ? null : row.userinput.inputprompt;
                ticket.userInputLinesInBody = row.userinput.IslinesinbodyNull() ? MWTicketLinesInBody.Single : Parse(row.userinput.linesinbody, MWTicketLinesInBody.Single);
            }
            return ticket;
        }

        private static T Parse<T>(string text, T otherwise) where T : struct
        {
            T value;
            return Enum.TryParse(text, true, out value) ? value : otherwise;
        }

        public int GetCheckWithSc() { return m_repository.GetCheckWithSc(); }
        public Guid GetCustomerGuid() { return m_repository.GetCustomerGuid(); }
        public Guid GetDeviceGuid() { return m_repository.GetDeviceGuid(); }
        public int GetProfileId() { return m_repository.GetProfileId(); }
        public Guid GetProfileSyncGuid() { return m_repository.GetProfileSyncGuid(); }
        public void SetCheckWithSc(int value) { m_repository.SetCheckWithSc(value); }
        public void SetProfileId(int value) { m_repository.SetProfileId(value); }
        public void SetProfileSyncGuid(string guidString) { m_repository.SetProfileSyncGuid(guidString); }
    }
}

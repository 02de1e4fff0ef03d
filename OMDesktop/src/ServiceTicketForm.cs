/*
 * Shows a fixed-size dialog where the user reviews and edits a ticket's title, description and
 * priority before filing it, showing only the sections the action item does not hide. ActionItem
 * must be set before the form loads; Load copies the ticket defaults into m_ticket, fills the
 * visible fields and shrinks the form by the heights of the hidden panels. The send takes place in
 * FormClosed whenever m_submitted is true, which Submit sets after checking that the visible title
 * and description are not empty. When title, body and priority are all hidden, Load builds the
 * description itself and closes at once, so the ticket is filed without any user input.
 */
using System;
using System.Drawing;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using LANRITOR.OM.Desktop.Wcf;
using LANRITOR.PSAFramework;
using log4net;

namespace LANRITOR.OM.Desktop
{
    /// <summary>
    /// The ServiceTicketForm displays a form customized to the current
    /// OMComponent ServiceTicketAction and allows the User to enter their
    /// input and generate a ticket if the user so desires.
    /// 
    /// =======================================================================
    /// NOTE: THIS FORM SHOULD NOT BE USED WITH SHARED OM DESKTOP APP INSTANCE
    /// =======================================================================
    /// 
    /// </summary>
    public partial class ServiceTicketForm : Form
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The instance filled by Load and Submit; its Description exists only after one of them
        /// builds it.
        /// </summary>
        public MWTicket          Ticket { get { return m_ticket; } }

        /// <summary>
        /// Must be set before Load; every handler reads m_actionItem.ticket.
        /// </summary>
        public OMActionItem      ActionItem { get { return m_actionItem; } set { m_actionItem = value; } }

        public bool              Submitted  { get { return m_submitted;  } }
        
        private ResourceManager  m_resMgr;

        private ConfigurationManager
                                 m_configuration;

        private MWTicket         m_ticket;
        
        private OMActionItem     m_actionItem;

        /// <summary>
        /// Checked in FormClosed; set only by the all-hidden path in Load or a successful Submit.
        /// </summary>
        private bool             m_submitted;

        public ServiceTicketForm()
        {
            InitializeComponent();
            // Creates m_ticket with an empty SiteInfo so Load can assign SiteGuid directly.
            InitializeApp();
        }

        private void InitializeApp()
        {
            m_configuration = ConfigurationManager.Instance;
            m_resMgr = new ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource", Assembly.GetExecutingAssembly());
            m_submitted = false;
            m_ticket = new MWTicket();
            m_ticket.Site = new SiteInfo();
        }

        private void serviceTicketForm_Load(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketForm_Load");


            // Defaults come from the action item; Status and Category are always New and
            // ServiceRequests.
            m_ticket.Site.SiteGuid    = m_configuration.CustomerGuid;
            m_ticket.AssignedTo       = m_actionItem.ticket.assignedTo;
            m_ticket.EmailToAssignee  = m_actionItem.ticket.emailAssignedTo;
            m_ticket.Severity         = m_actionItem.ticket.severity;
            m_ticket.Status           = MWTicketStatus.New;
            m_ticket.Category         = MWTicketCategory.ServiceRequests;
            m_ticket.Priority         = m_actionItem.ticket.priority;
            m_ticket.Title            = m_actionItem.ticket.title;

            // Panel heights are captured before any panel is hidden; each hidden section subtracts
            // its own height.
            int        height               = Size.Height;
            int        titlePanelHeight     = titlePanel.Size.Height;
            int        desPanelHeight       = desPanel.Height;
            int        priorityPanelHeight  = priorityPanel.Height;
            int        buttonPanelHeight    = buttonPanel.Height;
            
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketForm_Load: form({0},{1}) title({2},{3}) des({4},{5}) pri({6},{7}), button({8},{9})",
                        Size.Width, Size.Height,
                        titlePanel.Size.Width, titlePanel.Size.Height,
                        desPanel.Size.Width, desPanel.Size.Height,
                        priorityPanel.Size.Width, priorityPanel.Size.Height,
                        buttonPanel.Size.Width, buttonPanel.Size.Height);

            this.Text = m_actionItem.ticket.menu;
            
            // With the title hidden, m_ticket keeps the action item's title set above.
            if (m_actionItem.ticket.hideTitle)
            {
                titlePanel.Visible = false;
                height -= titlePanelHeight;
            }
            else
            {
                titleTextBox.Text = m_actionItem.ticket.title;
            }
            
            if (m_actionItem.ticket.hideBody)
            {
                height -= desPanelHeight;
                desPanel.Visible         = false;
            }
            else
            {
                bodyTicketRichTextBox.Text = m_actionItem.ticket.body;
                // A Single setting turns the description box into a one-line field.
                if (m_actionItem.ticket.linesInBody == MWTicketLinesInBody.Single)
                {
                    bodyTicketRichTextBox.Multiline = false;                    
                }
            }

            if (m_actionItem.ticket.hidePriority)
            {
                height -= priorityPanelHeight;
                priorityPanel.Visible    = false;
            }
            else
            {
                // Priority values start at 1 while the list starts at 0, so a priority value of 2
                // selects the second of the three items.
                priorityTicketComboBox.SelectedIndex = (((Int16)m_actionItem.ticket.priority) - 1);
            }

            // With nothing to show, the ticket is filed from the action item alone; this
            // description has no newline after the body, unlike Submit's.
            if (m_actionItem.ticket.hideTitle && m_actionItem.ticket.hidePriority &&  m_actionItem.ticket.hideBody)
            {
                this.Hide();
                // Set before Close so FormClosed sends the ticket.
                m_submitted = true;
                
                StringBuilder sb = new StringBuilder();
                if (m_actionItem.actionDeviceUrl)
                {
                    sb.Append(m_resMgr.GetString("omTicketDeviceUrlStr"));
                    sb.Append(" ");
                    if (ConfigurationManager.Instance.DeviceUrl != null)
                    {
                        sb.Append(Uri.UnescapeDataString(ConfigurationManager.Instance.DeviceUrl.AbsoluteUri));
                    }
                    sb.Append(Environment.NewLine);
                }
                sb.Append(m_resMgr.GetString("omTicketUserIdStr"));
                sb.Append(" ");
                sb.Append(Environment.UserName);
                sb.Append(Environment.NewLine);
                sb.Append(m_actionItem.ticket.body);
                m_ticket.Description = sb.ToString();
                
                this.Close();
            }
            else
            {
                // Only the height changes; the width stays as designed.
                this.Size = new Size(this.Size.Width, height);
            }
        }

        private void serviceTicketForm_Shown(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketForm_Shown");
        }

        private void serviceTicketForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketForm_FormClosing");
        }

        

        private void serviceTicketForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketForm_FormClosed");
            
            if (m_submitted)
            {
                // Sending happens only after the form has closed, with the action item's
                // confirmText passed along.
                TicketProxy.SubmitTicket(m_ticket, m_actionItem.ticket.confirmText);
            }
        }

        private void cancelTicketButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("cancelTicketButton_Click");
            
            // m_submitted stays false, so FormClosed sends nothing.
            this.Close();
        }

        private void submitTicketButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("submitTicketButton_Click");

            // check whether any input fields not completed
            bool     missingFields      = false;
            // Each empty visible field adds a line built from the missing-data format string and
            // that field's label; with both empty the two lines are joined by a newline. Priority
            // needs no check, since its drop-down list only allows listed items.
            string   missingFieldsLabel = String.Empty;
            if (!m_actionItem.ticket.hideTitle && (titleTextBox.Text.Length == 0))
            {
                missingFields = true;
                missingFieldsLabel = String.Format(m_resMgr.GetString("omTicketMissingDataStr"), titleTicketLabel.Text);;
            }
            if (!m_actionItem.ticket.hideBody && bodyTicketRichTextBox.Text.Length == 0)
            {
                missingFields = true;
                missingFieldsLabel += (missingFieldsLabel.Length > 0 ? Environment.NewLine : String.Empty) + String.Format(m_resMgr.GetString("omTicketMissingDataStr"), descriptionTicketLabel.Text);;
            }
            if (missingFields)
            {
                MessageBox.Show(missingFieldsLabel, m_resMgr.GetString("omTicketMissingDataTitleStr"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                this.Hide();
                
                if (!m_actionItem.ticket.hidePriority)
                {
                    // Reverses the mapping from Load: list index 0 becomes priority value 1.
                    m_ticket.Priority        = (MWTicketPriority)((Int16)(priorityTicketComboBox.SelectedIndex + 1));
                }
                
                if (!m_actionItem.ticket.hideTitle)
                {
                    // The typed title is trimmed; with the title hidden, the action item's title
                    // from Load is kept.
                    m_ticket.Title           = titleTextBox.Text.Trim();
                }

                // Same layout as the all-hidden case: optional device-URL line (label alone when
                // no DeviceUrl is set), then the user id label and Windows user name, then the
                // body.
                StringBuilder sb = new StringBuilder();
                if (m_actionItem.actionDeviceUrl)
                {
                    sb.Append(m_resMgr.GetString("omTicketDeviceUrlStr"));
                    sb.Append(" ");
                    if (ConfigurationManager.Instance.DeviceUrl != null)
                    {
                        sb.Append(Uri.UnescapeDataString(ConfigurationManager.Instance.DeviceUrl.AbsoluteUri));
                    }
                    sb.Append(Environment.NewLine);
                }
                sb.Append(m_resMgr.GetString("omTicketUserIdStr"));
                sb.Append(" ");
                sb.Append(Environment.UserName);
                sb.Append(Environment.NewLine);
                // A hidden body uses the action item's text; otherwise the user's trimmed text
                // replaces it.
                if (m_actionItem.ticket.hideBody)
                {   
                    sb.Append(ActionItem.ticket.body);
                }
                else
                {
                    sb.Append(bodyTicketRichTextBox.Text.Trim());
                }

                m_ticket.Description = sb.ToString();
                
                // Set only after the description is complete, just before Close raises FormClosed,
                // where the send happens.
                m_submitted = true;
                
                this.Close();
            }
        }
    }
}

/*
 * Shows a fixed-size dialog that files a service ticket for an OMActionItem with a single Submit
 * press, optionally after asking for one or several lines of user text. The caller must set
 * ActionItem before the form loads, because Load copies the ticket defaults from it into m_ticket
 * and hides the input panels that are not needed, shrinking the form by their heights. Submit
 * checks the input, builds the description, sets m_submitted and closes; the send itself happens
 * in FormClosed through TicketProxy.SubmitTicket, so Cancel or closing the window sends nothing.
 * Ticket and Submitted let the caller read the outcome afterwards.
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
    /// The ServiceTicketFastSubmit displays a prompt in a dialog box for the 
    /// customer to enter their input before submiting the ticket.  This 
    /// form is used when a particular OMComponent requires the customer input
    /// and requires no more additional input, thus requiring a single button
    /// push to submit the output to the service desk.
    /// 
    /// =======================================================================
    /// NOTE: THIS FORM SHOULD NOT BE USED WITH SHARED OM DESKTOP APP INSTANCE
    /// =======================================================================
    /// 
    /// </summary>
    public partial class ServiceTicketFastSubmit : Form
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// The same instance the form fills in; Description is set only after Submit passes its
        /// check.
        /// </summary>
        public MWTicket          Ticket     {  get { return m_ticket;     } }
        
        /// <summary>
        /// Must be assigned before Load, since every handler reads m_actionItem.ticket without a
        /// null check.
        /// </summary>
        public OMActionItem      ActionItem { get { return m_actionItem;  } set { m_actionItem = value; } }
        
        public bool              Submitted  {  get { return m_submitted;  }  }

        private ResourceManager  m_resMgr;
        
        private ConfigurationManager
                                 m_configuration;
        
        private MWTicket         m_ticket;

        private OMActionItem     m_actionItem;
        
        /// <summary>
        /// Read in FormClosed to decide whether to send; only a successful Submit sets it.
        /// </summary>
        private bool             m_submitted;

        public ServiceTicketFastSubmit()
        {
            InitializeComponent();
            // Creates m_ticket with an empty SiteInfo so Load can assign SiteGuid directly.
            InitializeApp();
        }
        
        private void InitializeApp()
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("InitializeApp");

            m_configuration = ConfigurationManager.Instance;
            // Source of the localized strings for the missing-input message and the labels in the
            // description.
            m_resMgr        = new ResourceManager("LANRITOR.OM.Desktop.OMDesktopResource", Assembly.GetExecutingAssembly());
            m_submitted     = false;
            m_ticket        = new MWTicket();
            m_ticket.Site   = new SiteInfo();
        }

        private void serviceTicketFastSubmit_Load(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketFastSubmit_Load");

            // Status and Category are fixed to New and ServiceRequests; the other fields come from
            // the action item.
            m_ticket.Site.SiteGuid    = m_configuration.CustomerGuid;
            m_ticket.AssignedTo       = m_actionItem.ticket.assignedTo;
            m_ticket.EmailToAssignee  = m_actionItem.ticket.emailAssignedTo;
            m_ticket.Severity         = m_actionItem.ticket.severity;
            m_ticket.Status           = MWTicketStatus.New;
            m_ticket.Category         = MWTicketCategory.ServiceRequests;
            m_ticket.Priority         = m_actionItem.ticket.priority;
            m_ticket.Title            = m_actionItem.ticket.title;

            // Starts from the designed form height; the heights of hidden panels are subtracted
            // below so no empty band is left.
            int        height               = Size.Height;
            int        titlePanelHeight     = titlePanel.Size.Height;
            int        singleLinePanelHeight= singleLineInputPanel.Height;
            int        multiLinePanelHeight = multiLineInputPanel.Height;
            int        buttonPanelHeight    = buttonPanel.Height;
            
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketForm_Load: form({0},{1}) title({2},{3}) single({4},{5}) multi({6},{7}) button({8},{9})",
                        Size.Width, Size.Height,
                        titlePanel.Size.Width, titlePanel.Size.Height,
                        singleLineInputPanel.Size.Width, singleLineInputPanel.Size.Height,
                        multiLineInputPanel.Size.Width, multiLineInputPanel.Size.Height,
                        buttonPanel.Size.Width, buttonPanel.Size.Height);

            this.Text = m_actionItem.ticket.menu;
            
            if (m_actionItem.ticket.userInputRequired)
            {
                userPromptTicketLabel.Text          = m_actionItem.ticket.userInputPrompt;
            }

            if (m_actionItem.ticket.userInputRequired)
            {
                // A Single prompt keeps the one-line box and drops the multi-line panel height,
                // e.g. a 300-pixel form with a 120-pixel multi-line panel becomes 180 pixels tall;
                // any other value shows the multi-line box.
                if (m_actionItem.ticket.userInputLinesInBody == MWTicketLinesInBody.Single)
                {
                    // Input is capped at 1024 characters in either box.
                    userInputLineRichTextBox.MaxLength   = 1024;
                    singleLineInputPanel.Visible         = true;
                    multiLineInputPanel.Visible          = false;
                    height -= multiLineInputPanel.Size.Height;
                }
                else
                {
                    userInputMultiLineRichTextBox.MaxLength   = 1024;
                    userInputMultiLineRichTextBox.Multiline   = true;
                    singleLineInputPanel.Visible         = false;
                    multiLineInputPanel.Visible          = true;
                    height -= singleLineInputPanel.Size.Height;
                }
            }
            else
            {
                // With no input wanted, both input panels are hidden and both heights removed,
                // leaving the prompt label and the buttons.
                singleLineInputPanel.Visible         = false;
                multiLineInputPanel.Visible          = false;
                height -= multiLineInputPanel.Size.Height;
                height -= singleLineInputPanel.Size.Height;
            }

            // Only the height changes; the width stays as designed.
            this.Size = new Size(this.Size.Width, height);
       }

        private void serviceTicketFastSubmit_Shown(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketFastSubmit_Shown");
        }

        private void serviceTicketFastSubmit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketFastSubmit_FormClosing");
        }

        private void serviceTicketFastSubmit_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("serviceTicketFastSubmit_FormClosed");
            
            if (m_submitted)
            {
                // Sending happens only after the form has closed, with the action item's
                // confirmText passed along.
                TicketProxy.SubmitTicket(m_ticket, m_actionItem.ticket.confirmText);
            }
        }

        private void submitTicketButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("submitTicketButton_Click");

            // Since && binds tighter than ||, this rejects an empty box only for the mode in use;
            // text of only spaces passes here but is trimmed to nothing below.
            if ((m_actionItem.ticket.userInputRequired) && 
                ((m_actionItem.ticket.userInputLinesInBody == MWTicketLinesInBody.Single && 
                  (userInputLineRichTextBox.Text.Length == 0) ||       
                 (m_actionItem.ticket.userInputLinesInBody == MWTicketLinesInBody.Multi && 
                  (userInputMultiLineRichTextBox.Text.Length == 0)))))
            {
                // The missing-data format string is filled with the localized user-input label.
                MessageBox.Show(String.Format(m_resMgr.GetString("omTicketMissingDataStr"), m_resMgr.GetString("omTicketUserInputStr")), m_resMgr.GetString("omTicketMissingDataTitleStr"), 
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                // Set before Close so FormClosed sends the ticket.
                m_submitted         = true;
                
                this.Hide();
                
                // The description is an optional device-URL line (label, then the unescaped URL,
                // or the label alone when no DeviceUrl is set), then the user id label and Windows
                // user name, then the action item body, then the trimmed user text, e.g.
                // "<UserIdLabel> <user>\r\n<body>\r\n<input>".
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
                sb.Append(ActionItem.ticket.body);
                sb.Append(Environment.NewLine);
                // Chosen by userInputLinesInBody even when no input was required; the box then
                // stays hidden and adds nothing.
                if (m_actionItem.ticket.userInputLinesInBody == MWTicketLinesInBody.Single)
                {
                    sb.Append(userInputLineRichTextBox.Text.Trim());
                }
                else if (m_actionItem.ticket.userInputLinesInBody == MWTicketLinesInBody.Multi)
                {
                    sb.Append(userInputMultiLineRichTextBox.Text.Trim());
                }
                m_ticket.Description = sb.ToString();

                // Close raises FormClosing and then FormClosed, where the send takes place.
                this.Close();
            }
        }

        private void cancelTicketButton_Click(object sender, EventArgs e)
        {
            if (logger.IsDebugEnabled)
                logger.DebugFormat("cancelTicketButton_Click");
            // m_submitted stays false, so FormClosed sends nothing.
            this.Close();
        }
    }
}

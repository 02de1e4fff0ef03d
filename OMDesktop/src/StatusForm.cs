using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LANRITOR.OM.Desktop
{
    /// <summary>The status window the tray icon's double-click opens: what the desktop last heard of the service.</summary>
    public class StatusForm : Form
    {
        private readonly Label m_statusLabel;

        public bool IsElevated { get; set; }
        public bool IsAdministrator { get; set; }
        public bool IsServer { get; set; }
        public string OmStatusMessage { get; set; }
        public string ScStatusMessage { get; set; }
        public string LocationStatusMessage { get; set; }
        public string RasStatusMessage { get; set; }
        public DateTime LastContacted { get; set; }
        public string Role { get; set; }

        public StatusForm()
        {
            Text = "OMDesktop";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 170);
            m_statusLabel = new Label { Dock = DockStyle.Fill, Padding = new Padding(10) };
            Controls.Add(m_statusLabel);
        }

        // The properties are set before each Show, so the text is made again whenever the form shows.
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                StringBuilder text = new StringBuilder();
                text.AppendLine(OmStatusMessage);
                text.AppendLine(ScStatusMessage);
                text.AppendLine(LocationStatusMessage);
                text.AppendLine(RasStatusMessage);
                text.AppendLine(LastContacted.ToString());
                text.AppendFormat("{0} administrator({1}) elevated({2}) server({3})", Role, IsAdministrator, IsElevated, IsServer);
                m_statusLabel.Text = text.ToString();
            }
            base.OnVisibleChanged(e);
        }

        // Closing only hides the form: the tray keeps it for the next double-click.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}

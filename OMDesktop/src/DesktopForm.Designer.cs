namespace LANRITOR.OM.Desktop
{
    using System.ComponentModel;
    partial class DesktopForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Timer omWatchdogTimer;
        private System.Windows.Forms.ContextMenuStrip notifyContextMenuStrip;
        private System.Windows.Forms.NotifyIcon omNotifyIcon;
        private System.Windows.Forms.MenuStrip nortifyMenuStrip;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesktopForm));
            this.omWatchdogTimer = new System.Windows.Forms.Timer(this.components);
            this.notifyContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.omNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.nortifyMenuStrip = new System.Windows.Forms.MenuStrip();
            this.SuspendLayout();

            this.omWatchdogTimer.Tick += new System.EventHandler(this.omWatchdogTimer_Tick);
            // 
            // notifyContextMenuStrip
            // 
            this.notifyContextMenuStrip.Name = "notifyContextMenuStrip";
            resources.ApplyResources(this.notifyContextMenuStrip, "notifyContextMenuStrip");
            // 
            // omNotifyIcon
            // 
            this.omNotifyIcon.ContextMenuStrip = this.notifyContextMenuStrip;
            resources.ApplyResources(this.omNotifyIcon, "omNotifyIcon");
            this.omNotifyIcon.BalloonTipClicked += new System.EventHandler(this.omNotifyIcon_BalloonTipClicked);
            this.omNotifyIcon.DoubleClick += new System.EventHandler(this.omNotifyIcon_DoubleClick);
            this.omNotifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.omNotifyIcon_MouseClick);
            // 
            // nortifyMenuStrip
            // 
            resources.ApplyResources(this.nortifyMenuStrip, "nortifyMenuStrip");
            this.nortifyMenuStrip.Name = "nortifyMenuStrip";
            // 
            // OMDesktopForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nortifyMenuStrip);
            this.MainMenuStrip = this.nortifyMenuStrip;
            this.Name = "DesktopForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OMDesktopForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OMDesktopForm_FormClosed);
            this.Load += new System.EventHandler(this.OMDesktopForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}

namespace LANRITOR.OM.Desktop
{
    partial class ServiceTicketForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceTicketForm));
            this.titleTicketLabel = new System.Windows.Forms.Label();
            this.titleTextBox = new System.Windows.Forms.TextBox();
            this.bodyTicketRichTextBox = new System.Windows.Forms.RichTextBox();
            this.submitTicketButton = new System.Windows.Forms.Button();
            this.cancelTicketButton = new System.Windows.Forms.Button();
            this.ticketPriorityLabel = new System.Windows.Forms.Label();
            this.priorityTicketComboBox = new System.Windows.Forms.ComboBox();
            this.descriptionTicketLabel = new System.Windows.Forms.Label();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.desPanel = new System.Windows.Forms.Panel();
            this.priorityPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel.SuspendLayout();
            this.titlePanel.SuspendLayout();
            this.desPanel.SuspendLayout();
            this.priorityPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleTicketLabel
            // 
            resources.ApplyResources(this.titleTicketLabel, "titleTicketLabel");
            this.titleTicketLabel.Name = "titleTicketLabel";
            // 
            // titleTextBox
            // 
            resources.ApplyResources(this.titleTextBox, "titleTextBox");
            this.titleTextBox.Name = "titleTextBox";
            // 
            // bodyTicketRichTextBox
            // 
            resources.ApplyResources(this.bodyTicketRichTextBox, "bodyTicketRichTextBox");
            this.bodyTicketRichTextBox.Name = "bodyTicketRichTextBox";
            // 
            // submitTicketButton
            // 
            resources.ApplyResources(this.submitTicketButton, "submitTicketButton");
            this.submitTicketButton.Name = "submitTicketButton";
            this.submitTicketButton.UseVisualStyleBackColor = true;
            this.submitTicketButton.Click += new System.EventHandler(this.submitTicketButton_Click);
            // 
            // cancelTicketButton
            // 
            resources.ApplyResources(this.cancelTicketButton, "cancelTicketButton");
            this.cancelTicketButton.Name = "cancelTicketButton";
            this.cancelTicketButton.UseVisualStyleBackColor = true;
            this.cancelTicketButton.Click += new System.EventHandler(this.cancelTicketButton_Click);
            // 
            // ticketPriorityLabel
            // 
            resources.ApplyResources(this.ticketPriorityLabel, "ticketPriorityLabel");
            this.ticketPriorityLabel.Name = "ticketPriorityLabel";
            // 
            // priorityTicketComboBox
            // 
            resources.ApplyResources(this.priorityTicketComboBox, "priorityTicketComboBox");
            this.priorityTicketComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.priorityTicketComboBox.FormattingEnabled = true;
            this.priorityTicketComboBox.Items.AddRange(new object[] {
            resources.GetString("priorityTicketComboBox.Items"),
            resources.GetString("priorityTicketComboBox.Items1"),
            resources.GetString("priorityTicketComboBox.Items2")});
            this.priorityTicketComboBox.Name = "priorityTicketComboBox";
            // 
            // descriptionTicketLabel
            // 
            resources.ApplyResources(this.descriptionTicketLabel, "descriptionTicketLabel");
            this.descriptionTicketLabel.Name = "descriptionTicketLabel";
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.titlePanel);
            this.flowLayoutPanel.Controls.Add(this.desPanel);
            this.flowLayoutPanel.Controls.Add(this.priorityPanel);
            this.flowLayoutPanel.Controls.Add(this.buttonPanel);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // titlePanel
            // 
            this.titlePanel.Controls.Add(this.titleTicketLabel);
            this.titlePanel.Controls.Add(this.titleTextBox);
            resources.ApplyResources(this.titlePanel, "titlePanel");
            this.titlePanel.Name = "titlePanel";
            // 
            // desPanel
            // 
            resources.ApplyResources(this.desPanel, "desPanel");
            this.desPanel.Controls.Add(this.descriptionTicketLabel);
            this.desPanel.Controls.Add(this.bodyTicketRichTextBox);
            this.desPanel.Name = "desPanel";
            // 
            // priorityPanel
            // 
            resources.ApplyResources(this.priorityPanel, "priorityPanel");
            this.priorityPanel.Controls.Add(this.ticketPriorityLabel);
            this.priorityPanel.Controls.Add(this.priorityTicketComboBox);
            this.priorityPanel.Name = "priorityPanel";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.cancelTicketButton);
            this.buttonPanel.Controls.Add(this.submitTicketButton);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // ServiceTicketForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ServiceTicketForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.serviceTicketForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.serviceTicketForm_FormClosed);
            this.Load += new System.EventHandler(this.serviceTicketForm_Load);
            this.Shown += new System.EventHandler(this.serviceTicketForm_Shown);
            this.flowLayoutPanel.ResumeLayout(false);
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.desPanel.ResumeLayout(false);
            this.desPanel.PerformLayout();
            this.priorityPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label titleTicketLabel;
        private System.Windows.Forms.TextBox titleTextBox;
        private System.Windows.Forms.RichTextBox bodyTicketRichTextBox;
        private System.Windows.Forms.Button submitTicketButton;
        private System.Windows.Forms.Button cancelTicketButton;
        private System.Windows.Forms.Label ticketPriorityLabel;
        private System.Windows.Forms.ComboBox priorityTicketComboBox;
        private System.Windows.Forms.Label descriptionTicketLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Panel titlePanel;
        private System.Windows.Forms.Panel desPanel;
        private System.Windows.Forms.Panel priorityPanel;
        private System.Windows.Forms.Panel buttonPanel;
    }
}

namespace LANRITOR.OM.Desktop
{
    partial class ServiceTicketFastSubmit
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServiceTicketFastSubmit));
            this.cancelTicketButton = new System.Windows.Forms.Button();
            this.submitTicketButton = new System.Windows.Forms.Button();
            this.userPromptTicketLabel = new System.Windows.Forms.Label();
            this.userInputLineRichTextBox = new System.Windows.Forms.RichTextBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.singleLineInputPanel = new System.Windows.Forms.Panel();
            this.multiLineInputPanel = new System.Windows.Forms.Panel();
            this.userInputMultiLineRichTextBox = new System.Windows.Forms.RichTextBox();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel.SuspendLayout();
            this.titlePanel.SuspendLayout();
            this.singleLineInputPanel.SuspendLayout();
            this.multiLineInputPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelTicketButton
            // 
            resources.ApplyResources(this.cancelTicketButton, "cancelTicketButton");
            this.cancelTicketButton.Name = "cancelTicketButton";
            this.cancelTicketButton.UseVisualStyleBackColor = true;
            this.cancelTicketButton.Click += new System.EventHandler(this.cancelTicketButton_Click);
            // 
            // submitTicketButton
            // 
            resources.ApplyResources(this.submitTicketButton, "submitTicketButton");
            this.submitTicketButton.Name = "submitTicketButton";
            this.submitTicketButton.UseVisualStyleBackColor = true;
            this.submitTicketButton.Click += new System.EventHandler(this.submitTicketButton_Click);
            // 
            // userPromptTicketLabel
            // 
            resources.ApplyResources(this.userPromptTicketLabel, "userPromptTicketLabel");
            this.userPromptTicketLabel.Name = "userPromptTicketLabel";
            // 
            // userInputLineRichTextBox
            // 
            resources.ApplyResources(this.userInputLineRichTextBox, "userInputLineRichTextBox");
            this.userInputLineRichTextBox.Name = "userInputLineRichTextBox";
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.titlePanel);
            this.flowLayoutPanel.Controls.Add(this.singleLineInputPanel);
            this.flowLayoutPanel.Controls.Add(this.multiLineInputPanel);
            this.flowLayoutPanel.Controls.Add(this.buttonPanel);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // titlePanel
            // 
            this.titlePanel.Controls.Add(this.userPromptTicketLabel);
            resources.ApplyResources(this.titlePanel, "titlePanel");
            this.titlePanel.Name = "titlePanel";
            // 
            // singleLineInputPanel
            // 
            resources.ApplyResources(this.singleLineInputPanel, "singleLineInputPanel");
            this.singleLineInputPanel.Controls.Add(this.userInputLineRichTextBox);
            this.singleLineInputPanel.Name = "singleLineInputPanel";
            // 
            // multiLineInputPanel
            // 
            resources.ApplyResources(this.multiLineInputPanel, "multiLineInputPanel");
            this.multiLineInputPanel.Controls.Add(this.userInputMultiLineRichTextBox);
            this.multiLineInputPanel.Name = "multiLineInputPanel";
            // 
            // userInputMultiLineRichTextBox
            // 
            resources.ApplyResources(this.userInputMultiLineRichTextBox, "userInputMultiLineRichTextBox");
            this.userInputMultiLineRichTextBox.Name = "userInputMultiLineRichTextBox";
            // 
            // buttonPanel
            // 
            resources.ApplyResources(this.buttonPanel, "buttonPanel");
            this.buttonPanel.Controls.Add(this.submitTicketButton);
            this.buttonPanel.Controls.Add(this.cancelTicketButton);
            this.buttonPanel.Name = "buttonPanel";
            // 
            // ServiceTicketFastSubmit
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ServiceTicketFastSubmit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.serviceTicketFastSubmit_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.serviceTicketFastSubmit_FormClosed);
            this.Load += new System.EventHandler(this.serviceTicketFastSubmit_Load);
            this.Shown += new System.EventHandler(this.serviceTicketFastSubmit_Shown);
            this.flowLayoutPanel.ResumeLayout(false);
            this.titlePanel.ResumeLayout(false);
            this.titlePanel.PerformLayout();
            this.singleLineInputPanel.ResumeLayout(false);
            this.multiLineInputPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button cancelTicketButton;
        private System.Windows.Forms.Button submitTicketButton;
        private System.Windows.Forms.Label userPromptTicketLabel;
        private System.Windows.Forms.RichTextBox userInputLineRichTextBox;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Panel titlePanel;
        private System.Windows.Forms.Panel singleLineInputPanel;
        private System.Windows.Forms.Panel multiLineInputPanel;
        private System.Windows.Forms.RichTextBox userInputMultiLineRichTextBox;
        private System.Windows.Forms.Panel buttonPanel;
    }
}

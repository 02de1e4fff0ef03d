namespace agentui
{
	partial class PrcDialog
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrcDialog));
			this.acceptBtn = new System.Windows.Forms.Button();
			this.rejectBtn = new System.Windows.Forms.Button();
			this.title = new System.Windows.Forms.Label();
			this.midalinLogo = new System.Windows.Forms.PictureBox();
			this.messageLbn = new System.Windows.Forms.Label();
			this.countdown = new System.Windows.Forms.Label();
			this.prcLogo = new System.Windows.Forms.PictureBox();
			this.closeBtn = new System.Windows.Forms.PictureBox();
			this.velrarenLogo = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.prcLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.closeBtn)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// acceptBtn
			// 
			this.acceptBtn.BackColor = System.Drawing.Color.FromArgb(4, 18, 26);
			this.acceptBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("acceptBtn.BackgroundImage")));
			this.acceptBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.acceptBtn.FlatAppearance.BorderSize = 0;
			this.acceptBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.acceptBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.acceptBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.acceptBtn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.acceptBtn.ForeColor = System.Drawing.Color.Transparent;
			this.acceptBtn.Location = new System.Drawing.Point(194, 358);
			this.acceptBtn.Margin = new System.Windows.Forms.Padding(2);
			this.acceptBtn.Name = "acceptBtn";
			this.acceptBtn.Size = new System.Drawing.Size(151, 38);
			this.acceptBtn.TabIndex = 1;
			this.acceptBtn.TabStop = false;
			this.acceptBtn.Text = "ALLOW";
			this.acceptBtn.UseVisualStyleBackColor = false;
			this.acceptBtn.Click += new System.EventHandler(this.acceptBtn_Click);
			// 
			// rejectBtn
			// 
			this.rejectBtn.BackColor = System.Drawing.Color.FromArgb(4, 18, 26);
			this.rejectBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rejectBtn.BackgroundImage")));
			this.rejectBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.rejectBtn.FlatAppearance.BorderSize = 0;
			this.rejectBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.rejectBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.rejectBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.rejectBtn.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.rejectBtn.ForeColor = System.Drawing.Color.Transparent;
			this.rejectBtn.Location = new System.Drawing.Point(358, 358);
			this.rejectBtn.Margin = new System.Windows.Forms.Padding(2);
			this.rejectBtn.Name = "rejectBtn";
			this.rejectBtn.Size = new System.Drawing.Size(155, 38);
			this.rejectBtn.TabIndex = 2;
			this.rejectBtn.TabStop = false;
			this.rejectBtn.Text = "REJECT";
			this.rejectBtn.UseVisualStyleBackColor = false;
			this.rejectBtn.Click += new System.EventHandler(this.rejectBtn_Click);
			// 
			// title
			// 
			this.title.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.title.ForeColor = System.Drawing.Color.Gainsboro;
			this.title.Location = new System.Drawing.Point(30, 108);
			this.title.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.title.Name = "title";
			this.title.Size = new System.Drawing.Size(616, 72);
			this.title.TabIndex = 3;
			this.title.Text = "Your IT administrator (it.admin@company.example)\r\n wants to remotely access your device";
			this.title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// midalinLogo
			// 
			this.midalinLogo.Image = ((System.Drawing.Image)(resources.GetObject("midalinLogo.Image")));
			this.midalinLogo.Location = new System.Drawing.Point(13, 11);
			this.midalinLogo.Margin = new System.Windows.Forms.Padding(2);
			this.midalinLogo.Name = "midalinLogo";
			this.midalinLogo.Size = new System.Drawing.Size(134, 35);
			this.midalinLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.midalinLogo.TabIndex = 9;
			this.midalinLogo.TabStop = false;
			// 
			// messageLbn
			// 
			this.messageLbn.Font = new System.Drawing.Font("Arial", 10F);
			this.messageLbn.ForeColor = System.Drawing.Color.Gainsboro;
			this.messageLbn.Location = new System.Drawing.Point(11, 180);
			this.messageLbn.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.messageLbn.Name = "messageLbn";
			this.messageLbn.Size = new System.Drawing.Size(665, 97);
			this.messageLbn.TabIndex = 10;
			this.messageLbn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// countdown
			// 
			this.countdown.Font = new System.Drawing.Font("Arial", 10F);
			this.countdown.ForeColor = System.Drawing.Color.Gainsboro;
			this.countdown.Location = new System.Drawing.Point(11, 305);
			this.countdown.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.countdown.Name = "countdown";
			this.countdown.Size = new System.Drawing.Size(665, 39);
			this.countdown.TabIndex = 11;
			this.countdown.Text = "Automatically allow in 57 seconds";
			this.countdown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// prcLogo
			// 
			this.prcLogo.Image = ((System.Drawing.Image)(resources.GetObject("prcLogo.Image")));
			this.prcLogo.Location = new System.Drawing.Point(316, 46);
			this.prcLogo.Name = "prcLogo";
			this.prcLogo.Size = new System.Drawing.Size(59, 59);
			this.prcLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.prcLogo.TabIndex = 12;
			this.prcLogo.TabStop = false;
			// 
			// closeBtn
			// 
			this.closeBtn.Image = ((System.Drawing.Image)(resources.GetObject("closeBtn.Image")));
			this.closeBtn.Location = new System.Drawing.Point(654, 11);
			this.closeBtn.Name = "closeBtn";
			this.closeBtn.Size = new System.Drawing.Size(14, 14);
			this.closeBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.closeBtn.TabIndex = 13;
			this.closeBtn.TabStop = false;
			this.closeBtn.MouseClick += new System.Windows.Forms.MouseEventHandler(this.closeBtn_MouseClick);
			// 
			// velrarenLogo
			// 
			this.velrarenLogo.Image = ((System.Drawing.Image)(resources.GetObject("velrarenLogo.Image")));
			this.velrarenLogo.Location = new System.Drawing.Point(13, 11);
			this.velrarenLogo.Margin = new System.Windows.Forms.Padding(2);
			this.velrarenLogo.Name = "velrarenLogo";
			this.velrarenLogo.Size = new System.Drawing.Size(134, 35);
			this.velrarenLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.velrarenLogo.TabIndex = 14;
			this.velrarenLogo.TabStop = false;
			// 
			// PrcDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(4, 18, 26);
			this.ClientSize = new System.Drawing.Size(680, 420);
			this.Controls.Add(this.velrarenLogo);
			this.Controls.Add(this.closeBtn);
			this.Controls.Add(this.prcLogo);
			this.Controls.Add(this.countdown);
			this.Controls.Add(this.messageLbn);
			this.Controls.Add(this.midalinLogo);
			this.Controls.Add(this.title);
			this.Controls.Add(this.rejectBtn);
			this.Controls.Add(this.acceptBtn);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(1);
			this.Name = "PrcDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "prcDialog";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.PrcDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.midalinLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.prcLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.closeBtn)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.velrarenLogo)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button acceptBtn;
		private System.Windows.Forms.Button rejectBtn;
		private System.Windows.Forms.Label title;
		private System.Windows.Forms.PictureBox midalinLogo;
		private System.Windows.Forms.Label messageLbn;
		private System.Windows.Forms.Label countdown;
		private System.Windows.Forms.PictureBox prcLogo;
		private System.Windows.Forms.PictureBox closeBtn;
		private System.Windows.Forms.PictureBox velrarenLogo;
	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using agentui.Properties;

namespace agentui
{
	// Tells the user that the administrator blocked the device; closes by its button or after the
	// timeout.
	public class DcNotificationDialog : FormBase
	{
		private int timeout;
		private readonly Label title = new Label();
		private readonly Label description = new Label();
		private readonly Button closeBtn = new Button();

		public DcNotificationDialog()
		{
			BackColor = Color.FromArgb(4, 18, 26);
			ClientSize = new Size(420, 200);
			FormBorderStyle = FormBorderStyle.None;
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "dcNotificationDialog";

			Controls.Add(new PictureBox { Name = "velrarenLogo", Location = new Point(13, 11), Size = new Size(134, 35) });
			Controls.Add(new PictureBox { Name = "midalinLogo", Location = new Point(13, 11), Size = new Size(134, 35) });

			title.Font = new Font("Arial", 12F, FontStyle.Bold);
			title.ForeColor = Color.Gainsboro;
			title.Location = new Point(10, 50);
			title.Size = new Size(400, 30);
			title.TextAlign = ContentAlignment.MiddleCenter;
			title.Text = strings.DeviceBlocked;
			Controls.Add(title);

			description.Font = new Font("Arial", 10F);
			description.ForeColor = Color.Gainsboro;
			description.Location = new Point(10, 85);
			description.Size = new Size(400, 50);
			description.TextAlign = ContentAlignment.MiddleCenter;
			description.Text = strings.DeviceBlockedDescription;
			Controls.Add(description);

			closeBtn.Name = "closeBtn";
			closeBtn.FlatStyle = FlatStyle.Flat;
			closeBtn.ForeColor = Color.Gainsboro;
			closeBtn.Location = new Point(135, 150);
			closeBtn.Size = new Size(150, 34);
			closeBtn.Text = strings.Close.ToUpper();
			closeBtn.Click += (s, e) => Close();
			Controls.Add(closeBtn);

			InitializeBaseForm();
			SetTrayPosition();
			Load += DcNotificationDialog_Load;
		}

		public void SetTimeout(int timeout)
		{
			this.timeout = timeout;
		}

		private void DcNotificationDialog_Load(object sender, EventArgs e)
		{
			if (timeout <= 0) { return; }

			var timer = new Timer { Interval = timeout * 1000 };
			timer.Tick += (s, a) => { timer.Stop(); Close(); };
			timer.Start();
		}
	}
}

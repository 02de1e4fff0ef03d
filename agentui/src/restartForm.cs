using System;
using System.Drawing;
using System.Windows.Forms;
using agentui.Properties;

namespace agentui
{
	// Restart, shutdown or log-off prompt. The answer is the exit code, as in PrcDialog; a postpone
	// also writes its minutes (-1 for all future ones) to standard output.
	public class restartForm : FormBase
	{
		public static class UiResponse
		{
			public const int Timeout  = 116;
			public const int Now      = 97;
			public const int Postpone = 112;
			public const int Cancel   = 99;
		}

		private string dialogType = "reboot";
		private string requestor = string.Empty;
		private int timeout;
		private bool postponed;

		private readonly Label title = new Label();
		private readonly Label description = new Label();
		private readonly Label countdown = new Label();
		private readonly Button nowBtn = new Button();
		private readonly Button laterBtn = new Button();
		private readonly Button cancelBtn = new Button();
		private readonly Label hideBtn = new Label();
		private readonly ContextMenuStrip postponeMenu = new ContextMenuStrip();

		public restartForm()
		{
			BackColor = Color.FromArgb(4, 18, 26);
			ClientSize = new Size(520, 280);
			FormBorderStyle = FormBorderStyle.None;
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "restartForm";

			Controls.Add(new PictureBox { Name = "velrarenLogo", Location = new Point(13, 11), Size = new Size(134, 35) });
			Controls.Add(new PictureBox { Name = "midalinLogo", Location = new Point(13, 11), Size = new Size(134, 35) });

			AddLabel(title, new Font("Arial", 12F, FontStyle.Bold), 50, 30);
			AddLabel(description, new Font("Arial", 10F), 85, 100);
			AddLabel(countdown, new Font("Arial", 10F), 190, 25);

			hideBtn.Name = "hideBtn";
			hideBtn.Text = "_";
			hideBtn.ForeColor = Color.Gainsboro;
			hideBtn.Location = new Point(495, 5);
			hideBtn.Size = new Size(20, 20);
			hideBtn.Click += (s, e) => Hide();
			Controls.Add(hideBtn);

			AddButton(nowBtn, "nowBtn", 40, (s, e) => Environment.Exit(UiResponse.Now));
			AddButton(laterBtn, "laterBtn", 190, (s, e) => postponeMenu.Show(laterBtn, 0, laterBtn.Height));
			AddButton(cancelBtn, "cancelBtn", 340, (s, e) => Environment.Exit(UiResponse.Cancel));
			cancelBtn.Text = strings.Close.ToUpper();

			InitializeBaseForm();
			SetTrayPosition();
			Load += restartForm_Load;
		}

		private void AddLabel(Label label, Font font, int top, int height)
		{
			label.Font = font;
			label.ForeColor = Color.Gainsboro;
			label.Location = new Point(10, top);
			label.Size = new Size(500, height);
			label.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(label);
		}

		private void AddButton(Button button, string name, int left, EventHandler click)
		{
			button.Name = name;
			button.FlatStyle = FlatStyle.Flat;
			button.ForeColor = Color.Gainsboro;
			button.Location = new Point(left, 225);
			button.Size = new Size(140, 34);
			button.Click += click;
			Controls.Add(button);
		}

		public void SetDialogType(string dialogType) { this.dialogType = dialogType.ToLower(); }
		public void SetRequestor(string requestor) { this.requestor = requestor; }
		public void SetTimeout(int timeout) { this.timeout = timeout; }
		public void SetPostponed(bool postponed) { this.postponed = postponed; }
		public void SetPostponeEnabled(bool enabled) { laterBtn.Visible = enabled; }
		public void SetCancelEnabled(bool enabled) { cancelBtn.Visible = enabled; }
		public void SetHideBtnEnabled(bool enabled) { hideBtn.Visible = enabled; }

		private void restartForm_Load(object sender, EventArgs e)
		{
			var shutdown = dialogType == "shutdown";

			title.Text = shutdown ? strings.ShutdownNeeded : strings.RestartNeeded;
			nowBtn.Text = shutdown ? strings.ShutdownNow : strings.RestartNow;
			laterBtn.Text = shutdown ? strings.ShutdownLater.ToUpper() : strings.RestartLater;

			string text;
			if (dialogType == "logoff")
				text = strings.ServiceRestartOtherLogOffDescription;
			else if (dialogType == "servicereboot")
				text = postponed ? strings.ServiceRestartOtherDescriptionPostponed : strings.ServiceRestartOtherDescription;
			else if (shutdown)
				text = postponed ? strings.ShutdownDescriptionPostponed : strings.ShutdownDescription;
			else
				text = postponed ? strings.RestartDescriptionPostponed : strings.RestartDescription;
			description.Text = text.Replace("%s", requestor);

			postponeMenu.Items.Add(new ToolStripLabel(strings.Postpone));
			AddPostpone(string.Format(strings.PostponeMinutes, 15), 15);
			AddPostpone(string.Format(strings.PostponeMinutes, 30), 30);
			AddPostpone(strings.PostponeHour, 60);
			AddPostpone(string.Format(strings.PostponeHours, 4), 240);
			AddPostpone(shutdown ? strings.PostponeShutdownForever : strings.PostponeForever, -1);

			// A timeout of 0 shows no countdown and waits for the user.
			countdown.Visible = timeout > 0;
			if (timeout > 0)
			{
				ShowCountdown();
				var timer = new Timer { Interval = 1000 };
				timer.Tick += OnTimedEvent;
				timer.Start();
			}
		}

		private void AddPostpone(string text, int minutes)
		{
			postponeMenu.Items.Add(text, null, (s, e) =>
			{
				Console.WriteLine(minutes);
				Environment.Exit(UiResponse.Postpone);
			});
		}

		private void ShowCountdown()
		{
			if (timeout >= 120)
				countdown.Text = timeout / 60 + " " + strings.TimerMinutes;
			else
				countdown.Text = timeout + " " + (timeout == 1 ? strings.TimerSecond : strings.TimerSeconds);
		}

		private void OnTimedEvent(object source, EventArgs e)
		{
			timeout--;
			if (timeout <= 0)
				Environment.Exit(UiResponse.Timeout);
			ShowCountdown();
		}
	}
}

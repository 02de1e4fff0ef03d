/*
 * Asks for consent to remote access and reports the answer only as the process exit code, taken
 * from UiResponse. The setters store values before the form is shown. Load applies them, starts a
 * one-second countdown when a timeout is given, and fills in the localized title and button texts.
 * Allow, reject and a left click on the close picture exit the process directly.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using agentui.Properties;

namespace agentui
{
	public partial class PrcDialog : FormBase
	{
		/// <summary>
		/// These values are passed to Environment.Exit and become the process exit code.
		/// </summary>
		public static class UiResponse
		{
			public const int Error   = 101;
			public const int Timeout = 116;
			public const int Allow   = 97;
			public const int Deny    = 100;
		}

		private int timeout;
		private string email;

		public void SetMessage(string message)
		{
			// A null or empty message leaves the label unchanged.
			if (string.IsNullOrEmpty(message)) { return; }

			messageLbn.Text = "\"" + message + "\"";
		}

		public void SetTimeout(int timeout)
		{
			this.timeout = timeout;
		}

		public void SetEmail(string email)
		{
			this.email = email;
		}

		public PrcDialog()
		{
			InitializeComponent();
			// This runs after InitializeComponent so the logo controls it looks up already exist.
			InitializeBaseForm();
		}

		private void PrcDialog_Load(object sender, EventArgs e)
		{
			// A timeout of 0 shows no countdown and waits for the user; otherwise the label is
			// filled before the first tick, and a timeout below 0 exits with Timeout here.
			countdown.Visible = timeout != 0;
			if (timeout != 0)
			{
				// The first call shows the full value and counts down once. With a timeout of 3,
				// Load shows 3, the ticks show 2 and then 1, and the process exits about two
				// seconds later. A timeout of 1 exits during Load.
				OnTimedEvent(null, null);
				// A Windows Forms timer raises Tick on the UI thread, so the handler can update
				// the label directly.
				var myTimer = new System.Windows.Forms.Timer();
				myTimer.Tick += new EventHandler(OnTimedEvent);
				myTimer.Interval = 1000;
				myTimer.Start();
			}

			// The with-email text receives the address as its format argument.
			if (string.IsNullOrEmpty(email))
				title.Text = strings.RemoteConnectWithoutEmail;
			else
				title.Text =  string.Format(strings.RemoteConnectWithEmail, email);

			closeBtn.Visible = false;
			acceptBtn.Text = strings.Allow.ToUpper();
			rejectBtn.Text = strings.Reject.ToUpper();
		}

		private void OnTimedEvent(Object source, EventArgs e)
		{
			countdown.Text = string.Format(strings.RemoteConnectAllowTimeout, timeout);

			if (timeout > 0)
			{
				timeout--;
			}

			// A negative timeout is never decremented, so it reaches this exit on the first call.
			if (timeout <= 0)
			{
				Environment.Exit(UiResponse.Timeout);
			}
		}

		private void acceptBtn_Click(object sender, EventArgs e)
		{
			Environment.Exit(UiResponse.Allow);
		}

		private void rejectBtn_Click(object sender, EventArgs e)
		{
			Environment.Exit(UiResponse.Deny);
		}

		private void closeBtn_MouseClick(object sender, MouseEventArgs e)
		{
			// Only a left click denies; other buttons are ignored.
			if (e.Button != MouseButtons.Left) { return; }
			Environment.Exit(UiResponse.Deny);
		}
	}
}

/*
 * Picks a dialog from command-line pairs of name and value, runs it, and returns 0 when its form
 * closes. The consent dialog also ends the process with its own exit codes. With fewer than two
 * arguments, the program shows nothing and returns 0. "open-backup-ui" only signals a named global
 * event. Any other -dialog value, including the default "reboot", configures the restart form,
 * which has logoff overrides applied first.
 */
using System;
using System.Windows.Forms;

namespace agentui
{
	internal static class Program
	{
		/// <summary>
		/// This overload matches names exactly and case-sensitively, and the first match wins. The
		/// loop stops before the last argument, so a name given without a following value falls
		/// back to the default.
		/// </summary>
		static string GetOption(string[]options, string option, string defaultValue)
		{
			for(int i = 0; i < options.Length - 1; i++ )
			{
				if (options[i] == option)
				{
					return options[i + 1];
				}
			}

			return defaultValue;
		}

		/// <summary>
		/// For ["-timeout","30"] this returns 30. A value that is not a number makes int.Parse
		/// throw a FormatException.
		/// </summary>
		static int GetOption(string[]options, string option, int defaultValue)
		{
			for(int i = 0; i < options.Length - 1; i++ )
			{
				if (options[i] == option)
				{
					return int.Parse(options[i + 1]);
				}
			}

			return defaultValue;
		}

		[STAThread]
		static int Main(string[] options)
		{
			if (options.Length < 2)
				return 0;

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var dialogType = GetOption(options, "-dialog", "reboot");

			if (dialogType == "dc-notification")
			{
				var timeout = GetOption(options, "-timeout", 20);
				var dcNotificationDialog = new DcNotificationDialog();

				dcNotificationDialog.SetTimeout(timeout);
				Application.Run(dcNotificationDialog);

				return 0;
			}

			if (dialogType == "prc")
			{
				var timeout = GetOption(options, "-timeout", 0);
				var message = GetOption(options, "-message", string.Empty);
				var email   = GetOption(options, "-email",   string.Empty);
				var prcDialog = new PrcDialog();

				prcDialog.SetMessage(message);
				prcDialog.SetTimeout(timeout);
				prcDialog.SetEmail(email);
				Application.Run(prcDialog);

				return 0;
			}

			if (dialogType == "open-backup-ui")
			{
				// Returns 1 when the event cannot be signalled.
				bool success = Events.SetEvent(@"Global\CbEventOpenUI");
				return success ? 0 : 1;
			}

			var requestor = GetOption(options, "-requestor", @"Administrator");
			var timeoutInSec = GetOption(options, "-timeout", 0);

			// Any nonzero number turns a flag on.
			var postponed = GetOption(options, "-postponed", 0) != 0;
			var postponeEnabled = GetOption(options, "-postpone", 0) != 0;
			var cancelEnabled = GetOption(options, "-cancel", 0) != 0;
			var logOff = GetOption(options, "-logoff", 0) != 0;

			// The hide button applies only to "servicereboot" in any letter case, and only when
			// the reboot is neither postponed nor a logoff.
			var hideBtnEnabled = !postponed && !logOff && dialogType.ToLower() == "servicereboot";
			if (postponed)
			{
				postponeEnabled = false;
			}
			// A logoff removes the countdown and the postpone and cancel choices.
			if (logOff)
			{
				dialogType = "logoff"; // use specialized message
				timeoutInSec = 0;
				postponeEnabled = false;
				cancelEnabled = false;
			}

			var restartForm = new restartForm();

			restartForm.SetDialogType(dialogType);
			restartForm.SetRequestor(requestor);
			restartForm.SetTimeout(timeoutInSec);
			restartForm.SetPostponed(postponed);
			restartForm.SetPostponeEnabled(postponeEnabled);
			restartForm.SetCancelEnabled(cancelEnabled);
			restartForm.SetHideBtnEnabled(hideBtnEnabled);
			Application.Run(restartForm);

			return 0;
		}
	}
}

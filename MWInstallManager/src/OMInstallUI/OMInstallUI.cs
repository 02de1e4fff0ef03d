using System.Threading;
using System.Windows;
using System.Windows.Controls;
using LANRITOR.Common.OMInstall;
using MWInstallManager.OMInstall;

namespace MWInstallManager.OMInstallUI
{
    /// <summary>
    /// The Onsite Manager setup window: checks the machine as it opens, then Start runs the step of
    /// the manager's type (new install, upgrade, configuration, registration) and shows its status and outcome.
    /// The WPF window is held, not derived from: every type of the program loads without WPF, which the
    /// silent verbs need where WPF is missing (WCF's configuration looks through all types of the program).
    /// </summary>
    public class OMInstallUI
    {
        public readonly Window Window = new Window();
        private readonly OmInstallManager manager;
        private readonly TextBlock status = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
        private readonly Button button = new Button { Content = "Start", Width = 90, Margin = new Thickness(10), HorizontalAlignment = HorizontalAlignment.Right };
        private bool finished;

        public OMInstallUI(OmInstallManager omInstallManager)
        {
            manager = omInstallManager;
            Window.Title = manager.Title;
            Window.Width = 560;
            Window.Height = 260;
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(button, Dock.Bottom);
            panel.Children.Add(button);
            panel.Children.Add(status);
            Window.Content = panel;

            manager.InstallStatusChangedEvent += (s, e) => ShowStatus(e.CurrentStatus, false);
            manager.InstallCompletedEvent += (s, e) => ShowStatus(e.InstallSucceeded ? Result(e.RebootPending) : e.FriendlyError, true);
            manager.RegisterCompletedEvent += (s, e) => ShowStatus(e.Succeeded ? Result(false) : e.FriendlyError, true);
            button.Click += (s, e) => Start();
            Window.Loaded += (s, e) => Validate();
        }

        private void Validate()
        {
            string text;
            if (!manager.OnStartupValidationFatal(out text))
            {
                ShowStatus(text.Trim(), true);
                return;
            }

            if (!manager.OnStartupValidationWarning(out text))
            {
                status.Text = text;
            }

            if (manager.OMInstallManagerType == OMInstallManagerType.OMNewInstall && manager.OnStartupHandleExistingMWDataDB(out text)
                && MessageBox.Show(Window, text, Window.Title, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                Window.Close();
            }
        }

        private void Start()
        {
            if (finished)
            {
                Window.Close();
                return;
            }

            if (manager.OMInstallManagerType == OMInstallManagerType.OMNewInstall)
            {
                SCOmInstallCheckResponse check = manager.CheckForExistingOMInstallation();
                if (check != null && check.DoesOMAlreadyExist
                    && MessageBox.Show(Window, manager.ConstructSCOmInstallCheckResponse(check), Window.Title, MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                {
                    return;
                }
            }

            button.IsEnabled = false;
            new Thread(() =>
            {
                switch (manager.OMInstallManagerType)
                {
                    case OMInstallManagerType.OMNewInstall: manager.Install(); break;
                    case OMInstallManagerType.OMManualUpgrade: manager.OMManualUpgrade(); break;
                    case OMInstallManagerType.OMConfiguration: manager.ConfigureAndRegisterOM(); ShowStatus(manager.Succeeded ? Result(false) : manager.FriendlyError, true); break;
                    default: manager.Register(); break;
                }
            }) { IsBackground = true }.Start();
        }

        private string Result(bool rebootPending)
        {
            MWInstallResourceManager resources = new MWInstallResourceManager();
            return manager.TitleOM + " " + resources.GetString("IDS_InstallSuccessfully") + (rebootPending ? " " + string.Format(resources.GetString("IDS_RequiresReboot"), manager.TitleOM) : "");
        }

        private void ShowStatus(string text, bool done)
        {
            Window.Dispatcher.BeginInvoke((System.Action)(() =>
            {
                status.Text = text;
                if (done)
                {
                    finished = true;
                    button.Content = "Close";
                    button.IsEnabled = true;
                }
            }));
        }
    }
}

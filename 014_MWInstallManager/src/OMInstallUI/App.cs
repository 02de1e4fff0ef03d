using System.Windows;

namespace MWInstallManager.OMInstallUI
{
    /// <summary>
    /// The WPF application that runs the setup window.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            ShutdownMode = ShutdownMode.OnMainWindowClose;
        }
    }
}

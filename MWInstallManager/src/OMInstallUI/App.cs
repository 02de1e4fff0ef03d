using System.Windows;

namespace MWInstallManager.OMInstallUI
{
    /// <summary>
    /// The WPF application that runs the setup window until it is closed.
    /// </summary>
    public class App
    {
        public int Run(OMInstallUI window)
        {
            return new Application { ShutdownMode = ShutdownMode.OnMainWindowClose }.Run(window.Window);
        }
    }
}

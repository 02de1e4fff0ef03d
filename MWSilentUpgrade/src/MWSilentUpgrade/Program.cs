/*
 * Entry point that hands the single launcher service to the service control manager;
 * ServiceBase.Run blocks until it stops.
 */
using System.ServiceProcess;
using LANRITOR.Setup;

namespace MWSilentUpgrade
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[] 
			{ 
				new MWInstallLauncherrService()
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}

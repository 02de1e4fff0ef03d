using System;
using System.ServiceProcess;

namespace MWExpertSystem
{
    /// <summary>
    /// The start of the MWExpertSystem service. Under the service control manager it runs as the
    /// service; run from a console (or under Mono, which has no service control manager here) it
    /// starts the service in place: each line read is a custom command code (as with
    /// "sc control MWExpertSystem N"), and "stop" or the end of the input stops it.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (!Environment.UserInteractive && Type.GetType("Mono.Runtime") == null)
            {
                ServiceBase.Run(new global::MWExpertSystem.Main());
                return;
            }

            ConsoleService service = new ConsoleService();
            service.StartService(args);
            Console.WriteLine("MWExpertSystem started; enter a custom command code, or stop");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "stop")
            {
                int command;
                if (int.TryParse(line.Trim(), out command))
                {
                    service.CustomCommand(command);
                }
            }
            service.StopService();
            Console.WriteLine("MWExpertSystem stopped");
        }

        private sealed class ConsoleService : global::MWExpertSystem.Main
        {
            public void CustomCommand(int command)
            {
                OnCustomCommand(command);
            }
        }
    }
}

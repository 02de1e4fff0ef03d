/*
 * Command-line entry point that checks the arguments, then either applies a patch policy from a
 * config file or removes it. It returns 0 on success and 1 on bad arguments, an unknown action, or
 * a Set that reports failure.
 */
using System;
using System.IO;
using System.Reflection;

namespace IXTADOR.OM.Patching.LocalGroupPolicyEditor
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            // Set needs a file name as its third argument, while Remove needs none and ignores any
            // extras. Words compare case-insensitively, so "patch remove" is accepted.
            if (args.Length < 2
                || !args[0].Equals("Patch", StringComparison.OrdinalIgnoreCase)
                || (args[1].Equals("Set", StringComparison.OrdinalIgnoreCase) && args.Length < 3))
            {
                Console.WriteLine($"Invalid command line parameters. " +
                    $"Valid input is: LGPEdit Patch Set/Remove [ConfigFileName]");
                return 1;
            }

            var policyConfigurator = new PatchPolicyConfigurator();

            if (args[1].Equals("Set", StringComparison.OrdinalIgnoreCase))
            {
                // The file name is resolved against the executable's folder, not the working
                // directory. A rooted path in args[2] replaces that folder, because Path.Combine
                // returns the rooted part.
                string configFileName = Path.Combine(
                    Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                    args[2]);

                if (!policyConfigurator.SetPolicy(configFileName))
                {
                    Console.WriteLine($"Set Policy failed");
                    return 1;
                }
            }
            else if (args[1].Equals("Remove", StringComparison.OrdinalIgnoreCase))
            {
                policyConfigurator.RemovePolicy();
            }
            else
            {
                Console.WriteLine($"Error: unknown action specified.");
                return 1;
            }

            return 0;
        }
    }
}

/*
 * The contract each collector meets: a name, temporary and output locations, and Collect.
 */
namespace MWDiagnosticCollector.Collectors
{
    public interface ILogCollector
    {       
        string Name { get; set; }

        string TempDir { get; set; }
        string OutputFileName { get; set; }

        bool Collect();
    }
}

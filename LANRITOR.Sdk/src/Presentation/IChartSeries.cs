/*
 * Abstract base for the series that bar and line charts collect.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IChartSeries
    {
        internal virtual void SubclassLock() { }
    }
}

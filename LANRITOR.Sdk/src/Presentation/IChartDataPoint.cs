/*
 * Abstract base for chart points; concrete subclasses can only exist inside this assembly.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IChartDataPoint
    {
        internal abstract void SubclassLock();
    }
}

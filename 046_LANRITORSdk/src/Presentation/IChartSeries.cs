namespace LANRITOR.Sdk.Presentation
{
    public abstract class IChartSeries
    {
        internal abstract void SubclassLock();
    }
}

/*
 * Chart layout type, the only kind ServiceModulePage.AddChartSection accepts.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IChartLayout : IContentLayout
    {

    }
}

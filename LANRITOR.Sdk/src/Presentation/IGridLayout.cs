/*
 * Grid layout type accepted by AddGridSection and ServiceModuleGridPage.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IGridLayout : IContentLayout
    {
    }
}

/*
 * Root layout type shared by lists, charts, grids and dialogs.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IContentLayout
    {
        internal virtual void SubclassLock() { }
    }
}

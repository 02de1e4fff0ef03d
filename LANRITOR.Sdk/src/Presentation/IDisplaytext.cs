/*
 * Base for display values stored in grid cells, lists and key/value pairs.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IDisplaytext
    {
        internal virtual void SubclassLock() { }
    }
}

/*
 * Base for page containers; its internal abstract member blocks subclassing outside this assembly.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class ContentContainer
    {
        internal abstract void SubclassLock();
    }
}

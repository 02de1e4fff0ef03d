namespace LANRITOR.Sdk.Presentation
{
    public abstract class IContentLayout
    {
        internal abstract void SubclassLock();
    }
}

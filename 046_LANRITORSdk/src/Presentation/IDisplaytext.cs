namespace LANRITOR.Sdk.Presentation
{
    public abstract class IDisplaytext
    {
        internal abstract void SubclassLock();
    }
}

/*
 * Abstract base for grid columns; concrete subclasses can only exist inside this assembly.
 */
namespace LANRITOR.Sdk.Presentation
{
    public abstract class IColumnDefinition
    {
        internal abstract void SubclassLock();
    }
}

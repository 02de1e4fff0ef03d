/*
 * Adapts the untyped listener interface to a typed one by casting each entry to T and passing it
 * to the abstract Write.
 */
namespace LANRITOR.Common
{
    public abstract class LogEntryListener<T> : IMWLogEntryListener where T : MWLogEntry
    {
        public abstract void Write(T entry);

        #region IMWLogEntryListener Members

        public void Write(MWLogEntry entry)
        {
            // An entry that is not a T throws InvalidCastException here. A null entry passes
            // through as null.
            Write((T)entry);
        }

        #endregion
    }
}

/*
 * Receives MWLogEntry values through Write; implementations decide what happens to each one.
 */
namespace LANRITOR.Common
{
    public interface IMWLogEntryListener
    {
        void Write(MWLogEntry entry);
    }
}

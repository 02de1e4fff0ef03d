/*
 * Search outcome where -1 means not run, kept distinct from failure at 0.
 */
namespace LANRITOR.Communication.Common
{
    public enum SearchResult
    {
        NotExecuted = -1,
        Failed = 0,
        Successful = 1,
    }
}

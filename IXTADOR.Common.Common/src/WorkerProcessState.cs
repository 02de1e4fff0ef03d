/*
 * Lists the load and unload states of a worker process, with Unknown as the default 0.
 */
namespace IXTADOR.Common.Common
{
    public enum WorkerProcessState
    {
        Unknown = 0,
        Loading = 1,
        Loaded = 2,
        Unloading = 3,
        Unloaded = 4,
        Error = 5,
    }
}

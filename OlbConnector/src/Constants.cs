/*
 * Byte size and object names that Program passes to DataManager to open the shared memory area,
 * its event and its mutex.
 */
namespace OlbConnector
{
    internal static class Constants
    {
        public const int DataSharedMemorySize = 10240; // 10 Kbyte
 
        public const string DataSharedMemoryName = @"Global\CbEventInfo";
        public const string BackupEventName = @"Global\CbEventData";
        public const string CommandEventName = "CBCommandEvent";
        public const string SharedMemoryMutexName = @"Global\CbEventMutex";
    };
}

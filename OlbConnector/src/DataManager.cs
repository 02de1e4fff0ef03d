/*
 * Passes one string at a time between processes through a named memory-mapped region, a named
 * auto-reset event and a named mutex. The constructor only stores the name, size and offset. Init
 * creates or opens the objects, and until it runs a write does nothing and a read returns an empty
 * string. A writer stores the payload under the mutex and sets the event; a reader waits for the
 * event, then reads from offset 0 under the mutex. Uninitialize clears every field, so Init can be
 * called again.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Threading;

namespace OlbConnector
{
    public class DataManager
    {
        private string _sharedMemoryName;
        private string _eventName;
        private string _mutexName;
        private long _sharedMemorySize;
        private long _sharedMemoryOffset;
        private MemoryMappedFile _dataSharedMemory = null;
        private MemoryMappedViewStream _dataViewStream = null;
        private EventWaitHandle _eventHandle;
        private Mutex _mutex;

        public DataManager(string sharedMemoryName, long sharedMemorySize, long sharedMemoryOffset = 0)
        {
            _sharedMemoryName = sharedMemoryName;
            _sharedMemoryOffset = sharedMemoryOffset;
            _sharedMemorySize = sharedMemorySize;
        }

        public void Init(string eventName, string mutexName)
        {
            // Each object is created only while its field is null, so a second Init keeps the
            // first objects and names.
            if (_dataSharedMemory == null)
            {
                _dataSharedMemory = MemoryMappedFile.CreateOrOpen(_sharedMemoryName, _sharedMemorySize);
                // The view begins at the stored offset; positions used in reads and writes are
                // relative to this view.
                _dataViewStream = _dataSharedMemory.CreateViewStream(_sharedMemoryOffset, _sharedMemorySize);
            }

            // An empty event name leaves the event unset, so writers never signal and readers do
            // not wait.
            if (_eventHandle == null && eventName.Length > 0)
            {
                _eventName = eventName;
                // Auto-reset: each Set releases a single waiting reader, and the event then resets
                // itself.
                _eventHandle = new EventWaitHandle(false, EventResetMode.AutoReset, _eventName);
            }
            // An empty mutex name turns off locking for both writes and reads.
            if (_mutex == null && mutexName.Length > 0)
            {
                _mutexName = mutexName;
                _mutex = new Mutex(false, _mutexName);
            }
        }

        /// <summary>
        /// The mutex handle is disposed but not released here, and the fields are cleared so
        /// Init can recreate them.
        /// </summary>
        public void Uninitialize()
        {
            if (_dataViewStream != null)
            {
                _dataViewStream.Flush();
               _dataViewStream.Dispose();
                _dataViewStream = null;
            }
            if (_eventHandle != null)
            {
                _eventHandle.Close();
                _eventHandle.Dispose();
                _eventHandle = null;
            }
            if (_mutex != null)
            {
                _mutex.Dispose();
                _mutex = null;
            }
            if (_dataSharedMemory != null)
            {
                _dataSharedMemory.Dispose();
                _dataSharedMemory = null;
            }
        }

        public void WriteDataToSharedMemory(string data, long position)
        {
            try
            {
                if (data == null)
                {
                    return;
                }

                if (_dataViewStream != null)
                {
                // The writer is not disposed, because disposing a BinaryWriter also closes the
                // view stream it wraps.
                BinaryWriter writer = new BinaryWriter(_dataViewStream);
                if (_mutex != null)
                {
                    _mutex.WaitOne();
                }
                    try
                    {
                    writer.BaseStream.Position = position;
                // Layout at position: int 1, int 0, then a length-prefixed string. The reader
                // skips both ints at offset 0, so both sides must use offset 0 to match.
                writer.Write(1);
                writer.Write(0);
                // BinaryWriter prefixes the string with its UTF-8 byte length as a 7-bit encoded
                // integer. For example, data {} is stored as 01 00 00 00, 00 00 00 00, 02 and then
                // the two bytes, 11 bytes in all.
                writer.Write(data);
                    if (_eventHandle != null)
                    {
                // Set while the mutex is still held, so a reader woken by it blocks until this
                // ReleaseMutex before it reads.
                _eventHandle.Set();
            }
                    }
                    finally
                    {
                    if (_mutex != null)
                    {
                _mutex.ReleaseMutex();
            }
                    }
        }
            }
            catch
            {
                // Any failure tears down the stream, event and mutex; later writes are then
                // ignored until Init is called again.
                Uninitialize();
            }
        }

        public void ReadDataFromSharedMemory(out string data)
        {
            data = "";
            if (_dataViewStream != null)
            {
                // As with the writer, the reader is left undisposed so that the view stays open.
                BinaryReader reader = new BinaryReader(_dataViewStream);
                // Waits for one signal and returns the newest payload.
                while (true)
                {
                    if (_eventHandle != null)
                    {
                        // Blocks with no timeout until a writer sets the event.
                        _eventHandle.WaitOne();
                    }
                    if (_mutex != null)
                    {
                        _mutex.WaitOne();
                    }
                    reader.BaseStream.Position = 0;
                    reader.ReadInt32();
                    reader.ReadInt32();
                    data = reader.ReadString();
                    if (_mutex != null)
                    {
                        _mutex.ReleaseMutex();
                    }
                    return;
                }
            }
        }
    }
}

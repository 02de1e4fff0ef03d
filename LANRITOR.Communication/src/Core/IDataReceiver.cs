namespace LANRITOR.Communication.Core
{
    /// <summary>
    /// Interface to receive all the data in a transmission.
    /// </summary>
    public interface IDataReceiver
    {
        void ReceiveData(int sequenceID, object header, object data);
    }
}

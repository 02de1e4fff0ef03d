/*
 * One request or response that HttpTransferChannel moves between threads. It carries the session
 * and transaction Guids, the action name, the raw body bytes and a closed flag.
 */
using System;
using System.Runtime.Serialization;
using System.Threading;

namespace LANRITOR.RemoteAccess.Common
{
    [Serializable]
    [DataContract]
    public class SoapTransferMessage
    {
        /// <summary>
        /// PostRequest gives each message a new unsignalled event, and PostResponse signals it so
        /// that GetResponse can wait on it. The field is excluded from both binary serialization
        /// and the data contract.
        /// </summary>
        [NonSerialized] public AutoResetEvent ItemArrivedEvent;

        #region Public Properties

        [DataMember] public Guid SessionGuid { get; set; }
        [DataMember] public Guid TransactionGuid { get; set; }
        [DataMember] public String Action { get; set; }
        [DataMember] public Byte[] Body { get; set; }
        [DataMember] public bool ChannelClosed { get; set; }

        #endregion
    }
}

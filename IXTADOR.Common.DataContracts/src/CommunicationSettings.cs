namespace IXTADOR.Common.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// <para>Represents the communication settings embedded in an IXTADOR package.</para>
    /// </summary>
    [DataContract]
    public class CommunicationSettings
    {
        /// <summary>
        /// <para>Specifies the ScMessagingUrl.</para>
        /// </summary>
        [DataMember]
        public string ScMessagingUrl { get; set; }

        /// <summary>
        /// The ports are plain ints with no range check here. A value of 0 means the port was never
        /// set.
        /// </summary>
        [DataMember]
        public int MwExpertSystemCommPort { get; set; }

        [DataMember]
        public string RemoteControlIpAddress { get; set; }

        /// <summary>
        /// This port pairs with RemoteControlIpAddress above.
        /// </summary>
        [DataMember]
        public int RemoteControlPort { get; set; }
    }
}

/*
 * Declares the WCF data contracts and service contracts for test and antivirus operations in two
 * namespaces, MWExpertystemController and MWExpertSystemController, each with its own copy of the
 * data classes. The classes hold only public fields marked DataMember, so DataContractSerializer
 * sends exactly those fields. The SendHeartBeat operations return a SiteStatus. The IMidalinTest
 * operations take a ServiceSummary, an AvVirusVault, IDs or command objects, and each reports its
 * outcome only as a bool.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using LANRITOR.Communication.Commands;
namespace MWRemotingDBInterface.MWExpertystemController
{
    /// <summary>
    /// Heartbeat reply with two non-nullable counters: a member missing from the message
    /// deserializes as 0, not null.
    /// </summary>
    [DataContract()]
    public class SiteStatus
    {
        [DataMember()]
        public int receivedID;

        [DataMember()]
        public int processedID;
    }

    /// <summary>
    /// Same members as MWExpertSystemController.ServiceSummary, but a separate type whose default
    /// contract namespace comes from this CLR namespace. The two are not interchangeable on the
    /// wire, and an edit to one must be repeated in the other.
    /// </summary>
    [DataContract]
    public class ServiceSummary
    {
        [DataMember]
        public int receivedID;

        [DataMember]
        public int processedID;
        
        [DataMember()]
        public Guid DeviceGuid;

        /// <summary>
        /// Reference-typed array, so it can arrive null or empty. Check it before indexing.
        /// </summary>
        [DataMember()]
        public byte[] OMRowVersion;

        [DataMember()]
        public DateTime DateCreated;

        [DataMember()]
        public DateTime DateModified;

        [DataMember()]
        public Guid SyncGuid;

        [DataMember()]
        public String AntivirusVersion;

        [DataMember()]
        public String DefinitionVersion;

        /// <summary>
        /// The nullable members from here down let a missing value (null) be told apart from a
        /// reported 0, for example ObjectsScanned null versus ObjectsScanned 0.
        /// </summary>
        [DataMember()]
        public DateTime? LastDefinitionUpdate;

        [DataMember()]
        public int? ItemsInVirusVault;

        [DataMember()]
        public DateTime? LastScanDate;

        [DataMember()]
        public int? ObjectsScanned;

        [DataMember()]
        public int? InfectionsFound;

        [DataMember()]
        public int? InfectionsNotRemoved;
    }

    /// <summary>
    /// Field names become the serialized element names, including the snake_case ones below.
    /// Renaming any field changes the wire format for existing clients.
    /// </summary>
    [DataContract]
    public class AvVirusVault
    {
        [DataMember()]
        public Guid DeviceGuid;

        [DataMember()]
        public byte[] OMRowVersion;

        [DataMember()]
        public DateTime DateCreated;

        [DataMember()]
        public DateTime DateModified;

        [DataMember()]
        public Guid SyncGuid;

        [DataMember()]
        public int id;

        [DataMember()]
        public int device_id;

        [DataMember()]
        public String threat_description;

        [DataMember()]
        public String object_name;

        [DataMember()]
        public String orig_object_name;

        [DataMember()]
        public int? threat_object_type_id;

        [DataMember()]
        public int? threat_severity_id;

        [DataMember()]
        public int? threat_state;

        [DataMember()]
        public int? threat_type_id;

        [DataMember()]
        public DateTime? detection_time;

        [DataMember()]
        public int? process_id;

        [DataMember()]
        public int? threat_source_id;

        [DataMember()]
        public int? successfully_sent;

        [DataMember()]
        public int? watch_for_delete;

        [DataMember()]
        public int? watch_for_alert;
    }
}

namespace MWRemotingDBInterface.MWExpertystemController
{
    /// <summary>
    /// Shares its operations with ISiteNotCommunicatingTest, apart from IsOnline, which only this
    /// contract has.
    /// </summary>
    [ServiceContract()]
    public interface IMWExpertSystemTest
    {
        [OperationContract]
        bool IsOnline();
        /// <summary>
        /// The Set...Mode operations each take a bool switch and return a bool. The contract does
        /// not fix what true or false means for either.
        /// </summary>
        [OperationContract]
        bool SetHeartBeatMode(bool mode);

        [OperationContract]
        bool SetReliableDataXferMode(bool mode);

        [OperationContract]
        bool SetOMCommandMode(bool mode);

        [OperationContract]
        bool DisableAssetScan();

        [OperationContract]
        bool EnableAssetScan();

        [OperationContract]
        bool DisableNetworkScan();

        [OperationContract]
        bool EnableNetworkScan();

        /// <summary>
        /// Returns the SiteStatus from this namespace, so its reply type differs from the one in
        /// ISiteNotCommunicatingTest.
        /// </summary>
        [OperationContract()]
        SiteStatus SendHeartBeat();
    }
}

namespace MWRemotingDBInterface.MWExpertSystemController
{
        /// <summary>
        /// Second set of data classes. The IMidalinTest and ISiteNotCommunicatingTest operations
        /// below use these, because unqualified type names resolve to the enclosing namespace
        /// first.
        /// </summary>
        [DataContract]
        public class ServiceSummary
        {
            [DataMember]
            public int receivedID;

            [DataMember]
            public int processedID;

            [DataMember()]
            public Guid DeviceGuid;

            [DataMember()]
            public byte[] OMRowVersion;

            [DataMember()]
            public DateTime DateCreated;

            [DataMember()]
            public DateTime DateModified;

            [DataMember()]
            public Guid SyncGuid;

            [DataMember()]
            public String AntivirusVersion;

            [DataMember()]
            public String DefinitionVersion;

            [DataMember()]
            public DateTime? LastDefinitionUpdate;

            [DataMember()]
            public int? ItemsInVirusVault;

            [DataMember()]
            public DateTime? LastScanDate;

            [DataMember()]
            public int? ObjectsScanned;

            [DataMember()]
            public int? InfectionsFound;

            [DataMember()]
            public int? InfectionsNotRemoved;
        }

        /// <summary>
        /// Same members as the AvVirusVault in MWExpertystemController. It is a distinct contract
        /// type, so changes must be made to both.
        /// </summary>
        [DataContract]
        public class AvVirusVault
        {
            [DataMember()]
            public Guid DeviceGuid;

            [DataMember()]
            public byte[] OMRowVersion;

            [DataMember()]
            public DateTime DateCreated;

            [DataMember()]
            public DateTime DateModified;

            [DataMember()]
            public Guid SyncGuid;

            [DataMember()]
            public int id;

            [DataMember()]
            public int device_id;

            [DataMember()]
            public String threat_description;

            [DataMember()]
            public String object_name;

            [DataMember()]
            public String orig_object_name;

            [DataMember()]
            public int? threat_object_type_id;

            [DataMember()]
            public int? threat_severity_id;

            [DataMember()]
            public int? threat_state;

            [DataMember()]
            public int? threat_type_id;

            [DataMember()]
            public DateTime? detection_time;

            [DataMember()]
            public int? process_id;

            [DataMember()]
            public int? threat_source_id;

            [DataMember()]
            public int? successfully_sent;

            [DataMember()]
            public int? watch_for_delete;

            [DataMember()]
            public int? watch_for_alert;
        }

        /// <summary>
        /// Reply type for ISiteNotCommunicatingTest.SendHeartBeat. It has the same two counters as
        /// the other SiteStatus but is a separate type.
        /// </summary>
        [DataContract()]
        public class SiteStatus
        {
            [DataMember()]
            public int receivedID;

            [DataMember()]
            public int processedID;
        }

        /// <summary>
        /// Two operations take the data classes above, and the rest take plain IDs, strings, flags
        /// or command objects. All return only a bool, so no failure detail reaches the caller.
        /// </summary>
        [ServiceContract()]
        public interface IMidalinTest
        {
            [OperationContract]
            bool AVUpdateServiceSummary(ServiceSummary serviceSummary);

            [OperationContract]
            bool AVUpdateVirusVault(AvVirusVault virusVault);

            /// <summary>
            /// policyConfig is passed as an opaque string, and policyGuid travels alongside the
            /// integer policyID.
            /// </summary>
            [OperationContract]
            bool AVUpdateAntivirusPolicy(int deviceID, int policyID, string policyConfig, Guid policyGuid);

            [OperationContract]
            bool AVInstallAntivirus(int deviceID, int policyID);

            [OperationContract]
            bool AVUninstallAntivirus(int deviceID);

            [OperationContract]
            bool AVAssignPolicy(int deviceID, int policyID);

            [OperationContract]
            bool AVUpdateAntivirusPackage();

            [OperationContract]
            bool AVAntivirus(bool enable);

            /// <summary>
            /// tableMask is a ulong, giving 64 bit positions. This contract does not define which
            /// bits mean what.
            /// </summary>
            [OperationContract]
            bool AVAuth(int deviceID, ulong tableMask);

            /// <summary>
            /// Both test operations take command types from LANRITOR.Communication.Commands. Those
            /// types must be serializable by the service's serializer for these operations to work.
            /// </summary>
            [OperationContract]
            bool AVActionTest(VelrarenServicesActionCommand cmddata);

            [OperationContract]
            bool AVServiceStateTest(VelrarenServicesStateCommand action);
        }

        /// <summary>
        /// Same operations as IMWExpertSystemTest except IsOnline, with SendHeartBeat bound to this
        /// namespace's SiteStatus.
        /// </summary>
        [ServiceContract()]
        public interface ISiteNotCommunicatingTest
        {
            [OperationContract]
            bool SetHeartBeatMode(bool mode);

            [OperationContract]
            bool SetReliableDataXferMode(bool mode);

            [OperationContract]
            bool SetOMCommandMode(bool mode);

            [OperationContract]
            bool DisableAssetScan();

            [OperationContract]
            bool EnableAssetScan();

            [OperationContract]
            bool DisableNetworkScan();

            [OperationContract]
            bool EnableNetworkScan();

            [OperationContract()]
            SiteStatus SendHeartBeat();
        }
    }

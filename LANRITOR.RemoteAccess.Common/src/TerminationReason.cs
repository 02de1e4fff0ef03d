/*
 * Defines the serializable codes for why a remote invitation ended. The codes are grouped into
 * numeric bands, so a value alone shows whether the session ended normally, failed after
 * connecting or failed before connecting. Every member carries EnumMember with no explicit value,
 * so the data contract serializer writes each member by its name, and renaming one changes its
 * serialized form.
 */
using System.Runtime.Serialization;
using IXTADOR.Common.Encryption;

namespace LANRITOR.RemoteAccess.Common
{
    /// <summary>
    /// Reasons for why the remote invitation was terminated. 
    /// </summary>
	[DataContract]
	public enum TerminationReason
	{
        // 00: Unknown
        [EnumMember]
        UnknownOrNoError = 0,

        // 01-99: User initiated
        [EnumMember]
        UserClosedClientApplication = 1,
        [EnumMember]
        EndOfSocketReached = 2,
        /// <summary>
        /// Despite naming a success, this value is in the 1-99 band, so it counts as a normal
        /// ending rather than an error.
        /// </summary>
        [EnumMember]
        LaunchUrlSuccess = 3,


        // 100-199: Errors that occur after the connection has been made
        [EnumMember]
        SocketClosed = 100,
        [EnumMember]
        SocketClosedFromRemoteDevice = 101,
        [EnumMember]
        SocketClosedFromTechPC = 102,
        [EnumMember]
        SocketTimedOut = 103,
        [EnumMember]
        SocketTimedOutFromRemoteDevice = 104,
        [EnumMember]
        SocketTimedOutFromTechPC = 105,
        [EnumMember]
        StreamError = 106,
        [EnumMember]
        StreamErrorFromRemoteDevice = 107,
        [EnumMember]
        StreamErrorFromTechPC = 108,
        [EnumMember]
        WcfError = 109,

        // 200-299: Errors that occur prior to the connection being established
        [EnumMember]
        RemoteAgentNotAvailable = 200,
        [EnumMember]
        CouldNotCreateSocket = 201,
        [EnumMember]
        CouldNotCreateSocketWithRemoteDevice = 202,
        [EnumMember]
        CouldNotCreateSocketWithTechPC = 203,
        [EnumMember]
        BadClientApplicationPath = 204,
        [EnumMember]
        CouldNotPushApplication = 205,
        [EnumMember]
        LaunchUrlError = 206,
        [EnumMember]
        NoUsersLoggedOnToRemoteDevice = 207,
        [EnumMember]
        WmiError = 208,
        [EnumMember]
        AdminShareError = 209,
        [EnumMember]
        CouldNotGenerateInvitationFile = 210,
        [EnumMember]
        BadRemoteInvitationFile = 211,
        [EnumMember]
        RANotInstalled = 212,
        [EnumMember]
        SessionIdleTimeout = 213,
        [EnumMember]
        SessionTimeout = 214,
        [EnumMember]
        NetFramework35Missing = 215,
        [EnumMember]
        BadClientApplicationPathPremiumRcLight = 216,
        [EnumMember]
        OldVersionPremiumRcLight = 217,
        /// <summary>
        /// This value is 110, which is in the 100-199 post-connection band even though it is listed
        /// among the 200-range entries, so any check by range groups it with errors after
        /// connecting.
        /// </summary>
        [EnumMember]
        BridgeClientEndOfSocketReached = 110,
        [EnumMember]
        BridgeClientHttpError = 111,
        [EnumMember]
        StreamTimeout = 112,
    }
}

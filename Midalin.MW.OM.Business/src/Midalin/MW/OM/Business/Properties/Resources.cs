namespace Midalin.MW.OM.Business.Properties
{
    /// <summary>
    /// The messages of the remote access code.
    /// </summary>
    internal static class Resources
    {
        internal static string ApplicationSourceFolderMissingFormat { get { return "The application source folder {0} does not exist."; } }
        internal static string AtLeastAbleToPushServerFormat { get { return "The {0} server was pushed to the device. "; } }
        internal static string CouldNotConnectMessageFormat { get { return "Could not connect to {0}:{1}."; } }
        internal static string CouldNotConnectToAdminShare { get { return "Could not connect to the ADMIN$ share of the device."; } }
        internal static string CouldNotPullApplicationFormat { get { return "Could not remove the application from {0}: {1}"; } }
        internal static string CouldNotPushApplicationFormat { get { return "Could not push the application to {0}: {1}"; } }
        internal static string RAInvitationNotCreated { get { return "Remote Assistance did not create the invitation file."; } }
        internal static string RANotInstalled { get { return "Remote Assistance is not installed on the device."; } }
        internal static string RAScriptFailedFormat { get { return "The Remote Assistance script failed: {0}"; } }
    }
}

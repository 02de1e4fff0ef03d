/*
 * Remote assistance failure reasons with explicit values 1 to 6; no member maps to 0.
 */
namespace LANRITOR.Communication.Commands
{
    public enum RemoteAssistanceErrorCode
    {
        WmiError = 1,
        AdminShareError = 2,
        RANotInstalledError = 3,
        NoUsersAreLoggedOn = 4,
        PortIsNotAvailable = 5,
        CouldNotGenerateInvitationFile = 6
    }
}

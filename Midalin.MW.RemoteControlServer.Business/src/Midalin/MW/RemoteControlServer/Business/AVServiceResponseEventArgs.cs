/*
 * Defines the callback signature for code that receives a virus vault command.
 */
using LANRITOR.Communication.Commands;

namespace Midalin.MW.RemoteControlServer.Business
{
    /// <summary>
    /// Handlers get the command object directly, with the raising object as sender.
    /// </summary>
    public delegate void AVServiceVirusVaultCommandHandler(object sender, AVServiceVirusVaultCommand command);
}

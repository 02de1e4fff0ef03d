using System;
using System.Runtime.Serialization;

namespace LANRITOR.Communication.Commands
{
    /// <summary>
    /// A fast command for the antivirus service's virus vault, handed to AVServiceVirusVaultCommandHandler.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AVServiceVirusVaultCommand : FastCommand
    {
    }
}

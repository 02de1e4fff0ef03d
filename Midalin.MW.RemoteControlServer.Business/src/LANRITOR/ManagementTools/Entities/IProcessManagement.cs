#region Using directives

using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Service contract for exposing the process management command set.
    /// </summary>
    [ServiceContract]
    public interface IProcessManagement : ITargetContext
    {
        /// <summary>
        /// Gets the list of running processes at the time of call.
        /// </summary>
        /// <returns>a list of process meta data metada class implementations for management</returns>
        [OperationContract]
        ProcessMetadataSummary GetProcessMetadataSummary();

        /// <summary>
        /// Kills one process by its unique identifier on the host machine.
        /// </summary>
        /// <returns>a true/false value indicating if the operation was successful</returns>
        [OperationContract]
        ProcessOperationResult KillProcess(int processID);
    }
}

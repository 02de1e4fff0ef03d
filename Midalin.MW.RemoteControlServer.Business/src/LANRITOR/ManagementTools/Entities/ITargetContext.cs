#region Using directives

using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Contract for exposing the select target context explicitly
    /// This needs to be exposed on all contracts and used as the first call to determine if the session is valid
    /// </summary>
    [ServiceContract]
    public interface ITargetContext
    {
        /// <summary>
        /// Clients call this first to check that the session is valid before other operations.
        /// </summary>
        [OperationContract]
        OperationResult GetTargetContext();
    }
}

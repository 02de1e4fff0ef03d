#region Using directives

using System.ServiceModel;

#endregion

namespace LANRITOR.ManagementTools.Entities
{
    /// <summary>
    /// Contract for exposing the startup management command set.
    /// </summary>
    [ServiceContract]
    public interface IStartupManager : ITargetContext
    {
        /// <summary>
        /// Gets the list of startup items available to the system.
        /// </summary>
        [OperationContract]
        StartupItemMetadataSummary GetStartupItems();

        /// <summary>
        /// Modifies one or more startup items by their unique ids passed in the changes.
        /// </summary>
        [OperationContract]
        StartupItemModificationResults ModifyStartupItems(StartupItemModifications changes);
    }
}

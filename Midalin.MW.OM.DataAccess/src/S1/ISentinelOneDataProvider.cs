namespace Midalin.MW.OM.DataAccess.S1
{
    using System;
    using global::IXTADOR.Common.DataContracts;
    using System.Collections.Generic;
    using global::IXTADOR.Common.Common;

    /// <summary>
    /// S1 deployment records are keyed by device GUID, one per device.
    /// </summary>
    public interface ISentinelOneDataProvider
    {
        /// <summary>
        /// This method inserts a new entry for the S1 deployment.
        /// </summary>
        void InsertS1Deployment(S1DeploymentOm s1Deployment);

        /// <summary>
        /// This method updates the existing entry for the S1 deployment in the S1Deployment table
        /// </summary>
        void UpdateS1Deployment(S1DeploymentOm s1Deployment);

        /// <summary>
        /// This method deletes the entry corresponding to the deviceGuid sent.
        /// </summary>
        void DeleteS1Deployment(Guid deviceGuid);

        /// <summary>
        /// This method checks for the existence of the S1 log corresponding to the device guid sent.
        /// </summary>
        bool ExistsS1DeploymentByDevice(Guid deviceGuid);

        /// <summary>
        /// This method returns a list of s1Deployment for the status sent from the database.
        /// </summary>
        List<S1DeploymentOm> GetDeploymentsByStatus(S1DeploymentStatus status);
    }
}

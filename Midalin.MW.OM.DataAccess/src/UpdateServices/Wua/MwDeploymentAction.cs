namespace Midalin.MW.OM.DataAccess.UpdateServices.Wua
{
    /// <summary>
    /// Contains possible values for the deployment action column in 
    /// MW_Deployments table.
    /// </summary>
    public enum MwDeploymentAction : byte
    {
        /// <summary>
        /// Values are persisted in MW_Deployments; append new actions rather than renumber.
        /// </summary>
        Install = 0,
        Uninstall = 1,
        PreDeploymentCheck = 2,
        Block = 3,
        Evaluate = 4,
        Bundle = 5
    }
}

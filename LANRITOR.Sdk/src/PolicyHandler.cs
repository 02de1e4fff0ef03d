using LANRITOR.Sdk.Data.Context;
using LANRITOR.Sdk.Data.DataAccess;
using System;

namespace LANRITOR.Sdk
{
    /// <summary>
    /// Represent the definition of a module that can export management policies.
    /// </summary>
    public class PolicyHandler
    {
        /// <summary>
        /// Save policy changes.
        /// </summary>
        /// <param name="context">model context.</param>
        /// <param name="policy">The policy to be saved.</param>
        /// <returns>ActionResult containing sucess results and any SQL ErrorMessages or warnings</returns>
        public virtual PolicyResult SavePolicy(IMultiSiteContext context, Policy policy)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Delete an existing policy.
        /// </summary>
        /// <param name="context">model context.</param>
        /// <param name="policyID">The policy to be deleted.</param>
        /// <returns>ActionResult containing sucess results and any SQL ErrorMessages or warnings</returns>
        public virtual ActionResult DeletePolicy(IMultiSiteContext context, int policyID)
        {
            throw new NotImplementedException();
        }
    }
}

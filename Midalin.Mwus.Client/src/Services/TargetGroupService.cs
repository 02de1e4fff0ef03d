/*
 * Manages a tenant's target groups over endpoints under api/v1/targetgroups: adding, deleting,
 * fetching one, listing the predefined ones and listing all. Every method reads TenantGuid from
 * the shared container first, builds a request through CreateRequest, executes it on the tenant
 * client, and passes the response to CheckError with a message that records the arguments and the
 * tenant GUID. Here the tenant GUID goes only into those messages; the requests built in this
 * class carry no tenant parameter.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Services
{
    /// <inheritdoc />
    public class TargetGroupService : TenantServiceBase, ITargetGroupService
    {
        public TargetGroupService(ITenantRestClient client, ITenantGuidContainer tenantGuidContainer)
            : base(client, tenantGuidContainer, "api/v1/targetgroups") { }


        /// <inheritdoc />
        public TargetGroup AddTargetGroup(string targetGroupName, Guid? targetGroupGuid)
        {
            // Read once up front so the error message shows the tenant GUID in effect for this
            // call.
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("", Method.POST);
            request.AddQueryParameter("targetGroupName", targetGroupName);
            // The GUID query parameter is sent only when a value is given; with null the request
            // carries just targetGroupName, and string.Format renders the null as an empty value
            // in the error message.
            if (targetGroupGuid.HasValue)
            {
                request.AddQueryParameter("targetGroupGuid", targetGroupGuid.Value.ToString());
            }

            IRestResponse<TargetGroup> response = Client.Execute<TargetGroup>(request);
            var errorMessage = string.Format("AddTargetGroup(targetGroupName: {0}, targetGroupGuid: {1}) failed: tenantGuid: {2}",
                                             targetGroupName, targetGroupGuid, tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public void DeleteTargetGroup(Guid targetGroupGuid)
        {
            Guid tenantGuid = TenantGuid;
            // AddUrlSegment fills the {targetGroupGuid} placeholder with the GUID in its default
            // hyphenated form, so the path ends in the group's GUID.
            var request = CreateRequest("{targetGroupGuid}", Method.DELETE);
            request.AddUrlSegment("targetGroupGuid", targetGroupGuid.ToString());

            IRestResponse response = Client.Execute(request);
            var errorMessage = string.Format("DeleteTargetGroup(targetGroupGuid: {0}) failed: tenantGuid: {1}",
                                             targetGroupGuid, tenantGuid);
            CheckError(response, errorMessage);
        }


        /// <inheritdoc />
        public TargetGroup GetTargetGroup(Guid targetGroupGuid)
        {
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("{targetGroupGuid}", Method.GET);
            request.AddUrlSegment("targetGroupGuid", targetGroupGuid.ToString());

            IRestResponse<TargetGroup> response = Client.Execute<TargetGroup>(request);
            var errorMessage = string.Format("GetTargetGroup(targetGroupGuid: {0}) failed: tenantGuid: {1}",
                                             targetGroupGuid, tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public List<TargetGroup> GetPredefinedTargetGroups()
        {
            Guid tenantGuid = TenantGuid;
            // Requests the fixed predefined resource, a sibling of the per-GUID resource used by
            // GetTargetGroup and DeleteTargetGroup.
            var request = CreateRequest("predefined", Method.GET);

            IRestResponse<List<TargetGroup>> response = Client.Execute<List<TargetGroup>>(request);
            var errorMessage = string.Format("GetPredefinedTargetGroups() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public List<TargetGroup> GetTargetGroups()
        {
            Guid tenantGuid = TenantGuid;
            // The empty resource addresses the collection itself; AddTargetGroup posts to the same
            // resource, while this reads it.
            var request = CreateRequest("", Method.GET);

            IRestResponse<List<TargetGroup>> response = Client.Execute<List<TargetGroup>>(request);
            var errorMessage = string.Format("GetTargetGroups() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }
    }
}

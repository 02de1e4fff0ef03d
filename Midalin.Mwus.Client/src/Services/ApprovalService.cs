/*
 * Wraps the tenant-scoped approvals endpoints under api/v1/approvals: saving patch approvals,
 * declining patches, reading the approvals for one patch revision, and reading or saving patch-now
 * entries. Each method reads the tenant GUID, builds a request through CreateRequest, sends it
 * with the tenant client and hands the response to CheckError, which throws on any failure before
 * data is returned.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Services
{
    public class ApprovalService : TenantServiceBase, IApprovalService
    {
        public ApprovalService(ITenantRestClient client, ITenantGuidContainer tenantGuidContainer)
            : base(client, tenantGuidContainer, "api/v1/approvals")
        {
        }

        public void AddOrUpdateApprovals(List<PatchApproval> patchApprovals)
        {
            // The tenant GUID is read before the request so the error text names the tenant in
            // effect when the call started.
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("", Method.POST);
            req.AddJsonBody(patchApprovals);
            var res = Client.Execute(req);

            var caller = $"AddOrUpdateApprovals() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);
        }

        public void DeclinePatches(List<Guid> patchGuids)
        {
            var tmpTenantGuid = TenantGuid;
            // The sub-path "declined" becomes api/v1/approvals/declined, and the body is just the
            // GUID list.
            var req = CreateRequest("declined", Method.POST);
            req.AddJsonBody(patchGuids);
            var res = Client.Execute(req);

            var caller = $"DeclinePatches() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);
        }

        public List<PatchApproval> GetApprovals(Guid patchGuid, int revisionNumber)
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("", Method.GET);
            // Patch and revision go as query string values on the base path, so revision 3 is sent
            // as revisionNumber=3.
            req.AddQueryParameter("patchGuid", patchGuid.ToString());
            req.AddQueryParameter("revisionNumber", revisionNumber.ToString());
            var res = Client.Execute<List<PatchApproval>>(req);

            var caller = $"GetApprovals(patchGuid: {patchGuid}, revisionNumber: {revisionNumber}) failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);

            return res.Data;
        }

        public List<PatchNow> GetPatchNows()
        {
            var tmpTenantGuid = TenantGuid;
            // GET and POST share the patchnow sub-path, and only the method tells reading apart
            // from saving.
            var req = CreateRequest("patchnow", Method.GET);
            var res = Client.Execute<List<PatchNow>>(req);

            var caller = $"GetPatchNows() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);

            return res.Data;
        }

        public void UpdatePatchNows(List<PatchNow> patchNows)
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("patchnow", Method.POST);
            req.AddJsonBody(patchNows);
            var res = Client.Execute(req);

            var caller = $"UpdatePatchNows(...) failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);
        }
    }
}

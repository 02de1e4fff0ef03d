/*
 * Administers tenants through the admin client under api/v1/admin/tenants: creating and deleting
 * tenants, reading a tenant and its API key, listing tenant GUIDs overall or per environment, and
 * assigning a group of tenants to an environment. Each call builds its request from a sub-path,
 * with GUIDs filling URL placeholders, and lets CheckError turn failures into exceptions.
 */
using System;
using System.Collections.Generic;
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;

namespace Midalin.Mwus.Client.Services
{
    public class TenantService : AdminServiceBase, ITenantService
    {
        public TenantService(IAdminRestClient client) : base(client, "api/v1/admin/tenants")
        {
        }

        #region ITenantService

        public Tenant AddTenant(TenantInfo tenantInfo)
        {
            var req = CreateRequest("", Method.POST);
            // If the server answers with the TenantAlreadyExist error header, CheckError throws
            // TenantAlreadyExistsException with the tenant GUID from the error argument.
            req.AddJsonBody(tenantInfo);
            var res = Client.Execute<Tenant>(req);

            var caller = $"AddTenant(Guid: {tenantInfo.Guid}, Description: {tenantInfo.Description}, EnvironmentGuid: {tenantInfo.EnvironmentGuid}) failed";
            CheckError(res, caller);

            return res.Data;
        }

        public void SetEnvironmentGuid(List<Guid> tenantGuids, Guid environmentGuid)
        {
            // The environment goes in the path and the tenant GUIDs go in the JSON body, so one
            // PUT covers the whole list.
            var req = CreateRequest("environmentGuid/{environmentGuid}", Method.PUT);
            req.AddJsonBody(tenantGuids);
            req.AddUrlSegment("environmentGuid", environmentGuid.ToString());
            var res = Client.Execute(req);

            // The message reports only how many tenants were sent, not their GUIDs.
            var caller = $"SetEnvironmentGuid(NumberOfTenantGuids: {tenantGuids.Count}, EnvironmentGuid: {environmentGuid} ) failed";
            CheckError(res, caller);
        }

        public void DeleteTenant(Guid tenantGuid)
        {
            var req = CreateRequest("{tenantGuid}", Method.DELETE);
            req.AddUrlSegment("tenantGuid", tenantGuid.ToString());
            var res = Client.Execute(req);

            var caller = $"DeleteTenant(Guid: {tenantGuid}) failed";
            CheckError(res, caller);
        }

        public TenantInfo GetTenant(Guid tenantGuid)
        {
            var req = CreateRequest("{tenantGuid}", Method.GET);
            req.AddUrlSegment("tenantGuid", tenantGuid.ToString());
            var res = Client.Execute<TenantInfo>(req);

            var caller = $"GetTenant(Guid: {tenantGuid}) failed";
            CheckError(res, caller);

            return res.Data;
        }

        public string GetTenantApiKey(Guid tenantGuid)
        {
            // The key is read from the apikey sub-resource of the tenant and unwrapped from a
            // TypedValue.
            var req = CreateRequest("{tenantGuid}/apikey", Method.GET);
            req.AddUrlSegment("tenantGuid", tenantGuid.ToString());
            var res = Client.Execute<TypedValue<string>>(req);

            var caller = $"GetTenantApiKey(Guid: {tenantGuid}) failed";
            CheckError(res, caller);

            return res.Data.Value;
        }

        public List<Guid> GetTenantGuids()
        {
            var req = CreateRequest("guids", Method.GET);
            var res = Client.Execute<List<Guid>>(req);

            var caller = "GetTenantGuids() failed";
            CheckError(res, caller);

            return res.Data;
        }

        public List<Guid> GetTenantGuids(Guid environmentGuid)
        {
            // This overload narrows the list to one environment via guids/{environmentGuid}, while
            // the parameterless one requests guids with no filter.
            var req = CreateRequest("guids/{environmentGuid}", Method.GET);
            req.AddUrlSegment("environmentGuid", environmentGuid.ToString());
            var res = Client.Execute<List<Guid>>(req);

            var caller = $"GetTenantGuids(Guid: {environmentGuid}) failed";
            CheckError(res, caller);

            return res.Data;
        }
        #endregion
    }
}

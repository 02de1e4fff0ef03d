/*
 * Manages the devices of the current tenant under api/v1/devices: adding or updating a batch,
 * deleting all or selected devices, and reading one or all of them. Every call reads the tenant
 * GUID, builds the request, executes it with the tenant client and passes the response to
 * CheckError, so failures reach the caller as exceptions.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Services
{
    public class DeviceService : TenantServiceBase, IDeviceService
    {
        public DeviceService(ITenantRestClient client, ITenantGuidContainer tenantGuidContainer)
            : base(client, tenantGuidContainer, "api/v1/devices")
        {
        }

        public void AddOrUpdateDevices(List<PatchDevice> devices)
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("", Method.POST);
            req.AddJsonBody(devices);
            var res = Client.Execute(req);

            var caller = $"AddOrUpdateDevice(tenantGuid: {tmpTenantGuid}, ...) failed";
            CheckError(res, caller);
        }

        public void DeleteAllDevices()
        {
            var tmpTenantGuid = TenantGuid;
            // The "all" sub-path with DELETE removes every device, while the same path with GET in
            // GetAllDevices lists them.
            var req = CreateRequest("all", Method.DELETE);
            var res = Client.Execute(req);

            var caller = $"DeleteAllDevices() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);
        }

        public void DeleteDevices(List<Guid> deviceGuids)
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("", Method.DELETE);
            // Selected devices are deleted by sending their GUIDs as a JSON body on a DELETE to
            // the base path, not in the URL.
            req.AddJsonBody(deviceGuids);
            var res = Client.Execute(req);

            var caller = $"DeleteDevices() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);
        }

        public PatchDevice GetDevice(Guid deviceGuid)
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("{deviceGuid}", Method.GET);
            // The GUID fills the {deviceGuid} placeholder; if the server reports DeviceNotFound,
            // CheckError throws DeviceNotFoundException with the GUID from the error argument
            // header.
            req.AddUrlSegment("deviceGuid", deviceGuid.ToString());
            var res = Client.Execute<PatchDevice>(req);

            var caller = $"GetDevice(deviceGuid: {deviceGuid}) failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);

            return res.Data;
        }

        public List<PatchDevice> GetAllDevices()
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("all", Method.GET);
            var res = Client.Execute<List<PatchDevice>>(req);

            var caller = $"GetAllDevice() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);

            return res.Data;
        }
    }
}

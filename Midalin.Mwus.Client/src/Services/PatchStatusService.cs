/*
 * Reads patch device events for the current tenant from api/v1/patchstatus/deviceevents,
 * optionally starting from an anchor, and returns the server's next anchor through an out
 * parameter.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Midalin.Mwus.Client.Services
{
    public class PatchStatusService : TenantServiceBase, IPatchStatusService
    {
        public PatchStatusService(ITenantRestClient client, ITenantGuidContainer tenantGuidContainer)
            : base(client, tenantGuidContainer, "api/v1/patchstatus")
        {
        }

        public List<PatchDeviceEvent> GetPatchDeviceEvents(DateTime? anchorDate, out DateTime newAnchorDate)
        {
            var tmpTenantGuid = TenantGuid;
            var req = CreateRequest("deviceevents", Method.GET);
            if (anchorDate != null)
            {
                // Utc mode writes the anchor as UTC with a trailing Z and converts local times
                // first, unlike the round-trip format in MetadataService.
                var anchor = XmlConvert.ToString(anchorDate.Value, XmlDateTimeSerializationMode.Utc);
                req.AddQueryParameter("anchor", anchor);
            }

            var res = Client.Execute<AnchorConainerWithList<PatchDeviceEvent>>(req);

            var caller = $"GetPatchDeviceEvents() failed: tenantGuid: {tmpTenantGuid}";
            CheckError(res, caller);

            // The anchor is nullable in the response container and is unwrapped here.
            newAnchorDate = res.Data.Anchor.Value;
            return res.Data.Values;
        }
    }
}

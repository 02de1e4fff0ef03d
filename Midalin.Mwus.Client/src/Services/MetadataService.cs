/*
 * Fetches patch metadata through the admin client under api/v1/admin/metadata: classifications,
 * categories, supported languages, changed patch GUIDs and full patch records. GetPatchGuids works
 * incrementally: it sends the last anchor if there is one and returns the server's new anchor
 * through an out parameter for the next call. GetPatches then takes a GUID list in a POST body,
 * the same shape that GetPatchGuids returns.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;

namespace Midalin.Mwus.Client.Services
{
    public class MetadataService : AdminServiceBase, IMetadataService
    {
        public MetadataService(IAdminRestClient client) : base(client, "api/v1/admin/metadata")
        {
        }

        #region IMetadataService

        public List<PatchClassificationTransfer> GetPatchClassifications()
        {
            var req = CreateRequest("classifications", Method.GET);
            var res = Client.Execute<List<PatchClassificationTransfer>>(req);

            var caller = "GetPatchClassifications() failed";
            CheckError(res, caller);

            return res.Data;
        }

        public List<PatchCategoryTransfer> GetPatchCategories()
        {
            var req = CreateRequest("categories", Method.GET);
            var res = Client.Execute<List<PatchCategoryTransfer>>(req);

            var caller = "GetPatchCategories() failed";
            CheckError(res, caller);

            return res.Data;
        }

        public List<string> GetSupportedPatchLanguages()
        {
            var req = CreateRequest("languages", Method.GET);
            var res = Client.Execute<List<string>>(req);

            var caller = "GetSupportedPatchLanguages() failed";
            CheckError(res, caller);

            return res.Data;
        }

        public List<Guid> GetPatchGuids(DateTime? anchorDate, out DateTime newAnchor)
        {
            var req = CreateRequest("patchguids", Method.GET);
            // When there is no anchor, the request carries no query string at all.
            if (anchorDate.HasValue)
            {
                // RoundtripKind keeps the DateTime kind in the text: UTC values end in Z, local
                // ones carry their offset, and unspecified ones carry neither.
                var anchor = XmlConvert.ToString(anchorDate.Value, XmlDateTimeSerializationMode.RoundtripKind);
                req.AddQueryParameter("anchor", anchor);
            }
            var res = Client.Execute<AnchorConainerWithList<Guid>>(req);

            var caller = "GetPatchGuids() failed";
            CheckError(res, caller);

            // The anchor and the GUID list arrive in one container; newAnchor is the value a
            // following call passes back as anchorDate.
            newAnchor = res.Data.Anchor.Value;
            return res.Data.Values;
        }

        public List<PatchTransfer> GetPatches(List<Guid> guids)
        {
            var req = CreateRequest("patches", Method.POST);
            // The GUID list goes in the JSON body of a POST rather than in the URL.
            req.AddJsonBody(guids);
            var res = Client.Execute<List<PatchTransfer>>(req);

            var caller = "GetPatches() failed";
            CheckError(res, caller);

            return res.Data;
        }
        #endregion
    }
}

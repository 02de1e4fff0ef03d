/*
 * Reads and writes a tenant's configuration over endpoints under api/v1/config: single named
 * parameters, the full parameter map, and the selected category and classification GUID lists.
 * Each method reads TenantGuid from the shared container, builds a request with CreateRequest,
 * executes it on the tenant client, and passes the response to CheckError with a message naming
 * the call and tenant before any data is returned. Setters send JSON bodies with PUT and read
 * nothing back, while getters deserialize the body. Categories and classifications follow the same
 * pattern, each at its own path.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Services
{
    /// <summary>
    /// Allows getting and setting configuration parameters.
    /// </summary>
    public class TenantConfigService : TenantServiceBase, ITenantConfigService
    {
        public TenantConfigService(ITenantRestClient client, ITenantGuidContainer tenantGuidContainer)
            : base(client, tenantGuidContainer, "api/v1/config") { }


        /// <inheritdoc />
        public Dictionary<string, string> GetConfigParams()
        {
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("params", Method.GET);

            // Deserializes the body as a dictionary from string keys to string values, holding all
            // parameters in one call.
            IRestResponse<Dictionary<string, string>> response = Client.Execute<Dictionary<string, string>>(request);
            var errorMessage = string.Format("GetConfigParams() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public string GetConfigParam(string paramName)
        {
            Guid tenantGuid = TenantGuid;
            // The parameter name fills the {paramName} placeholder, so it travels as part of the
            // path rather than as a query value.
            var request = CreateRequest("params/{paramName}", Method.GET);
            request.AddUrlSegment("paramName", paramName);

            IRestResponse<TypedValue<string>> response = Client.Execute<TypedValue<string>>(request);
            var errorMessage = string.Format("GetConfigParam(\"{0}\") failed: tenantGuid: {1}", paramName, tenantGuid);
            CheckError(response, errorMessage);

            // The value comes wrapped in TypedValue, the same wrapper SetConfigParam sends, and is
            // unwrapped here.
            return response.Data.Value;
        }


        /// <inheritdoc />
        public void SetConfigParam(string paramName, string value)
        {
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("params/{paramName}", Method.PUT);
            request.AddUrlSegment("paramName", paramName);
            // Wrapping the value in a TypedValue object gives the JSON body the same shape that
            // GetConfigParam reads back.
            request.AddJsonBody(new TypedValue<string> { Value = value });

            IRestResponse response = Client.Execute(request);
            // The value is left out of the message and written as <value>, while the parameter
            // name and tenant appear.
            var errorMessage = string.Format("SetConfigParam(\"{0}\", <value>) failed: tenantGuid: {1}", paramName, tenantGuid);
            CheckError(response, errorMessage);
        }


        /// <inheritdoc />
        public void SetCategorySelection(List<Guid> categoryGuids)
        {
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("categories/selection", Method.PUT);
            // The whole list is sent as a JSON array in the PUT body; GetCategorySelection reads
            // the same resource back as a list of GUIDs.
            request.AddJsonBody(categoryGuids);

            IRestResponse response = Client.Execute(request);
            var errorMessage = string.Format("SetCategorySelection() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);
        }


        /// <inheritdoc />
        public List<Guid> GetCategorySelection()
        {
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("categories/selection", Method.GET);

            IRestResponse<List<Guid>> response = Client.Execute<List<Guid>>(request);
            var errorMessage = string.Format("GetCategorySelection() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public void SetClassificationSelection(List<Guid> classificationGuids)
        {
            Guid tenantGuid = TenantGuid;
            // Works like SetCategorySelection, but for classifications, at a parallel path read by
            // GetClassificationSelection.
            var request = CreateRequest("classifications/selection", Method.PUT);
            request.AddJsonBody(classificationGuids);

            IRestResponse response = Client.Execute(request);
            var errorMessage = string.Format("SetClassificationSelection() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);
        }


        /// <inheritdoc />
        public List<Guid> GetClassificationSelection()
        {
            Guid tenantGuid = TenantGuid;
            var request = CreateRequest("classifications/selection", Method.GET);

            IRestResponse<List<Guid>> response = Client.Execute<List<Guid>>(request);
            var errorMessage = string.Format("GetClassificationSelection() failed: tenantGuid: {0}", tenantGuid);
            CheckError(response, errorMessage);

            return response.Data;
        }
    }
}

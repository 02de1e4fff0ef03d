/*
 * Reads and writes service configuration parameters under api/v1/admin/config/params through the
 * admin client, with single values carried inside a TypedValue wrapper in both directions.
 */
using System.Collections.Generic;
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;

namespace Midalin.Mwus.Client.Services
{
    public class ConfigService : AdminServiceBase, IConfigService
    {
        public ConfigService(IAdminRestClient client) : base(client, "api/v1/admin/config/params")
        {
        }

        #region IConfigService

        public IDictionary<string, string> GetConfigParams()
        {
            var req = CreateRequest("", Method.GET);
            // The whole parameter set comes back as a name-to-value JSON object that is mapped
            // onto a dictionary.
            var res = Client.Execute<Dictionary<string, string>>(req);

            var caller = "GetConfigParams() failed";
            CheckError(res, caller);

            return res.Data;
        }

        public string GetConfigParam(string paramName)
        {
            var req = CreateRequest("{paramName}", Method.GET);
            // The name replaces the {paramName} placeholder, so a name of X requests
            // api/v1/admin/config/params/X.
            req.AddUrlSegment("paramName", paramName);
            var res = Client.Execute<TypedValue<string>>(req);

            var caller = $"GetConfigParam(\"{paramName}\") failed";
            CheckError(res, caller);

            return res.Data.Value;
        }

        public void SetConfigParam(string paramName, string value)
        {
            var req = CreateRequest("{paramName}", Method.PUT);
            req.AddUrlSegment("paramName", paramName);
            // The value is sent as a TypedValue body, the same shape that GetConfigParam reads
            // back.
            req.AddJsonBody(new TypedValue<string> { Value = value });
            var res = Client.Execute(req);

            var caller = $"SetConfigParam(\"{paramName}\", \"{value}\") failed";
            CheckError(res, caller);
        }

        #endregion
    }
}

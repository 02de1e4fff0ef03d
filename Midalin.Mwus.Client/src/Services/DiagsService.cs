/*
 * Asks the diagnostics endpoint whether the service is running, using the diags client and the
 * request building and error handling from ServiceBase.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;

namespace Midalin.Mwus.Client.Services
{
    public class DiagsService : ServiceBase<IDiagsRestClient>, IDiagsService
    {
        public DiagsService(IDiagsRestClient client) : base(client, "api/v1/diags")
        {
        }

        public bool IsServiceRunning()
        {
            var req = CreateRequest("servicestatus", Method.GET);
            var res = Client.Execute<TypedValue<bool>>(req);

            var caller = "IsServiceRunning() failed";
            CheckError(res, caller);

            // The flag arrives wrapped in a TypedValue object, so it is read from its Value.
            return res.Data.Value;
        }
    }
}

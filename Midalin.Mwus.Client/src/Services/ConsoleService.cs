/*
 * Wraps the console's web UI endpoints under api/v1/webui in blocking calls. Each method builds a
 * request for its relative path through CreateRequest, executes it on the console client given to
 * the constructor, hands the response to CheckError with a message naming the method, and then
 * returns the deserialized Data. SyncNow posts and returns nothing, the sync-result calls return
 * SyncDataModel records, and the string results arrive wrapped in TypedValue and are unwrapped. No
 * state is kept beyond the client and path held by the base class.
 */
using Midalin.Mwus.Client.DataModel;
using Midalin.Mwus.Client.Interfaces;
using RestSharp;
using System.Collections.Generic;

namespace Midalin.Mwus.Client.Services
{
    /// <summary>
    /// Encapsulates the console web UI service.
    /// </summary>
    public class ConsoleService : ServiceBase<IConsoleRestClient>, IConsoleService
    {
        /// <summary>
        /// Creates a new console service.
        /// </summary>
        /// <param name="client">The client.</param>
        public ConsoleService(IConsoleRestClient client)
            : base(client, "api/v1/webui")
        { }


        /// <inheritdoc />
        public void SyncNow()
        {
            // Posts to syncnow without a body; nothing is read back, so the call yields only the
            // error check.
            var request = CreateRequest("syncnow", Method.POST);

            IRestResponse response = Client.Execute(request);
            var errorMessage = "SyncNow() failed";
            CheckError(response, errorMessage);
        }


        /// <inheritdoc />
        public List<SyncDataModel> GetAllSyncResults()
        {
            var request = CreateRequest("syncresults", Method.GET);

            // Deserializes the body into a list of SyncDataModel, while GetLatestSyncResult below
            // asks syncresults/latest for a single record.
            IRestResponse<List<SyncDataModel>> response = Client.Execute<List<SyncDataModel>>(request);
            var errorMessage = "GetAllSyncResults() failed";
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public SyncDataModel GetLatestSyncResult()
        {
            var request = CreateRequest("syncresults/latest", Method.GET);

            IRestResponse<SyncDataModel> response = Client.Execute<SyncDataModel>(request);
            var errorMessage = "GetLatestSyncResult() failed";
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public bool IsSynchronizingNow()
        {
            var request = CreateRequest("issynchronizingnow", Method.GET);

            // The body is read as a bare boolean, unlike the string calls below, which expect a
            // wrapping object.
            IRestResponse<bool> response = Client.Execute<bool>(request);
            var errorMessage = "IsSynchronizingNow() failed";
            CheckError(response, errorMessage);

            return response.Data;
        }


        /// <inheritdoc />
        public string LogFileName()
        {
            var request = CreateRequest("logfilename", Method.GET);

            // The string arrives inside a TypedValue object, and its Value is taken out only after
            // CheckError has seen the response.
            IRestResponse<TypedValue<string>> response = Client.Execute<TypedValue<string>>(request);
            var errorMessage = "LogFileName() failed";
            CheckError(response, errorMessage);

            return response.Data.Value;
        }


        /// <inheritdoc />
        public string GetMwusVersion()
        {
            var request = CreateRequest("getmwusversion", Method.GET);

            IRestResponse<TypedValue<string>> response = Client.Execute<TypedValue<string>>(request);
            var errorMessage = "GetMwusVersion() failed";
            CheckError(response, errorMessage);

            return response.Data.Value;
        }
    }
}

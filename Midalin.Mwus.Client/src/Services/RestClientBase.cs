using Midalin.Mwus.Client.CustomJsonSerializer;
using RestSharp;

namespace Midalin.Mwus.Client.Services
{
    public class RestClientBase : RestClient
    {
        public RestClientBase(string baseurl) : base(baseurl)
        {
            //RestSharp decode JSON responses with property names in a case insentive way,
            //but when encoding the request for sending it's using the property names as given.
            //These handler registrations will override RestSharps own JSON serializer.
            AddHandler("application/json", NewtonsoftJsonSerializer.Default);
            AddHandler("text/json", NewtonsoftJsonSerializer.Default);
            AddHandler("text/x-json", NewtonsoftJsonSerializer.Default);
            AddHandler("text/javascript", NewtonsoftJsonSerializer.Default);
            AddHandler("*+json", NewtonsoftJsonSerializer.Default);
        }
    }
}

using RestSharp.Deserializers;

namespace RestSharp.Serializers
{
    /// <summary>
    /// Stand-in for RestSharp's JSON serializer interface of the version this client was written
    /// against; 106.15.0 has no such type. A serializer of both directions, so one object serves
    /// as the request's JsonSerializer and as a response handler.
    /// </summary>
    public interface IJsonSerializer : ISerializer, IDeserializer
    {
    }
}

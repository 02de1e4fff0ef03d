using Newtonsoft.Json;
using RestSharp;
using RestSharp.Serializers;
using System.IO;

namespace Midalin.Mwus.Client.CustomJsonSerializer
{
    public class NewtonsoftJsonSerializer : IJsonSerializer
    {
        public static NewtonsoftJsonSerializer Default => new NewtonsoftJsonSerializer(new JsonSerializer { NullValueHandling = NullValueHandling.Ignore });

        /// <summary>
        ///     Gets or sets the ContentType.
        /// </summary>
        public string ContentType { get => "application/json"; set { } }

        /// <summary>
        ///     Gets or sets the Date Format used when serialising objects.
        /// </summary>
        public string DateFormat { get; set; }

        /// <summary>
        ///     Gets or sets the Namespace.
        /// </summary>
        public string Namespace { get; set; }

        /// <summary>
        ///     Gets or sets the RootElement.
        /// </summary>
        public string RootElement { get; set; }

        private JsonSerializer serializer;

        public NewtonsoftJsonSerializer(JsonSerializer serializer)
        {
            this.serializer = serializer;
        }

        /// <summary>
        ///     Serialize the object as JSON.
        /// </summary>
        /// <param name="obj">Object to serialize.</param>
        /// <returns>JSON as String.</returns>
        public string Serialize(object obj)
        {
            using var stringWriter = new StringWriter();
            using var jsonTextWriter = new JsonTextWriter(stringWriter);
            serializer.Serialize(jsonTextWriter, obj);
            return stringWriter.ToString();
        }

        /// <summary>
        ///     Deserialize the JSON to the specified .NET type.
        /// </summary>
        /// <param name="response">The HTTP response object</param>
        /// <typeparam name="T">Type of object to deserialize to.</typeparam>
        /// <returns>An instance of <typeparamref name="T"/>.</returns>
        public T Deserialize<T>(IRestResponse response)
        {
            using var stringReader = new StringReader(response.Content);
            using var jsonTextReader = new JsonTextReader(stringReader);
            return serializer.Deserialize<T>(jsonTextReader);
        }
    }
}

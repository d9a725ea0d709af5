using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using IO.Swagger.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace IO.Swagger.Client
{
    /// <summary>
    /// API client is mainly responsible for making the HTTP call to the API backend.
    /// </summary>
    public class ApiClient
    {
        private readonly JsonSerializerSettings serializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiClient" /> class.
        /// </summary>
        public ApiClient(Configuration configuration)
        {
            Configuration = configuration;
        }

        /// <summary>
        /// Gets the Configuration (its BasePath is read at each call).
        /// </summary>
        public Configuration Configuration { get; private set; }

        /// <summary>
        /// Makes the asynchronous HTTP request: query parameters in the query string, postBody as JSON.
        /// </summary>
        public Task<IRestResponse> CallApiAsync(string path, Method method, List<KeyValuePair<string, string>> queryParams, object postBody)
        {
            var client = new RestClient(Configuration.BasePath);
            var request = new RestRequest(path, method);
            foreach (var param in queryParams)
            {
                request.AddQueryParameter(param.Key, param.Value);
            }
            if (method == Method.POST)
            {
                request.AddParameter("application/json", Serialize(postBody), ParameterType.RequestBody);
            }
            return client.ExecuteAsync(request);
        }

        /// <summary>
        /// Converts a query parameter to its string form (dates in Configuration.DateTimeFormat).
        /// </summary>
        public string ParameterToString(object obj)
        {
            if (obj is DateTime)
            {
                return ((DateTime)obj).ToString(Configuration.DateTimeFormat, CultureInfo.InvariantCulture);
            }
            return Convert.ToString(obj, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Serializes an object into a JSON string.
        /// </summary>
        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj, serializerSettings);
        }

        /// <summary>
        /// Deserializes the JSON content of a response into an object of the given type.
        /// </summary>
        public object Deserialize(IRestResponse response, Type type)
        {
            var result = JsonConvert.DeserializeObject(response.Content, type, serializerSettings);
            var plain = result as Result;
            if (plain != null && plain.Data is JValue)
            {
                plain.Data = ((JValue)plain.Data).Value;
            }
            return result;
        }
    }
}

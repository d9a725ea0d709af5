using System;
using System.IO;

namespace IO.Swagger.Client
{
    /// <summary>
    /// Represents a set of configuration settings
    /// </summary>
    public class Configuration : IReadableConfiguration
    {
        /// <summary>
        /// Default creation of exceptions for a given method name and response object
        /// </summary>
        public static readonly ExceptionFactory DefaultExceptionFactory = (methodName, response) =>
        {
            var status = (int)response.StatusCode;
            if (status >= 400)
            {
                return new ApiException(status, string.Format("Error calling {0}: {1}", methodName, response.Content), response.Content);
            }
            if (status == 0)
            {
                return new ApiException(status, string.Format("Error calling {0}: {1}", methodName, response.ErrorMessage), response.ErrorMessage);
            }
            return null;
        };

        private string _basePath;

        /// <summary>
        /// Gets or sets the default Configuration.
        /// </summary>
        public static Configuration Default { get; set; } = new Configuration();

        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration" /> class
        /// </summary>
        public Configuration()
        {
            ApiClient = new ApiClient(this);
            TempFolderPath = Path.GetTempPath();
            DateTimeFormat = "o";
        }

        /// <summary>
        /// Gets or sets the base path of the server; when not set, the environment variable
        /// NORVAFEN_API_URL, default http://127.0.0.1:5080 (no trailing slash).
        /// </summary>
        public string BasePath
        {
            get
            {
                if (_basePath != null)
                {
                    return _basePath;
                }
                var url = Environment.GetEnvironmentVariable("NORVAFEN_API_URL");
                return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080" : url).TrimEnd('/');
            }
            set { _basePath = value?.TrimEnd('/'); }
        }

        /// <summary>
        /// Gets the API client.
        /// </summary>
        public ApiClient ApiClient { get; private set; }

        /// <summary>
        /// Gets or sets the temporary folder path.
        /// </summary>
        public string TempFolderPath { get; set; }

        /// <summary>
        /// Gets or sets the date time format used when serializing query parameters.
        /// </summary>
        public string DateTimeFormat { get; set; }
    }
}

namespace Api.Model
{
    /// <summary>
    /// Constants shared by the client and the app.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Base URL of the files the server serves (pictures, attachments, recordings).
        /// </summary>
        public static string BASE_IMAGE_URL
        {
            get { return IO.Swagger.Client.Configuration.Default.BasePath + "/files/"; }
        }
    }
}

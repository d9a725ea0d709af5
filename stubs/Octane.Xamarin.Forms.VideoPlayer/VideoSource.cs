// Stand-in for Octane's VideoSource: the address (URL or file path) of a video, made from a string.
namespace Octane.Xamarin.Forms.VideoPlayer
{
    public class VideoSource
    {
        internal string Uri { get; private set; }

        public static VideoSource FromUri(string uri)
        {
            return new VideoSource { Uri = uri };
        }
    }
}

// Stand-in for Octane's VideoSource: the address (URL or file path) of a video, made from a string.
using Xamarin.Forms;

namespace Octane.Xamarin.Forms.VideoPlayer
{
    [TypeConverter(typeof(VideoSourceConverter))]
    public class VideoSource
    {
        internal string Uri { get; private set; }

        public static VideoSource FromUri(string uri)
        {
            return new VideoSource { Uri = uri };
        }
    }

    public class VideoSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            return value == null ? null : VideoSource.FromUri(value);
        }
    }
}

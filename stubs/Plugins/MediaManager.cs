// Stand-in for Plugin.MediaManager: an audio player without sound that keeps its state and ends each play after the item's length.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using MediaManager.Media;
using Xamarin.Forms;

namespace MediaManager.Media
{
    public class MediaItemEventArgs : EventArgs
    {
    }
}

namespace MediaManager
{
    public interface IMediaManager
    {
        event EventHandler<MediaItemEventArgs> MediaItemFinished;
        Task Play(string uri);
        Task Pause();
        Task PlayPause();
        bool IsPlaying();
    }

    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; } = new SilentMediaManager();
    }

    // The length of a WAV item comes from its header (local file or http(s) URL); any other item lasts one second.
    class SilentMediaManager : IMediaManager
    {
        static readonly TimeSpan Step = TimeSpan.FromMilliseconds(100);
        static readonly TimeSpan OtherLength = TimeSpan.FromSeconds(1);
        static readonly HttpClient http = new HttpClient();

        readonly object gate = new object();
        int run;
        bool playing;
        string item;
        TimeSpan position;
        TimeSpan length;

        public event EventHandler<MediaItemEventArgs> MediaItemFinished;

        /// <summary>
        /// The returned task finishes once timing has started and carries no media item. The
        /// library's Play instead yields the item it queued.
        /// </summary>
        public async Task Play(string uri)
        {
            int current;
            lock (gate)
            {
                current = ++run;
                playing = false;
                item = uri;
                position = TimeSpan.Zero;
            }
            TimeSpan itemLength = await ReadLength(uri);
            lock (gate)
            {
                if (current != run)
                    return;
                length = itemLength;
            }
            Start(current);
        }

        public Task Pause()
        {
            lock (gate)
            {
                if (playing)
                {
                    playing = false;
                    run++;
                }
            }
            return Task.CompletedTask;
        }

        public Task PlayPause()
        {
            int current;
            lock (gate)
            {
                if (playing || item == null)
                {
                    playing = false;
                    run++;
                    return Task.CompletedTask;
                }
                if (position >= length)
                    position = TimeSpan.Zero;
                current = ++run;
            }
            Start(current);
            return Task.CompletedTask;
        }

        public bool IsPlaying()
        {
            lock (gate) return playing;
        }

        void Start(int current)
        {
            lock (gate)
            {
                if (current != run)
                    return;
                playing = true;
            }
            Device.StartTimer(Step, () =>
            {
                lock (gate)
                {
                    if (current != run)
                        return false;
                    position += Step;
                    if (position < length)
                        return true;
                    playing = false;
                    run++;
                }
                MediaItemFinished?.Invoke(this, new MediaItemEventArgs());
                return false;
            });
        }

        static async Task<TimeSpan> ReadLength(string uri)
        {
            HttpResponseMessage response = null;
            try
            {
                Stream stream;
                if (Uri.TryCreate(uri, UriKind.Absolute, out var address) && (address.Scheme == Uri.UriSchemeHttp || address.Scheme == Uri.UriSchemeHttps))
                {
                    response = await http.GetAsync(address, HttpCompletionOption.ResponseHeadersRead);
                    response.EnsureSuccessStatusCode();
                    stream = await response.Content.ReadAsStreamAsync();
                }
                else
                {
                    stream = File.OpenRead(address != null && address.IsFile ? address.LocalPath : uri);
                }
                using (stream)
                    return WavLength(stream) ?? OtherLength;
            }
            catch (Exception)
            {
                // An item that cannot be read plays like one of unknown length.
                return OtherLength;
            }
            finally
            {
                response?.Dispose();
            }
        }

        // Walks the RIFF chunks up to "data": its size over the "fmt " byte rate.
        static TimeSpan? WavLength(Stream stream)
        {
            byte[] head = ReadBytes(stream, 12);
            if (head == null || Encoding.ASCII.GetString(head, 0, 4) != "RIFF" || Encoding.ASCII.GetString(head, 8, 4) != "WAVE")
                return null;
            int byteRate = 0;
            byte[] chunk;
            while ((chunk = ReadBytes(stream, 8)) != null)
            {
                string id = Encoding.ASCII.GetString(chunk, 0, 4);
                uint size = BitConverter.ToUInt32(chunk, 4);
                if (id == "data")
                    return byteRate > 0 ? TimeSpan.FromSeconds((double)size / byteRate) : (TimeSpan?)null;
                byte[] body = ReadBytes(stream, (int)(size + size % 2));
                if (body == null)
                    return null;
                if (id == "fmt " && size >= 12)
                    byteRate = BitConverter.ToInt32(body, 8);
            }
            return null;
        }

        static byte[] ReadBytes(Stream stream, int count)
        {
            var buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    return null;
                read += n;
            }
            return buffer;
        }
    }
}

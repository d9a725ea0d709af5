// Stand-in for Mono.Android's Android.Views, Android.Graphics, Android.Animation, Android.Widget, Android.Webkit, Android.Text.Method and Android.Media: views that nothing draws here, bitmaps (Skia), toasts, the microphone and the media player.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using SkiaSharp;

namespace Android.Views
{
    public class View
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }

        public int Id { get; set; }

        public Drawable Background { get; set; }

        public float Elevation { get; set; }

        public float TranslationZ { get; set; }

        public Android.Animation.StateListAnimator StateListAnimator { get; set; }

        public LayoutDirection LayoutDirection { get; set; }

        /// <summary>
        /// Nothing lays views out in this stub, so Width, Height and MeasuredWidth stay 0; on
        /// Android they give the size from the last layout.
        /// </summary>
        public int Width => 0;

        public int Height => 0;

        public int MeasuredWidth => 0;

        /// <summary>
        /// Nothing draws here: Invalidate schedules no redraw, and DispatchDraw is never called, as
        /// it would be on Android after each invalidation.
        /// </summary>
        public void Invalidate()
        {
        }

        public void SetBackgroundDrawable(Drawable d) => Background = d;

        public void SetOutlineAmbientShadowColor(Color color)
        {
        }

        public void SetOutlineSpotShadowColor(Color color)
        {
        }

        protected virtual void DispatchDraw(Canvas canvas)
        {
        }
    }

    public abstract class ViewGroup : View
    {
        readonly System.Collections.Generic.List<View> children = new System.Collections.Generic.List<View>();

        protected ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public void AddView(View child) => children.Add(child);

        public void RemoveView(View child) => children.Remove(child);
    }

    public enum LayoutDirection
    {
        Ltr = 0,
        Rtl = 1,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        Secure = 0x2000,
    }

    public class Window
    {
        internal Window(Context context) { DecorView = new View(context); }

        public View DecorView { get; }

        /// <summary>The window's flags (WindowManager.LayoutParams.flags).</summary>
        public WindowManagerFlags Flags { get; private set; }

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Flags = (Flags & ~mask) | (flags & mask);

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
    }

    public interface IMenu
    {
        int Size();
        IMenuItem GetItem(int index);
    }

    public interface IMenuItem
    {
        Drawable Icon { get; }
        IMenuItem SetIcon(Drawable icon);
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;

        internal Color(int argb) { this.argb = argb; }

        public int ToArgb() => argb;

        public static implicit operator int(Color color) => color.argb;
    }

    public class Shader
    {
        public sealed class TileMode
        {
            TileMode() { }

            public static TileMode Clamp { get; } = new TileMode();

            public static TileMode Mirror { get; } = new TileMode();
        }
    }

    public class LinearGradient : Shader
    {
        /// <summary>
        /// Both constructors ignore all their arguments, so the gradient holds no colors or
        /// positions, unlike Android's.
        /// </summary>
        public LinearGradient(float x0, float y0, float x1, float y1, int[] colors, float[] positions, TileMode tile) { }

        public LinearGradient(float x0, float y0, float x1, float y1, int color0, int color1, TileMode tile) { }
    }

    public class Paint
    {
        public bool Dither { get; set; }

        public Shader SetShader(Shader shader) => shader;
    }

    public class Canvas
    {
        /// <summary>
        /// The Canvas methods draw nothing here; Android's would paint the shape into the canvas's
        /// bitmap or surface.
        /// </summary>
        public void DrawPaint(Paint paint)
        {
        }

        public void DrawCircle(float cx, float cy, float radius, Paint paint)
        {
        }

        public void DrawRect(float left, float top, float right, float bottom, Paint paint)
        {
        }
    }

    /// <summary>A bitmap held by Skia, as on Android.</summary>
    public sealed class Bitmap
    {
        readonly SKBitmap bitmap;

        Bitmap(SKBitmap bitmap) { this.bitmap = bitmap; }

        internal static Bitmap From(SKBitmap bitmap) => bitmap == null ? null : new Bitmap(bitmap);

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            From(src.bitmap.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? new SKSamplingOptions(SKFilterMode.Linear) : new SKSamplingOptions(SKFilterMode.Nearest)));

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(format.Format, quality))
            {
                if (data == null)
                    return false;
                data.SaveTo(stream);
                return true;
            }
        }

        /// <summary>Frees the pixels; a second call does nothing.</summary>
        public void Recycle() => bitmap.Dispose();

        public sealed class CompressFormat
        {
            CompressFormat(SKEncodedImageFormat format) { Format = format; }

            internal SKEncodedImageFormat Format { get; }

            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);
        }
    }

    public class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return Bitmap.From(SKBitmap.Decode(bytes));
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable
    {
    }

    public class GradientDrawable : Drawable
    {
        public void SetCornerRadii(float[] radii)
        {
        }
    }

    public class ShapeDrawable : Drawable
    {
        public Shapes.Shape Shape { get; set; }

        public void SetShaderFactory(ShaderFactory fact)
        {
        }

        public abstract class ShaderFactory
        {
            public abstract Shader Resize(int width, int height);
        }
    }

    public class PaintDrawable : ShapeDrawable
    {
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape
    {
    }

    public class RectShape : Shape
    {
    }
}

namespace Android.Animation
{
    public sealed class StateListAnimator
    {
    }
}

namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
    }
}

namespace Android.Webkit
{
    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public WebSettings Settings { get; } = new WebSettings();

        /// <summary>
        /// LoadUrl loads nothing in this stub, and WebView settings have no effect.
        /// </summary>
        public void LoadUrl(string url)
        {
        }
    }

    public class WebSettings
    {
        internal WebSettings() { }

        public bool AllowUniversalAccessFromFileURLs { get; set; }

        public bool AllowFileAccessFromFileURLs { get; set; }

        public bool JavaScriptEnabled { get; set; }

        public void SetPluginState(PluginState state)
        {
        }

        public sealed class PluginState
        {
            PluginState() { }

            public static PluginState On { get; } = new PluginState();
        }
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context) { }

        public Paint Paint { get; } = new Paint();

        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public abstract class AbsListView : Android.Views.ViewGroup
    {
        protected AbsListView(Context context) : base(context) { }

        /// <summary>
        /// No code here raises Scroll, and ScrollEventArgs always reports 0 for each count, while
        /// Android's list raises it as the list scrolls.
        /// </summary>
        public event EventHandler<ScrollEventArgs> Scroll;

        public class ScrollEventArgs : EventArgs
        {
            public int FirstVisibleItem { get; }

            public int VisibleItemCount { get; }

            public int TotalItemCount { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
    }

    public class VideoView : Android.Views.View
    {
        public VideoView(Context context) : base(context) { }

        public void SetMediaController(MediaController controller)
        {
        }

        /// <summary>
        /// The video views and MediaController keep no state and show nothing: the URI is dropped
        /// and Start plays nothing.
        /// </summary>
        public void SetVideoURI(Android.Net.Uri uri)
        {
        }

        public void Start()
        {
        }
    }

    public class MediaController
    {
        public MediaController(Context context) { }

        public void SetAnchorView(Android.Views.View view)
        {
        }
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>A toast is printed; the last one is kept in LastText.</summary>
    public class Toast
    {
        readonly string text;

        Toast(string text) { this.text = text; }

        public static string LastText { get; private set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show()
        {
            LastText = text;
            Console.WriteLine("TOAST: " + text);
        }
    }
}

namespace Android.Media
{
    public enum Stream
    {
        Music = 3,
    }

    public enum MetadataKey
    {
        Duration = 9,
    }

    static class WaveFile
    {
        /// <summary>The length in ms of a local RIFF/WAVE file, or -1 when it is not one.</summary>
        internal static int DurationMs(string source)
        {
            var path = System.Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : source;
            if (!File.Exists(path))
                return -1;
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.BaseStream.Length < 12 || new string(reader.ReadChars(4)) != "RIFF")
                    return -1;
                reader.ReadInt32();
                if (new string(reader.ReadChars(4)) != "WAVE")
                    return -1;
                int byteRate = 0;
                while (reader.BaseStream.Position + 8 <= reader.BaseStream.Length)
                {
                    var id = new string(reader.ReadChars(4));
                    var size = reader.ReadInt32();
                    if (id == "fmt ")
                    {
                        reader.ReadBytes(8);
                        byteRate = reader.ReadInt32();
                        reader.BaseStream.Position += size - 12;
                    }
                    else if (id == "data")
                        return byteRate == 0 ? -1 : (int)(size * 1000L / byteRate);
                    else
                        reader.BaseStream.Position += size + (size & 1);
                }
                return -1;
            }
        }
    }

    /// <summary>Plays by printing; knows the length of WAVE files.</summary>
    public class MediaPlayer
    {
        string source;

        public static MediaPlayer Create(Context context, Android.Net.Uri uri)
        {
            var player = new MediaPlayer();
            player.SetDataSource(uri.ToString());
            return player;
        }

        public event EventHandler Prepared;

        public event EventHandler Completion;

        public int Duration => WaveFile.DurationMs(source);

        public void SetDataSource(string path) => source = path;

        public void SetAudioStreamType(Stream streamtype)
        {
        }

        /// <summary>
        /// Prepared is posted even when no source was set; Android throws IllegalStateException
        /// when prepareAsync is called before a data source.
        /// </summary>
        public void PrepareAsync() => Looper.MainLooper.Post(() => Prepared?.Invoke(this, EventArgs.Empty));

        public void Start()
        {
            Console.WriteLine("PLAY " + source);
            // Completion comes after the length the WAVE file gives, e.g. 44,100 bytes of data at
            // 88,200 bytes per second gives 500 ms; for any other file Duration is -1, so it comes
            // at once.
            Task.Delay(Math.Max(0, Duration)).ContinueWith(_ => Looper.MainLooper.Post(() => Completion?.Invoke(this, EventArgs.Empty)));
        }

        /// <summary>The player stops: it raises no more events.</summary>
        public void Release()
        {
            Prepared = null;
            Completion = null;
        }
    }

    public class MediaMetadataRetriever
    {
        string source;

        /// <summary>
        /// The headers are ignored.
        /// </summary>
        public void SetDataSource(string uri, System.Collections.Generic.IDictionary<string, string> headers) => source = uri;

        public string ExtractMetadata(MetadataKey keyCode)
        {
            var duration = WaveFile.DurationMs(source);
            return keyCode == MetadataKey.Duration && duration >= 0 ? duration.ToString() : null;
        }

        public void Release()
        {
        }
    }

    public class MediaRecorder
    {
    }

    public enum AudioSource
    {
        Mic = 1,
    }

    public enum ChannelIn
    {
        Mono = 16,
    }

    public enum Encoding
    {
        Default = 1,
    }

    public enum RecordState
    {
        Stopped = 1,
        Recording = 3,
    }

    /// <summary>The device's microphone: one recorder at a time can hold it.</summary>
    public class AudioRecord
    {
        static AudioRecord holder;

        /// <summary>
        /// The constructor ignores all its arguments and opens no microphone; no audio is ever
        /// captured, only RecordingState changes.
        /// </summary>
        public AudioRecord(AudioSource audioSource, int sampleRateInHz, ChannelIn channelConfig, Encoding audioFormat, int bufferSizeInBytes)
        {
        }

        public RecordState RecordingState { get; private set; } = RecordState.Stopped;

        public void StartRecording()
        {
            if (Interlocked.CompareExchange(ref holder, this, null) == null || holder == this)
                RecordingState = RecordState.Recording;
        }

        public void Stop()
        {
            Interlocked.CompareExchange(ref holder, null, this);
            RecordingState = RecordState.Stopped;
        }

        public void Release() => Stop();
    }

    public enum RingtoneType
    {
        Notification = 2,
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }
}

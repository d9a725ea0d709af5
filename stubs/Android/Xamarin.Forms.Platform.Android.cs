// Stand-in for Xamarin.Forms.Platform.Android.dll (Forms.Init, ExportRendererAttribute, FormsAppCompatActivity, Platform.CreateRendererWithContext, renderer bases, extensions): the Forms host without drawing.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Newtonsoft.Json;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        /// <summary>
        /// The density is fixed at 2.625 here, while Xamarin.Forms on Android reads the density
        /// from the display metrics of the context's resources; ScaledScreenSize and ToPixels both
        /// use this constant.
        /// </summary>
        internal const double Density = 2.625;

        public static Context Context { get; private set; }

        /// <summary>The host's part of the start: platform services on the main thread, system resources, stored properties and Forms' own registration of the [assembly] attributes.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            DependencyService.Register<IDeserializer, PropertiesDeserializer>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    sealed class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, whatever the device setting; the real platform reads the night mode
        /// from the current configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Fixed sizes that ignore targetElementType and useOldSizes, while the real platform lets
        /// both of them change the result.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every named color gives Color.Default here, while the real platform looks the name up
        /// among Android's system colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// Always Size.Zero here, while the real platform measures the element's native view
        /// against the constraints.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        /// <summary>
        /// The cancellation token is ignored, so a cancelled image load still runs to its end.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage(DeviceStorage.PathOf("isolated", "x"));

        /// <summary>
        /// Only writes the address to the console; the real platform starts an activity with a view
        /// intent for it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("OPEN " + uri);

        public void QuitApplication() => (Forms.Context as Activity)?.Finish();

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => Looper.MainLooper.Post(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));
        }
    }

    sealed class HeadlessTicker : Ticker
    {
        Timer timer;

        protected override void EnableTimer() => timer = new Timer(_ => Looper.MainLooper.Post(() => SendSignals()), null, 0, 16);

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    sealed class HeadlessDeviceInfo : DeviceInfo
    {
        /// <summary>
        /// A fixed 1080 by 1920 pixel screen here, while the real DeviceInfo reads the display of
        /// the context.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(1080 / Forms.Density, 1920 / Forms.Density);

        public override double ScalingFactor => Forms.Density;
    }

    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary here, so Device.Styles keys resolve to nothing, while the real
        /// provider fills in the platform's text styles.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Application.Properties in the device folder, each value with its .NET type.</summary>
    sealed class PropertiesDeserializer : IDeserializer
    {
        static readonly object fileLock = new object();

        static string FilePath => DeviceStorage.PathOf("application_properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            lock (fileLock)
            {
                if (!File.Exists(FilePath))
                    return Task.FromResult<IDictionary<string, object>>(null);
                var stored = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                return Task.FromResult<IDictionary<string, object>>(stored.ToDictionary(p => p.Key, p => p.Value[0] == null ? null : JsonConvert.DeserializeObject(p.Value[1], Type.GetType(p.Value[0]))));
            }
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var stored = properties.ToDictionary(p => p.Key, p => new[] { p.Value?.GetType().AssemblyQualifiedName, JsonConvert.SerializeObject(p.Value) });
            lock (fileLock)
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored));
            return Task.CompletedTask;
        }
    }

    sealed class FolderStorage : IIsolatedStorageFile
    {
        readonly string root;

        public FolderStorage(string anyFile) { root = Path.GetDirectoryName(anyFile); }

        string Full(string path) => Path.Combine(root, path);

        public Task CreateDirectoryAsync(string path)
        {
            Directory.CreateDirectory(Full(path));
            return Task.CompletedTask;
        }

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
    }

    /// <summary>The toolbar's menu: the toolbar items of the page on screen.</summary>
    sealed class ToolbarMenu : IMenu
    {
        static readonly ConditionalWeakTable<ToolbarItem, MenuItem> items = new ConditionalWeakTable<ToolbarItem, MenuItem>();

        static IList<ToolbarItem> CurrentItems()
        {
            Page page = Application.Current?.MainPage;
            if (page?.Navigation.ModalStack.Count > 0)
                page = page.Navigation.ModalStack.Last();
            while (true)
            {
                if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                else if (page is NavigationPage navigation && navigation.CurrentPage != null)
                    page = navigation.CurrentPage;
                else if (page is TabbedPage tabbed && tabbed.CurrentPage != null)
                    page = tabbed.CurrentPage;
                else
                    return page?.ToolbarItems ?? new List<ToolbarItem>();
            }
        }

        public int Size() => CurrentItems().Count;

        public IMenuItem GetItem(int index) => items.GetValue(CurrentItems()[index], _ => new MenuItem());

        sealed class MenuItem : IMenuItem
        {
            public global::Android.Graphics.Drawables.Drawable Icon { get; private set; }

            public IMenuItem SetIcon(global::Android.Graphics.Drawables.Drawable icon)
            {
                Icon = icon;
                return this;
            }
        }
    }

    public class FormsAppCompatActivity : Activity
    {
        Application application;

        /// <summary>The layout of the toolbar (its root view carries the app's id "toolbar").</summary>
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            // As Android's platform does on a new main page: the modal pages shown over the old one go.
            application.PropertyChanged += (s, e) =>
            {
                while (e.PropertyName == nameof(Application.MainPage) && application.MainPage?.Navigation.ModalStack.Count > 0)
                    application.MainPage.Navigation.PopModalAsync(false);
            };
            Views.RemoveAll(v => v is AndroidX.AppCompat.Widget.Toolbar);
            if (ToolbarResource != 0)
                Views.Add(new AndroidX.AppCompat.Widget.Toolbar(this, new ToolbarMenu()) { Id = global::Android.Runtime.ResourceIdManager.GetId(GetType().Assembly, "Id", "toolbar") });
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public abstract class FormsViewGroup : ViewGroup
    {
        protected FormsViewGroup(Context context) : base(context) { }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        /// <summary>The renderer that the app registered (ExportRenderer) for the element's type, given the element; null where none is registered.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            // With no registered renderer this gives null, while the real platform falls back to a
            // default renderer.
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context);
            renderer?.SetElement(element);
            return renderer;
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context) { }

        public TElement Element { get; private set; }

        /// <summary>
        /// Unlike the real renderer, this does not subscribe to the element's PropertyChanged, so
        /// OnElementPropertyChanged is never called.
        /// </summary>
        public void SetElement(VisualElement element)
        {
            var old = Element;
            Element = (TElement)element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context) { }

        public TNativeView Control { get; private set; }

        /// <summary>
        /// Only stores the control, while the real method also adds it as a child view of the
        /// renderer.
        /// </summary>
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class PageRenderer : VisualElementRenderer<Page>
    {
        public PageRenderer(Context context) : base(context) { }
    }

    public abstract class ViewRenderer : ViewRenderer<View, global::Android.Views.View>
    {
        protected ViewRenderer(Context context) : base(context) { }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }
    }

    public class EntryRenderer : ViewRenderer<Entry, global::Android.Widget.EditText>
    {
        public EntryRenderer(Context context) : base(context) { }
    }

    public class EditorRenderer : ViewRenderer<Editor, global::Android.Widget.EditText>
    {
        public EditorRenderer(Context context) : base(context) { }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context) { }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
    {
        public DatePickerRenderer(Context context) : base(context) { }
    }

    public class TimePickerRenderer : ViewRenderer<TimePicker, global::Android.Widget.EditText>
    {
        public TimePickerRenderer(Context context) : base(context) { }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context) { }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context) : base(context) { }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context) { }
    }

    public class CellRenderer
    {
        /// <summary>
        /// Gives back convertView unchanged, while the real cell renderer builds a native view for
        /// the cell.
        /// </summary>
        protected virtual global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context) => convertView;
    }

    public class ViewCellRenderer : CellRenderer
    {
    }

    public abstract class PlatformEffect : PlatformEffect<ViewGroup, global::Android.Views.View>
    {
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self) =>
            new global::Android.Graphics.Color((int)(self.A * 255) << 24 | (int)(self.R * 255) << 16 | (int)(self.G * 255) << 8 | (int)(self.B * 255));
    }

    public static class ContextExtensions
    {
        /// <summary>
        /// Uses the fixed density and not the context's display metrics.
        /// </summary>
        public static float ToPixels(this Context self, double dp) => (float)(dp * Forms.Density);
    }
}

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    public class FrameRenderer : AndroidX.CardView.Widget.CardView
    {
        public FrameRenderer(Context context) : base(context) { }

        protected AndroidX.CardView.Widget.CardView Control => this;

        /// <summary>
        /// Nothing here ever sets Element or calls OnElementChanged, while the real renderer does
        /// both when the platform hands it a Frame.
        /// </summary>
        protected Frame Element { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public class FrameRenderer : FastRenderers.FrameRenderer
    {
        public FrameRenderer(Context context) : base(context) { }
    }
}

// Stand-in for Mono.Android's core (Android, Android.OS, Android.Runtime, Android.Util, Android.Provider, Android.Net) and Java.*: the device's main thread and storage.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
        }
    }
}

namespace Android.OS
{
    /// <summary>The app's main thread: work posted here runs in order on one thread of its own.</summary>
    public sealed class Looper
    {
        static readonly Lazy<Looper> mainLooper = new Lazy<Looper>(() => new Looper());
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        public static Looper MainLooper => mainLooper.Value;

        Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        internal bool IsCurrentThread => Thread.CurrentThread == thread;

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    // The loop prints the exception and goes on to the next item, while on Android
                    // an exception left uncaught on the main thread ends the app.
                    Console.WriteLine("EXCEPTION on the main thread: " + ex);
                }
            }
        }

        public void Post(Action action) => queue.Add(action);

        public void Send(Action action) => Send<object>(() => { action(); return null; });

        public T Send<T>(Func<T> func)
        {
            if (IsCurrentThread)
                return func();
            T result = default;
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { result = func(); }
                    catch (Exception ex) { error = ExceptionDispatchInfo.Capture(ex); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
            return result;
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;
            public LooperSynchronizationContext(Looper looper) { this.looper = looper; }
            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => looper.Send(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }
    }

    public class Bundle
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        public void PutString(string key, string value) => Values[key] = value;

        public override string ToString() => string.Join(", ", Values.Select(v => v.Key + "=" + v.Value));
    }

    public interface IBinder { }

    public enum BuildVersionCodes { O = 26, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// The level is fixed at R (30) here, whatever runs the code; on a device it is the
            /// platform's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";
    }

    /// <summary>The device's storage: the folder named by NORVAFEN_DEVICE_DIR (default ~/.norvafen-device), read at each use.</summary>
    internal static class DeviceStorage
    {
        internal static string Folder
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("NORVAFEN_DEVICE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".norvafen-device");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        internal static string PathOf(params string[] parts)
        {
            var path = Path.Combine(new[] { Folder }.Concat(parts).ToArray());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return path;
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        // The ids of this build are the constants of the app's Resource class: nothing to update.
        public static void UpdateIdValues()
        {
        }

        internal static int GetId(System.Reflection.Assembly assembly, string kind, string name)
        {
            var type = assembly.GetTypes().FirstOrDefault(t => t.FullName != null && t.FullName.EndsWith(".Resource+" + kind));
            var field = type?.GetField(name);
            return field == null ? 0 : (int)field.GetValue(null);
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            // The message goes to System.Diagnostics.Debug and 0 is returned; Android's Log.d
            // returns the number of bytes written.
            System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>ANDROID_ID: generated once per device folder and kept there.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                // Only ANDROID_ID is kept here: any other name gives null, unlike Android, which
                // looks the setting up.
                if (name != AndroidId)
                    return null;
                var file = Android.OS.DeviceStorage.PathOf("android_id");
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(file).Trim();
            }
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string text;

        Uri(string text) { this.text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : text;

        public override string ToString() => text;
    }
}

namespace Java.Lang
{
    public class IllegalStateException : System.Exception
    {
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }

        public string AbsolutePath { get; }
    }
}

namespace Java.Util
{
    public class Locale
    {
        static Locale defaultLocale;
        readonly string language;
        readonly string country;

        public Locale(string language, string country)
        {
            this.language = language;
            this.country = country;
        }

        /// <summary>The device's locale: the process culture unless set.</summary>
        public static Locale Default
        {
            get
            {
                if (defaultLocale != null)
                    return defaultLocale;
                var culture = System.Globalization.CultureInfo.CurrentCulture;
                if (string.IsNullOrEmpty(culture.Name))
                    return new Locale("en", "US");
                var parts = culture.Name.Split('-');
                return new Locale(parts[0], parts.Length > 1 ? parts[parts.Length - 1] : "");
            }
            set { defaultLocale = value; }
        }

        public override string ToString() => string.IsNullOrEmpty(country) ? language : language + "_" + country;
    }
}

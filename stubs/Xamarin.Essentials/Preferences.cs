// Stand-in for Xamarin.Essentials.Preferences: the values live in a JSON file in the device folder (NORVAFEN_DEVICE_DIR).
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("NORVAFEN_DEVICE_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".norvafen-device");
                return Path.Combine(dir, "essentials-preferences.json");
            }
        }

        static JObject Load()
        {
            var path = FilePath;
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        static void Save(JObject values)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, values.ToString());
        }

        static void SetValue(string key, JToken value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
        }

        /// <summary>
        /// Only int and bool setters and an int getter exist here; Xamarin.Essentials also offers
        /// string, long, double, float and DateTime overloads.
        /// </summary>
        public static void Set(string key, int value) => SetValue(key, value);

        public static void Set(string key, bool value) => SetValue(key, value);

        public static int Get(string key, int defaultValue)
        {
            lock (gate)
            {
                var value = Load()[key];
                return value == null ? defaultValue : value.Value<int>();
            }
        }

        public static void Remove(string key)
        {
            lock (gate)
            {
                var values = Load();
                if (values.Remove(key))
                    Save(values);
            }
        }
    }
}

// Stand-in for Xamarin.Essentials.Launcher: the device's browser handles http(s) links; opening prints "OPEN <uri>".
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static string LastUri { get; private set; }

        public static Task<bool> CanOpenAsync(string uri)
        {
            var parsed = new Uri(uri);
            // Only http and https count here; Xamarin.Essentials asks the platform whether any app
            // handles the URI.
            return Task.FromResult(parsed.Scheme == Uri.UriSchemeHttp || parsed.Scheme == Uri.UriSchemeHttps);
        }

        public static Task OpenAsync(string uri)
        {
            new Uri(uri);
            LastUri = uri;
            Console.WriteLine("OPEN " + uri);
            return Task.CompletedTask;
        }
    }
}

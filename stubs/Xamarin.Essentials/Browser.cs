// Stand-in for Xamarin.Essentials.Browser: opening a page prints "OPEN <uri>".
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        public static string LastUri { get; private set; }

        /// <summary>
        /// launchMode is ignored here; Xamarin.Essentials uses it to choose an in-app or external
        /// browser.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            new Uri(uri);
            LastUri = uri;
            Console.WriteLine("OPEN " + uri);
            return Task.CompletedTask;
        }
    }
}

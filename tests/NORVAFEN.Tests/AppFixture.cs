using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Launcher;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Server;
using Xamarin.Forms;
using Xunit;

namespace NORVAFEN.Tests
{
    // The server stand-in on a free loopback port and the app on the device stand-in, started once for all tests.
    public sealed class AppFixture : IDisposable
    {
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);
        public readonly WebApplication Server;
        public readonly Phone Phone = new Phone();
        public readonly string DeviceDir = Path.Combine(Path.GetTempPath(), "norvafen-device-" + Guid.NewGuid().ToString("N"));

        public AppFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Environment.SetEnvironmentVariable("NORVAFEN_API_URL", url);
            Environment.SetEnvironmentVariable("NORVAFEN_DEVICE_DIR", DeviceDir);
            Environment.SetEnvironmentVariable("NORVAFEN_MEDIA_FILE", null);
            Server = ServerHost.Create(new[] { "--urls", url });
            Server.StartAsync().Wait();
            Phone.Start();
        }

        public Store Store => Server.Services.GetRequiredService<Store>();

        // A new install: the device's storage is wiped and the app starts again, nobody logged in.
        public void Fresh()
        {
            for (int attempt = 0; ; attempt++)
            {
                // The app may still be saving into the folder: try again for a moment.
                for (int i = 0; Directory.Exists(DeviceDir); i++)
                {
                    try { Directory.Delete(DeviceDir, true); }
                    catch (IOException) when (i < 20) { System.Threading.Thread.Sleep(100); }
                }
                Phone.Restart();
                Phone.WaitIdle();
                // A late save of the app just closed may have stored its login again: wipe again then.
                if (attempt == 3 || !Android.OS.Looper.MainLooper.Send(() => Utils.Util.IsLoggedIn))
                    break;
            }
        }

        // Signs in through the sign-in page, as a user does, and waits for Home.
        public void SignIn(string email, string password)
        {
            Fresh();
            See("Login");
            Phone.Tap("Login");
            Phone.Type("Email", email);
            Phone.Type("Password", password);
            Phone.Tap("Sign In");
            Assert.True(Phone.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is Pages.Home, Timeout), Phone.Render());
            Phone.WaitIdle();
        }

        // The first Home asks for the microphone; the user allows it (MainActivity grants it).
        public void AllowMicrophone()
        {
            See("You must grant audio permission to continue");
            Phone.Answer("Ok");
            Assert.True(Phone.WaitFor(() => Utils.Util.GetHasPermission(Permissions.Microphone), Timeout));
            Phone.WaitIdle();
        }

        // Signs in on a new install and allows the microphone when Home asks for it.
        public void SignInHome(string email, string password)
        {
            SignIn(email, password);
            AllowMicrophone();
        }

        // Opens a page directly, as nothing in the app does for some screens.
        public void Open(Func<Page> page)
        {
            Android.OS.Looper.MainLooper.Send(() => Application.Current.MainPage.Navigation.PushAsync(page()));
            Phone.WaitIdle();
        }

        // The server can't be reached while the action runs (the client reads its address at each call).
        public void Offline(Action action)
        {
            var url = Environment.GetEnvironmentVariable("NORVAFEN_API_URL");
            Environment.SetEnvironmentVariable("NORVAFEN_API_URL", "http://127.0.0.1:1");
            try { action(); }
            finally { Environment.SetEnvironmentVariable("NORVAFEN_API_URL", url); }
        }

        // A request that failed shows one error alert, from the main thread, and the loader is gone.
        public void OneErrorAlert()
        {
            Assert.True(Phone.WaitFor(() => Phone.Screen().Any(i => i.Kind == "Title" && i.Text == "Exception"), Timeout), Phone.Render());
            Phone.Answer("Ok");
            Phone.WaitIdle();
            Assert.DoesNotContain(Phone.Screen(), i => i.Kind == "Alert button" || i.Text == "AppLoader");
        }

        // Waits for a text on the screen, failing with the screen shown.
        public void See(string text) => Assert.True(Phone.WaitFor(text, Timeout), "Not on screen: " + text + "\n" + Phone.Render());

        public void Dispose()
        {
            Server.StopAsync().Wait();
            if (Directory.Exists(DeviceDir))
                Directory.Delete(DeviceDir, true);
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture> { }
}

/*
 * Queries the server through the generated DefaultApi client for two flags, caches each through
 * Util, and asks the server to drop this device's Firebase token. Each request runs inside
 * Task.Run. A caught failure leaves the local result null and hides any loader popup on the main
 * thread. A ContinueWith step then stores a value only when the response carries Data. Awaiting
 * either Get method also waits for that storing step, because the awaited task is the
 * continuation.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Utils;
using NORVAFEN.Interfaces;
using System;
using System.Threading.Tasks;
using IO.Swagger.Client;
using Xamarin.Forms;

namespace NORVAFEN.Helpers
{
    public static class APIHelper
    {
        public static async Task GetIsEncypted()
        {
            DefaultApi api = new DefaultApi();
            Result result = null;

            await Task.Run(async () =>
            {
                try
                {
                    // The login id goes through a null-conditional, so with no stored login the
                    // request is sent with a null id.
                    result = await api.DefaultGetIsEncryptedAsync(Util.GetLogin()?.Id);

                }
                catch (Exception ex)
                {
                    _ = ex;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                    });
                }
            }).ContinueWith(_ =>
            {
                try
                {
                    if (result != null && result.Data != null)
                    {
                        bool isEncrypted = true;
                        bool.TryParse(result.Data?.ToString(), out isEncrypted);
                        Util.SetIsEncrypted(isEncrypted);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Subscribers to the "LockScreenshot" message receive the flag that
                            // was just cached, and it is delivered on the UI thread.
                            MessagingCenter.Send<string, bool>("LockScreenshot", "LockScreenshot", isEncrypted);
                        });
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        public static async Task GetIsSecure()
        {
            DefaultApi api = new DefaultApi();
            Result result = null;

            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultIsSecureAsync();

                }
                catch (Exception ex)
                {
                    _ = ex;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                    });
                }
            }).ContinueWith(_ =>
            {
                if (result != null && result.Data != null)
                {
                    // Here Data is unboxed straight to bool rather than parsed from its text form.
                    Util.SetIsiOSSecure((bool)result.Data);
                }
            });
        }

        public static async void RemoveToken()
        {
            DefaultApi api = new DefaultApi();
            // The device id comes from the platform IDevice service registered with
            // DependencyService.
            var device = DependencyService.Get<IDevice>().GetDeviceId();
            Result result = null;
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultDeleteFirebaseTokenAsync(device);
                }
                catch (Exception)
                {
                }
            });
        }
    }
}

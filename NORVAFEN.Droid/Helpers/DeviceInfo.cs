/*
 * Returns the Android secure ANDROID_ID setting as the device identifier, read through the
 * application context's content resolver.
 */
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using NORVAFEN.Droid.Helpers;
using Xamarin.Forms.Internals;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class DeviceInfo : NORVAFEN.Interfaces.IDevice
    {
        public DeviceInfo()
        {
        }

        public string GetDeviceId()
        {

            return Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);

        }
    }
}

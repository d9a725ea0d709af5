// Stand-in for Xamarin.Essentials.Platform (Android part): nothing to set up on this device.
using System;

namespace Xamarin.Essentials
{
    public static partial class Platform
    {
        public static void Init(object activity, object bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Array grantResults)
        {
        }
    }
}

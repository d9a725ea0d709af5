// Stand-in for Syncfusion.Licensing's SyncfusionLicenseProvider: refuses every key, as a licence server would; the controls run unlicensed.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        static bool noted;

        public static void RegisterLicense(string licenseKey)
        {
            // Syncfusion notes an invalid key once; the app stays unlicensed.
            if (!noted)
                Console.WriteLine("Syncfusion License: the license key is invalid; the Syncfusion controls run unlicensed.");
            noted = true;
        }
    }
}

/*
 * Gathers package data for the recorder check. getPackagesName lists launcher apps that request
 * the RECORD_AUDIO permission. getRunningApps lists the process names reported by ActivityManager.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Plugin.CurrentActivity;
using System.Collections.Generic;

namespace NORVAFEN.Droid.Services
{
    public class RecorderAppDetector
    {
        /// <summary>
        /// Read from MainActivity.Instance on every access, so that activity must exist when these
        /// methods run.
        /// </summary>
        PackageManager PcgManager { get { return MainActivity.Instance.PackageManager; } }

        public RecorderAppDetector()
        {
        }


        public List<string> getPackagesName()
        {
            // A main/launcher query finds only apps with a launcher entry. Packages without one
            // are never checked.
            Intent mainIntent = new Intent(Intent.ActionMain, null);
            mainIntent.AddCategory(Intent.CategoryLauncher);

            var pkgAppsList = PcgManager.QueryIntentActivities(mainIntent, 0);
            List<string> installedAppsList = new List<string>();
            foreach (var pkgAppInfo in pkgAppsList)
            {
                // The query returns one entry per launcher activity, so a package with several
                // entries can be added to the list more than once.
                ResolveInfo resolveInfo = pkgAppInfo;
                PackageInfo packageInfo = null;
                try
                {
                    // If the package disappears between the two calls, NameNotFoundException is
                    // caught and packageInfo stays null, so the package is skipped.
                    packageInfo = PcgManager.GetPackageInfo(resolveInfo.ActivityInfo.PackageName, PackageInfoFlags.Permissions);
                }
                catch (PackageManager.NameNotFoundException ex) { }

                var perms = packageInfo?.RequestedPermissions;
                if (perms != null)
                {

                    foreach (var perm in perms)
                    {
                        if (perm == "android.permission.RECORD_AUDIO")
                        {
                            installedAppsList.Add(packageInfo.PackageName);
                            break;
                        }
                    }

                }

            }


            return installedAppsList;
        }

        public List<string> getRunningApps(Context context)
        {

            List<string> runningApps = new List<string>();
            ActivityManager manager = (ActivityManager)Android.App.Application.Context.GetSystemService(Context.ActivityService);
            var pm = context.PackageManager;
            foreach (ActivityManager.RunningAppProcessInfo runningAppProcessInfo in manager.RunningAppProcesses)
            {
                // Process names often equal package names, but secondary processes carry a
                // ":suffix".
                var packageName = runningAppProcessInfo.ProcessName;
                try
                {
                    runningApps.Add(packageName);
                }
                catch (PackageManager.NameNotFoundException ex) { }
            }

            return runningApps;
        }
    }
}

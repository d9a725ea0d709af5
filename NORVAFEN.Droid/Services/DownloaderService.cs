/*
 * An unbound service that hands file downloads to Android's DownloadManager. Each start command
 * carries a URL in the "url" extra. If DownloadManager already has a pending or running download
 * with that exact URI, the command stops there. Otherwise a request that saves the file to the
 * public Downloads folder under the URL's last segment is enqueued on a worker thread. The
 * enqueued id goes to DocumentdownloadId. GeneratePath and GetStorageFolderPath build paths on
 * their own and take no part in enqueueing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Media;
using Android.OS;
using Android.Util;

using Xamarin.Forms;

namespace NORVAFEN.Droid.Services
{

    [Service]
    public class DownloaderService : Service
    {

        /// <summary>
        /// Holds the id of the latest download that was enqueued. Each new enqueue overwrites it,
        /// and being static it is shared by every instance.
        /// </summary>
        public static long DocumentdownloadId;

        public DownloaderService()
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            // Returning null means clients can only start this service, not bind to it.
            return null;
        }

        public string GetStorageFolderPath() => System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Asks DownloadManager for pending or running downloads and compares the URI of each row
        /// returned with this URL.
        /// </summary>
        private bool isAlreadyinQueue(string url)
        {

            DownloadManager downloadManager = DownloadManager.FromContext(this);
            bool isDownloading = false;

            var query = new DownloadManager.Query();
            ICursor c = null;

            if (query != null)
            {
                // The status values are bit flags, so OR-ing them asks for both states in one
                // query.
                query.SetFilterByStatus(DownloadStatus.Pending | DownloadStatus.Running);
                c = downloadManager.InvokeQuery(query);

                while (c.MoveToNext())
                {
                    if (!isDownloading)
                    {
                        // The match uses exact string equality, so the same file under a different
                        // query string or encoding counts as new. After the first match the loop
                        // still walks the rest of the cursor without comparing.
                        if (c.GetString(c.GetColumnIndex(DownloadManager.ColumnUri)) == url)
                        {
                            isDownloading = true;
                        }
                    }
                }
            }

            return isDownloading;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {

            // The caller must put the full file URL in the "url" extra. Its last path segment
            // becomes the saved file name. A sticky restart passes a null intent: nothing to download.
            var pathurl = intent?.GetStringExtra("url");

            if (intent == null || isAlreadyinQueue(pathurl))
            {
                return StartCommandResult.NotSticky;
            }

            var fileName = pathurl.Split('/').Last();
            DownloadManager manager = DownloadManager.FromContext(this);
            DownloadManager.Request request = new DownloadManager.Request(Android.Net.Uri.Parse(pathurl));
            request.SetNotificationVisibility(DownloadVisibility.Visible);



            request.SetDestinationInExternalPublicDir(global::Android.OS.Environment.DirectoryDownloads, fileName);
            request.SetAllowedOverMetered(true);
            request.SetVisibleInDownloadsUi(true);
            // The title shown in the download notification and the Downloads UI is fixed.
            request.SetTitle("LMS");
            request.SetAllowedOverRoaming(true);


            Task.Run(() =>
            {
                try
                {

                    // A failure to enqueue is caught, and DocumentdownloadId keeps its earlier
                    // value.
                    DocumentdownloadId = manager.Enqueue(request);
                }
                catch (Exception ex)
                {

                }
            });

            // Sticky lets the system restart the service after it is killed, usually with a null
            // intent, which the check above turns into a no-op.
            return StartCommandResult.Sticky;
        }

        public string GeneratePath(string path)
        {

            var fileName = path.Split('/').Last();
            var folderPath = Xamarin.Forms.Forms.Context.GetExternalFilesDir(global::Android.OS.Environment.DirectoryDownloads).AbsolutePath;
            return Path.Combine(folderPath, fileName);

        }

    }
}

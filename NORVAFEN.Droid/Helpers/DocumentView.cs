/*
 * Opens a document URL in another app. The URL is matched against file extensions to pick a MIME
 * type and sent in a view intent. If starting the activity throws, an alert dialog shows the
 * reason instead.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Java.IO;
using NORVAFEN.Droid.Helpers;
using NORVAFEN.Helpers;
using NORVAFEN.Interfaces;
using Xamarin.Forms.Internals;
using Uri = Android.Net.Uri;
namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class DocumentView : IDocumentView
    {
        public DocumentView()
        {
        }

        public void ViewDocument(string url)
        {
            Uri uri = Uri.Parse(url);

            Intent intent = new Intent(Intent.ActionView);
            // Contains looks anywhere in the URL and the first branch that matches wins, so order
            // matters. "a/b.docx" matches ".doc" and gets application/msword. ".pptx" and ".xlsx"
            // are caught by ".ppt" and ".xls", and ".png" is sent as image/jpeg.
            if (url.Contains(".doc") || url.Contains(".docx"))
            {
                intent.SetDataAndType(uri, "application/msword");
            }
            else if (url.Contains(".pdf"))
            {
                intent.SetDataAndType(uri, "application/pdf");
            }
            else if (url.Contains(".ppt") || url.Contains(".pptx"))
            {
                intent.SetDataAndType(uri, "application/vnd.ms-powerpoint");
            }
            else if (url.Contains(".xls") || url.Contains(".xlsx"))
            {
                intent.SetDataAndType(uri, "application/vnd.ms-excel");
            }
            else if (url.Contains(".zip") || url.Contains(".rar"))
            {
                intent.SetDataAndType(uri, "application/zip");
            }
            else if (url.Contains(".rtf"))
            {
                intent.SetDataAndType(uri, "application/rtf");
            }
            else if (url.Contains(".wav") || url.Contains(".mp3"))
            {
                intent.SetDataAndType(uri, "audio/x-wav");
            }
            else if (url.Contains(".gif"))
            {
                intent.SetDataAndType(uri, "image/gif");
            }
            else if (url.Contains(".jpg") || url.Contains(".jpeg") || url.Contains(".png"))
            {
                intent.SetDataAndType(uri, "image/jpeg");
            }
            else if (url.Contains(".txt"))
            {
                intent.SetDataAndType(uri, "text/plain");
            }
            else if (url.Contains(".3gp") || url.Contains(".mpg") || url.Contains(".mpeg") || url.Contains(".mpe") || url.Contains(".mp4") || url.Contains(".avi"))
            {
                intent.SetDataAndType(uri, "video/*");
            }
            else
            {
                intent.SetDataAndType(uri, "*/*");
            }
            // NewTask is needed because the activity is started from the application context.
            // GrantReadUriPermission lets the receiving app read a content URI, and NoHistory
            // keeps the viewer out of the back stack.
            intent.SetFlags(ActivityFlags.NoHistory | ActivityFlags.GrantReadUriPermission | ActivityFlags.NewTask);

            try
            {
                Android.App.Application.Context.StartActivity(intent);


            }
            catch (System.Exception ex)
            {
                // The "no activity found" message becomes a friendlier text. Any other exception
                // shows its own message.
                var message = ex.Message.ToLower().Contains("no activity found to handle intent") ? "You don't have any app to open this document" : ex.Message;
                // The dialog is built on Forms.Context, an activity, because an alert needs an
                // activity window.
                Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(Xamarin.Forms.Forms.Context);
                builder.SetTitle("Error");
                builder.SetMessage(message);
                // Back cannot dismiss the dialog, so the single Okay button is the only way to
                // close it.
                builder.SetCancelable(false);
                builder.SetPositiveButton("Okay", (sender, e) =>
                {
                    ((Android.App.AlertDialog)sender).Hide();
                   
                });
                builder.Show();

            }
        }
    }
}

/*
 * Shows a MyVideoView on Android by creating a native VideoView with playback controls, parsing
 * the element's Url into a URI and starting playback at once. This happens once, the first time
 * the renderer gets an element while it has no native control yet.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using NORVAFEN.Controls;
using NORVAFEN.Droid.Renderers;
using Android.Content;
using Android.Net;
using Android.Widget;

[assembly: ExportRenderer(typeof(MyVideoView), typeof(MyVideoViewRenderer))]
namespace NORVAFEN.Droid.Renderers
{
    public class MyVideoViewRenderer : ViewRenderer
    {

        Context mContext;
        VideoView videoview;

        public MyVideoViewRenderer(Context context) : base(context)
        {
            mContext = context;
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            
            base.OnElementChanged(e);

            // The guard skips re-binding to a new element and clearing, so the player is created
            // only once per renderer.
            if (e?.NewElement != null && e.OldElement == null)
            {
                 if (Control == null)
                {
                    MyVideoView myVideoView = e.NewElement as MyVideoView;

                    if (myVideoView != null)
                    {
                        videoview = new VideoView(mContext);
                        MediaController mediaController = new MediaController(mContext);
                        // Anchoring the MediaController to the video view places its play, pause
                        // and seek controls over that view.
                        mediaController.SetAnchorView(videoview);
                        videoview.SetMediaController(mediaController);


                        // The VideoView is registered as the renderer's native control before its
                        // source is set and playback starts.
                        SetNativeControl(videoview);

                        
                        Android.Net.Uri uri = Android.Net.Uri.Parse(myVideoView.Url);



                        videoview.SetVideoURI(uri);
                        videoview.Start();
                    }
                }
            }
        }
    }
}

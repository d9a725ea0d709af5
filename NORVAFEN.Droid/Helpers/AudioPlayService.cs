using System;

using NORVAFEN.Droid.Helpers;
using NORVAFEN.Interfaces;
using Xamarin.Forms.Internals;
using Android.Media;
using Plugin.CurrentActivity;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class AudioPlayService : IPlayService
    {
        private MediaPlayer mediaPlayer;

        public Action OnFinishedPlaying { get; set; }

        /// <summary>
        /// Returns the length in seconds, so 90500 ms gives 90.5. The created player is released
        /// and leaves the one held by Play alone.
        /// </summary>
        public double GetDuration(string fileName)
        {
            var player = MediaPlayer.Create(CrossCurrentActivity.Current.AppContext, Android.Net.Uri.Parse(fileName));
            var duration = (player.Duration) / 1000.0;
            player.Release();
            return duration;
        }

        public void Play(string url)
        {
            // The player of an earlier clip stops and frees its resources.
            mediaPlayer?.Release();
            mediaPlayer = new MediaPlayer();
            mediaPlayer.SetDataSource(url);
            mediaPlayer.SetAudioStreamType(global::Android.Media.Stream.Music);
            // Start runs only after asynchronous preparation finishes, because calling Start
            // before that is invalid.
            mediaPlayer.Prepared += (s, e) => ((MediaPlayer)s).Start();
            mediaPlayer.PrepareAsync();
            mediaPlayer.Completion += (a, b) => OnFinishedPlaying?.Invoke();

        }

        public int VideoLength(string url)
        {
            MediaMetadataRetriever mmr = new MediaMetadataRetriever();
            mmr.SetDataSource(url, new System.Collections.Generic.Dictionary<string, string>());
            var time = mmr.ExtractMetadata(MetadataKey.Duration);
            mmr.Release();
            // Integer division yields whole seconds, so "90500" gives 90. A null duration string
            // converts to 0.
            return Convert.ToInt32(time) / 1000;
        }
    }
}

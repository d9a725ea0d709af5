// Stand-in for Octane's VideoPlayer: plays its Source headless, reporting state changes and the elapsed time as a player does.
using System;
using System.IO;
using Octane.Xamarin.Forms.VideoPlayer.Events;
using Xamarin.Forms;

namespace Octane.Xamarin.Forms.VideoPlayer
{
    public enum PlayerState
    {
        Idle,
        Playing,
        Paused,
        Completed,
        Error
    }

    public class VideoPlayer : View
    {
        // Nothing decodes the video here, so every source lasts this long.
        static readonly TimeSpan SourceDuration = TimeSpan.FromSeconds(30);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null,
                propertyChanged: (b, o, n) => ((VideoPlayer)b).OnSourceChanged());

        int run;
        PlayerState state;

        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay { get; set; }
        /// <summary>
        /// Only stored here, since nothing is drawn. The real player uses this flag to show or hide
        /// its native playback controls.
        /// </summary>
        public bool DisplayControls { get; set; }

        // Seconds between two TimeElapsed events; 0 raises none.
        public int TimeElapsedInterval { get; set; }

        public TimeSpan CurrentTime { get; private set; }
        public TimeSpan Duration => SourceDuration;

        public event EventHandler<VideoPlayerEventArgs> TimeElapsed;
        public event EventHandler<VideoPlayerStateChangedEventArgs> PlayerStateChanged;
        public event EventHandler<VideoPlayerErrorEventArgs> Failed;

        public void Play()
        {
            if (Source == null || state == PlayerState.Playing)
                return;
            if (!CanOpen(Source.Uri))
            {
                run++;
                SetState(PlayerState.Error);
                Failed?.Invoke(this, new VideoPlayerErrorEventArgs());
                return;
            }
            if (state == PlayerState.Completed)
                CurrentTime = TimeSpan.Zero;
            int current = ++run;
            SetState(PlayerState.Playing);
            int step = TimeElapsedInterval > 0 ? TimeElapsedInterval : 1;
            Device.StartTimer(TimeSpan.FromSeconds(step), () => Tick(current, step));
        }

        public void Pause()
        {
            if (state != PlayerState.Playing)
                return;
            run++;
            SetState(PlayerState.Paused);
        }

        public void Seek(int seconds)
        {
            CurrentTime = TimeSpan.FromSeconds(Math.Max(0, Math.Min(seconds, Duration.TotalSeconds)));
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            AutoStart();
        }

        bool Tick(int current, int step)
        {
            if (current != run)
                return false;
            CurrentTime += TimeSpan.FromSeconds(step);
            bool ended = CurrentTime >= Duration;
            if (ended)
                CurrentTime = Duration;
            if (TimeElapsedInterval > 0)
                TimeElapsed?.Invoke(this, new VideoPlayerEventArgs(CurrentTime, Duration));
            if (ended && current == run)
            {
                run++;
                SetState(PlayerState.Completed);
            }
            return !ended && current == run;
        }

        void OnSourceChanged()
        {
            run++;
            CurrentTime = TimeSpan.Zero;
            state = PlayerState.Idle;
            AutoStart();
        }

        void AutoStart()
        {
            if (AutoPlay && Parent != null && Source != null && state == PlayerState.Idle)
                Play();
        }

        void SetState(PlayerState state)
        {
            this.state = state;
            PlayerStateChanged?.Invoke(this, new VideoPlayerStateChangedEventArgs(state));
        }

        static bool CanOpen(string uri)
        {
            if (string.IsNullOrEmpty(uri))
                return false;
            if (System.Uri.TryCreate(uri, UriKind.Absolute, out var address) && !address.IsFile)
                return address.Scheme == Uri.UriSchemeHttp || address.Scheme == Uri.UriSchemeHttps;
            return File.Exists(address != null ? address.LocalPath : uri);
        }
    }
}

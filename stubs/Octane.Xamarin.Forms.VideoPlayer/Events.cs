// Stand-in for Octane's player event arguments (Octane.Xamarin.Forms.VideoPlayer.Events).
using System;

namespace Octane.Xamarin.Forms.VideoPlayer.Events
{
    public class VideoPlayerEventArgs : EventArgs
    {
        public VideoPlayerEventArgs(TimeSpan currentTime, TimeSpan duration)
        {
            CurrentTime = currentTime;
            Duration = duration;
        }

        public TimeSpan CurrentTime { get; }
        public TimeSpan Duration { get; }
        public TimeSpan TimeRemaining => Duration - CurrentTime;
    }

    public class VideoPlayerStateChangedEventArgs : EventArgs
    {
        public VideoPlayerStateChangedEventArgs(PlayerState currentState)
        {
            CurrentState = currentState;
        }

        public PlayerState CurrentState { get; }
    }

    public class VideoPlayerErrorEventArgs : EventArgs
    {
    }
}

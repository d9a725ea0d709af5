/*
 * Playback service: plays a URL, reports durations and lengths, and holds an OnFinishedPlaying
 * callback.
 */
using System;

namespace NORVAFEN.Interfaces
{
    public interface IPlayService
    {
        Action OnFinishedPlaying { get; set; }
        double GetDuration(string fileName);
        void Play(string url);
        int VideoLength(string url);
    }
}

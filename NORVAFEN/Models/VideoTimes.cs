/*
 * A time range within a video, whose end time may be absent.
 */
using System;
namespace NORVAFEN.Models
{
    public class VideoTimes
    {
        public TimeSpan fromTime { get; set; }
        public TimeSpan? toTime { get; set; }
    }
}

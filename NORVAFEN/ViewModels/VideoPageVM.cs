/*
 * stateChanged and VideoTimeElapsed handle the lesson player, and advStatechanged and
 * AdvVideoTimeElapsed handle the advert player. IsVideoVisible switches between the two: while it
 * is false the lesson is paused whenever it starts, and EndAdvert sets it and plays the lesson.
 * The lesson's saved position is read once at construction, applied on the first real play,
 * updated on each time tick and stop, and cleared on completion. Watched stretches collect in
 * VideoWatchTimeList, and the watermark text comes from the login and then from the profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Models;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using Octane.Xamarin.Forms.VideoPlayer;
using Octane.Xamarin.Forms.VideoPlayer.Events;
using Xamarin.Forms;

namespace NORVAFEN.ViewModels
{
    /// <summary>
    /// Plays one lesson video. An advert, when AdvSource holds one, plays first over the lesson and
    /// can be skipped after SkipSeconds. The watch position is kept per lesson, so the video resumes
    /// where it was left, and the watched stretches are listed in VideoWatchTimeList. While the
    /// lesson plays, the page moves the watermark with the user's name and numbers.
    /// </summary>
    public class VideoPageVM : BaseViewModel
    {
        /// <summary>
        /// Seconds the advert must play before it can be skipped; also the countdown bar's starting
        /// Maximum.
        /// </summary>
        const int SkipSeconds = 5;

        readonly int lessonId;
        /// <summary>
        /// Seconds stored for this lesson when the model was built; later saves do not change it.
        /// </summary>
        readonly int savedSeconds;
        /// <summary>
        /// Set on the lesson's first real play so the saved position is applied only once.
        /// </summary>
        bool resumed;
        /// <summary>
        /// The stretch that time ticks extend; null after a stop, completion or error, so the next
        /// tick opens a new stretch.
        /// </summary>
        VideoTimes currentWatch;

        VideoSource source;
        VideoSource advSource;
        bool isVideoVisible;
        bool isAdvPlaying;
        bool canSkipAdv;
        bool skipable;
        bool isLoading;
        bool canZoomInOut;
        int skipSecondsCount;
        double progress;
        double maximum = SkipSeconds;
        double advProgress;
        /// <summary>
        /// Starts at 1, and is kept at least 1, so a progress bar's maximum is never zero.
        /// </summary>
        double advLength = 1;
        string advTimeShow;
        VideoUser user;

        public VideoPage vPage { get; set; }
        public VideoPlayer VPlayer { get; set; }
        public double PageHeight { get; set; }
        public double PageWidth { get; set; }

        /// <summary>
        /// Set by the lesson's Playing state and cleared by any other; time ticks are ignored while
        /// it is false.
        /// </summary>
        public bool IsPlaying { get; private set; }

        /// <summary>
        /// Every stretch of the lesson watched, in the order played.
        /// </summary>
        public List<VideoTimes> VideoWatchTimeList { get; set; } = new List<VideoTimes>();
        public List<VideoTimes> VideoTimes { get; set; } = new List<VideoTimes>();

        public ICommand SkipCommand { get; set; }
        public ICommand BackCommand { get; set; }

        public VideoPageVM(string url, int lessonId, INavigation navigation)
        {
            this.lessonId = lessonId;
            savedSeconds = Util.GetVideoTime(lessonId);
            SkipCommand = new Command(EndAdvert);
            BackCommand = new Command(async () =>
            {
                if (navigation.ModalStack.Count > 0)
                {
                    await navigation.PopModalAsync();
                }
            });
            EnLogin login = Util.GetLogin();
            // The watermark starts with the name and login id; LoadRegistrationNo later adds the
            // registration number.
            User = new VideoUser { Name = login?.Name, RollNumber = login?.Id?.ToString() };
            IsLoading = true;
            // An empty url leaves the lesson with no source.
            Source = string.IsNullOrEmpty(url) ? null : VideoSource.FromUri(url);
            // The advert that plays before the lesson: advert.mp4 among the server's files.
            AdvSource = VideoSource.FromUri(Api.Model.Constants.BASE_IMAGE_URL + "advert.mp4");
            LoadRegistrationNo();
        }

        #region Bindings

        public VideoSource Source
        {
            get => source;
            set { source = value; OnPropertychnaged(); }
        }

        public VideoSource AdvSource
        {
            get => advSource;
            set { advSource = value; OnPropertychnaged(); }
        }

        /// <summary>
        /// True while the lesson shows; false while the advert covers it.
        /// </summary>
        public bool IsVideoVisible
        {
            get => isVideoVisible;
            set { isVideoVisible = value; OnPropertychnaged(); }
        }

        public bool IsAdvPlaying
        {
            get => isAdvPlaying;
            set { isAdvPlaying = value; OnPropertychnaged(); }
        }

        public bool CanSkipAdv
        {
            get => canSkipAdv;
            set { canSkipAdv = value; OnPropertychnaged(); }
        }

        /// <summary>
        /// True while the skip countdown runs.
        /// </summary>
        public bool Skipable
        {
            get => skipable;
            set { skipable = value; OnPropertychnaged(); }
        }

        public int SkipSecondsCount
        {
            get => skipSecondsCount;
            set { skipSecondsCount = value; OnPropertychnaged(); }
        }

        public double Progress
        {
            get => progress;
            set { progress = value; OnPropertychnaged(); }
        }

        public double Maximum
        {
            get => maximum;
            set { maximum = value; OnPropertychnaged(); }
        }

        public double AdvProgress
        {
            get => advProgress;
            set { advProgress = value; OnPropertychnaged(); }
        }

        public double AdvLength
        {
            get => advLength;
            set { advLength = value; OnPropertychnaged(); }
        }

        public string AdvTimeShow
        {
            get => advTimeShow;
            set { advTimeShow = value; OnPropertychnaged(); }
        }

        public bool IsLoading
        {
            get => isLoading;
            set { isLoading = value; OnPropertychnaged(); }
        }

        public bool CanZoomInOut
        {
            get => canZoomInOut;
            set { canZoomInOut = value; OnPropertychnaged(); }
        }

        /// <summary>
        /// The watermark's text.
        /// </summary>
        public VideoUser User
        {
            get => user;
            set { user = value; OnPropertychnaged(); }
        }

        #endregion

        #region Lesson player

        public void stateChanged(object sender, VideoPlayerStateChangedEventArgs e)
        {
            switch (e.CurrentState)
            {
                case PlayerState.Playing:
                    if (!IsVideoVisible)
                    {
                        // The advert plays first; the lesson waits for it.
                        VPlayer.Pause();
                        return;
                    }
                    if (!resumed)
                    {
                        resumed = true;
                        // The saved position is used only if it lies inside the video; e.g. 90
                        // seconds saved on a 60 second video plays from the start.
                        if (savedSeconds > 0 && savedSeconds < VPlayer.Duration.TotalSeconds)
                        {
                            VPlayer.Seek(savedSeconds);
                        }
                    }
                    IsLoading = false;
                    CanZoomInOut = true;
                    // Every Playing state opens a fresh stretch at the current time.
                    StartWatch(VPlayer.CurrentTime);
                    // The watermark animation starts only on a change from not playing to playing,
                    // so repeated Playing states do not start it twice.
                    if (!IsPlaying)
                    {
                        IsPlaying = true;
                        _ = vPage?.MoveText();
                    }
                    break;
                case PlayerState.Completed:
                    IsPlaying = false;
                    currentWatch = null;
                    // Watched to the end: the next opening starts from the beginning.
                    Util.RemoveVideoTime(lessonId);
                    break;
                case PlayerState.Error:
                    IsPlaying = false;
                    IsLoading = false;
                    currentWatch = null;
                    break;
                default:
                    IsPlaying = false;
                    currentWatch = null;
                    // Any other state, such as a pause, saves the whole seconds reached, but only
                    // after the first resume and above zero, so the saved position is not
                    // overwritten before it has been applied.
                    if (resumed && VPlayer.CurrentTime.TotalSeconds > 0)
                    {
                        Util.SetVideoTime(lessonId, (int)VPlayer.CurrentTime.TotalSeconds);
                    }
                    break;
            }
        }

        /// <summary>
        /// Ticks extend the current stretch while time moves forward by at most two seconds; e.g. a
        /// stretch from 10s with a tick at 11s becomes 10s to 11s, while a tick at 40s or at 5s
        /// opens a new stretch there.
        /// </summary>
        public void VideoTimeElapsed(object sender, VideoPlayerEventArgs e)
        {
            if (!IsPlaying)
                return;
            var last = currentWatch?.toTime ?? currentWatch?.fromTime;
            // A jump (the user seeked) starts a new stretch.
            if (currentWatch == null || e.CurrentTime < last || e.CurrentTime - last > TimeSpan.FromSeconds(2))
            {
                StartWatch(e.CurrentTime);
            }
            else
            {
                currentWatch.toTime = e.CurrentTime;
            }
            // The position is saved on every tick except at the very end, which completion handles
            // by removing it.
            if (e.CurrentTime < e.Duration)
            {
                Util.SetVideoTime(lessonId, (int)e.CurrentTime.TotalSeconds);
            }
        }

        /// <summary>
        /// Shows the error on the main thread, and only if the page is set.
        /// </summary>
        public void OnFailded(object sender, VideoPlayerErrorEventArgs e)
        {
            IsPlaying = false;
            IsLoading = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (vPage != null)
                {
                    await vPage.DisplayAlert("Error", "Unable to play this video", "Ok");
                }
            });
        }

        /// <summary>
        /// Keeps the position and stops both players, which also stops the watermark timer.
        /// </summary>
        public void OnVideoPageDisappearing()
        {
            AdvSource = null;
            VPlayer?.Pause();
            IsPlaying = false;
        }

        /// <summary>
        /// A stretch starts with equal from and to times and is listed at once, so it can end with
        /// zero length.
        /// </summary>
        void StartWatch(TimeSpan from)
        {
            currentWatch = new VideoTimes { fromTime = from, toTime = from };
            VideoWatchTimeList.Add(currentWatch);
        }

        #endregion

        #region Advert player

        public void advStatechanged(object sender, VideoPlayerStateChangedEventArgs e)
        {
            switch (e.CurrentState)
            {
                case PlayerState.Playing:
                    IsVideoVisible = false;
                    IsAdvPlaying = true;
                    VPlayer?.Pause();
                    // The countdown is set up only if it is neither running nor finished, so a
                    // resumed advert does not restart it.
                    if (!CanSkipAdv && !Skipable)
                    {
                        Maximum = SkipSeconds;
                        SkipSecondsCount = SkipSeconds;
                        Progress = 0;
                        Skipable = true;
                    }
                    break;
                case PlayerState.Completed:
                // An advert that ends or fails hands over to the lesson.
                case PlayerState.Error:
                    EndAdvert();
                    break;
            }
        }

        public void AdvVideoTimeElapsed(object sender, VideoPlayerEventArgs e)
        {
            AdvLength = Math.Max(1, e.Duration.TotalSeconds);
            AdvProgress = e.CurrentTime.TotalSeconds;
            AdvTimeShow = "Ad " + e.TimeRemaining.ToString(@"m\:ss");
            var elapsed = (int)e.CurrentTime.TotalSeconds;
            if (Skipable)
            {
                // Counts down from the advert's elapsed whole seconds: at 3 seconds
                // SkipSecondsCount is 2 and Progress 3; at 5 or more the countdown stops and
                // skipping is allowed.
                SkipSecondsCount = Math.Max(0, SkipSeconds - elapsed);
                Progress = Math.Min(SkipSeconds, elapsed);
                if (SkipSecondsCount == 0)
                {
                    Skipable = false;
                    CanSkipAdv = true;
                }
            }
        }

        /// <summary>
        /// Stops the advert and shows and plays the lesson.
        /// </summary>
        void EndAdvert()
        {
            // Clearing AdvSource stops the advert; showing the lesson before Play lets its Playing
            // state pass the visibility check instead of being paused again.
            AdvSource = null;
            IsAdvPlaying = false;
            Skipable = false;
            CanSkipAdv = false;
            IsVideoVisible = true;
            VPlayer?.Play();
        }

        #endregion

        /// <summary>
        /// The watermark's registration number comes from the profile.
        /// </summary>
        private async void LoadRegistrationNo()
        {
            int? userId = Util.GetLogin()?.Id;
            if (userId == null)
                return;
            // Errors from the profile call are ignored, so the watermark keeps only the name and
            // id.
            DefaultApi api = new DefaultApi();
            ResultEnUser result = null;
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetProfileAsync(userId);
                }
                catch (Exception)
                {
                }
            }).ContinueWith(_re =>
            {
                EnUser profile = result?.Data?.FirstOrDefault();
                if (profile != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A new VideoUser is assigned rather than the old one changed, so the
                        // setter raises the change and the watermark updates; the name and id are
                        // copied over.
                        User = new VideoUser { Name = User.Name, RollNumber = User.RollNumber, RegistrationNo = profile.ExternalRegno };
                    });
                }
            });
        }

        public class VideoUser
        {
            public string Name { get; set; }
            public string RollNumber { get; set; }
            public string RegistrationNo { get; set; }
        }
    }
}

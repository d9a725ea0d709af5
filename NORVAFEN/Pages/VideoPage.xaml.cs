/*
 * Page code that builds a VideoPageVM around the page's main player, connects the main and
 * advertisement players' events to it, and makes it the binding context. While the view model
 * reports playing, a five-second timer moves a placeholder view to random spots inside the page.
 * Appearing and disappearing send the landscape/portrait message as true and then false, and
 * disappearing also notifies the view model. The zoom handlers grow or shrink the player by a
 * fifth of the page size and center it in the scroll view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NORVAFEN.Models;
using NORVAFEN.ViewModels;
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    public partial class VideoPage : ContentPage
    {
        private static readonly Random random = new Random();

        public VideoPageVM ViewModel { get; set; }

        double oldx, oldy;
        public VideoPage(string url, int lessonId)
        {
            InitializeComponent();
            ZoomOut.IsVisible = false;
            ViewModel = new VideoPageVM(url, lessonId, Navigation) { vPage = this, VPlayer = VPlayer, PageHeight = this.Height, PageWidth = this.Width, IsVideoVisible = true };
            ViewModel.VPlayer.TimeElapsed += ViewModel.VideoTimeElapsed;
            ViewModel.VPlayer.PlayerStateChanged += ViewModel.stateChanged;
            ViewModel.VPlayer.Failed += ViewModel.OnFailded;
            AdvPlayer.TimeElapsed += ViewModel.AdvVideoTimeElapsed;

            AdvPlayer.PlayerStateChanged += ViewModel.advStatechanged;

            BindingContext = ViewModel;
        }
        public async Task MoveText()
        {
            await Task.Run(() =>
            {
                // Device.StartTimer repeats while the callback returns true, so returning
                // IsPlaying ends the timer once playback stops, and MoveText must be called again
                // to restart it.
                Device.StartTimer(TimeSpan.FromSeconds(5), () =>
                {
                    if (ViewModel.IsPlaying)
                    {
                        RandomizePosition();
                    }
                    return ViewModel.IsPlaying;
                });
            });
        }

        async void RandomizePosition()
        {
            // Limiting the range to page size minus placeholder size keeps the view inside the
            // page, e.g. width 400 and placeholder 100 give x in [0, 300).
            var x = GetRandomDouble(0, this.Width - this.PlaceHolderView.Width);
            var y = GetRandomDouble(0, this.Height - this.PlaceHolderView.Height);

            await PlaceHolderView.TranslateTo(x, y, 1000, Easing.CubicInOut);
            oldx = x;
            oldy = y;
        }

        public double GetRandomDouble(double minimum, double maximum)
        {
            // NextDouble is in [0, 1), so 0.5 with range 0 to 300 gives 0.5 * 300 + 0 = 150, and
            // the result never reaches maximum.
            return random.NextDouble() * (maximum - minimum) + minimum;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Sends true as the argument, with the same string as sender and message;
            // OnDisappearing sends false.
            MessagingCenter.Send("allowLandScapePortrait", "allowLandScapePortrait", true);
        }
        protected async override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send("allowLandScapePortrait", "allowLandScapePortrait", false);
            ViewModel.OnVideoPageDisappearing();
        }

        private void BackTapped(object sender, EventArgs e)
        {
            // Pops only when a modal page is open, and the pop is not awaited.
            if (Navigation.ModalStack.Count > 0)
            {
                Navigation.PopModalAsync();
            }
        }

        void TimeCheckFunction()
        {
            VideoPageVM vm = BindingContext as VideoPageVM;
            // Merges watch intervals in start order. An interval that starts before the last
            // merged end and ends after it extends that end. One that starts at or after that end
            // is appended. One that ends at or before that end is dropped. E.g. 10–20, 15–30,
            // 40–50 become 10–30, 40–50, for 30 seconds.
            vm.VideoWatchTimeList.OrderBy(y => y.fromTime).ToList().ForEach(x =>
             {
                 VideoTimes lastVideotimes = vm.VideoTimes.LastOrDefault();
                 if (vm.VideoTimes.Count == 0)
                 {

                     vm.VideoTimes.Add(new VideoTimes { fromTime = x.fromTime, toTime = x.toTime });
                 }
                 else if (lastVideotimes != null)
                 {
                     if (lastVideotimes.toTime < x.toTime)
                     {
                         if (x.fromTime < lastVideotimes.toTime)
                         {

                             vm.VideoTimes[vm.VideoTimes.Count - 1].toTime = x.toTime;
                         }
                         else
                         {
                             vm.VideoTimes.Add(new VideoTimes { fromTime = x.fromTime, toTime = x.toTime });
                         }
                     }
                 }
                 Console.WriteLine("S STime: " + x.fromTime + " Etime: " + x.toTime);
             });
            var seconds = 0.0;
            vm.VideoTimes.ForEach(x =>
            {
                // toTime is nullable, and .Value throws if any interval has no end.
                seconds = seconds + (x.toTime.Value.TotalSeconds - x.fromTime.TotalSeconds);
                Console.WriteLine("PS STime: " + x.fromTime + " Etime: " + x.toTime);
            });
            Console.WriteLine("[TIME ELAPSED] : " + TimeSpan.FromSeconds(seconds));
        }

        public TimeSpan getTime(List<VideoTimes> times)
        {
            var seconds = 0.0;
            times.ForEach(x =>
            {
                seconds = seconds + (x.toTime.Value.TotalSeconds - x.fromTime.TotalSeconds);
            });
            return TimeSpan.FromSeconds(seconds);
        }

        async void ZoomInClicked(object sender, EventArgs e)
        {
            // A request below zero is unset, so the first zoom starts from the page size: width
            // 400 gives 480, then 560.
            VPlayer.WidthRequest = (VPlayer.WidthRequest < 0 ? this.Width : VPlayer.WidthRequest) + (this.Width / 5);
            VPlayer.HeightRequest = (VPlayer.HeightRequest < 0 ? this.Height : VPlayer.HeightRequest) + (this.Height / 5);
            ZoomOut.IsVisible = true;
            await videoScrollView.ScrollToAsync(VPlayer, ScrollToPosition.Center, true);
        }

        async void ZoomOutClicked(object sender, EventArgs e)
        {
            // This compares the laid-out Width, not the request, and resets to -1 (automatic size)
            // once the player no longer exceeds the page.
            if (VPlayer.Width > this.Width)
            {
                VPlayer.WidthRequest = VPlayer.WidthRequest - (this.Width / 5);
            }
            else
            {
                VPlayer.WidthRequest = -1;
            }
            if (VPlayer.Height > this.Height)
            {
                VPlayer.HeightRequest = VPlayer.HeightRequest - (this.Height / 5);
            }
            else
            {
                VPlayer.HeightRequest = -1;
            }
            // The zoom-out button stays visible only while a requested dimension still exceeds the
            // page.
            ZoomOut.IsVisible = VPlayer.WidthRequest > this.Width || VPlayer.HeightRequest > this.Height;

            await videoScrollView.ScrollToAsync(VPlayer, ScrollToPosition.Center, true);
        }
    }
}

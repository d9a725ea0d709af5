/*
 * Shows a category's courses and videos, with enroll and full-screen actions. The constructor
 * first sets each video's play address from its URL. It then builds the two commands and binds the
 * page to itself. The full-screen command moves one video's grid into the FullScreenVideoView
 * overlay and back again. isFullScreen, ListMainStack and Holder keep track of the grid between
 * those two calls.
 */
using IO.Swagger.Model;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    [DataContract]
    public partial class IntroductryVideos : ContentPage
    {
        bool isFullScreen { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "Catefory")]
        public EnCategory Category { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "EnrollCommand")]
        public ICommand EnrollCommand { get; set; }
        [DataMember(EmitDefaultValue = false, Name = "FullScreenCommand")]
        public ICommand FullScreenCommand { get; set; }
        StackLayout ListMainStack { get; set; }
        Grid Holder { get; set; }

        public IntroductryVideos(EnCategory category)
        {
            InitializeComponent();
            Category = category;
            // Each video of each course gets a PlayURL. A YouTube link becomes an embed address
            // built from its extracted ID, and any other URL is used unchanged. For example,
            // "youtu.be/abc123" yields the ID "abc123".
            Category.Courses.ForEach(x =>
            {
                x.Videos.ForEach(y =>
                {
                    if (!string.IsNullOrEmpty(FnGetVideoID(y.URL)))
                    {
                        y.PlayURL = $"https://www.youtube.com/embed/{FnGetVideoID(y.URL)}";
                    }
                    else
                        y.PlayURL = y.URL;
                });
            });
            EnrollCommand = new Command(() =>
            {
                // Pushing only when no modal is open keeps repeated taps from stacking several
                // enroll pages.
                if (Navigation.ModalStack.Count == 0)
                {
                    Navigation.PushModalAsync(new EnrollPage(Category));
                }
            });
            // The parameter is the video's Grid. A first call moves it into the overlay and hides
            // the navigation bar. The next call puts it back and restores the bar.
            FullScreenCommand = new Command(async a =>
            {
                Grid grid = a as Grid;
                Holder = grid;
                if (!isFullScreen)
                {
                    // The parent must be read before the grid becomes the overlay's content,
                    // because that changes its Parent.
                    ListMainStack = grid.Parent as StackLayout;
                    isFullScreen = true;
                    FullScreenVideoView.IsVisible = true;
                    grid.VerticalOptions = LayoutOptions.FillAndExpand;
                    // Set, not inherited: the moved player keeps its own video.
                    grid.BindingContext = grid.BindingContext;
                    FullScreenVideoView.Content = grid;
                    FullScreenVideoView.InputTransparent = false;
                    NavigationPage.SetHasNavigationBar(this, false);
                    Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
                }
                else
                {
                    isFullScreen = false;
                    // Add appends, so the grid returns at the end of the stack's children.
                    ListMainStack.Children.Add(Holder);
                    NavigationPage.SetHasNavigationBar(this, true);
                    FullScreenVideoView.IsVisible = false;
                    FullScreenVideoView.Content = null;
                    FullScreenVideoView.InputTransparent = true;
                    Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), false);
                }
            });
            // Binding to itself lets the XAML reach Category and both commands.
            BindingContext = this;
        }
        string FnGetVideoID(string strVideoURL)
        {
            // Group 1 takes the ID after "youtu.be/" or "youtube.com/". It takes the text after
            // "v/" or "v=" when present, otherwise after the last slash. No match returns null.
            Regex RegExp = new Regex("youtu(?:\\.be|be\\.com)/(?:.*v(?:/|=)|(?:.*/)?)([a-zA-Z0-9-_]+)");
            Match match = RegExp.Match(strVideoURL);
            return match.Success ? match.Groups[1].Value : null;
        }
    }
}

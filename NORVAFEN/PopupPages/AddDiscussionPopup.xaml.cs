/*
 * Shows a popup where the logged-in student types text and posts it either as a forum discussion
 * or as a lesson comment, depending on which constructor built it. The constructor stores the
 * target id, the caller's collection and a PageType. Tapping the add control checks the text and
 * routes it to the matching post method. Each post method shows a loader and calls the generated
 * API on a worker task. Then, on the main thread, it reads the shared result, reports the outcome,
 * appends a local copy to the caller's collection on success and closes the popup.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.LanguageResources;
using NORVAFEN.Enums;
using Newtonsoft.Json;
using NORVAFEN.Utils;
using NORVAFEN.Helpers;

namespace NORVAFEN.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddDiscussionPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Only one of these ids is set, by whichever constructor ran; the other stays null.
        /// </summary>
        long? ForumId, LessonId;
        ObservableCollection<EnComment> Comments { get; set; }
        /// <summary>
        /// These collections are the caller's own instances, so an item added here on success shows
        /// up in the caller's list without a reload.
        /// </summary>
        ObservableCollection<EnForumDiscussion> Discussions { get; set; }
        /// <summary>
        /// Set once in the constructor; AddTapped uses it to choose between the two post methods.
        /// </summary>
        PageType PageType { get; set; }

        public AddDiscussionPopup(long? forumId,ObservableCollection<EnForumDiscussion> discussions)
        {
            InitializeComponent();
            ForumId = forumId;
            Discussions = discussions;
            PageType = PageType.Discussion;
        }
        public AddDiscussionPopup(long? lessonId, ObservableCollection<EnComment> comments)
        {
            InitializeComponent();
            LessonId = lessonId;
            Comments = comments;
            PageType = PageType.Comment;
        }

        private async void AddTapped(object sender, EventArgs e)
        {
            // Fading out and back in gives tap feedback before any work starts; the sender is
            // expected to be the gradient control wired in XAML.
            var view = sender as Controls.GradientLayout;
            await view.FadeTo(0.5, 100, Easing.Linear);
            await view.FadeTo(1, 100, Easing.Linear);

            // Null or empty text posts nothing, but whitespace-only text still passes this check.
            if(!string.IsNullOrEmpty(CommentBox.Text))
            {
                if(PageType == PageType.Discussion)
                {
                    await AddNewForumDisscussion();
                }
                else
                {
                    await AddNewLessonComment();
                }
            }
        }

        private async Task AddNewForumDisscussion()
        {
            var api = new DefaultApi();
            // Written inside the worker task and read by the continuation, which runs only after
            // that task finishes, so it holds the API reply, or null if the call threw.
            Result result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    EnForumDiscussion discussion = new EnForumDiscussion
                    {
                        StudentId = Util.GetLogin().Id,
                        Content = CommentBox.Text,
                        ForumId = ForumId,
                        TimeStamp = DateTime.Now,
                    };
                    result = await api.DefaultAddNewForumDiscussionAsync(discussion);
                }
                catch (Exception ex)
                {
                    // When the call fails, result stays null and the continuation shows nothing
                    // more, so this handler alone hides the loader and alerts.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_ =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The reply counts as success only when its message is exactly "Success",
                    // compared case-sensitively; any other non-empty message is shown to the user
                    // as the error text.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Info", "Comment Added SuccessFully!", "Ok");
                        // The reply carries no discussion object, so a local one is built from the
                        // login and the typed text, with its colour taken from the Gradient2
                        // resource as hex.
                        Discussions?.Add(new EnForumDiscussion
                        { 
                            DiscussionBy = Util.GetLogin().Name,
                            Color = ((Color)Xamarin.Forms.Application.Current.Resources["Gradient2"]).ToHex(), 
                            Content = CommentBox.Text,
                            TimeStamp = DateTime.Now,
                            ForumId = ForumId,
                            StudentId = Util.GetLogin().Id
                        });
                        // The popup closes only on success; on an error it stays open with the
                        // text kept, so the user can try again.
                        await PopupNavigation.Instance.PopAsync();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
           
        }
        private async Task AddNewLessonComment()
        {
            var api = new DefaultApi();
            Result result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    // LessonId.Value throws when no lesson id was given; that happens inside the
                    // try, so it ends in the generic exception alert.
                    EnComment comment = new EnComment
                    {
                        StdId = Util.GetLogin().Id,
                        Content = CommentBox.Text,
                        LessonId = (int)LessonId.Value,
                        TimeStamp = DateTime.Now,
                    };
                    result = await api.DefaultAddCommentsAsync(comment);
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_ =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The outcome handling matches the discussion path, but the local copy goes
                    // into the lesson comments and has no colour.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Info", "Comment Added SuccessFully!", "Ok");
                        Comments?.Add(new EnComment
                        { 
                            CommentBy = Util.GetLogin().Name,
                            Content = CommentBox.Text,
                            TimeStamp = DateTime.Now,
                            LessonId = (int)LessonId.Value,
                            StdId = Util.GetLogin().Id
                        });
                        await PopupNavigation.Instance.PopAsync();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });

        }
    }
}

/*
 * A lesson screen's view model, which starts a background chain that fetches the lesson's video
 * URLs and then its comments. It also exposes the lesson's attachments split into type-based
 * lists, and handles taps on videos, attachments and the add-comment button. An attachment with
 * ContentType 1 opens from a cached local copy, or is downloaded through a "Download" message. The
 * result comes back as "DownloadFinishedMessage", and the handler for it is registered in the
 * constructor. The static fields instance and downloading are shared by every CourseVM and tie the
 * download request to its completion handler.
 */
using Api.Model;
using NORVAFEN.Helpers;
using NORVAFEN.Models;
using NORVAFEN.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using IO.Swagger.Model;
using Xamarin.Forms;
using NORVAFEN.Utils;
using NORVAFEN.Interfaces;
using IO.Swagger.Api;
using Rg.Plugins.Popup.Services;
using NORVAFEN.PopupPages;
using NORVAFEN.Controls;

namespace NORVAFEN.ViewModels
{
    public class CourseVM : BaseViewModel
    {

        /// <summary>
        /// Client shared by getVideoUrl and getComments for both API calls.
        /// </summary>
        DefaultApi api = new DefaultApi();
        string title;
        EnLesson lesson;
        ObservableCollection<EnComment> comments;
        ObservableCollection<EnVideoUrl> videos;
        ObservableCollection<EnAttachment> attachments;
        /// <summary>
        /// Static, so it outlives the view model. DownloadFile sets it, and the
        /// DownloadFinishedMessage handler reads it and sets it back to null.
        /// </summary>
        static EnAttachment downloading;
        ObservableCollection<EnOnlineClass> _onlineClasses;
        /// <summary>
        /// Holds the most recently built CourseVM. It is write-only outside the class and read only
        /// by the constructor to drop the previous subscription.
        /// </summary>
        static CourseVM instance;
        /// <summary>
        /// Resolved on every access, so alerts and navigation always target whatever main page is
        /// current at that moment.
        /// </summary>
        Page Page { get { return Application.Current.MainPage; } }
        INavigation Navigation { get { return Page.Navigation; } }

        [DataMember(EmitDefaultValue = false)] public ICommand VideoTappedCommand { get; set; }
        [DataMember(EmitDefaultValue = false)] public ICommand AddNewCommentCommand { get; set; }

        public static CourseVM Instance
        {
            set { instance = value; }
        }

        public CourseVM(string _title, EnLesson obj)
        {
            // The ObservableCollection constructor throws on a null collection, so obj.Attachments
            // and obj.CourseAttachments must both be non-null.
            Attachments = new ObservableCollection<EnAttachment>(obj.Attachments);
            CourseAttachments = new ObservableCollection<EnAttachment2>(obj.CourseAttachments);
            // Removes the previous view model's handler so that only the newest instance reacts
            // when a download finishes.
            if (instance != null)
                MessagingCenter.Unsubscribe<string, string>(instance, "DownloadFinishedMessage");
            Instance = this;
            VideoTappedCommand = new Command(VideoTapped);
            AddNewCommentCommand = new Command(AddNewComment);
            EnLesson = obj;
            Title = _title;
            // Fire-and-forget: the constructor returns before any data is loaded, and Videos and
            // Comments fill in later on the main thread.
            Task.Run(async () =>
            {
                await getVideoUrl();
            });
            // Appends "id:path," to the stored list that GetFiles parses. For example, stored
            // "5:/a.pdf," plus a finished download of Id 7 at "/b.pdf" becomes
            // "5:/a.pdf,7:/b.pdf,".
            MessagingCenter.Subscribe<string, string>(this, "DownloadFinishedMessage", (_message, path) =>
            {
                string downloadedIds = Util.GetDownloadedFiles();

                if (!string.IsNullOrEmpty(downloadedIds))
                {
                    downloadedIds += $"{downloading.Id}:{path},";
                }
                else
                {
                    downloadedIds = $"{downloading.Id}:{path},";
                }

                Util.SetDownloadedFiles(downloadedIds);


                // The index lookup works on a copy. Assigning by index replaces the item so bound
                // views see the change; if no Id matches, the record is still stored and the file
                // still opened.
                int index = Attachments.ToList().FindIndex(x => x.Id == downloading.Id);
                downloading.Path = path;
                if (index >= 0)
                {
                    Attachments[index] = downloading;
                }

                OpenFile(downloading);
                downloading = null;
            }, null);
        }

        [DataMember(EmitDefaultValue = false)]
        public ObservableCollection<EnComment> Comments
        {
            get { return comments; }
            set
            {
                comments = value;
                OnPropertychnaged("Comments");
                // CommentsAvailable is computed from Comments, so it has to be announced alongside
                // it.
                OnPropertychnaged("CommentsAvailable");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public ObservableCollection<EnAttachment> Attachments
        {
            get { return attachments; }
            set
            {
                attachments = value;
                OnPropertychnaged("Attachments");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public ObservableCollection<EnAttachment2> CourseAttachments { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public ObservableCollection<EnVideoUrl> Videos
        {
            get { return videos; }
            set
            {
                videos = value;
                OnPropertychnaged("Videos");
                OnPropertychnaged("VideosAvailable");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertychnaged("Title");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public EnLesson EnLesson
        {
            get { return lesson; }
            set
            {
                lesson = value;
                OnPropertychnaged("EnLesson");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public ObservableCollection<EnOnlineClass> OnlineClasses
        {
            get { return _onlineClasses; }
            set
            {
                _onlineClasses = value;
                OnPropertychnaged("OnlineClasses");
            }
        }

        [DataMember(EmitDefaultValue = false)]
        public bool VideosAvailable
        {
            // If Videos is null, the lifted comparison null > 0 yields false rather than throwing.
            get { return Videos?.Count > 0; }
        }

        [DataMember(EmitDefaultValue = false)]
        public bool CommentsAvailable
        {
            get { return Comments?.Count > 0; }
        }

        /// <summary>
        /// Type 1, 2 and 3 select the three lists. Each read rebuilds the list from Attachments,
        /// and these properties raise no change notification of their own.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<EnAttachment> Books { get { return Attachments?.Where(x => x.Type == 1)?.ToList(); } }

        [DataMember(EmitDefaultValue = false)]
        public List<EnAttachment> ExamKits { get { return Attachments?.Where(x => x.Type == 2)?.ToList(); } }

        [DataMember(EmitDefaultValue = false)]
        public List<EnAttachment> Notes { get { return Attachments?.Where(x => x.Type == 3)?.ToList(); } }

        [DataMember(EmitDefaultValue = false)]
        public List<EnAttachment2> CourseBooks { get { return CourseAttachments?.Where(x => x.Type == 1)?.ToList(); } }

        [DataMember(EmitDefaultValue = false)]
        public List<EnAttachment2> CourseExamKits { get { return CourseAttachments?.Where(x => x.Type == 2)?.ToList(); } }

        [DataMember(EmitDefaultValue = false)]
        public List<EnAttachment2> CourseNotes { get { return CourseAttachments?.Where(x => x.Type == 3)?.ToList(); } }

        [DataMember(EmitDefaultValue = false)]
        public bool CourseBooksAvailable
        {
            get { return CourseBooks?.Count > 0; }
        }
        [DataMember(EmitDefaultValue = false)]
        public bool CourseExamKitsAvailable
        {
            get { return CourseExamKits?.Count > 0; }
        }
        [DataMember(EmitDefaultValue = false)]
        public bool CourseNotesAvailable
        {
            get { return CourseNotes?.Count > 0; }
        }

        /// <summary>
        /// Shows the loader and fetches the videos off the main thread. The continuation then
        /// publishes only entries with a non-empty URL and calls getComments whether or not the
        /// fetch succeeded. The loader is hidden later by getComments or OpenFile, not here.
        /// </summary>
        async Task getVideoUrl()
        {
            ResultEnVideoUrl result = null;
            await LoaderHelper.ShowLoader();

            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetVideoUrlAsync(EnLesson.Id);
                }
                catch (Exception)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(async _re =>
            {
                // After an exception result stays null, so Videos keeps its old value. Because
                // this continuation is an async lambda, ContinueWith yields a nested task, and
                // awaiting it finishes once getComments has started.
                if (result != null && result.Data != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Videos = new ObservableCollection<EnVideoUrl>(result.Data.Where(x => !string.IsNullOrEmpty(x.URL)));
                    });
                }
                await getComments();
            });
        }

        /// <summary>
        /// Fetches comments off the main thread, then handles the outcome on the main thread. The
        /// loader shown by getVideoUrl is hidden in whichever branch runs.
        /// </summary>
        async Task getComments()
        {
            ResultEnComment result = null;
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetCommentsAsync(EnLesson.Id);
                }
                catch (Exception)
                {
                    // After an exception the loader is hidden and the alert shown here, because a
                    // null result matches none of the branches below.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_re =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result != null && result.Data != null)
                    {
                        Comments = new ObservableCollection<EnComment>(result.Data);
                        await LoaderHelper.HideLoader();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }

        async void VideoTapped(object _obj)
        {
            EnVideoUrl vu = _obj as EnVideoUrl;

            // Checking the modal stack keeps a fast double tap from pushing two video players.
            bool IsPageExist = Navigation.ModalStack.Any(x => x.GetType() == typeof(VideoPage));

            if (!IsPageExist)
            {
                await Navigation.PushModalAsync(new VideoPage(vu.URL, vu.Id));
            }
        }

        async void AddNewComment(object sender)
        {
            // The command parameter is expected to be the tapped GradientLayout. It fades to half
            // opacity and back, 100 ms each way, as tap feedback before the popup opens.
            GradientLayout view = sender as GradientLayout;
            await view.FadeTo(0.5, 100);
            await view.FadeTo(1, 100);
            // Passes the live Comments collection, the same instance the page is bound to, along
            // with the lesson id.
            await PopupNavigation.Instance.PushAsync(new AddDiscussionPopup(EnLesson.Id, Comments));
        }

        /// <summary>
        /// Starts a download by message only. Completion is handled by the DownloadFinishedMessage
        /// subscription, which reads the attachment back from the static downloading field.
        /// </summary>
        void DownloadFile(EnAttachment attachment)
        {
            downloading = attachment;
            string filename = global::System.IO.Path.Combine(Constants.BASE_IMAGE_URL, attachment.Name);
            MessagingCenter.Send("Download", "Download", filename);
        }

        void OpenFile(EnAttachment attachment)
        {
            // An empty Path skips the viewer, but the loader is still hidden below.
            if (!string.IsNullOrEmpty(attachment.Path))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<IDocumentView>().ViewDocument(attachment.Path);
                });
            }


            // Hides the loader that HandleFileTapped showed, on both the cached path and the
            // post-download path.
            Device.BeginInvokeOnMainThread(async () => { await LoaderHelper.HideLoader(); });
        }

        void DisplayAlert(string title, string message, string ok)
        {
            // Marshalled to the main thread and not awaited, so callers continue immediately.
            Device.BeginInvokeOnMainThread(async () => await Page.DisplayAlert(title, message, ok));
        }

        public async void HandleFileTapped(EnAttachment obj)
        {
            await LoaderHelper.ShowLoader();
            // Only ContentType 1 is treated as a downloadable file; any other value, including
            // null, treats Name as a URL for the web view.
            if (obj.ContentType != null && obj.ContentType == 1)
            {
                // LastOrDefault takes the newest record, since every finished download appends
                // another entry even when the Id already has one.
                var stored = GetFiles().LastOrDefault(x => x.Id == obj.Id && !string.IsNullOrEmpty(x.Location));
                if (stored != null)
                {
                    obj.Path = stored.Location;
                    OpenFile(obj);
                }
                else
                {
                    DownloadFile(obj);
                }
            }
            else
            {
                string url = obj.Name;

                // Skips the push if a WebViewPage is already on the navigation stack.
                bool IsPageExist = UtilHelper.isPageAlreadyExist(typeof(WebViewPage),Navigation);
                
                if (!IsPageExist)
                {
                    await Navigation.PushAsync(new WebViewPage(url));
                }
            }
        }

        /// <summary>
        /// Parses the stored "id:path," string into records. For example, "5:/a.pdf,7:/b.pdf,"
        /// gives Id 5 at "/a.pdf" and Id 7 at "/b.pdf". An empty or missing string gives an empty
        /// list.
        /// </summary>
        List<DownloadedFile> GetFiles()
        {
            string downloadedId = Util.GetDownloadedFiles();
            if (string.IsNullOrEmpty(downloadedId))
            {
                return new List<DownloadedFile>();
            }
            else
            {
                // Drops the trailing comma; otherwise Split would produce a final empty entry and
                // Int32.Parse would throw on it.
                downloadedId = downloadedId.Remove(downloadedId.Length - 1);
            }

            var ids = downloadedId.Split(',');

            List<DownloadedFile> files = new List<DownloadedFile>();
            ids.ToList().ForEach(x =>
            {
                // Id comes from the first ':'-separated part and Location from the last.
                // Int32.Parse throws if the first part is not an integer.
                var parts = x.Split(':');
                DownloadedFile file = new DownloadedFile
                {
                    Id = Int32.Parse(parts.FirstOrDefault()),
                    Location = parts.LastOrDefault()
                };
                files.Add(file);
            });

            return files;
        }

    }
}

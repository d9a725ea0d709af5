/*
 * Drives a one-to-one chat between the logged-in user and one other user, where each side is
 * either a student or a teacher. The constructor builds a draft EnChatMessage, subscribes to
 * MessagingCenter events and loads the history in the background. Text, voice and image input each
 * fill the shared draft and set MessageType, then SendMessage posts it through DefaultApi and
 * swaps in a fresh draft. Server calls run on background tasks, and their results are applied on
 * the main thread to the Messages collection and the ListView. The owning page must assign
 * ListView before the history finishes loading.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

using System.Threading.Tasks;
using System.Windows.Input;
using IO.Swagger.Client;
using IO.Swagger.Model;
using IO.Swagger.Api;
using Xamarin.Forms;
using NORVAFEN.Controls;
using NORVAFEN.Enums;
using Plugin.AudioRecorder;
using NORVAFEN.Helpers;
using System.IO;
using NORVAFEN.Interfaces;
using System.Runtime.Serialization;
using Plugin.Media;
using Plugin.Media.Abstractions;
using NORVAFEN.Utils;
using NORVAFEN.PopupPages;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Pages;

namespace NORVAFEN.ViewModels
{
    [DataContract]
    public class ChatVM : BaseViewModel
    {
        string _Text;
        string _Caption;
        ImageSource _source;
        DefaultApi api;
        EnLogin User;
        AudioRecorderService recorder;
        string _title;
        EnChatMessage _message;
        string _base64;
        /// <summary>
        /// Set when a recorded file starts being handled and cleared just before the send call, so
        /// a second AudioInputReceived event that arrives in between is dropped.
        /// </summary>
        bool isAudioSending;
        /// <summary>
        /// Set only when Record had to ask for microphone permission. The PermissionGranted handler
        /// restarts recording only while it is set, so a grant this chat did not ask for starts
        /// nothing.
        /// </summary>
        bool isPermissionAsked;
        /// <summary>
        /// Null until the history loads. getMessages then replaces it with a new collection instead
        /// of filling it.
        /// </summary>
        public ObservableCollection<EnChatMessage> Messages { get; set; }

        private EnLogin ChatUser { get; set; }
        /// <summary>
        /// Supplied by the owning page and used for binding and scrolling. getMessages,
        /// UpdateMessages and ScrollToLast all read it.
        /// </summary>
        public CustomListView ListView { get; set; }

        #region Commands


        [DataMember(Name = "RecordCommand", EmitDefaultValue = false)]
        public ICommand RecordCommand
        {
            get;set;
        }

        [DataMember(Name = "SendMessageCommand", EmitDefaultValue = false)]
        public ICommand SendMessageCommand
        {
            get;
            set;
        }

        [DataMember(Name = "GalleryOpenCommand", EmitDefaultValue = false)]
        public ICommand GalleryOpenCommand
        {
            get;
            set;
        }

        [DataMember(Name = "CameraOpenCommand", EmitDefaultValue = false)]
        public ICommand CameraOpenCommand
        {
            get;
            set;
        }

        [DataMember(Name = "BackCommand", EmitDefaultValue = false)]
        public ICommand BackCommand
        {
            get; set;
        }
        #endregion

        /// <summary>
        /// Length of the last recording as "mm:ss". It is set by Recorder_AudioInputReceived and
        /// copied into the draft for voice messages.
        /// </summary>
        private string Duration { get; set; }

        /// <summary>
        /// Chooses SendMessage's branch. The Text setter sets Message, the Source setter sets
        /// Attachment and the recorder handler sets VoiceMessage, so whichever ran last decides
        /// what the next send carries.
        /// </summary>
        public MessageType MessageType { get; set; }
        

        #region Properties

        [DataMember(Name = "Text", EmitDefaultValue = false)]
        public string Text
        {
            get { return _Text; }
            set
            {
                // Any assignment, including the clearing after a send, switches the draft back to
                // a text message. IsSendable is refreshed because it is derived from Text.
                _Text = value;
                MessageType = MessageType.Message;
                OnPropertychnaged("Text");
                OnPropertychnaged("IsSendable");
            }
        }

        [DataMember(Name = "Caption", EmitDefaultValue = false)]
        public string Caption
        {
            get { return _Caption; }
            set
            {
                _Caption = value;
                OnPropertychnaged(nameof(Caption));
            }
        }

        [DataMember(Name = "Title", EmitDefaultValue = false)]
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertychnaged(nameof(Title));
            }
        }

        [DataMember(Name = "Source", EmitDefaultValue = false)]
        public ImageSource Source
        {
            get { return _source; }
            set
            {
                // Setting the preview image marks the pending send as an attachment; HandleImage
                // does this on the main thread.
                _source = value;
                MessageType = MessageType.Attachment;
                OnPropertychnaged(nameof(Source));
            }
        }

        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public EnChatMessage Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertychnaged(nameof(Message));
            }
        }

        [DataMember(Name = "IsSendable", EmitDefaultValue = false)]
        public bool IsSendable
        {
            // True for any non-empty text, including text that is only whitespace.
            get { return !string.IsNullOrEmpty(Text); }
        }

        /// <summary>
        /// Base64 payload of the pending voice recording or image; SendMessage copies it into the
        /// draft. It raises no change notice.
        /// </summary>
        public string Base64
        {
            get { return _base64; }
            set
            {
                _base64 = value;
            }
        }

        [DataMember(Name = "IsEditable", EmitDefaultValue = false)]
        public bool IsEditable
        {
            get => true;
        }
        #endregion
        INavigation Navigation
        {
            // Read on every use, so it always follows whichever page is MainPage at that moment.
            get
            {
                return Application.Current.MainPage.Navigation;
            }
        }
        #region Constructor

        public ChatVM(EnLogin chatUser)
        {
            api = new DefaultApi();
            // Paired with OnAppearing and OnDisAppearing, which call the same helper when the page
            // shows again or hides.
            NotificationHelper.HandleChatPageAppearing(chatUser);
            User = Util.User;
            Title = chatUser.Name;
            ChatUser = chatUser;
            // A "StopRecording" message ends the current recording; the recorder then raises
            // AudioInputReceived with the file.
            MessagingCenter.Subscribe<string>(this, "StopRecording", async (sender) => await StopRecording());
            // Resumes the recording that was waiting for microphone permission, and clears the
            // flag first so the grant is used once.
            MessagingCenter.Subscribe<string, Permissions>(this, "PermissionGranted", (sender, permission) => { if (permission == Permissions.Microphone && isPermissionAsked) { isPermissionAsked = false; Record(null); } });
            // Each "UpdateChat" message carries the id of a new message to fetch and append.
            MessagingCenter.Subscribe<string, int>(this, "UpdateChat", (sender, messageID) =>
             {
                 UpdateMessages(messageID);
             });
            RecordCommand = new Command(Record);
            SendMessageCommand = new Command(SendMessage);
            GalleryOpenCommand = new Command(openGallery);
            CameraOpenCommand = new Command(openCamera);
            BackCommand = new Command(() =>
            {
                Navigation.PopModalAsync();
            });
            // The ids are filled by role. For a student user with id 7 chatting with teacher 3,
            // StudentId is 7, TeacherId is 3 and SentBy is 7; for a teacher user the two ids swap.
            Message = new EnChatMessage()
            {
                StudentId = Util.IsStudent ? User.Id : ChatUser.Id,
                TeacherId = !Util.IsStudent ? User.Id : ChatUser.Id,
                FromName = User.Name,
                TeacherPhoto = !Util.IsStudent ? User.Photo : ChatUser.Photo,
                StudentPhoto = Util.IsStudent ? User.Photo : ChatUser.Photo,
                FromPhotoUrl = User.PhotoUrl,
                ToName = ChatUser.Name,
                ToPhoto = ChatUser.Photo,
                RoleId = User.RoleId,
                SentBy = Convert.ToInt32(User.Id)
            };
            // Loading is started without being awaited, so the constructor returns before Messages
            // exists.
            Task.Run(async () =>
            {
                return getMessages();
            });
        }

        /// <summary>
        /// Drops the "UpdateChat" subscription when the garbage collector finalizes the object.
        /// </summary>
        ~ChatVM()
        {
            MessagingCenter.Unsubscribe<string>(this, "UpdateChat");
        }
        #endregion 

        #region Methods

        /// <summary>
        /// Fetches one message by id in the background. Then, on the main thread, it appends the
        /// message unless it is already listed, attributes it to the chat partner and scrolls.
        /// </summary>
        private void UpdateMessages(int messageID)
        {
            ResultEnChatMessage result = null;
            Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetMessageAsync(messageID);
                }
                catch (Exception e)
                {
                    // On failure, result stays null, so the continuation below does nothing after
                    // this alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (result != null)
                    {
                        if (result.Data != null && result.Data.Count > 0)
                        {
                            // Only the first returned item is used.
                            var item = result.Data.FirstOrDefault();

                            // A message already in the list is ignored, so repeated notifications
                            // for one id add it once. Before the list has loaded (or after its
                            // loading failed) there is no list to add to.
                            if (Messages == null || Messages.Any(x => x.MessageID == item.MessageID))
                            {
                                return;
                            }

                            // An incoming message is from the partner. A student user sees it
                            // marked as sent by TeacherId, and a teacher user sees it marked as
                            // sent by StudentId.
                            if (Util.IsStudent)
                            {
                                item.SentBy = Convert.ToInt32(item.TeacherId);
                            }
                            else
                            {
                                item.SentBy = Convert.ToInt32(item.StudentId);
                            }
                            Messages.Add(item);

                            // Scrolls only when the list is already at its end, so a user reading
                            // older messages is not moved. On iOS it always scrolls.
                            if (ListView.AtLastOfList || Device.RuntimePlatform == "iOS")
                            {
                                ScrollToLast();
                            }
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Shows the loader, fetches the conversation for the student/teacher pair in the
        /// background, and then on the main thread fills Messages, binds it to ListView and jumps
        /// to the newest message without animation.
        /// </summary>
        private async Task getMessages() 
        {
            ResultListEnChatMessage result = null;
            await LoaderHelper.ShowLoader();

            await Task.Run(async () =>
            {
                try
                {
                    // The student's id goes first and the teacher's id second; each is taken from
                    // the user or the partner according to the user's role.
                    result = await api.DefaultGetMessageListAsync(Util.IsStudent ? User.Id : ChatUser.Id, !Util.IsStudent ? User.Id : ChatUser.Id);
                }
                catch (Exception)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
        }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Each branch with a non-null result hides the loader. A null result means the
                    // catch above has already hidden it and alerted.
                    if (result != null && result.Data != null)
                    {
                        await LoaderHelper.HideLoader();
                        // Only the first list in Data is treated as the conversation.
                        var data = result.Data[0];
                        data.ForEach(x =>
                        {
                            // A message that has a student photo counts as sent by the student,
                            // otherwise as sent by the teacher. FromPhotoUrl follows the same
                            // rule, e.g. an empty StudentPhoto gives SentBy = TeacherId and the
                            // teacher's photo URL.
                            if (!string.IsNullOrEmpty(x.StudentPhoto))
                            {
                                x.SentBy = Convert.ToInt32(x.StudentId);
                            }
                            else
                            {
                                x.SentBy = Convert.ToInt32(x.TeacherId);
                            }
                            x.FromPhotoUrl = !string.IsNullOrEmpty(x.StudentPhoto) ? x.StudentPhotoUrl : x.TeacherPhotoUrl;
                        });
                        Messages = new ObservableCollection<EnChatMessage>(data);
                        // ItemsSource is assigned again because the collection object was
                        // replaced.
                        ListView.ItemsSource = Messages;
                        ScrollToLast(false);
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

        /// <summary>
        /// Sends the draft Message, filled according to MessageType. Text is shown in the list
        /// before the server call; voice and image messages are added only after the server accepts
        /// them.
        /// </summary>
        private async void SendMessage(object obj)
        {
            if (Navigation.ModalStack.Count > 0)
            {
                // Closes any modal first, such as the ImageViewPage that HandleImage pushes for an
                // image preview.
                await Navigation.PopModalAsync();
            }

            Result result = null;
            Exception exception = null;

            await Task.Run(async () =>
            {

                try
                {
                    Message.TimeStamp = DateTime.Now;
                    Message.MessageType = (int)MessageType;
                    switch (MessageType)
                    {
                        case MessageType.Message:
                            // With empty text the task ends here without a server call, and both
                            // result and exception stay null.
                            if (string.IsNullOrEmpty(Text)) return;

                            Message.Message = Text;

                            

                            // The text is added and the input cleared on the main thread, because
                            // Messages is bound to the list view.
                            await Device.InvokeOnMainThreadAsync(() =>
                            {
                                Messages.Add(Message);

                                Text = string.Empty;
                                ScrollToLast();
                            });
                            break;
                        case MessageType.VoiceMessage:
                            Message.Attachment = Base64;
                            Message.Duration = Duration;
                            break;
                        case MessageType.Attachment:
                            Message.Attachment = Base64;
                            // For an image, the caption becomes the message text.
                            Message.Message = Caption;
                            break;
                    }
                    // Cleared before the upload, so a new recording can be accepted while this one
                    // is still being sent.
                    isAudioSending = false;
                    result = await api.DefaultAddChatMessageAsync(Message);
                }
                catch (Exception ex)
                {
                    exception = ex;
                    DisplayAlert("Exception", "Some Error occured", "Ok");
                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    if (result != null)
                    {
                        // The server reports failure with exactly "Unable to send Message"; any
                        // other reply counts as success.
                        if (!result.Message.Equals("Unable to send Message"))
                        {
                             if (!Message.MessageType.HasValue) return;

                            // On success the server's reply replaces the base64 payload in
                            // Attachment, so the listed item holds the returned value and not the
                            // file data.
                            Message.Attachment = result.Message;

                            // The id of the partner's role is set to 0 on the sent copy before it
                            // is listed.
                            if (Util.IsStudent)
                            {
                                Message.TeacherId = 0;
                            }
                            else
                            {
                                Message.StudentId = 0;
                            }

                            // A sent text message is not added here: it was added before sending.
                            if (Message.MessageType != (int)MessageType.Message)
                            {
                                Messages.Add(Message);
                            }
                            // A new draft replaces the sent one, so later edits cannot change the
                            // item already in the list. Its fields match the constructor's draft.
                            Message = new EnChatMessage()
                            {
                                StudentId = Util.IsStudent ? User.Id : ChatUser.Id,
                                TeacherId = !Util.IsStudent ? User.Id : ChatUser.Id,
                                FromName = User.Name,
                                TeacherPhoto = !Util.IsStudent ? User.Photo : ChatUser.Photo,
                                StudentPhoto = Util.IsStudent ? User.Photo : ChatUser.Photo,
                                ToName = ChatUser.Name,
                                ToPhoto = ChatUser.Photo,
                                RoleId = User.RoleId,
                                SentBy = Convert.ToInt32(Util.User.Id),
                                FromPhotoUrl = User.PhotoUrl,
                            };
                            // Clearing Text also sets MessageType back to Message.
                            Text = string.Empty;

                            if (Message.MessageType != (int)MessageType.Message)
                            {
                                ScrollToLast(false);
                            }
                        }
                        else if (!string.IsNullOrEmpty(result.Message))
                        {
                            DisplayAlert("Error", result.Message, "Ok");
                        }
                    }
                    else if (exception == null)
                    {
                        DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });


        }

        /// <summary>
        /// Creates the recorder on first use and starts recording. Without microphone permission
        /// (not checked on iOS), it sets isPermissionAsked and broadcasts "PermissionRequired"; the
        /// PermissionGranted handler then calls Record again.
        /// </summary>
        private async void Record(object obj)
        {
            if (Util.GetHasPermission(Permissions.Microphone) || Device.RuntimePlatform == "iOS")
            {
                if (recorder == null)
                {
                    recorder = new AudioRecorderService
                    {
                        StopRecordingOnSilence = true, //will stop recording after 2 seconds (default)
                        StopRecordingAfterTimeout = true,  //stop recording after a max timeout (defined below)
                        TotalAudioTimeout = TimeSpan.FromSeconds(10) //audio will stop recording after 10 seconds
                    };
                }
                recorder.AudioInputReceived += Recorder_AudioInputReceived;

                await StartRecordAudio();
            }
            else
            {
                isPermissionAsked = true;
                MessagingCenter.Send("PermissionRequired", "PermissionRequired", Permissions.Microphone);
            }
        }

        /// <summary>
        /// Shows the recording popup and starts recording only when nothing is being recorded. Any
        /// exception is swallowed.
        /// </summary>
        async Task StartRecordAudio()
        {
            try
            {
                if (!recorder.IsRecording)
                {
                    await PopupNavigation.Instance.PushAsync(new AudioRecordingPopup());
                    await recorder.StartRecording();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does nothing when no recording is running.
        /// </summary>
        async Task StopRecording()
        {
            try
            {
                if (recorder.IsRecording)
                {
                    await recorder.StopRecording(true);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Closes the recording popup and switches the draft to a voice message. It then reads the
        /// file's length through IPlayService, encodes the file and sends it.
        /// </summary>
        private async void Recorder_AudioInputReceived(object sender, string audioFile)
        {
            if (isAudioSending) return;

            isAudioSending = true;

            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAllAsync(true);
            }

            MessageType = MessageType.VoiceMessage;

           double? seconds = default(double?);

            // The length comes from the platform IPlayService for the recorder's file.
            seconds = DependencyService.Get<IPlayService>().GetDuration(
                recorder.FilePath);

            while (seconds == null)
            {
                await Task.Delay(50);
            }

            await Task.Run(async () =>
            {
                var bytes = File.ReadAllBytes(recorder.FilePath);
                Base64 = ConvertToBase64(bytes);
                var time = TimeSpan.FromSeconds(seconds ?? default(double));

                // Minutes and seconds are zero-padded: a 7-second clip gives "00:07" and 75
                // seconds gives "01:15".
                var minut = time.Minutes < 10 ? $"0{time.Minutes}" : time.Minutes.ToString();
                var second = time.Seconds < 10 ? $"0{time.Seconds}" : time.Seconds.ToString();
                Duration = minut + ":" + second;
                // SendMessage is started from this background task and not awaited; it marshals
                // its UI work itself.
                SendMessage(null);
            });
        }

        private async void openGallery(object obj)
        {
            // Plugin.Media must be initialized before a photo can be picked.
            await Plugin.Media.CrossMedia.Current.Initialize();
            MediaFile result = await Plugin.Media.CrossMedia.Current.PickPhotoAsync();
            // A cancelled pick returns null or no path and is ignored.
            if (result != null && !string.IsNullOrEmpty(result.Path))
            { HandleImage(result); }
        }

        private async void openCamera(object obj)
        {
            await Plugin.Media.CrossMedia.Current.Initialize();

            try
            {
                // With PhotoSize.Custom, Plugin.Media scales the photo to CustomPhotoSize percent,
                // here 70.
                var file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    AllowCropping = true,
                    CustomPhotoSize = 70,
                    PhotoSize = PhotoSize.Custom,
                });

                if (file != null && !string.IsNullOrEmpty(file.Path))
                {
                    HandleImage(file);
                }
            }
            catch(Exception ex)
            {
                DisplayAlert("Exception", "Some Error occured", "Ok");
            }
        }

        /// <summary>
        /// Shows the image as a preview through Source, which marks the draft as an attachment. It
        /// then reads the image rotated for storage, resizes and encodes it into Base64, and
        /// finally opens ImageViewPage on this view model, where the send is triggered.
        /// </summary>
        private async void HandleImage(MediaFile file)
        {
            await Task.Run(async () =>
            {
                Device.BeginInvokeOnMainThread(() => Source = ImageSource.FromFile(file.Path));
                // The stream is taken before the MediaFile is disposed and is itself disposed by
                // the using block.
                var stream = file.GetStreamWithImageRotatedForExternalStorage();
                file.Dispose();
                byte[] imageByte;
                using (stream)
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    imageByte = memoryStream.ToArray();
                }


                // The platform IResizeImage service resizes the image with 500 and 500 before
                // encoding.
                var img = DependencyService.Get<IResizeImage>().ResizeImage(imageByte, 500, 500);
                Base64 = ConvertToBase64(img);
            }).ContinueWith(async (a) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Navigation.PushModalAsync(new ImageViewPage(this));
                });
            });
        }

        /// <summary>
        /// Posts to the main thread, so background tasks and catch blocks can call it.
        /// </summary>
        private void DisplayAlert(string title, string message, string ok)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                await Application.Current.MainPage.DisplayAlert(title, message, ok);
            });
        }

        /// <summary>
        /// Scrolls to the last item of Messages. The call is posted to the main thread because
        /// callers run on background tasks.
        /// </summary>
        private void ScrollToLast(bool animated = true)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ListView.ScrollTo(Messages.LastOrDefault(),position:ScrollToPosition.End,animated);
            });
        }

        /// <summary>
        /// Marks the chat open again whenever its page reappears (after a page shown over it).
        /// </summary>
        public void OnAppearing()
        {
            NotificationHelper.HandleChatPageAppearing(ChatUser);
        }

        /// <summary>
        /// Pairs with NotificationHelper.HandleChatPageAppearing in the constructor and OnAppearing.
        /// </summary>
        public void OnDisAppearing()
        {
            NotificationHelper.HandleChatPageDisapearing();
        }

        /// <summary>
        /// Standard Base64: every 3 bytes become 4 characters, so 3 bytes give 4 characters and 4
        /// bytes give 8 with padding.
        /// </summary>
        private string ConvertToBase64(byte[] bytes)
        {
            return System.Convert.ToBase64String(bytes);
        }
        #endregion
    }
}

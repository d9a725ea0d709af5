/*
 * Shows the user's chats, reloading them from the API each time the page appears and narrowing
 * them by search text. Chats holds the full loaded list, and ChatList is the displayed copy the
 * page binds to. Searching rebuilds ChatList from Chats. An "UpdateInbox" message refetches one
 * message and replaces the matching entry in Chats. Tapping a chat opens the chat page for the
 * other party, and NotificationHelper.IsInboxPage is true while the page is showing.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using Rg.Plugins.Popup.Extensions;
using NORVAFEN.Controls;
using NORVAFEN.Interfaces;
using NORVAFEN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using NORVAFEN.Helpers;
using NORVAFEN.LanguageResources;
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    public partial class InboxPage : ContentPage, ISearchPage
    {
        public static bool isDataChanged = false;

        DefaultApi api;
        
        /// <summary>
        /// Backing field for ChatList; it is replaced with a new collection rather than edited in
        /// place.
        /// </summary>
        ObservableCollection<EnChat> _chatList;
        
        /// <summary>
        /// Unfiltered source list that search and updates read from; getChats replaces it
        /// wholesale.
        /// </summary>
        public List<EnChat> Chats { get; set; }

        [DataMember(Name = "ChatList", EmitDefaultValue = false)]
        public ObservableCollection<EnChat> ChatList
        {
            get { return _chatList; }
            // Raising the change notification makes the bound list refresh whenever a new
            // collection is assigned.
            set
            {
                _chatList = value;
                OnPropertyChanged("ChatList");
            }
        }

        [DataMember(Name = "NewChatCommand", EmitDefaultValue = false)]
        public ICommand NewChatCommand { get; set; }

        public InboxPage()
        {
            InitializeComponent();

            // Students cannot start new chats, so the add button is hidden for them.
            AddBtn.IsVisible = !Util.IsStudent;
            Chats = new List<EnChat>();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.NavigationPage.SetPrefersLargeTitles(this, true);
            SearchBarTextChanged += HandleSearchBarTextChanged;
            api = new DefaultApi();
            
            // The sender type is string and the argument is the message id passed on to
            // UpdateMessages.
            MessagingCenter.Subscribe<System.String, System.Int32>(this, "UpdateInbox", (msg, messageId) => 
            {
                UpdateMessages(messageId);
            });

            // Pushes the page only if it is not already on the navigation stack, so repeated taps
            // do not stack duplicates.
            NewChatCommand = new Command(async () =>
            {
                if (!UtilHelper.isPageAlreadyExist(typeof(AddInChatPage), Navigation))
                {
                    await Navigation.PushAsync(new AddInChatPage());
                }
            });

            // Binding to itself lets the XAML reach ChatList and NewChatCommand.
            BindingContext = this;
        }
        
        public event EventHandler<string> SearchBarTextChanged;
        
        /// <summary>
        /// Called by the search host; it forwards the text to subscribers, which here is
        /// HandleSearchBarTextChanged.
        /// </summary>
        public void OnSearchBarTextChanged(string text)
        {
            SearchBarTextChanged?.Invoke(this, text);
        }

        public void HandleSearchBarTextChanged(object sender, string searchBarText)
        {
            // Matches names as a case-insensitive substring, so "an" matches "Anna" and "Dan".
            // Empty text matches every chat because Contains("") is true. When Chats is empty,
            // Chats itself is used unfiltered.
            ChatList = new ObservableCollection<EnChat>((Chats?.Count > 0) ?
                                                         Chats?.Where(x => x.Name.ToLower()
                                                                                   .Contains(searchBarText.ToLower()))
                                                                                   .ToList() : Chats);
        }


        /// <summary>
        /// Fetches the message in the background, then applies it on the main thread. A failed
        /// fetch leaves result null, so the list stays unchanged.
        /// </summary>
        void UpdateMessages(int messageID)
        {
            ResultEnChatMessage result = null;
            Task.Run(async () =>
             {
                 try
                 {
                     result = await api.DefaultGetMessageAsync(messageID);
                 }
                 catch (Exception)
                 {

                 }
             }).ContinueWith((_re) =>
             {
                 Device.BeginInvokeOnMainThread(() =>
                 {
                     // Only the first message in the result is used.
                     if (result != null && result.Data != null && result.Data.Count > 0)
                     {
                         
                         var msg = result.Data.FirstOrDefault();
                         // Finds the chat by the other party: a student matches on TeacherId and a
                         // teacher matches on StudentId.
                         int itemIndex = Chats.FindIndex(x => (Util.IsStudent ? x.TeacherId == msg.TeacherId :
                         x.StudentId == msg.StudentId));
                         //If No item is found with the given id
                         if (itemIndex < 0)
                         {
                             return;
                         }
                         var chat = Chats[itemIndex];

                         // Builds a replacement entry. Name and photos come from the old entry,
                         // the user's own name comes from Util.User, and the other name comes from
                         // the message. ++chat.UnreadCount also raises the old entry's count, so 2
                         // becomes 3 in both.
                         EnChat enChat = new EnChat
                         {
                             Duration = msg.Duration,
                             LastMessage = msg.Message,
                             MessageType = msg.MessageType,
                             TeacherId = msg.TeacherId,
                             StudentId = msg.StudentId,
                             StudentName = Util.IsStudent ? Util.User.Name : msg.FromName,
                             TeacherName = !Util.IsStudent ? Util.User.Name : msg.FromName,
                             Name = chat.Name,
                             TimeStamp = msg.TimeStamp,
                             TeacherPhoto = chat.TeacherPhoto,
                             StudentPhoto = chat.StudentPhoto,
                             UnreadCount = ++chat.UnreadCount,
                             IsOnline = true
                         };
                         Chats[itemIndex] = enChat;
                         // Rebuilding from the full Chats list drops any active search filter.
                         ChatList = new ObservableCollection<EnChat>(Chats);
                     }
                 });
             });
        }

        private async void ChatSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
            // Clearing the selection above raises this handler again with null, and it returns
            // here.
            if (e.SelectedItem == null) return;
            var seletedItem = e.SelectedItem as EnChat;
            // Describes the other party of the chat, whose identity depends on whether the user is
            // a student.
            var user = new EnLogin 
            {
                Name = Util.IsStudent ? seletedItem.TeacherName : seletedItem.StudentName, 
                Id = Util.IsStudent ? seletedItem.TeacherId : seletedItem.StudentId, 
                Photo = Util.IsStudent ? seletedItem.TeacherPhoto : seletedItem.StudentPhoto
            };
            if (!UtilHelper.isPageAlreadyExist(typeof(ChatPage), Navigation))
            {
                await Navigation.PushAsync(new ChatPage(user));
            }
            else
            {
                // If a ChatPage is already on the stack, navigation moves to that page instead of
                // pushing a new one.
                UtilHelper.MoveToPage(typeof(ChatPage), Navigation);
            }
            
        }

        async Task getChats()
        {
            // The loader is hidden in the catch block or in one of the result branches below.
            await LoaderHelper.ShowLoader();
            ResultEnChat result = null;

            await Task.Run(async () =>
            {
                try
                {
                    // Only the caller's own id is sent, in the student slot or the teacher slot,
                    // and the other slot gets 0.
                    result = await api.DefaultGetChatListAsync(Util.IsStudent ? Util.User.Id : 0, !Util.IsStudent ? Util.User.Id : 0);
                }
                catch (Exception ex)
                {
                    // After an exception result stays null, so the continuation below takes no
                    // branch.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Even an empty list is assigned here; a message or a generic alert is shown
                    // only when Data is null.
                    if (result != null && result.Data != null)
                    {
                        Chats = result.Data;
                        ChatList = new ObservableCollection<EnChat>(Chats);
                        await LoaderHelper.HideLoader();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await DisplayAlert("Error", result.Message, "Ok");
                        await LoaderHelper.HideLoader();
                    }
                    else if (result != null)
                    {
                        await DisplayAlert("Error", "Some error occured", "Ok");
                        await LoaderHelper.HideLoader();
                    }
                });
            });
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Set on each appearance and cleared on disappearing, so it reflects whether the inbox
            // is visible.
            NotificationHelper.IsInboxPage = true;
            await getChats();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            NotificationHelper.IsInboxPage = false;
        }
    }
}

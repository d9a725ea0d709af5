/*
 * Routes incoming notifications to chat and tracks which chat, if any, is currently open.
 * handleNotification does nothing without a stored login and acts only on type 1. It polls every
 * 100 ms until HomeDetail.Page exists, then, on the UI thread, pushes a ChatPage for the
 * referenced user unless one is already in the navigation stack. Chat pages report their appearing
 * and disappearing, so the static flags and ids follow the visible chat.
 */
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NORVAFEN.Helpers
{
    public static class NotificationHelper
    {
        public static INavigation Navigation => Page?.Navigation;
        public static HomeDetail Page => HomeDetail.Page;

        public static bool IsChatPage { get; set; }
        public static bool IsInboxPage { get; set; }

        public static int? ChatPersonId { get; set; }
        public static int? StudentId { set => studentId = value; }

        static int? studentId;

        public static async void handleNotification(int? type, long? refernceId)
        {
            if (Util.GetLogin() == null)
            {
                return;
            }
            try
            {
                if (type == 1)
                {
                    await Task.Run(async () =>
                    {
                        while (Page == null)
                        {
                            await Task.Delay(100);
                        }
                    }).ContinueWith(_ =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!UtilHelper.isPageAlreadyExist(typeof(ChatPage), Navigation))
                            {
                                // The long reference id is narrowed to int to become the chat
                                // user's Id.
                                await Navigation.PushAsync(new ChatPage(new IO.Swagger.Model.EnLogin { Id = (int?)refernceId }));
                            }
                        });
                    });
                }
            }
            catch (System.Exception)
            {
            }
        }
        public static void HandleChatPageAppearing(IO.Swagger.Model.EnLogin chatUser)
        {
            ChatPersonId = chatUser.Id;
            // For a student user the student id is cleared. For anyone else it is the chat
            // partner's id.
            StudentId = Util.IsStudent ? (int?)null : chatUser.Id;
            IsChatPage = true;
        }

        public static void HandleChatPageDisapearing()
        {
            ChatPersonId = null;
            StudentId = null;
            IsChatPage = false;
        }
    }
}

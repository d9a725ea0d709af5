using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Interfaces;
using NORVAFEN.Utils;
using NORVAFEN.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NORVAFEN.Helpers
{
    public static class UtilHelper
    {
        /// <summary>
        /// The EnrollVM and category kept when a logged-out user checks out, for the EnrollPage
        /// that HomeDetail opens again after sign-in.
        /// </summary>
        public static EnrollVM EnrollViewModel { get; set; }
        public static EnCategory EnrollCategory { get; set; }

        /// <summary>
        /// True when a page of this type is on the navigation stack.
        /// </summary>
        public static bool isPageAlreadyExist(Type pageType, INavigation navigation)
        {
            return navigation?.NavigationStack.Any(x => x?.GetType() == pageType) ?? false;
        }

        /// <summary>
        /// Goes back to the page of this type: the pages above it are removed and the top one
        /// popped. Nothing happens when no such page is on the stack.
        /// </summary>
        public static void MoveToPage(Type pageType, INavigation navigation)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var stack = navigation.NavigationStack.ToList();
                var index = stack.FindLastIndex(x => x?.GetType() == pageType);
                if (index < 0 || index == stack.Count - 1)
                    return;
                for (int i = stack.Count - 2; i > index; i--)
                {
                    navigation.RemovePage(stack[i]);
                }
                await navigation.PopAsync();
            });
        }

        /// <summary>
        /// True when a popup of this type is on the popup stack.
        /// </summary>
        public static bool IsPopupExist(Type popupType)
        {
            return PopupNavigation.Instance.PopupStack.Any(x => x.GetType() == popupType);
        }

        public static bool isValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            return Regex.IsMatch(email.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        /// <summary>
        /// Keeps the Firebase token and, when logged in, sends it with this device's id to the
        /// server. The counterpart of APIHelper.RemoveToken; every error is swallowed.
        /// </summary>
        public static async void HandleFCMToken(string token)
        {
            Util.SetFCMToken(token);
            var user = Util.GetLogin();
            if (user == null)
                return;

            DefaultApi api = new DefaultApi();
            Result result = null;
            await Task.Run(async () =>
            {
                try
                {
                    var device = DependencyService.Get<IDevice>().GetDeviceId();
                    result = await api.DefaultAddFirebaseTokenAsync(user.Id, device, token);
                }
                catch (Exception)
                {
                }
            });
        }
    }
}

/*
 * Shows and hides AppLoader popups on the Rg.Plugins popup stack. ShowLoader pushes a new loader
 * only when the stack holds no AppLoader. HideLoader removes loaders but leaves other popups in
 * place, while ClearPopupStack pops everything.
 */
using Rg.Plugins.Popup.Services;
using NORVAFEN.PopupPages;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace NORVAFEN.Helpers
{
    public class LoaderHelper
    {
        public static async Task ShowLoader()
        {
            if (NotAlreadyRunning())
            {
                var loader = new AppLoader();
                await PopupNavigation.Instance.PushAsync(loader);
            }
        }

        public static async Task HideLoader()
        {
            // Only pages whose exact type is AppLoader are removed, so any other popups stay on
            // the stack.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                for (int i = 0; i < PopupNavigation.Instance.PopupStack.Count; i++)
                {
                    var page = PopupNavigation.Instance.PopupStack[i];
                    if (page.GetType() == typeof(AppLoader))
                    {
                        await PopupNavigation.Instance.RemovePageAsync(page);
                    }
                }
            }
        }

        public static async Task ClearPopupStack()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                // Unlike HideLoader, this pops every popup, loaders and others alike.
                await PopupNavigation.Instance.PopAllAsync();
            }
        }

        public static bool NotAlreadyRunning()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)

            {
                // The check compares exact runtime types, so pages of a subclass of AppLoader are
                // not counted.
                var count = PopupNavigation.Instance.PopupStack.Where(x => x.GetType() == typeof(AppLoader)).ToList().Count;
                if (count > 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}

// Stand-in for Rg.Plugins.Popup's PopupNavigation: the stack of popups shown above the current page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();
    }

    // Works on the caller's thread; the list is locked so that a snapshot is always consistent.
    class PopupStackNavigation : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToArray(); }
        }

        /// <summary>
        /// Nothing is drawn and animate is ignored here: the page only gets a parent and an
        /// appearing event, whereas Rg.Plugins.Popup animates it onto the screen.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            // A page already on the stack is added again here, whereas the library throws instead.
            lock (stack) stack.Add(page);
            page.Parent = Application.Current;
            ((IPageController)page).SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (stack)
            {
                if (stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                top = stack[stack.Count - 1];
            }
            return RemovePageAsync(top, animate);
        }

        public Task PopAllAsync(bool animate = true)
        {
            PopupPage[] pages;
            lock (stack)
            {
                if (stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                pages = stack.ToArray();
            }
            for (int i = pages.Length - 1; i >= 0; i--)
                Remove(pages[i]);
            return Task.CompletedTask;
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (!Remove(page))
                throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            return Task.CompletedTask;
        }

        bool Remove(PopupPage page)
        {
            lock (stack)
            {
                if (!stack.Remove(page))
                    return false;
            }
            ((IPageController)page).SendDisappearing();
            page.Parent = null;
            return true;
        }
    }
}

// Stand-in for Rg.Plugins.Popup's PopupPage: a Forms page that PopupNavigation shows above the current page.
using Rg.Plugins.Popup.Animations;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public ScaleAnimation Animation { get; set; }

        // Not handled: the device then closes the popup.
        protected override bool OnBackButtonPressed() => false;
    }
}

/*
 * Shows a popup listing English and Arabic, marks the saved language as selected and binds the
 * list to LangList. A tap reads the tapped item's LanguageModel. Picking the active language only
 * closes all popups. Otherwise it sets the resource culture, asks the platform locale service to
 * update, saves the language code, broadcasts the text direction, sets it on the shared view
 * model, rebuilds the main page on iOS and closes all popups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Interfaces;
using NORVAFEN.LanguageResources;
using NORVAFEN.Models;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using Xamarin.Forms;

namespace NORVAFEN.PopupPages
{
    public partial class LanguageSelector : PopupPage
    {
        private List<LanguageModel> languages { get; set; }
        CultureInfo culture;

        public LanguageSelector()
        {
            InitializeComponent();

            languages = new List<LanguageModel>
        {
            new LanguageModel { Title = "English" },
            new LanguageModel { Title = "Arabic" }
        };

            // Any stored code other than "ar" selects English, so English is the default.
            if (Util.GetLanguage().Equals("ar"))
            {
                languages[1].IsSelected = true;
                languages[0].IsSelected = false;
            }
            else
            {
                languages[1].IsSelected = false;
                languages[0].IsSelected = true;
            }

            // IsSelected is set before binding, so the list first shows the saved choice.
            BindableLayout.SetItemsSource(LangList, languages);
        }

        private async void LangTapped(object sender, EventArgs e)
        {
            // The tap handler must sit on a StackLayout whose BindingContext is a LanguageModel,
            // or this cast fails.
            string Title = (((StackLayout)sender).BindingContext as LanguageModel).Title;
            switch (Title)
            {
                case "English":
                    // Re-selecting the current language skips every update and only dismisses the
                    // popup.
                    if (Util.GetLanguage().Equals("en"))
                    {
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
                        }
                        return;
                    }
                    culture = new CultureInfo("en");
                    LangResource.Culture = culture;
                    try
                    {
                        // Failures from the platform locale service are swallowed, so the saved
                        // language and direction still change.
                        DependencyService.Get<ILocalize>().SetLocale(culture);
                    }
                    catch (Exception) { }
                    Util.SetLanguage("en");
                    // The message name and the sender are both the string "LTR", so subscribers
                    // must listen under that name.
                    MessagingCenter.Send("LTR", "LTR");
                    App.LanguageViewModel.Direction = FlowDirection.LeftToRight;

                    // Only iOS rebuilds MainPage as a new Home, so pages reload in the new
                    // culture. Other platforms rely on the message and Direction.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        Application.Current.MainPage = new NavigationPage(new Home()); 
                    }
                    break;

                case "Arabic":
                    if (Util.GetLanguage().Equals("ar"))
                    {
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
                        }
                        return;
                    }
                    culture = new CultureInfo("ar");
                    LangResource.Culture = culture;
                    try
                    {
                        DependencyService.Get<ILocalize>().SetLocale(culture);
                    }
                    catch (Exception) { }
                    Util.SetLanguage("ar");
                    MessagingCenter.Send("RTL", "RTL");
                    App.LanguageViewModel.Direction = FlowDirection.RightToLeft;

                    if (Device.RuntimePlatform == "iOS")
                    {
                        Application.Current.MainPage = new NavigationPage(new Home()); 
                    }
                    break;
            }
            // A Title matching neither case reaches here directly, closing popups without changing
            // anything.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(true);
            }
        }
    }
}

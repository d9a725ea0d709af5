/*
 * Sets up the app at startup. It creates the shared language view model, picks the text direction
 * and resource culture from the stored language, and then chooses the first page by login state.
 * The language is set before either first page is constructed.
 */
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using NORVAFEN.LanguageResources;
using NORVAFEN.Helpers;
using NORVAFEN.ViewModels;
using System.Threading.Tasks;
using Syncfusion.Licensing;
using Xamarin.Essentials;

namespace NORVAFEN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        CultureInfo culture;
        /// <summary>
        /// Shared through a static property and set once in the constructor, so it is null before
        /// App exists.
        /// </summary>
        public static LanguageViewModel LanguageViewModel { get; set; }



        public App()
        {
            InitializeComponent();
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            Device.SetFlags(new[] { "MediaElement_Experimental" });
            LanguageViewModel = new LanguageViewModel();
            // Runs on a thread-pool task without being awaited, so the constructor goes on before
            // the call finishes.
            Task.Run(async () => await APIHelper.GetIsSecure());


            // With no stored language, English is saved as the default and laid out left to right.
            if (string.IsNullOrEmpty(Util.GetLanguage()))
            {
                Util.SetLanguage("en");
                LanguageViewModel.Direction = FlowDirection.LeftToRight;
                LangResource.Culture = new CultureInfo("en");
            }

            else
            {
                string CurrentLanguage = Util.GetLanguage();
                culture = new CultureInfo(CurrentLanguage);
                switch (CurrentLanguage)
                {
                    case "ar":
                        LanguageViewModel.Direction = FlowDirection.RightToLeft;
                        LangResource.Culture = culture;
                        break;
                    case "en":
                        LanguageViewModel.Direction = FlowDirection.LeftToRight;
                        LangResource.Culture = culture;
                        break;
                    // Any other stored code leaves Direction and LangResource.Culture at their
                    // prior values.
                    default:
                        break;
                }

            }
            // Logged-in users start on Home and others on AllCourses, each wrapped in a
            // NavigationPage.
            if (Util.IsLoggedIn)
            {
                Task.Run(async () => await APIHelper.GetIsEncypted());
                MainPage = new NavigationPage(new Home());
            }
            else
                MainPage = new NavigationPage(new AllCourses());
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}

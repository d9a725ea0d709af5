/*
 * Holds the chosen layout direction. Each change is copied to the shared Util.Direction, and the
 * home page's view model is asked to refresh its bound texts.
 */
using Xamarin.Forms;

namespace NORVAFEN.ViewModels
{
    public class LanguageViewModel : BaseViewModel
    {

        FlowDirection direction;

        public LanguageViewModel()
        {
           
        }
        public FlowDirection Direction
        {
            get => direction;
            set
            {
                direction = value;
                OnPropertychnaged("Direction");
                // This must come before the refresh call, because MainPageVM.Direction reads
                // Util.Direction and would otherwise report the old value.
                Utils.Util.Direction = value;
                Pages.Home.MainPageVM?.OnLanguageChanged();

            }
        }
    }
}

/*
 * Shows an image on a page with two setups: one binds it to a chat view model, and the other binds
 * the page to itself with a given image and a back command that closes the modal page.
 */
using NORVAFEN.Utils;
using NORVAFEN.ViewModels;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageViewPage : ContentPage
    {
        public bool IsEditable { get; set; }
        public ICommand BackCommand { get; set; }
        ImageSource source;
        public ImageSource Source
        {
            get { return source; }
            set
            {
                source = value;
                // Notifies bindings on Source so a newly assigned image appears.
                OnPropertyChanged("Source");
            }
        }

        public ImageViewPage(ChatVM vM)
        {
            InitializeComponent();
            BindingContext = vM;
        }

        public ImageViewPage(ImageSource _source)
        {
            InitializeComponent();
            Source = _source;
            BackCommand = new Command(() => Navigation.PopModalAsync());
            // Set last so bindings read the Source and BackCommand already assigned.
            BindingContext = this;
        }
    }
}

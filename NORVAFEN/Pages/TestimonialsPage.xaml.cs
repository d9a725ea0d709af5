/*
 * A page whose content is defined entirely by its compiled XAML markup.
 */
using NORVAFEN.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestimonialsPage : ContentPage
    {
        public TestimonialsPage()
        {
            // Builds the XAML content; named elements exist only after this call.
            InitializeComponent();
        }
    }
}

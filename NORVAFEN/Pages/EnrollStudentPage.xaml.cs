/*
 * Page with no logic beyond loading its XAML-defined layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    public partial class EnrollStudentPage : ContentPage
    {
        public EnrollStudentPage()
        {
            // Builds the XAML-declared controls; named fields stay null until this runs.
            InitializeComponent();
        }
    }
}

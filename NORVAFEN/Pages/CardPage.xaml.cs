/*
 * Xamarin.Forms page whose constructor only loads its XAML-defined layout.
 */
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    public partial class CardPage : ContentPage
    {
        public CardPage()
        {
            InitializeComponent();
        }
    }
}

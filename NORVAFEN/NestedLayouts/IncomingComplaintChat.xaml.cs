/*
 * A reusable Xamarin.Forms view whose content is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingComplaintChat : ContentView
    {
        public IncomingComplaintChat()
        {
            // Builds the XAML-declared content; it must run before that content is used.
            InitializeComponent();
        }
    }
}

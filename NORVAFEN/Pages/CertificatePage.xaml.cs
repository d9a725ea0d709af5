/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
namespace NORVAFEN.Pages
{
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Certificate Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificatePage
    {
        public CertificatePage()
        {
            // Creates the elements declared in the paired XAML; without this call the page stays
            // empty.
            this.InitializeComponent();
        }
    }
}

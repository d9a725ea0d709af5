/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NORVAFEN.LanguageResources;
using NORVAFEN.Controls;

namespace NORVAFEN.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FAQsPage : ContentPage
	{
		public FAQsPage ()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}

/*
 * Parameterless EnrollPage constructor that only loads the XAML and sets no view model or binding
 * context.
 */
using Newtonsoft.Json;
using NORVAFEN.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnrollPage : ContentPage {
		public EnrollPage () {
			InitializeComponent ();
		}
	}
}

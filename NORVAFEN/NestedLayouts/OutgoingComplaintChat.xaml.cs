/*
 * Code-behind for a reusable Xamarin.Forms view built from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OutgoingComplaintChat : ContentView
	{
		public OutgoingComplaintChat()
		{
			// Creates the XAML-declared children, so named elements are null until this runs.
			InitializeComponent();
		}
	}
}

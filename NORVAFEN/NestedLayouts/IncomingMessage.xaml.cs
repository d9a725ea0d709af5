/*
 * Code-behind for a XAML-defined cell whose constructor builds the views declared in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.Controls;

namespace NORVAFEN.NestedLayouts
{
	public partial class IncomingMessage : DefaultViewCell
	{
		public IncomingMessage()
		{
			InitializeComponent();
		}
	}
}

/*
 * Defines a DefaultViewCell subclass whose layout comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts {
    public partial class OutgoingMessage : NORVAFEN.Controls.DefaultViewCell {
        public OutgoingMessage() {
            InitializeComponent();
        }
    }
}

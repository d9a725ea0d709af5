/*
 * Label with two bindable colours, TextColor1 and TextColor2, each Color.Default until set. The
 * class only stores them through GetValue and SetValue, so bindings, styles and XAML can drive
 * them. Any drawing with these colours happens outside this class.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class GradientLabel : Label
    {
        public static readonly BindableProperty TextColor1Property = BindableProperty.Create(nameof(TextColor1), typeof(Color), typeof(GradientLabel), Color.Default);

        public static readonly BindableProperty TextColor2Property = BindableProperty.Create(nameof(TextColor2), typeof(Color), typeof(GradientLabel), Color.Default);

        public Color TextColor1
        {
            get { return (Color)GetValue(TextColor1Property); }
            set { SetValue(TextColor1Property, value); }
        }

        public Color TextColor2
        {
            get { return (Color)GetValue(TextColor2Property); }
            set { SetValue(TextColor2Property, value); }
        }
    }
}

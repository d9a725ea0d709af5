/*
 * Frame that hides its single-number CornerRadius with a bindable CornerRadius value that can
 * differ per corner.
 */
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class CustomFrame : Frame
    {
        /// <summary>
        /// Defaults to zero on every corner. A Frame-typed reference still reads the base property,
        /// not this one.
        /// </summary>
        public static new readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(CustomFrame), default(CornerRadius));

        public new CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
    }
}

/*
 * Frame with two bindable colours, as in GradientLabel, plus a gradient direction. Colors packs
 * the pair into an array in TextColor1, TextColor2 order. Mode is a plain property that is
 * left-to-right unless set.
 */
using NORVAFEN.Enums;
using Xamarin.Forms;

namespace NORVAFEN.Controls
{
    public class GradientLayout : Frame
    {
        public static readonly BindableProperty TextColor1Property = BindableProperty.Create(nameof(TextColor1), typeof(Color), typeof(GradientLayout), Color.Default);

        public static readonly BindableProperty TextColor2Property = BindableProperty.Create(nameof(TextColor2), typeof(Color), typeof(GradientLayout), Color.Default);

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

        /// <summary>
        /// Builds a new two-element array on each read and raises no change notification of its
        /// own.
        /// </summary>
        public Color[] Colors => new[] { TextColor1, TextColor2 };

        public GradientColorStackMode Mode { get; set; } = GradientColorStackMode.LeftToRight;
    }
}

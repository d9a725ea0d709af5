// Stand-in for ZXing.Net.Mobile.Forms' ZXingDefaultOverlay: the layer over the scanner that shows TopText.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingDefaultOverlay : Grid
    {
        public static readonly BindableProperty TopTextProperty =
            BindableProperty.Create(nameof(TopText), typeof(string), typeof(ZXingDefaultOverlay), string.Empty,
                propertyChanged: (b, o, n) => ((ZXingDefaultOverlay)b).topText.Text = (string)n);

        /// <summary>
        /// Only a top label here; the ZXing overlay also has BottomText and a flash button.
        /// </summary>
        readonly Label topText = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Start };

        public ZXingDefaultOverlay()
        {
            Children.Add(topText);
        }

        public string TopText
        {
            get => (string)GetValue(TopTextProperty);
            set => SetValue(TopTextProperty, value);
        }
    }
}

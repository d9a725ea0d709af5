/*
 * Draws a five-star rating as a row of star-glyph labels inside StarsLayout, the layout named in
 * its XAML. SelectedStarValue, ImageWidth and ImageHeight are bindable, and every change to them
 * calls DrawStars, which rebuilds the whole row. The constructor draws once after
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RattingBar : ContentView
    {
        /// <summary>
        /// Number of stars drawn. SelectedStarValue is not clamped to it.
        /// </summary>
        const int StarCount = 5;

        public static readonly BindableProperty SelectedStarValueProperty = BindableProperty.Create(nameof(SelectedStarValue), typeof(int), typeof(RattingBar), 0, propertyChanged: OnStarsChanged);
        public static readonly BindableProperty EmptyStarImageProperty = BindableProperty.Create(nameof(EmptyStarImage), typeof(string), typeof(RattingBar), null);
        public static readonly BindableProperty FillStarImageProperty = BindableProperty.Create(nameof(FillStarImage), typeof(string), typeof(RattingBar), null);
        /// <summary>
        /// Default is 15. ImageHeight also serves as the glyph's FontSize.
        /// </summary>
        public static readonly BindableProperty ImageWidthProperty = BindableProperty.Create(nameof(ImageWidth), typeof(double), typeof(RattingBar), 15.0, propertyChanged: OnStarsChanged);
        public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create(nameof(ImageHeight), typeof(double), typeof(RattingBar), 15.0, propertyChanged: OnStarsChanged);

        public int SelectedStarValue
        {
            get { return (int)GetValue(SelectedStarValueProperty); }
            set { SetValue(SelectedStarValueProperty, value); }
        }
        public string EmptyStarImage
        {
            get { return (string)GetValue(EmptyStarImageProperty); }
            set { SetValue(EmptyStarImageProperty, value); }
        }
        public string FillStarImage
        {
            get { return (string)GetValue(FillStarImageProperty); }
            set { SetValue(FillStarImageProperty, value); }
        }
        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }
        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        public RattingBar()
        {
            InitializeComponent();
            // Needed because property callbacks fire only on changes, not for default values.
            DrawStars();
        }

        static void OnStarsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RattingBar)bindable).DrawStars();
        }

        // One label per star: filled up to SelectedStarValue, empty after it.
        void DrawStars()
        {
            // InitializeComponent assigns StarsLayout. A change that arrives before then finds it
            // null and draws nothing.
            if (StarsLayout == null)
                return;
            // Clearing first keeps each redraw at five labels instead of adding to the old row.
            StarsLayout.Children.Clear();
            for (int i = 1; i <= StarCount; i++)
            {
                // SelectedStarValue 3 gives filled stars 1 to 3 and outlines for 4 and 5. A value
                // of 0 or less gives five outlines, and 5 or more gives five filled stars.
                StarsLayout.Children.Add(new Label
                {
                    Text = i <= SelectedStarValue ? "\u2605" : "\u2606",
                    WidthRequest = ImageWidth,
                    HeightRequest = ImageHeight,
                    FontSize = ImageHeight
                });
            }
        }
    }
}

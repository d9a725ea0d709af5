// Stand-in for Syncfusion's SfLinearProgressBar and SfCircularProgressBar (Syncfusion.XForms.ProgressBar): Progress out of Maximum; the circular one shows its Content.
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public abstract class ProgressBarBase : ContentView
    {
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBarBase), 0d);

        public static readonly BindableProperty MaximumProperty =
            BindableProperty.Create(nameof(Maximum), typeof(double), typeof(ProgressBarBase), 100d);

        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }

        public double Maximum
        {
            get => (double)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// Plain properties that nothing draws with: this stub paints no bar or track, unlike the
        /// Syncfusion controls.
        /// </summary>
        public Color ProgressColor { get; set; }
        public Color TrackColor { get; set; }
    }

    public class SfLinearProgressBar : ProgressBarBase
    {
    }

    public class SfCircularProgressBar : ProgressBarBase
    {
    }
}

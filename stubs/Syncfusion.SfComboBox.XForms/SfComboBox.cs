// Stand-in for Syncfusion's SfComboBox (Syncfusion.XForms.ComboBox): a view over DataSource that keeps the chosen SelectedItem.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public enum SuggestionMode
    {
        Contains
    }

    public enum MultiSelectMode
    {
        Delimiter
    }

    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay);

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        /// <summary>
        /// Plain properties that nothing reads: this stub neither filters nor edits nor uses a
        /// display path, unlike Syncfusion's control.
        /// </summary>
        public string DisplayMemberPath { get; set; }
        public bool IsEditableMode { get; set; }
        public bool AllowFiltering { get; set; }
        public SuggestionMode SuggestionMode { get; set; }
        public MultiSelectMode MultiSelectMode { get; set; }
    }
}

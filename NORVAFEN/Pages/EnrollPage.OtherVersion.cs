/*
 * Runs enrollment against an EnrollmentViewModel that the constructors set as the binding context.
 * Each appearance turns IsLoading on, awaits vm.GetWarning and then GetEnrollPeriod, and then
 * turns it off. GetEnrollPeriod bounds StartDatepicker by the current enrollment period and fills
 * vm.Periods from the resulting range. CreateProgramTemplate builds each program item in code from
 * page or application resources.
 */
using NORVAFEN.Controls;
using NORVAFEN.Models;
using NORVAFEN.Utils;
using NORVAFEN.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using InputCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace NORVAFEN.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EnrollPage : ContentPage
	{
		EnrollmentViewModel vm;
		BoolToVisibilityConverter boolConverter;
		/// <summary>
		/// Taken from the last successful period lookup. It stays 0 until one succeeds.
		/// </summary>
		private int PeriodId { get; set; }

		/// <summary>
		/// The text depends on AppSettings.DPL: when it is set, overriding existing programs is
		/// offered, and otherwise overriding is refused.
		/// </summary>
		private string WarningMessage => AppSettings.DPL ? "Selected student has already been enrolled in programs, are you sure you want to override the selected programs?" : "Selected student has already been enrolled in programs and can't be override to change the selected programs.";

		public EnrollPage(EnrollmentViewModel enrollmentViewModel)
		{
			InitializeComponent();
			BindingContext = vm = enrollmentViewModel;
		}

		public EnrollPage()
		{
			InitializeComponent();
			BindingContext = vm = new EnrollmentViewModel();
		}

		#region Control Events

		protected override async void OnAppearing()
		{
			base.OnAppearing();
			// vm can still be null when the constructor received null, so a fresh view model
			// replaces it here.
			if (vm == null)
			{
				vm = new EnrollmentViewModel();
			}
			vm.IsLoading = true;
			// If GetWarning or GetEnrollPeriod throws, the line that clears IsLoading is never
			// reached.
			await vm.GetWarning();
			boolConverter = new BoolToVisibilityConverter();


			await GetEnrollPeriod();
			vm.IsLoading = false;
		}

		private async Task GetEnrollPeriod()
		{
			var periodResult = await ApiCalls.GetCurrentEnrollmentPeriod();
			if (periodResult != null)
			{
				//sets the maximum month of the date picker to the periodResult value
				StartDatepicker.MaximumDate = periodResult.PeriodEndDate;

				// The recommended start is used only when it falls on or before the period end,
				// and otherwise the end date is used. A recommendation a week past the end leaves
				// the end date as the only selectable day.
				if (vm.RecommendDate(periodResult) <= periodResult.PeriodEndDate)
				{
					StartDatepicker.MinimumDate = vm.RecommendDate(periodResult);
					StartDatepicker.Date = vm.RecommendDate(periodResult);
				} else
				{
					StartDatepicker.MinimumDate = periodResult.PeriodEndDate;
					StartDatepicker.Date = periodResult.PeriodEndDate;
				}

				PeriodId = periodResult.PeriodId;
				// The months come from the picker's final bounds, after the clamp above.
				vm.Periods = AppUtils.GetMonthsInPeriod(StartDatepicker.MinimumDate, StartDatepicker.MaximumDate);
			}
		}

		/// <summary>
		/// The sender must be a Label bound to a StudentCourseModel. Otherwise the null access is
		/// caught and ignored like any other exception, and nothing is deleted.
		/// </summary>
		private async void Handle_SwipeItem_Deleting(object sender, EventArgs e)
		{
			try
			{
				var button = sender as Label;
				var context = button.BindingContext as StudentCourseModel;

				var result = await DisplayAlert("Warning", $"Are you sure you want to delete {context.EnrolledFor}?", "Yes", "No");

				if (result)
				{
					vm.DeleteCommand.Execute(context);
				}
			}
			catch (Exception ex)
			{
			}
		}

		private void SwipeItem_Clicked(object sender, EventArgs e)
		{

		}
		#endregion

		#region Templates

		/// <summary>
		/// Falls back to the application dictionary, whose indexer throws KeyNotFoundException for
		/// an unknown key.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private DataTemplate CreateProgramTemplate()
		{
			return new DataTemplate(() =>
			{
				var layout = new StackLayout { Spacing = 0 };
				// The whole item's IsEnabled follows IsRequestedEnroll through the converter
				// stored under the boolConverter key.
				layout.SetBinding(IsEnabledProperty, new Binding("IsRequestedEnroll", converter: (IValueConverter)FindResource("boolConverter")));

				var row = new StackLayout { Orientation = StackOrientation.Horizontal };

				var checkBox = new InputCheckBox
				{
					Color = (Color)FindResource("Gradient1"),
					TextColor = (Color)FindResource("Gradient2"),
					BorderColor = (Color)FindResource("Gradient1"),
					FontFamily = (string)FindResource("SUB"),
					BoxSizeRequest = 20
				};
				checkBox.SetBinding(InputCheckBox.TextProperty, "Name");
				checkBox.SetBinding(InputCheckBox.KeyProperty, "Id");
				checkBox.SetValue(InputCheckBox.TextFontSizeProperty, 15d);
				checkBox.SetBinding(InputCheckBox.IsCheckedProperty, "IsChecked");
				row.Children.Add(checkBox);

				var enrolledLabel = new Label
				{
					Text = "Already Enrolled",
					FontFamily = (string)FindResource("SUI"),
					TextColor = Color.Red,
					Margin = new Thickness(5, 5, 5, 0),
					VerticalTextAlignment = TextAlignment.Center
				};
				enrolledLabel.SetBinding(IsVisibleProperty, "IsRequestedEnroll");
				row.Children.Add(enrolledLabel);

				layout.Children.Add(row);

				var frame = new Frame
				{
					HasShadow = false,
					Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(10, 5)
						: Device.RuntimePlatform == Device.Android ? new Thickness(5, 0)
						: new Thickness(0),
					CornerRadius = 5,
					BorderColor = (Color)FindResource("Gradient1")
				};

				var grid = new Grid();

				// The "." binding shows each month item through its own text. ItemsSource binds to
				// Months and SelectedItem binds to Month on the item.
				var monthPicker = new DefaultPicker
				{
					ItemDisplayBinding = new Binding("."),
					Title = "Select Start Date",
					TextColor = (Color)FindResource("Gradient2"),
					TitleColor = (Color)FindResource("Gradient1")
				};
				monthPicker.SetBinding(Picker.ItemsSourceProperty, "Months");
				monthPicker.SetBinding(Picker.SelectedItemProperty, "Month");
				grid.Children.Add(monthPicker);

				// The grid defines no rows or columns, so this label shares the picker's cell and
				// sits over its end edge.
				var arrowLabel = new Label
				{
					Text = "\uF0D7",
					FontFamily = (string)FindResource("FontAwesomeSolid"),
					TextColor = (Color)FindResource("Gradient1"),
					HorizontalOptions = LayoutOptions.End,
					VerticalTextAlignment = TextAlignment.Center,
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
				};
				grid.Children.Add(arrowLabel);

				frame.Content = grid;
				layout.Children.Add(frame);

				return layout;
			});
		}

		#endregion
	}
}

/*
 * Builds the popup's view in code: a scaled-in card with a scrolling form whose entries, date
 * picker, check boxes and consent radios bind to paths under User on the binding context, and a
 * Continue button bound to ContinueCommand. The Create helpers give every field the same label,
 * entry, hint and separator styling, and FindResource supplies fonts, colours and the converter by
 * key.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using NORVAFEN.Controls;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    public partial class UserDetailPopup : PopupPage
    {
        /// <summary>
        /// The survey course rows come from User.SurveyCourses through a template whose loader gets
        /// the enclosing layouts; slot 6 of that list is filled with the frame once the frame
        /// exists.
        /// </summary>
        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = true;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1.2,
                ScaleOut = 0.8,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var contentLayout = new StackLayout();

            var titleLabel = new Label
            {
                Text = "Data form for Result analysis service of ACCA",
                FontFamily = FindResource<string>("SUB"),
                TextColor = FindResource<Color>("Gradient1"),
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center
            };
            contentLayout.Children.Add(titleLabel);

            var introLabel = new Label
            {
                Text = "Brightfield Finance Institute is a Gold approved learning provider of ACCA and as per the requirements of ACCA, we have to submit student data to ACCA. Please fill up following information correctly as it will be submitted to ACCA. (Please input data carefully as it should match with the data you filed at time of ACCA registration)",
                TextColor = FindResource<Color>("Gradient2"),
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 10)
            };
            contentLayout.Children.Add(introLabel);

            var formScroll = new ScrollView();
            var formLayout = new StackLayout();

            var firstNameLayout = new StackLayout { Spacing = 0 };
            firstNameLayout.Children.Add(CreateFieldLabel("First Name"));
            firstNameLayout.Children.Add(CreateEntry("Enter First Name", "User.FirstName"));
            firstNameLayout.Children.Add(CreateSeparator());
            firstNameLayout.Children.Add(CreateAccaHint());
            formLayout.Children.Add(firstNameLayout);

            var lastNameLayout = new StackLayout { Spacing = 0, Margin = new Thickness(0, -10, 0, 0) };
            lastNameLayout.Children.Add(CreateFieldLabel("Last Name"));
            lastNameLayout.Children.Add(CreateEntry("Enter Last Name", "User.LastName"));
            lastNameLayout.Children.Add(CreateSeparator());
            lastNameLayout.Children.Add(CreateAccaHint());
            formLayout.Children.Add(lastNameLayout);

            var fatherNameLayout = new StackLayout { Spacing = 0, Margin = new Thickness(0, -10, 0, 0) };
            fatherNameLayout.Children.Add(CreateFieldLabel("Father Name"));
            fatherNameLayout.Children.Add(CreateEntry("Enter Father's Name", "User.FatherName"));
            fatherNameLayout.Children.Add(CreateSeparator());
            formLayout.Children.Add(fatherNameLayout);

            var parentNumberLayout = new StackLayout { Spacing = 0, Margin = new Thickness(0, 5, 0, 0) };
            parentNumberLayout.Children.Add(CreateFieldLabel("Parent Number"));
            parentNumberLayout.Children.Add(CreateEntry("Enter Parent Number", "User.ParentNo"));
            parentNumberLayout.Children.Add(CreateSeparator());
            formLayout.Children.Add(parentNumberLayout);

            var birthDateLayout = new StackLayout { Spacing = 0, Margin = new Thickness(0, 5, 0, 0) };
            birthDateLayout.Children.Add(CreateFieldLabel("Date of Birth"));
            var birthDatePicker = new DefaultDatePicker
            {
                TextColor = FindResource<Color>("Gradient2"),
                HeightRequest = 35,
                FontSize = 15,
                Format = "dd-MMM-yy"
            };
            birthDatePicker.SetBinding(DatePicker.DateProperty, "User.Dob");
            birthDateLayout.Children.Add(birthDatePicker);
            birthDateLayout.Children.Add(CreateSeparator());
            formLayout.Children.Add(birthDateLayout);

            var registrationLayout = new StackLayout { Spacing = 0, Margin = new Thickness(0, 5, 0, 0) };
            registrationLayout.Children.Add(CreateFieldLabel("ACCA / ICAEW / ICAP Registration ID"));
            registrationLayout.Children.Add(CreateEntry("Enter External Reg. Number", "User.ExternalRegno", Keyboard.Numeric));
            registrationLayout.Children.Add(CreateSeparator());
            formLayout.Children.Add(registrationLayout);

            var dataAnalysisLayout = new StackLayout { Margin = new Thickness(0, 10) };
            var dataAnalysisLabel = new Label
            {
                Text = "Data Analysis Form",
                TextColor = FindResource<Color>("Gradient1"),
                FontFamily = FindResource<string>("SUB")
            };
            dataAnalysisLayout.Children.Add(dataAnalysisLabel);

            var surveyCoursesLayout = new StackLayout { Spacing = 10 };
            surveyCoursesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "User.SurveyCourses");
            var surveyCourseTemplate = new DataTemplate();
            var templateLoader = new AttemptTemplate
            {
                parentValues = new object[] { surveyCourseTemplate, surveyCoursesLayout, dataAnalysisLayout, formLayout, formScroll, contentLayout, null, this },
                root = this
            };
            ((IDataTemplate)surveyCourseTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            BindableLayout.SetItemTemplate(surveyCoursesLayout, surveyCourseTemplate);
            dataAnalysisLayout.Children.Add(surveyCoursesLayout);
            formLayout.Children.Add(dataAnalysisLayout);

            var studyModeLayout = new StackLayout
            {
                Margin = new Thickness(0, 10, 0, 0),
                Orientation = StackOrientation.Horizontal
            };
            studyModeLayout.Children.Add(new Label { Text = "Online or Physical?", VerticalOptions = LayoutOptions.Center });
            var onlineCheckBox = new CheckBox { Color = FindResource<Color>("Gradient1") };
            onlineCheckBox.SetBinding(CheckBox.IsCheckedProperty, "User.IsOnline");
            studyModeLayout.Children.Add(onlineCheckBox);
            studyModeLayout.Children.Add(new Label { Text = "Online", VerticalOptions = LayoutOptions.Center });
            var physicalCheckBox = new CheckBox { Color = FindResource<Color>("Gradient1") };
            physicalCheckBox.SetBinding(CheckBox.IsCheckedProperty, "User.IsPhysical");
            studyModeLayout.Children.Add(physicalCheckBox);
            studyModeLayout.Children.Add(new Label { Text = "Physical", VerticalOptions = LayoutOptions.Center });
            formLayout.Children.Add(studyModeLayout);

            formLayout.Children.Add(CreateSeparator());

            var consentLayout = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
            consentLayout.Children.Add(new Label { Text = "I give consent that my data can be shared to ACCA for result analysis service." });
            var consentChoiceLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var agreeRadio = new RadioButton();
            agreeRadio.SetBinding(RadioButton.IsCheckedProperty, "User.IsAgree");
            consentChoiceLayout.Children.Add(agreeRadio);
            consentChoiceLayout.Children.Add(new Label { Text = "Agree", VerticalOptions = LayoutOptions.Center });
            var disagreeRadio = new RadioButton();
            disagreeRadio.SetBinding(RadioButton.IsCheckedProperty, new Binding("User.IsAgree", converter: FindResource<IValueConverter>("boolConverter")));
            consentChoiceLayout.Children.Add(disagreeRadio);
            consentChoiceLayout.Children.Add(new Label { Text = "Disagree", VerticalOptions = LayoutOptions.Center });
            consentLayout.Children.Add(consentChoiceLayout);
            formLayout.Children.Add(consentLayout);

            formScroll.Content = formLayout;
            contentLayout.Children.Add(formScroll);

            var continueBrush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 0)
            };
            continueBrush.GradientStops.Add(new GradientStop { Color = FindResource<Color>("Gradient1"), Offset = 0.1f });
            continueBrush.GradientStops.Add(new GradientStop { Color = FindResource<Color>("Gradient2"), Offset = 1f });

            var continueButton = new Button
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 12, 0, 0),
                HeightRequest = 40,
                Padding = new Thickness(0),
                CornerRadius = 20,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                Text = "Continue",
                TextColor = FindResource<Color>("White"),
                Background = continueBrush
            };
            continueButton.SetBinding(Button.CommandProperty, "ContinueCommand");
            contentLayout.Children.Add(continueButton);

            var frame = new Frame
            {
                Padding = new Thickness(20, 10),
                Margin = new Thickness(20, 10),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = contentLayout
            };
            templateLoader.parentValues[6] = frame;

            Content = frame;
        }

        private Label CreateFieldLabel(string text)
        {
            return new Label
            {
                Text = text,
                FontFamily = FindResource<string>("SUB"),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = Color.Gray
            };
        }

        private Label CreateAccaHint()
        {
            return new Label
            {
                Text = "As Per ACCA",
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                FontFamily = FindResource<string>("SUB"),
                TextColor = FindResource<Color>("Gradient1"),
                FontAttributes = FontAttributes.Bold
            };
        }

        private DefaultEntry CreateEntry(string placeholder, string bindingPath, Keyboard keyboard = null)
        {
            var entry = new DefaultEntry
            {
                Placeholder = placeholder,
                TextColor = FindResource<Color>("Gradient2"),
                PlaceholderColor = FindResource<Color>("Gradient2"),
                HeightRequest = 35
            };
            if (keyboard != null)
            {
                entry.Keyboard = keyboard;
            }
            entry.SetBinding(Entry.TextProperty, bindingPath);
            return entry;
        }

        private BoxView CreateSeparator()
        {
            return new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#E1E1E1"),
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, -2, 0, 0)
            };
        }

        /// <summary>
        /// Looks in the page's own resources first, then the application's; an OnPlatform&lt;T&gt;
        /// entry is converted to its value for the running platform, and a missing key or a value
        /// of another type yields default(T).
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (!Resources.TryGetValue(key, out object value))
            {
                Application.Current?.Resources?.TryGetValue(key, out value);
            }
            if (value is OnPlatform<T> onPlatform)
            {
                return onPlatform;
            }
            return value is T typed ? typed : default(T);
        }
    }
}

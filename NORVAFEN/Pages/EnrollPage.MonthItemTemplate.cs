/*
 * Builds in code the item template that EnrollPage's category constructor installs on
 * SelectedList. Each item is a vertical stack of a Name label, a Month label and a thin separator
 * that shows while BVVisible is true, all bound to paths on the item. Colours and fonts come from
 * FindStaticResource, which checks the page's resources before the application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NORVAFEN.ViewModels;

namespace NORVAFEN.Pages
{
    public partial class EnrollPage : ContentPage
    {
        private DataTemplate CreateMonthItemTemplate()
        {
            // The factory runs once per item, so resources are looked up afresh for every item.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(10, 5, 0, 0)
                };

                // SUB and SUI must be OnPlatform<string> resources. Any other type makes the cast
                // throw InvalidCastException.
                var nameLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    TextColor = (Color)FindStaticResource("Gradient2"),
                    FontFamily = (OnPlatform<string>)FindStaticResource("SUB")
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                layout.Children.Add(nameLabel);

                var monthLabel = new Label
                {
                    TextColor = (Color)FindStaticResource("Gradient2"),
                    FontFamily = (OnPlatform<string>)FindStaticResource("SUI")
                };
                monthLabel.SetBinding(Label.TextProperty, "Month");
                layout.Children.Add(monthLabel);

                var separator = new BoxView
                {
                    HeightRequest = 0.8,
                    BackgroundColor = (Color)FindStaticResource("SColor"),
                    Margin = new Thickness(10, 5, 0, 0)
                };
                separator.SetBinding(VisualElement.IsVisibleProperty, "BVVisible");
                layout.Children.Add(separator);

                return layout;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Only the page and application dictionaries are searched. A missing key throws when
            // an item is built, not when the template is created.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}

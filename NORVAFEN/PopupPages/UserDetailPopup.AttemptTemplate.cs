/*
 * Builds in code the card shown for one attempt item of UserDetailPopup: a Title label over a
 * two-by-two grid of month-and-checkbox pairs, with a thin divider between the pairs in each row.
 * The first pair always shows. The other three pairs and the dividers show only when their month
 * text is non-empty, via the converter under the StringToBool key. FindResource finds resources by
 * searching parentValues in order and then the current application, and throws when no dictionary
 * has the key.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace NORVAFEN.PopupPages
{
    public partial class UserDetailPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private sealed partial class AttemptTemplate
        {
            /// <summary>
            /// Searched front to back for resources, and the first match wins. A null array skips
            /// straight to the application.
            /// </summary>
            internal object[] parentValues;
            internal UserDetailPopup root;

            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    BorderColor = Color.LightGray,
                    Padding = new Thickness(15, 10, 15, 0)
                };

                var stack = new StackLayout();

                var lblTitle = new Label();
                lblTitle.SetBinding(Label.TextProperty, "Title");
                // SUB must be an OnPlatform<string> resource, or the cast throws.
                lblTitle.FontFamily = (OnPlatform<string>)FindResource("SUB");
                stack.Children.Add(lblTitle);

                // The negative top margin pulls the grid 5 units up toward the title.
                var grid = new Grid
                {
                    Margin = new Thickness(0, -5, 0, 0)
                };
                // Column widths are Star, Auto, Star: the two attempt columns share the leftover
                // width equally, and the divider column takes only the divider's width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Stays in row 0, column 0 and is never hidden.
                var attempt1 = CreateAttempt("AttemptMonth1", "IsAttemptMonth1", false);
                grid.Children.Add(attempt1);

                // Keyed to the right-hand month, so a divider appears only beside an attempt that
                // exists. For example, the months "Jan", empty, "Mar", empty show Jan alone in row
                // 0 and Mar alone in row 1, with no dividers.
                var divider1 = CreateDivider("AttemptMonth2");
                Grid.SetColumn(divider1, 1);
                grid.Children.Add(divider1);

                var attempt2 = CreateAttempt("AttemptMonth2", "IsAttemptMonth2", true);
                Grid.SetColumn(attempt2, 2);
                grid.Children.Add(attempt2);

                var attempt3 = CreateAttempt("AttemptMonth3", "IsAttemptMonth3", true);
                Grid.SetRow(attempt3, 1);
                grid.Children.Add(attempt3);

                var divider2 = CreateDivider("AttemptMonth4");
                Grid.SetColumn(divider2, 1);
                Grid.SetRow(divider2, 1);
                grid.Children.Add(divider2);

                var attempt4 = CreateAttempt("AttemptMonth4", "IsAttemptMonth4", true);
                Grid.SetColumn(attempt4, 2);
                Grid.SetRow(attempt4, 1);
                grid.Children.Add(attempt4);

                stack.Children.Add(grid);
                frame.Content = stack;
                return frame;
            }

            /// <summary>
            /// Returns a centred horizontal pair of a month label and a checkbox. Passing false for
            /// bindVisibility keeps the pair always visible.
            /// </summary>
            private StackLayout CreateAttempt(string monthPath, string checkedPath, bool bindVisibility)
            {
                var layout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal
                };
                if (bindVisibility)
                {
                    layout.SetBinding(VisualElement.IsVisibleProperty,
                        new Binding(monthPath, converter: (IValueConverter)FindResource("StringToBool")));
                }

                var label = new Label { VerticalOptions = LayoutOptions.Center };
                label.SetBinding(Label.TextProperty, monthPath);
                layout.Children.Add(label);

                var checkBox = new CheckBox();
                checkBox.SetBinding(CheckBox.IsCheckedProperty, checkedPath);
                checkBox.Color = (Color)FindResource("Gradient1");
                layout.Children.Add(checkBox);

                return layout;
            }

            private BoxView CreateDivider(string visibilityPath)
            {
                var divider = new BoxView
                {
                    Margin = new Thickness(0, 5),
                    BackgroundColor = Color.LightGray,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 1
                };
                divider.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding(visibilityPath, converter: (IValueConverter)FindResource("StringToBool")));
                return divider;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Only VisualElement and Application entries are checked. Any other object
                        // in the array is skipped.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                        if (parent is Application application && application.Resources != null && application.Resources.TryGetValue(key, out var parentAppValue))
                            return parentAppValue;
                    }
                }

                // The running application is the last resort, even when parentValues already held
                // it.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}

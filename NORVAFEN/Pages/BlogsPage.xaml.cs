/*
 * Handles taps in the blog list by clearing the row selection, then opening a BlogPage: it pushes
 * a new one, or moves to an existing one when UtilHelper reports it is already on the navigation
 * stack.
 */
using System;
using Xamarin.Forms;
using NORVAFEN.Utils;
using NORVAFEN.Helpers;

namespace NORVAFEN.Pages
{
    public partial class BlogsPage : ContentPage
    {
        public BlogsPage()
        {
            InitializeComponent();
        }
        async void BlogSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;

            if (e.SelectedItem == null)
                return; //ItemSelected is called on deselection, which results in SelectedItem being set to null

            // Branching here stops a second BlogPage from being pushed when one is already present
            // in Navigation.
            if (!UtilHelper.isPageAlreadyExist(typeof(BlogPage), Navigation))
            {
                await Navigation.PushAsync(new BlogPage());
            }
            else
            {
                UtilHelper.MoveToPage(typeof(BlogPage), Navigation);
            }

        }
    }
}

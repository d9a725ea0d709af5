/*
 * A Xamarin.Forms page collects a title, description and category, then creates a new forum
 * through the generated DefaultApi client. The constructor loads the categories into the picker in
 * the background, and the add button checks the fields before calling AddNewForumAsync. Both
 * network calls work the same way: show the loader, run the API call on a pool thread, then in a
 * continuation switch to the main thread to hide the loader, show an alert and update the
 * controls. On success, the Forums collection passed in by the caller gets a local copy of the new
 * forum, and the page pops itself.
 */
using System;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewForum : ContentPage
    {
        /// <summary>
        /// True when the title or description is null or empty, or no category is chosen
        /// (SelectedIndex -1); text that is only whitespace counts as filled.
        /// </summary>
        private bool isFieldsEmpty => string.IsNullOrEmpty(TitleEntry.Text) || string.IsNullOrEmpty(DescriptionEntry.Text)
                                      || CategoryPicker.SelectedIndex < 0;

        private DefaultApi api;

        /// <summary>
        /// This is the caller's collection, which is appended to on success; if it is null, the ?.
        /// operator skips the add.
        /// </summary>
        ObservableCollection<EnForum> Forums { get; set; }

        public AddNewForum(ObservableCollection<EnForum> forums)
        {
            InitializeComponent();
            Forums = forums;
            api = new DefaultApi();
            // The constructor cannot await, so categories load without blocking it; until they
            // arrive the picker has no items, and isFieldsEmpty stays true.
            Task.Run(async () =>
            {
                await getCategories();
            });
        }

        private async void AddTapped(object sender, EventArgs e)
        {
            var view = sender as GradientLayout;
            // Fades to half opacity and back over 100 ms each, as tap feedback before validation.
            await view.FadeTo(0.5, 100, Easing.Linear);
            await view.FadeTo(1, 100, Easing.Linear);
            if (isFieldsEmpty)
            {
                await DisplayAlert("Info", "Please fill all data", "Ok");
            }
            else
            {
                await AddNewForumAsync();
            }
        }

        private async Task AddNewForumAsync()
        {
            Result result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    // The cast to EnForumCategory relies on isFieldsEmpty having already ensured
                    // that a category is selected.
                    var newForum = new EnForum
                    {
                        CategoryId = (CategoryPicker.SelectedItem as EnForumCategory).Id,
                        Content = DescriptionEntry.Text,
                        Title = TitleEntry.Text,
                        TimeStamp = DateTime.Now
                    };
                    // The second argument is the Id of the stored login.
                    result = await api.DefaultAddNewForumAsync(newForum, Util.GetLogin().Id);
                }
                catch (Exception ex)
                {
                    // After an exception result stays null, so every branch of the continuation is
                    // skipped and only this handler hides the loader.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_ =>
            {
                Device.BeginInvokeOnMainThread((async () =>
                {
                    // The new forum's id arrives as the text of Message: a Message of "42" parses
                    // to id 42 and counts as success, while non-numeric text falls to the next
                    // branch and is shown to the user unchanged.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && Int32.TryParse(result.Message, out int id))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Info", "New forum added successfully!", "Ok");
                        // Builds a new object rather than reusing newForum, adding the id, the
                        // creator's name and photo from the login, and a DiscussionCount of 0;
                        // TimeStamp is read again, so it can differ slightly from the value that
                        // was sent.
                        Forums?.Add(new EnForum{
                            CategoryId = (CategoryPicker.SelectedItem as EnForumCategory).Id,
                            Content = DescriptionEntry.Text,
                            Title = TitleEntry.Text,
                            TimeStamp = DateTime.Now,
                            Id = id,
                            CreatedBy = Util.GetLogin().Name,
                            Photo = Util.GetLogin().Photo,
                            DiscussionCount = 0
                        });
                        // Runs only after the user dismisses the success alert.
                        await Navigation.PopAsync();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                }));
            });
        }

        private async Task getCategories()
        {
            ResultEnForumCategory result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetForumCategoriesAsync();
                }
                catch (Exception ex)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_ =>
            {
                Device.BeginInvokeOnMainThread((async () =>
                {
                    // A non-null Data counts as success even when Message is also set.
                    if (result != null && result.Data != null)
                    {
                        await LoaderHelper.HideLoader();
                        CategoryPicker.ItemsSource = result.Data;
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                }));
            });
        }
    }
}

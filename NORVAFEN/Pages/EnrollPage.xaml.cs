/*
 * Opens the enrollment page for a course or a category, reusing a view model parked in UtilHelper
 * when there is one.
 */
using System;
using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using NORVAFEN.Models;
using NORVAFEN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    public partial class EnrollPage : ContentPage
    {
        public EnrollVM ViewModel { get; set; }

        /// <summary>
        /// Wraps the single course in a category named after the course's title.
        /// </summary>
        public EnrollPage(IO.Swagger.Model.EnCourse course)
            : this(new IO.Swagger.Model.EnCategory { Name = course.Title, Courses = new System.Collections.Generic.List<IO.Swagger.Model.EnCourse> { course } })
        {
        }

        public EnrollPage(IO.Swagger.Model.EnCategory category)
        {
            InitializeComponent();
            BindableLayout.SetItemTemplate(SelectedList, CreateMonthItemTemplate());

            // A parked EnrollVM takes precedence over the category argument, which is then
            // ignored.
            if (UtilHelper.EnrollViewModel == null)
            {
                ViewModel = new EnrollVM(category);
            }
            else
            {
                ViewModel = UtilHelper.EnrollViewModel;
            }
            // Cleared at once, so only one page reuses a parked view model.
            UtilHelper.EnrollViewModel = null;
            this.BindingContext = ViewModel;
            ViewModel.Refresh("Text");
        }

        async void CloseTapped(object sender, EventArgs e)
        {
            // Pops only when something is on the modal stack. Otherwise the tap does nothing.
            if (this.Navigation.ModalStack.Count > 0)
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}

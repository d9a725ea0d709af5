/*
 * Code-behind for a page that hands a tapped attachment row's bound attachment to the page's
 * course view model.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseAttachments : ContentPage
    {
        public CourseAttachments()
        {
            InitializeComponent();

        }

        private void FileTapped(object sender, EventArgs e)
        {
            // The sender must be a Grid; a non-attachment binding context yields null.
            var attachment = ((Grid)sender).BindingContext as IO.Swagger.Model.EnAttachment;
            // The page's BindingContext must be a CourseVM.
            var vm = (BindingContext as ViewModels.CourseVM);
            vm.HandleFileTapped(attachment);
        }
    }
}

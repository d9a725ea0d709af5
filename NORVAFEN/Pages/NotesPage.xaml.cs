/*
 * Code-behind for a Xamarin.Forms page that passes the attachment bound to a tapped view to the
 * page's CourseVM view model.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotesPage : ContentPage
    {
        public NotesPage()
        {
            InitializeComponent();
        }

        private void FileTapped(object sender, EventArgs e)
        {
            // The tapped view's BindingContext holds the attachment. If it is not an EnAttachment,
            // then null is passed on.
            var file = (sender as View).BindingContext as IO.Swagger.Model.EnAttachment;
            (this.BindingContext as ViewModels.CourseVM).HandleFileTapped(file);
        }
    }
}

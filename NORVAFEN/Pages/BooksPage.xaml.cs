using System;

using NORVAFEN.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BooksPage : ContentPage
    {
        public BooksPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects the sender to be a Grid whose BindingContext is an EnAttachment.
        /// </summary>
        private void FileTapped(object sender, EventArgs e)
        {
            // The page's BindingContext must be a CourseVM, which receives the tapped attachment.
            var book = (sender as Grid).BindingContext as IO.Swagger.Model.EnAttachment;
            (BindingContext as CourseVM).HandleFileTapped(book);
        }
    }
}

/*
 * A page that forwards the attachment of a tapped file row to the CourseVM set as its binding
 * context.
 */
using IO.Swagger.Model;
using NORVAFEN.ViewModels;
using Syncfusion.XForms.ComboBox;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExamKitsPage : ContentPage
    {
        public ExamKitsPage()
        {
            InitializeComponent();
        }

        void FileTapped(object sender, EventArgs e)
        {
            // The sender must be a Grid, or this cast throws; a row bound to a non-attachment
            // passes null on.
            EnAttachment file = ((Grid)sender).BindingContext as EnAttachment;
            (BindingContext as CourseVM).HandleFileTapped(file);
        }
    }
}

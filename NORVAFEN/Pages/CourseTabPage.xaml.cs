/*
 * Shows a tabbed course page whose bindings come from a view model built from the given title and
 * lesson.
 */
#region Using
using IO.Swagger.Model;
using NORVAFEN.Pages;
using NORVAFEN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#endregion

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CourseTabPage : TabbedPage
    {
        #region Constructor
        public CourseTabPage(string _title, EnLesson lesson)
        {
            InitializeComponent();
            // Set after the XAML tree is built, so the child tabs inherit this view model.
            BindingContext = new CourseVM(_title, lesson);
        }
        #endregion
    }
}

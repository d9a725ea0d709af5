/*
 * Tabbed course page that stores its course and enrollment flag in static properties, so each new
 * page overwrites them.
 */
using IO.Swagger.Model;
using NORVAFEN.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    public partial class MainCourseTabPage : TabbedPage
    {
        public static EnCourse Course { get; set; }
        public static bool IsEnrolled { get; set; }
        public MainCourseTabPage(EnCourse course, bool isEnrolled)
        {
            // Assigned before InitializeComponent, so anything reading these statics while the
            // XAML loads sees this course.
            Course = course;
            IsEnrolled = isEnrolled;
            InitializeComponent();
            Title = Course.Title;
        }
    }
}

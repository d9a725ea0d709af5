/*
 * Lets the user fill in a new student's details, pick courses from a server-supplied list and
 * submit the result. The page is its own binding context, and each settable property raises a
 * change notification. On construction a background call loads the courses. AddCourseCommand moves
 * the picked Course into SelectedCourses. SaveCommand checks the form, then posts Student with the
 * chosen courses, and on a success message shows a popup holding the returned login details.
 */
using Rg.Plugins.Popup.Extensions;
using NORVAFEN.Models;
using IO.Swagger.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DataContract]
    public partial class AddStudentPage : ContentPage
    {
        /// <summary>
        /// Choices offered to the user, built by getCourses; it stays null until that call's
        /// continuation assigns it.
        /// </summary>
        List<CourseSelection> _courses;
        /// <summary>
        /// EmitDefaultValue false means a null or default value is left out when the page is
        /// serialized with the data contract serializer.
        /// </summary>
        [DataMember(Name = "Courses", EmitDefaultValue = false, IsRequired = false)]
        public List<CourseSelection> Courses
        {
            get { return _courses; }
            set
            {
                _courses = value;
                OnPropertyChanged(nameof(Courses));
            }
        }
        /// <summary>
        /// An observable collection, so each Add in OnAddCourse updates bound lists without
        /// reassigning the property.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<CourseSelection> _selectedCourses;
        [DataMember(Name = "SelectedCourses", EmitDefaultValue = false, IsRequired = false)]
        public System.Collections.ObjectModel.ObservableCollection<CourseSelection> SelectedCourses
        {
            get { return _selectedCourses; }
            set
            {
                _selectedCourses = value;
                OnPropertyChanged(nameof(SelectedCourses));
            }
        }
        /// <summary>
        /// The currently picked course; OnAddCourse reads it, and nothing clears it after adding.
        /// </summary>
        private CourseSelection _course;
        [DataMember(Name = "Course", EmitDefaultValue = false, IsRequired = false)]
        public CourseSelection Course
        {
            get { return _course; }
            set
            {
                _course = value;
                OnPropertyChanged(nameof(Course));
            }
        }
        /// <summary>
        /// Holds the form input bound from the page; AddStudent fills its Courses just before
        /// sending.
        /// </summary>
        private EnStudent _student;
        [DataMember(Name = "Student", EmitDefaultValue = false, IsRequired = false)]
        public EnStudent Student
        {
            get { return _student; }
            set
            {
                _student = value;
                OnPropertyChanged(nameof(Student));
            }
        }
       
        [DataMember(Name = "SaveCommand", EmitDefaultValue = false, IsRequired = false)]
        public System.Windows.Input.ICommand SaveCommand { get; set; }
        [DataMember(Name = "AddCourseCommand", EmitDefaultValue = false, IsRequired = false)]
        public System.Windows.Input.ICommand AddCourseCommand { get; set; }
        [DataMember(Name = "CoursesSelected", EmitDefaultValue = false, IsRequired = false)]
        public bool CoursesSelected => SelectedCourses.Any();
        public AddStudentPage()
        {
            this.InitializeComponent();
            // Not awaited: the constructor continues while courses load, and the continuation
            // assigns Courses later on the main thread.
            this.getCourses();
            this.SaveCommand = new Command(this.OnSave);
            this.AddCourseCommand = new Command(this.OnAddCourse);
            this.SelectedCourses = new System.Collections.ObjectModel.ObservableCollection<CourseSelection>();
            this.Student = new EnStudent();
            // Set last, so bindings first read the commands, the empty SelectedCourses and the new
            // Student already assigned above.
            this.BindingContext = this;
        }

        private async void OnAddCourse(object obj)
        {
            // The same course can be added more than once, since nothing checks SelectedCourses
            // for an existing entry.
            if(Course != null)
            {
                this.SelectedCourses.Add(Course);
                OnPropertyChanged(nameof(CoursesSelected));
                // Waits 100 ms, then scrolls to the last child of scrollView so the end of the
                // page comes into view.
                await Task.Delay(100);
                await this.scrollView.ScrollToAsync(this.scrollView.Children.LastOrDefault(), ScrollToPosition.End, true);
            }
        }

        private async void OnSave()
        {
            // All four fields must be non-empty; a value of only spaces still passes, because only
            // null and "" are rejected.
            if (!string.IsNullOrEmpty(this.Student.FirstName) && !string.IsNullOrEmpty(this.Student.LastName) && !string.IsNullOrEmpty(this.Student.Email) && !string.IsNullOrEmpty(this.Student.ContactNo))
            {
                // Not awaited, so OnSave returns while the request runs; AddStudent shows the
                // loader and any result itself.
                this.AddStudent();
            }
            else
            {
                await this.DisplayAlert("Info", "Please fill all data", "Ok");
            }
        }

        async Task getCourses()
        {
            ResultEnCourse result = null;
            await Helpers.LoaderHelper.ShowLoader();
            // The API call runs on a thread-pool task; every UI step is marshalled back with
            // Device.BeginInvokeOnMainThread.
            await Task.Run(async () => {
                try
                {
                    var client = new IO.Swagger.Api.DefaultApi();
                    result = await client.DefaultGetDirectAllCoursesAsync();
                }
                catch (Exception exp)
                {
                    // After an exception result stays null, so none of the continuation's branches
                    // runs and this block alone hides the loader.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await this.DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_re =>
            {
                // The continuation runs whether or not the call threw; its branches decide the
                // outcome only from result.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result != null && result.Data != null)
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        // Each server course becomes a CourseSelection with Title as Name, the
                        // same Id, and Expiry set to the local time at load.
                        this.Courses = result.Data.Select(x => new CourseSelection()
                        {
                            Name = x.Title,
                            Id = x.Id,
                            Expiry = DateTime.Now
                        }).ToList();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await this.DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await this.DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }

        async Task AddStudent()
        {
            ResultEnStudentAddResp result = null;
            await Helpers.LoaderHelper.ShowLoader();
            await Task.Run(async () => {
                try
                {
                    // Rebuilt from SelectedCourses on every save, replacing any earlier list; an
                    // empty selection sends an empty list.
                    Student.Courses = SelectedCourses.Select(x => new EnSCourse() 
                    { 
                        CourseId = x.Id,
                        Expiry = x.Expiry
                    }).ToList();
                    var client = new IO.Swagger.Api.DefaultApi();
                    result = await client.DefaultAddStudentAsync(Student);
                }
                catch (Exception exp)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await this.DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith(_re =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Success is recognised only by the word "success" in the message, in any
                    // letter case; for example "Student added successfully" matches.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.ToLower().Contains("success"))
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        // The first returned entry supplies the email, password and key that
                        // GetData places in the popup text.
                        var data = result.Data.FirstOrDefault();
                        var messagedata = GetData(data.Email, data.Password, data.Key);
                        // The popup gets this page's Navigation, so it can navigate from here
                        // after the user dismisses it.
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopupPages.AlertPopup(result.Message,messagedata, this.Navigation));
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await this.DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await Helpers.LoaderHelper.HideLoader();
                        await this.DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
        private string GetData(string email, string password, string key)
        {
            // Inserts the three values into a fixed welcome text; the Replace turns Windows line
            // breaks in the verbatim part into "\n", so the text does not depend on the source
            // file's line endings.
            return "Welcome to Contoso Learning Centre. You can access your course through following details\n- Email address: " + email + "\n- Password: " + password + "\n- Player Key: " + key + @"

You have to access your course through Our Learning Management system, which is available on all operating systems.
For Windows 64 Bit: https://learning.example/setup/setup.exe
For Windows 32 Bit: https://learning.example/setup/setup-x86.exe
For Mac Book: https://learning.example/setup/LMSPLAYER.dmg
For Android Device: https://play.google.com/store/apps/details?id=com.example.lmsplayer
For IOS(Iphone and Ipad): https://itunes.apple.com/us/app/itunes-connect/id376771144
If you have any querry in admission process, then you can contact me at this number.
Please note that replies may get delayed due to admission process of other students, We normally reply in 12 hours".Replace("\r\n", "\n"); 
        }
    }
}

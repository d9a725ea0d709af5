/*
 * Lets the logged-in user pick a student, tick which of the user's courses that student should be
 * assigned, and save that choice to the server. Construction loads the user's courses, and only on
 * success loads the students, so both lists are ready before the popup can open. Setting Student
 * fetches that student's current assignments and re-ticks the matching courses. Saving sends the
 * ticked course ids with the user and student ids, and leaves the page when the server reports
 * "Success". Each server call runs inside Task.Run, and a continuation on the UI thread then hides
 * the loader and reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using IO.Swagger.Api;
using IO.Swagger.Model;
using Octane.Xamarin.Forms.VideoPlayer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using NORVAFEN.PopupPages;
using NORVAFEN.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace NORVAFEN.Pages
{
    [DataContract]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignCoursePage : ContentPage
    {
        /// <summary>
        /// One client shared by all four server calls on this page.
        /// </summary>
        private readonly DefaultApi api;
        private List<EnTeacher> _students;
        private ObservableCollection<EnCourseWithLect> _courses;
        private EnTeacher _student;
        private string _studentName;
        /// <summary>
        /// Snapshot of the ticked courses taken by OnDataSave and read by SaveAssignCourses, so it
        /// must be set before that method runs.
        /// </summary>
        private List<EnCourseWithLect> selectedCourses;
        [DataMember(Name = "Students", EmitDefaultValue = false)]
        public List<EnTeacher> Students {
            get => _students;
            set => _students = value;
        }

        [DataMember(Name = "Courses", EmitDefaultValue = false)]
        public ObservableCollection<EnCourseWithLect> Courses {
            get => _courses;
            set {
                _courses = value;
                OnPropertyChanged("Courses");
            }
        }

        [DataMember(Name = "Student", EmitDefaultValue = false)]
        public EnTeacher Student {
            get => _student;
            set {
                _student = value;
                StudentName = _student.Name;
                GetAssignCourses();
            }
        }

        [DataMember(Name = "StudentName", EmitDefaultValue = false)]
        public string StudentName {
            get => _studentName;
            set {
                _studentName = value;
                OnPropertyChanged("StudentName");
            }
        }

        [DataMember(Name = "SaveCommand", EmitDefaultValue = false)]
        public ICommand SaveCommand { get; set; }

        [DataMember(Name = "StudentTappedCommand", EmitDefaultValue = false)]
        public ICommand StudentTappedCommand { get; set; }        

        public AssignCoursePage() {
            InitializeComponent();
            api = new DefaultApi();
            // Not awaited, so the constructor finishes wiring commands and the binding context
            // while the course request is still running.
            GetCourses();
            SaveCommand = new Command(OnDataSave);
            StudentTappedCommand = new Command(async () => {
                // The popup opens only after GetStudents has filled Students, and only if no
                // StudentsPopup is already showing, which stops repeated taps from stacking
                // popups.
                if (Students != null && !UtilHelper.IsPopupExist(typeof(StudentsPopup))) {
                    await PopupNavigation.Instance.PushAsync(new StudentsPopup(Students) { Page = this });

                }
            });
            // Placeholder text shown until a Student is set.
            StudentName = "Please Select Student";
            BindingContext = this;
        }

        private async void OnDataSave(object obj) {
            // Courses stays null if the course load failed, and the null-conditional then leaves
            // selectedCourses null.
            selectedCourses = Courses?.Where(x => x.IsSelected).ToList();
            if(Student == null) {
                await DisplayAlert("Info", "Please select student", "Ok");
                return;
            }
            await SaveAssignCourses();
        }

        private async Task GetStudents() {
            await LoaderHelper.ShowLoader();
            ResultEnTeacher result = null;
            // The result is captured by the closure, and because the catch swallows any exception
            // the continuation always runs. On an exception result stays null, so none of the
            // continuation's branches match and the catch block alone hides the loader and shows
            // the alert.
            await Task.Run(async () => {
                try {
                    result = await api.DefaultGetStudentsAsync(Util.User.Id);
                } catch(Exception) {
                    Device.BeginInvokeOnMainThread(async () => {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) => {
                Device.BeginInvokeOnMainThread(async () => {
                    // Data present means success, a message without data is a server error, and a
                    // result with neither gets a generic error.
                    if (result != null && result.Data != null) {
                        Students = result.Data;
                        await LoaderHelper.HideLoader();
                    } else if(result != null && !string.IsNullOrEmpty(result.Message)) {
                        await DisplayAlert("Error", result.Message, "Ok");
                        await LoaderHelper.HideLoader();
                    }else if (result != null) {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }

        private async Task GetCourses() {
            await LoaderHelper.ShowLoader();
            ResultEnCourseWithLect result = null;
            await Task.Run(async () => {
                try {
                    result = await api.DefaultGetMyCoursesAsync(Util.User.Id);
                } catch (Exception) {
                    Device.BeginInvokeOnMainThread(async () => {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) => {
                Device.BeginInvokeOnMainThread(async () => {
                    if (result != null && result.Data != null) {
                        Courses = new ObservableCollection<EnCourseWithLect>(result.Data);
                        // Students are requested only after courses arrive, so the loader stays up
                        // here and GetStudents hides it when its own request finishes.
                        await GetStudents();
                    } else if (result != null && !string.IsNullOrEmpty(result.Message)) {
                        await DisplayAlert("Error", result.Message, "Ok");
                        await LoaderHelper.HideLoader();
                    } else if (result != null) {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }

        private async Task SaveAssignCourses() {
            await LoaderHelper.ShowLoader();
            Result result = null;
            List<int?> list = new List<int?>();
            // Collects the ids of the ticked courses; for example, ticked courses with Id 3 and 7
            // give the list [3, 7].
            selectedCourses.ForEach(x => list.Add(x.Id));
            await Task.Run(async () => {
                try {
                    result = await api.DefaultSaveAssignCourseAsync(list, Util.User.Id, Student.Id);
                } catch (Exception) {
                    // This catch does not hide the loader because the continuation below hides it
                    // first in every case.
                    Device.BeginInvokeOnMainThread(async () => {
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) => {
                Device.BeginInvokeOnMainThread(async () => {
                    await LoaderHelper.HideLoader();
                    // Only the exact message "Success" counts as saved and pops the page; any
                    // other non-empty message is shown as the error.
                    if (result != null && result.Message == "Success") {
                        await Navigation.PopAsync();
                    } else if (result != null && !string.IsNullOrEmpty(result.Message)) {
                        await DisplayAlert("Error", result.Message, "Ok");
                    } else if (result != null) {
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }

        private async Task GetAssignCourses() {
            await LoaderHelper.ShowLoader();
            ResultEnCourseEnroll result = null;
            await Task.Run(async () => {
                try {
                    result = await api.DefaultGetAssignedCoursesAsync(Util.User.Id, Student.Id);
                } catch (Exception) {
                    Device.BeginInvokeOnMainThread(async () => {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) => {
                Device.BeginInvokeOnMainThread(async () => {
                    if (result != null && result.Data != null) {
                        // Clears every tick first so the previous student's assignments do not
                        // carry over to the newly chosen student.
                        Courses.ToList().ForEach(x => x.IsSelected = false);
                        result.Data.ForEach(x => {
                            // Each assigned course is matched to the loaded list by id; for
                            // example, an assignment with CourseId 7 ticks the course whose Id is
                            // 7.
                            int index = Courses.ToList().FindIndex(y => y.Id == x.CourseId);
                            Courses[index].IsSelected = true;
                        });
                        // Reassigning Courses with the same items goes through the setter, which
                        // raises the Courses change notification so bound views read the updated
                        // ticks again.
                        Courses = new ObservableCollection<EnCourseWithLect>(Courses);
                        await LoaderHelper.HideLoader();
                    } else if (result != null && !string.IsNullOrEmpty(result.Message)) {
                        // A message without data is shown before the loader is hidden, which is
                        // the reverse of the generic-error branch below.
                        await DisplayAlert("Error", result.Message, "Ok");
                        await LoaderHelper.HideLoader();
                    } else if (result != null) {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
    }
}

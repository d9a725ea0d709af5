/*
 * Backs the home page with the signed-in user, that user's photo, localized labels and a side menu
 * that depends on the user's role. The constructor stores itself in the static Instance and copies
 * Util.User. For a student login with a nonzero Id, it starts a background chain: a stored key is
 * first checked for activity, which can log the user out, and then the profile is refreshed from
 * the API and saved back into the stored login. OnLanguageChanged re-raises change notifications
 * so bindings re-read LangResource strings and Util.Direction.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using Rg.Plugins.Popup.Pages;
using NORVAFEN.Enums;
using NORVAFEN.LanguageResources;
using NORVAFEN.Models;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NORVAFEN.ViewModels
{
    public class MainPageVM : BaseViewModel
    {
        /// <summary>
        /// Each constructor run overwrites this, so it points at the most recently created
        /// instance.
        /// </summary>
        public static MainPageVM Instance { get; set; }

        EnLogin user;
        ImageSource userImage;
        public MainPageVM()
        {
            Instance = this;
            User = Util.User;

            Console.WriteLine("__MY_TAG__ MainPageVM");
            Console.WriteLine("__MY_TAG__ User.Id " + User.Id);
            Console.WriteLine("__MY_TAG__ User.Id " + User.Id);
            // A login that fails this test keeps its stored data only when RoleId is 2. Any other
            // RoleId swaps in a placeholder guest login, which then decides the photo URL and
            // which menu is built.
            if (User != null && User.Id != 0 && Util.IsStudent)
            {
                // With a key, the activity check runs first and itself calls UpdateProfile unless
                // the key is reported deactivated. Without a key, the profile is refreshed
                // directly. Both methods are async void, so the constructor returns before either
                // finishes.
                if (!string.IsNullOrEmpty(Util.User.Key))
                {
                    GetIsStudentActive();

                }
                else
                {
                    UpdateProfile();
                }
            }
            else if (User.RoleId != 2)
            {
                User = new EnLogin() { Name = "Guset User", Photo = "defualt.png" };
            }
            // This is built from whichever login was chosen above. UpdateProfile may replace it
            // later if the server reports a different image.
            UserImage = ImageSource.FromUri(new Uri(User.PhotoUrl));
        }

        /// <summary>
        /// The label properties cache nothing and read LangResource on every get, so raising their
        /// names is enough to make bound views show the new language. LanguageViewModel's Direction
        /// setter calls this after updating Util.Direction.
        /// </summary>
        public void OnLanguageChanged()
        {
            OnPropertychnaged("IncentiveSolution");
            OnPropertychnaged("Courses");
            OnPropertychnaged("Bundles");
            OnPropertychnaged("OurTeachers");
            OnPropertychnaged("FAQs");
            OnPropertychnaged("ContactUs");
            OnPropertychnaged("WhyUs");
            OnPropertychnaged("Testimonial");
            OnPropertychnaged("AboutUs");
            OnPropertychnaged("Direction");
            OnPropertychnaged("MenuItems");
        }



        [DataMember(Name = "MenuItems", EmitDefaultValue = false)]
        public ObservableCollection<HomeMenuItem> MenuItems
        {
            // A new collection is built on every read. RoleId 3 gets the longer list with
            // purchases, contact, attendance, shared lectures and complaint entries. Every other
            // role gets home, all courses, chat, settings and a Logout entry whose TargetType is
            // null. Only titles taken from LangResource follow the language; the others are fixed
            // English text.
            get
            {
            if (user.RoleId != 3)
            {
                return new ObservableCollection<HomeMenuItem>(new[]
                    {
                    new HomeMenuItem {
                        Id = 0, Title=  LangResource.Home, Icon = "\uf015",
                        TargetType=typeof(HomeDetail) },
                    new HomeMenuItem { Id = 1, Title = "All Courses", Icon = "\uf02d",
                        TargetType=typeof(AllCourses), PageType = PageType.AllCourses },
                    new HomeMenuItem { Id = 5, Title = LangResource.Chat,  Icon = "\uf4ad" ,
                        TargetType=typeof(InboxPage) , PageType= PageType.Inbox},
                    new HomeMenuItem {Id = 9,Title = "Settings", Icon = "\uf085" ,
                        TargetType=typeof(Settings) , PageType= PageType.Setting} ,
                    new HomeMenuItem { Id = 10, Title = "Logout", Icon = "\uF2F5" ,
                        TargetType=null }
                });

            }
            else
            {
                    return new ObservableCollection<HomeMenuItem>(new[]
                    {
                    new HomeMenuItem {
                        Id = 0, Title=  LangResource.Home, Icon = "\uf015",
                        TargetType=typeof(HomeDetail) },
                    new HomeMenuItem { Id = 1, Title = "All Courses", Icon = "\uf02d",
                        TargetType=typeof(AllCourses), PageType = PageType.AllCourses },
                        new HomeMenuItem { Id = 3, Title = LangResource.MyPurchase,  Icon = "\uf5c3" ,
                        TargetType=typeof(MyPurchasePage) , PageType = PageType.MyPurchase},
                    new HomeMenuItem { Id = 5, Title = LangResource.Chat,  Icon = "\uf4ad" ,
                        TargetType=typeof(InboxPage) , PageType= PageType.Inbox},
                    new HomeMenuItem { Id = 8, Title = LangResource.Contact,   Icon = "\uf879" ,
                        TargetType=typeof(ContactPage), PageType = PageType.Contact },
                        new HomeMenuItem { Id = 11, Title = "Mark Attendance",  Icon = "\uf029" ,
                        TargetType=typeof(MarkAttendancePage) , PageType = PageType.Attendance},
                    new HomeMenuItem { Id = 12, Title = "Shared Lectures",  Icon = "\uf5da" ,
                        TargetType=typeof(SharedLecturesPage) , PageType = PageType.SharedLecture},

                        new HomeMenuItem { Id = 13, Title = "Complaints",  Icon = "\uf507" ,
                        TargetType=typeof(Complaints) , PageType = PageType.Complaints},
                           new HomeMenuItem { Id = 13, Title = "Complaint Policy",  Icon = "\uf46d" ,
                        TargetType=typeof(WebViewPage) , PageType = PageType.ComplaintPolicy}  ,

                    new HomeMenuItem {Id = 9,Title = "Settings", Icon = "\uf085" ,
                        TargetType=typeof(Settings) , PageType= PageType.Setting}
                });
            }
            }
        }
        /// <summary>
        /// This reads Util.IsStudent on each get and has no setter, so no change notification is
        /// raised for it.
        /// </summary>
        [DataMember(Name = "IsStudent", EmitDefaultValue = false)]
        public bool IsStudent
        {
            get { return Util.IsStudent; }
        }




        [DataMember(Name = "IncentiveSolution", EmitDefaultValue = false)]
        public string IncentiveSolution
        {
            get => LangResource.IncentiveSolution;
        }
        [DataMember(Name = "Courses", EmitDefaultValue = false)]
        public string Courses
        {
            get => LangResource.Courses;
        }
        [DataMember(Name = "Bundles", EmitDefaultValue = false)]
        public string Bundles
        {
            get => LangResource.Bundles;
        }
        [DataMember(Name = "OurTeachers", EmitDefaultValue = false)]
        public string OurTeachers
        {
            get => LangResource.OurTeachers;
        }
        [DataMember(Name = "FAQs", EmitDefaultValue = false)]
        public string FAQs
        {
            get => LangResource.FAQs;
        }
        [DataMember(Name = "ContactUs", EmitDefaultValue = false)]
        public string ContactUs
        {
            get => LangResource.ContactUs;
        }
        [DataMember(Name = "WhyUs", EmitDefaultValue = false)]
        public string WhyUs
        {
            get => LangResource.WhyUs;
        }
        [DataMember(Name = "Testimonial", EmitDefaultValue = false)]
        public string Testimonial
        {
            get => LangResource.Testimonial;
        }
        [DataMember(Name = "AboutUs", EmitDefaultValue = false)]
        public string AboutUs
        {
            get => LangResource.AboutUs;
        }
        
   






        /// <summary>
        /// The value comes from Util.Direction, which LanguageViewModel sets before it triggers
        /// OnLanguageChanged.
        /// </summary>
        [DataMember(Name = "Direction", EmitDefaultValue = false)]
        public FlowDirection Direction
        {
            get { return Util.Direction; }
        }
        /// <summary>
        /// UpdateProfile changes Name on the existing object instead of assigning User, so that
        /// path does not raise this property's notification.
        /// </summary>
        [DataMember(Name = "User", EmitDefaultValue = false)]
        public EnLogin User { 
            get
            {
                    return user;
            }
            set
            {
                user = value;
                OnPropertychnaged("User");
            }
        }
        [DataMember(Name = "UserImage", EmitDefaultValue = false)]
        public ImageSource UserImage { 
            get
            {
                return userImage;
            }
            set
            {
                userImage = value;
                OnPropertychnaged("UserImage");
            }
        }

        /// <summary>
        /// Fetches the profile for the stored login's Id and merges it into both the stored login
        /// and the bound User. If the call fails, the exception is swallowed and result stays null,
        /// so nothing is changed.
        /// </summary>
        private async void UpdateProfile()
        {
            IO.Swagger.Api.DefaultApi api = new IO.Swagger.Api.DefaultApi();
            ResultEnUser result = null;
            // Exceptions are caught inside the task, so the continuation runs after every outcome
            // and reads the captured result.
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetProfileAsync(Util.GetLogin().Id);
                }
                catch (Exception)
                {

                }
            }).ContinueWith(_re =>
            {
                // Property changes that bindings observe are pushed to the main thread here.
                Device.BeginInvokeOnMainThread(async () =>
                {

                    if (result != null && result.Data != null)
                    {
                        // Only the first entry of Data is used.
                        EnUser user = result.Data.FirstOrDefault();
                        EnLogin info = Util.GetLogin();
                        // For example, FirstName "A" and LastName "B" give the name "A B".
                        string name = user.FirstName + " " + user.LastName;
                        info.Name = name;
                        // The photo URL and image source are replaced only when the server sends a
                        // non-null image that differs from the stored one, which avoids reloading
                        // an unchanged picture.
                        if (user.Image != null && !user.Image.Equals(info.Photo))
                        {
                            info.Photo = user.Image;
                            UserImage = ImageSource.FromUri(new Uri(info.PhotoUrl));
                        }
                        User.Name = name;
                        // Writes the merged name and photo back so later Util.GetLogin calls see
                        // them.
                        Util.SetLogin(info);

                    }
                });
            });
        }

        /// <summary>
        /// Asks the API whether the stored Id and Key are still active. Only a result whose Message
        /// is exactly "Key Deactivated" logs out. Any other outcome, including a null result after
        /// a failed call, falls through to UpdateProfile.
        /// </summary>
        private async void GetIsStudentActive()
        {
            Console.WriteLine("__MY_TAG__ GetIsStudentActive");
            DefaultApi api = new DefaultApi();
            Result result = null;
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultIsStudentActiveAsync(Util.User.Id, Util.User.Key);
                }
                catch (Exception)
                {
                   
                }
            }).ContinueWith(_re =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Console.WriteLine("__MY_TAG__ result => " + Util.Serialize(result));
                    if (result != null && result.Message == "Key Deactivated")
                    {
                        // The user is logged out first, and then the root page is replaced with a
                        // fresh NavigationPage around MainPage, which discards the current
                        // navigation stack.
                        Util.Logout();
                        Application.Current.MainPage = new NavigationPage(new MainPage());
                    }
                    else
                    {
                        UpdateProfile();
                    }

                });
            });
        }
    }
}

/*
 * Drives course enrollment for one category. The constructor turns the category's courses into
 * selectable EnrollTemp rows; CourseSelected keeps SelectedCourses and Amount in step with the
 * check boxes, ApplyPromoCode fetches a coupon and sets Discount, and CheckOutCommand sends a
 * signed-in user on to payment or enrollment or parks this model for sign-up. EnrollInCourse then
 * copies the selection, discount and total into the shared Enrollment request and submits it. The
 * promo percentage and coupon id kept by ApplyPromoCode carry into later selection changes and
 * into the submitted request.
 */
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Enums;
using NORVAFEN.Helpers;
using NORVAFEN.Models;
using NORVAFEN.PopupPages;
using NORVAFEN.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NORVAFEN.ViewModels
{
    [DataContract]
    public class EnrollVM : BaseViewModel
    {
        string studyMethod;
        ObservableCollection<EnrollTemp> selectedCourses;
        double amount;
        object selectedItem;
        ObservableCollection<EnrollTemp> availableCourses;
        double discount;
        double? promoPercent;
        IO.Swagger.Model.EnCategory _category;

        bool _canApplyPromo;
        IO.Swagger.Model.EnEnroll Enrollment;
        String _promoCode;
        /// <summary>
        /// The most recently constructed model; each construction replaces it.
        /// </summary>
        public static EnrollVM Instance { get; set; }

        [DataMember(Name = "CourseSelectCommand", EmitDefaultValue = false)]
        public ICommand CourseSelectCommand { get; set; }

        [DataMember(Name = "CourseMonthSelectCommand", EmitDefaultValue = false)]
        public ICommand CourseMonthSelectCommand { get; set; }

        [DataMember(Name = "CheckOutCommand", EmitDefaultValue = false)]
        public ICommand CheckOutCommand { get; set; }

        [DataMember(Name = "ApplyPromoCodeCommand", EmitDefaultValue = false)]
        public ICommand ApplyPromoCodeCommand { get; set; }

        /// <summary>
        /// The page in front of the main NavigationPage; every alert and navigation here relies on
        /// MainPage being a NavigationPage.
        /// </summary>
        Page Page
        {
            get
            {
                return (Application.Current.MainPage as NavigationPage).CurrentPage;
            }
        }

        public EnrollVM(IO.Swagger.Model.EnCategory category)
        {
            Instance = this;
            CanApplyPromo = true;
            Category = category;
            SelectedCourses = new ObservableCollection<EnrollTemp>();
            AvailableCourses = new ObservableCollection<EnrollTemp>();
            // The request that EnrollInCourse fills; its CouponId is set by a successful promo and
            // kept until submission.
            Enrollment = new IO.Swagger.Model.EnEnroll
            {
                Courses = new List<IO.Swagger.Model.EnCourseEnroll>(),
            };
            // Each row copies price, id, title and the requested flag; a null id becomes 0 and a
            // null flag false.
            Category.Courses.ForEach((x => {
                AvailableCourses.Add(new EnrollTemp
                {
                    Amount = x.Price,
                    Id = x.Id.GetValueOrDefault(),
                    Name = x.Title,
                    IsRequestedEnroll = x.isRequestedEnroll.GetValueOrDefault(),
                });
            }));
            // Signed in with a selection: on Android the payment popup opens unless one is already
            // showing, and on iOS enrollment is sent at once with no reference. With no selection
            // an alert asks for one. Signed out, the model and category are stored in UtilHelper,
            // Enrollment is recorded as the last activity and the app restarts at the sign-up
            // page.
            CheckOutCommand = new Command(async () =>
            {
                if (Util.IsLoggedIn)
                {
                    if (SelectedCourses.Count > 0)
                    {
                        if (!UtilHelper.IsPopupExist(typeof(PaymentPopup)) && Device.RuntimePlatform == "Android")
                            await PopupNavigation.Instance.PushAsync(new PaymentPopup(this));
                        else if (Device.RuntimePlatform == "iOS")
                            EnrollInCourse(null);
                    }
                    else
                        await Page.DisplayAlert("Info", "Please select at least one course to enroll", "Ok");
                }
                else
                {
                    UtilHelper.EnrollViewModel = this;
                    UtilHelper.EnrollCategory = Category;
                    Util.SetLastActivity(ActivityType.Enrollment);
                    Application.Current.MainPage = new NavigationPage(new Pages.SignUpPage());
                }
            });

            ApplyPromoCodeCommand = new Command(() => ApplyPromoCode());

        }

        #region Bindings

        [DataMember(Name = "StudyMethod", EmitDefaultValue = false)]
        public string StudyMethod { get { return studyMethod; } set { studyMethod = value; OnPropertychnaged(nameof(StudyMethod)); } }

        [DataMember(Name = "StudyMethod", EmitDefaultValue = false)]
        public ObservableCollection<EnrollTemp> SelectedCourses { get { return selectedCourses; } set { selectedCourses = value; OnPropertychnaged(nameof(SelectedCourses)); } }

        [DataMember(Name = "AvailableCourses", EmitDefaultValue = false)]
        public ObservableCollection<EnrollTemp> AvailableCourses { get { return availableCourses; } set { availableCourses = value; OnPropertychnaged(nameof(AvailableCourses)); } }

        /// <summary>
        /// Also raises Total, since Total is derived from Amount and Discount.
        /// </summary>
        [DataMember(Name = "Amount", EmitDefaultValue = false)]
        public double Amount { get { return amount; } set { amount = value; OnPropertychnaged(nameof(Amount)); OnPropertychnaged(nameof(Total)); } }

        [DataMember(Name = "Discount", EmitDefaultValue = false)]
        public double Discount { get { return discount; } set { discount = value; OnPropertychnaged(nameof(Discount)); OnPropertychnaged(nameof(Total)); } }

        /// <summary>
        /// E.g. Amount 1500 with Discount 150 gives 1350.
        /// </summary>
        [DataMember(Name = "Total", EmitDefaultValue = false)]
        public double Total { get { return Amount - Discount; } }

        [DataMember(Name = "Text", EmitDefaultValue = false)]
        public string Text
        { 
            // Signed in on Android reads "CHECK OUT", signed in elsewhere "Enroll Now", and signed
            // out asks the user to sign up.
            get { 
                if (Util.IsLoggedIn && Device.RuntimePlatform == "Android")
                    return "CHECK OUT";
                else
                {
                    return Util.IsLoggedIn ? "Enroll Now" : "SIGN UP FOR ENROLLMENT";
                }
                }
        }

        [DataMember(Name = "SelectedItem", EmitDefaultValue = false)]
        public object SelectedItem { get { return selectedItem; } set { selectedItem = value; } }

        [DataMember(Name = "Category", EmitDefaultValue = false)]
        public IO.Swagger.Model.EnCategory Category { get { return _category; } set { _category = value; OnPropertychnaged(nameof(Category)); } }

        [DataMember(Name = "CanApplyPromo", EmitDefaultValue = false)]
        public bool CanApplyPromo { get { return _canApplyPromo; } set { _canApplyPromo = value; OnPropertychnaged(nameof(CanApplyPromo)); } }

        public String PromoCode { get { return _promoCode; } set { _promoCode = value; OnPropertychnaged(nameof(PromoCode)); } }

        #endregion

        #region Methods 

        /// <summary>
        /// Called with a row whose IsChecked has just changed; rows are matched by Id, so checking
        /// a course already selected adds nothing and unchecking an absent one removes nothing.
        /// </summary>
        public void CourseSelected(EnrollTemp obj)
        {
            if (obj == null)
                return;
            if (obj.IsChecked)
            {
                if (!SelectedCourses.Any(x => x.Id == obj.Id))
                {
                    SelectedCourses.Add(obj);

                }
            }
            else
            {
                if (SelectedCourses.Any(x => x.Id == obj.Id))
                {
                    int i = SelectedCourses.ToList().FindIndex(x => x.Id == obj.Id);
                    SelectedCourses.RemoveAt(i);

                }
            }
            // The amount is rebuilt from scratch after every change, with an unpriced course
            // counting as 0. E.g. courses at 1000 and 500 give 1500, and a 10 percent promo then
            // gives Discount 150. A fixed-value promo is not recomputed here, so its discount
            // stays as applied.
            Amount = 0;
            SelectedCourses.ToList().ForEach(x => Amount += x.Amount.GetValueOrDefault());
            if (promoPercent != null)
                Discount = (double)promoPercent * Amount / 100;
            if (SelectedCourses.Count > 0)
            {
                // Only the last selected row gets BVVisible false; earlier rows keep their value.
                SelectedCourses.LastOrDefault().BVVisible = false;
            }
        }

        /// <summary>
        /// Lets views raise change notification for any property by name, such as Text, which has
        /// no setter.
        /// </summary>
        public void Refresh(string propertyName)
        {
            OnPropertychnaged(propertyName);
        }

        /// <summary>
        /// Does nothing for an empty code. The call runs on a worker thread, and the continuation
        /// then runs on the main thread, hides the loader and reads the result.
        /// </summary>
        async void ApplyPromoCode()
        {
            if (string.IsNullOrEmpty(PromoCode))
                return;
            IO.Swagger.Model.ResultEnPromoCode result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await new IO.Swagger.Api.DefaultApi().DefaultGetPromoDetailAsync(PromoCode);

                }
                catch (Exception)
                {
                    // After a failure result stays null, so the continuation adds no second alert.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await Page.DisplayAlert("Exception", "Some Error occured", "Ok");
                    });

                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    if (result != null && result.Data != null && result.Data.Count > 0)
                    {
                        // Only the first promo returned is used. A percentage promo stores its
                        // rate so CourseSelected can rescale the discount, e.g. Value 10 on Amount
                        // 1500 gives 150; otherwise Value is a fixed amount.
                        var promo = result.Data.FirstOrDefault();
                        if (promo.IsPercent != null && (bool)promo.IsPercent)
                        {
                            promoPercent = (double)promo.Value;
                            double discount = (double)promo.Value * Amount / 100;
                            Discount = discount;
                        }
                        else
                        {
                            Discount = promo.Value.GetValueOrDefault();
                        }
                        // One promo per model: the apply command is turned off, the coupon id goes
                        // into the request and the entry is cleared.
                        CanApplyPromo = false;
                        Enrollment.CouponId = promo.Id;
                        PromoCode = null;
                        await Page.DisplayAlert("Success", "Promo applied Successfully!", "Ok");
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await Page.DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await Page.DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });

        }

        /// <summary>
        /// base64 is the payment reference, null on the iOS path. Courses are rebuilt from
        /// SelectedCourses on each call, so the current selection is what gets sent; Discount and
        /// Total are narrowed to float.
        /// </summary>
        public async void EnrollInCourse(string base64)
        {
            Enrollment.Refference = base64;
            Enrollment.StudentId = Util.GetLogin().Id;
            Enrollment.SubCategoryId = Category.Id;
            Enrollment.Discount = (float)Discount;
            Enrollment.Amount = (float)Total;
            Enrollment.Courses = new List<IO.Swagger.Model.EnCourseEnroll>();
            SelectedCourses.ToList().ForEach(x =>
            {
                Enrollment.Courses.Add(new IO.Swagger.Model.EnCourseEnroll
                {
                    Amount = (float?)x.Amount,
                    CourseId = x.Id,
                    Coursename = x.Name,
                    Month = x.Month,
                });
            });

            IO.Swagger.Model.Result result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await new IO.Swagger.Api.DefaultApi().DefaultEnrollInCoursesAsync(Enrollment);
                }
                catch (Exception)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await Page.DisplayAlert("Exception", "Some Error occured", "Ok");
                    });

                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LoaderHelper.HideLoader();
                    // The server signals success with null Data and the message "Success". The
                    // category's matching courses are then marked as requested, popups and any
                    // modal page are closed, and navigation returns to the root page.
                    if (result!=null && result.Data == null && "Success".Equals(result.Message))
                    {
                        var lst = Enrollment.Courses.Select(x=>x.CourseId).ToList();
                        lst.ToList().ForEach(i =>
                        {
                            Category.Courses.ForEach(x =>
                            {
                                if (x.Id == i)
                                    x.isRequestedEnroll = true;
                            });
                        });
                        await Page.DisplayAlert("Info", "Request submitted, Admin will approve it shortly", "Ok");
                        if(PopupNavigation.Instance.PopupStack.Count > 0)
                        await PopupNavigation.Instance.PopAllAsync();
                        if (Page.Navigation.ModalStack.Count > 0)
                            await Page.Navigation.PopModalAsync();
                        await Page.Navigation.PopToRootAsync();
                    }
                    else if(result!=null && result.Data!=null)
                    {
                        // Data is read as a JSON array and its first element is shown as the
                        // error, after which any open popups are closed.
                        var n = result.Data as JArray;
                        await Page.DisplayAlert("Error", n.First.ToString(), "Ok");
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                            await PopupNavigation.Instance.PopAllAsync();
                    }
                    else if(result!=null && !string.IsNullOrEmpty(result.Message))
                    {
                        await Page.DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await Page.DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
        #endregion
    }
}

/*
 * Loads the current user's shared lectures and shows them, opening a video for a tapped lecture.
 * The constructor makes the page its own binding context and starts the fetch without awaiting it.
 * The API call runs on a background task, and the results are then handled on the main thread: the
 * loader is hidden and either DataList is set or an alert is shown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Controls;
using NORVAFEN.Helpers;
using NORVAFEN.Utils;
using Xamarin.Forms;

namespace NORVAFEN.Pages
{
    [DataContract]
    public partial class SharedLecturesPage : ContentPage
    {
        #region Properties
        List<EnSharedLect> _dataList;
        [DataMember(Name = "DataList", EmitDefaultValue = false)]
        public List<EnSharedLect> DataList
        {
            get { return _dataList; }
            set
            {
                _dataList = value;
                // The page is its own BindingContext, so this notification makes bound views
                // refresh when the list is replaced. Adding to the existing list in place raises
                // nothing.
                OnPropertyChanged(nameof(DataList));
            }
        }
        #endregion

        #region Constructor
        public SharedLecturesPage()
        {
            InitializeComponent();
            BindingContext = this;
            // async void call, so the constructor returns before any data arrives.
            GetSharedLectures();
        }
        #endregion

        #region Events
        async void OnLectureTapped(object sender, EventArgs e)
        {
            var tappedCf = sender as CustomFrame;
            // The lecture comes from the tapped frame's BindingContext, which is the item it
            // displays.
            EnSharedLect lect = tappedCf.BindingContext as EnSharedLect;
            if (!UtilHelper.isPageAlreadyExist(typeof(VideoPage), Navigation))
            {
                // A missing VideoId is passed as 0.
                await Navigation.PushModalAsync(new VideoPage(lect.VideoUrl, lect.VideoId.GetValueOrDefault()));
            }
        }
        #endregion

        #region Methods
        private async void GetSharedLectures()
        {
            ResultEnSharedLect res = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    var api = new DefaultApi();
                    res = await api.DefaultGetShareLecturesAsync(Util.User.Id);
                }
                catch (Exception ex)
                {
                    // After an exception res stays null, so the continuation does nothing and the
                    // loader must be hidden here.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Data takes precedence over a message. A null res falls through every branch.
                    if (res != null && res.Data != null)
                    {
                        await LoaderHelper.HideLoader();
                        DataList = res.Data;
                    }
                    else if (res != null && !string.IsNullOrEmpty(res.Message))
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", res.Message, "Ok");
                    }
                    else if (res != null)
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
        #endregion
    }
}

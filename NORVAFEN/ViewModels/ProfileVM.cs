/*
 * Backs a profile-editing screen. The constructor starts loading the signed-in user's profile from
 * the API into User and Source. Picking or taking a photo turns it into a resized Base64 string
 * and puts it on User. UpdateProfile checks the fields, sends User back, and on success copies the
 * new name and image into the stored login and MainPageVM. Each network call shows the loader on
 * the current thread and hides it and reports results on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Runtime.Serialization;
using Xamarin.Forms;
using System.IO;
using Plugin.Media;
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Utils;
using NORVAFEN.Helpers;
using Plugin.Media.Abstractions;
using NORVAFEN.Interfaces;

namespace NORVAFEN.ViewModels
{
    public class ProfileVM : BaseViewModel
    {
        Page Page { get => Application.Current.MainPage; }
        INavigation Navigation { get => Pages.Home.Navigation; }
        ImageSource source;
        DefaultApi api;
        EnUser user;
        bool isImageChanged;

        /// <summary>
        /// True when any of the three required fields is null or empty, or when User itself is
        /// null.
        /// </summary>
        private bool EmptyFields => string.IsNullOrEmpty(User?.FirstName) || string.IsNullOrEmpty(User?.LastName) || string.IsNullOrEmpty(User?.PhoneNum);
        /// <summary>
        /// Requires 11 characters starting with "03". For example, "03001234567" passes and
        /// "3001234567" (10 characters) fails. A non-null User always gives a non-null result here.
        /// </summary>
        private bool? IsValidNum => User?.PhoneNum?.Length == 11 && User.PhoneNum.StartsWith("03");

        [DataMember(Name = "PictureSelectCommand", EmitDefaultValue = false)]
        public ICommand PictureSelectCommand { get; set; }
        [DataMember(Name = "UpdateCommand", EmitDefaultValue = false)]
        public ICommand UpdateCommand { get; set; }
        /// <summary>
        /// Wires the commands and starts the profile fetch without awaiting it, so User stays null
        /// until the response arrives.
        /// </summary>
        public ProfileVM()
        {
            api = new DefaultApi();
            PictureSelectCommand = new Command(SelectPicture);
            UpdateCommand = new Command(UpdateProfile);
            getProfile();
        }

        private async void SelectPicture(object obj)
        {
            // DisplayAlert returns true for the accept button ("Gallery"). The cancel button
            // ("Camera") returns false, so any non-accept answer opens the camera.
            bool result = await Page.DisplayAlert("Select", "Please Select", "Gallery", "Camera");
            if (result)
            {
                openGallery();
            }
            else
            {
                openCamera();
            }
        }
        [DataMember(Name = "Source", EmitDefaultValue = false)]
        public ImageSource Source
        {
            get { return source; }
            set { source = value; OnPropertychnaged(nameof(Source)); }
        }
        [DataMember(Name = "User", EmitDefaultValue = false)]
        public EnUser User
        {
            get { return user; }
            set { user = value; OnPropertychnaged(nameof(User)); }
        }
        public string Base64 { get; private set; }

        private async void openGallery()
        {
            await CrossMedia.Current.Initialize();
            var file = await CrossMedia.Current.PickPhotoAsync();
            // A cancelled pick gives null, and in that case nothing changes.
            if (file != null && !string.IsNullOrEmpty(file.Path))
            {
                HandleImage(file);
            }
        }

        private async void openCamera()
        {
            await CrossMedia.Current.Initialize();
            try
            {
                // AllowCropping lets the platform camera crop the shot. CustomPhotoSize 70 takes
                // effect only because PhotoSize is set to Custom.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    AllowCropping = true,
                    CustomPhotoSize = 70,
                    PhotoSize = PhotoSize.Custom
                });
                if (file != null && !string.IsNullOrEmpty(file.Path))
                {
                    HandleImage(file);
                }
            }
            catch (Exception)
            {
                DisplayAlert("Exception", "Some Error occured", "Ok");
            }
        }
        /// <summary>
        /// Runs on a worker thread. It shows the file right away, reads the rotated stream into
        /// bytes, and asks the platform IResizeImage service for a 500 by 500 target. It stores the
        /// result as Base64.
        /// </summary>
        private async void HandleImage(MediaFile file)
        {
            await Task.Run(async () =>
            {
                Source = ImageSource.FromFile(file.Path);
                Stream img = file.GetStreamWithImageRotatedForExternalStorage();
                // The file is disposed once the rotated stream has been obtained, and before that
                // stream is read.
                file.Dispose();
                byte[] bytes;
                using (var ms = new MemoryStream())
                {
                    img.CopyTo(ms);
                    bytes = ms.ToArray();
                }
                img.Dispose();
                byte[] resizedPhoto = DependencyService.Get<IResizeImage>().ResizeImage(bytes, 500, 500);
                Base64 = ConvertToBase64(resizedPhoto);
                // If the profile has not loaded yet, only Base64 and the flag are set. User then
                // arrives from getProfile without this image.
                if (user != null)
                {
                    user.Image = Base64;
                }
                // Tells UpdateProfile to push Source to MainPageVM after a successful save.
                isImageChanged = true;
            });
        }
        private string ConvertToBase64(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Reads the user id from the stored login and fetches the profile on a worker thread. The
        /// continuation runs whether or not the call threw. When it threw, result stays null, the
        /// catch has already hidden the loader and alerted, and none of the branches below run.
        /// </summary>
        private async void getProfile()
        {
            ResultEnUser result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
           {
               try
               {
                   result = await api.DefaultGetProfileAsync(Util.GetLogin().Id);


               }
               catch (Exception ex)
               {
                   Device.BeginInvokeOnMainThread(async () =>
                   {
                       await LoaderHelper.HideLoader();
                       DisplayAlert("Exception", "Some Error occured", "Ok");
                   });
               }

           }).ContinueWith((_) =>
           {
               Device.BeginInvokeOnMainThread(async () =>
               {
                   if (result != null && result.Data != null)
                   {
                       await LoaderHelper.HideLoader();
                       // Only the first record is used. An empty list leaves User null but still
                       // hides the loader.
                       User = result.Data.FirstOrDefault();
                       if (User != null)
                       {
                           // The server's Image field is a path appended to BASE_IMAGE_URL. It is
                           // then cleared, so an update without a new photo sends a null Image,
                           // while a picked photo replaces it with Base64.
                           Source = ImageSource.FromUri(new Uri(Api.Model.Constants.BASE_IMAGE_URL + User?.Image));
                           User.Image = null;
                       }
                   }
                   else if (result != null && !string.IsNullOrEmpty(result.Message))
                   {
                       await LoaderHelper.HideLoader();
                       DisplayAlert("Error", result.Message, "Ok");
                   }
                   else if (result != null)
                   {
                       await LoaderHelper.HideLoader();
                       DisplayAlert("Error", "Some error occured", "Ok");
                   }
               });
           });
        }


        /// <summary>
        /// Validation runs in order: null User, then empty fields, then number format. Each failure
        /// shows one alert and stops. IsValidNum.Value is read only after User has been checked.
        /// </summary>
        private async void UpdateProfile(object obj)
        {
            if (User==null)
            {
                return;
            }
            if (EmptyFields)
            {
                DisplayAlert("Error", "Please fill all data", "OK");
                return;
            }
            if (!IsValidNum.Value)
            {
                DisplayAlert("Error", "Please enter correct number", "OK");
                return;
            }
            Result result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultUpdateUserProfileAsync(User);
                }
                catch (Exception)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Success requires the exact message "Success". Any other non-empty message is
                    // shown to the user as the error.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        // Keeps the stored login and the main page's header name in sync,
                        // formatted as "First Last". For example, "Ann" and "Lee" become "Ann
                        // Lee".
                        var user = Util.GetLogin();
                        var name = User.FirstName + " " + User.LastName;
                        user.Name = name;
                        Util.SetLogin(user);
                        if(isImageChanged)
                        {
                            isImageChanged = false;
                            MainPageVM.Instance.UserImage = Source;
                        }
                        MainPageVM.Instance.User.Name = name;
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Info", "Success", "Ok");
                        // Leaves the profile page only after a successful save, so on failure the
                        // user stays on the page with their edits.
                        await Navigation.PopAsync();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }

        /// <summary>
        /// Moves the alert onto the main thread and does not wait for it to close, so callers go on
        /// at once. This lets it be called from worker-thread code.
        /// </summary>
        private void DisplayAlert(string title, string message, string ok)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Page.DisplayAlert(title, message, ok);
            });
        }
    }
}

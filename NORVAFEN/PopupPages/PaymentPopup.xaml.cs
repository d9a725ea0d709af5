/*
 * Shows a payment popup with the enrollment total, lets the user choose a receipt photo from the
 * gallery or the camera, previews it, and stores a resized copy as a Base64 string. The photo
 * bytes are read on a background task, passed to a platform IResizeImage service with 500 by 500,
 * and encoded. Base64 is the shared state between picking and uploading. It stays null until that
 * task finishes, so tapping upload before then shows the error alert instead of calling
 * EnrollInCourse.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using NORVAFEN.Helpers;
using NORVAFEN.Interfaces;
using NORVAFEN.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPopup : PopupPage {
        private string Base64 { get; set; }
        public EnrollVM ViewModel { get; set; }

        public PaymentPopup(EnrollVM vM) {
            InitializeComponent();
            ViewModel = vM;
            // Total is shown with its default ToString formatting.
            PriceLbl.Text = vM.Total.ToString();
        }
        async void UploadTapped(object sender, EventArgs e) {
            // Gallery is the accept button, so a true result picks from the gallery and any other
            // result opens the camera.
            if (await DisplayAlert("Select", "Please Select", "Gallery", "Camera")) {
                openGallery();
            }
            else {
                openCamera();
            }
        }
        async void openGallery() {
            await CrossMedia.Current.Initialize();
            try {
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
                if (file != null && !string.IsNullOrEmpty(file.Path)) {
                    HandleImage(file);
                }
            }
            catch (Exception) {
                await DisplayAlert("Error", "Unable to get the photo", "Ok");
            }
        }

        async void openCamera() {
            await CrossMedia.Current.Initialize();
            try {
                // With PhotoSize.Custom, CustomPhotoSize 70 scales the captured photo to 70
                // percent.
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions {
                    AllowCropping = true,
                    CustomPhotoSize = 70,
                    PhotoSize = PhotoSize.Custom,
                });
                if (file != null && !string.IsNullOrEmpty(file.Path)) {
                    HandleImage(file);
                }
            }
            catch (Exception) {
                await DisplayAlert("Error", "Unable to get the photo", "Ok");
            }
        }

        async void HandleImage(MediaFile file) {
            AttachmentImage.IsVisible = true;
            // The preview is set from the path before the file is disposed inside the task.
            AttachmentImage.Source = file.Path;
            await Task.Run(async () => {
                var originalImageStream = file.GetStreamWithImageRotatedForExternalStorage();
                file.Dispose();
                byte[] imageRawData;
                using (MemoryStream memory = new MemoryStream()) {
                    originalImageStream.CopyTo(memory);
                    imageRawData = memory.ToArray();
                }
                originalImageStream.Dispose();

                // The raw bytes are fully copied into memory before resizing, so the source stream
                // can be released first.
                byte[] resizedImageRawData = DependencyService.Get<IResizeImage>().ResizeImage(imageRawData, 500f, 500f);
                Base64 = ConvertToBase64(resizedImageRawData);
            });
        }

        async void UploadClicked(object sender, EventArgs e) {
            if (!string.IsNullOrEmpty(Base64)) {
                ViewModel.EnrollInCourse(Base64);
            }
            else {
                await DisplayAlert("Error", "Please upload receipt", "Ok");
            }
        }
        async void CancelTapped(object sender, EventArgs e) {
            // Removes the popup only if UtilHelper reports a popup of this type is present.
            if (UtilHelper.IsPopupExist(GetType())) {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
        string ConvertToBase64(byte[] bytes) {
            return Convert.ToBase64String(bytes);
        }
    }
}

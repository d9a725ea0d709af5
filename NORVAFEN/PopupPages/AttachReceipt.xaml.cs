/*
 * Presents a popup where the user picks a receipt image from the gallery or takes one with the
 * camera, previews it, and then rotates, resizes and Base64-encodes it on a background task into
 * Base64. Upload sends that string with the logged-in student's id, the course id and Code to the
 * enroll-in-course API, also off the main thread. A continuation then returns to the main thread
 * to hide the loader and report the outcome. On a "Success" message it notifies Page, broadcasts
 * "EnrollRequested" and pops every popup, so Page must be set before then.
 */
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using Plugin.Media;
using NORVAFEN.Helpers;
using NORVAFEN.Interfaces;
using NORVAFEN.Pages;
using NORVAFEN.Utils;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AttachReceipt : PopupPage
	{
        string Code;


        /// <summary>
        /// Stays null until HandleImage's background task finishes; UploadClicked ignores taps
        /// while it is null or empty.
        /// </summary>
        string Base64 { get; set; }
        EnCourse Course { get; set; }
        /// <summary>
        /// The success branch of EnrollInCourse calls RequestedEnrolled on this without a null
        /// check.
        /// </summary>
        public CoursePage Page { get; set; }
        public AttachReceipt (EnCourse course)
		{
			InitializeComponent ();
            Course = course;
            // With a null Price the label text becomes null rather than throwing.
            PriceLbl.Text = Course.Price?.ToString();
		}

        async void UploadTapped(object sender, EventArgs e)
        {
            // True means the "Gallery" button was chosen; any other answer opens the camera.
            var result = await DisplayAlert("Select", "Please Select", "Gallery", "Camera");

            if (result)
            {
                // Both pickers are async void and not awaited, so this handler returns before a
                // photo is chosen.
                openGallery();
            }
            else
            {
                openCamera();
            }
        }

        async void openGallery()
        {
            // Initialize runs outside the try, so its failures do not reach the error alert below.
            await CrossMedia.Current.Initialize();

            try
            {
                var result = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions());

                // A null result is treated as a cancelled pick and leaves the popup unchanged.
                if (result != null)
                {
                    if (string.IsNullOrEmpty(result.Path))
                    {
                        return;
                    }
                    else
                    {
                        HandleImage(result);
                    }
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Unable to get the photo", "Ok");
            }

        }

        async void openCamera()
        {
            await CrossMedia.Current.Initialize();

            try
            {
                // With PhotoSize.Custom, Plugin.Media scales the photo to CustomPhotoSize percent,
                // here 70.
                var result = await CrossMedia.Current.TakePhotoAsync(
                    new Plugin.Media.Abstractions.StoreCameraMediaOptions
                    {
                        AllowCropping = true,
                        CustomPhotoSize = 70,
                        PhotoSize = Plugin.Media.Abstractions.PhotoSize.Custom
                    });

                if (result != null)
                {
                    if (string.IsNullOrEmpty(result.Path))
                    {
                        return;
                    }
                    else
                    {
                        HandleImage(result);
                    }
                }
            }
            catch (Exception)
            {
                await DisplayAlert("Error", "Unable to get the photo", "Ok");
            }


        }

        async void HandleImage(Plugin.Media.Abstractions.MediaFile file)
        {
                // The preview is set from the file path right away, before the slower encoding
                // finishes.
                AttachmentImage.IsVisible = true;

                AttachmentImage.Source = file.Path;

                await Task.Run(async () =>
                {
                    // The rotated stream is taken before the file is disposed, and all later work
                    // reads only from that stream.
                    var imagestream = file.GetStreamWithImageRotatedForExternalStorage();

                    file.Dispose(); //dipose file.

                    byte[] imgArray;

                    using (MemoryStream memPic = new MemoryStream())
                    {
                        // stream copy.
                        imagestream.CopyTo(memPic);

                        // Byte Array.
                        imgArray = memPic.ToArray();
                    }
                    imagestream.Dispose();
                    
                    // The platform IResizeImage implementation gets the raw bytes and target
                    // bounds of 500 by 500.
                    var data = DependencyService.Get<IResizeImage>().ResizeImage(imgArray, 500, 500);

                    // Written from a background thread; an upload tapped before this line runs
                    // still sees the previous value.
                    Base64 = ConvertToBase64(data);
                });
        }


        void UploadClicked(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Base64))
            {
                EnrollInCourse();
            }
        }


        void EnrollInCourse()
        {
            DefaultApi api = new DefaultApi();
            // Shared by both lambdas: the API task writes it and the continuation reads it after
            // that task completes.
            Result result = null;

            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoaderHelper.ShowLoader();
            });

            // Not awaited, so EnrollInCourse returns at once while the request runs.
            Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultEnrollInCourseAsync(new EnEnroll
                    {
                        StudentId = Util.GetLogin().Id,
                        CourseId = Course.Id,
                        Code = Code,
                        Reference = Base64
                    });
                }
                catch (Exception e)
                {
                    // After an exception result stays null, so the continuation matches no branch
                    // and the loader is hidden only here.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();
                        await DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }

            }).ContinueWith((_re)=> 
            { 
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only the exact, case-sensitive message "Success" counts as enrolled.
                    if (result != null && !string.IsNullOrEmpty(result.Message) && result.Message.Equals("Success"))
                    {
                        Page.RequestedEnrolled();

                        await LoaderHelper.HideLoader();

                        await DisplayAlert("Info", "Your request submitted successfully!", "Ok");

                        MessagingCenter.Send<string>("EnrollRequested", "EnrollRequested");

                        // Guards PopAllAsync against an empty popup stack.
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            await PopupNavigation.Instance.PopAllAsync();
                        }
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();
                        
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();
                        
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });

            
            
        }

        async void CancelTapped(object sender, EventArgs e)
        {
            // Removes this popup only when a popup of this type is on the stack.
            if (UtilHelper.IsPopupExist(this.GetType()))
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }

        string ConvertToBase64(byte[] bytes)
        {
            // For example, the bytes 1, 2, 3 encode to "AQID".
            string base64String = Convert.ToBase64String(bytes);

            return base64String;
        }
    }
}

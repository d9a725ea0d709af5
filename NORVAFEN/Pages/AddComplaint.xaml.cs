/*
 * Lets a student fill in a complaint form, optionally attach a photo, and submit it through the
 * generated API client. The page is its own binding context, so the XAML reads and writes
 * Complaint, Prioritiy, Source and the two commands directly. Choosing a priority label maps it
 * back to its numeric key on Complaint. Choosing a photo shows a preview right away and, on a
 * background thread, stores a resized base64 copy in Complaint.Attachment. OnSave checks the
 * required fields in a fixed order, then SaveComplaint posts the complaint behind a loader and
 * either reports the server's message or pops the page on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IO.Swagger;
using IO.Swagger.Api;
using NORVAFEN.Utils;
using System.Threading.Tasks;
using NORVAFEN.Helpers;
using Plugin.Media;
using System.IO;
using Plugin.Media.Abstractions;
using NORVAFEN.Interfaces;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using IO.Swagger.Model;

namespace NORVAFEN.Pages
{
    [DataContract]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddComplaint : ContentPage
    {
        /// <summary>
        /// Holds the chosen label text, such as "Normal", not the numeric key sent to the server.
        /// </summary>
        private string _prioritiy;
        private ImageSource source;

        [DataMember(Name = "Priorities", EmitDefaultValue = false)]
        public IDictionary<int, string> Priorities { get; set; }

        [DataMember(Name = "Prioritiy", EmitDefaultValue = false)]
        public string Prioritiy
        {
            get
            {
                return _prioritiy;
            }
            set
            {
                _prioritiy = value;
                OnPropertyChanged();
                // A null or empty label leaves Complaint.Priority at its previous value.
                if (!string.IsNullOrEmpty(_prioritiy))
                {
                    // Reverse lookup from label to key, so "High" becomes 3; First throws if no
                    // entry has that label.
                    Complaint.Priority = Priorities.Where(x => x.Value == _prioritiy).First().Key;
                }
            }
        }

        [DataMember(Name = "Source", EmitDefaultValue = false)]
        public ImageSource Source
        {
            get { return source; }
            set
            {
                source = value;
                OnPropertyChanged();
                // SourceAvailable has no setter and is derived from Source, so its change is
                // raised here to refresh bindings that depend on it.
                OnPropertyChanged("SourceAvailable");
            }
        }

        [DataMember(Name = "Complaint", EmitDefaultValue = false)]
        public EnComplaint Complaint { get; set; }

        [DataMember(Name = "SourceAvailable", EmitDefaultValue = false)]
        public bool SourceAvailable
        {
            get
            {
                return Source != null;
            }
        }


        [DataMember(Name = "PriorityValues", EmitDefaultValue = false)]
        public List<string> PriorityValues
        {
            get
            {
                // Builds a new list on every read, in the dictionary's enumeration order.
                return Priorities.Values.ToList();
            }
        }

        [DataMember(Name = "UploadAttachmentCommand", EmitDefaultValue = false)]
        public ICommand UploadAttachmentCommand { get; set; }

        [DataMember(Name = "SaveCommand", EmitDefaultValue = false)]
        public ICommand SaveCommand { get; set; }

        public AddComplaint()
        {
            InitializeComponent();
            // These keys 1 to 3 are the values written to Complaint.Priority.
            Priorities = new Dictionary<int, string>();
            Priorities.Add(1, "Low");
            Priorities.Add(2, "Normal");
            Priorities.Add(3, "High");
            UploadAttachmentCommand = new Command(OnUploadAttachment);
            SaveCommand = new Command(OnSave);
            // Date is taken when the page is created, not when it is saved; Util.User must be
            // non-null here or reading Id throws.
            Complaint = new EnComplaint() { Date = DateTime.Now, StudentId = Util.User.Id,Status=0 };
            // Set last, so bindings that read PriorityValues find Priorities already filled.
            BindingContext = this;
        }

        private async void OnSave(object obj)
        {
            // Stops at the first missing field, so only one message is shown per tap. The priority
            // check uses the selected label rather than Complaint.Priority.
            if (string.IsNullOrEmpty(Complaint.Subject))
            {
                await DisplayAlert("Info", "Please enter complaint subject", "Ok");
                return;
            }
            else if (string.IsNullOrEmpty(Complaint.Department))
            {
                await DisplayAlert("Info", "Please select department", "Ok");
                return;
            }
            else if (string.IsNullOrEmpty(Prioritiy))
            {
                await DisplayAlert("Info", "Please select priority", "Ok");
                return;
            }
            else if (string.IsNullOrEmpty(Complaint.Description))
            {
                await DisplayAlert("Info", "Please enter description", "Ok");
                return;
            }

            SaveComplaint();
        }

        private async void OnUploadAttachment(object obj)
        {
            // DisplayAlert returns true for the accept button ("Gallery") and false for the cancel
            // button ("Camera").
            if (await DisplayAlert("Select", "Please Select", "Gallery", "Camera"))
            {
                openGallery();
            }
            else
            {
                openCamera();
            }
        }

        private async void openGallery()
        {
            await CrossMedia.Current.Initialize();
            var file = await CrossMedia.Current.PickPhotoAsync();

            // A cancelled pick yields no file, and the form is left unchanged.
            if (file != null && !string.IsNullOrEmpty(file.Path))
            {
                HandleImage(file);
            }
            return;
        }

        private async void openCamera()
        {
            await CrossMedia.Current.Initialize();

            try
            {
                // With PhotoSize.Custom, CustomPhotoSize scales the captured photo to 70 percent
                // of its full size.
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    AllowCropping = true,
                    CustomPhotoSize = 70,
                    PhotoSize = PhotoSize.Custom
                });

                if (file != null && !string.IsNullOrEmpty(file.Path))
                {
                    HandleImage(file);
                }
                return;
            }
            catch (Exception ex)
            {
                // Any capture failure only shows a generic alert, and the current attachment stays
                // as it was.
                await DisplayAlert("Exception", "Some Error occured", "Ok");
            }
        }

        private async void HandleImage(MediaFile file)
        {
            await Task.Run(async () =>
            {
                // This code runs inside Task.Run, so the preview, which raises bound property
                // changes, is marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() => this.Source = ImageSource.FromFile(file.Path));
                // The rotated stream is taken before the file is disposed, because the MediaFile
                // cannot be read after Dispose.
                System.IO.Stream stream = file.GetStreamWithImageRotatedForExternalStorage();
                file.Dispose();
                byte[] bytes;
                using (stream)
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    bytes = ms.ToArray();
                }
                // Resizes through the platform's IResizeImage implementation, passing 500 by 500
                // as the target size.
                bytes = DependencyService.Get<IResizeImage>().ResizeImage(bytes, 500, 500);
                // Attachment is filled only when this work finishes; a save that runs before then
                // sends whatever Attachment held already.
                Complaint.Attachment = ConvertToBase64(bytes);
            });
        }
        string ConvertToBase64(byte[] bytes)
        {
            return System.Convert.ToBase64String(bytes);
        }

        private async void SaveComplaint()
        {
            // Shared by both lambdas below. It stays null if the API call throws.
            Result result = null;
            await LoaderHelper.ShowLoader();
            await Task.Run(async () =>
            {
                try
                {
                    result = await new DefaultApi().DefaultComplaintSaveAsync(Complaint);
                }
                catch (Exception ex)
                {
                    // On failure this hides the loader and shows the alert. The continuation also
                    // runs, but it shows nothing further because result is null.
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
                    await LoaderHelper.HideLoader();
                    // Success is decided only by an exact "Success" message; on success the page
                    // is popped off the navigation stack.
                    if (result != null && result.Message == "Success")
                    {
                        await DisplayAlert("Info", "Complaint added successfully!", "Ok");
                        await Navigation.PopAsync();
                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        // Covers a response whose message is empty.
                        await DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
    }
}

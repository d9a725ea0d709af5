/*
 * A chat cell for an incoming attachment; tapping its image opens the attachment URL in a modal
 * ImageViewPage unless one is already on the modal stack.
 */
using System;
using System.Linq;
using IO.Swagger.Model;
using NORVAFEN.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingAttachment : Controls.DefaultViewCell
    {
        INavigation Navigation => Application.Current.MainPage.Navigation;
        /// <summary>
        /// This is checked before each push so that repeated taps don't stack several image pages;
        /// it matches the exact type only.
        /// </summary>
        bool isPageExist => Navigation.ModalStack.ToList().Any(x => x.GetType() == typeof(ImageViewPage));

        public IncomingAttachment()
        {
            InitializeComponent();
        }
        private async void ImageTapped(object sender, EventArgs e)
        {
            // The tapped Image's binding context is read as the chat message, and the Uri
            // constructor expects its AttachmentUrl to be absolute.
            var message = (sender as Image).BindingContext as EnChatMessage;


            if (!isPageExist)
                await Navigation.PushModalAsync(new ImageViewPage(ImageSource.FromUri(new Uri(message.AttachmentUrl))));

        }
    }
}

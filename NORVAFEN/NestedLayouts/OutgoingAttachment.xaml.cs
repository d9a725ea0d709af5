/*
 * A view cell whose image tap opens the bound message's attachment URL in a modal ImageViewPage,
 * unless one is already on the modal stack.
 */
using System;
using System.Linq;
using NORVAFEN.Pages;
using IO.Swagger.Model;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.NestedLayouts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutgoingAttachment : NORVAFEN.Controls.DefaultViewCell
    {
        INavigation Navigation => Application.Current.MainPage.Navigation;
        /// <summary>
        /// Checked before each push, so repeated taps don't open a second viewer.
        /// </summary>
        bool isPageExist => Navigation.ModalStack.ToList().Any(x => x.GetType() == typeof(ImageViewPage));

        public OutgoingAttachment()
        {
            InitializeComponent();
        }
        async void ImageTapped(object sender, EventArgs e)
        {
            
            var image = (Image)sender;
            var message = image.BindingContext as EnChatMessage;
            if (!isPageExist)
            {
                // AttachmentUrl must be an absolute URI.
                await Navigation.PushModalAsync(new ImageViewPage(ImageSource.FromUri(new Uri(message.AttachmentUrl))));
            }
        }
    }
}    

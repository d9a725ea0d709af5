using System;
using System.Linq;
using NORVAFEN.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebDocumentViewer : ContentPage
    {
        public WebDocumentViewer(string url, string actualName)
        {
            InitializeComponent();
            docName.Text = actualName;
            webView.Source = GetDocumentUrl(url);
        }

        /// <summary>
        /// Gets the document URL.
        /// </summary>
        /// <returns>The document URL.</returns>
        /// <param name="url">URL.</param>
        private WebViewSource GetDocumentUrl(string url)
        {
            var extension = url.Split('.').Last();
            if (extension == "png" || extension == "jpg" || extension == "jpeg")
            {
                return url;
            }
            else
            {
                return "https://docs.google.com/gview?embedded=true&url=" + url;
            }
        }

        /// <summary>
        /// Backs the clicked.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void BackClicked(object sender, EventArgs e)
        {
            if (Navigation.ModalStack.Count > 0)
            {
                Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Hides the loader once the page has navigated.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private async void OnPageNavigated(object sender, WebNavigatedEventArgs e)
        {
            await LoaderHelper.HideLoader();
        }
    }
}

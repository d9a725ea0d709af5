/*
 * A popup page that shows a message and a data string, bound to itself so its XAML can read the
 * properties and two commands. Copy puts Data on the clipboard; Done closes the popup, then pops a
 * page from the supplied navigation stack.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.Serialization;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [DataContract]
    public partial class AlertPopup : PopupPage
    {
        [DataMember(Name = "Message", EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(Name = "Data", EmitDefaultValue = false)]
        public string Data { get; set; }
        [DataMember(Name = "CopyCommand", EmitDefaultValue = false)]
        public ICommand CopyCommand { get; set; }
        [DataMember(Name = "DoneCommand", EmitDefaultValue = false)]
        public ICommand DoneCommand { get; set; }
        INavigation Navigation;

        /// <summary>
        /// Leaves the commands and navigation unset.
        /// </summary>
        public AlertPopup()
        {
            InitializeComponent();
        }

        public AlertPopup(string msg , string data, INavigation navigation)
        {
            Message = msg;
            Data = data;
            InitializeComponent();
            CopyCommand = new Command(OnCopy);
            DoneCommand = new Command(OnDone);
            Navigation = navigation;
            // Set last, so bindings see the commands and navigation already assigned.
            this.BindingContext = this;
        }

        private async void OnDone(object obj)
        {
            await PopupNavigation.Instance.PopAsync();
            // Runs after the popup closes, removing the page beneath it.
            await Navigation.PopAsync();
        }

        private async void OnCopy(object obj)
        {
            await Clipboard.SetTextAsync(Data);
        }
    }
}

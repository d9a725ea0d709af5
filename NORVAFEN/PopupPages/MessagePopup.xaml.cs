/*
 * Popup page that acts as its own binding context, showing a key string with commands to copy it
 * to the clipboard and to close the popup. Copying sets a flag whose setter refreshes the button
 * label; closing removes the page only when the helper reports a popup of this type.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Input;
using Rg.Plugins.Popup.Pages;
using NORVAFEN.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    [DataContract]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePopup : PopupPage
    {
        /// <summary>
        /// Starts false, so the label reads Copy until the first copy.
        /// </summary>
        private bool _isCopied;

        [DataMember(Name = "CloseCommand", EmitDefaultValue = false)]
        public ICommand CloseCommand { get; set; }

        [DataMember(Name = "Key", EmitDefaultValue = false)]
        public string Key { get; set; }

        [DataMember(Name = "CopyTxt", EmitDefaultValue = false)]
        public string CopyTxt => IsCopied ? "Copied!" : "Copy";

        [DataMember(Name = "CopyKeyCommand", EmitDefaultValue = false)]
        public ICommand CopyKeyCommand { get; set; }

        [DataMember(Name = "IsCopied", EmitDefaultValue = false)]
        public bool IsCopied
        {
            get => _isCopied;
            set
            {
                _isCopied = value;
                // CopyTxt is computed and raises no notification itself, so bindings see the new
                // label only through this call.
                OnPropertyChanged(nameof(CopyTxt));
            }
        }

        public MessagePopup()
        {
            InitializeComponent();

            CloseCommand = new Command(OnClose);
            CopyKeyCommand = new Command(OnKeyCopy);
            Key = "123-1o2093-000123-1o2093-000123-1o2093-000";
            // Set after the commands and Key are assigned, since those properties raise no change
            // notification for bindings.
            BindingContext = this;
        }

        private async void OnKeyCopy(object obj)
        {
            await Clipboard.SetTextAsync(Key);
            // Later copies still write to the clipboard but skip the setter, so the label stays
            // Copied! without another notification.
            if (!IsCopied)
            {
                IsCopied = true;
            }
        }

        private async void OnClose(object obj)
        {
            // A second close after removal does nothing when the helper no longer reports this
            // popup type.
            if (UtilHelper.IsPopupExist(GetType()))
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
    }
}

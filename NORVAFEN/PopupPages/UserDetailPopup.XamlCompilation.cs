using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class UserDetailPopup : PopupPage
    {
    }
}

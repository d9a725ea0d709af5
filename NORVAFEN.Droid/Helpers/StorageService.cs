/*
 * Reads and writes one string under the key "item1" in the private "USER_DATA" shared preferences.
 * SaveData always stores the same fixed text. GetData returns null until SaveData has run once.
 */
using System.Text;

using Android.Content;
using Android.OS;
using NORVAFEN.Interfaces;
using NORVAFEN.Droid.Helpers;
using Xamarin.Forms.Internals;

namespace NORVAFEN.Droid.Helpers
{
    [Preserve(AllMembers = true)]
    public class StorageService : NORVAFEN.Interfaces.IStorage
    {
        public StorageService()
        {
        }

        public string GetData()
        {
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("USER_DATA", FileCreationMode.Private);
            return prefs.GetString("item1", null);
        }

        public void SaveData()
        {
            ISharedPreferences prefs = Android.App.Application.Context.GetSharedPreferences("USER_DATA", FileCreationMode.Private);
            ISharedPreferencesEditor prefEditor = prefs.Edit();
            prefEditor.PutString("item1", "Steak");
            // Apply updates the in-memory preferences at once and writes them to disk in the
            // background.
            prefEditor.Apply();
        }
    }
}

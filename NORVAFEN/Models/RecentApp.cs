/*
 * Records a recently used app by its package name and a numeric timestamp.
 */
using Xamarin.Forms;
using NORVAFEN.Enums;

namespace NORVAFEN.Models
{
    public class RecentApp
    {
        public RecentApp()
        {
        }

        #region -- Public Properties --

        public string PackageName { get; set; }

        public long TimeStamp { get; set; }

        #endregion
    }
}

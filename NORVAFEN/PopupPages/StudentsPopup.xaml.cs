/*
 * Shows a searchable popup list of EnTeacher items and hands the one the user picks back to the
 * owning assign-course page. The full list passed to the constructor is kept unchanged, and each
 * search rebuilds the bound Students collection from it. Picking an item writes it to
 * Page.Student, so Page must be set before a selection happens. Both picking and cancelling close
 * the popup stack.
 */
using IO.Swagger.Model;
using NORVAFEN.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NORVAFEN.PopupPages
{
    [DataContract]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentsPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ObservableCollection<EnTeacher> _students;
        /// <summary>
        /// Unfiltered source list, so each search starts from every item rather than from the last
        /// filtered result.
        /// </summary>
        private List<EnTeacher> students;

        [DataMember(Name = "Students", EmitDefaultValue = false)]
        public ObservableCollection<EnTeacher> Students
        {
            get { return _students; }
            set
            {
                _students = value;
                // A null property name tells bindings that all properties changed, so the list
                // re-reads the replaced collection.
                OnPropertyChanged(null);
            }
        }

        public Pages.AssignCoursePage Page { get; set; }

        public StudentsPopup(List<EnTeacher> students)
        {
            InitializeComponent();
            this.students = students;
            Students = new ObservableCollection<EnTeacher>(students);
            BindingContext = this;
        }

        private void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var searchTxt = e.NewTextValue;

                if (string.IsNullOrEmpty(searchTxt))
                {
                    Students = new ObservableCollection<EnTeacher>(students);
                    return;
                }

                // Case-insensitive substring match, so typing "an" keeps "Dana".
                Students = new ObservableCollection<EnTeacher>(students.Where(x => x.Name.ToLower().Contains(searchTxt.ToLower())));
            });
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).IsEnabled = false;
            // Clearing SelectedItem below raises this event again with null, and this check ends
            // that second call.
            if (e.SelectedItem == null)
                return;

            var selectedItem = e.SelectedItem as EnTeacher;
            ((ListView)sender).SelectedItem = null;

            if (selectedItem != null)
            {
                Page.Student = selectedItem;
            }
            await LoaderHelper.ClearPopupStack();
        }

        private async void CancelTapped(object sender, EventArgs e)
        {
            await LoaderHelper.ClearPopupStack();
        }
    }
}

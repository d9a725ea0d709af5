/*
 * Shows a searchable list of students and opens a chat with the one that is tapped. The
 * constructor starts a background fetch that shows a loader, calls the API and then, on the main
 * thread, keeps the full result in a private list and a copy in the bound collection. Search text
 * raised through SearchBarTextChanged filters that full list into a new bound collection, so
 * searching before the fetch completes changes nothing. Tapping a row builds a login record from
 * it and opens or returns to a chat page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORVAFEN.Interfaces;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using NORVAFEN.Controls;
using System.Threading.Tasks;
using NORVAFEN.Utils;
using NORVAFEN.Models;
using Xamarin.Forms;
using IO.Swagger.Model;
using IO.Swagger.Api;
using NORVAFEN.Helpers;
namespace NORVAFEN.Pages
{
	[DataContract]
    public partial class AddInChatPage : ContentPage, ISearchPage
	{
		private ObservableCollection<EnTeacher> _students;

		[DataMember(Name = "Students", EmitDefaultValue = false)]
		public ObservableCollection<EnTeacher> Students
		{
			get { return _students; }
			set
			{
				_students = value;
				// Each search replaces the whole collection, so this notification is what makes
				// the bindings show the new one.
				OnPropertyChanged("Students");
			}
		}

		/// <summary>
		/// Holds the unfiltered fetch result and stays null until a fetch returns data.
		/// </summary>
		private List<EnTeacher> students;
		public AddInChatPage()
		{
			InitializeComponent();

			this.SearchBarTextChanged += HandleSearchBarTextChanged;
			this.BindingContext = this;
			// The constructor does not wait for this, so the page appears before the data arrives.
			Task.Run(async() =>
			{
				await getStudents();
			});
		}


		public event EventHandler<string> SearchBarTextChanged;

		public void OnSearchBarTextChanged(string text)
		{
			var handler = SearchBarTextChanged;
			handler?.Invoke(this, text);
		}


		public void HandleSearchBarTextChanged(object sender, string searchBarText)
		{
			if (students != null)
			{
				// Lowering both sides makes the match case-insensitive, so "ann" matches "Joanne",
				// and empty text keeps every name.
				Students = new ObservableCollection<EnTeacher>(students.Where(x => x.Name.ToLower().Contains(searchBarText.ToLower())).ToList());
			}
		}

		async void AddTapped(object sender, EventArgs e)
		{
			var view = sender as GradientLayout;
			await view.FadeTo(0.5, 100, Easing.Linear);
			await view.FadeTo(1, 100, Easing.Linear);
		}

		async void AddPersonTapped(object sender, SelectedItemChangedEventArgs e)
		{
			((ListView)sender).SelectedItem = null;
			if (e.SelectedItem == null)
				return;

			var selectedStudent = e.SelectedItem as EnTeacher;


			var login = new EnLogin
			{
				Name = selectedStudent.Name,
				Id = selectedStudent.Id,
				Photo = selectedStudent.Photo,
			};

			if (!UtilHelper.isPageAlreadyExist(typeof(ChatPage), Navigation))
            {
				await Navigation.PushAsync(new ChatPage(login));
            }
			else
            {
				// An existing chat page is reused rather than stacked again, and the new login is
				// not passed to it.
				UtilHelper.MoveToPage(typeof(ChatPage), Navigation);
            }
		}

		private async Task getStudents()
		{
			ResultEnTeacher result = null;
			DefaultApi _api = new DefaultApi();
			await LoaderHelper.ShowLoader();
			await Task.Run(async () =>
			{
				try
				{
					result = await _api.DefaultGetAllStudentsAsync();

				}
				catch (Exception e)
				{
					
					// After a failure the result stays null, so the continuation below shows
					// nothing more.
					Device.BeginInvokeOnMainThread(async () =>
					{
						await LoaderHelper.HideLoader();
						await DisplayAlert("Exception", "Some Error occured", "Ok");
					});
				}
			}).ContinueWith(_re =>
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					
					// A non-null result falls into one of three cases: data is shown, the server
					// message is shown, or a generic error is shown.
					if (result != null && result.Data != null)
					{
						await LoaderHelper.HideLoader();
						students = result.Data;
						Students = new ObservableCollection<EnTeacher>(result.Data);
					}
					else if (result != null && !string.IsNullOrEmpty(result.Message))
					{
						await LoaderHelper.HideLoader();
						await DisplayAlert("Error", result.Message, "Ok");
					}
					else if (result != null)
					{
						await LoaderHelper.HideLoader();
						await DisplayAlert("Error", "Some error occured", "Ok");
					}

				});
			});
		}

		private int getSelectedIndex()
		{
			// FindIndex returns -1 when no match is found, and the same holds for the lookup by id
			// below.
			return Students.ToList().FindIndex(x => x.IsSelected);
		}

		private int getIndex(int id)
		{
			return Students.ToList().FindIndex(x => x.Id == id);
		}

	}
}

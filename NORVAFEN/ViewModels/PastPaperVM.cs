/*
 * Backs a folder-browsing screen: it loads a top-level folder list on construction, then fetches
 * the child entries of whichever folder is opened and tracks how far down the user has gone in
 * Depth. Each fetched child is tagged with the depth it was loaded at and kept in AllSubFolders,
 * so going back rebuilds the visible SubFolders list from memory instead of calling the API again.
 * Entries that are not folders open in a modal document viewer. API calls run on a background
 * task, and results, alerts and loader changes are sent back to the main thread.
 */
using IO.Swagger.Api;
using IO.Swagger.Model;
using NORVAFEN.Helpers;
using NORVAFEN.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NORVAFEN.ViewModels
{
    /// <summary>
    /// Members are marked for DataContract serialization; EmitDefaultValue false leaves null
    /// commands, null lists and a false IsMainFolder out of the output.
    /// </summary>
    [DataContract]
    public class PastPaperVM : BaseViewModel
    {
        #region Data Members
        string backText;
        #endregion

        #region Properties
        [DataMember(Name = "BackCommand", EmitDefaultValue = false)]
        public ICommand BackCommand { get; set; }

        [DataMember(Name = "LoadMoreCommand", EmitDefaultValue = false)]
        public ICommand LoadMoreCommand { get; set; }

        [DataMember(Name = "LoadMoreFolderCommand", EmitDefaultValue = false)]
        public ICommand LoadMoreFolderCommand { get; set; }

        [DataMember(Name = "BackText", EmitDefaultValue = false)]
        public string BackText
        {
            get
            {
                return backText;
            }
            set
            {
                backText = value;
                OnPropertychnaged("BackText");
            }
        }

        /// <summary>
        /// This is computed from Depth and has no setter, so it never raises its own change; the
        /// loaders and BackCommand raise IsMainFolder by name after Depth changes or data arrives.
        /// </summary>
        [DataMember(Name = "IsMainFolder", EmitDefaultValue = false)]
        public bool IsMainFolder
        {
            get
            {
                return Depth == 0;
            }
        }
        DefaultApi api;
        ObservableCollection<Tblddl> folders;
        [DataMember(Name = "Folders", EmitDefaultValue = false)]
        public ObservableCollection<Tblddl> Folders
        {
            get
            {
                return folders;
            }
            set
            {
                folders = value;
                OnPropertychnaged("Folders");
            }
        }

        /// <summary>
        /// Alerts and modal navigation go through whatever page is the application's main page at
        /// the moment of the call.
        /// </summary>
        Page Page
        {
            get
            {
                return Application.Current.MainPage;
            }
        }

        ObservableCollection<TbFolder> subFolders;
        [DataMember(Name = "SubFolders", EmitDefaultValue = false)]
        public ObservableCollection<TbFolder> SubFolders
        {
            get
            {
                return subFolders;
            }
            set
            {
                subFolders = value;
                OnPropertychnaged("SubFolders");
            }
        }


        /// <summary>
        /// This holds every child entry loaded along the current path, each tagged with the Depth
        /// it was loaded at, so each open level can be restored.
        /// </summary>
        List<TbFolder> AllSubFolders { get; set; }

        public int Depth { get; set; }
        #endregion



        #region Constructor
        public PastPaperVM()
        {
            // api
            api = new DefaultApi();
            // GetFolders returns at once and fills Folders later on the main thread, so starting
            // it before AllSubFolders exists is harmless.
            GetFolders();
            AllSubFolders = new List<TbFolder>();
            LoadMoreCommand = new Command((obj) =>
            {
                var model = obj as Tblddl;
                BackText = model.Name;
                GetMore(model.Id);
            });

            // For example, at Depth 2, going back sets Depth to 1 and drops the entries tagged 2.
            // SubFolders is then rebuilt from the entries tagged 1. Going back again drops
            // everything, and IsMainFolder becomes true.
            BackCommand = new Command(() =>
            {
                Depth--;
                AllSubFolders.RemoveAll(x => x.Depth > Depth);
                OnPropertychnaged("IsMainFolder");
                // At depth 0 the view uses Folders, so SubFolders keeps its last contents rather
                // than being rebuilt.
                if (Depth != 0)
                {
                    SubFolders = GetSubFolder();
                }

            });
            LoadMoreFolderCommand = new Command(async (obj) =>
            {
                var model = obj as TbFolder;
                // Only the exact string folder drills down; any other Type is opened as a document
                // from its FileUrl.
                if (model.Type == "folder")
                {
                    BackText = model.Name;
                    GetMore(model.Id);
                }
                else
                {
                    // The viewer opens only when no modal page is on the stack, so a second tap
                    // while a viewer is open does not push another.
                    if (Page.Navigation.ModalStack.Count == 0)
                    { await LoaderHelper.ShowLoader(); await Page.Navigation.PushModalAsync(new WebDocumentViewer(model.FileUrl, model.Name)); }
                }
            });
        }
        #endregion

        #region Methods


        void GetFolders()
        {
            ResultTblddl result = null;
            LoaderHelper.ShowLoader();

            // The API call runs off the UI thread, and result is captured by the closure so the
            // continuation can read it.
            Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultGetFoldersAsync();
                }
                catch
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        await LoaderHelper.HideLoader();

                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }
            }).ContinueWith((_re) =>
            {
                // The continuation runs whether or not the call threw. After an exception, result
                // is still null, so no branch fires and the catch block's alert is the only one
                // shown.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result != null && result.Data != null)
                    {
                        Folders = new ObservableCollection<Tblddl>(result.Data);
                        OnPropertychnaged("IsMainFolder");
                        await LoaderHelper.HideLoader();

                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();

                        DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();

                        DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });


        }
        /// <summary>
        /// Being async void, this lets callers show an alert without awaiting it.
        /// </summary>
        async void DisplayAlert(string title, string message, string cancel)
        {
            await Page.DisplayAlert(title, message, cancel);
        }
        void GetMore(int? id)
        {
            ResultTbFolder result = null;
            // Depth rises as soon as the request starts, whatever its outcome. The children are
            // tagged with whatever Depth holds when the continuation runs.
            Depth++;
            LoaderHelper.ShowLoader();
            Task.Run(async () =>
            {
                try
                {
                    result = await api.DefaultFolderDetailAsync(id);
                }
                catch
                {

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await LoaderHelper.HideLoader();

                        DisplayAlert("Exception", "Some Error occured", "Ok");
                    });
                }

            }).ContinueWith((_re) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (result != null && result.Data != null)
                    {
                        // SubFolders shows only this level, while AllSubFolders gathers every
                        // level so BackCommand can restore the parent's list.
                        SubFolders = new ObservableCollection<TbFolder>(result.Data);
                        result.Data.ForEach((x) =>
                        {
                            x.Depth = Depth;
                            AllSubFolders.Add(x);
                        });
                        OnPropertychnaged("IsMainFolder");
                        await LoaderHelper.HideLoader();

                    }
                    else if (result != null && !string.IsNullOrEmpty(result.Message))
                    {
                        await LoaderHelper.HideLoader();

                        DisplayAlert("Error", result.Message, "Ok");
                    }
                    else if (result != null)
                    {
                        await LoaderHelper.HideLoader();

                        DisplayAlert("Error", "Some error occured", "Ok");
                    }
                });
            });
        }
        ObservableCollection<TbFolder> GetSubFolder()
        {
            // This rebuilds the current level from the cache. For example, after backing out to
            // Depth 1, only the entries tagged 1 are returned.
            return new ObservableCollection<TbFolder>(AllSubFolders.Where(x => x.Depth == Depth));
        }
        #endregion
    }
}

/*
 * Backs a student's worry list page. It fills an observable WorryList from a per-user cache entry
 * keyed "MyWorry", or from the school service when the cache has nothing and the device is online.
 * The constructor starts an unawaited load. The template command rotates the display template and
 * reloads, and the refresh command always fetches from the service and rewrites the cache. IsBusy
 * keeps LoadData runs from overlapping, and IsThereData is recomputed after each load or refresh
 * from whether WorryList has items.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Plugin.Connectivity;
using Prism.Commands;
using Syncfusion.XForms.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.MyWorry
{
    public class MyWorryPageViewModel : StudentViewModelBase
    {
        private string _ItemTemplate;
        /// <summary>
        /// Holds the raw result of the most recent GetWorryList call; it is replaced on each fetch
        /// and copied into WorryList.
        /// </summary>
        private System.Collections.Generic.IEnumerable<WorryList> WorryListData;        
        public MyWorryPageViewModel(MasterPageViewModel masterVM) :  base(masterVM)
        {
            InitiatePage();
        }
        /// <summary>
        /// Called from the constructor without awaiting, so construction finishes before the data
        /// arrives and the page first shows an empty list.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "MyWorryPageViewModel";

            IsThereData = false;
            IsRefreshing = false;
            ItemTemplate = "Template1";

            // WorryList must be non-null before LoadData runs, because LoadData reads
            // WorryList.Count before anything else.
            WorryList = new ObservableCollection<WorryList>();
            WorryListData = new List<WorryList>();
            
            await LoadData();
        }
        #region Properties
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        #endregion
        #region Commands
        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1, Template2, Template3 and back to Template1, and leaves any other value
        /// unchanged. When items are already loaded, LoadData skips fetching, so those items keep
        /// the ItemTemplate they were given earlier.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
        {
            if (ItemTemplate == "Template1")
            {
                ItemTemplate = "Template2";
            }
            else if(ItemTemplate == "Template2")
            {
                ItemTemplate = "Template3";
            }
            else if(ItemTemplate == "Template3")
            {
                ItemTemplate = "Template1";
            }
            await LoadData();
        }
        #endregion        
        #region Data
        ObservableCollection<WorryList> _WorryList;
        public ObservableCollection<WorryList> WorryList { get => _WorryList; set => SetProperty(ref _WorryList, value); }

        private async Task LoadData()
        {
            // A call made while another load is running returns at once and changes no flags.
            if (!IsBusy) 
            {
                IsBusy = true;
                // Data is only loaded into an empty list; a populated list is kept as is and only
                // IsThereData is recalculated.
                if (WorryList.Count <= 0)
                {
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {                        
                        // On a cache hit the items are copied as stored, and ItemTemplate is not
                        // reassigned here.
                        ObservableCollection<WorryList> cacheItems = await cache.GetObject<ObservableCollection<WorryList>>("MyWorry");
                        if (cacheItems != null)
                        {
                            WorryList = new ObservableCollection<WorryList>();
                            foreach (WorryList item in cacheItems)
                            {
                                WorryList.Add(item);
                            }
                        }
                        else
                        {
                            // When offline with no cached entry, WorryList stays empty, and the
                            // check below then removes the cache entry.
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                WorryListData = await ss.GetWorryList();
                                WorryList = new System.Collections.ObjectModel.ObservableCollection<WorryList>();
                                foreach (WorryList item in WorryListData)
                                {
                                    item.ItemTemplate = ItemTemplate;
                                    WorryList.Add(item);
                                }
                            }
                            // Only a non-empty result is written, so an empty service reply never
                            // becomes a cached entry.
                            if (WorryList.Count > 0)
                            {
                                await cache.InsertObject("MyWorry", WorryList);
                                await cache.Flush();
                            }
                        }

                        if (WorryList.Count <= 0)
                        {
                            await cache.RemoveObject("MyWorry");
                            await cache.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        await cache.RemoveObject("MyWorry");
                        await cache.Flush();
                    }
                }
                if (WorryList == null)
                    WorryList = new ObservableCollection<WorryList>();

                if (WorryList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;
                // Clearing IsBusy here reopens the guard for the next LoadData call.
                IsBusy = false;
            }            
        }
        #endregion
        #region RefreshCmd
        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }
        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        /// <summary>
        /// Unlike LoadData, this skips both the cache read and the IsBusy guard. When offline it
        /// leaves WorryList untouched and only resets IsRefreshing.
        /// </summary>
        private async void ExecuteRefresCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    WorryListData = await ss.GetWorryList();
                    WorryList = new ObservableCollection<WorryList>();                    
                    foreach (WorryList item in WorryListData)
                    {
                        item.ItemTemplate = ItemTemplate;
                        WorryList.Add(item);
                    }
                    // The fetched list is cached even when it is empty, whereas LoadData removes
                    // the entry in that case.
                    await cache.InsertObject("MyWorry", WorryList);
                    await cache.Flush();
                }
                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                IsRefreshing = false;
                await cache.RemoveObject("MyWorry");
                await cache.Flush();
            }
            if (WorryList == null)
            {
                WorryList = new ObservableCollection<WorryList>();
            }

            // Recomputed on every path, so an offline refresh still reports whether the existing
            // items are present.
            if (WorryList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }
        #endregion

    }
}

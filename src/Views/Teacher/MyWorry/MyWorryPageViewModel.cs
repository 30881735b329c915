/*
 * Holds the worry list for a teacher page. The constructor sets defaults and starts a first load.
 * LoadData and the refresh command fetch the list through a school service chosen from the master
 * view model's student setting. Both copy each item into WorryList and stamp it with the current
 * ItemTemplate name, which a template selector can use to pick a layout. IsThereData records
 * whether any items ended up in the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using Prism.Commands;
using Xamarin.Forms;
using System.Threading.Tasks;

using MELVILIN.Services;
using MELVILIN.Views.Teacher.TeacherMaster;
using MELVILIN.InfraStructure;

namespace MELVILIN.Views.Teacher.MyWorry
{
    public class MyWorryPageViewModel : TeacherViewModelBase
    {
        public MyWorryPageViewModel(TeacherMasterPageViewModel masterVM):base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before the first load
            // finishes. WorryList is assigned before the first await, so bindings start with an
            // empty collection.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            this.Title = "MyWorryPageViewModel";
            IsThereData = false;
            IsRefreshing = false;
            // Starts the cycle used by ExecuteChangeListDispayCmd; the value must be one of the
            // three names the selector recognises.
            ItemTemplate = "Template1";
            WorryList = new ObservableCollection<WorryList>();
            WorryListData = new List<WorryList>();
            await LoadData();
        }

        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }


        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ??
            (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Rotates Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left unchanged. LoadData only refetches when WorryList is empty, so items already
        /// present keep the name they were stamped with.
        /// </summary>
        async void ExecuteChangeListDispayCmd()
        {
            if(ItemTemplate == "Template1")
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


        /// <summary>
        /// Raw service result, read only by the loops that copy it into WorryList.
        /// </summary>
        private IEnumerable<WorryList> WorryListData;
        private ObservableCollection<WorryList> _WorryList;
        public ObservableCollection<WorryList> WorryList { get { return _WorryList; } set { SetProperty(ref _WorryList, value); } }
        private async Task LoadData()
        {
            // A call made while another load holds IsBusy returns without doing anything.
            if (IsBusy==false)
            {
                IsBusy = true;
                // A list that already has items is kept as it is, and only IsThereData is
                // recomputed.
                if (WorryList.Count <= 0)
                {
                    try
                    {
                        // With no connection nothing is fetched and the current list stays.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            WorryListData = await ss.GetWorryList();

                            // The property is replaced with a new collection instead of being
                            // cleared; the setter tells the bound view.
                            WorryList = new ObservableCollection<WorryList>();
                            foreach (var item in WorryListData)
                            {
                                item.ItemTemplate = ItemTemplate;
                                WorryList.Add(item);
                            }

                        }
                    }
                    catch (Exception)
                    {

                    }

                }

                // Makes sure the view always has a collection to bind to, even if the property was
                // set to null.
                if (WorryList == null)
                    WorryList = new ObservableCollection<WorryList>();

                if (WorryList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;

                // This is reached on every path inside the guard, because the catch swallows
                // service failures.
                IsBusy = false;
            }
            
        }

        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }


        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd =>
            _RefreshCmd ??
            (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, this refetches whatever the list holds and ignores IsBusy.
        /// </summary>
        async void ExecuteRefresCmd()
        {
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    WorryListData = await ss.GetWorryList();

                    WorryList = new ObservableCollection<WorryList>();
                    foreach (var item in WorryListData)
                    {
                        item.ItemTemplate = ItemTemplate;
                        WorryList.Add(item);
                    }

                }
                IsRefreshing = false;
            }
            catch (Exception)
            {

                // IsRefreshing is reset on both success and failure, so the refresh indicator
                // bound to it stops either way.
                IsRefreshing = false;
            }

            // After a failure or with no connection, the previous list is kept; this only replaces
            // a null one.
            if (WorryList == null)
            {
                WorryList = new ObservableCollection<WorryList>();
            }

            if (WorryList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }


    }
}

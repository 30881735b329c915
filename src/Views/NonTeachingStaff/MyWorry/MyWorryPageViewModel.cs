/*
 * Backs a page that lists worries fetched from a school service chosen by the master page's
 * student setting. Construction starts an unawaited load. LoadData fetches only while the shown
 * collection is empty, while the refresh command fetches again whenever internet is available.
 * Both paths stamp the current ItemTemplate name on every fetched item before adding it, and set
 * IsThereData from the resulting count. The display command rotates ItemTemplate through three
 * names and then calls LoadData.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.MyWorry
{
    public class MyWorryPageViewModel : NonTeachingStaffViewModelBase
    {
        string _ItemTemplate;
        /// <summary>
        /// Raw result of the last fetch; its items are copied into WorryList after each is stamped
        /// with ItemTemplate.
        /// </summary>
        IEnumerable<WorryList> WorryListData;

        DelegateCommand _ChangeListDisplayCmd;

        public MyWorryPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Called from the constructor without being awaited, so the constructor returns while the
        /// first fetch may still be running; the defaults below give bindings an empty state in the
        /// meantime.
        /// </summary>
        private async void InitiatePage()
        {

            Title = "MyWorryPageViewModel";
            IsThereData = false;
            IsRefreshing = false;
            ItemTemplate = "Template1";
            WorryList = new ObservableCollection<WorryList>();
            WorryListData = new List<WorryList>();
            await LoadData();
        }

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }


        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));


        /// <summary>
        /// Rotates Template1 to Template2, Template2 to Template3, and Template3 back to Template1;
        /// any other value is left unchanged.
        /// </summary>
        async void ExecuteChangeListDispayCmd()
        {

            if (ItemTemplate == "Template1")
            {
                ItemTemplate = "Template2";
            }
            else if (ItemTemplate == "Template2")
            {
                ItemTemplate = "Template3";
            }
            else if (ItemTemplate == "Template3")
            {
                ItemTemplate = "Template1";
            }

            // LoadData fetches only when WorryList is empty, so while items are shown this call
            // only recomputes IsThereData.
            await LoadData();
        }

        public ObservableCollection<WorryList> WorryList { get; set; }

      

        /// <summary>
        /// The IsBusy check makes overlapping calls return at once without doing anything. No fetch
        /// happens without internet, and any exception from the fetch is swallowed, leaving
        /// WorryList as it was. IsThereData then follows whatever WorryList holds, e.g. 0 items
        /// gives false.
        /// </summary>
        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                if (WorryList.Count <= 0)
                {
                    try
                    {
                        if(Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            WorryListData = await ss.GetWorryList();


                            // WorryList has an auto-property setter with no change notification,
                            // so the view is told of this new collection once it is filled.
                            WorryList = new ObservableCollection<WorryList>();

                            foreach (WorryList data in WorryListData)
                            {
                                // Each item carries the page's current template name, so a
                                // per-item template choice follows ItemTemplate.
                                data.ItemTemplate = ItemTemplate;
                                WorryList.Add(data);
                            }
                            RaisePropertyChanged("WorryList");
                        }

                    }
                    catch (Exception)
                    {
                    }

                }


                if (WorryList == null) WorryList = new ObservableCollection<WorryList>();
                if (WorryList?.Count > 0) IsThereData = true;
                else IsThereData = false;
                IsBusy = false;

            }

        }

        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set
            {
                SetProperty(ref _IsRefreshing, value);
            }
        }


        DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd =>
            _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, this ignores IsBusy and the current item count and replaces the
        /// collection whenever internet is available; offline, the existing items stay.
        /// </summary>
        async void ExecuteRefresCmd()
        {
            try
            {
                IsRefreshing = true;
                if(Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    WorryListData = await ss.GetWorryList();



                    WorryList = new ObservableCollection<WorryList>();

                    foreach (WorryList data in WorryListData)
                    {
                        data.ItemTemplate = ItemTemplate;
                        WorryList.Add(data);
                    }
                    RaisePropertyChanged("WorryList");
                }

            
                IsRefreshing = false;
            }
            catch (Exception)
            {
                // Reset here as well, so the refresh indicator stops when the fetch throws.
                IsRefreshing = false;
            }

            if (WorryList == null)
            {
                WorryList = new ObservableCollection<WorryList>();
            }

            if (WorryList?.Count > 0) IsThereData = true;
            else IsThereData = false;


        }
    }
}

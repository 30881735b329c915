/*
 * Shows a student's personal and parent information, reading it from a per-user cache or, when the
 * cache has none, from the school service. Construction starts an initial load without awaiting
 * it. LoadData fills PersonalInfoList and then sets studentPersonalInfo, ParentInfoList and the
 * two availability flags from the first record. The refresh command skips the cache read, asks the
 * service directly and writes the result back to the cache. Both paths share the cache key
 * "PersonalInfo" and the same fields, and switching the list template reloads through LoadData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Prism.Commands;
using Prism.Navigation;

namespace MELVILIN.Views.StudentV2.PersonalInfo
{
    public class PersonalInfoPageViewModel : StudentViewModelBase
    {
        private string _ItemTemplate;
        private bool _IsThereParentData;
        /// <summary>
        /// Holds the last raw result from the service; it is copied into PersonalInfoList before
        /// the page uses it.
        /// </summary>
        IEnumerable<StudentInformation> PersonalInfoData;
        private DelegateCommand _ChangeListDisplayCmd;
        private StudentInformation _studentPersonalInfo;
        private bool _IsRefreshing;
        private DelegateCommand _RefreshCmd;
        
     

        public PersonalInfoPageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before loading finishes, and
            // any exception thrown outside LoadData's try block is not seen here.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "PersonalInfoPageViewModel";
            IsThereData = false;
            IsThereParentData = false;
            IsRefreshing= false;
            ItemTemplate = "Template1";

            // These empty collections must exist before LoadData runs, because its Count checks on
            // PersonalInfoList do not guard against null.
            PersonalInfoList = new ObservableCollection<StudentInformation>();
            PersonalInfoData = new List<StudentInformation>();
            ParentInfoList = new ObservableCollection<StudentParentInformation>();



            await LoadData();
        }

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

       

        public bool IsThereParentData
        {
            get { return _IsThereParentData; }
            set { SetProperty(ref _IsThereParentData, value); }
        }

        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles the template name, so "Template3" becomes "Template1". Any other value is left
        /// unchanged. After the change the data is reloaded, which takes it from the cache whenever
        /// a cached entry exists.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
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
            await LoadData();
        }

        public ObservableCollection<StudentInformation> PersonalInfoList { get; set; }
        ObservableCollection<StudentParentInformation> _ParentInfoList;
        public ObservableCollection<StudentParentInformation> ParentInfoList { get => _ParentInfoList; set => SetProperty(ref _ParentInfoList, value); }

        public StudentInformation studentPersonalInfo
        {
            get { return _studentPersonalInfo; }
            set { SetProperty(ref _studentPersonalInfo, value); }
        }

        private async Task LoadData()
        {

            // IsBusy prevents a second load from overlapping one already running. A call made
            // while a load is busy does nothing.
            if (IsBusy == false)
            {
                IsBusy = true;
                // The cache is scoped by the user's login name, so each user's "PersonalInfo"
                // entry is kept separate.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                try
                {
                    
                    ObservableCollection<StudentInformation> cacheItems =await cache.GetObject<ObservableCollection<StudentInformation>>("PersonalInfo");
                    // A cached entry wins, and the service is not contacted at all. Only a missing
                    // entry leads to a network request.
                    if (cacheItems != null)
                    {
                        PersonalInfoList = new ObservableCollection<StudentInformation>();
                        foreach (StudentInformation item in cacheItems)
                        {
                            PersonalInfoList.Add(item);
                        }
                    }
                    else
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            PersonalInfoData = await ss.GetStudentInformation();
                            PersonalInfoList = new ObservableCollection<StudentInformation>();
                            foreach (StudentInformation item in PersonalInfoData)
                            {
                                PersonalInfoList.Add(item);
                            }
                            
                        }

                        // Only a non-empty result is cached, so an empty reply will not block a
                        // later fetch.
                        if (PersonalInfoList.Count > 0)
                        {
                            await cache.InsertObject<ObservableCollection<StudentInformation>>("PersonalInfo", PersonalInfoList);
                            await cache.Flush();
                        }
                    }

                    // An empty list, whether cached or freshly fetched with no network, clears the
                    // stored entry so the next load tries the service again.
                    if (PersonalInfoList.Count <= 0)
                    {
                        await cache.RemoveObject("PersonalInfo");
                        await cache.Flush();
                    }
                }
                catch (Exception)
                {
                }

                if (PersonalInfoList?.Count > 0)
                {
                    IsThereData = true;
                    // Only the first record is shown. Its parent list is copied into a fresh
                    // collection, and IsThereParentData tells whether it had any entries.
                    studentPersonalInfo = PersonalInfoList[0];
                    ParentInfoList = new ObservableCollection<StudentParentInformation>();
                    foreach (var item in PersonalInfoList[0].StudentParentInformationList)
                    {
                        ParentInfoList.Add(item);
                    }
                    if (ParentInfoList.Count > 0)
                        IsThereParentData = true;
                    else
                    {
                        IsThereParentData = false; 
                    }
                        
                }
                else
                {
                    IsThereData = false;
                }

                // IsBusy is reset only on this path, after the catch. An exception thrown in the
                // block after the catch would leave it set and block every later load.
                IsBusy = false;
            }
        }

        #region Refresh circle
        public bool IsRefreshing
        {
            get => _IsRefreshing;
            set => SetProperty(ref _IsRefreshing, value);
        }

        public DelegateCommand RefreshCmd =>
            _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, this ignores IsBusy and the cached entry, and always asks the service
        /// when a connection is available.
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
                    PersonalInfoData = await ss.GetStudentInformation();
                    PersonalInfoList = new ObservableCollection<StudentInformation>();
                    foreach (StudentInformation item in PersonalInfoData)
                    {
                        PersonalInfoList.Add(item);
                    }

                    // The cache is overwritten even when the reply is empty, unlike in LoadData.
                    await cache.InsertObject<ObservableCollection<StudentInformation>>("PersonalInfo", PersonalInfoList);
                    await cache.Flush();
                }

                // With no connection, the list from the previous load is kept and the flags are
                // recalculated from it.
                if (PersonalInfoList?.Count > 0)
                {
                    IsThereData = true;
                    studentPersonalInfo = PersonalInfoList[0];
                    ParentInfoList = new ObservableCollection<StudentParentInformation>();
                    foreach (var item in PersonalInfoList[0].StudentParentInformationList)
                    {
                        ParentInfoList.Add(item);
                    }
                    if (ParentInfoList.Count > 0)
                        IsThereParentData = true;
                    else
                    {
                        IsThereParentData = false;
                    }
                   
                }
                else
                {
                    IsThereData = false;
                }

                IsRefreshing = false;
            }
            catch (Exception)
            {
                IsRefreshing = false;
                await cache.RemoveObject("PersonalInfo");
                await cache.Flush();
            }

            // Guarantees a non-null list after a failure, so the availability flag below is set
            // against an actual collection.
            if (PersonalInfoList == null)
            {
                PersonalInfoList = new ObservableCollection<StudentInformation>();
            }

            if (PersonalInfoList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }

        #endregion
        
    }
}

/*
 * Loads a staff member's personal information for display, reading a per-user cache entry named
 * "TeacherPersonalInfo" first and fetching from the school service when the cache is empty and the
 * device is online. Construction starts the first load. One command cycles the item template name
 * and reloads. A refresh command skips the cache read, fetches when online, then rewrites or
 * clears the cache entry. Every path ends by setting IsThereData and, when items exist, exposing
 * the first item as studentPersonalInfo.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.InfraStructure.V2;
using Prism.Navigation;
using Prism.Services;
using MELVILIN.InfraStructure;
using Prism.Commands;
using System.Collections.ObjectModel;
using MELVILIN.Models;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;

namespace MELVILIN.Views.NonTeachingStaff.PersonalInfo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalInfoPage: ContentView
    {
    }

    public class PersonalInfoPageViewModel: NonTeachingStaffViewModelBase
    {
        public PersonalInfoPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before loading finishes and
            // the caller cannot observe its completion.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "PersonalInfoPageViewModel";
            IsThereData = false;
            IsThereParentData = false;
            IsRefreshing = false;
            // Starting value of the three-name cycle used by ExecuteChangeListDispayCmd.
            ItemTemplate = "Template1";

            // Starts with an empty list, so LoadData's Count checks work even when there is no
            // cache entry and no connection.
            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
            PersonalInfoData = new List<StaffPersonalInformation>();

            await LoadData();
        }

        #region ItemTemplate
        string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        bool _IsThereParentData;
        public bool IsThereParentData
        {
            get { return _IsThereParentData; }
            set { SetProperty(ref _IsThereParentData, value); }
        }
        #endregion

        #region ChangeListDisplayCmd
        DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
       
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left unchanged, but data is still reloaded.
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
            // LoadData reads the cache first, so this usually redisplays cached items rather than
            // fetching.
            await LoadData();
        }
        #endregion

        #region LoadData

        /// <summary>
        /// A plain auto-property: assigning a new collection raises no property-change notification
        /// from this class.
        /// </summary>
        public ObservableCollection<StaffPersonalInformation> PersonalInfoList { get; set; }
        public ObservableCollection<StaffPersonalInformation> ParentInfoList { get; set; }
        IEnumerable<StaffPersonalInformation> PersonalInfoData;

        StaffPersonalInformation _studentPersonalInfo;
        public StaffPersonalInformation studentPersonalInfo
        {
            get { return _studentPersonalInfo; }
            set { SetProperty(ref _studentPersonalInfo, value); }
        }
        /// <summary>
        /// While IsBusy is set, further calls return at once and are not queued. Non-empty fetched
        /// results are cached; an empty list or any exception removes the cache entry.
        /// </summary>
        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // The cache is keyed by the user's login name, so each user has a separate stored
                // list.
                var cache = new MELVILIN.InfraStructure.Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                try
                {
                    // A null result means no entry exists, which leads to the service fetch.
                    var cacheItems = await cache.GetObject<ObservableCollection<StaffPersonalInformation>>("TeacherPersonalInfo");

                    if (cacheItems != null)
                    {
                        PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
                        foreach (StaffPersonalInformation item in cacheItems)
                        {
                            PersonalInfoList.Add(item);
                        }
                    }
                    else
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            PersonalInfoData = await ss.GetStaffInformation();

                            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
                            foreach (StaffPersonalInformation item in PersonalInfoData)
                            {
                                PersonalInfoList.Add(item);
                            }

                            // Empty results are not cached, so the next load tries the service
                            // again.
                            if (PersonalInfoList.Count > 0)
                            {
                                await cache.InsertObject("TeacherPersonalInfo", PersonalInfoList);
                                await cache.Flush();
                            }
                        }
                    }

                    // Covers a stored empty list and the offline case where the list stays empty;
                    // removing the entry forces a fetch next time.
                    if (PersonalInfoList.Count <= 0)
                    {
                        await cache.RemoveObject("TeacherPersonalInfo");
                        await cache.Flush();
                    }

                }
                catch (Exception e1)
                {
                    // The exception is swallowed. Clearing the entry means later loads do not keep
                    // reading data that may be bad.
                    await cache.RemoveObject("TeacherPersonalInfo");
                    await cache.Flush();
                }

                // With a null list, ?. gives a null Count and the comparison is false, so
                // IsThereData becomes false.
                if (PersonalInfoList?.Count > 0)
                {
                    IsThereData = true;
                    studentPersonalInfo = PersonalInfoList[0];
                }
                else
                {
                    IsThereData = false;
                }
                    
                IsBusy = false;
            }

        }
        #endregion

        #region RefreshCmd
        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }
        DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, this never reads the cache. When offline, it keeps the current list
        /// and, if that list is not empty, writes it back to the cache.
        /// </summary>
        async void ExecuteRefresCmd()
        {           
            var cache = new MELVILIN.InfraStructure.Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    PersonalInfoData = await ss.GetStaffInformation();

                    PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
                    foreach (StaffPersonalInformation item in PersonalInfoData)
                    {
                        PersonalInfoList.Add(item);
                    }
                }
                if (PersonalInfoList?.Count > 0)
                {
                    IsThereData = true;
                    studentPersonalInfo = PersonalInfoList[0];

                    // Overwrites the cache with the fresh list so later LoadData calls serve it.
                    await cache.InsertObject("TeacherPersonalInfo", PersonalInfoList);
                    await cache.Flush();
                }
                else
                {
                    IsThereData = false;
                    await cache.RemoveObject("TeacherPersonalInfo");
                    await cache.Flush();
                }
                    
                IsRefreshing = false;

            }
            catch (Exception e1)
            {
                IsRefreshing = false;

                await cache.RemoveObject("TeacherPersonalInfo");
                await cache.Flush();
            }
            // Ensures a non-null list after the catch path.
            if (PersonalInfoList == null)
                PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();

            // Recomputes IsThereData because the catch path does not set it.
            if (PersonalInfoList?.Count > 0) IsThereData = true; else IsThereData = false;
        }
        #endregion
    }
}

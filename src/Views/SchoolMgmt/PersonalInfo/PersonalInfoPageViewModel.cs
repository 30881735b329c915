/*
 * View model for a teacher's personal information page. It fills PersonalInfoList from a per-user
 * cache entry named "TeacherPersonalInfo" and calls the school service only when that entry is
 * missing and the device is online. It then exposes the first record as studentPersonalInfo.
 * Construction runs InitiatePage, which sets defaults and calls LoadData. RefreshCmd skips the
 * cache read and refetches, while ChangeListDisplayCmd rotates the template and calls LoadData
 * again. An empty result or an exception removes the cache entry, so the next load asks the
 * service again.
 */
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using MELVILIN.InfraStructure;

namespace MELVILIN.Views.SchoolMgmt.PersonalInfo
{
    public partial class PersonalInfoPage : ContentView
    {
    }

    public class PersonalInfoPageViewModel : SchoolMgmtViewModelBase
    {
        string _ItemTemplate;
        bool _IsThereParentData;
        IEnumerable<StaffPersonalInformation> PersonalInfoData;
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
        /// <summary>
        /// Create the Command (delegate) implementation
        /// </summary>
        DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// Shortcut to the Command (delegate) implementation getter
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Rotates Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left as it is. The reload that follows normally reads the cached list, so a template
        /// change seldom reaches the network.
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
            await LoadData();
        }
        public ObservableCollection<StaffPersonalInformation> PersonalInfoList { get; set; }
        public ObservableCollection<StaffPersonalInformation> ParentInfoList { get; set; }
        StaffPersonalInformation _studentPersonalInfo;
        public StaffPersonalInformation studentPersonalInfo
        {
            get { return _studentPersonalInfo; }
            set
            {
                SetProperty(ref _studentPersonalInfo, value);
            }
        }

        /// <summary>
        /// InitiatePage is async void, so the constructor returns before any data is loaded, and
        /// exceptions thrown after its first await are not seen here.
        /// </summary>
        public PersonalInfoPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        async void InitiatePage()
        {
            Title = "PersonalInfoPageViewModel";
            IsThereData = false;
            IsThereParentData = false;
            IsRefreshing = false;

            // Gives the rotation in ExecuteChangeListDispayCmd a known starting value; without it
            // none of the three branches would match.
            ItemTemplate = "Template1";
            // Form Data
            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
            PersonalInfoData = new List<StaffPersonalInformation>();
            await LoadData();
        }

        async Task LoadData()
        {
            // A call made while a load is already running returns at once and does nothing; IsBusy
            // is cleared only at the end of this block.
            if (!IsBusy)
            {
                IsBusy = true;

                // The cache is keyed by the user's login name, so each user's stored list is kept
                // apart.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    ObservableCollection<StaffPersonalInformation> cacheItems = await cache.GetObject<ObservableCollection<StaffPersonalInformation>>("TeacherPersonalInfo");
                    // On a cache hit the items are copied into a new collection and the service is
                    // not called.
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
                        // Offline with no cached entry, PersonalInfoList keeps its previous
                        // contents, such as the empty list from InitiatePage.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            PersonalInfoData = await ss.GetStaffInformation();
                            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
                            foreach (StaffPersonalInformation item in PersonalInfoData)
                            {
                                PersonalInfoList.Add(item);
                            }
                            // Only a non-empty result is written to the cache, so an empty reply
                            // is never stored.
                            if (PersonalInfoList.Count > 0)
                            {
                                await cache.InsertObject("TeacherPersonalInfo", PersonalInfoList);
                                await cache.Flush();
                            }
                        }
                    }
                    // This runs after either branch, so an empty list from the cache or the
                    // service removes the entry.
                    if (PersonalInfoList.Count <= 0)
                    {
                        // When there is no data , it should remove the cache.
                        await cache.RemoveObject("TeacherPersonalInfo");
                        await cache.Flush();
                    }
                }
                catch (Exception)
                {
                    // Any exception is swallowed after the entry is removed, which makes the next
                    // load go back to the service.
                    await cache.RemoveObject("TeacherPersonalInfo");
                    await cache.Flush();
                }

                // The null-conditional check treats a null list as empty. When the list is empty,
                // studentPersonalInfo keeps its previous value and only IsThereData changes.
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

        /// <summary>
        /// Refresh Data
        /// </summary>
        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        /// <summary>
        /// Unlike LoadData, this skips the IsBusy guard and the cache read. When offline it keeps
        /// the current list and caches it again if it is not empty.
        /// </summary>
        async void ExecuteRefresCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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
                    // The stored entry is overwritten with the whole current list, so the cache
                    // matches what is on screen.
                    await cache.InsertObject("TeacherPersonalInfo", PersonalInfoList);
                    await cache.Flush();
                }
                else
                {
                    IsThereData = false;
                    await cache.RemoveObject("TeacherPersonalInfo");
                    await cache.Flush();
                }

                // IsRefreshing is cleared on both the success and the exception path so the
                // refresh indicator stops either way.
                IsRefreshing = false;
            }
            catch (Exception)
            {
                IsRefreshing = false;
                await cache.RemoveObject("TeacherPersonalInfo");
                await cache.Flush();
            }

            // Makes the list non-null after a failure and recomputes IsThereData from it, so the
            // flag matches the list whichever path ran.
            if (PersonalInfoList == null) PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
            if (PersonalInfoList?.Count > 0) IsThereData = true; else IsThereData = false;
        }
    }
}

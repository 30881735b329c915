/*
 * Supplies a teacher's personal-information view with staff records, reading a cache entry kept
 * per login name before asking the school service. Construction starts the first load. A refresh
 * command goes to the service whenever the device is online and then writes or clears that cache
 * entry. A display command steps through three template names and loads again. IsThereData and
 * studentPersonalInfo are recomputed from PersonalInfoList after each load or refresh.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.PersonalInfo
{
    public class PersonalInfoPageViewModel : TeacherViewModelBase
    {

        public PersonalInfoPageViewModel(MELVILIN.Views.Teacher.TeacherMaster.TeacherMasterPageViewModel masterVM) : base(masterVM)
        {

           
            // InitiatePage is async void, so the constructor returns before the first load
            // finishes.
            InitiatePage();


        }
        private async void InitiatePage()
        {
            Title = "PersonalInfoPageViewModel";
            IsThereData = false;
            IsThereParentData = false;
           
        
            IsRefreshing = false;
            // "Template1" is the start of the cycle that ExecuteChangeListDispayCmd steps through.
            ItemTemplate = "Template1";
        
            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
      
     
            PersonalInfoData = new List<StaffPersonalInformation>();      

            await LoadData();

           
        }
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
        IEnumerable<StaffPersonalInformation> PersonalInfoData;
        DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left as it is.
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
            // The reload usually reads the cache entry, so after a template change the list comes
            // from the cache rather than the service.
            await LoadData();

        }
  
        public ObservableCollection<StaffPersonalInformation> PersonalInfoList { get; set; }
        public ObservableCollection<StaffPersonalInformation> ParentInfoList { get; set; }

        StaffPersonalInformation _studentPersonalInfo;
        public StaffPersonalInformation studentPersonalInfo
        {
            get { return _studentPersonalInfo; }
            set { SetProperty(ref _studentPersonalInfo, value); }
        }
        /// <summary>
        /// If IsBusy is already true the call does nothing. A non-null cache entry always wins over
        /// the service, which is called only when there is no entry and the device is online.
        /// </summary>
        private async Task LoadData()
        {

            if (!IsBusy)
            {
                
                IsBusy = true;
               // The cache is keyed by the user's login name, so each signed-in user has a
               // separate "TeacherPersonalInfo" entry.
               Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
            
                    // Retrieve cached data
                    var cacheItems = await cache.GetObject<ObservableCollection<StaffPersonalInformation>>("TeacherPersonalInfo");

                    // A cached collection is used as it is, even when it is empty. The empty case
                    // is then caught by the cleanup below.
                    if (cacheItems != null)
                    {
                        {
                            // Use Cached Data
                            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
                            foreach (StaffPersonalInformation item in cacheItems)
                            {
                                PersonalInfoList.Add(item);
                            }
                        }
                    }
                    else
                    {
                        
                        // When offline with no cache entry, PersonalInfoList keeps the empty
                        // collection set in InitiatePage, or the list from the previous load.
                        if (MELVILIN.InfraStructure.Utilities.DoIHaveInternet())
                        {
                            //Load from cloud

                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);




                            PersonalInfoData = await ss.GetStaffInformation();


                            PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
                            foreach (StaffPersonalInformation item in PersonalInfoData)
                            {
                                PersonalInfoList.Add(item);
                            }

                            // cache data

                            if (PersonalInfoList.Count > 0)
                            {
                                // Only non-empty results are stored, so an empty service reply
                                // never creates a cache entry.
                                await cache.InsertObject<ObservableCollection<StaffPersonalInformation>>("TeacherPersonalInfo", PersonalInfoList);
                                await cache.Flush();
                            }


                        }
                    }

                    // Cleaunup cache if no items
                    if (!(PersonalInfoList.Count > 0))
                    {
                        // Removing the entry here means an empty cached collection is not read
                        // again on the next load.
                        await cache.RemoveObject("TeacherPersonalInfo");
                        await cache.Flush();
                    }


                }
                catch (Exception)
                {

                    // Cleaunup cache on exceptions
                    await cache.RemoveObject("TeacherPersonalInfo");
                    await cache.Flush();
                }


                // The null-conditional check treats a null list as empty, so IsThereData becomes
                // false.
                if (PersonalInfoList?.Count > 0)
                {
                    IsThereData = true;
                    // Only the first record is shown as the single detail item.
                    studentPersonalInfo = PersonalInfoList[0];
                }
                else
                {
                    IsThereData = false;
                }


                IsBusy = false;
            }
        }
        bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }
        DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
       
        /// <summary>
        /// Unlike LoadData, there is no IsBusy guard and the cache is never read. IsRefreshing is
        /// set to false on both the success path and the failure path.
        /// </summary>
        private async void ExecuteRefresCmd()
        {

            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsRefreshing = true;

                // When offline, the list from the last load or refresh stays in place, and below
                // it is written back to the cache if it is non-empty.
                if (MELVILIN.InfraStructure.Utilities.DoIHaveInternet())
                {
                    //Load from cloud

                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);




                        PersonalInfoData = await ss.GetStaffInformation();

                  
                    //Prepare for local cache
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
                    // Writing the cache again keeps the next LoadData consistent with what this
                    // refresh shows.
                    await cache.InsertObject<ObservableCollection<StaffPersonalInformation>>("TeacherPersonalInfo", PersonalInfoList);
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
            catch (Exception)
            {
                // Any failure in the fetch or the cache write drops the cache entry.
                // PersonalInfoList keeps whatever it held when the failure happened.
                IsRefreshing = false;

                // Cleaunup cache on exceptions
                await cache.RemoveObject("TeacherPersonalInfo");
                await cache.Flush();
            }
           
          
            // Makes sure the list is never null and recomputes IsThereData, including after the
            // failure path, which does not set it.
            if (PersonalInfoList == null) PersonalInfoList = new ObservableCollection<StaffPersonalInformation>();
            if (PersonalInfoList?.Count > 0) IsThereData = true; else IsThereData = false;
            
        }
       
    }
}

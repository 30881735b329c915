/*
 * Loads a selected student's information records for a parent's page and shows the first record
 * and its parent list. The user can cycle between three display templates and pull to refresh.
 * LoadData first reads a per-user cache keyed by "PersonalInfo" plus the student's civil ID, asks
 * the school service only when that misses and the device is online, and stores non-empty results
 * back. The refresh command skips the cache read, fetches from the service when online and
 * overwrites the entry. Both paths finish by deriving IsThereData, studentPersonalInfo,
 * ParentInfoList and IsThereParentData from the first record.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MELVILIN.Views.Parent.PersonalInfo
{
   public class PersonalInfoPageViewModel : MELVILIN.InfraStructure.V2.ParentViewModelBase
    {
        private string _ItemTemplate;
        private bool _IsThereParentData;
        /// <summary>
        /// Raw service result, used only as the source that is copied item by item into
        /// PersonalInfoList.
        /// </summary>
        private IEnumerable<StudentInformation> PersonalInfoData;


        /// <summary>
        /// InitiatePage is async void, so the constructor returns before the first load finishes
        /// and bindings first see the defaults it sets.
        /// </summary>
        public PersonalInfoPageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Defaults are set before the await so the view binds to empty collections and Template1
        /// while data is loading.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "PersonalInfoPageViewModel";
            IsThereData = false;
            IsThereParentData = false;
            IsRefreshing = false;
            ItemTemplate = "Template1";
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



        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd
            => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left as it is. The reload that follows usually comes from the cache, because LoadData
        /// reads the cache first.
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




        /// <summary>
        /// A plain auto-property, so assigning a new collection raises no change notification,
        /// unlike ParentInfoList below.
        /// </summary>
        public ObservableCollection<StudentInformation> PersonalInfoList { get; set; }
        ObservableCollection<StudentParentInformation> _ParentInfoList;
        public ObservableCollection<StudentParentInformation> ParentInfoList { get { return _ParentInfoList; } set { SetProperty(ref _ParentInfoList, value); } }


        #region Properties
        private StudentInformation _studentPersonalInfo;
        public StudentInformation studentPersonalInfo
        {
            get { return _studentPersonalInfo; }
            set { SetProperty(ref _studentPersonalInfo, value); }
        }

        #endregion
        /// <summary>
        /// The IsBusy guard makes a call that arrives while another load is running return at once
        /// without doing anything.
        /// </summary>
        private async Task LoadData()
        {
            if(!IsBusy)
            { 
                IsBusy = true;
                // The cache is scoped to the logged-in user name, and each entry key is built from
                // the student, so civil ID 123 uses key "PersonalInfo123".
                var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                try
                {
                    ObservableCollection<StudentInformation> cacheItems;
                     cacheItems = await cache.GetObject<ObservableCollection<StudentInformation>>("PersonalInfo"+ MasterVM.SelectedStudnet.Student_Civil_ID);

                    if (cacheItems !=null)
                    { 
                        PersonalInfoList = new ObservableCollection<StudentInformation>();
                        foreach (var item  in cacheItems)
                        {
                            PersonalInfoList.Add(item);

                        }
                    }
                    else
                    {
                        // When offline on a cache miss, PersonalInfoList keeps whatever it held
                        // before (empty on first load), and the checks below work on that list.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            ss.UserInfobj.CivilID = Utilities.ToStr(MasterVM?.SelectedStudnet.Student_Civil_ID);
                            ss.UserInfobj.LinkUrl = Utilities.ToStr(MasterVM?.SelectedStudnet.student_SchoolUrl);
                            PersonalInfoData = await ss.GetStudentInformation();
                            PersonalInfoList = new ObservableCollection<StudentInformation>();
                            foreach (var item in PersonalInfoData)
                            {
                                PersonalInfoList.Add(item);

                            }

                        }
                        // Only a non-empty list is stored, so an empty service answer is not
                        // cached.
                        if (PersonalInfoList.Count > 0)
                        {
                            await cache.InsertObject<ObservableCollection<StudentInformation>>("PersonalInfo"+ MasterVM.SelectedStudnet.Student_Civil_ID, PersonalInfoList);
                            await cache.Flush();
                        }

                    }

                    // An empty list, whether it came from the cache or the service, removes the
                    // key, so the next load asks the service again.
                    if (PersonalInfoList.Count == 0)
                    {
                        await cache.RemoveObject("PersonalInfo"+ MasterVM.SelectedStudnet.Student_Civil_ID);
                        await cache.Flush();

                    }





                }
                catch (Exception)
                {


                }



                // This runs after the try block, so it also runs when an exception stopped loading
                // part way. Only element 0 is shown. The else branch sets only IsThereData, so
                // ParentInfoList and IsThereParentData keep their earlier values.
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
                        IsThereParentData = false;
                }
                else
                {
                    IsThereData = false;
                }
              

                // Cleared outside the try block, so a failed fetch still lets the next LoadData
                // call through.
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
        public DelegateCommand RefreshCmd
            => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        /// <summary>
        /// Unlike LoadData, this neither checks IsBusy nor reads the cache. When online it writes
        /// the fetched list to the cache even if the list is empty. When offline it only recomputes
        /// the flags from the current list.
        /// </summary>
        private async void ExecuteRefresCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ss.UserInfobj.CivilID = Utilities.ToStr(MasterVM?.SelectedStudnet.Student_Civil_ID);
                    ss.UserInfobj.LinkUrl = Utilities.ToStr(MasterVM?.SelectedStudnet.student_SchoolUrl);
                    PersonalInfoData = await ss.GetStudentInformation();
                    PersonalInfoList = new ObservableCollection<StudentInformation>();
                    foreach (var item in PersonalInfoData)
                    {
                        PersonalInfoList.Add(item);

                    }


                    await cache.InsertObject<ObservableCollection<StudentInformation>>("PersonalInfo"+ MasterVM.SelectedStudnet.Student_Civil_ID, PersonalInfoList);
                    await cache.Flush();


                }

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
                        IsThereParentData = false;
                }
                else
                {
                    IsThereData = false;
                }
              


                IsRefreshing = false;

            }
            catch (Exception)
            {
                // Removing the entry after a failure means the next LoadData call misses the cache
                // and asks the service.
                IsRefreshing = false;
                await cache.RemoveObject("PersonalInfo"+ MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();

            }

            // Guarantees a non-null list, and the final check resets IsThereData from the actual
            // count, which matters after the catch path skipped the branch above.
            if (PersonalInfoList == null)
            {
                PersonalInfoList = new ObservableCollection<StudentInformation>();
            }

            if (PersonalInfoList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }


    }
}

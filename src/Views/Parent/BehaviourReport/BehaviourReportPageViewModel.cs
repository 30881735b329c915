/*
 * Shows the selected child's behaviour records to a parent. It reads them first from a cache kept
 * per login name, and falls back to the school service when the cache has nothing. LoadData and
 * the refresh command both fill BehaviourList and set IsThereData from it. Results are stored
 * under "BehaviourReport" plus the child's civil ID, so each child has its own cache entry. A
 * display command cycles among three item templates.
 */
using MELVILIN.Models;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;

namespace MELVILIN.Views.Parent.BehaviourReport
{
    public class BehaviourReportPageViewModel : InfraStructure.V2.ParentViewModelBase
    {
        /// <summary>
        /// Holds "Template1", "Template2" or "Template3", which the view uses to pick a list
        /// layout; it starts as "Template2".
        /// </summary>
        private string _ItemTemplate;
        /// <summary>
        /// The last list returned by the service; each fetch replaces it.
        /// </summary>
        IEnumerable<StudentBehavior> BehaviourData;

        public BehaviourReportPageViewModel(ParentMasterPageViewModel masterVM)
            : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before loading finishes.
            InitiatePage();
        }
        private async void InitiatePage()
        {
            Title = "BehaviourReportPageViewModel";

            IsThereData = false;
            IsRefreshing = false;
           ItemTemplate = "Template2";
            // BehaviourList must be non-null before LoadData runs, because LoadData reads its
            // Count without a null check.
            BehaviourList = new ObservableCollection<StudentBehavior>();
            BehaviourData = new List<StudentBehavior>();
            await LoadData();
        }

        public string ItemTemplate
        {
            get => _ItemTemplate;
            set => SetProperty(ref _ItemTemplate, value);
        }

        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left unchanged. The list is usually already filled, so the LoadData call then fetches
        /// nothing and only sets IsThereData again.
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
        ObservableCollection<StudentBehavior> _BehaviourList;
        public ObservableCollection<StudentBehavior> BehaviourList { get { return _BehaviourList; } set { SetProperty(ref _BehaviourList, value); } }
        private async Task LoadData()
        {
            // A call made while another load is running returns without doing anything, for
            // example a template change during the first load.
            if (!IsBusy)
            {
                IsBusy = true;
                //1- try to pull them from the cache 
                if (BehaviourList.Count <= 0)
                {
                    var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        var cacheItems = await cache.GetObject<ObservableCollection<StudentBehavior>>("BehaviourReport"+ MasterVM.SelectedStudnet.Student_Civil_ID);
                        // A null result is treated as no cache entry for this child.
                        if (cacheItems != null)
                        {
                            // BehaviourList is replaced by a new collection rather than filled in
                            // place; the property's change notice has the view read it again.
                            BehaviourList = new ObservableCollection<StudentBehavior>();
                            foreach (var item in cacheItems)
                            {
                                BehaviourList.Add(item);
                            }


                        }
                        else
                        {

                            //2- if we don't have them, pull it from services
                            if (Utilities.DoIHaveInternet())
                            {
                                // The request uses the parent's login with the selected child's
                                // civil ID and school URL; class, subject and SID are sent empty.
                                var parentSettings = new StudentSetting();
                                parentSettings.userInfo = new UserInfoData();
                                parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                                parentSettings.userInfo.ClassName = "";
                                parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                                parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                                parentSettings.userInfo.SubjectName = "";
                                parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                                parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                                parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                                parentSettings.userInfo.userSID = "";
                                parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                                var ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                                BehaviourData = await ss.GetStudentBehavior();
                                BehaviourList = new ObservableCollection<StudentBehavior>();
                                foreach (var item in BehaviourData)
                                {
                                    BehaviourList.Add(item);
                                }

                                //3- save them to the cache
                                if (BehaviourList.Count > 0)
                                {
                                    await cache.InsertObject("BehaviourReport" +MasterVM.SelectedStudnet.Student_Civil_ID, BehaviourList);
                                    await cache.Flush();
                                }

                            }
                        }

                        // Whatever path filled the list, an empty result drops the entry, so the
                        // next load goes to the service again. For example, an empty list read
                        // from the cache is removed here.
                        if (BehaviourList.Count <= 0)
                        {
                            await cache.RemoveObject("BehaviourReport" + MasterVM.SelectedStudnet.Student_Civil_ID);
                            await cache.Flush();
                        }
                    }
                    catch (Exception)
                    {

                        // Any failure in the cache read or the service call removes this child's
                        // entry, so a broken entry is not read again. BehaviourList keeps whatever
                        // it held before the failure.
                        await cache.RemoveObject("BehaviourReport" + MasterVM.SelectedStudnet.Student_Civil_ID);
                        await cache.Flush();
                    }
                }

                if (BehaviourList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;
                // IsBusy is cleared only after IsThereData is set, so the next LoadData call can
                // run.
                IsBusy = false;
            }
        }
        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get => _IsRefreshing;
            set => SetProperty(ref _IsRefreshing, value);
        }

        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd =>
            _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Skips the cache read and the IsBusy guard, and goes to the service whenever there is
        /// internet. Unlike LoadData, it stores the result even when it is empty. Offline, the list
        /// is left as it was and only the flags are updated.
        /// </summary>
        private async void ExecuteRefresCmd()
        {

            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                // IsRefreshing is cleared on both the success path and the failure path, which
                // ends the pull-to-refresh indicator.
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    // The parent's login with the selected child's civil ID and school, as LoadData
                    // sends.
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ss.UserInfobj.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    ss.UserInfobj.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    // The fetched list replaces BehaviourList as a new collection, as in LoadData.
                    BehaviourData = await ss.GetStudentBehavior();
                    BehaviourList = new ObservableCollection<StudentBehavior>();
                    foreach (var item in BehaviourData)
                    {
                        BehaviourList.Add(item);
                    }
                    await cache.InsertObject("BehaviourReport"+ MasterVM.SelectedStudnet.Student_Civil_ID, BehaviourList);
                    await cache.Flush();
                }
                IsRefreshing = false;
            }
            catch (Exception )
            {
                IsRefreshing = false;
                // A failed refresh removes this child's cache entry, so the next empty-list load
                // asks the service again.
                await cache.RemoveObject("BehaviourReport" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
            }
            // Makes sure BehaviourList is a collection again before IsThereData is worked out from
            // its Count.
            if (BehaviourList == null)
            {
                BehaviourList = new ObservableCollection<StudentBehavior>();
            }
            if (BehaviourList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }
    }
}

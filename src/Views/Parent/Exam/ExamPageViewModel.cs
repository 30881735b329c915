/*
 * Backs a parent's exam calendar page for the selected student. The list comes from a per-user
 * cache or, when that has no entry and the device is online, from the school service. The
 * constructor starts InitiatePage, which sets defaults and runs LoadData; LoadData reads or fills
 * the cache entry keyed by "Exam" plus the student's civil ID. RefreshCmd skips the cache read,
 * fetches again from the service and overwrites that entry. ChangeListDisplayCmd cycles the
 * ItemTemplate name that is copied onto each fetched item, and IsThereData is recomputed from
 * ExamsList at the end of every load and refresh.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Commands;
using Syncfusion.SfGauge.XForms;
using MELVILIN.InfraStructure;
using System.Threading.Tasks;
using MELVILIN.Models;
using MELVILIN.Views.Parent.ParentMaster;
using Xamarin.Forms;
using MELVILIN.Services;
using MELVILIN.InfraStructure.V2;

namespace MELVILIN.Views.Parent.Exam
{
  /// <summary>
  /// Every load and refresh reads the selected student and the login data through MasterVM from
  /// ParentViewModelBase.
  /// </summary>
  public  class ExamPageViewModel: ParentViewModelBase
    {
        #region Constructor
        /// <summary>
        /// InitiatePage is async void and not awaited, so construction finishes while LoadData may
        /// still be waiting on the cache or the network.
        /// </summary>
        public ExamPageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        /// <summary>
        /// ExamsList must be created before LoadData runs, because LoadData reads its Count without
        /// a null check.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "ExamPageViewModel";
            IsThereData = false;
            IsBusy = false;
            IsRefreshing = false;
            // Template2 is the starting display, and each fetched item gets this name stamped on
            // it.
            ItemTemplate = "Template2";
            ExamsList = new ObservableCollection<AllExamCalendar>();
            ExamsData = new List<AllExamCalendar>();
            await LoadData();

        }
        #endregion

        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        /// <summary>
        /// Holds the raw result of the last service call; ExamsList is rebuilt from it.
        /// </summary>
        private IEnumerable<AllExamCalendar> ExamsData;
        DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// Created on first access, so the binding gets the same command instance each time.
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left as it is. The LoadData call that follows fetches only when ExamsList is empty.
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


        #region ExamsList
        ObservableCollection<AllExamCalendar> _ExamsList;
        public ObservableCollection<AllExamCalendar> ExamsList { get { return _ExamsList; } set { SetProperty(ref _ExamsList, value); } }
        /// <summary>
        /// Does nothing while IsBusy is set, so overlapping calls from the constructor and the
        /// display command do not both fetch. The cache is tried first; the service is called only
        /// when there is no cached entry and the device is online.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // A list that already has items is kept, and only IsThereData is recomputed.
                if (!(ExamsList.Count > 0))
                {
                    #region check if App offline and local DB has data
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        // Key example: civil ID 12345 gives the key Exam12345, so each student
                        // under the same login has a separate entry.
                        var cacheItems = await cache.GetObject<ObservableCollection<AllExamCalendar>>("Exam" + MasterVM.SelectedStudnet.Student_Civil_ID);
                        if (cacheItems != null)
                        {
                            // Cached items are copied as stored, and their ItemTemplate is not
                            // reset here.
                            ExamsList = new ObservableCollection<AllExamCalendar>();
                            foreach (var item in cacheItems)
                            {
                                ExamsList.Add(item);
                            }
                        }
                        else
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                #region Student Settings
                                //setting studnet data to enable the service to run
                                StudentSetting parentSettings = new StudentSetting();
                                // A separate settings object points the service at the selected
                                // student's civil ID and school URL while reusing the parent's
                                // login name, password, role and type.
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
                                #endregion

                                // A throw from the factory or from GetAllExamCalendar goes to the
                                // catch below.
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                                ExamsData = await ss.GetAllExamCalendar();

                                ExamsList = new ObservableCollection<AllExamCalendar>();
                                foreach (var item in ExamsData)
                                {
                                    // Stamps the current template so each item renders with the
                                    // display chosen at fetch time.
                                    item.ItemTemplate = ItemTemplate;
                                    ExamsList.Add(item);
                                }
                                // An empty result is not cached, so a later load asks the service
                                // again.
                                if (ExamsList.Count > 0)
                                {
                                    await cache.InsertObject("Exam" + MasterVM.SelectedStudnet.Student_Civil_ID, ExamsList);
                                    await cache.Flush();
                                }
                            }
                        }
                        // Reached after a cache hit and after a fetch. An empty list, including
                        // the offline case with no cache, removes the stored entry.
                        if (!(ExamsList.Count > 0))
                        {
                            await cache.RemoveObject("Exam" + MasterVM.SelectedStudnet.Student_Civil_ID);
                            await cache.Flush();
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure in cache access or the fetch lands here and drops the entry,
                        // so the next load starts fresh. IsThereData is set again below from
                        // ExamsList.
                        IsThereData = false;
                        await cache.RemoveObject("Exam" + MasterVM.SelectedStudnet.Student_Civil_ID);
                        await cache.Flush();
                    }
                    #endregion
                }
                //check Exams calednar list 
                if (ExamsList == null) ExamsList = new ObservableCollection<AllExamCalendar>();

                // For example, a Count of 3 sets IsThereData to true and a Count of 0 sets it to
                // false.
                if (ExamsList?.Count > 0) IsThereData = true;
                else IsThereData = false;
                // IsBusy is cleared last so that the next call can run.
                IsBusy = false;
            }
        } 
        #endregion

        #region RefreshCommand
        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }
        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        /// <summary>
        /// Unlike LoadData, it does not check IsBusy or read the cache. When online, it always
        /// replaces ExamsList and stores it, even when the service returns no items. Offline, only
        /// IsRefreshing is toggled and the current list stays.
        /// </summary>
        private async void ExecuteRefresCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    #region Student Settings
                    //setting studnet data to enable the service to run
                    StudentSetting parentSettings = new StudentSetting();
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
                    #endregion

                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    ExamsData = await ss.GetAllExamCalendar();
                    ExamsList = new ObservableCollection<AllExamCalendar>();
                    foreach (var item in ExamsData)
                    {
                        item.ItemTemplate = ItemTemplate;
                        ExamsList.Add(item);
                    }

                    // Overwrites the entry that LoadData reads, so the next LoadData on an empty
                    // list uses this result.
                    await cache.InsertObject<ObservableCollection<AllExamCalendar>>("Exam" + MasterVM.SelectedStudnet.Student_Civil_ID, ExamsList);
                    await cache.Flush();
                }
                IsRefreshing = false;

            }
            catch (Exception)
            {
                // IsRefreshing is reset here as well, so the refreshing state does not stay set
                // after a failure.
                IsRefreshing = false;
                await cache.RemoveObject("Exam" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
            }
            // The same null guard and IsThereData rule as at the end of LoadData.
            if (ExamsList == null)
            {
                ExamsList = new ObservableCollection<AllExamCalendar>();
            }
            if (ExamsList?.Count > 0) IsThereData = true;
            else IsThereData = false;
        } 
        #endregion

    }
}

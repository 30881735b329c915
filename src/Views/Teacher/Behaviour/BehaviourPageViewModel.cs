/*
 * Backs a teacher screen that lists the teacher's students, shows one student's behaviour records
 * and posts a new monthly evaluation. On construction it resets its state and fills the student
 * list. It reads a cache entry first and falls back to SchoolServices; the refresh command always
 * goes to the network. Selecting a student stores a copy in SelectedClassItem and loads that
 * student's records. The add command reads SelectedClassItem, SelectedMonth and the seven criteria
 * flags, sends the record and a student notification, then reloads the records. The details and
 * add panels are stacked views driven by visibility flags, and the back command closes the top one
 * first.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.Teacher;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.Subject;
using MELVILIN.Views.Teacher.TeacherMaster;
using Prism.Commands;
using Prism.DryIoc;
using Prism.Navigation;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using MELVILIN.Views.Teacher.Classes;

namespace MELVILIN.Views.Teacher.Behaviour
{
    /// <summary>
    /// Each loader has its own busy flag: IsBusy for the student list, IsDetailsBusy for a
    /// student's records, and IsAddBehaviourBusy for posting an evaluation.
    /// </summary>
    public class BehaviourPageViewModel : TeacherViewModelBase
    {
        #region evaluation criteria
        /// <summary>
        /// The seven criteria flags are bound to the add form. ExecuteShowAddBehaviourPnlCmd sets
        /// every one to true, and ExecuteAddBehaviourCmd sends each one as "1" or "0".
        /// </summary>
        private bool _EvalCrieriaResult1;

        public bool EvalCrieriaResult1
        {
            get { return _EvalCrieriaResult1; }
            set { SetProperty(ref _EvalCrieriaResult1, value); }
        }
        private bool _EvalCrieriaResult2;

        public bool EvalCrieriaResult2
        {
            get { return _EvalCrieriaResult2; }
            set { SetProperty(ref _EvalCrieriaResult2, value); }
        }
        private bool _EvalCrieriaResult3;

        public bool EvalCrieriaResult3
        {
            get { return _EvalCrieriaResult3; }
            set { SetProperty(ref _EvalCrieriaResult3, value); }
        }
        private bool _EvalCrieriaResult4;

        public bool EvalCrieriaResult4
        {
            get { return _EvalCrieriaResult4; }
            set { SetProperty(ref _EvalCrieriaResult4, value); }
        }
        private bool _EvalCrieriaResult5;

        public bool EvalCrieriaResult5
        {
            get { return _EvalCrieriaResult5; }
            set { SetProperty(ref _EvalCrieriaResult5, value); }
        }
        private bool _EvalCrieriaResult6;

        public bool EvalCrieriaResult6
        {
            get { return _EvalCrieriaResult6; }
            set { SetProperty(ref _EvalCrieriaResult6, value); }
        }
        private bool _EvalCrieriaResult7;

        public bool EvalCrieriaResult7
        {
            get { return _EvalCrieriaResult7; }
            set { SetProperty(ref _EvalCrieriaResult7, value); }
        }
        #endregion

        /// <summary>
        /// Status text for the add form. It is empty when the form opens, holds the success text
        /// after a post and holds the error text after a failure.
        /// </summary>
        private string _AddBehaviourAlert;

        public string AddBehaviourAlert
        {
            get { return _AddBehaviourAlert; }
            set { SetProperty(ref _AddBehaviourAlert, value); }
        }

        public BehaviourPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
           
            // InitiatePage is async void and is not awaited, so the constructor returns while
            // LoadAllData may still be running.
            InitiatePage();
        }

         
        private async void InitiatePage()
        {
            this.Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;
            // ClassesList must start empty, because LoadAllData only fetches students when the
            // list has no items.
            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();

            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            BehaviorList = new ObservableCollection<BehaviorListTeacher>();

            IsAddBehaviourVisible = false;
            IsAddBehaviourBusy = false;
            ShowAddBehaviourPnl = true;
            AddBehaviourTitle = "";
            AddBehaviourAlert = "";
            // Months are listed in school-year order, September to June. Each ID is the calendar
            // month number, so the first item has ID "9". All of MonthAr, MonthEn and ID are
            // copied into a new record.
            MonthsList = new ObservableCollection<Month>{
            new Month() { MonthAr = "سبتمبر" , MonthEn = "Septmper" ,ID ="9" },
            new Month() { MonthAr = "أكتوبر" , MonthEn = "October" ,ID ="10" },
            new Month() { MonthAr = "نوفمبر" , MonthEn = "November" ,ID ="11" },
            new Month() { MonthAr = "ديسمبر" , MonthEn = "December" ,ID ="12" },
            new Month() { MonthAr = "يناير" , MonthEn = "January" ,ID ="1" },
            new Month() { MonthAr = "فبراير" , MonthEn = "February" ,ID ="2" },
            new Month() { MonthAr = "مارس" , MonthEn = "March" ,ID ="3" },
            new Month() { MonthAr = "أبريل" , MonthEn = "April" ,ID ="4" },
            new Month() { MonthAr = "مايو" , MonthEn = "May" ,ID ="5" },
            new Month() { MonthAr = "يونيو" , MonthEn = "June" ,ID ="6" }
            };
            
            await LoadAllData();
        }
        private DelegateCommand _AddBehaviourCmd;

        public DelegateCommand AddBehaviourCmd =>
            _AddBehaviourCmd ?? (_AddBehaviourCmd =
                    new DelegateCommand(ExecuteAddBehaviourCmd));

        /// <summary>
        /// Posts one evaluation for the student whose details are open. On success it reloads that
        /// student's records and closes the add form.
        /// </summary>
        async void ExecuteAddBehaviourCmd()
        {
            // The month check runs before the busy check, so a missing month raises the alert even
            // while an earlier post is still running.
            if(SelectedMonth==null)
            {
                await Application.Current.MainPage.DisplayAlert("خطأ", "يجب اختيار شهر", "OK");
                return;
            }
            if (!IsAddBehaviourBusy)
            {
                try
                {
                    IsAddBehaviourBusy = true;
                    BehaviourRecordDTO bevaviour = new BehaviourRecordDTO();
                    bevaviour.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    bevaviour.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    bevaviour.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    bevaviour.MonthAr = SelectedMonth.MonthAr;
                    bevaviour.MonthEn = SelectedMonth.MonthEn;
                    bevaviour.MonthID = SelectedMonth.ID;
                    // In LoadAllData, each ClassItem's ClassID is filled from Student_Civil_id.
                    // This line therefore sends the selected student's civil id. SelectedClassItem
                    // is the copy that LoadDetailsData made.
                    bevaviour.StudentCivilID = SelectedClassItem.ClassID;
                    // Each flag maps true to "1" and false to "0". If the teacher leaves all seven
                    // boxes checked, every field is sent as "1".
                    bevaviour.EvalCrieriaResult1 = EvalCrieriaResult1 ? "1" : "0"; ;
                    bevaviour.EvalCrieriaResult2 = EvalCrieriaResult2 ? "1" : "0"; ;
                    bevaviour.EvalCrieriaResult3 = EvalCrieriaResult3 ? "1" : "0"; ;
                    bevaviour.EvalCrieriaResult4 = EvalCrieriaResult4 ? "1" : "0"; ;
                    bevaviour.EvalCrieriaResult5 = EvalCrieriaResult5 ? "1" : "0"; ;
                    bevaviour.EvalCrieriaResult6 = EvalCrieriaResult6 ? "1" : "0"; ;
                    bevaviour.EvalCrieriaResult7 = EvalCrieriaResult7 ? "1" : "0"; ;
                    bevaviour.SubjectNameEn = MasterVM.studentSetting.userInfo.SubjectName;

                    SiteLinkObjectNotification NotificationItemlinkObject = new SiteLinkObjectNotification();
                    // The notification is addressed to the same student civil id as the record,
                    // using the teacher's own site and login details.
                    NotificationItemlinkObject.NotificationType = "1";
                    NotificationItemlinkObject.CivilID = bevaviour.StudentCivilID;
                    NotificationItemlinkObject.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    NotificationItemlinkObject.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    NotificationItemlinkObject.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    NotificationItemlinkObject.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    NotificationItemlinkObject.Userrole = MasterVM.studentSetting.userInfo.UserRole;

                    // The record is posted before the notification. If AddBehaviour throws, no
                    // notification is sent and the catch block sets the error text.
                    SchoolServices ss = new SchoolServices();
                    await ss.AddBehaviour(bevaviour);
                    await ss.AddStudentNotification(NotificationItemlinkObject);

                    AddBehaviourAlert = "تم";
                    // The records are reloaded before the form is hidden, so the details list
                    // already contains the new entry when it reappears. LoadDetailsData does
                    // nothing if IsDetailsBusy is already true.
                    await LoadDetailsData(this.SelectedClassItem);
                    IsAddBehaviourVisible = false;
                }
                catch (Exception ex)
                {
                    IsAddBehaviourBusy = false;
                    AddBehaviourAlert = "خطأ";


                }
            }
            // This line clears the busy flag on both the success path and the failure path.
            IsAddBehaviourBusy = false;
        }

        private Month _SelectedMonth;

        public Month SelectedMonth
        {
            get { return _SelectedMonth; }
            set { SetProperty(ref _SelectedMonth, value); }
        }

        private ObservableCollection<Month> _MonthsList;

        public ObservableCollection<Month> MonthsList
        {
            get { return _MonthsList; }
            set { SetProperty(ref _MonthsList, value); }
        }

        private bool _IsAddBehaviourBusy;

        public bool IsAddBehaviourBusy
        {
            get { return _IsAddBehaviourBusy; }
            set { SetProperty(ref _IsAddBehaviourBusy, value); }
        }

        private bool _IsAddBehaviourVisible;

        public bool IsAddBehaviourVisible
        {
            get { return _IsAddBehaviourVisible; }
            set { SetProperty(ref _IsAddBehaviourVisible, value); }
        }
        private bool _ShowAddBehaviourPnl;

        public bool ShowAddBehaviourPnl
        {
            get { return _ShowAddBehaviourPnl; }
            set { SetProperty(ref _ShowAddBehaviourPnl, value); }
        }

        private string _AddBehaviourTitle;

        public string AddBehaviourTitle
        {
            get { return _AddBehaviourTitle; }
            set { SetProperty(ref _AddBehaviourTitle, value); }
        }

        private bool _IsThereDataForSubjects;

        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set { SetProperty(ref _IsThereDataForSubjects, value); }
        }

        private bool _IsSubjectsRefreshing;

        public bool IsSubjectsRefreshing
        {
            get { return _IsSubjectsRefreshing; }
            set { SetProperty(ref _IsSubjectsRefreshing, value); }
        }

       
        private async Task LoadData()
        {
            if (!this.IsBusy)
            {
                this.IsBusy = true;
                this.IsBusy = false;
            }
        }

        private DelegateCommand _ShowAddBehaviourPnlCmd;

        public DelegateCommand ShowAddBehaviourPnlCmd =>
            _ShowAddBehaviourPnlCmd ?? (_ShowAddBehaviourPnlCmd =
                    new DelegateCommand(ExecuteShowAddBehaviourPnlCmd));

        /// <summary>
        /// Opens the add form with a fresh state: every criterion checked, no month chosen and no
        /// status text.
        /// </summary>
        void ExecuteShowAddBehaviourPnlCmd()
        {
            // FilesTitle is set in ExecuteSelectSubjectCmd as "<name> -  التقييم السلوكي ".
            // Replacing that phrase gives "<name> -  اضافة تقييم ", so the form's title keeps the
            // student's name.
            AddBehaviourTitle = string.IsNullOrEmpty(FilesTitle) ? "" : FilesTitle.Replace("التقييم السلوكي", "اضافة تقييم");
            EvalCrieriaResult1 = true;
            EvalCrieriaResult2 = true;
            EvalCrieriaResult3 = true;
            EvalCrieriaResult4 = true;
            EvalCrieriaResult5 = true;
            EvalCrieriaResult6 = true;
            EvalCrieriaResult7 = true;

            IsAddBehaviourVisible = true;
            // Clearing the month forces a new pick on every open, because ExecuteAddBehaviourCmd
            // refuses to post without one.
            SelectedMonth = null;
            AddBehaviourAlert = "";
        }

        private IEnumerable<TeacherClass> ClassesData;
        private ObservableCollection<ClassItem> _ClassesList;
        public ObservableCollection<ClassItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        /// <summary>
        /// Fills ClassesList only when it is empty. It reads the "TeacherClassesStudents" cache
        /// entry first, then the server, and finally sets IsThereDataForSubjects from the result.
        /// The IsBusy guard makes an overlapping call return without doing anything.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!this.IsBusy)
            {
                this.IsBusy = true;

                if (ClassesList.Count == 0)
                {
                    MELVILIN.InfraStructure.Cache cache;
                    // The cache object is built from the teacher's login name, and the same
                    // construction is repeated in the refresh command.
                    cache = new MELVILIN.InfraStructure.Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    { 
                        IEnumerable<MyClassStudents> ClassesStudentsData=null;
                        IEnumerable<MyClassStudents> cacheItemsStudents =
                                        await cache.GetObject<IEnumerable<MyClassStudents>>("TeacherClassesStudents");
                        // A cache hit skips the network completely. The cached list is kept until
                        // a refresh replaces it or an empty or failed load removes it.
                        if (cacheItemsStudents != null)
                        {
                            ClassesStudentsData = cacheItemsStudents;
                        }
                        else
                       {
                            // If there is no cached list and no connection, ClassesStudentsData
                            // stays null. The loop below then throws, and the catch block removes
                            // the cache entry.
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                ClassesStudentsData = await ss.GetAllStudentsForTeacher();
                                // The list is sorted by student name before caching, so cached and
                                // freshly fetched lists appear in the same order.
                                ClassesStudentsData = ClassesStudentsData.OrderBy(x => x.StudentName);
                                if (ClassesStudentsData != null)
                                {
                                    await cache.InsertObject("TeacherClassesStudents", ClassesStudentsData);
                                    await cache.Flush();
                                }
                            }
                        }

                        ClassesList = new ObservableCollection<ClassItem>();
                        foreach (MyClassStudents item in ClassesStudentsData)
                        {
                            // Each student becomes a ClassItem. ClassID holds the civil id,
                            // PageName the student's name and ClassName the class; PageID is
                            // always "1" and ClassLink is always empty.
                            this.ClassesList.Add(new ClassItem()
                            {
                                ClassID = item.Student_Civil_id,
                                ClassLink="",
                                ClassName = item.ClassName,
                                PageID = "1",
                                PageName = item.StudentName,
                                });
                        }
                        // An empty result is not kept in the cache, so the next load asks the
                        // server again.
                        if(ClassesList.Count==0)
                        {
                            await cache.RemoveObject("TeacherClassesStudents");
                            await cache.Flush();
                        }
                    }
                    catch (Exception e)
                    {
                        // On any failure the cache entry is dropped, so a bad cached value cannot
                        // be read again on the next load.
                        await cache.RemoveObject("TeacherClassesStudents");
                        await cache.Flush();
                    }
                }
                // The null-conditional comparison treats a null list as no data.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                this.IsBusy = false;
            }
        }

        private DelegateCommand _RefreshSubjectsCmd;

        public DelegateCommand RefreshSubjectsCmd =>
            _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd =
                    new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Unlike LoadAllData, the refresh never reads the cache and ignores IsBusy. Whenever the
        /// fetch succeeds, it replaces both the list and the cached copy.
        /// </summary>
        async void ExecuteRefreshSubjectsCmd()
        {
            MELVILIN.InfraStructure.Cache cache;
            cache = new MELVILIN.InfraStructure.Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;
                IEnumerable<MyClassStudents> ClassesStudentsData = null;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ClassesStudentsData = await ss.GetAllStudentsForTeacher();
                    ClassesStudentsData = ClassesStudentsData.OrderBy(x => x.StudentName);
                    if (ClassesStudentsData != null)
                    {
                        await cache.InsertObject("TeacherClassesStudents", ClassesStudentsData);
                        await cache.Flush();
                    }
                }

                ClassesList = new ObservableCollection<ClassItem>();
                // When the device is offline, ClassesStudentsData is still null here. The loop
                // throws, and the catch block stops the spinner and clears the cache entry.
                foreach (MyClassStudents item in ClassesStudentsData)
                {
                    this.ClassesList.Add(new ClassItem()
                    {
                        ClassID = item.Student_Civil_id,
                        ClassLink = "",
                        ClassName = item.ClassName,
                        PageID = "1",
                        PageName = item.StudentName,
                    });

                }
                if (ClassesList.Count == 0)
                {
                    await cache.RemoveObject("TeacherClassesStudents");
                    await cache.Flush();
                }
                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                IsSubjectsRefreshing = false;
            }
            catch (Exception x)
            {
                // The spinner is turned off here as well, because an exception skips the reset at
                // the end of the try block.
                IsSubjectsRefreshing = false;
                await cache.RemoveObject("TeacherClassesStudents");
                await cache.Flush();
            }
        }


        private string _FilesTitle;

        public string FilesTitle
        {
            get { return _FilesTitle; }
            set { SetProperty(ref _FilesTitle, value); }
        }

        private bool _IsDetailsVisible;

        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set { SetProperty(ref _IsDetailsVisible, value); }
        }

        private bool _IsDetailsBusy;

        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set { SetProperty(ref _IsDetailsBusy, value); }
        }

        private bool _IsThereFilesData;

        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }

        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        private ObservableCollection<BehaviorListTeacher> _BehaviorList;

        public ObservableCollection<BehaviorListTeacher> BehaviorList
        {
            get { return _BehaviorList; }
            set { SetProperty(ref _BehaviorList, value); }
        }

        /// <summary>
        /// This holds the copy made by LoadDetailsData, and the add command reads its ClassID as
        /// the student's civil id.
        /// </summary>
        private ClassItem _SelectedClassItem;

        public ClassItem SelectedClassItem
        {
            get { return _SelectedClassItem; }
            set { SetProperty(ref _SelectedClassItem, value); }
        }

        private DelegateCommand<ClassItem> _SelectSubjectCmd;

        public DelegateCommand<ClassItem> SelectSubjectCmd =>
            _SelectSubjectCmd ?? (_SelectSubjectCmd =
                    new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// Shows the details panel before loading, so the panel appears with its busy state while
        /// the records are fetched.
        /// </summary>
        async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            // For example, the student "Ali" gives the title "Ali -  التقييم السلوكي ", which
            // ExecuteShowAddBehaviourPnlCmd later rewrites for the add form.
            FilesTitle = parameter.PageName+ " -  التقييم السلوكي ";
            IsDetailsVisible = true; 
            await LoadDetailsData(parameter);
        }

        private DelegateCommand<string> _OpenFileCmd;

        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd =
                    new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// Opens a link from the records list. Null or empty strings are ignored.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (!string.IsNullOrEmpty(file))
            {
                // When the share plugin is unsupported, the URI is handed to the platform.
                // Otherwise it is opened through CrossShare after a 100 ms delay, and any
                // exception from OpenBrowser is caught and dropped.
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                }
                else
                {
                    await Task.Delay(100);
                    try
                    {
                        bool ok = await CrossShare.Current.OpenBrowser(file);
                    }
                    catch (Exception x)
                    {

                    }
                }
            }
            return;
        }


        /// <summary>
        /// Counts LoadDetailsData calls, so a response can tell whether a newer load has started
        /// since its own request was sent.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;

        public DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd =
                    new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Back closes the add form if it is open. Otherwise it closes the details panel, so one
        /// press removes one layer.
        /// </summary>
        void ExecuteGoBackCmd()
        {
            if(IsAddBehaviourVisible)
            {
                IsAddBehaviourVisible = false;
                IsAddBehaviourBusy = false;
            }
                
            else
            {
                // Clearing IsDetailsBusy lets another selection start loading while an earlier
                // request is still in flight. The version check in LoadDetailsData then discards
                // the older result.
                IsDetailsBusy = false;
                IsDetailsVisible = false;
            }
        }

        /// <summary>
        /// Loads the behaviour records of one student into BehaviorList and sets IsThereFilesData.
        /// It is called when a student is selected and again after a new evaluation is posted.
        /// </summary>
        private async Task LoadDetailsData(ClassItem subItem)
        {
            if (!this.IsDetailsBusy)
            {
                this.IsDetailsBusy = true;
                // Worked case: selecting student A takes version 1. Going back clears the busy
                // flag, and selecting student B takes version 2. When A's reply arrives, 1 != 2,
                // so B's list is left alone.
                int version = ++_detailsLoadVersion;
                try
                {
                    // SelectedClassItem is replaced by a copy of the tapped item, field by field,
                    // rather than holding a reference to the list entry.
                    SelectedClassItem = new ClassItem()
                    {
                        ClassID = subItem.ClassID,
                        ClassLink = subItem.ClassLink,
                        ClassName = subItem.ClassName,
                        LevelNum = subItem.LevelNum,
                        PageID = subItem.PageID,
                        PageName = subItem.PageName,
                        SubjectNmAr = subItem.SubjectNmAr,
                        SubjectNmEn = subItem.SubjectNmEn
                    };
                    // A new SchoolServices object is created and given the teacher's credentials
                    // and site before the request is made.
                    SchoolServices ss = new SchoolServices();
                    ss.UserInfobj.CivilID              = MasterVM.studentSetting.userInfo.CivilID;
                    ss.UserInfobj.ClassName            = MasterVM.studentSetting.userInfo.ClassName ;
                    ss.UserInfobj.LinkUrl              = MasterVM.studentSetting.userInfo.LinkUrl;
                    ss.UserInfobj.SiteUrl              = MasterVM.studentSetting.userInfo.SiteUrl;
                    ss.UserInfobj.UserLoginName        = MasterVM.studentSetting.userInfo.UserLoginName;
                    ss.UserInfobj.UserPassword         = MasterVM.studentSetting.userInfo.UserPassword;
                    ss.UserInfobj.UserRole             = MasterVM.studentSetting.userInfo.UserRole;
                    ss.UserInfobj.userSID              = MasterVM.studentSetting.userInfo.userSID;
                    ss.UserInfobj.UserType             = MasterVM.studentSetting.userInfo.UserType;
                    // This line overwrites the ClassName copied just above with the student's
                    // civil id. It must come after that copy, or the teacher's class name would be
                    // sent instead.
                    ss.UserInfobj.ClassName = subItem.ClassID;
                    ss.UserInfobj.SubjectName = "";
                    IEnumerable<BehaviorListTeacher> StudentsBehaviourData = await ss.GetTeacherBehaviorByStudentCivilID();
                    // A stale reply returns before touching BehaviorList, so the newer load's data
                    // is not overwritten.
                    if (version != _detailsLoadVersion) return;

                    BehaviorList = new ObservableCollection<BehaviorListTeacher>();
                    foreach (var item in StudentsBehaviourData)
                    {
                        BehaviorList.Add(item);

                    }
                    if (BehaviorList == null) BehaviorList = new ObservableCollection<BehaviorListTeacher>();
                    if (BehaviorList?.Count > 0) IsThereFilesData = true; else IsThereFilesData = false;
                }
                catch (Exception e)
                {
                    // A failure in a stale load also returns early, so it cannot clear the flag of
                    // the current load.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {
                    // This runs even on the stale early returns, so IsDetailsBusy is always
                    // cleared once a request finishes or fails.
                    this.IsDetailsBusy = false;
                }
            }
        }



    }

}

/*
 * Drives a teacher's exam-calendar screen. On creation it loads the teacher's classes, first from
 * a per-user cache entry and otherwise from the school service, and turns them into list items.
 * Choosing a class opens a details pane and fetches that class's exam calendar into FilesList. The
 * same class choice sets SelectedClass and SelectedSubjID, which the add-exam and delete commands
 * later send with the user's credentials. IsBusy guards the class list and the add form, while
 * IsDetailsBusy and a version counter guard the details load.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.Classes;
using MELVILIN.Views.Teacher.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MELVILIN.Views.Teacher.Exams
{
  /// <summary>
  /// All service calls read the signed-in user's data through MasterVM.studentSetting, so the
  /// master view model passed to the base constructor must already hold user info before any
  /// command runs.
  /// </summary>
  public class ExamsPageViewModel : MELVILIN.InfraStructure.V2.TeacherViewModelBase
    {

        string _ItemTemplate; DelegateCommand _ChangeListDisplayCmd; bool _IsThereDataForSubjects; bool _IsSubjectsRefreshing;
        /// <summary>
        /// Holds the raw service result from the last network fetch; when the class list comes from
        /// the cache this field stays as the empty list set in InitiatePage.
        /// </summary>
        IEnumerable<TeacherClass> ClassesData;
        DelegateCommand _RefreshSubjectsCmd;
        DelegateCommand<string> _GoResponsepage; bool _EditMode; bool _ViewMode; bool done; string _TestTitle;
        string msg;
        string _ID;      
        DateTime _selecteddate; DateTime _endDate; string _FilesTitle;string _SelectedClass; string _SelectedSubjID;
        bool _IsDetailsVisible; bool _IsDetailsBusy; bool _IsThereFilesData; ObservableCollection<ClassExamCalendar> _FilesList;
        DelegateCommand<ClassItem> _SelectSubjectCmd;
        DelegateCommand _GoBackCmd; DelegateCommand _GoStepBackCmd; DelegateCommand<string> _DeleteCalendar;
        /// <summary>
        /// Incremented at the start of every details load; a load whose captured number no longer
        /// matches knows a newer load has started, and it drops its result.
        /// </summary>
        int _detailsLoadVersion;
        DelegateCommand _ClickCmd;string _myHour; string _myMin;




/// <summary>
/// Filled once in the constructor from GetMinutes; the values are zero-padded, so sorting by Value
/// keeps the order 00, 05, up to 55.
/// </summary>
public List<Min> MinutesList { get; set; }




        /// <summary>
        /// Sorted by the string Value, not by Key, so the culture string order applies: 1, 10, 11,
        /// 12, 2, 3, and on to 9.
        /// </summary>
        public List<Hour> HoursList { get; set; }

        public ExamsPageViewModel(TeacherMasterPageViewModel masterVM)
            : base(masterVM)
        {

            // InitiatePage is async void and is not awaited, so the constructor goes on and fills
            // the hour and minute lists while the class load may still be running.
            InitiatePage();

            HoursList = new List<Hour>(GetHours().OrderBy(t => t.Value));
            MinutesList = new List<Min>(GetMinutes().OrderBy(t => t.Value));



        MyMinutes = "";
        }

        /// <summary>
        /// Sets every bound property to a known empty state before awaiting LoadAllData.
        /// ClassesList in particular must be non-null first, because LoadAllData reads its Count.
        /// </summary>
        async void InitiatePage()
        {
            Title = "ELearningPageViewModel";

            // MinDateTime is a plain auto-property without change notification, so only this
            // value, captured at page creation, reaches bindings that read it then.
            MinDateTime = DateTime.Now;

            IsThereDataForSubjects = false;

            IsSubjectsRefreshing = false;

            ItemTemplate = "Template1";

            ClassesList = new ObservableCollection<ClassItem>();

            ClassesData = new List<TeacherClass>();

            IsDetailsVisible = false;

            IsDetailsBusy = false;

            IsThereFilesData = false;

            EditMode = false;
            ViewMode = true;

            FilesTitle = "";

            DocumentsData = new List<ClassDocument>();

            FilesList = new ObservableCollection<ClassExamCalendar>();

            await LoadAllData();
        }

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }

        public DelegateCommand ChangeListDisplayCmd
        {
            get { return _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd)); }
        }

        /// <summary>
        /// Cycles the list layout Template1, Template2, Template3 and back to Template1. Any other
        /// value is left unchanged. It then calls LoadData, which only toggles IsBusy.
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
            await this.LoadData();
        }

        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set
            {
                SetProperty(ref _IsThereDataForSubjects, value);
            }
        }

        public bool IsSubjectsRefreshing
        {
            get { return _IsSubjectsRefreshing; }
            set
            {
                SetProperty(ref _IsSubjectsRefreshing, value);
            }
        }



        /// <summary>
        /// Does no loading: if the page is idle it sets IsBusy and clears it again at once; if busy
        /// it does nothing.
        /// </summary>
        async Task LoadData()
        {


            if (IsBusy == false)
            {
                IsBusy = true;

 

                IsBusy = false;
            }
        }

        private ObservableCollection<ClassItem> _ClassesList;
        public ObservableCollection<ClassItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        /// <summary>
        /// Runs only when IsBusy is false and only fetches when ClassesList is empty, so a second
        /// call after a successful load just recomputes IsThereDataForSubjects. The cache is tried
        /// first; the network is used only when the cache has no entry and a connection exists.
        /// </summary>
        async Task LoadAllData()
        {
            if (IsBusy == false)
            {


                IsBusy = true;

                if (ClassesList.Count <= 0)
                {
                    // The cache is scoped by the user's login name, so each teacher signed in on
                    // the device keeps a separate TeacherClassesList entry.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                    try
                    {
                        var cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("TeacherClassesList");

                        if (cacheItems != null)
                        {
                            ClassesList = new ObservableCollection<ClassItem>();

                            foreach (var item in cacheItems)
                            {
                                // Every item gets PageID "2". LoadDetailsData fetches exam
                                // calendars only for that page id, and PageName becomes part of
                                // the details title. Each "()" is removed from the class name.
                                ClassesList.Add(new ClassItem { ClassID = item.ClassID, ClassLink = item.ClassLink, ClassName = item.ClassNameAr.Replace("()", ""), LevelNum = item.LevelNum, PageID = "2",PageName= "عرض اختبارات الفصل" });
                            }
                        }
                        else
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                                ClassesData = await ss.GetTeacherClasses();

                                ClassesList = new ObservableCollection<ClassItem>();

                                foreach (var item in ClassesData)
                                {
                                    ClassesList.Add(new ClassItem { ClassID = item.ClassID, ClassLink = item.ClassLink, ClassName = item.ClassNameAr.Replace("()", ""), LevelNum = item.LevelNum, PageID = "2", PageName = "عرض اختبارات الفصل" });
                                }

                                // An empty service result is not cached, so the next visit tries
                                // the network again instead of reading an empty cached list.
                                if (ClassesList.Count > 0)
                                {
                                    await cache.InsertObject<IEnumerable<TeacherClass>>("TeacherClassesList", ClassesData);
                                    await cache.Flush();
                                }
                            }
                        }

                        // Covers an empty cached list as well as no connection: the entry is
                        // removed so stale or empty data is not served next time.
                        if (ClassesList.Count <= 0)
                        {
                            await cache.RemoveObject("TeacherClassesList");
                            await cache.Flush();
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure, including a bad cache read or a service error, drops the
                        // cache entry so the next load starts from the network.
                        await cache.RemoveObject("TeacherClassesList");
                        await cache.Flush();
                    }
                }

                // Set on both paths, so the no-data state matches the list even when nothing was
                // fetched because the list was already filled.
                if (ClassesList?.Count > 0)
                    IsThereDataForSubjects = true;
                else
                    IsThereDataForSubjects = false;

                IsBusy = false;
            }
        }

        public DelegateCommand RefreshSubjectsCmd
        {
            get { return _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd)); }
        }

        /// <summary>
        /// Pull-to-refresh. Unlike LoadAllData, it ignores IsBusy and the current list, always asks
        /// the service when online, and writes the result to the cache even when it is empty.
        /// Offline, it leaves the list and cache as they are.
        /// </summary>
        async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsSubjectsRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    ClassesData = await ss.GetTeacherClasses();

                    ClassesList = new ObservableCollection<ClassItem>();

                    foreach (var item in ClassesData)
                    {
                        ClassesList.Add(new ClassItem { ClassID = item.ClassID, ClassLink = item.ClassLink, ClassName = item.ClassNameAr.Replace("()", ""), LevelNum = item.LevelNum, PageID = "2", PageName = "عرض اختبارات الفصل" });
                    }

                    await cache.InsertObject<IEnumerable<TeacherClass>>("TeacherClassesList", ClassesData);
                    await cache.Flush();
                }

                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                IsSubjectsRefreshing = false;
            }
            catch (Exception x)
            {
                IsSubjectsRefreshing = false;
                // A failed refresh leaves ClassesList as it was but removes the cached copy, so
                // the next LoadAllData on an empty list goes back to the service.
                await cache.RemoveObject("TeacherClassesList");
                await cache.Flush();
            }
        }

        public DelegateCommand<string> GoResponsepage
        {
            get { return _GoResponsepage ?? (_GoResponsepage = new DelegateCommand<string>(ExecuteGoResponsepage)); }
        }

        /// <summary>
        /// The passed ID is not stored; the command only switches the page from view mode to edit
        /// mode, and GoStepBackCmd switches back.
        /// </summary>
        private void ExecuteGoResponsepage(string ID)
        {
            var t = ID;
            EditMode = true;
            ViewMode = false;

        }

        public bool EditMode
        {
            get { return _EditMode; }
            set { SetProperty(ref _EditMode, value); }
        }

        public bool ViewMode
        {
            get { return _ViewMode; }
            set { SetProperty(ref _ViewMode, value); }
        }

        public bool Done
        {
            get { return done; }
            set { SetProperty(ref done, value); }
        }

        public string TestTitle
        {
            get { return _TestTitle; }
            set {
                SetProperty(ref _TestTitle, value);
               
            }
        }

        public string Msg
        {
            get { return msg; }
            set
            {
                SetProperty(ref msg, value);
            }
        }


        public string ID
        {
            get { return _ID; }
            set
            {
                SetProperty(ref _ID, value);
            }
        }
    

        public DateTime MinDateTime { get; set; }

        public DateTime StartDate
        {
            get { return _selecteddate; }
            set
            {
                SetProperty(ref _selecteddate, value);
            }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                SetProperty(ref _endDate, value);
            }
        }

        public string FilesTitle
        {
            get { return _FilesTitle; }
            set
            {
                SetProperty(ref _FilesTitle, value);
            }
        }

        public string SelectedClass
        {
            get { return _SelectedClass; }
            set
            {
                SetProperty(ref _SelectedClass, value);
            }
        }

        public string SelectedSubjID
        {
            get { return _SelectedSubjID; }
            set
            {
                SetProperty(ref _SelectedSubjID, value);
            }
        }

        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set
            {
                SetProperty(ref _IsDetailsVisible, value);
            }
        }

        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set
            {
                SetProperty(ref _IsDetailsBusy, value);
            }
        }



        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set
            {
                SetProperty(ref _IsThereFilesData, value);
            }
        }


        public IEnumerable<ClassDocument> DocumentsData { get; set; }


        public ObservableCollection<ClassExamCalendar> FilesList
        {
            get { return _FilesList; }
            set
            {
                SetProperty(ref _FilesList, value);
            }
        }

        public DelegateCommand<ClassItem> SelectSubjectCmd
        {
            get { return _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd)); }
        }

        /// <summary>
        /// Builds the pane title as "class name - page name". It shows the details pane before the
        /// load starts, so the pane appears at once while IsDetailsBusy reports progress.
        /// </summary>
        async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            FilesTitle = parameter.ClassName + " - " + parameter.PageName;
            this.IsDetailsVisible = true;
            await this.LoadDetailsData(parameter);
        }

        public DelegateCommand GoBackCmd
        {
            get { return _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd)); }
        }

        /// <summary>
        /// Clearing IsDetailsBusy lets another class be opened while an earlier load is still
        /// awaiting; the version check in LoadDetailsData then discards that earlier result.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            this.IsDetailsBusy = false;
            this.IsDetailsVisible = false;
        }


        public DelegateCommand GoStepBackCmd
        {
            get { return _GoStepBackCmd ?? (_GoStepBackCmd = new DelegateCommand(ExecuteGoStepBackCmd)); }
        }

        private void ExecuteGoStepBackCmd()
        {
            EditMode = false;
            ViewMode = true;
        }

        public DelegateCommand<string> DeleteCalendar
        {
            get { return _DeleteCalendar ?? (_DeleteCalendar = new DelegateCommand<string>(ExecuteDeleteCalendar)); }
        }

        /// <summary>
        /// Sends the delete request with the user's credentials, the current TestTitle, the class
        /// and subject picked by the last details load, and the item ID. It then rebuilds FilesList
        /// from the calendar list the service returns. IsThereFilesData is not recomputed here.
        /// </summary>
        private async void ExecuteDeleteCalendar(string ID)
        {
            IsBusy = true;
            try
            {
                SiteLinkObjectAddExam addExams = new SiteLinkObjectAddExam();

                addExams.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                addExams.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                addExams.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                addExams.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                addExams.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                addExams.Title = TestTitle;
                addExams.ClassName =  SelectedClass ;
                addExams.SubJID = SelectedSubjID;
                // SelectedClass and SelectedSubjID come from LoadDetailsData, so a delete before
                // any class is opened sends them as null.
                addExams.ID = ID;



                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                var calData = await ss.DeleteCalendars(addExams);

                // The list is replaced before the result is read, so a null result leaves an empty
                // list rather than the old items.
                FilesList = new ObservableCollection<ClassExamCalendar>();

                if (calData != null)
                {

                    foreach (var item in calData)
                    {
                        ClassExamCalendar temp = new ClassExamCalendar();

                        temp.ItemTemplate = "\uF073";

                        if (!string.IsNullOrEmpty(item.Title))
                        {
                            // Titles longer than 40 characters are cut at the last space within
                            // the first 40. For example, a 60-character title whose last space in
                            // that range is at index 33 keeps 33 characters; with no space it
                            // keeps exactly 40. The service item's own Title is overwritten too.
                            if (item.Title.Length > 40)
                            {
                                string itemTitle = item.Title.Substring(0, 40);
                                int lastSpace = itemTitle.LastIndexOf(' ');

                                item.Title = lastSpace < 0 ? itemTitle : itemTitle.Substring(0, lastSpace);
                            }
                        }
                        temp.Title = item.Title;
                        temp.Modified = item.Modified;
                        temp.ID = item.ID;
                        temp.SubjID = item.SubjID;

                        FilesList.Add(temp);
                    }


                }
                if (FilesList == null)
                    FilesList = new ObservableCollection<ClassExamCalendar>();
                else
                    IsBusy = false;

            }
            catch (Exception ex)
            {
                IsBusy = false;

            }


            // Reached on success and after a caught failure alike, so IsBusy always ends false
            // once the service call returns or throws.
            IsBusy = false;
        }

        /// <summary>
        /// Skipped entirely while IsDetailsBusy is true. It builds its own SchoolServices instead
        /// of using the factory, copies the user's info into it, then overrides the class fields
        /// with the chosen item, and for PageID "2" loads the exam calendar.
        /// </summary>
        async Task LoadDetailsData(ClassItem subItem)
        {
            if (IsDetailsBusy == false)
            {
                IsDetailsBusy = true;
                int version = ++_detailsLoadVersion;

                try
                {

                    SchoolServices ss = new SchoolServices();

                    ss.UserInfobj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                    ss.UserInfobj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    ss.UserInfobj.userSID = MasterVM.studentSetting.userInfo.userSID;
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;
                    // These two assignments are overwritten a few lines below. The request finally
                    // goes out with ClassName set to ClassID, SubjectName to LevelNum and userSID
                    // to ClassLink.
                    ss.UserInfobj.ClassName = subItem.ClassLink;
                    ss.UserInfobj.SubjectName = "";


                    ss.UserInfobj.ClassName = subItem.ClassID;
                    ss.UserInfobj.SubjectName = subItem.LevelNum;
                    ss.UserInfobj.userSID = subItem.ClassLink;
                    SelectedSubjID = subItem.ClassLink;
                    // Builds the class key sent by add and delete as level then class id. For
                    // example, LevelNum "10" and ClassID "3" give "10_3".
                    SelectedClass = subItem.LevelNum.ToString().Trim() + "_" +  subItem.ClassID.ToString().Trim();


                    if (subItem.PageID == "2")
                    {
                        var ExamData = await ss.GetAllExamCalendarForTeacher();
                        // A stale load returns here without touching FilesList or IsDetailsBusy,
                        // since the newer load owns both and will clear the busy flag itself.
                        if (version != _detailsLoadVersion) return;

                        FilesList = new ObservableCollection<ClassExamCalendar>();

                        // A null ExamData throws here, and the catch below then reports no files
                        // for this load.
                        foreach (var item in ExamData)
                        {
                            ClassExamCalendar temp = new ClassExamCalendar();

                            // The same glyph string is given to every calendar item, both here and
                            // in the delete path.
                            temp.ItemTemplate = "\uF073";

                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    string itemTitle = item.Title.Substring(0, 40);
                                    int lastSpace = itemTitle.LastIndexOf(' ');

                                    item.Title = lastSpace < 0 ? itemTitle : itemTitle.Substring(0, lastSpace);
                                }
                            }
                            temp.Title = item.Title;
                            temp.Modified = item.Modified;
                            temp.ID = item.ID;
                            temp.SubjID = item.SubjID;

                            FilesList.Add(temp);
                        }
                    }

                    if (FilesList == null)
                        FilesList = new ObservableCollection<ClassExamCalendar>();

                    // Items for other page ids skip the fetch, so the flag then reflects whatever
                    // FilesList already held from an earlier class.
                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;

                }
                catch (Exception ex)
                {
                    // A failure from a superseded load is ignored, so it cannot clear the newer
                    // load's data flag or busy state.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }

                IsDetailsBusy = false;
            }
        }

        public DelegateCommand ClickCmd
        {
            get { return _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd)); }
        }

        /// <summary>
        /// Validates the form, sends the new exam, and on success navigates to "ExamsPage" through
        /// MasterVM to reload the screen. Each failed check shows an Arabic alert and clears IsBusy
        /// before returning, so the button works again. Start and end dates are checked only
        /// against today, not against each other.
        /// </summary>
        private async void ExecuteClickCmd()
        {
            try
            {

                if (IsBusy == false)
                {
                    IsBusy = true;

                    if (string.IsNullOrEmpty(TestTitle))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                        IsBusy = false;
                        return;
                    }

                    // Comparing with DateTime.Today lets today's date through; any earlier day is
                    // rejected.
                    if (StartDate < DateTime.Today.Date)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب اختيار تاريخ اكبر من او يساوي تاريخ اليوم", "OK");
                        IsBusy = false;
                        return;
                    }

                    if (EndDate < DateTime.Today.Date)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب اختيار تاريخ اكبر من او يساوي تاريخ اليوم", "OK");
                        IsBusy = false;
                        return;
                    }

                 

                    SiteLinkObjectAddExam addExams = new SiteLinkObjectAddExam();
                    addExams.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    addExams.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    addExams.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    addExams.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    addExams.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    addExams.Title = TestTitle;
                    // The end date is moved 23 hours forward, so an end day picked at 00:00 is
                    // sent as 23:00 of that day. Both dates are sent through ToString, so their
                    // text follows the current culture's format.
                    DateTime cc = EndDate.AddHours(23);
                    addExams.StartDateTime = StartDate.ToString();
                    addExams.EndDateTime = cc.ToString();
                    addExams.ClassName = SelectedClass;
                    addExams.SubJID = SelectedSubjID;



                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    string LL = await ss.AddExamsbyStaff(addExams);
                    IsBusy = false;
                    // Runs after any completed call; the returned string is not checked before
                    // navigating away.
                    MasterVM.NavigateCmd.Execute("ExamsPage");


                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Service or alert failures are not shown in a dialog; the message is only placed
                // in Msg for binding.
                Msg = ex.Message;
            }
     

        }


        /// <summary>
        /// Raises change notification through OnPropertyChanged only when the text differs, so
        /// setting the same value twice notifies once.
        /// </summary>
        public string MyHours
        {
            get
            {
                return _myHour;
            }
            set
            {
                if (_myHour != value)
                {
                    _myHour = value;
                    OnPropertyChanged("MyHours");
                }
            }
        }

        Hour _selectedHour {  get; set; }

        /// <summary>
        /// Writes the backing field of MyHours directly with a leading space, for example Value "7"
        /// becomes " 7". This raises no change notification for MyHours or for this property.
        /// Setting null throws when Value is read.
        /// </summary>
        public Hour SelectedHours
        {
            get { return _selectedHour; }
            set
            {
                if (_selectedHour != value)
                {
                    _selectedHour = value;
                    _myHour = " " + _selectedHour.Value;
                }
            }
        }


        //Minutes
        public string MyMinutes
        {
            get
            {
                return _myMin;
            }
            set
            {
                if (_myMin != value)
                {
                    _myMin = value;
                    OnPropertyChanged("MyMinutes");
                }
            }
        }

        Min _selectedMin { get; set; }

        /// <summary>
        /// Works like SelectedHours: stores the picked item and sets MyMinutes' field to a space
        /// plus the value, for example " 05", without notifying bindings.
        /// </summary>
        public Min SelectedMinutes
        {
            get { return _selectedMin; }
            set
            {
                if (_selectedMin != value)
                {
                    _selectedMin = value;
                    _myMin = " " + _selectedMin.Value;
                }
            }
        }


        #region Minutes

        /// <summary>
        /// Returns twelve entries, from 00 to 55 in five-minute steps, with Key numbering them from
        /// 1 to 12 in that order.
        /// </summary>
        public List<Min> GetMinutes()
        {
            List<Min> lstHours = new List<Min>()
            {
                new Min() {Key = 1, Value="00"},
new Min() {Key = 2, Value="05"},
new Min() {Key = 3, Value="10"},
new Min() {Key = 4, Value="15"},
new Min() {Key = 5, Value="20"},
new Min() {Key = 6, Value="25"},
new Min() {Key = 7, Value="30"},
new Min() {Key = 8, Value="35"},
new Min() {Key = 9, Value="40"},
new Min() {Key = 10, Value="45"},
new Min() {Key = 11, Value="50"},
new Min() {Key = 12, Value="55"}
            };
            return lstHours;
        }


        #endregion


        #region Hour

        /// <summary>
        /// Returns hours 1 to 12 with Key equal to the hour. The Value strings are not zero-padded,
        /// which is why the constructor's sort by Value does not follow numeric order.
        /// </summary>
        public List<Hour> GetHours()
        {
            List<Hour> lstHours = new List<Hour>()
            {
                new Hour() {Key = 1, Value="1"},
new Hour() {Key = 2, Value="2"},
new Hour() {Key = 3, Value="3"},
new Hour() {Key = 4, Value="4"},
new Hour() {Key = 5, Value="5"},
new Hour() {Key = 6, Value="6"},
new Hour() {Key = 7, Value="7"},
new Hour() {Key = 8, Value="8"},
new Hour() {Key = 9, Value="9"},
new Hour() {Key = 10, Value="10"},
new Hour() {Key = 11, Value="11"},
new Hour() {Key = 12, Value="12"}
            };
            return lstHours;
        }


        #endregion








        /// <summary>
        /// A picker item for hours: Key is its position in GetHours and Value is the text shown and
        /// copied into MyHours.
        /// </summary>
        public class Hour
        {
            public int Key { get; set; }
            public string Value { get; set; }
        }

        /// <summary>
        /// A picker item for minutes: Key is its position in GetMinutes and Value is the two-digit
        /// text copied into MyMinutes.
        /// </summary>
        public class Min
        {
            public int Key { get; set; }
            public string Value { get; set; }
        }

    }
}

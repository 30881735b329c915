/*
 * Backs a parent-facing page that shows the selected student's weekly timetable, teacher list and
 * per-subject pages of files, images and plans. On construction InitiatePage resets all state and
 * calls LoadAllData, which builds a StudentSetting from the master view model's selected student
 * and login, fetches one combined SubjectTeachersTimeTableForStudent object from a SchoolServices
 * instance, writes it to a Cache, and hands it to HandleMasterObject to fill the three bound
 * lists. The three refresh commands repeat that same fetch. Day selection re-filters the stored
 * timetable without a network call. Selecting a subject entry shows a details panel that
 * LoadDetailsData fills, and a version counter lets it drop the result of a load that a newer one
 * has overtaken.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.TableAndSubject
{
    /// <summary>
    /// MasterVM, passed to the base constructor, supplies the selected student, the login
    /// credentials copied into every service request, and the NavParam slot that another page
    /// reads.
    /// </summary>
    public class TableAndSubjectPageViewModel : ParentViewModelBase
    {
        #region Fields
        /// <summary>
        /// InitiatePage is async void and is not awaited, so the constructor returns once the first
        /// real await inside LoadAllData yields, and the lists fill in after the page is already
        /// bound.
        /// </summary>
        public TableAndSubjectPageViewModel(ParentMasterPageViewModel masterVM)
            : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Every flag, colour and collection is given a value before the first await, so bindings
        /// see empty lists rather than null while LoadAllData runs.
        /// </summary>
        public async void InitiatePage()
        {
            Title = "TableAndSubjectPageViewModel";
            IsThereData = false;

            // ExecuteChangeListDispayCmd only advances from Template1, Template2 or Template3, so
            // the starting value has to be one of these or the cycle never moves.
            ItemTemplate = "Template1";
            // Day keys are the strings "1" to "5", compared with Convert.ToString(item.DayofWeek)
            // when the timetable is filtered, so day 1 is what HandleMasterObject shows first.
            this.SelectedDay = "1";
            // The reset comes first so that exactly one day ends up highlighted; the next line
            // then marks day 1.
            resetDaysBgColor();
            daySundDayBG = Color.FromHex("#55bbd2");

            this.IsThereDataForTable = false;
            this.IsThereDataForTeachers = false;
            this.IsThereDataForSubjects = false;

            this.IsTableRefreshing = false;
            this.IsTeachersRefreshing = false;
            this.IsSubjectsRefreshing = false;

            // Each Data field holds the raw list taken from the service response, and each List
            // property holds what the view shows, rebuilt from that data.
            TimeTableList = new ObservableCollection<StudentTimeTable>();
            this.TimeTableData = new List<StudentTimeTable>();

            MyTeacherList = new ObservableCollection<MyTeacher>();
            this.MyTeachersData = new List<MyTeacher>();

            StudentSubjectsList = new ObservableCollection<SubjectItem>();
            // The types differ on purpose: each StudentSubjects entry is expanded into three
            // SubjectItem rows when the list is rebuilt.
            this.StudentSubjectsData = new List<StudentSubjects>();

            this.IsThereFilesData = false;
            this.FilesTitle = "";
            FilesList = new ObservableCollection<FileDetail>();
            this.DocumentsData = new List<SubjectDocument>();

            this.IsDetailsVisible = false;

            // LoadAllData catches its own exceptions and only sets the per-section flags, so
            // nothing propagates out of this async void method from it.
            await LoadAllData();
        }
        #endregion

        #region Properties
        private DelegateCommand<string> _ShowSendEmailPnl;
        public DelegateCommand<string> ShowSendEmailPnl => _ShowSendEmailPnl ?? (_ShowSendEmailPnl = new DelegateCommand<string>(ExecuteShowSendEmailPnl));
        /// <summary>
        /// Builds a mailto URI from the bound address and asks the platform to open it. If building
        /// or opening the URI throws, the user is shown an alert instead.
        /// </summary>
        private async void ExecuteShowSendEmailPnl(string TeacherEmail)
        {
            try
            {
                string mail = "mailto:" + TeacherEmail;
                Device.OpenUri(new Uri(mail));
            }
            catch (Exception)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "لابد من اعداد حساب البريد في الهاتف", "OK");
            }
        }

        /// <summary>
        /// LoadDetailsData starts a load only while this is false and sets it for the load's
        /// duration. ExecuteGoBackCmd also clears it so that a new selection can begin a load
        /// before the previous one finishes.
        /// </summary>
        private bool _IsDetailsBusy;
        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set
            {
                SetProperty(ref _IsDetailsBusy, value);
            }
        }
        private bool _IsDetailsVisible;
        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set
            {
                SetProperty(ref _IsDetailsVisible, value);
            }
        }



        /// <summary>
        /// Set true only when the last details load, or the check after it, finds FilesList
        /// non-empty. A caught exception sets it false.
        /// </summary>
        private bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set
            {
                SetProperty(ref _IsThereFilesData, value);
            }
        }
        /// <summary>
        /// Set on selection to "SubjectAr - PageTitleAr", for example "Math - " followed by the
        /// Arabic page title of the chosen entry.
        /// </summary>
        private string _FilesTitle;
        public string FilesTitle
        {
            get { return _FilesTitle; }
            set
            {
                SetProperty(ref _FilesTitle, value);
            }
        }

        /// <summary>
        /// Each details load assigns a new collection before filling it instead of clearing the old
        /// one, so the setter raises a change for the whole list.
        /// </summary>
        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set
            {
                SetProperty(ref _FilesList, value);
            }
        }

        /// <summary>
        /// Only the "files" branch of LoadDetailsData assigns this. It keeps the raw documents,
        /// whose titles have already been shortened in place.
        /// </summary>
        public IEnumerable<SubjectDocument> DocumentsData { get; set; }
        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// When the share plugin reports no support, the location is opened directly as a URI.
        /// Otherwise, after a 100 ms pause, it is opened through CrossShare's OpenBrowser. Its
        /// result is not used and any exception is swallowed.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {
            if (!Plugin.Share.CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;
            }
            await Task.Delay(100);
            try
            {
                var success = await CrossShare.Current.OpenBrowser(file);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Incremented each time a details load starts. Each load keeps its own number and, after
        /// its service call returns, exits without touching state if the counter has moved on.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        /// <summary>
        /// Clearing IsDetailsBusy lets the next selection start at once. An earlier load still
        /// waiting on the service is then discarded by the version check, e.g. load A gets version
        /// 1, Back is pressed, load B gets version 2, and A returns early on 1 != 2 while B later
        /// clears the busy flag.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
        }
        private DelegateCommand<SubjectItem> _SelectSubjectCmd;
        public DelegateCommand<SubjectItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<SubjectItem>(ExecuteSelectSubjectCmd));
        /// <summary>
        /// parameter is dereferenced first, so a null command argument throws here. NavParam is set
        /// before the load so that it holds the selection even if the load is skipped because
        /// another is still busy.
        /// </summary>
        private async void ExecuteSelectSubjectCmd(SubjectItem parameter)
        {
            FilesTitle = parameter.SubjectAr + " - " + parameter.PageTitleAr;
            // SubjectFilesDetailsPage reads the chosen subject page from NavParam.
            MasterVM.NavParam = parameter;
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);
        }
        /// <summary>
        /// Uses the same request fields as LoadAllData, except that SubjectName carries the
        /// subject's English name. It dispatches on PageTitleEn, whose three values are set in
        /// HandleMasterObject. Any other value leaves FilesList untouched and only recomputes
        /// IsThereFilesData.
        /// </summary>
        private async Task LoadDetailsData(SubjectItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // Captured before any await, so the comparisons after each service call can tell
                // whether a newer load has started in the meantime.
                int version = ++_detailsLoadVersion;
                try
                {
                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                    parentSettings.userInfo.SubjectName = subItem.SubjectEn;
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;

                    // A fresh service is built for each call from these settings, so nothing from
                    // an earlier request carries over except what the settings copy from MasterVM.
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    {
                        if (subItem.PageTitleEn == "files")
                        {
                            DocumentsData = await ss.GetSubjectDocuments();
                            // This check runs before FilesList is replaced, so a stale response
                            // can never overwrite the list belonging to the newer selection.
                            if (version != _detailsLoadVersion) return;
                            FilesList = new ObservableCollection<FileDetail>();
                            foreach (SubjectDocument item in DocumentsData)
                            {
                                FileDetail temp = new FileDetail();

                                // The icon is chosen by a case-insensitive substring test in the
                                // order pdf, doc, ppt, so ".docx" matches ".doc" and ".pptx"
                                // matches ".ppt". A null FileLocation throws here, and the outer
                                // catch handles it.
                                if (item.FileLocation.ToLower().Contains(".pdf"))
                                    temp.IconText = "\uF1C1";
                                else if (item.FileLocation.ToLower().Contains(".doc"))
                                    temp.IconText = "\uF1C2";
                                else if (item.FileLocation.ToLower().Contains(".ppt"))
                                    temp.IconText = "\uF1C4";
                                else
                                    temp.IconText = "\uF0F6";


                                if (!string.IsNullOrEmpty(item.Title))
                                {
                                    // Titles over 40 characters are cut to 40 and then back to the
                                    // last space, if one exists after index 0. For example, a
                                    // 55-character title whose first 40 characters have their last
                                    // space at index 31 becomes its first 31 characters. With no
                                    // such space, all 40 are kept. The shortened title is also
                                    // written back into the source item.
                                    if (item.Title.Length > 40)
                                    {
                                        string tt = item.Title.Substring(0, 40);
                                        int cut = tt.LastIndexOf(' ');
                                        item.Title = cut > 0 ? tt.Substring(0, cut) : tt;
                                    }
                                }
                                temp.Title = item.Title;
                                temp.FileLocation = item.FileLocation;

                                FilesList.Add(temp);
                            }
                        }
                        else if (subItem.PageTitleEn == "images")
                        {
                            ObservableCollection<SubjectImages> dataImages = await ss.GetSubjectImages();
                            if (version != _detailsLoadVersion) return;
                            FilesList = new ObservableCollection<FileDetail>();
                            foreach (SubjectImages item in dataImages)
                            {
                                FileDetail temp = new FileDetail();

                                // Images all share one icon, and FileLocation is not inspected, so
                                // a null location here does not throw.
                                temp.IconText = "\uF03E";

                                if (!string.IsNullOrEmpty(item.Title))
                                {
                                    if (item.Title.Length > 40)
                                    {
                                        string tt = item.Title.Substring(0, 40);
                                        int cut = tt.LastIndexOf(' ');
                                        item.Title = cut > 0 ? tt.Substring(0, cut) : tt;
                                    }
                                }
                                temp.Title = item.Title;
                                temp.FileLocation = item.FileLocation;

                                FilesList.Add(temp);
                            }
                        }
                        else if (subItem.PageTitleEn == "plans")
                        {
                            // Plans use the same extension-based icon choice and the same
                            // 40-character title rule as the files branch.
                            ObservableCollection<SubjectPlans> dataPlans = await ss.GetSubjectPlans();
                            if (version != _detailsLoadVersion) return;
                            FilesList = new ObservableCollection<FileDetail>();
                            foreach (SubjectPlans item in dataPlans)
                            {
                                FileDetail temp = new FileDetail();

                                if (item.FileLocation.ToLower().Contains(".pdf"))
                                    temp.IconText = "\uF1C1";
                                else if (item.FileLocation.ToLower().Contains(".doc"))
                                    temp.IconText = "\uF1C2";
                                else if (item.FileLocation.ToLower().Contains(".ppt"))
                                    temp.IconText = "\uF1C4";
                                else
                                    temp.IconText = "\uF0F6";

                                if (!string.IsNullOrEmpty(item.Title))
                                {
                                    if (item.Title.Length > 40)
                                    {
                                        string tt = item.Title.Substring(0, 40);
                                        int cut = tt.LastIndexOf(' ');
                                        item.Title = cut > 0 ? tt.Substring(0, cut) : tt;
                                    }
                                }
                                temp.Title = item.Title;
                                temp.FileLocation = item.FileLocation;

                                FilesList.Add(temp);
                            }
                        }



                        // Each branch assigns a new list, so this only applies when no branch ran
                        // and FilesList had been set to null from outside.
                        if (FilesList == null)
                            FilesList = new ObservableCollection<FileDetail>();

                        // When no branch matched, this reflects whatever list the previous
                        // selection left in place.
                        if (FilesList?.Count > 0)
                            IsThereFilesData = true;
                        else
                            IsThereFilesData = false;
                    }
                }
                catch (Exception)
                {
                    // A stale load leaves the flags to the newer one. For the current load, any
                    // items added before the exception stay in FilesList even though the flag says
                    // there are none.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {

                }

                // Reached after success or after a caught exception, but not after the early stale
                // returns, which leave the busy flag for the newer load to clear.
                IsDetailsBusy = false;
            }
        }

        private ObservableCollection<View> _MyItemsSource;
        public ObservableCollection<View> MyItemsSource
        {
            get { return _MyItemsSource; }
            set
            {
                SetProperty(ref _MyItemsSource, value);
            }
        }

        /// <summary>
        /// Sets all five day backgrounds to the unselected colour. Callers then give the chosen day
        /// the highlight colour, so only days "1" to "5" can ever be highlighted.
        /// </summary>
        private void resetDaysBgColor()
        {
            daySundDayBG = Color.FromHex("#727171");
            dayMonDayBG = Color.FromHex("#727171");
            dayTuseDayBG = Color.FromHex("#727171");
            dayWednsdayBG = Color.FromHex("#727171");
            dayThursdayBG = Color.FromHex("#727171");
        }

        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1. Items already in
        /// TimeTableList keep their old template until the next day selection or HandleMasterObject
        /// copies ItemTemplate onto them again.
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

        private string _ItemTemplate;

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }

        /// <summary>
        /// Holds the day key string, e.g. an item with DayofWeek 3 is shown only when this is "3".
        /// </summary>
        private string _SelectedDay;

        public string SelectedDay
        {
            get { return _SelectedDay; }
            set
            {
                SetProperty(ref _SelectedDay, value);
            }
        }

        /// <summary>
        /// One background per school day, bound by the view and switched between two colours by
        /// resetDaysBgColor and ExecuteDaySelectedCmd.
        /// </summary>
        private Color _daySundDayBG;

        public Color daySundDayBG
        {
            get { return _daySundDayBG; }
            set
            {
                SetProperty(ref _daySundDayBG, value);
            }
        }

        private Color _dayMonDayBG;

        public Color dayMonDayBG
        {
            get { return _dayMonDayBG; }
            set
            {
                SetProperty(ref _dayMonDayBG, value);
            }
        }

        private Color _dayTuseDayBG;

        public Color dayTuseDayBG
        {
            get { return _dayTuseDayBG; }
            set
            {
                SetProperty(ref _dayTuseDayBG, value);
            }
        }

        private Color _dayWednsdayBG;

        public Color dayWednsdayBG
        {
            get { return _dayWednsdayBG; }
            set
            {
                SetProperty(ref _dayWednsdayBG, value);
            }
        }

        private Color _dayThursdayBG;

        public Color dayThursdayBG
        {
            get { return _dayThursdayBG; }
            set
            {
                SetProperty(ref _dayThursdayBG, value);
            }
        }
        private DelegateCommand<string> _DaySelectedCmd;

        public DelegateCommand<string> DaySelectedCmd => _DaySelectedCmd ?? (_DaySelectedCmd = new DelegateCommand<string>(ExecuteDaySelectedCmd));

        /// <summary>
        /// Filters the stored TimeTableData without calling the service. Because HandleMasterObject
        /// replaced it with a sequence ordered by Session, that order carries over. A day outside
        /// "1" to "5" leaves every day unhighlighted and shows only items whose DayofWeek string
        /// matches it.
        /// </summary>
        private async void ExecuteDaySelectedCmd(string day)
        {
            SelectedDay = day;
            this.IsBusy = true;
            try
            {
                resetDaysBgColor();
                if (SelectedDay == "1")
                    daySundDayBG = Color.FromHex("#55bbd2");
                else if (SelectedDay == "2")
                    dayMonDayBG = Color.FromHex("#55bbd2");
                else if (SelectedDay == "3")
                    dayTuseDayBG = Color.FromHex("#55bbd2");
                else if (SelectedDay == "4")
                    dayWednsdayBG = Color.FromHex("#55bbd2");
                else if (SelectedDay == "5")
                    dayThursdayBG = Color.FromHex("#55bbd2");

                // Before the first successful load TimeTableData is an empty list, so the rebuilt
                // list is empty and IsThereData becomes false.
                if (TimeTableData != null)
                {
                    this.TimeTableList = new ObservableCollection<StudentTimeTable>();
                    foreach (StudentTimeTable item in TimeTableData)
                    {
                        if (Convert.ToString(item.DayofWeek) == this.SelectedDay)
                        {
                            // A failure on one item skips that item only, and the remaining items
                            // for the day are still added.
                            try
                            {
                                item.ItemTemplate = ItemTemplate;
                                // Teacher names are joined by matching MyTeacher.SubjectEn to the
                                // item's SubjectEnglishName. The first match wins, and with no
                                // match TeacherName is set to null.
                                MyTeacher teacher = MyTeacherList.FirstOrDefault(x => x.SubjectEn == item.SubjectEnglishName);
                                item.TeacherName = teacher?.TeacherName;
                                this.TimeTableList.Add(item);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // This section sets IsThereData, whereas HandleMasterObject sets
                // IsThereDataForTable after filling the same list.
                if (this.TimeTableList?.Count > 0)
                    this.IsThereData = true;
                else
                    this.IsThereData = false;

                // TimeTableList is an auto-property with no change notification, so replacing it
                // reaches the view only through this explicit raise.
                base.RaisePropertyChanged("TimeTableList");
            }
            catch (Exception e)
            {
                // Any exception outside the per-item try shows its message in an alert. IsBusy is
                // then cleared on the next line in both cases.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", e.Message, "OK");
            }

            IsBusy = false;
        }

        private async Task LoadData()
        {
        }
        /// <summary>
        /// These three auto-properties do not notify on their own. Every method that replaces them
        /// calls RaisePropertyChanged with the matching name.
        /// </summary>
        public ObservableCollection<StudentTimeTable> TimeTableList { get; set; }
        public ObservableCollection<MyTeacher> MyTeacherList { get; set; }
        public ObservableCollection<SubjectItem> StudentSubjectsList { get; set; }

        /// <summary>
        /// The raw lists taken from MasterObject. TimeTableData is kept so that day changes can
        /// re-filter it without another request.
        /// </summary>
        IEnumerable<MyTeacher> MyTeachersData;
        IEnumerable<StudentSubjects> StudentSubjectsData;
        IEnumerable<StudentTimeTable> TimeTableData;

        private bool _IsThereDataForTable;
        public bool IsThereDataForTable
        {
            get { return _IsThereDataForTable; }
            set
            {
                SetProperty(ref _IsThereDataForTable, value);
            }
        }
        private bool _IsThereDataForTeachers;
        public bool IsThereDataForTeachers
        {
            get { return _IsThereDataForTeachers; }
            set
            {
                SetProperty(ref _IsThereDataForTeachers, value);
            }
        }
        private bool _IsThereDataForSubjects;
        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set
            {
                SetProperty(ref _IsThereDataForSubjects, value);
            }
        }
        /// <summary>
        /// The last combined response from the service. Each load or refresh replaces it before
        /// HandleMasterObject reads it.
        /// </summary>
        public SubjectTeachersTimeTableForStudent MasterObject { get; set; }
        #endregion
        #region methods

        /// <summary>
        /// Runs only when IsBusy is false and a connection is reported. When offline, nothing is
        /// fetched and the three flags keep the false values set by InitiatePage.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!this.IsBusy)
            {
                this.IsBusy = true;
                // The cache is scoped by login name, and the entry key adds the student's civil
                // ID, e.g. "TableAndSubject" followed by that number. This method writes to it but
                // does not read from it.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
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
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                        {
                            MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                            // The response is stored and flushed before the lists are built. A
                            // null response, or any exception including one from the cache, marks
                            // all three sections empty.
                            if (MasterObject != null)
                            {
                                await cache.InsertObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                                await cache.Flush();
                                HandleMasterObject();
                            }
                            else
                            {
                                this.IsThereDataForTable = false;
                                this.IsThereDataForTeachers = false;
                                this.IsThereDataForSubjects = false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    this.IsThereDataForTable = false;
                    this.IsThereDataForTeachers = false;
                    this.IsThereDataForSubjects = false;
                }

                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Each of the three sections has its own try, so a failure in one still lets the others
        /// fill. Teachers must be filled first because the timetable section looks up teacher names
        /// in MyTeacherList.
        /// </summary>
        private void HandleMasterObject()
        {
            try
            {
                this.MyTeachersData = MasterObject.StudentTeachers;
                this.MyTeacherList = new ObservableCollection<MyTeacher>();
                if (MyTeachersData != null)
                {
                    foreach (MyTeacher item in MyTeachersData)
                    {
                        // Teachers always use Template2, regardless of the template chosen for the
                        // timetable.
                        item.ItemTemplate = "Template2";
                        this.MyTeacherList.Add(item);
                    }
                }

                if (this.MyTeacherList?.Count > 0)
                    this.IsThereDataForTeachers = true;
                else
                    this.IsThereDataForTeachers = false;
            }
            catch (Exception)
            {
                this.IsThereDataForTeachers = false;
            }
            base.RaisePropertyChanged("MyTeacherList");

            try
            {
                this.TimeTableData = MasterObject.StudentTimeTable;
                this.TimeTableList = new ObservableCollection<StudentTimeTable>();
                if (TimeTableData != null)
                {
                    // The ordered sequence is stored back into TimeTableData so that
                    // ExecuteDaySelectedCmd sees the same Session order.
                    TimeTableData = TimeTableData.OrderBy(x => x.Session);
                    foreach (StudentTimeTable item in TimeTableData)
                    {
                        if (Convert.ToString(item.DayofWeek) == this.SelectedDay)
                        {
                            item.ItemTemplate = ItemTemplate;
                            MyTeacher teacher = MyTeacherList.FirstOrDefault(x => x.SubjectEn == item.SubjectEnglishName);
                            item.TeacherName = teacher?.TeacherName;
                            this.TimeTableList.Add(item);
                        }
                    }
                }

                if (this.TimeTableList?.Count > 0)
                    this.IsThereDataForTable = true;
                else
                    this.IsThereDataForTable = false;
            }
            catch (Exception)
            {
                this.IsThereDataForTable = false;
            }
            base.RaisePropertyChanged("TimeTableList");



            try
            {
                this.StudentSubjectsData = MasterObject.StudentSubjcets;
                this.StudentSubjectsList = new ObservableCollection<SubjectItem>();
                if (StudentSubjectsData != null)
                {
                    // Each subject becomes three rows, in the order plans, files, images, e.g. 4
                    // subjects give 12 rows. The PageTitleEn values are exactly the keys
                    // LoadDetailsData dispatches on.
                    foreach (StudentSubjects item in StudentSubjectsData)
                    {
                        StudentSubjectsList.Add(new SubjectItem { SubjectAr = item.SubjectAr, SubjectEn = item.SubjectEn, PageTitleAr = "الخطط الدراسية", PageTitleEn = "plans" });
                        StudentSubjectsList.Add(new SubjectItem { SubjectAr = item.SubjectAr, SubjectEn = item.SubjectEn, PageTitleAr = "ملفات المادة", PageTitleEn = "files" });
                        StudentSubjectsList.Add(new SubjectItem { SubjectAr = item.SubjectAr, SubjectEn = item.SubjectEn, PageTitleAr = "صور المادة", PageTitleEn = "images" });
                    }
                }

                if (this.StudentSubjectsList?.Count > 0)
                    this.IsThereDataForSubjects = true;
                else
                    this.IsThereDataForSubjects = false;
            }
            catch (Exception)
            {
                this.IsThereDataForSubjects = false;
            }
            base.RaisePropertyChanged("StudentSubjectsList");
        }

        /// <summary>
        /// Each refreshing flag is true only while its own refresh command is running.
        /// </summary>
        private bool _IsTableRefreshing;
        public bool IsTableRefreshing
        {
            get { return _IsTableRefreshing; }
            set
            {
                SetProperty(ref _IsTableRefreshing, value);
            }
        }
        private bool _IsTeachersRefreshing;
        public bool IsTeachersRefreshing
        {
            get { return _IsTeachersRefreshing; }
            set
            {
                SetProperty(ref _IsTeachersRefreshing, value);
            }
        }
        private bool _IsSubjectsRefreshing;
        public bool IsSubjectsRefreshing
        {
            get { return _IsSubjectsRefreshing; }
            set
            {
                SetProperty(ref _IsSubjectsRefreshing, value);
            }
        }

        private DelegateCommand _RefreshTableCmd;
        public DelegateCommand RefreshTableCmd => _RefreshTableCmd ?? (_RefreshTableCmd = new DelegateCommand(ExecuteRefreshTableCmd));
        /// <summary>
        /// Repeats the LoadAllData fetch without checking IsBusy. HandleMasterObject rebuilds all
        /// three lists, though only this command's flag is toggled and only the table flag is
        /// cleared on a null response.
        /// </summary>
        private async void ExecuteRefreshTableCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsTableRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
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
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    {
                        MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                        if (MasterObject != null)
                        {
                            await cache.InsertObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                            await cache.Flush();
                            HandleMasterObject();
                        }
                        else
                        {
                            this.IsThereDataForTable = false;
                        }
                    }
                }

                IsTableRefreshing = false;
            }
            catch (Exception)
            {
                // On any exception the cached entry for this student is removed and the removal is
                // flushed, and then the refreshing flag is cleared.
                await cache.RemoveObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsTableRefreshing = false;
            }
        }

        private DelegateCommand _RefreshTeachersCmd;
        public DelegateCommand RefreshTeachersCmd => _RefreshTeachersCmd ?? (_RefreshTeachersCmd = new DelegateCommand(ExecuteRefreshTeachersCmd));
        /// <summary>
        /// Same flow as ExecuteRefreshTableCmd. The differences are the refreshing flag it toggles
        /// and that a null response clears only the teachers flag.
        /// </summary>
        private async void ExecuteRefreshTeachersCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsTeachersRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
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
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    {
                        MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                        if (MasterObject != null)
                        {
                            await cache.InsertObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                            await cache.Flush();
                            HandleMasterObject();
                        }
                        else
                        {
                            this.IsThereDataForTeachers = false;
                        }
                    }
                }

                IsTeachersRefreshing = false;
            }
            catch (Exception)
            {
                await cache.RemoveObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsTeachersRefreshing = false;
            }
        }
        private DelegateCommand _RefreshSubjectsCmd;
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));
        /// <summary>
        /// Same flow again. Here a null response clears only the subjects flag, and an exception
        /// removes the cached entry before the spinner is stopped.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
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
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    {
                        MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                        if (MasterObject != null)
                        {
                            await cache.InsertObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                            await cache.Flush();
                            HandleMasterObject();
                        }
                        else
                        {
                            this.IsThereDataForSubjects = false;
                        }
                    }
                }
                IsSubjectsRefreshing = false;
            }
            catch (Exception)
            {
                await cache.RemoveObject("TableAndSubject" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsSubjectsRefreshing = false;
            }

        }

        #endregion
    }
}

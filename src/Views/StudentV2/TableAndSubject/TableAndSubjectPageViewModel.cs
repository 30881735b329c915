/*
 * View model for a student page that shows three lists: a timetable for one weekday, the student's
 * teachers, and links to resources for each subject. It also has a details panel that lists the
 * files, images or plans of one subject. Construction resets all state and starts LoadAllData,
 * which fetches one combined object from the school service. HandleMasterObject then splits that
 * object into the teacher list, the timetable rows for SelectedDay and three entries per subject.
 * Picking a subject entry opens the panel and LoadDetailsData fetches that category. Changing the
 * day refilters the cached timetable without a new request, and each pull-to-refresh command
 * fetches the whole object again.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;



namespace MELVILIN.Views.StudentV2.TableAndSubject
{
    public class TableAndSubjectPageViewModel : StudentViewModelBase
    {
        #region Constructor
        /// <summary>
        /// The constructor does not wait for loading: InitiatePage is async void, so the instance
        /// comes back while LoadAllData is still running.
        /// </summary>
        public TableAndSubjectPageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Every flag and collection is set to an empty state before the first await. Bindings
        /// therefore never see null lists, and ExecuteDaySelectedCmd can search MyTeacherList
        /// before any data arrives.
        /// </summary>
        public async void InitiatePage()
        {
            Title = "TableAndSubjectPageViewModel";
            IsThereData = false;
            ItemTemplate = "Template1";
            SelectedDay = "1";
            // All five day backgrounds are reset to grey, then daySundDayBG gets the highlight
            // colour to match the default SelectedDay of "1".
            resetDaysBgColor();
            daySundDayBG = Color.FromHex("#55bbd2");
            IsThereDataForTable = false;
            IsThereDataForTeachers = false;
            IsThereDataForSubjects = false;
            IsTableRefreshing = false;
            IsTeachersRefreshing = false;
            IsSubjectsRefreshing = false;

            TimeTableList = new ObservableCollection<StudentTimeTable>();
            TimeTableData = new List<StudentTimeTable>();
            MyTeacherList = new ObservableCollection<MyTeacher>();
            MyTeachersData = new List<MyTeacher>();
            StudentSubjectsList = new ObservableCollection<SubjectItem>();
            StudentSubjectsData = new List<StudentSubjects>();

            IsThereFilesData = false;
            FilesTitle = "";
            FilesList = new ObservableCollection<FileDetail>();
            DocumentsData = new List<SubjectDocument>();
            IsDetailsVisible = false;
            IsSendEmailVisible = false;

            // Runs synchronously up to its first network await and then returns control here;
            // failures inside its try block set the three data flags to false.
            await LoadAllData();
        }

        #endregion

        #region Properties
        private bool _IsSendEmailVisible;
        public bool IsSendEmailVisible
        {
            get { return _IsSendEmailVisible; }
            set
            {
                SetProperty(ref _IsSendEmailVisible, value);
            }
        }

        private string _SendEmailTitle;
        public string SendEmailTitle
        {
            get { return _SendEmailTitle; }
            set
            {
                SetProperty(ref _SendEmailTitle, value);
            }
        }

        private DelegateCommand<string> _ShowSendEmailPnl;
        public DelegateCommand<string> ShowSendEmailPnl =>
            _ShowSendEmailPnl ?? (_ShowSendEmailPnl = new DelegateCommand<string>(ExecuteShowSendEmailPnl));

        private async void ExecuteShowSendEmailPnl(string TeacherEmail)
        {
            try
            {
                string mail = "mailto:" + TeacherEmail;
                Device.OpenUri(new Uri(mail));
            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayAlert("خطأ", "لابد من اعداد حساب البريد في الهاتف", "OK");
            }
        }

        /// <summary>
        /// True while a details load is running; LoadDetailsData ignores new calls while it is set,
        /// and ExecuteGoBackCmd clears it.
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
        private bool _IsThereFilesData;

        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set
            {
                SetProperty(ref _IsThereFilesData, value);
            }
        }

        private string _FilesTitle;

        public string FilesTitle
        {
            get { return _FilesTitle; }
            set
            {
                SetProperty(ref _FilesTitle, value);
            }
        }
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
        /// Raw documents from the last "files" load. Each one is turned into a FileDetail row for
        /// FilesList, and long titles are shortened in place on these objects.
        /// </summary>
        public IEnumerable<SubjectDocument> DocumentsData { get; set; }
        private DelegateCommand<string> _OpenFileCmd;

        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

         /// <summary>
         /// Without share support the link goes straight to Device.OpenUri and the method returns.
         /// Otherwise, after a 100 ms pause, the share plugin opens the link in a browser, and any
         /// exception from that call is caught and discarded.
         /// </summary>
         private async void ExecuteOpenFileCmd(string file)
        {
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(@file));
                    return;
                }
                await Task.Delay(100);
                try
                {
                    var tmpfile = await CrossShare.Current.OpenBrowser(@file);
                }
                catch (Exception ex)
                {
                    var en = ex;
                }
        }

        /// <summary>
        /// Goes up by one at the start of each details load. A load that finds a different value
        /// after its await knows a newer load has started, and drops its own results.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clears IsDetailsBusy as well as hiding the panels, so a new details load can start at
        /// once even if an earlier request is still pending. The version counter keeps that older
        /// request from overwriting the list.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
            IsSendEmailVisible = false;
        }

        private DelegateCommand<SubjectItem> _SelectSubjectCmd;

        public DelegateCommand<SubjectItem> SelectSubjectCmd =>
            _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<SubjectItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// parameter is dereferenced straight away, so the command needs a non-null SubjectItem.
        /// The panel is made visible first and is filled once LoadDetailsData finishes.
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
        /// Loads one category for one subject, chosen by PageTitleEn: "files" calls
        /// GetSubjectDocuments, "images" calls GetSubjectImages and "plans" calls GetSubjectPlans.
        /// Each result becomes a new FilesList of FileDetail rows with an icon, a shortened title
        /// and the file location. A call made while IsDetailsBusy is true does nothing.
        /// </summary>
        private async Task LoadDetailsData(SubjectItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // Records this load's number. For example, if a second load starts while this one
                // is awaiting, the counter goes from 1 to 2; this call then sees 1 != 2 and
                // returns without touching FilesList. That early return also skips clearing
                // IsDetailsBusy, which the newer load does instead.
                int version = ++_detailsLoadVersion;
                try
                {
                    // A new service is created for each load. It gets a copy of the student's user
                    // fields, plus SubjectName set to the subject's English name, before the
                    // requests below.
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
                    ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                    ss.UserInfobj.SubjectName = subItem.SubjectEn;
                    // The key strings match the PageTitleEn values built in HandleMasterObject.
                    // Any other key leaves FilesList as it was after the previous load.
                    if (subItem.PageTitleEn == "files")
                    {
                        DocumentsData = await ss.GetSubjectDocuments();
                        if (version != _detailsLoadVersion) return;

                        FilesList = new ObservableCollection<FileDetail>();
                        
                        foreach(SubjectDocument item in DocumentsData)
                        {
                            FileDetail temp = new FileDetail();
                            // The icon is picked by whichever of ".pdf", ".doc" or ".ppt" appears
                            // first in this check, anywhere in the lowercased location, with a
                            // generic icon otherwise. A null FileLocation throws here and ends up
                            // in the catch.
                            if (item.FileLocation.ToLower().Contains(".pdf"))
                                temp.IconText = "\uF1C1";
                            else if (item.FileLocation.ToLower().Contains(".doc"))
                                temp.IconText = "\uF1C2";
                            else if (item.FileLocation.ToLower().Contains(".ppt"))
                                temp.IconText = "\uF1C4";
                            else
                                temp.IconText = "\uF0F6";
                            // Titles longer than 40 characters are cut back to the last space
                            // within the first 40. For example, a 50-character title whose last
                            // space in that span is at index 33 becomes its first 33 characters.
                            // If there is no space, or the only one is at index 0, all 40
                            // characters are kept. The shortened title is also written back onto
                            // the source item.
                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    string tmp = item.Title.Substring(0, 40);
                                    int cut = tmp.LastIndexOf(' ');
                                    item.Title = cut > 0 ? tmp.Substring(0, cut) : tmp;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
                        }
                    }
                    else if (subItem.PageTitleEn == "images")
                    {
                        var dataImages = await ss.GetSubjectImages();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectImages item in dataImages)
                        {
                            FileDetail temp = new FileDetail();
                            // Every image gets the same icon; titles are shortened the same way as
                            // for documents.
                            temp.IconText = "\uF03E";
                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                if (item.Title.Length > 40)
                                {
                                    string tmp = item.Title.Substring(0, 40);
                                    int cut = tmp.LastIndexOf(' ');
                                    item.Title = cut > 0 ? tmp.Substring(0, cut) : tmp;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
                        }

                    }
                    else if (subItem.PageTitleEn == "plans")
                    {
                        var dataPlans = await ss.GetSubjectPlans();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (SubjectPlans item in dataPlans)
                        {
                            FileDetail temp = new FileDetail();
                            // Plans use the same extension-based icon choice and title shortening
                            // as documents.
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
                                    string tmp = item.Title.Substring(0, 40);
                                    int cut = tmp.LastIndexOf(' ');
                                    item.Title = cut > 0 ? tmp.Substring(0, cut) : tmp;
                                }
                            }
                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
                        }
                    }

                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();

                    // IsThereFilesData is true only when the current list has at least one row.
                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;
                }
                catch (Exception ex)
                {
                    // A failed stale load returns quietly. A failed current load marks the list as
                    // empty, though any rows added before the failure stay in FilesList.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally { }

                // Reached after success or a handled failure of the current load, which lets the
                // next LoadDetailsData call through.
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
        /// Sets all five day backgrounds to the unselected grey; callers then recolour the chosen
        /// day with the highlight colour.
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

        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles ItemTemplate from Template1 to Template2 to Template3 and back to Template1; any
        /// other value is left as it is. Timetable rows only get the new value when
        /// ExecuteDaySelectedCmd or HandleMasterObject rebuilds them.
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
        /// <summary>
        /// Template key that ExecuteDaySelectedCmd and HandleMasterObject copy onto each timetable
        /// row they add.
        /// </summary>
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
        /// Day number as a string, "1" to "5", compared with each row's DayofWeek after it is
        /// converted to a string.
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
        /// After a day from "1" to "5" is chosen, exactly one of the five day backgrounds holds the
        /// highlight colour and the rest are grey.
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

        public DelegateCommand<string> DaySelectedCmd =>
            _DaySelectedCmd ?? (_DaySelectedCmd = new DelegateCommand<string>(ExecuteDaySelectedCmd));

        /// <summary>
        /// Holds the rows for every day, sorted by Session once HandleMasterObject has run, so a
        /// day change filters this cache instead of fetching again. It stores a deferred OrderBy
        /// query, so each pass over it sorts the source again.
        /// </summary>
        private IEnumerable<StudentTimeTable> TimeTableData;

        private ObservableCollection<StudentTimeTable> _TimeTableList;

        public ObservableCollection<StudentTimeTable> TimeTableList
        {
            get { return _TimeTableList; }
            set
            {
                SetProperty(ref _TimeTableList, value);
            }
        }
        /// <summary>
        /// Highlights the chosen day, then rebuilds TimeTableList from the cached rows whose
        /// DayofWeek matches. For example, day "3" keeps the rows with DayofWeek 3, in Session
        /// order. Each kept row gets the current ItemTemplate and the name of the first teacher
        /// whose SubjectEn equals its SubjectEnglishName, or null if no teacher matches.
        /// </summary>
        private async void ExecuteDaySelectedCmd(string day)
        {
            SelectedDay = day;
            IsBusy = true;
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

                // A null cache skips the rebuild, and the previous TimeTableList is kept and
                // counted below.
                if (TimeTableData != null)
                {
                    TimeTableList = new ObservableCollection<StudentTimeTable>();

                    foreach (StudentTimeTable item in TimeTableData)
                    {
                        if (Convert.ToString(item.DayofWeek) == SelectedDay)
                        {
                            // A row that throws while being tagged or matched is skipped and the
                            // rest still load; any other exception in this method is shown in an
                            // alert.
                            try
                            {
                                item.ItemTemplate = ItemTemplate;
                                MyTeacher teacher = MyTeacherList.FirstOrDefault(x => x.SubjectEn == item.SubjectEnglishName);
                                item.TeacherName = teacher?.TeacherName;
                                TimeTableList.Add(item);
                            }
                            catch (Exception ex) { }
                        }
                    }
                }

                // This sets IsThereData, while HandleMasterObject sets IsThereDataForTable for the
                // same list.
                if (TimeTableList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;
                RaisePropertyChanged("TimeTableList");

            }
            catch (Exception ex)
            {
                await App.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
            }

            IsBusy = false;
        }
        private async Task LoadData()
        {
        }

        /// <summary>
        /// Teachers as received. MyTeacherList holds the same objects after each one is tagged with
        /// Template2.
        /// </summary>
        private IEnumerable<MyTeacher> MyTeachersData;

        private ObservableCollection<MyTeacher> _MyTeacherList;

        public ObservableCollection<MyTeacher> MyTeacherList
        {
            get { return _MyTeacherList; }
            set
            {
                SetProperty(ref _MyTeacherList, value);
            }
        }
        /// <summary>
        /// Subjects as received; each one is expanded into three SubjectItem entries in
        /// StudentSubjectsList.
        /// </summary>
        private IEnumerable<StudentSubjects> StudentSubjectsData;
        private ObservableCollection<SubjectItem> _StudentSubjectsList;

        public ObservableCollection<SubjectItem> StudentSubjectsList
        {
            get { return _StudentSubjectsList; }
            set
            {
                SetProperty(ref _StudentSubjectsList, value);
            }
        }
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
        /// The last combined result holding teachers, timetable and subjects; LoadAllData and every
        /// refresh command overwrite it.
        /// </summary>
        public SubjectTeachersTimeTableForStudent MasterObject { get; set; }

        /// <summary>
        /// The IsBusy guard makes overlapping calls do nothing. Without internet nothing is fetched
        /// and the flags keep their current values. A null result or any exception marks all three
        /// lists as having no data.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                        if (MasterObject != null)
                        {
                            HandleMasterObject();
                        }
                        else
                        {
                            IsThereDataForTable = false;
                            IsThereDataForTeachers = false;
                            IsThereDataForSubjects = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    IsThereDataForTable = false;
                    IsThereDataForTeachers = false;
                    IsThereDataForSubjects = false;
                }
                IsBusy = false;
            }

        }

        /// <summary>
        /// Rebuilds the three lists from MasterObject in three separate try blocks, so a failure in
        /// one leaves the others in place. Teachers are handled first because the timetable step
        /// looks up teacher names in the new MyTeacherList.
        /// </summary>
        private void HandleMasterObject()
        {
            try
            {
                MyTeachersData = MasterObject.StudentTeachers;
                MyTeacherList = new ObservableCollection<MyTeacher>();
                if (MyTeachersData != null)
                {
                    foreach (MyTeacher item in MyTeachersData)
                    {
                        // Every teacher row gets Template2, whatever the page's ItemTemplate is.
                        item.ItemTemplate = "Template2";
                        MyTeacherList.Add(item);
                    }
                }
                if (MyTeacherList?.Count > 0)
                    IsThereDataForTeachers = true;
                else
                    IsThereDataForTeachers = false;
            }
            catch(Exception ex)
            {
                IsThereDataForTeachers = false;
            }
            RaisePropertyChanged("MyTeacherList");
            try
            {
                // Only rows for SelectedDay go into TimeTableList; the rest stay in TimeTableData
                // for ExecuteDaySelectedCmd.
                TimeTableData = MasterObject.StudentTimeTable;
                TimeTableList = new ObservableCollection<StudentTimeTable>();
                if (TimeTableData != null)
                {
                    TimeTableData = TimeTableData.OrderBy(x => x.Session);
                    foreach (StudentTimeTable item in TimeTableData)
                    {
                        if (Convert.ToString(item.DayofWeek) == SelectedDay)
                        {
                            item.ItemTemplate = ItemTemplate;
                            MyTeacher teacher = MyTeacherList.FirstOrDefault(x => x.SubjectEn == item.SubjectEnglishName);
                            item.TeacherName = teacher?.TeacherName;
                            TimeTableList.Add(item);
                        }
                    }
                }
                if (TimeTableList?.Count > 0)
                    IsThereDataForTable = true;
                else
                    IsThereDataForTable = false;

            }
            catch (Exception ex)
            {
                IsThereDataForTable = false;
            }
            RaisePropertyChanged("TimeTableList");

            try
            {
                // Each subject gives three entries in a fixed order: plans, files, images. For
                // example, 4 subjects give 12 entries. Their PageTitleEn keys are the values
                // LoadDetailsData branches on, and each has its own Arabic caption in PageTitleAr.
                StudentSubjectsData = MasterObject.StudentSubjcets;
                StudentSubjectsList = new ObservableCollection<SubjectItem>();
                if (StudentSubjectsData != null)
                {
                    foreach (StudentSubjects item in StudentSubjectsData)
                    {
                        StudentSubjectsList.Add(new SubjectItem()
                        {
                            SubjectAr = item.SubjectAr,
                            SubjectEn = item.SubjectEn,
                            PageTitleAr = "الخطط الدراسية",
                            PageTitleEn = "plans"
                        });
                        StudentSubjectsList.Add(new SubjectItem()
                        {
                            SubjectAr = item.SubjectAr,
                            SubjectEn = item.SubjectEn,
                            PageTitleAr = "ملفات المادة",
                            PageTitleEn = "files"
                        });
                        StudentSubjectsList.Add(new SubjectItem()
                        {
                            SubjectAr = item.SubjectAr,
                            SubjectEn = item.SubjectEn,
                            PageTitleAr = "صور المادة",
                            PageTitleEn = "images"
                        });
                    }
                }
                if (StudentSubjectsList?.Count > 0)
                    IsThereDataForSubjects = true;
                else
                    IsThereDataForSubjects = false;
            }
            catch (Exception ex)
            {
                IsThereDataForSubjects = false;
            }
            RaisePropertyChanged("StudentSubjectsList");
        }

        #region Refreshing Commands on pull
        /// <summary>
        /// Each refreshing flag is true only while its own refresh command runs.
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

        public DelegateCommand RefreshTableCmd =>
            _RefreshTableCmd ?? (_RefreshTableCmd = new DelegateCommand(ExecuteRefreshTableCmd));

        /// <summary>
        /// Fetches the whole combined object again and reruns HandleMasterObject, so teachers and
        /// subjects are refreshed too. A null result clears only the timetable flag. With no
        /// internet, or after any exception, the refresh indicator is simply turned off. Unlike
        /// LoadAllData, this command does not check IsBusy.
        /// </summary>
        private async void ExecuteRefreshTableCmd()
        {
            try
            {
                IsTableRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForTable = false;                        
                    }
                }
                IsTableRefreshing = false;
            }
            catch (Exception ex)
            {
                IsTableRefreshing = false;
            }
        }

        private DelegateCommand _RefreshTeachersCmd;

        public DelegateCommand RefreshTeachersCmd =>
            _RefreshTeachersCmd ?? (_RefreshTeachersCmd = new DelegateCommand(ExecuteRefreshTeachersCmd));

        /// <summary>
        /// Same flow as the timetable refresh, except that a null result clears only the teachers
        /// flag.
        /// </summary>
        private async void ExecuteRefreshTeachersCmd()
        {
            try
            {
                IsTeachersRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForTeachers = false;
                    }
                }
                IsTeachersRefreshing = false;
            }
            catch (Exception ex)
            {
                IsTeachersRefreshing = false;
            }
        }

        private DelegateCommand _RefreshSubjectsCmd;

        public DelegateCommand RefreshSubjectsCmd =>
            _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Same flow again, except that a null result clears only the subjects flag.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            try
            {
                IsSubjectsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSubjectTeachersTimeTableForStudent();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForSubjects = false;
                    }
                }
                IsSubjectsRefreshing = false;
            }
            catch (Exception x)
            {
                IsSubjectsRefreshing = false;
            }
        }
        #endregion
        #endregion

    }
}

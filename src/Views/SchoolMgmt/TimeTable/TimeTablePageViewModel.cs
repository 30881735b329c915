/*
 * Drives a school-management timetable screen: building it highlights the Sunday tab and loads the
 * class list. The class list comes from a per-user cache entry "MgmtAllClassesList", or from the
 * school service when the device is online. Once a class is chosen, LoadDataForSelectedClass or
 * the refresh command fetches that class's whole timetable into TimeTableData. HandleMasterObject
 * then sorts it by session and copies the entries for SelectedDay into TimeTableList. Switching
 * day only re-filters TimeTableData, with no fetch. IsBusy makes both load methods skip a call
 * that arrives while another busy operation is running.
 */
using MELVILIN.Models;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELVILIN.Models.DTO;
using MELVILIN.InfraStructure;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Xamarin.Forms;
using MELVILIN.InfraStructure.V2;

namespace MELVILIN.Views.SchoolMgmt.TimeTable
{
    public class TimeTablePageViewModel : SchoolMgmtViewModelBase
    {
        ObservableCollection<TeacherClass> _allClassesList;
        /// <summary>
        /// Filled only on the service path; when the classes come from the cache it stays the empty
        /// list set in InitiatePage.
        /// </summary>
        IEnumerable<TeacherClass> AllClassesData;

        /// <summary>
        /// Holds "1" to "5", compared against Convert.ToString of each entry's DayofWeek; "1" is
        /// the Sunday tab.
        /// </summary>
        string _SelectedDay;
        Color _daySundDayBG, _dayMonDayBG, _dayTuseDayBG, _dayWednsdayBG, _dayThursdayBG;

        /// <summary>
        /// Timetable of the selected class for all days; it is null if the service returned null.
        /// </summary>
        IEnumerable<TeacherTimeTable> TimeTableData;
        IEnumerable<MyTeacher> MyTeachersData;
        IEnumerable<StudentSubjects> StudentSubjectsData;

        /// <summary>
        /// Bound both to the class-list count (LoadAllData) and to the filtered timetable count
        /// (HandleMasterObject), so whichever ran last decides it.
        /// </summary>
        bool _IsThereDataForTable;
        TeacherClass _selectedClass;
        bool _IsTableRefreshing;

        /// <summary>
        /// InitiatePage is async void and not awaited, so the constructor returns while the class
        /// list is still loading.
        /// </summary>
        public TimeTablePageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        public async void InitiatePage()
        {
            Title = "TableAndSubjectPageViewModel";

            IsThereData = false;

            #region Time Table variables
            SelectedDay = "1";
            // Reset runs first because it paints Sunday grey too; swapping these two lines would
            // leave no tab highlighted.
            resetDaysBgColor();
            daySundDayBG = Color.FromHex("#55bbd2");
            IsThereDataForTable = false;
            IsTableRefreshing = false;
            // Non-null empty collections let LoadAllData read AllClassesList.Count without a null
            // check when there is no cache and no internet.
            TimeTableList = new ObservableCollection<TeacherTimeTable>();
            TimeTableData = new List<TeacherTimeTable>();
            AllClassesList = new ObservableCollection<TeacherClass>();
            AllClassesData = new List<TeacherClass>();
            #endregion

            await LoadAllData();
        }

        public ObservableCollection<TeacherClass> AllClassesList
        {
            get { return _allClassesList; }
            set { SetProperty(ref _allClassesList, value); }
        }

        /// <summary>
        /// Greys all five day tabs so exactly one can then be highlighted.
        /// </summary>
        private void resetDaysBgColor()
        {
            daySundDayBG = Color.FromHex("#727171");
            dayMonDayBG = Color.FromHex("#727171");
            dayTuseDayBG = Color.FromHex("#727171");
            dayWednsdayBG = Color.FromHex("#727171");
            dayThursdayBG = Color.FromHex("#727171");
        }

        public string SelectedDay
        {
            get { return _SelectedDay; }
            set { SetProperty(ref _SelectedDay, value); }
        }

        public Color daySundDayBG
        {
            get { return _daySundDayBG; }
            set { SetProperty(ref _daySundDayBG, value); }
        }

        public Color dayMonDayBG
        {
            get { return _dayMonDayBG; }
            set { SetProperty(ref _dayMonDayBG, value); }
        }

        public Color dayTuseDayBG
        {
            get { return _dayTuseDayBG; }
            set { SetProperty(ref _dayTuseDayBG, value); }
        }

        public Color dayWednsdayBG
        {
            get { return _dayWednsdayBG; }
            set { SetProperty(ref _dayWednsdayBG, value); }
        }

        public Color dayThursdayBG
        {
            get { return _dayThursdayBG; }
            set { SetProperty(ref _dayThursdayBG, value); }
        }

        private DelegateCommand<string> _DaySelectedCmd;
        public DelegateCommand<string> DaySelectedCmd =>
            _DaySelectedCmd ?? (_DaySelectedCmd = new DelegateCommand<string>(ExecuteDaySelectedCmd));

        /// <summary>
        /// Example: day "3" greys every tab, turns Tuesday blue and keeps only entries whose
        /// DayofWeek converts to "3". Order follows TimeTableData, which is session-sorted if it
        /// went through HandleMasterObject.
        /// </summary>
        async void ExecuteDaySelectedCmd(string day)
        {
            IsBusy = true;
            try
            {
                SelectedDay = day;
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

                // TimeTableData can be null here after a service call returned null, in which case
                // the list stays as it was.
                if (TimeTableData != null)
                {
                    // A fresh instance replaces the old one; TimeTableList has no change
                    // notification of its own, hence RaisePropertyChanged below.
                    TimeTableList = new ObservableCollection<TeacherTimeTable>();
                    foreach (var obj in TimeTableData)
                    {
                        // Catching per entry keeps one failing entry from stopping the rest.
                        try
                        {
                            if (Convert.ToString(obj.DayofWeek) == SelectedDay)
                            {
                                TimeTableList.Add(obj);
                                continue;
                            }
                        }
                        catch (Exception h)
                        {
                            Exception exl = h;
                            Exception innerExl;
                            do
                            {
                                innerExl = exl;
                                exl = exl.InnerException;
                            }
                            while (exl != null);
                        }
                    }
                }
                // Sets IsThereData, not IsThereDataForTable as HandleMasterObject does.
                if (TimeTableList?.Count > 0) IsThereData = true; else IsThereData = false;
                RaisePropertyChanged("TimeTableList");
            }
            catch (Exception h)
            {
                Exception exl = h;
                Exception innerExl;
                do
                {
                    innerExl = exl;
                    exl = exl.InnerException;
                }
                while (exl != null);
            }
            // Reached on both paths because the outer catch swallows the exception.
            IsBusy = false;
        }

        // For ListView
        public ObservableCollection<TeacherTimeTable> TimeTableList { get; set; }

        public ObservableCollection<MyTeacher> MyTeacherList { get; set; }
        public ObservableCollection<SubjectItem> StudentSubjectsList { get; set; }

        public bool IsThereDataForTable
        {
            get { return _IsThereDataForTable; }
            set { SetProperty(ref _IsThereDataForTable, value); }
        }

        /// <summary>
        /// Returns at once without loading if IsBusy is already set. The cache is scoped by the
        /// user's login name.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    var cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("MgmtAllClassesList");
                    // A cache hit fills only AllClassesList; no network call is made.
                    if (cacheItems != null)
                    {
                        AllClassesList = new ObservableCollection<TeacherClass>();
                        foreach (var MyClass in cacheItems)
                        {
                            AllClassesList.Add(MyClass);
                        }
                    }
                    else
                    {
                        // Offline with no cache leaves AllClassesList empty, which then clears the
                        // cache entry below.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);                            
                            AllClassesData = await ss.GetAllSchoolClasses();
                            AllClassesList = new ObservableCollection<TeacherClass>();
                            foreach (var MyClass in AllClassesData)
                            {
                                AllClassesList.Add(MyClass);
                            }

                            // Only a non-empty result is cached, so an empty answer is fetched
                            // again next time.
                            if (AllClassesList.Count > 0)
                            {
                                await cache.InsertObject<IEnumerable<TeacherClass>>("MgmtAllClassesList", AllClassesData);
                                await cache.Flush();
                            }
                        }
                    }

                    // Also catches a cached but empty list, deleting it so the next load goes to
                    // the service.
                    if (!(AllClassesList.Count > 0))
                    {
                        await cache.RemoveObject("MgmtAllClassesList");
                        await cache.Flush();
                    }
                }
                catch (Exception)
                {
                    await cache.RemoveObject("MgmtAllClassesList");
                    await cache.Flush();
                }

                IsThereDataForTable = AllClassesList?.Count > 0;
                IsBusy = false;
            }
        }

        public TeacherClass SelectedClass
        {
            get { return _selectedClass; }
            set { SetProperty(ref _selectedClass, value); }
        }

        /// <summary>
        /// SelectedClass must be set; if it is null the exception at the ClassLink read is caught
        /// and IsThereDataForTable becomes false. Unlike refresh, this does not check for internet
        /// first.
        /// </summary>
        public async Task LoadDataForSelectedClass()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // The class to fetch is passed by setting ClassName on the service's
                    // UserInfobj before calling GetTopMangTimeTable.
                    ss.UserInfobj.ClassName = SelectedClass.ClassLink;
                    TimeTableData = await ss.GetTopMangTimeTable();
                    if (TimeTableData != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForTable = false;
                    }
                }
                catch (Exception)
                {
                    IsThereDataForTable = false;
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Example: sessions 3, 1, 2 on day "1" and session 1 on day "2", with SelectedDay "1",
        /// give TimeTableList 1, 2, 3 and IsThereDataForTable true.
        /// </summary>
        private void HandleMasterObject()
        {
            // Storing the sorted sequence back means later day switches also list entries in
            // session order; OrderBy is deferred, so each enumeration sorts again.
            TimeTableData = TimeTableData.OrderBy(x => x.Session);
            TimeTableList = new ObservableCollection<TeacherTimeTable>();
            foreach (var obj in TimeTableData)
            {
                if (Convert.ToString(obj.DayofWeek) == SelectedDay)
                {
                    TimeTableList.Add(obj);
                }
            }
            if (TimeTableList?.Count > 0) IsThereDataForTable = true; else IsThereDataForTable = false;
            RaisePropertyChanged("TimeTableList");
        }

        public bool IsTableRefreshing
        {
            get { return _IsTableRefreshing; }
            set { SetProperty(ref _IsTableRefreshing, value); }
        }

        private DelegateCommand _RefreshTableCmd;
        public DelegateCommand RefreshTableCmd =>
            _RefreshTableCmd ?? (_RefreshTableCmd = new DelegateCommand(ExecuteRefreshTableCmd));

        /// <summary>
        /// Drives the pull-to-refresh spinner through IsTableRefreshing rather than IsBusy, so it
        /// runs even during another load. Offline it only stops the spinner and keeps the current
        /// list.
        /// </summary>
        async void ExecuteRefreshTableCmd()
        {
            try
            {
                IsTableRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // The selected class's timetable, as LoadDataForSelectedClass reads it.
                    ss.UserInfobj.ClassName = SelectedClass.ClassLink;
                    TimeTableData = await ss.GetTopMangTimeTable();
                    if (TimeTableData != null)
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
            catch (Exception)
            {
                // A failure, including a null SelectedClass, just stops the spinner; the shown
                // timetable is left unchanged.
                IsTableRefreshing = false;
            }
        }
    }
}

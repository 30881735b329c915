/*
 * Drives a teacher timetable screen: it fetches the teacher's timetable entries through a school
 * service chosen from the master view model's settings and keeps the full result in TimeTableData.
 * Only entries whose DayofWeek text matches SelectedDay are shown, through the bindable
 * TimeTableList. Construction calls InitiatePage, which selects day "1", sets the tab colours and
 * starts LoadAllData, and a successful fetch goes through HandleMasterObject to sort and filter.
 * The day command re-filters the cached data without fetching, while pull-to-refresh fetches again
 * and rebuilds through the same HandleMasterObject path. IsThereDataForTable tells the view
 * whether the current day has any entries.
 */
using System;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using MELVILIN.Models;
using MELVILIN.Services;
using Plugin.Connectivity;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MELVILIN.InfraStructure;
using MELVILIN.Models.DTO;
using MELVILIN.Views.Teacher.TeacherMaster;
using MELVILIN.InfraStructure.V2;

namespace MELVILIN.Views.Teacher.TimeTable
{
    public class TimeTablePageViewModel : TeacherViewModelBase
    {
        #region Constructor

        public TimeTablePageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            // A constructor cannot await, so InitiatePage runs up to its first await and the rest
            // finishes later; the data can arrive after the page is already bound.
            InitiatePage();
        }
        #endregion


        #region InitiatePage

        public async void InitiatePage()
        {
            Title = "TableAndSubjectPageViewModel";
            IsThereData = false;

            // Day "1" is the starting tab, matching the daySundDayBG highlight applied just below.
            SelectedDay = "1";

            // Every tab is first reset to "#727171" and then exactly one gets "#55bbd2"; the day
            // command uses the same pattern.
            resetDaysBgColor();
            daySundDayBG = Color.FromHex("#55bbd2");

            //for timetable
            IsThereDataForTable = false;
            IsTableRefreshing = false;

            // Both collections start empty rather than null, so bindings and the filter loop have
            // something to work on before the fetch completes.
            TimeTableList = new ObservableCollection<TeacherTimeTable>();
            TimeTableData = new List<TeacherTimeTable>();
            await LoadAllData();
        }

        #endregion


        #region Tabs Selection
        /// <summary>
        /// Puts all five tab backgrounds back to the inactive colour; callers then highlight the
        /// chosen one.
        /// </summary>
        private void resetDaysBgColor()
        {
            daySundDayBG = Color.FromHex("#727171");
            dayMonDayBG = Color.FromHex("#727171");
            dayTuseDayBG = Color.FromHex("#727171");
            dayWednsdayBG = Color.FromHex("#727171");
            dayThursdayBG = Color.FromHex("#727171");
        }

        /// <summary>
        /// Kept as a string and compared with Convert.ToString(DayofWeek), so an entry with
        /// DayofWeek 3 is shown only while SelectedDay is "3".
        /// </summary>
        string _SelectedDay;
        /// <summary>
        /// Gets or sets the SelectedDay.
        /// </summary>
        public string SelectedDay
        {
            get { return _SelectedDay; }
            set { SetProperty(ref _SelectedDay, value); }
        }

        private Color _daySundDayBG;
        public Color daySundDayBG
        {
            get { return _daySundDayBG; }
            set { SetProperty(ref _daySundDayBG, value); }
        }

        private Color _dayMonDayBG;
        public Color dayMonDayBG
        {
            get { return _dayMonDayBG; }
            set { SetProperty(ref _dayMonDayBG, value); }
        }

        private Color _dayTuseDayBG;
        public Color dayTuseDayBG
        {
            get { return _dayTuseDayBG; }
            set { SetProperty(ref _dayTuseDayBG, value); }
        }

        private Color _dayWednsdayBG;
        public Color dayWednsdayBG
        {
            get { return _dayWednsdayBG; }
            set { SetProperty(ref _dayWednsdayBG, value); }
        }

        private Color _dayThursdayBG;
        public Color dayThursdayBG
        {
            get { return _dayThursdayBG; }
            set { SetProperty(ref _dayThursdayBG, value); }
        }

        #region DelegateCommand - DaySelectedCmd

        DelegateCommand<string> _DaySelectedCmd;
        public DelegateCommand<string> DaySelectedCmd => _DaySelectedCmd ?? (_DaySelectedCmd = new DelegateCommand<string>(ExecuteDaySelectedCmd));

        /// <summary>
        /// Takes the tab's command parameter, highlights the matching tab and filters the already
        /// loaded TimeTableData, with no network call. A value outside "1" to "5" leaves every tab
        /// inactive, and the list keeps only entries whose day text equals that value.
        /// </summary>
        private async void ExecuteDaySelectedCmd(string day)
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


                if (TimeTableData != null)
                {
                    // Assigning a new collection through the property raises a change
                    // notification, so the view rebinds to the filtered entries.
                    TimeTableList = new ObservableCollection<TeacherTimeTable>();
                    foreach (var tt in TimeTableData)
                    {
                        try
                        {
                            // Entries keep the order of TimeTableData, which HandleMasterObject
                            // sorted by Session after a successful load; an exception for one
                            // entry is swallowed so the remaining entries are still checked.
                            if (Convert.ToString(tt.DayofWeek) == SelectedDay)
                            {
                                TimeTableList.Add(tt);
                            }
                        }
                        catch (Exception)
                        {
                        }

                    }
                }


                // The same flag the loading path sets, which the view reads for the chosen day.
                if (TimeTableList?.Count > 0)
                    IsThereDataForTable = true;
                else
                    IsThereDataForTable = false;


                // Notifies the view again after items have been added to the new collection.
                RaisePropertyChanged("TimeTableList");
            }
            catch (Exception)
            {
            }

            // Reached even after an exception, because the outer catch swallows it, so IsBusy is
            // cleared on every path.
            IsBusy = false;
        }
        #endregion


        private ObservableCollection<TeacherTimeTable> _TimeTableList;
        public ObservableCollection<TeacherTimeTable> TimeTableList { get { return _TimeTableList; } set { SetProperty(ref _TimeTableList, value); } }
        public ObservableCollection<MyTeacher> MyTeacherList { get; set; }
        public ObservableCollection<SubjectItem> StudentSubjectsList { get; set; }

        /// <summary>
        /// Last fetched result, kept so day changes can re-filter without fetching; becomes null if
        /// the service returns null.
        /// </summary>
        IEnumerable<TeacherTimeTable> TimeTableData;
        IEnumerable<MyTeacher> MyTeachersData;
        IEnumerable<StudentSubjects> StudentSubjectsData;

        bool _IsThereDataForTable;
        public bool IsThereDataForTable { get { return _IsThereDataForTable; } set { SetProperty(ref _IsThereDataForTable, value); } }

        #endregion


        #region LoadAllData

        /// <summary>
        /// Does nothing if IsBusy is already true, so a call during another busy operation is
        /// skipped. A null result or any exception sets IsThereDataForTable to false but leaves
        /// TimeTableList as it was.
        /// </summary>
        async Task LoadAllData()
        {
            if (IsBusy == false)
            {
                IsBusy = true;
                try
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        TimeTableData = await ss.GetTeacherTimeTable();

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

        #endregion


        #region HandleMasterObject
        /// <summary>
        /// Callers check that TimeTableData is not null before calling. OrderBy is deferred, so
        /// TimeTableData becomes a sorted query over the fetched result that is re-evaluated on
        /// each enumeration, including later day changes. Example: day "1" entries with sessions 3,
        /// 1, 2 are listed as 1, 2, 3.
        /// </summary>
        private void HandleMasterObject()
        {
            TimeTableData = TimeTableData.OrderBy(x => x.Session);
            TimeTableList = new ObservableCollection<TeacherTimeTable>();
            foreach (var tt in TimeTableData)
            {
                if (Convert.ToString(tt.DayofWeek) == SelectedDay)
                {
                    TimeTableList.Add(tt);
                }
            }

            if (TimeTableList?.Count > 0)
                IsThereDataForTable = true;
            else
                IsThereDataForTable = false;

        }
        #endregion


        #region PullToRefresh
        bool _IsTableRefreshing;
        public bool IsTableRefreshing { get { return _IsTableRefreshing; } set { SetProperty(ref _IsTableRefreshing, value); } }
        #region DelegateCommand - RefreshCommand

        DelegateCommand _RefreshTableCmd;
        public DelegateCommand RefreshTableCmd => _RefreshTableCmd ?? (_RefreshTableCmd = new DelegateCommand(ExecuteRefreshTableCmd));

        /// <summary>
        /// Does not check or set IsBusy; when Utilities.DoIHaveInternet reports no connection it
        /// skips the fetch and only ends the refresh indicator. IsTableRefreshing is cleared on
        /// both the normal and the exception path so the pull-to-refresh spinner stops, and an
        /// exception leaves the list and table flag unchanged.
        /// </summary>
        private async void ExecuteRefreshTableCmd()
        {
            try
            {
                IsTableRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        TimeTableData = await ss.GetTeacherTimeTable();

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
                IsTableRefreshing = false;
            }
        }
        #endregion
        #endregion


    }
}

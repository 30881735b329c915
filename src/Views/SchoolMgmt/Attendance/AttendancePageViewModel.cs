/*
 * Drives an attendance screen for school management: it loads the school's classes, then the
 * students of a chosen class, then one student's absence dates for the past year. Class and
 * student lists are read from a per-user Cache first and fetched from the school service only on a
 * miss; online results are stored back, and empty or failed results are evicted. The inherited
 * IsBusy flag guards both list loads, so a load requested while another runs is skipped. The
 * details panel uses its own IsDetailsBusy flag plus a version counter.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Plugin.Share;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Attendance
{
    public class AttendancePageViewModel : SchoolMgmtViewModelBase
    {
        /// <summary>
        /// Both list loads write this flag, so it reflects whichever of them ran last; it is false
        /// until one finds at least one item.
        /// </summary>
        bool _IsThereDataForSubjects;
        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set { SetProperty(ref _IsThereDataForSubjects, value); }
        }
        /// <summary>
        /// True only while ExecuteRefreshSubjectsCmd is clearing cache entries.
        /// </summary>
        bool _IsSubjectsRefreshing;
        public bool IsSubjectsRefreshing
        {
            get { return _IsSubjectsRefreshing; }
            set { SetProperty(ref _IsSubjectsRefreshing, value); }
        }

        /// <summary>
        /// InitiatePage is async void, so the constructor returns before LoadAllData finishes and
        /// cannot await or observe its outcome.
        /// </summary>
        public AttendancePageViewModel(TeacherMasterPageViewModel masterVM):base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Resets every collection and detail flag to an empty, non-null state before loading, so
        /// bindings see empty lists rather than null while the class fetch runs.
        /// </summary>
        async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;
            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();

            AllClassesList = new ObservableCollection<TeacherClass>();
            AllClassesData = new List<TeacherClass>();

            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();
            await LoadAllData();
        }

        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                IsBusy = false;
            }
        }

        #region Classes Functions
        /// <summary>
        /// Holds the students of SelectedClass: each ClassItem carries a student's civil id in
        /// ClassID and the student's name in PageName.
        /// </summary>
        ObservableCollection<ClassItem> _ClassesList;
        public ObservableCollection<ClassItem> ClassesList
        {
            get { return _ClassesList; }
            set { SetProperty(ref _ClassesList, value); }
        }

        IEnumerable<TeacherClass> ClassesData;

        /// <summary>
        /// Must be set before LoadDataForSelectedClass runs. Its ClassLink forms the student cache
        /// key, and its ClassID, LevelNum and ClassLink are passed to the service.
        /// </summary>
        TeacherClass _selectedClass;

        public TeacherClass SelectedClass
        {
            get => _selectedClass;
            set
            {
                SetProperty(ref _selectedClass, value);
            }
        }
       
        /// <summary>
        /// LoadAllData fills this from the cached or fetched class list, replacing it with a new
        /// collection on each load rather than clearing it.
        /// </summary>
        ObservableCollection<TeacherClass> _allClassesList;
        public ObservableCollection<TeacherClass> AllClassesList
        {
            get { return _allClassesList; }
            set { SetProperty(ref _allClassesList, value); }
        }

        IEnumerable<TeacherClass> AllClassesData;

        /// <summary>
        /// Loads all classes cache-first under the per-user key MgmtAllClassesList, and does
        /// nothing if IsBusy is already set.
        /// </summary>
        async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    var cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("MgmtAllClassesList");
                    // A cache hit skips the network entirely, so cached data stays in use until
                    // the entry is removed, as ExecuteRefreshSubjectsCmd does.
                    if (cacheItems != null)
                    {
                        AllClassesList = new ObservableCollection<TeacherClass>();
                        foreach (var item in cacheItems)
                        {
                            AllClassesList.Add(item);
                        }
                    }
                    else
                    {
                        // When offline with no cached entry, AllClassesList is left unchanged,
                        // which is empty after InitiatePage, and the count check below then evicts
                        // the key.
                        if (Utilities.DoIHaveInternet())
                        {
                            var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            AllClassesData = await ss.GetAllSchoolClasses();
                            AllClassesList = new ObservableCollection<TeacherClass>();
                            foreach (var item in AllClassesData)
                            {
                                AllClassesList.Add(item);
                            }

                            // Only a non-empty result is cached, so an empty response is fetched
                            // again on the next load.
                            if (AllClassesList.Count > 0)
                            {
                                await cache.InsertObject("MgmtAllClassesList", AllClassesData);
                                await cache.Flush();
                            }
                        }
                    }
                    // Evicts the key whenever the list ended up empty, including a cache hit that
                    // held zero items.
                    if (AllClassesList.Count <= 0)
                    {
                        await cache.RemoveObject("MgmtAllClassesList");
                        await cache.Flush();
                    }
                }
                catch (Exception)
                {
                    // Any failure, from the cache or the service, drops the cached entry so the
                    // next load goes to the service; AllClassesList keeps whatever it held.
                    await cache.RemoveObject("MgmtAllClassesList");
                    await cache.Flush();
                }

                // The ?. makes a null collection compare as false instead of throwing.
                IsThereDataForSubjects = (AllClassesList?.Count > 0);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Loads the students of SelectedClass cache-first under "ClassesStudents" + ClassLink and
        /// maps each one to a ClassItem; it is skipped while IsBusy is set.
        /// </summary>
        public async Task LoadDataForSelectedClass()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    IEnumerable<MyClassStudents> ClassesStudentsData = null;

                    // For example, a ClassLink of 12 gives the key ClassesStudents12, so each
                    // class has its own entry within the user's cache.
                    var cacheItemsStudents = await cache.GetObject<IEnumerable<MyClassStudents>>("ClassesStudents" + SelectedClass.ClassLink);
                    if (cacheItemsStudents != null)
                    {
                        ClassesStudentsData = cacheItemsStudents;
                    }
                    else
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);                                    
                            // The service reads its query parameters from UserInfobj, so these
                            // three assignments must come before GetMyClassStudents.
                            ss.UserInfobj.ClassName = SelectedClass.ClassID;
                            ss.UserInfobj.SubjectName = SelectedClass.LevelNum;
                            ss.UserInfobj.userSID = SelectedClass.ClassLink;
                            ClassesStudentsData = await ss.GetMyClassStudents();

                            // Unlike LoadAllData, this caches an empty but non-null result too;
                            // the count check below then evicts it.
                            if (ClassesStudentsData != null)
                            {
                                await cache.InsertObject("ClassesStudents" + SelectedClass.ClassLink, ClassesStudentsData);
                                await cache.Flush();
                            }
                        }
                    }
                    ClassesList = new ObservableCollection<ClassItem>();
                    // If neither the cache nor the service supplied data, ClassesStudentsData is
                    // still null here, and the catch turns that case into an empty list and an
                    // evicted key.
                    foreach (var item in ClassesStudentsData)
                    {
                        // ClassLink is left empty and PageID fixed at 1. ClassID and PageName
                        // carry the civil id and the name that ExecuteSelectSubjectCmd and
                        // LoadDetailsData read back.
                        ClassesList.Add(new ClassItem
                        {
                            ClassID = item.Student_Civil_id,
                            ClassLink = "",
                            ClassName = item.ClassName,
                            PageID = "1",
                            PageName = item.StudentName
                        });
                    }

                    if (ClassesList.Count <= 0)
                    {
                        await cache.RemoveObject("ClassesStudents" + SelectedClass.ClassLink);
                        await cache.Flush();
                    }
                }
                catch (Exception x)
                {
                    // Resets the list so the page shows no students rather than a partial result.
                    ClassesList = new ObservableCollection<ClassItem>();
                    await cache.RemoveObject("ClassesStudents" + SelectedClass.ClassLink);
                    await cache.Flush();
                }
                IsThereDataForSubjects = (ClassesList?.Count > 0);
                RaisePropertyChanged(nameof(ClassesList));
                IsBusy = false;
            }
        }

        DelegateCommand _RefreshSubjectsCmd;
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Only evicts the class list and, when a class is selected, that class's student list. It
        /// does not reload, so fresh data appears on the next LoadAllData or
        /// LoadDataForSelectedClass call.
        /// </summary>
        async void ExecuteRefreshSubjectsCmd()
        {
            IsSubjectsRefreshing = true;
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                // This removes "MgmtAllClassesList", the entry LoadAllData reads and writes.
                await cache.RemoveObject("MgmtAllClassesList");
                await cache.Flush();
                if (SelectedClass != null)
                {
                    await cache.RemoveObject("ClassesStudents" + SelectedClass?.ClassLink);
                    await cache.Flush();
                }
            }
            catch (Exception x)
            {
                IsSubjectsRefreshing = false;
            }
            IsSubjectsRefreshing = false;
        }

        #endregion

        #region Details 

        string _FilesTitle;
        public string FilesTitle
        {
            get { return _FilesTitle; }
            set { SetProperty(ref _FilesTitle, value); }
        }

        bool _IsDetailsVisible;
        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set { SetProperty(ref _IsDetailsVisible, value); }
        }

        bool _IsDetailsBusy;
        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set { SetProperty(ref _IsDetailsBusy, value); }
        }

        bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }

        public IEnumerable<ClassDocument> DocumentsData { get; set; }
        ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }

        DelegateCommand<ClassItem> _SelectSubjectCmd;
        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// Opens the details panel, titled with the student's name from PageName plus a fixed
        /// Arabic label, then loads that student's absences.
        /// </summary>
        async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            FilesTitle = parameter.PageName + " -  الغياب " ;
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);
        }

        DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// An empty string is ignored. Without share support the URI goes to the platform;
        /// otherwise the in-app browser is used, and any exception it throws is swallowed.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                    return;
                }

                await Task.Delay(100);

                try
                {
                    var result = await CrossShare.Current.OpenBrowser(file);
                }
                catch (System.Exception e)
                {
                    System.Exception m = e;
                }
            }
        }

        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Each details load increments this counter; a load whose number no longer matches when
        /// its service call returns discards its result.
        /// </summary>
        int _detailsLoadVersion;

        /// <summary>
        /// Clearing IsDetailsBusy lets a new LoadDetailsData start while an earlier one is still
        /// awaiting, and the version check keeps the earlier one from overwriting the newer result.
        /// </summary>
        void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
        }

        /// <summary>
        /// Fetches one student's absence dates from one year before today up to today, both as
        /// yyyy-MM-dd strings, and turns each date into a FileDetail row.
        /// </summary>
        async Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                int version = ++_detailsLoadVersion;
                try
                {
                    var ss = SchoolServiceFactory.GetSchoolService( MasterVM.studentSetting);
                    var attendaceInput = new AttendanceInput();
                    // ClassID holds the student's civil id, set when LoadDataForSelectedClass
                    // mapped the students.
                    attendaceInput.CivilID = subItem.ClassID;
                    attendaceInput.FromDate = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
                    attendaceInput.ToDate = DateTime.Now.ToString("yyyy-MM-dd");
                    var StudentsAttendanceData = await ss.GetStudentAttendance(attendaceInput);
                    // A stale load returns without touching IsDetailsBusy, which by then belongs
                    // to the newer load.
                    if (version != _detailsLoadVersion)
                        return;
                    FilesList = new ObservableCollection<FileDetail>();
                    // Select is lazy, so the FileDetail objects are created as the loop below
                    // enumerates them.
                    var data = StudentsAttendanceData.Select(p =>
                        new FileDetail
                        {
                            IconText = "\uF273",
                            Title = p.AbsentDate,
                            FileLocation = "",
                            ShowDetailsIcon = false
                        });
                    foreach (var item in data)
                    {
                        FilesList.Add(item);
                    }

                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();

                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;
                   
                }
                catch (Exception x)
                {
                    // Stale failures are ignored the same way, so they cannot clear
                    // IsThereFilesData for the newer load.
                    if (version != _detailsLoadVersion)
                        return;
                    IsThereFilesData = false;
                }
                IsDetailsBusy = false;
            }
        }

        #endregion
    }
}

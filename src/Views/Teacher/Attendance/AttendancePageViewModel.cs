/*
 * Builds a teacher's student list and shows each chosen student's absence dates for the past year
 * in a details panel. The constructor starts LoadAllData without awaiting it. LoadAllData reads a
 * per-user cache and calls the school service only when nothing is cached. RefreshSubjectsCmd
 * always goes to the service and rewrites the same cache entry. Selecting a student opens the
 * panel and runs LoadDetailsData, and GoBackCmd hides the panel again. A version counter stops an
 * older detail load from overwriting the results of a newer one.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.Classes;
using MELVILIN.Views.Teacher.TeacherMaster;
using Newtonsoft.Json;
using Plugin.Share;
using Prism.Commands;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Attendance
{
    public class AttendancePageViewModel : TeacherViewModelBase
    {
        #region Fileds



        private bool _IsThereDataForSubjects;
        private bool _IsSubjectsRefreshing;
        IEnumerable<TeacherClass> ClassesData;
        DelegateCommand _RefreshSubjectsCmd;

        private string _FilesTitle;
        private bool _IsDetailsVisible;
        private bool _IsDetailsBusy;
        private bool _IsThereFilesData;

        private ObservableCollection<MELVILIN.Models.DTO.FileDetail> _FilesList;
 


        DelegateCommand<ClassItem> _SelectSubjectCmd;
        DelegateCommand<string> _OpenFileCmd;
        DelegateCommand _GoBackCmd;
        /// <summary>
        /// Incremented at the start of each detail load and compared after each await. GoBackCmd
        /// clears IsDetailsBusy, so a second student can be picked while the first request is still
        /// running; the counter lets only the newest request write FilesList or change
        /// IsDetailsBusy.
        /// </summary>
        int _detailsLoadVersion;
        #endregion
        #region Constructor

        public AttendancePageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Called from the constructor without being awaited, so the view model is returned with
        /// empty collections and the bindings fill in once LoadAllData completes.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;
            // ClassesList must be non-null before LoadAllData runs, because that method reads its
            // Count.
            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();

            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;

            FilesTitle = "";
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<MELVILIN.Models.DTO.FileDetail>();

            await LoadAllData();
        }
        #endregion

        #region Generic Call

        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set { SetProperty(ref _IsThereDataForSubjects, value); }
        }
        public bool IsSubjectsRefreshing
        {
            get { return _IsSubjectsRefreshing; }
            set { SetProperty(ref _IsSubjectsRefreshing, value); }
        }
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                
                IsBusy = false;
            }
        }

        private ObservableCollection<ClassItem> _ClassesList;
        public ObservableCollection<ClassItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        /// <summary>
        /// Loads only while ClassesList is empty, and the IsBusy check keeps calls from
        /// overlapping. Data comes from the cache when present, otherwise from the service when the
        /// device is online.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                
                if (ClassesList.Count <= 0)
                {
                    // The cache is scoped to the logged-in user's login name, so teachers on the
                    // same device never see each other's entries.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        IEnumerable<MyClassStudents> ClassesStudentsData = null;

                        // A cache hit skips the network entirely, so the cached list is reused
                        // until a refresh or a failure removes it.
                        var cacheItemsStudents = await cache.GetObject<IEnumerable<MyClassStudents>>("TeacherClassesStudents");
                        if (cacheItemsStudents != null)
                        {
                            ClassesStudentsData = cacheItemsStudents;
                        }
                        else
                        {
                            // Offline with nothing cached, ClassesStudentsData stays null and the
                            // loop below throws. The catch then drops the cache entry, ClassesList
                            // stays the empty collection, and the no-data state is shown.
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                ClassesStudentsData = await ss.GetAllStudentsForTeacher();
                                if (ClassesStudentsData != null)
                                {
                                    // Only non-null results are stored, and Flush persists them
                                    // before the method continues.
                                    await cache.InsertObject("TeacherClassesStudents", ClassesStudentsData);
                                    await cache.Flush();
                                }
                            }
                        }

                        // Each student becomes a ClassItem. ClassID carries the student's civil
                        // id, which LoadDetailsData later sends as CivilID. PageName carries the
                        // student name, which becomes the details title.
                        ClassesList = new ObservableCollection<ClassItem>();
                        foreach (var item in ClassesStudentsData)
                        {
                            ClassesList.Add(new ClassItem
                            {
                                ClassID = item.Student_Civil_id,
                                ClassLink = "",
                                ClassName = item.ClassName,
                                PageID = "1",
                                PageName = item.StudentName
                            });
                        }

                        // An empty result is removed from the cache so the next load asks the
                        // service again instead of reusing an empty list.
                        if (ClassesList.Count <= 0)
                        {
                            await cache.RemoveObject("TeacherClassesStudents");
                            await cache.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        await cache.RemoveObject("TeacherClassesStudents");
                        await cache.Flush();
                    }
                }

                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;

                IsBusy = false;
            }
        }
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Unlike LoadAllData, this ignores IsBusy and never reads the cache. Offline,
        /// ClassesStudentsData stays null and the loop throws after ClassesList has already been
        /// replaced by an empty collection. The catch then stops the refresh indicator and drops
        /// the cache entry, while IsThereDataForSubjects keeps its earlier value.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;

                IEnumerable<MyClassStudents> ClassesStudentsData = null;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ClassesStudentsData = await ss.GetAllStudentsForTeacher();
                    if (ClassesStudentsData != null)
                    {
                        await cache.InsertObject("TeacherClassesStudents", ClassesStudentsData);
                        await cache.Flush();
                    }
                }

                ClassesList = new ObservableCollection<ClassItem>();
                foreach (var item in ClassesStudentsData)
                {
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
                    await cache.RemoveObject("TeacherClassesStudents");
                    await cache.Flush();
                }
                

                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                IsSubjectsRefreshing = false;
            }
            catch (Exception ex)
            {
                IsSubjectsRefreshing = false;
                await cache.RemoveObject("TeacherClassesStudents");
                await cache.Flush();
            }
        }

        #endregion

        #region Details Page


        public string FilesTitle
        {
            get { return _FilesTitle; }
            set { SetProperty(ref _FilesTitle, value); }
        }

        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set { SetProperty(ref _IsDetailsVisible, value); }
        }


        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set { SetProperty(ref _IsDetailsBusy, value); }
        }

        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }


        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        public ObservableCollection<MELVILIN.Models.DTO.FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }
        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        private async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            // The title is the student name followed by a fixed suffix.
            FilesTitle = parameter.PageName + " -  الغياب ";
            // The panel is shown before the load starts, so its busy state is visible while
            // attendance is fetched.
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);
        }
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// An empty string does nothing. Where the share plugin is unsupported, the link is handed
        /// to Device.OpenUri instead. Errors from OpenBrowser are swallowed, and its result is not
        /// used.
        /// </summary>
        private async void ExecuteOpenFileCmd(String file)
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
                    var success = await CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception e)
                {
                }

            }
        }
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clearing IsDetailsBusy lets a new selection start a load even while an older one is
        /// pending; _detailsLoadVersion keeps that older load from writing its results.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
        }

        private async Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // Taking the version before the first await means any later selection bumps the
                // counter and marks this load as stale.
                int version = ++_detailsLoadVersion;

                try
                {


                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // The query covers one year back to today. FromDate is the same calendar day
                    // one year earlier and ToDate is today, both formatted yyyy-MM-dd.
                    MELVILIN.Models.DTO.AttendanceInput attendaceInput = new MELVILIN.Models.DTO.AttendanceInput
                    {
                        CivilID = subItem.ClassID,
                        FromDate = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd"),
                        ToDate = DateTime.Now.ToString("yyyy-MM-dd"),
                    };
                    IEnumerable<StudentAttendance> StudentsAttendanceData = await ss.GetStudentAttendance(attendaceInput);
                    // A stale load returns without touching IsDetailsBusy, because the newer load
                    // now owns that flag.
                    if (version != _detailsLoadVersion) return;

                    // Each attendance record becomes a row with a fixed icon glyph, the absence
                    // date as its title, an empty location and no details icon.
                    FilesList = new ObservableCollection<MELVILIN.Models.DTO.FileDetail>();
                    foreach (var item in StudentsAttendanceData)
                    {
                        MELVILIN.Models.DTO.FileDetail temp = new MELVILIN.Models.DTO.FileDetail();
                        temp.IconText = "\uF273";
                        temp.Title = item.AbsentDate;
                        temp.FileLocation = "";
                        temp.ShowDetailsIcon = false;
                        FilesList.Add(temp);
                    }
                    // FilesList was just assigned, so this fallback never changes it here.
                    if(FilesList == null) FilesList = new ObservableCollection<MELVILIN.Models.DTO.FileDetail>();
                    if (FilesList?.Count > 0) IsThereFilesData = true; else IsThereFilesData = false;




                }
                catch (Exception e)
                {
                    // A failure in a stale load is ignored. For the current load, FilesList keeps
                    // whatever it held before, and only IsThereFilesData is cleared.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;

                }
                finally
                {
                    

                }
                // Reached only by the current load, after success or a caught failure, and it
                // re-enables selection.
                IsDetailsBusy = false;
            }
        }

        #endregion


    }
}

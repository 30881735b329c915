/*
 * Backs a school-management exams screen that goes from a list of all classes, to the sections of
 * a chosen class, to the exam calendar of a chosen section, each step feeding the next. Class and
 * section lists are read first from a per-user Cache under fixed keys. They are fetched through
 * SchoolServices only on a cache miss with internet available. Non-empty results are stored back,
 * and empty or failing results delete the key. The refresh command only deletes those keys, so the
 * next load goes to the service. Exam details load under IsDetailsBusy with a version counter, so
 * a load overtaken by a newer one drops its result.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.Classes;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Exams
{
    /// <summary>
    /// The TeacherMasterPageViewModel passed in reaches the base class, and its studentSetting
    /// supplies the login name and service settings used by every load here.
    /// </summary>
    public class ExamsPageViewModel : MELVILIN.InfraStructure.V2.SchoolMgmtViewModelBase
    {
        #region Constructor

        /// <summary>
        /// InitiatePage is not awaited, so the constructor returns before the class list has
        /// loaded.
        /// </summary>
        public ExamsPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Each bound collection is set to an empty instance before LoadAllData runs, so bindings
        /// and the later Count checks see a list even when no data arrives.
        /// </summary>
        private async void InitiatePage()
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
            FilesList = new ObservableCollection<ClassExamCalendar>();
            await LoadAllData();
        }

        #endregion Constructor

        #region Properties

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
        #endregion Properties

        #region Load Methods

        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                

                IsBusy = false;
            }
        }

        #endregion Load Methods

        #region Class

        private ObservableCollection<ClassItem> _ClassesList;

        public ObservableCollection<ClassItem> ClassesList
        {
            get { return _ClassesList; }
            set { SetProperty(ref _ClassesList, value); }
        }

        /// <summary>
        /// Raw section result from the service, kept so the same sequence can be written to the
        /// cache.
        /// </summary>
        private IEnumerable<TeacherClass> ClassesData;

        #endregion Class


        #region AllClasses

        private TeacherClass _selectedClass;

        public TeacherClass SelectedClass
        {
            get => _selectedClass;
            set { SetProperty(ref _selectedClass, value); }
        }


        private ObservableCollection<TeacherClass> _allClassesList;

        public ObservableCollection<TeacherClass> AllClassesList
        {
            get { return _allClassesList; }
            set { SetProperty(ref _allClassesList, value); }
        }

        /// <summary>
        /// Raw all-classes result from the service, kept so the same sequence can be written to the
        /// cache.
        /// </summary>
        private IEnumerable<TeacherClass> AllClassesData;

        /// <summary>
        /// Guarded by IsBusy, so a call made while another load is running does nothing.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // The cache is built from the login name, so each user reads and writes their own
                // entries.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    IEnumerable<TeacherClass> cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("MgmtAllClassesList");
                    // Any cached sequence is used without asking the service; if it is empty, the
                    // check below then deletes the key.
                    if (cacheItems != null)
                    {
                        AllClassesList = new ObservableCollection<TeacherClass>();
                        foreach (TeacherClass item in cacheItems)
                        {
                            AllClassesList.Add(item);
                        }
                    }
                    else
                    {
                        // With no cache entry and no connection, AllClassesList keeps its current
                        // value, which is the empty list from InitiatePage on first load.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            AllClassesData = await ss.GetAllSchoolClasses();
                            AllClassesList = new ObservableCollection<TeacherClass>();
                            foreach (TeacherClass item in AllClassesData)
                            {
                                AllClassesList.Add(item);
                            }
                            // Only a non-empty answer is cached, so an empty one is asked for
                            // again on the next load.
                            if (AllClassesList.Count > 0)
                            {
                                await cache.InsertObject<IEnumerable<TeacherClass>>("MgmtAllClassesList", AllClassesData);
                                await cache.Flush();
                            }
                        }
                    }
                    if (!(AllClassesList.Count > 0))
                    {
                        await cache.RemoveObject("MgmtAllClassesList");
                        await cache.Flush();
                    }
                }
                catch (Exception)
                {
                    // A failure in reading, fetching or writing deletes the key, so the same entry
                    // is not read back on the next load.
                    await cache.RemoveObject("MgmtAllClassesList");
                    await cache.Flush();
                }
                // The null-conditional comparison yields false when the list is null, so the flag
                // is false rather than throwing.
                IsThereDataForSubjects = AllClassesList?.Count > 0;
                IsBusy = false;
            }
        }
        /// <summary>
        /// Runs on every class chosen and replaces ClassesList with that class's sections.
        /// SelectedClass must not be null, because its ClassLink builds the cache key.
        /// </summary>
        public async Task LoadDataForSelectedClass()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {

                        // The key is built per class link; for example, link "A" gives
                        // "ClassesList-A".
                        IEnumerable<TeacherClass> cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("ClassesList-" + SelectedClass.ClassLink);
                        if (cacheItems != null)
                        {
                            ClassesList = new ObservableCollection<ClassItem>();
                            foreach (TeacherClass item in cacheItems)
                            {
                                // Each section becomes a ClassItem with "()" stripped from its
                                // name; PageID "2" is the value LoadDetailsData checks before
                                // loading exams, and PageName is later shown in FilesTitle.
                                ClassesList.Add(new ClassItem { ClassID = item.ClassID, ClassLink = item.ClassLink, ClassName = item.ClassNameAr.Replace("()", ""), LevelNum = item.LevelNum, PageID = "2", PageName = "عرض اختبارات الفصل" });
                            }
                        }
                        else
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                // The selected class's link is put into the service's
                                // UserInfobj.ClassName before teacher classes are requested.
                                ss.UserInfobj.ClassName = SelectedClass.ClassLink;
                                ClassesData = await ss.GetTeacherClasses();
                                ClassesList = new ObservableCollection<ClassItem>();
                                foreach (TeacherClass item in ClassesData)
                                {
                                    ClassesList.Add(new ClassItem { ClassID = item.ClassID, ClassLink = item.ClassLink, ClassName = item.ClassNameAr.Replace("()", ""), LevelNum = item.LevelNum, PageID = "2", PageName = "عرض اختبارات الفصل" });
                                }
                                if (ClassesList.Count > 0)
                                {
                                    await cache.InsertObject<IEnumerable<TeacherClass>>("ClassesList-" + SelectedClass.ClassLink, ClassesData);
                                    await cache.Flush();
                                }
                            }
                        }
                        // An empty section list, from cache or service, deletes this class's key.
                        if (!(ClassesList.Count > 0))
                        {
                            await cache.RemoveObject("ClassesList-" + SelectedClass.ClassLink);
                            await cache.Flush();
                        }
                    }
                    catch (Exception)
                    {
                        // Any failure deletes this class's key so the next selection asks the
                        // service again.
                        await cache.RemoveObject("ClassesList-" + SelectedClass.ClassLink);
                        await cache.Flush();
                    }
                // IsThereDataForSubjects is shared with LoadAllData; after a class is chosen it
                // reflects the section list, not the all-classes list.
                IsThereDataForSubjects = ClassesList?.Count > 0;
                IsBusy = false;
            }
        }

        #endregion


        #region Refresh
        private DelegateCommand _RefreshSubjectsCmd;

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Only deletes cached entries and toggles IsSubjectsRefreshing; it does not reload either
        /// list itself.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            IsSubjectsRefreshing = true;
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                await cache.RemoveObject("MgmtAllClassesList");
                await cache.Flush();
                // The section key is built from the selected class's link, so it can be deleted
                // only when a class is selected.
                if (SelectedClass != null)
                {
                    await cache.RemoveObject("ClassesList-" + SelectedClass?.ClassLink);
                    await cache.Flush();
                }
            }
            catch (Exception)
            {
                // On failure the flag is cleared here and again on the line after the catch.
                IsSubjectsRefreshing = false;
            }
            IsSubjectsRefreshing = false;
        }
        #endregion

        #region Details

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



        private ObservableCollection<ClassExamCalendar> _FilesList;

        public ObservableCollection<ClassExamCalendar> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }

        #endregion Details

        #region Command


        private DelegateCommand<ClassItem> _SelectSubjectCmd;

        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// The parameter must not be null. FilesTitle joins name and page name with " - ", so
        /// ClassName "7-1" gives "7-1 - " followed by PageName. The panel is shown before loading
        /// so its busy state is visible.
        /// </summary>
        private async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            FilesTitle = parameter.ClassName + " - " + parameter.PageName;
            IsDetailsVisible = true;
            await LoadDetailsData(parameter);
        }

        #endregion Command

        #region Back
        private DelegateCommand _GoBackCmd;

        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Incremented at the start of each details load; a load compares its captured value after
        /// awaiting to detect that a newer load has started.
        /// </summary>
        private int _detailsLoadVersion;

        /// <summary>
        /// Clearing IsDetailsBusy lets a new LoadDetailsData start while an earlier one is still
        /// awaiting; the version counter keeps the older one from overwriting the newer result.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
        }

        #endregion Back


        /// <summary>
        /// Guarded by IsDetailsBusy, so a second selection while a load runs is ignored unless
        /// GoBack has cleared the flag.
        /// </summary>
        private async Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                // The version captured here identifies this load for the checks after each await
                // and in the catch.
                int version = ++_detailsLoadVersion;
                try
                {
                    #region create userInfo obj

                    #region Create new instance to fix assignment and assessment sid after first load

                    // A SchoolServices instance is built here rather than taken from
                    // SchoolServiceFactory, and the user's fields are copied into its UserInfobj
                    // one by one.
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

                    ss.UserInfobj.ClassName = subItem.ClassLink;
                    ss.UserInfobj.SubjectName = "";


                    #endregion Create new instance to fix assignment and assessment sid after first load

                    // ClassName is assigned at several steps; for exam loads, the value sent is
                    // the one built from level and class ID below.
                    ss.UserInfobj.ClassName = subItem.ClassName;
                    ss.UserInfobj.SubjectName = subItem.LevelNum;
                    ss.UserInfobj.userSID = subItem.ClassLink;

                    #endregion create userInfo obj

                    #region  Exams
                    if (subItem.PageID == "2")
                    {
                        // For example, LevelNum "10" and ClassID "3" give "10-3".
                        ss.UserInfobj.ClassName = subItem.LevelNum + "-" + subItem.ClassID;
                        IEnumerable<ClassExamCalendar> ExamData = await ss.GetAllExamCalendarForTopMang();
                        // A stale load returns here without touching FilesList and skips the final
                        // IsDetailsBusy reset, leaving that to the newer load.
                        if (version != _detailsLoadVersion)
                            return;
                        FilesList = new ObservableCollection<ClassExamCalendar>();
                        // Each result is copied into a new ClassExamCalendar carrying only
                        // ItemTemplate, Title and Modified.
                        foreach (ClassExamCalendar item in ExamData)
                        {
                            ClassExamCalendar temp = new ClassExamCalendar();
                            // Every row gets the same fixed glyph string as its template.
                            temp.ItemTemplate = "\uF073";
                            if (!string.IsNullOrEmpty(item.Title))
                            {
                                #region Title

                                // Titles over 40 characters are cut to 40, then back to the last
                                // space. If the first 40 characters hold their last space at index
                                // 33, 33 characters remain; with no space, all 40 remain. The
                                // shortened title is written back into the service item before it
                                // is copied.
                                if (item.Title.Length > 40)
                                {
                                    String TempSubString = item.Title.Substring(0, 40);
                                    int lastSpace = TempSubString.LastIndexOf(' ');
                                    item.Title = lastSpace >= 0 ? TempSubString.Substring(0, lastSpace) : TempSubString;
                                }
                                #endregion
                            }
                            temp.Title = item.Title;
                            temp.Modified = item.Modified;


                            FilesList.Add(temp);
                        }
                    }


                    #endregion
                    // For a PageID other than "2", FilesList keeps its previous contents, and its
                    // count decides IsThereFilesData.
                    if (FilesList == null)
                        FilesList = new ObservableCollection<ClassExamCalendar>();

                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;
                }
                catch (Exception)
                {
                    // A failure in a stale load leaves all state to the newer load.
                    if (version != _detailsLoadVersion)
                        return;
                    IsThereFilesData = false;
                }
                finally
                {
                }

                // Reached after success or after a failure in the current load, freeing the next
                // selection to load.
                IsDetailsBusy = false;
            }
        }
    }
}

/*
 * Shows a teacher's classes as a list in which each class appears three times, once per detail
 * page (students, class documents, study plans), and loads the chosen page's rows into a shared
 * details list. LoadAllData runs once from the constructor and ExecuteRefreshSubjectsCmd runs on
 * demand; both fetch classes from the school service, expand them into ClassItem rows and store
 * the raw class list in a per-user cache. Selecting a row sets FilesTitle, opens the details panel
 * and calls LoadDetailsData, which remembers the row in SelectedSubItem and fills FilesList.
 * ExecuteDeleteDocument later reuses SelectedSubItem and rebuilds FilesList from the delete reply.
 * IsBusy guards the class load, IsDetailsBusy guards detail loads and deletes, and a version
 * counter drops detail results that arrive after a newer load began.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.TeacherMaster;
using Plugin.Share;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Classes
{
    /// <summary>
    /// View model for the teacher classes page; every service call and the cache key read the
    /// signed-in user's details through MasterVM.studentSetting.
    /// </summary>
    public class ClassesPageViewModel : TeacherViewModelBase
    {        
        #region Variables

        /// <summary>
        /// Whether the add action is offered; set true only while the documents or study plan page
        /// (PageID "2" or "3") is loading or shown, and reset by GoBackCmd and at the start of each
        /// detail load.
        /// </summary>
        bool _IsAddCommandVisible;
        /// <summary>
        /// True when ClassesList has at least one row; recomputed at the end of each class load and
        /// each successful refresh.
        /// </summary>
        private bool _IsThereDataForSubjects;
        /// <summary>
        /// Raised while ExecuteRefreshSubjectsCmd runs and cleared on both its success and failure
        /// paths.
        /// </summary>
        private bool _IsSubjectsRefreshing;

        /// <summary>
        /// Raw classes as returned by the school service; this, not ClassesList, is what gets
        /// written to the cache, so a cache read has to expand it into rows again.
        /// </summary>
        IEnumerable<TeacherClass> ClassesData;

        /// <summary>
        /// Created lazily on first access of RefreshSubjectsCmd and reused afterwards.
        /// </summary>
        DelegateCommand _RefreshSubjectsCmd;

        #endregion

        #region Constructor
        /// <summary>
        /// InitiatePage is async void, so the constructor returns once LoadAllData reaches its
        /// first pending await; the property setup before that runs synchronously, so collections
        /// are non-null when the view binds.
        /// </summary>
        public ClassesPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Resets every page flag and collection before loading, so ClassesList and FilesList start
        /// as empty collections; exceptions after the first await cannot be observed by the
        /// constructor.
        /// </summary>
        async void InitiatePage()
        {
            Title = "ELearningPageViewModel";

            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;

            ClassesList = new ObservableCollection<ClassItem>();
            ClassesData = new List<TeacherClass>();
            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;

            IsAddCommandVisible = false;
            FilesTitle = "";

            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();

            await LoadAllData();
        }
        #endregion

        #region Properties

        #region IsAddCommandVisible
        public bool IsAddCommandVisible
        {
            get => _IsAddCommandVisible;
            set => SetProperty(ref _IsAddCommandVisible, value);
        }
        #endregion

        #region IsThereDataForSubjects
        public bool IsThereDataForSubjects
        {
            get => _IsThereDataForSubjects;
            set => SetProperty(ref _IsThereDataForSubjects, value);
        }
        #endregion

        #region IsSubjectsRefreshing
        public bool IsSubjectsRefreshing
        {
            get => _IsSubjectsRefreshing;
            set => SetProperty(ref _IsSubjectsRefreshing, value);
        }
        #endregion


        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                IsBusy = false;
            }
        }

        private ObservableCollection<ClassItem> _ClassesList;
        public ObservableCollection<ClassItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        #region Load
        /// <summary>
        /// Loads the class list once, guarded by IsBusy so a second call while one is running does
        /// nothing. It tries the per-user cache first, falls back to the school service when
        /// online, and ends with IsThereDataForSubjects matching whether any rows were built.
        /// </summary>
        async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                // The cache is scoped to the login name, so each teacher using the device keeps a
                // separate TeacherClassesList entry.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                // These removal calls sit outside the try, so a failure here is not caught by the
                // handler below.
                await cache.RemoveObject("TeacherClassesList");
                await cache.Flush();
                try
                {

                    IEnumerable<TeacherClass> cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("TeacherClassesList");
                    // A cache hit rebuilds rows from the stored TeacherClass objects; rows from
                    // this path carry no SubjectID.
                    if (cacheItems != null)
                    {
                        // Each class expands to three rows that differ only in PageID and
                        // PageName, in the order 1, 2, 3; for example 4 cached classes give 12
                        // rows. Replace strips every "()" from the Arabic class name, so "Math ()"
                        // becomes "Math " with the space kept.
                        ClassesList = new ObservableCollection<ClassItem>();
                        foreach (var item in cacheItems)
                        {
                            ClassesList.Add(new ClassItem
                            {
                                ClassID = item.ClassID,
                                ClassLink = item.ClassLink,
                                ClassName = item.ClassNameAr.Replace("()", ""),
                                LevelNum = item.LevelNum,
                                PageID = "1",
                                PageName = "قائمة الطلاب",
                            });
                            ClassesList.Add(new ClassItem
                            {
                                ClassID = item.ClassID,
                                ClassLink = item.ClassLink,
                                ClassName = item.ClassNameAr.Replace("()", ""),
                                LevelNum = item.LevelNum,
                                PageID = "2",
                                PageName = "ملفات الفصل",
                            });
                            ClassesList.Add(new ClassItem
                            {
                                ClassID = item.ClassID,
                                ClassLink = item.ClassLink,
                                ClassName = item.ClassNameAr.Replace("()", ""),
                                LevelNum = item.LevelNum,
                                PageID = "3",
                                PageName = "الخطط الدراسية",
                            });
                        }
                    }
                    else
                    {
                        // With no connection and no cached entry the list is left as it was (the
                        // empty collection from InitiatePage on first load), so the empty-list
                        // cleanup below runs.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            // The service result is kept in ClassesData both for expansion here
                            // and for writing to the cache.
                            ClassesData = await ss.GetTeacherClasses();

                            // Unlike the cache and refresh paths, rows built here copy SubjectID,
                            // which LoadDetailsData later sends as userSID.
                            ClassesList = new ObservableCollection<ClassItem>();
                            foreach (var item in ClassesData)
                            {
                                ClassesList.Add(new ClassItem
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "1",
                                    PageName = "قائمة الطلاب",
                                    SubjectID = item.SubjectID
                                });
                                ClassesList.Add(new ClassItem
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "2",
                                    PageName = "ملفات الفصل",
                                    SubjectID = item.SubjectID
                                });
                                ClassesList.Add(new ClassItem
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "3",
                                    PageName = "الخطط الدراسية",
                                    SubjectID = item.SubjectID
                                });
                            }

                            // Only a non-empty result is cached, so an empty server reply never
                            // becomes the stored value.
                            if (ClassesList.Count > 0)
                            {
                                await cache.InsertObject("TeacherClassesList", ClassesData);
                                await cache.Flush();
                            }
                        }
                    }

                    // An empty list, whether from the cache or the server, clears the cache entry
                    // so the next load goes back to the service.
                    if (!(ClassesList.Count > 0))
                    {
                        await cache.RemoveObject("TeacherClassesList");
                        await cache.Flush();
                    }
                }
                catch (Exception)
                {
                    // Any failure, including a null ClassNameAr during expansion, discards the
                    // cached entry; ClassesList keeps whatever rows were added before the
                    // exception.
                    await cache.RemoveObject("TeacherClassesList");
                    await cache.Flush();
                }

                // Decides the no-data state from the rows actually built, so a partial list left
                // by an exception still counts as data.
                if (ClassesList?.Count > 0)
                    IsThereDataForSubjects = true;
                else
                    IsThereDataForSubjects = false;

                IsBusy = false;
            }
        }
        #endregion

        #region RefreshSubjectsCmd
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));
        /// <summary>
        /// Reloads classes straight from the service, skipping the cache read, and rewrites the
        /// cache on a non-empty result. There is no IsBusy check, so it can run alongside
        /// LoadAllData; both replace ClassesList with a new collection and the later assignment
        /// wins.
        /// </summary>
        async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;

                // Offline, nothing is fetched and the current rows stay; the data flag below is
                // still recomputed.
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ClassesData = await ss.GetTeacherClasses();
                    // Rows built here omit SubjectID, the same as the cache path in LoadAllData.
                    ClassesList = new ObservableCollection<ClassItem>();
                    foreach (var item in ClassesData)
                    {
                        ClassesList.Add(new ClassItem
                        {
                            ClassID = item.ClassID,
                            ClassLink = item.ClassLink,
                            ClassName = item.ClassNameAr.Replace("()", ""),
                            LevelNum = item.LevelNum,
                            PageID = "1",
                            PageName = "قائمة الطلاب",
                        });
                        ClassesList.Add(new ClassItem
                        {
                            ClassID = item.ClassID,
                            ClassLink = item.ClassLink,
                            ClassName = item.ClassNameAr.Replace("()", ""),
                            LevelNum = item.LevelNum,
                            PageID = "2",
                            PageName = "ملفات الفصل",
                        });
                        ClassesList.Add(new ClassItem
                        {
                            ClassID = item.ClassID,
                            ClassLink = item.ClassLink,
                            ClassName = item.ClassNameAr.Replace("()", ""),
                            LevelNum = item.LevelNum,
                            PageID = "3",
                            PageName = "الخطط الدراسية",
                        });
                    }
                    if (ClassesList.Count > 0)
                    {
                        await cache.InsertObject("TeacherClassesList", ClassesData);
                        await cache.Flush();
                    }
                }

                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                IsSubjectsRefreshing = false;
            }
            catch (Exception)
            {
                // The flag is cleared before the cache calls so the refresh indicator stops even
                // if they fail; IsThereDataForSubjects is not recomputed on this path.
                IsSubjectsRefreshing = false;
                await cache.RemoveObject("TeacherClassesList");
                    await cache.Flush();
            }
        }
        #endregion

        #region FilesTitle
        /// <summary>
        /// Heading for the details panel in the form "ClassName - PageName" of the selected row;
        /// empty until a row is chosen.
        /// </summary>
        string _FilesTitle;
        public string FilesTitle
        {
            get => _FilesTitle;
            set => SetProperty(ref _FilesTitle, value);
        }
        #endregion

        #region IsDetailsVisible
        /// <summary>
        /// Set by selecting a row, cleared by GoBackCmd.
        /// </summary>
        bool _IsDetailsVisible;
        public bool IsDetailsVisible
        {
            get => _IsDetailsVisible;
            set => SetProperty(ref _IsDetailsVisible, value);
        }
        #endregion
        #region IsDetailsBusy
        /// <summary>
        /// Guards LoadDetailsData and ExecuteDeleteDocument so only one of them runs at a time,
        /// unless GoBackCmd clears it while a load is still waiting.
        /// </summary>
        bool _IsDetailsBusy;
        public bool IsDetailsBusy
        {
            get => _IsDetailsBusy;
            set => SetProperty(ref _IsDetailsBusy, value);
        }
        #endregion
        #region IsThereFilesData
        /// <summary>
        /// True when FilesList has rows after a load or delete; forced false when either fails.
        /// </summary>
        bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get => _IsThereFilesData;
            set => SetProperty(ref _IsThereFilesData, value);
        }
        #endregion

        /// <summary>
        /// Holds the last reply from GetClassDocuments; the student and study plan pages and
        /// deletes do not update it.
        /// </summary>
        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        #region FilesList
        /// <summary>
        /// Shared by all three detail pages: document or study plan entries, or students, each
        /// mapped to a FileDetail with an icon, title and location.
        /// </summary>
        ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get => _FilesList;
            set => SetProperty(ref _FilesList, value);
        }
        #endregion

        #region SelectSubjectCmd
        DelegateCommand<ClassItem> _SelectSubjectCmd;
        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));
        /// <summary>
        /// Sets the heading and opens the panel before the load starts, so the title is already
        /// shown while IsDetailsBusy is true.
        /// </summary>
        async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {
            FilesTitle = parameter.ClassName + " - " + parameter.PageName;
            IsDetailsVisible = true;

            await LoadDetailsData(parameter);
        }
        #endregion

        #region OpenFileCmd
        DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// Opens a file location. Empty strings, such as the locations given to student rows, are
        /// ignored. Where the share plugin is unsupported the URI goes to the platform through
        /// Device.OpenUri; otherwise, after a 100 ms pause, it opens through CrossShare's browser
        /// call, whose result is unused and whose exceptions are swallowed.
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
                    var opened = await CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region GoBackCmd
        /// <summary>
        /// Incremented at the start of every LoadDetailsData; a load whose captured number no
        /// longer matches after its await has been overtaken and returns without touching FilesList
        /// or the flags.
        /// </summary>
        int _detailsLoadVersion;
        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        /// <summary>
        /// Clearing IsDetailsBusy here lets a new detail load start even while an earlier one is
        /// still waiting on the service; the version counter then makes the earlier one discard its
        /// result.
        /// </summary>
        void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
            IsAddCommandVisible = false;
        }
        #endregion

        #region SelectedSubItem
        /// <summary>
        /// Copy of the row last passed to LoadDetailsData; ExecuteDeleteDocument reads its IDs and
        /// PageID to decide what to delete and how to rebuild the list.
        /// </summary>
        ClassItem _SelectedSubItem;
        public ClassItem SelectedSubItem
        {
            get => _SelectedSubItem;
            set => SetProperty(ref _SelectedSubItem, value);
        }
        #endregion

        #region DeleteDocument
        DelegateCommand<string> _DeleteDocument;
        public DelegateCommand<string> DeleteDocument => _DeleteDocument ?? (_DeleteDocument = new DelegateCommand<string>(ExecuteDeleteDocument));
        /// <summary>
        /// Deletes the entry with the given title from the current page and rebuilds FilesList from
        /// what the service returns. If no row has been loaded yet, SelectedSubItem is null, the
        /// access throws, and the handler only sets IsThereFilesData to false.
        /// </summary>
        async void ExecuteDeleteDocument(string docTitle)
        {
            if (!IsDetailsBusy)
            {
                IsDetailsBusy = true;
                try
                {
                    // Credentials are copied field by field from the signed-in user onto the
                    // service's request object, then overlaid with the selected row's class
                    // identifiers.
                    SchoolServices ss = new SchoolServices();
                    ss.UserInfobj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    ss.UserInfobj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;

                    ss.UserInfobj.ClassName = SelectedSubItem.ClassID;
                    ss.UserInfobj.SubjectName = SelectedSubItem.LevelNum;
                    ss.UserInfobj.userSID = SelectedSubItem.ClassLink;
                    // This second assignment replaces the user type copied above, so the request
                    // carries the trimmed document title in UserType.
                    ss.UserInfobj.UserType = docTitle.Trim();

                    // Only the documents ("2") and study plan ("3") pages have a delete call; on
                    // PageID "1" neither branch runs, FilesList is left as it was and only
                    // IsThereFilesData is recomputed.
                    if (SelectedSubItem.PageID == "2")
                    {
                        // The reply is treated as the remaining list, so a null reply leaves an
                        // empty FilesList.
                        var docData = await ss.DeleteClassDocuments();

                        FilesList = new ObservableCollection<FileDetail>();

                        if (docData != null)
                        {
                            foreach (var item in docData)
                            {

                                FileDetail temp = new FileDetail();

                                // The icon is picked by substring in the lower-cased location,
                                // checked in the order ".pdf", ".doc", ".ppt", then a generic
                                // icon. Because Contains is used, "notes.docx" matches ".doc" and
                                // "a.pdf.zip" gets the PDF icon. A null FileLocation throws and
                                // ends the whole rebuild.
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
                                    // Titles over 40 characters are cut to the first 40 and then
                                    // back to the last space inside them. For a 50-character title
                                    // whose 40-character prefix has its last space at index 33,
                                    // the result is the first 33 characters; with no space (cut
                                    // -1) or one only at index 0, all 40 are kept. The shortened
                                    // title is written back onto the reply object.
                                    if (item.Title.Length > 40)
                                    {
                                        var tempTitle = item.Title.Substring(0, 40);
                                        int cut = tempTitle.LastIndexOf(' ');
                                        item.Title = cut > 0 ? tempTitle.Substring(0, cut) : tempTitle;
                                    }
                                }
                                temp.Title = item.Title;
                                temp.FileLocation = item.FileLocation;

                                FilesList.Add(temp);

                            }
                        }

                    }
                    else if (SelectedSubItem.PageID == "3")
                    {
                        // Same rebuild, icon rule and 40-character shortening as the documents
                        // branch, applied to study plan entries.
                        var StudyPlanData = await ss.DeleteClassStudyPlan();

                        FilesList = new ObservableCollection<FileDetail>();

                        if (StudyPlanData != null)
                        {
                            foreach (var item in StudyPlanData)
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
                                        var tempTitle = item.Title.Substring(0, 40);
                                        int cut = tempTitle.LastIndexOf(' ');
                                        item.Title = cut > 0 ? tempTitle.Substring(0, cut) : tempTitle;
                                    }
                                }
                                temp.Title = item.Title;
                                temp.FileLocation = item.FileLocation;

                                FilesList.Add(temp);
                            }
                        }

                    }

                    // Keeps FilesList non-null before the count check.
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();

                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;


                }
                catch (Exception)
                {
                    IsThereFilesData = false;
                }

                IsDetailsBusy = false;
            }
        }
        #endregion

        /// <summary>
        /// Loads the rows for one page of a class into FilesList, choosing the service call by
        /// PageID: "1" students, "2" documents, "3" study plan. A call made while IsDetailsBusy is
        /// true returns at once without loading anything.
        /// </summary>
        async public Task LoadDetailsData(ClassItem subItem)
        {
            if (!IsDetailsBusy)
            {
                IsAddCommandVisible = false;
                IsDetailsBusy = true;
                // Captures this load's number for the stale checks after each await. A load that
                // returns early on a mismatch leaves IsDetailsBusy to the newer load, which clears
                // it when it finishes.
                int version = ++_detailsLoadVersion;
                try
                {
                    SchoolServices ss = new SchoolServices();
                    ss.UserInfobj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    ss.UserInfobj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;

                    ss.UserInfobj.ClassName = subItem.ClassID;
                    ss.UserInfobj.SubjectName = subItem.LevelNum;
                    // userSID carries the row's SubjectID, which is null for rows built from the
                    // cache or by a refresh.
                    ss.UserInfobj.userSID = subItem.SubjectID;

                    // A copy rather than the row itself, so later changes to the list item do not
                    // reach the IDs a delete uses.
                    SelectedSubItem = new ClassItem
                    {
                        ClassID = subItem.ClassID,
                        ClassLink = subItem.ClassLink,
                        ClassName = subItem.ClassName,
                        LevelNum = subItem.LevelNum,
                        PageID = subItem.PageID,
                        PageName = subItem.PageName,
                        SubjectNmAr = subItem.SubjectNmAr,
                        SubjectNmEn = subItem.SubjectNmEn,
                        SubjectID = subItem.SubjectID,
                    };
                    if (subItem.PageID == "2")
                    {
                        // Set before the await, so the add action is visible while the documents
                        // are still loading.
                        IsAddCommandVisible = true;
                        DocumentsData = await ss.GetClassDocuments();
                        // The stale check comes right after the await, before any shared state is
                        // touched.
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();

                        // Unlike the delete path, titles here are not shortened. A null
                        // DocumentsData throws into the handler.
                        foreach (var item in DocumentsData)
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

                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;

                            FilesList.Add(temp);
                        }

                    }
                    else if (subItem.PageID == "1")
                    {
                        // Student rows get a single person icon, an empty FileLocation so
                        // OpenFileCmd ignores them, and names shortened with the same 40-character
                        // rule used for titles in deletes.
                        var ClassStudentsData = await ss.GetMyClassStudents();
                        if (version != _detailsLoadVersion) return;
                        // OrderBy is stable, so students with equal names keep the order the
                        // service returned.
                        ClassStudentsData = ClassStudentsData.OrderBy(x => x.StudentName);
                        FilesList = new ObservableCollection<FileDetail>();

                        foreach (var item in ClassStudentsData)
                        {

                            FileDetail temp = new FileDetail();

                            temp.IconText = "\uF2C0";

                            if (!string.IsNullOrEmpty(item.StudentName))
                            {
                                if (item.StudentName.Length > 40)
                                {
                                    var tempTitle = item.StudentName.Substring(0, 40);
                                    int cut = tempTitle.LastIndexOf(' ');
                                    item.StudentName = cut > 0 ? tempTitle.Substring(0, cut) : tempTitle;
                                }
                            }
                            temp.Title = item.StudentName;
                            temp.FileLocation = "";

                            FilesList.Add(temp);
                        }

                    }
                    else if (subItem.PageID == "3")
                    {
                        IsAddCommandVisible = true;
                        var StudyPlanData = await ss.GetClassStudyPlan();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();

                        foreach (var item in StudyPlanData)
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

                            temp.Title = item.Title;
                            temp.FileLocation = item.FileLocation;

                            FilesList.Add(temp);
                        }

                    }

                    // With a PageID outside "1" to "3" no branch runs, and the previous FilesList
                    // and its count decide IsThereFilesData.
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();

                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;


                }
                catch (Exception)
                {
                    // A stale load also stays silent on failure, so its error cannot reset the
                    // flags of the newer load.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }

                IsDetailsBusy = false;
            }
        }

        #endregion
    }

    /// <summary>
    /// One row in the classes list: a class paired with one of its detail pages, identified by
    /// PageID and labelled by PageName.
    /// </summary>
    public class ClassItem : IComparable<ClassItem>
    {
        public string ClassName { get; set; }
        public string ClassID { get; set; }
        public string ClassLink { get; set; }
        public string LevelNum { get; set; }
        public string SubjectNmEn { get; set; }
        public string SubjectNmAr { get; set; }
        public string PageName { get; set; }
        public string PageID { get; set; }
        public string SubjectID { get; set; }

        /// <summary>
        /// Orders by ClassName only, using string.CompareTo's culture-sensitive comparison, so the
        /// three page rows of one class compare equal; a null ClassName or a null other throws.
        /// </summary>
        public int CompareTo(ClassItem other)
        {
            return ClassName.CompareTo(other.ClassName);
        }
    }
}

/*
 * Drives a Xamarin.Forms school-management screen: it lists the school's classes, expands a
 * selected class into three page entries, and shows a list of documents, students or study plans
 * for the tapped entry. Both class lists are read from a per-user Cache first. The school service
 * is called only when nothing is cached and the device reports internet; non-empty results are
 * stored, and the key is evicted when the result is empty or loading throws. Tapping an entry runs
 * ExecuteSelectSubjectCmd, which calls LoadDetailsData; that stores a copy of the entry in
 * SelectedSubItem, which ExecuteDeleteDocument later reads. IsBusy guards the class loads and
 * IsDetailsBusy guards the detail and delete calls, so an overlapping call returns without doing
 * anything.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace MELVILIN.Views.SchoolMgmt.Classes
{
    /// <summary>
    /// Child of TeacherMasterPageViewModel: every cache key and service call here takes the
    /// logged-in user's details from MasterVM.studentSetting.
    /// </summary>
    public class ClassesPageViewModel : SchoolMgmtViewModelBase
    {
        /// <summary>
        /// Starts the first load through InitiatePage without awaiting it, so the constructor
        /// returns before the class list is available.
        /// </summary>
        public ClassesPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {

            InitiatePage();

        }
        /// <summary>
        /// Gives the bound collections and flags empty or false values before the first load, so
        /// the view starts with empty lists rather than null ones, then awaits LoadAllData. Because
        /// the method is async void, no caller can await it or observe its exceptions.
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
            IsAddCommandVisible = false;
            FilesTitle = "";

            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();
            await LoadAllData();
        }

        /// <summary>
        /// Becomes true only when LoadDetailsData starts on PageID "2" or "3"; LoadDetailsData and
        /// ExecuteGoBackCmd reset it to false.
        /// </summary>
        private bool _IsAddCommandVisible;
        public bool IsAddCommandVisible
        {
            get { return _IsAddCommandVisible; }
            set { SetProperty(ref _IsAddCommandVisible, value); }
        }

        /// <summary>
        /// Written by both LoadAllData and LoadDataForSelectedClass, so it reflects whichever of
        /// the two lists finished loading last.
        /// </summary>
        private bool _IsThereDataForSubjects;
        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set { SetProperty(ref _IsThereDataForSubjects, value); }
        }
        /// <summary>
        /// Raised only by ExecuteRefreshSubjectsCmd while it clears cache entries.
        /// </summary>
        private bool _IsSubjectsRefreshing;
        public bool IsSubjectsRefreshing
        {
            get { return _IsSubjectsRefreshing; }
            set { SetProperty(ref _IsSubjectsRefreshing, value); }
        }

        private async Task LoadData()
        {

            if (IsBusy == false)
            {
                IsBusy = true;

                IsBusy = false;
            }
        }
        /// <summary>
        /// Holds three entries per class, one for each detail page, built by
        /// LoadDataForSelectedClass; two classes give six entries.
        /// </summary>
        private ObservableCollection<ClassItem> _ClassesList;
        public ObservableCollection<ClassItem> ClassesList
        {
            get { return _ClassesList; }
            set
            {
                SetProperty(ref _ClassesList, value);
            }
        }

        /// <summary>
        /// Holds the last TeacherClass list fetched for the selected class. It is set only on a
        /// cache miss, so after a cache hit it still holds an earlier fetch or the empty list from
        /// InitiatePage.
        /// </summary>
        private IEnumerable<TeacherClass> ClassesData;
        private TeacherClass _selectedClass;
        /// <summary>
        /// Must be set before LoadDataForSelectedClass runs, because that method reads its
        /// ClassLink for the cache key and the service request.
        /// </summary>
        public TeacherClass SelectedClass
        {
            get { return _selectedClass; }
            set
            {
                SetProperty(ref _selectedClass, value);
            }
        }
        /// <summary>
        /// Fills ClassesList for SelectedClass from the cache key "ClassesList-" plus its
        /// ClassLink. On a miss it calls GetTeacherClasses with UserInfobj.ClassName set to that
        /// link. The cache holds raw TeacherClass items, not ClassItems, so both paths expand each
        /// class into pages "1", "2" and "3" the same way. ClassNameAr has "()" removed, so "5A()"
        /// shows as "5A". Returns at once if IsBusy is already true.
        /// </summary>
        public async Task LoadDataForSelectedClass()
        {

            if (IsBusy == false)
            {
                IsBusy = true;
                // A new Cache is opened on each call, keyed by the logged-in user's login name.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    var cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("ClassesList-" + SelectedClass.ClassLink);
                    // Null is the miss case. An empty cached list counts as a hit, yields no
                    // entries, and is then evicted below.
                    if (cacheItems != null)
                    {
                        ClassesList = new ObservableCollection<ClassItem>();
                        foreach (var item in cacheItems)
                        {
                            ClassesList.Add(new ClassItem()
                            {
                                ClassID = item.ClassID,
                                ClassLink = item.ClassLink,
                                ClassName = item.ClassNameAr.Replace("()", ""),
                                LevelNum = item.LevelNum,
                                PageID = "1",
                                PageName = "قائمة الطلاب"
                            });
                            ClassesList.Add(new ClassItem()
                            {
                                ClassID = item.ClassID,
                                ClassLink = item.ClassLink,
                                ClassName = item.ClassNameAr.Replace("()", ""),
                                LevelNum = item.LevelNum,
                                PageID = "2",
                                PageName = "ملفات الفصل"
                            });

                            ClassesList.Add(new ClassItem()
                            {
                                ClassID = item.ClassID,
                                ClassLink = item.ClassLink,
                                ClassName = item.ClassNameAr.Replace("()", ""),
                                LevelNum = item.LevelNum,
                                PageID = "3",
                                PageName = "الخطط الدراسية"
                            });
                        }


                    }
                    else
                    {
                        // With no cache entry and no connection, ClassesList is left as it was, so
                        // the previous class's entries can remain on screen.
                        if (Utilities.DoIHaveInternet())
                        {
                            var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                            // The selected class's link reaches the service through its UserInfobj
                            // rather than as a method argument.
                            ss.UserInfobj.ClassName = SelectedClass.ClassLink;
                            ClassesData = await ss.GetTeacherClasses();

                            ClassesList = new ObservableCollection<ClassItem>();
                            foreach (var item in ClassesData)
                            {
                                ClassesList.Add(new ClassItem()
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "1",
                                    PageName = "قائمة الطلاب"
                                });
                                ClassesList.Add(new ClassItem()
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "2",
                                    PageName = "ملفات الفصل"
                                });
                                ClassesList.Add(new ClassItem()
                                {
                                    ClassID = item.ClassID,
                                    ClassLink = item.ClassLink,
                                    ClassName = item.ClassNameAr.Replace("()", ""),
                                    LevelNum = item.LevelNum,
                                    PageID = "3",
                                    PageName = "الخطط الدراسية"
                                });
                            }
                            // Only non-empty results are cached, so an empty answer is requested
                            // from the service again on the next call.
                            if (ClassesList.Count > 0)
                            {
                                await cache.InsertObject<IEnumerable<TeacherClass>>("ClassesList-" + SelectedClass.ClassLink, ClassesData);
                                await cache.Flush();
                            }

                        }
                    }

                    // Evicts the key whenever this pass ends with no entries, including the
                    // offline case that kept an empty list.
                    if (!(ClassesList.Count > 0))
                    {
                        await cache.RemoveObject("ClassesList-" + SelectedClass.ClassLink);
                        await cache.Flush();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, such as a null ClassNameAr reaching Replace, drops the cached
                    // entry so the next call goes back to the service.
                    await cache.RemoveObject("ClassesList-" + SelectedClass.ClassLink);
                    await cache.Flush();
                }
                // The null-conditional makes a null ClassesList count as no data, because a null
                // count compared with 0 is false.
                IsThereDataForSubjects = ClassesList?.Count > 0;
                RaisePropertyChanged("ClassesList");

                IsBusy = false;
            }
        }

        /// <summary>
        /// Holds the school-wide class list that LoadAllData fills.
        /// </summary>
        private ObservableCollection<TeacherClass> _allClassesList;
        public ObservableCollection<TeacherClass> AllClassesList
        {
            get { return _allClassesList; }
            set
            {
                SetProperty(ref _allClassesList, value);
            }
        }

        /// <summary>
        /// Holds the last list returned by GetAllSchoolClasses; it is set only on a cache miss.
        /// </summary>
        private IEnumerable<TeacherClass> AllClassesData;
        /// <summary>
        /// Uses the same cache-then-service pattern as LoadDataForSelectedClass under the fixed key
        /// "MgmtAllClassesList", copying the TeacherClass items into AllClassesList unchanged.
        /// InitiatePage calls it; ExecuteRefreshSubjectsCmd only clears the key and does not call
        /// it.
        /// </summary>
        private async Task LoadAllData()
        {

            if (IsBusy == false)
            {
                IsBusy = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    var cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("MgmtAllClassesList");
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
                        // Offline with an empty cache, AllClassesList stays as it was before,
                        // which on the first run is the empty collection from InitiatePage.
                        if (Utilities.DoIHaveInternet())
                        {

                            var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                            AllClassesData = await ss.GetAllSchoolClasses();

                            AllClassesList = new ObservableCollection<TeacherClass>();
                            foreach (var item in AllClassesData)
                            {
                                AllClassesList.Add(item);
                            }
                            if (AllClassesList.Count > 0)
                            {
                                await cache.InsertObject<IEnumerable<TeacherClass>>("MgmtAllClassesList", AllClassesData);
                                await cache.Flush();
                            }
                        }
                    }

                    // Evicts the key when the pass ends empty, so an empty cached list cannot keep
                    // hiding the service data.
                    if (!(AllClassesList.Count > 0))
                    {
                        await cache.RemoveObject("MgmtAllClassesList");
                        await cache.Flush();

                    }
                }
                catch (Exception ex)
                {
                    await cache.RemoveObject("MgmtAllClassesList");
                    await cache.Flush();
                }
                // Shares this flag with LoadDataForSelectedClass, so the later of the two loads
                // decides its value.
                IsThereDataForSubjects = AllClassesList?.Count > 0;

                IsBusy = false;
            }
        }

        private DelegateCommand _RefreshSubjectsCmd;
        /// <summary>
        /// The command is created on first access and then reused, so every binding gets the same
        /// instance; the other commands below follow the same pattern.
        /// </summary>
        public DelegateCommand RefreshSubjectsCmd => _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Removes the school-wide cache key and, when a class is selected, that class's key, so
        /// the next LoadAllData or LoadDataForSelectedClass call fetches from the service.
        /// IsSubjectsRefreshing ends false whether or not the removal throws.
        /// </summary>
        async void ExecuteRefreshSubjectsCmd()
        {
            IsSubjectsRefreshing = true;
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                await cache.RemoveObject("MgmtAllClassesList");
                await cache.Flush();
                if (SelectedClass != null)
                {
                    await cache.RemoveObject("ClassesList-" + SelectedClass?.ClassLink);
                    await cache.Flush();
                }
            }
            catch (Exception ex)
            {
                IsSubjectsRefreshing = false;
            }
            IsSubjectsRefreshing = false;
        }

        /// <summary>
        /// Header for the detail panel, built by ExecuteSelectSubjectCmd as the class name, " - "
        /// and the page name.
        /// </summary>
        private string _FilesTitle;

        public string FilesTitle
        {
            get { return _FilesTitle; }
            set { SetProperty(ref _FilesTitle, value); }
        }
        /// <summary>
        /// ExecuteSelectSubjectCmd opens the panel before its data arrives, and ExecuteGoBackCmd
        /// closes it.
        /// </summary>
        private bool _IsDetailsVisible;

        public bool IsDetailsVisible
        {
            get { return _IsDetailsVisible; }
            set { SetProperty(ref _IsDetailsVisible, value); }
        }
        /// <summary>
        /// Guards LoadDetailsData and ExecuteDeleteDocument; while it is true, both return without
        /// doing any work.
        /// </summary>
        private bool _IsDetailsBusy;

        public bool IsDetailsBusy
        {
            get { return _IsDetailsBusy; }
            set { SetProperty(ref _IsDetailsBusy, value); }
        }
        /// <summary>
        /// Derived from FilesList.Count after each detail load or delete, and set to false after a
        /// caught failure.
        /// </summary>
        private bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }

        /// <summary>
        /// Holds the raw documents from the last PageID "2" load; student and study plan loads
        /// leave it unchanged.
        /// </summary>
        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        /// <summary>
        /// One row type serves all three detail pages. Documents and study plans carry an icon, a
        /// title and a file location, while student rows get a fixed icon and an empty
        /// FileLocation.
        /// </summary>
        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }

        }
        private DelegateCommand<ClassItem> _SelectSubjectCmd;
        public DelegateCommand<ClassItem> SelectSubjectCmd => _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<ClassItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// Sets the header and shows the panel before awaiting LoadDetailsData, so the panel
        /// appears while the list is still loading.
        /// </summary>
        async void ExecuteSelectSubjectCmd(ClassItem parameter)
        {

            FilesTitle = parameter.ClassName + " - " + parameter.PageName;
            IsDetailsVisible = true;

            await LoadDetailsData(parameter);
        }

        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// A location equal to the empty string is skipped, which covers the student rows that
        /// LoadDetailsData builds. Without Share plugin support, the location is handed to
        /// Device.OpenUri as a Uri. Otherwise OpenBrowser is used, and any exception it throws is
        /// caught and ignored.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                #region Open file using opensource plugin

                if (!Plugin.Share.CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                    return;
                }

                await Task.Delay(100);
                try
                {
                    bool success = await Plugin.Share.CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception ex)
                {

                }

                #endregion
            }
        }

        /// <summary>
        /// Bumped on every LoadDetailsData call. A load that finds a different value after its
        /// await knows a newer load has started, and discards its own result.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clears IsDetailsBusy as well as hiding the panel. This lets a new LoadDetailsData start
        /// while an earlier one is still awaiting the service; _detailsLoadVersion then keeps the
        /// older call from overwriting FilesList.
        /// </summary>
        void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsDetailsVisible = false;
            IsAddCommandVisible = false;
        }


        private ClassItem _SelectedSubItem;

        /// <summary>
        /// Holds a copy of the entry last passed to LoadDetailsData. ExecuteDeleteDocument reads
        /// it, so a delete must follow a detail load.
        /// </summary>
        public ClassItem SelectedSubItem
        {
            get { return _SelectedSubItem; }
            set { SetProperty(ref _SelectedSubItem, value); }
        }


        private DelegateCommand<string> _DeleteDocument;
        public DelegateCommand<string> DeleteDocument => _DeleteDocument ?? (_DeleteDocument = new DelegateCommand<string>(ExecuteDeleteDocument));

        /// <summary>
        /// Asks the service to delete docTitle from the open documents page (PageID "2") or study
        /// plan page (PageID "3"), then rebuilds FilesList from the list the reply carries. The
        /// request carries the same user fields and class keys as LoadDetailsData. On the students
        /// page no service call is made and FilesList is left as it was.
        /// </summary>
        async void ExecuteDeleteDocument(string docTitle)
        {
            if (IsDetailsBusy == false)
            {
                IsDetailsBusy = true;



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

                    ss.UserInfobj.ClassName = SelectedSubItem.ClassID;
                    ss.UserInfobj.SubjectName = SelectedSubItem.LevelNum;
                    ss.UserInfobj.userSID = SelectedSubItem.ClassLink;
                    // Replaces the UserType copied a few lines above; the document title travels
                    // to the service in this field.
                    ss.UserInfobj.UserType = docTitle;

                    if (SelectedSubItem.PageID == "2")
                    {
                        var docData = await ss.DeleteClassDocuments();
                        FilesList = new ObservableCollection<FileDetail>();
                        // A null reply leaves FilesList as the fresh empty collection, so the flag
                        // below reports no files.
                        if (docData != null)
                        {
                            foreach (var item in docData)
                            {
                                FileDetail temp = new FileDetail();
                                // The icon is chosen by a substring match on the lower-cased
                                // location, tested in the order pdf, doc, ppt. "A.DOCX" matches
                                // ".doc", and a location matching none of them gets the last
                                // glyph.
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
                                    // A title over 40 characters is cut to its first 40, then back
                                    // to the last space if that space lies past index 0. A
                                    // 50-character title whose last space in that range is at
                                    // index 35 keeps 35 characters; one with no space keeps 40.
                                    // The item's Title is changed in place.
                                    if (item.Title.Length > 40)
                                    {
                                        var t = item.Title.Substring(0, 40);
                                        var cut = t.LastIndexOf(' ');
                                        item.Title = cut > 0 ? t.Substring(0, cut) : t;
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
                        // Rebuilds the rows the same way as the documents branch, using the study
                        // plan reply.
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
                                        var t = item.Title.Substring(0, 40);
                                        var cut = t.LastIndexOf(' ');
                                        item.Title = cut > 0 ? t.Substring(0, cut) : t;
                                    }
                                }
                                temp.Title = item.Title;
                                temp.FileLocation = item.FileLocation;
                                FilesList.Add(temp);
                            }

                        }
                    }
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();
                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;
                }
                catch (Exception ex)
                {
                    // A failed delete reports no files, and IsDetailsBusy is still released below.
                    IsThereFilesData = false;
                }
                IsDetailsBusy = false;




            }
        }
        /// <summary>
        /// Fetches the detail list for one entry by PageID: "1" loads students sorted by name, "2"
        /// the class documents and "3" the study plan, each turned into FileDetail rows. Returns at
        /// once if IsDetailsBusy is true. Each call takes a new version number. If the number has
        /// changed after the await, a newer call has begun, so this call returns without touching
        /// FilesList or clearing IsDetailsBusy and leaves that flag to the newer call.
        /// </summary>
        public async Task LoadDetailsData(ClassItem subItem)
        {

            if (IsDetailsBusy == false)
            {
                IsAddCommandVisible = false;
                IsDetailsBusy = true;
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
                    ss.UserInfobj.userSID = subItem.ClassLink;
                    // Stores a copy, so later changes to the tapped item do not change what
                    // ExecuteDeleteDocument sends.
                    SelectedSubItem = new ClassItem()
                    {
                        ClassID = subItem.ClassID,
                        ClassLink = subItem.ClassLink,
                        ClassName = subItem.ClassName,
                        LevelNum = subItem.LevelNum,
                        PageID = subItem.PageID,
                        PageName = subItem.PageName,
                        SubjectNmAr = subItem.SubjectNmAr,
                        SubjectNmEn = subItem.SubjectNmEn,
                    };



                    // A PageID other than "1", "2" or "3" fetches nothing and leaves FilesList as
                    // it was.
                    if (subItem.PageID == "2")
                    {
                        // Set before the await, so the add action shows while the documents are
                        // still loading.
                        IsAddCommandVisible = true;
                        DocumentsData = await ss.GetClassDocuments();
                        // Checked right after the await and before any state is written, so a
                        // superseded call leaves no trace.
                        if (version != _detailsLoadVersion) return;

                        FilesList = new ObservableCollection<FileDetail>();
                        // DocumentsData is enumerated without a null check, so a null reply lands
                        // in the catch block and reports no files.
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
                        var ClassStudentsData = await ss.GetMyClassStudents();
                        if (version != _detailsLoadVersion) return;
                        // Sorted with the default string comparer on StudentName before the rows
                        // are built. The same 40-character cut used for document titles then
                        // shortens long names.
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
                                    var t = item.StudentName.Substring(0, 40);
                                    var cut = t.LastIndexOf(' ');
                                    item.StudentName = cut > 0 ? t.Substring(0, cut) : t;
                                }
                            }
                            temp.Title = item.StudentName;
                            temp.FileLocation = "";
                            FilesList.Add(temp);
                        }
                    }
                    else if (subItem.PageID == "3")
                    {
                        // Study plans, like documents, show the add action.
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
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();
                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;

                }
                catch (Exception ex)
                {
                    // A superseded call that fails also exits without touching the flags, leaving
                    // them to the newer call.
                    if (version != _detailsLoadVersion) return;
                    IsThereFilesData = false;
                }
                finally
                {

                }

                // Reached only by a call that passed every version check, so only the newest call
                // releases the flag.
                IsDetailsBusy = false;

            }
        }
    }
    /// <summary>
    /// One row of the per-class page list: the class fields copied from a TeacherClass, plus the
    /// PageID and PageName of the detail page the row opens.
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
        /// <summary>
        /// Orders by ClassName with string.CompareTo, which is culture-sensitive; this item's
        /// ClassName must not be null.
        /// </summary>
        public int CompareTo(ClassItem other)
        {
            return this.ClassName.CompareTo(other.ClassName);
        }



    }
}

/*
 * Builds a teacher's department menu from a per-user cache or the school service, then loads the
 * chosen department's documents or wall posts into collections the page binds to. The constructor
 * resets all bound state and starts LoadAllData, which fills ClassesList with two entries per
 * distinct subject: one with PageID "1" for files and one with "2" for the wall. SelectSubjectCmd
 * sets the title and calls LoadDetailsData, which shows one panel and fills FilesList or
 * SchoolWallList. GoBackCmd hides both panels. IsBusy guards the first load, IsDetailsBusy and
 * IsWallBusy guard each detail fetch, and _detailsLoadVersion lets a newer files fetch win over an
 * older one.
 */
using MELVILIN.Models.DTO;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELVILIN.InfraStructure.V2;
using Prism.Commands;
using Plugin.Share.Abstractions;
using MELVILIN.Views.Teacher.TeacherMaster;
using Plugin.Share;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.Department
{
    /// <summary>
    /// View model for the teacher's department page; gets the logged-in user's settings and
    /// identity through MasterVM from the base class.
    /// </summary>
    public class DepartmentPageViewModel : TeacherViewModelBase
    {
        private ObservableCollection<SchoolWall> _SchoolWallList;
        public ObservableCollection<SchoolWall> SchoolWallList { get { return _SchoolWallList; } set { SetProperty(ref _SchoolWallList, value); } }

        private bool _IsWallRefreshing;
        public bool IsWallRefreshing
        {
            get { return _IsWallRefreshing ; }
            set {  SetProperty(ref _IsWallRefreshing, value); }
        }

        private bool _IsThereDataForWall;
        public bool IsThereDataForWall
        {
            get {  return _IsThereDataForWall; }
            set { SetProperty(ref _IsThereDataForWall, value); }
        }

        private bool _IsWallBusy;
        public bool IsWallBusy
        {
            get { return _IsWallBusy; }
            set {  SetProperty(ref _IsWallBusy, value); }
        }

        private string _WallTitle;
        public string WallTitle
        {
            get {  return _WallTitle; }
            set { SetProperty(ref _WallTitle, value); }
        }

        private bool _IsWallVisible;
        public bool IsWallVisible
        {
            get {  return _IsWallVisible; }
            set {  SetProperty(ref _IsWallVisible, value); }
        }

        public IEnumerable<ClassDocument> DocumentsData { get; set; }

        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get {  return _FilesList ; }
            set {  SetProperty(ref _FilesList, value); }
        }

        
        private string _FilesTitle;
        public string FilesTitle
        {
            get { return _FilesTitle; }
            set { SetProperty(ref _FilesTitle, value); }
        }


        private bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get {  return _IsThereFilesData; }
            set {  SetProperty(ref _IsThereFilesData, value); }
        }

        private bool _IsDetailsBusy;
        public bool IsDetailsBusy
        {
            get {  return _IsDetailsBusy; }
            set {  SetProperty(ref _IsDetailsBusy, value); }
        }

        private bool _IsDetailsVisible;
        public bool IsDetailsVisible
        {
            get {  return _IsDetailsVisible; }
            set {  SetProperty(ref _IsDetailsVisible, value); }
        }

        private bool _IsThereDataForSubjects;
        public bool IsThereDataForSubjects
        {
            get { return _IsThereDataForSubjects; }
            set {  SetProperty(ref _IsThereDataForSubjects, value); }
        }

        private bool _IsSubjectsRefreshing;
        public bool IsSubjectsRefreshing
        {
            get {  return _IsSubjectsRefreshing; }
            set { SetProperty(ref _IsSubjectsRefreshing, value); }
        }



        /// <summary>
        /// Last class list returned by the service; this is what gets written to the cache, not the
        /// derived ClassesList.
        /// </summary>
        private IEnumerable<TeacherClass> ClassesData;

        public DepartmentPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Runs as async void from the constructor, so the constructor returns before loading ends.
        /// Every collection is assigned before the await, so bindings never see null and
        /// LoadAllData can read ClassesList.Count.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "ELearningPageViewModel";
            IsThereDataForSubjects = false;
            IsSubjectsRefreshing = false;
            ClassesList = new ObservableCollection<DepartmentItem>();
            ClassesData = new List<TeacherClass>();
            IsDetailsVisible = false;
            IsDetailsBusy = false;
            IsThereFilesData = false;
            FilesTitle ="";
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();
            IsWallVisible = false;
            WallTitle = "";
            IsWallBusy = false;
            IsThereDataForWall = false;
            IsWallRefreshing = false;
            SchoolWallList = new ObservableCollection<SchoolWall>();
            await LoadAllData();
        }


        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
               
                IsBusy = false;
            }
        }

        private ObservableCollection<DepartmentItem> _ClassesList;
        public ObservableCollection<DepartmentItem> ClassesList { get { return _ClassesList; } set { SetProperty(ref _ClassesList, value); } }

        /// <summary>
        /// Skips the whole load when another load holds IsBusy, and skips fetching when ClassesList
        /// already has items, only recomputing the no-data flag. Tries the cache first and calls
        /// the service only when the cache returns null and a connection exists.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                if (ClassesList.Count <= 0)
                {
                    // The cache is keyed by login name, so each user keeps a separate
                    // "TeacherClassesList" entry.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {

                        var cacheItems = await cache.GetObject<IEnumerable<TeacherClass>>("TeacherClassesList");
                        if (cacheItems != null)
                        {
                            ClassesList = new ObservableCollection<DepartmentItem>();
                            foreach (var item in cacheItems)
                            {
                                // Groups by exact, case-sensitive DepartmentEn. For classes
                                // Math/A, Math/B and Science/C, Math adds two items on its first
                                // class and nothing on its second, and Science adds two: four
                                // items in all.
                                if (ClassesList.FirstOrDefault(x => x.DepartmentEn == item.SubjectNmEn) == null)
                                {
                                    ClassesList.Add(new DepartmentItem()
                                    {
                                        DepartmentAr = item.SubjectNmAr,
                                        DepartmentEn = item.SubjectNmEn,
                                        PageID = "1", PageName = "ملفات القسم"
                                    });
                                    ClassesList.Add(new DepartmentItem()
                                    {
                                        DepartmentAr = item.SubjectNmAr,
                                        DepartmentEn = item.SubjectNmEn,
                                        PageID = "2", PageName = "حائط القسم"
                                    });
                                }
                            }
                        }
                        else
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                // Offline with nothing cached, this branch is skipped, the list
                                // stays empty, and the removal below runs.
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                ClassesData = await ss.GetTeacherClasses();
                                ClassesList = new ObservableCollection<DepartmentItem>();
                                foreach (var item in ClassesData)
                                {
                                    if (ClassesList.FirstOrDefault(x => x.DepartmentEn == item.SubjectNmEn) == null)
                                    {
                                        ClassesList.Add(new DepartmentItem()
                                        {
                                            DepartmentAr = item.SubjectNmAr,
                                            DepartmentEn = item.SubjectNmEn,
                                            PageID = "1",
                                            PageName = "ملفات القسم"
                                        });
                                        ClassesList.Add(new DepartmentItem()
                                        {
                                            DepartmentAr = item.SubjectNmAr,
                                            DepartmentEn = item.SubjectNmEn,
                                            PageID = "2",
                                            PageName = "حائط القسم"
                                        });
                                    }
                                }
                                // The cache is written only when at least one subject was found,
                                // so an empty service reply is never cached on this path.
                                if (ClassesList.Count > 0)
                                {
                                    await cache.InsertObject("TeacherClassesList", ClassesData);
                                    await cache.Flush();
                                }

                            }
                        }

                        // Drops the cache entry whenever the list ended up empty, including an
                        // empty cached list, so the next load goes back to the service.
                        if (ClassesList.Count <= 0)
                        {
                            await cache.RemoveObject("TeacherClassesList");
                            await cache.Flush();
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any failure in reading, fetching or building clears the cached entry, so
                        // the next load fetches fresh data instead of reading the same entry
                        // again.
                        await cache.RemoveObject("TeacherClassesList");
                        await cache.Flush();
                    }

                }

                // The null-conditional check counts a null list as no data.
                if (ClassesList?.Count > 0)
                    IsThereDataForSubjects = true;
                else
                    IsThereDataForSubjects = false;
                IsBusy = false;
            }
        }


        private DelegateCommand _RefreshSubjectsCmd;
        /// <summary>
        /// The command is created on first access and reused, so every binding gets the same
        /// instance.
        /// </summary>
        public DelegateCommand RefreshSubjectsCmd =>
            _RefreshSubjectsCmd ?? (_RefreshSubjectsCmd = new DelegateCommand(ExecuteRefreshSubjectsCmd));

        /// <summary>
        /// Unlike LoadAllData, this ignores the cache and IsBusy and always asks the service when
        /// connected. With no connection the current list stays as it is and only the flags are
        /// reset.
        /// </summary>
        private async void ExecuteRefreshSubjectsCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsSubjectsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ClassesData = await ss.GetTeacherClasses();
                    // The list is rebuilt from scratch with the same per-subject pairing as the
                    // first load, so refreshing never duplicates entries.
                    ClassesList = new ObservableCollection<DepartmentItem>();
                    foreach (var item in ClassesData)
                    {
                        if (ClassesList.FirstOrDefault(x => x.DepartmentEn == item.SubjectNmEn) == null)
                        {
                            ClassesList.Add(new DepartmentItem()
                            {
                                DepartmentAr = item.SubjectNmAr,
                                DepartmentEn = item.SubjectNmEn,
                                PageID = "1",
                                PageName = "ملفات القسم"
                            });
                            ClassesList.Add(new DepartmentItem()
                            {
                                DepartmentAr = item.SubjectNmAr,
                                DepartmentEn = item.SubjectNmEn,
                                PageID = "2",
                                PageName = "حائط القسم"
                            });
                        }
                    }

                    // Here the cache is overwritten even when the service returns no classes.
                    await cache.InsertObject("TeacherClassesList", ClassesData);
                    await cache.Flush();
                }

                // A pull that empties the list, or fills an empty one, switches the no-data message too.
                if (ClassesList?.Count > 0) IsThereDataForSubjects = true; else IsThereDataForSubjects = false;
                IsSubjectsRefreshing = false;
            }
            catch (Exception ex)
            {
                // On failure the refresh indicator is cleared and the cache entry removed, but
                // ClassesList may keep a partly rebuilt set of items.
                IsSubjectsRefreshing = false;
                await cache.RemoveObject("TeacherClassesList");
                await cache.Flush();
            }
        }


        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd =>
        _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// Only an exactly empty string is skipped. Where the share plugin is unsupported, the URI
        /// goes to the platform opener and the method returns at once.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                    return;
                }

                // Waits 100 ms before calling OpenBrowser. Any exception from OpenBrowser is
                // caught and ignored, so a failed open leaves the page unchanged.
                await Task.Delay(100);
                try
                {
                    var x = await CrossShare.Current.OpenBrowser(file, null);
                }
                catch (Exception x)
                {
                }

            }
        }

        /// <summary>
        /// Hides both panels first, then shows only the one matching PageID. A PageID other than
        /// "1" or "2" leaves both hidden.
        /// </summary>
        private async Task LoadDetailsData(DepartmentItem subItem)
        {

            IsDetailsVisible = false;
            IsWallVisible = false;
            if (subItem.PageID == "1")
            {
                IsDetailsVisible = true;
                // While a files fetch is running, another files selection shows the panel but
                // starts no fetch, unless GoBackCmd has cleared the flag.
                if (!IsDetailsBusy)
                {
                    IsDetailsBusy = true;
                    // Each files fetch takes a new version number. If the number has moved on by
                    // the time the reply arrives, the older fetch returns without touching
                    // FilesList and leaves IsDetailsBusy to the newer fetch.
                    int version = ++_detailsLoadVersion;



                    try
                    {
                        // A fresh service instance gets a copy of the user's identity fields from
                        // the master settings before the request.
                        SchoolServices ss = new SchoolServices();


                        //لان الكلاس هي رقم الصف ولا محتاجينه

                        ss.UserInfobj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                        ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                        ss.UserInfobj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                        ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                        ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                        ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                        ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                        ss.UserInfobj.userSID = MasterVM.studentSetting.userInfo.userSID;
                        ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;
                        // This replaces the ClassName copied just above with the fixed "_1", so
                        // the user's own class name never reaches this request.
                        ss.UserInfobj.ClassName = "_1";


                        // DepartmentEn is the same key the menu was grouped by, so it selects the
                        // subject's documents.
                        ss.UserInfobj.SubjectName = subItem.DepartmentEn;
                        IEnumerable<ClassDocument> SubjectDocumentsData = await ss.GetSubjectDepartmentDocuments();
                        if (version != _detailsLoadVersion) return;
                        FilesList = new ObservableCollection<FileDetail>();
                        foreach (var item in SubjectDocumentsData)
                        {
                            FileDetail temp = new FileDetail();

                            // The check is a case-insensitive substring match on the whole
                            // location, and the first match wins. "Notes.DOCX" matches ".doc",
                            // "Slides.pptx" matches ".ppt", and a location with none of the three
                            // gets the default glyph.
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
                                // Titles over 40 characters are cut to 40, then back to the last
                                // space if that space is past index 0. With its last space at
                                // index 35 inside the first 40, a 50-character title keeps 35
                                // characters. With no space, it keeps 40.
                                if (item.Title.Length > 40)
                                {
                                    string str = item.Title.Substring(0, 40);
                                    int lastSpace = str.LastIndexOf(' ');
                                    // The shortened title is written back onto the returned
                                    // document object as well as the list entry.
                                    item.Title = lastSpace > 0 ? str.Substring(0, lastSpace) : str;
                                }
                            }

                            temp.Title = item.Title;


                            temp.FileLocation = item.FileLocation;
                            FilesList.Add(temp);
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
                        // A failure from a superseded fetch is ignored, so it cannot clear the
                        // flag of the newer fetch.
                        if (version != _detailsLoadVersion) return;
                        IsThereFilesData = false;
                    }
                    finally
                    {
                    }
                    // Reached after success and after a caught failure from the current fetch, so
                    // the busy flag is released either way.
                    IsDetailsBusy = false;
                }
            }
            else if (subItem.PageID == "2")
            {
                IsWallVisible = true;
                // The wall has a busy flag but no version check, so a late reply always replaces
                // SchoolWallList.
                if (!IsWallBusy)
                {
                    IsWallBusy = true;

                    try
                    {
                        SchoolServices ss = new SchoolServices();

                        //لان الكلاس هي رقم الصف ولا محتاجينه
                        
                        ss.UserInfobj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                        ss.UserInfobj.ClassName = MasterVM.studentSetting.userInfo.ClassName;
                        ss.UserInfobj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                        ss.UserInfobj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                        ss.UserInfobj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                        ss.UserInfobj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                        ss.UserInfobj.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                        ss.UserInfobj.userSID = MasterVM.studentSetting.userInfo.userSID;
                        ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserType;
                        ss.UserInfobj.ClassName = "_1";
                        
                        
                        ss.UserInfobj.SubjectName = subItem.DepartmentEn;
                        IEnumerable<ClassWall> WallData = await ss.GetSubjectDepartmentWall();
                        // SchoolWallList is replaced only after the fetch returns, so the old
                        // posts stay on screen while it waits.
                        SchoolWallList = new ObservableCollection<SchoolWall>();
                        foreach (var item in WallData)
                        {
                            // Only body, author, time and image are carried over from each wall
                            // item into the bound type.
                            SchoolWall temp = new SchoolWall();
                            temp.Body = item.Body;
                            temp.PostedBy = item.PostedBy;
                            temp.PostedTime = item.PostedTime;
                            temp.UserImage = item.UserImage;
                            SchoolWallList.Add(temp);
                        }

                        if (SchoolWallList == null)
                            SchoolWallList = new ObservableCollection<SchoolWall>();

                        if (SchoolWallList?.Count > 0)
                            IsThereDataForWall = true;
                        else
                            IsThereDataForWall = false;

                    }
                    catch (Exception ex)
                    {
                        // On failure the no-data flag is set, but whatever list was there stays.
                        IsThereDataForWall = false;
                    }
                    finally
                    {
                    }
                    IsWallBusy = false;
                }
            }
        }


        /// <summary>
        /// Incremented only by files fetches in LoadDetailsData; a fetch compares against it after
        /// its await.
        /// </summary>
        int _detailsLoadVersion;
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// This clears the busy flags as well as hiding the panels. A wall fetch still running
        /// can finish later and write to its list while a new one starts; a stale files fetch is
        /// dropped.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsDetailsBusy = false;
            IsWallBusy = false;
            IsDetailsVisible = false;
            IsWallVisible = false;
        }


        private DelegateCommand<DepartmentItem> _SelectSubjectCmd;
        public DelegateCommand<DepartmentItem> SelectSubjectCmd =>
            _SelectSubjectCmd ?? (_SelectSubjectCmd = new DelegateCommand<DepartmentItem>(ExecuteSelectSubjectCmd));

        /// <summary>
        /// The parameter must be non-null. FilesTitle is built from the Arabic department name and
        /// the page name for both pages, and is set before the fetch starts, so the header changes
        /// at once.
        /// </summary>
        private async void ExecuteSelectSubjectCmd(DepartmentItem parameter)
        {
            FilesTitle = parameter.DepartmentAr + " - " + parameter.PageName;
            await LoadDetailsData(parameter);

        }




    }




    public class Department
    {
        public string DepartmentAr { get; set; }
        public string DepartmentEn { get; set; }
    }

    /// <summary>
    /// One menu entry per subject and page. PageID is compared as the strings "1" and "2" in
    /// LoadDetailsData, and DepartmentEn is both the grouping key and the subject sent to the
    /// service.
    /// </summary>
    public class DepartmentItem
    {

        public string DepartmentAr { get; set; }
        public string DepartmentEn { get; set; }
        public string PageName { get; set; }
        // 1: Files, 2:  wall
        public string PageID { get; set; }
    }
}

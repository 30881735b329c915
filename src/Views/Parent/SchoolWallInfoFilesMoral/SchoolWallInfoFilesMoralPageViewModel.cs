/*
 * Backs a parent screen that shows the selected student's school information, documents, wall
 * posts and moral-values files. The constructor resets every flag and collection, then LoadAllData
 * gets one SchoolPageData object, from a cache scoped to the logged-in user and keyed by the
 * student's civil ID, or from the school service when there is no cache entry and the device is
 * online. HandleMasterObject splits that object into schoolAbout, SchoolDocumentList,
 * SchoolWallList and MoralValueList and sets an IsThereDataFor flag for each. Four pull-to-refresh
 * commands each refetch the whole object, rewrite the cache and rerun HandleMasterObject. IsBusy
 * keeps LoadAllData and LoadData from overlapping; the refresh commands do not check it.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;
using Plugin.Share;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
    /// <summary>
    /// MasterVM, passed to the base constructor, supplies both the selected student (civil ID,
    /// school link) and the parent's login settings that every fetch in this class copies.
    /// </summary>
    public class SchoolWallInfoFilesMoralPageViewModel : MELVILIN.InfraStructure.V2.ParentViewModelBase
    {

        #region Properties
        public ObservableCollection<PageDto> Pages { get; set; }

        /// <summary>
        /// Set by the page: switches its tabs on (true) or off (false).
        /// </summary>
        public Action<bool> displaTabofMoralNews { get; set; }

        private PageDto _SelectedPage;
        public PageDto SelectedPage
        {
            get
            {
                return _SelectedPage;
            }
            set
            {
                SetProperty(ref _SelectedPage, value);
            }
        }

        /// <summary>
        /// Holds "Template1", "Template2" or "Template3". InitiatePage starts it at Template1,
        /// ChangeListDisplayCmd cycles it, and LoadData copies it onto each wall item, because each
        /// item carries its own template string.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get
            {
                return _ItemTemplate;
            }
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }

        /// <summary>
        /// The raw wall sequence last received, either from MasterObject in HandleMasterObject or
        /// from GetSchoolWall in LoadData; LoadData's rebuild path creates SchoolWallList from it
        /// without a network call.
        /// </summary>
        IEnumerable<SchoolWall> SchoolWallData;
        DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// Created on first access and stored, so every read returns the same command instance.
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd =>
           _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Advances Template1 to Template2, Template2 to Template3 and Template3 back to Template1;
        /// any other value leaves ItemTemplate as it is. The wall is then reloaded so the items
        /// take the new template.
        /// </summary>
        async void ExecuteChangeListDispayCmd()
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

            // Changing ItemTemplate alone does not reach the items, since each one holds a copy of
            // the string; LoadData rebuilds the list so every item gets the new value.
            await LoadData();
        }
        public ObservableCollection<SchoolWall> SchoolWallList { get; set; }
        /// <summary>
        /// Does nothing while IsBusy is true, for example while LoadAllData is still running, so a
        /// template change made then updates ItemTemplate but not the items. Otherwise it either
        /// fetches the wall or rebuilds it from SchoolWallData, then announces the new list and
        /// sets IsThereData.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                #region Get Wall
                // An empty list means no wall has been loaded, so the wall is fetched from the
                // service. Once HandleMasterObject has filled the list, this branch is skipped and
                // the else branch reuses SchoolWallData.
                if (SchoolWallList.Count <= 0)
                {
                    try
                    {
                        #region AppData
                        // This fetch uses the selected student's civil ID, as LoadAllData does.
                        StudentSetting parentSettings = new StudentSetting();
                        parentSettings.userInfo = new UserInfoData();
                        parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                        parentSettings.userInfo.ClassName = "";
                        parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                        parentSettings.userInfo.SiteUrl = "https://school-api.example";
                        parentSettings.userInfo.SubjectName = "";
                        // Login name, password, role and type come from the parent's own settings,
                        // while CivilID and LinkUrl come from the selected student. ClassName,
                        // SubjectName and userSID stay empty.
                        parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                        parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                        parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                        parentSettings.userInfo.userSID = "";
                        parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                        SchoolWallData = await ss.GetSchoolWall();
                        #endregion

                        // If GetSchoolWall throws, control reaches the catch before this line and
                        // the previous list stays bound. A null SchoolWallData throws in the
                        // foreach after the list has been replaced, which leaves the new list
                        // empty.
                        SchoolWallList = new ObservableCollection<SchoolWall>();
                        foreach (SchoolWall c in SchoolWallData)
                        {
                            c.ItemTemplate = ItemTemplate;
                            // Collapses a doubled question mark in the image address, e.g.
                            // "a.jpg??w=1" becomes "a.jpg?w=1". A null UserImage throws here; the
                            // catch ends the loop, and the list keeps only the items added before
                            // that one.
                            c.UserImage = c.UserImage.Replace("??", "?");
                            // Bodies longer than 50 characters get height 100 and the rest get 50.
                            // A 51-character body gives 100 and a 50-character body gives 50. A
                            // null Body also gives 50, because null?.Length > 50 evaluates to
                            // false.
                            if (c.Body?.Length > 50) c.ItemHeight = 100; else c.ItemHeight = 50;
                            SchoolWallList.Add(c);
                        }
                    }
                    catch (Exception e)
                    {

                    }
                }
                else
                {
                    // Rebuild path: the same SchoolWall objects are reused with only their
                    // template and height rewritten, and the "??" replacement is not applied here.
                    SchoolWallList = new ObservableCollection<SchoolWall>();
                    foreach (SchoolWall c in SchoolWallData)
                    {
                        c.ItemTemplate = ItemTemplate;
                        c.UserImage = c.UserImage;
                        if (c.Body?.Length > 50) c.ItemHeight = 100; else c.ItemHeight = 50;
                        SchoolWallList.Add(c);
                    }
                }
                // SchoolWallList is a plain auto-property and has just been replaced by a new
                // collection instance, so bindings only see the change through this notification.
                RaisePropertyChanged("SchoolWallList");

                // This sets the base class IsThereData from the wall count, while
                // HandleMasterObject sets IsThereDataForWall instead; the two flags are kept
                // separately.
                if (SchoolWallList?.Count > 0) IsThereData = true;
                else IsThereData = false;
                #endregion

                IsBusy = false;
            }
        }

        DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// When the share plugin is not supported, the URI goes straight to Device.OpenUri;
        /// otherwise, after a 100 ms pause, CrossShare opens it in a browser. On the fallback path
        /// file must be an absolute URI string, since the Uri constructor rejects anything else,
        /// and that call sits outside the try.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (!CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;
            }

            await Task.Delay(100);

            try
            {
                // Any exception from the plugin is caught here and nothing is shown to the user.
                bool b = await CrossShare.Current.OpenBrowser(file);
            }
            catch (Exception m)
            {
            }
        }

        /// <summary>
        /// Set only in HandleMasterObject from MasterObject.AboutSchool; a null value sets
        /// IsThereDataForSchoolInfo to false.
        /// </summary>
        SchoolAbout _schoolAbout;
        public SchoolAbout schoolAbout
        {
            get
            {
                return _schoolAbout;
            }
            set
            {
                SetProperty(ref _schoolAbout, value);
            }
        }

        /// <summary>
        /// Raw documents from MasterObject; SchoolDocumentList is rebuilt from them after icons and
        /// titles are adjusted.
        /// </summary>
        IEnumerable<SchoolDocument> SchoolDocumentData;
        public ObservableCollection<SchoolDocument> SchoolDocumentList { get; set; }

        /// <summary>
        /// Raw moral-values entries from MasterObject; MoralValueList is their displayed copy,
        /// built with the same icon and title rules as the documents.
        /// </summary>
        IEnumerable<MoralValues> MoralValuesData;
        public ObservableCollection<MoralValues> MoralValueList { get; set; }

        /// <summary>
        /// The four IsThereDataFor flags start false in InitiatePage. Each becomes true only when
        /// HandleMasterObject produces a non-empty list (or a non-null schoolAbout), and all four
        /// are forced false when LoadAllData gets no data or throws.
        /// </summary>
        bool _IsThereDataForMoral;
        public bool IsThereDataForMoral
        {
            get
            {
                return _IsThereDataForMoral;
            }
            set
            {
                SetProperty(ref _IsThereDataForMoral, value);
            }
        }

        bool _IsThereDataForFiles;
        public bool IsThereDataForFiles
        {
            get
            {
                return _IsThereDataForFiles;
            }
            set
            {
                SetProperty(ref _IsThereDataForFiles, value);
            }
        }

        bool _IsThereDataForWall;
        public bool IsThereDataForWall
        {
            get
            {
                return _IsThereDataForWall;
            }
            set
            {
                SetProperty(ref _IsThereDataForWall, value);
            }
        }

        bool _IsThereDataForSchoolInfo;
        public bool IsThereDataForSchoolInfo
        {
            get
            {
                return _IsThereDataForSchoolInfo;
            }
            set
            {
                SetProperty(ref _IsThereDataForSchoolInfo, value);
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// InitiatePage is async void and is not awaited, so the constructor returns before any
        /// data is loaded; the lists arrive later and are announced through RaisePropertyChanged.
        /// </summary>
        public SchoolWallInfoFilesMoralPageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Every collection is created before LoadAllData runs. LoadData reads SchoolWallList.Count
        /// directly, and bindings need non-null lists to show an empty state while loading.
        /// </summary>
        async void InitiatePage()
        {
            Title = "SchoolWallPageViewModel";
            IsThereData = false;

            // Template1 is the starting point of the cycle in ExecuteChangeListDispayCmd; a value
            // outside the three names would stop the cycle from advancing.
            ItemTemplate = "Template1";

            IsThereDataForSchoolInfo = false;
            IsThereDataForMoral = false;
            IsThereDataForWall = false;
            IsThereDataForFiles = false;
            IsInfoRefreshing = false;
            IsMoralRefreshing = false;
            IsWallRefreshing = false;
            IsFilesRefreshing = false;

            SchoolWallList = new ObservableCollection<SchoolWall>();
            SchoolWallData = new List<SchoolWall>();

            SchoolDocumentList = new ObservableCollection<SchoolDocument>();
            SchoolDocumentData = new List<SchoolDocument>();

            MoralValueList = new ObservableCollection<MoralValues>();
            MoralValuesData = new List<MoralValues>();

            await LoadAllData();
        }
        #endregion

        #region MasterObject
        /// <summary>
        /// The last SchoolPageData taken from the cache or the service. Each refresh replaces it,
        /// and it stays null when no data could be obtained.
        /// </summary>
        public SchoolPageData MasterObject { get; set; }
        /// <summary>
        /// Order: read the cache; on a miss, fetch from the service if online, cache any non-null
        /// result and flush, then split it with HandleMasterObject. Offline with no cache entry,
        /// MasterObject stays null and the flags keep the false values set by InitiatePage.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                // Cache entries are scoped by login name and keyed by page name plus civil ID,
                // e.g. civil ID 123 gives the key "SchoolWallInfoFilesMoral123", so each parent
                // and child pair has its own entry.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    SchoolPageData cacheItems = await cache.GetObject<SchoolPageData>("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                    // A cache hit skips the network entirely; newer data arrives only through the
                    // refresh commands or after the entry has been removed.
                    if (cacheItems != null)
                    {
                        MasterObject = cacheItems.Clone();
                        HandleMasterObject();
                    }
                    else
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            #region AppData
                            StudentSetting parentSettings = new StudentSetting();
                            parentSettings.userInfo = new UserInfoData();
                            parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                            parentSettings.userInfo.ClassName = "";
                            parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                            parentSettings.userInfo.SiteUrl = "https://school-api.example";
                            parentSettings.userInfo.SubjectName = "";
                            parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                            parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                            parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                            parentSettings.userInfo.userSID = "";
                            parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                            MasterObject = await ss.GetSchoolPageData();
                            #endregion

                            // Only a non-null result is written to the cache; a null result clears
                            // all four flags.
                            if (MasterObject != null)
                            {
                                await cache.InsertObject<SchoolPageData>("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                                await cache.Flush();
                                #region HandleMasterObject
                                HandleMasterObject();
                                #endregion
                            }
                            else
                            {
                                IsThereDataForSchoolInfo = false;
                                IsThereDataForWall = false;
                                IsThereDataForFiles = false;
                                IsThereDataForMoral = false;
                            }
                        }
                    }
                    #region Saving For ever
                    // Whenever no MasterObject was obtained (offline with no entry, or a null
                    // service result), the entry for this student is removed and flushed.
                    if (MasterObject == null)
                    {
                        await cache.RemoveObject("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                        await cache.Flush();
                    }
                    #endregion
                }
                catch (Exception m)
                {
                    // Any exception from the cache read, the service call or the cache write lands
                    // here. It clears every flag and removes the entry, so the next LoadAllData
                    // goes to the service instead of the cache.
                    IsThereDataForSchoolInfo = false;
                    IsThereDataForWall = false;
                    IsThereDataForFiles = false;
                    IsThereDataForMoral = false;
                    await cache.RemoveObject("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                    await cache.Flush();
                }

                IsBusy = false;
            }
        }
        /// <summary>
        /// Four independent sections, each in its own try, so a failure in one, such as a null
        /// list, does not stop the others. Each section raises its change notification even after a
        /// failure. With a null MasterObject, every section throws at its first access and keeps
        /// its previous flag value.
        /// </summary>
        void HandleMasterObject()
        {
            #region schoolAbout
            try
            {
                schoolAbout = MasterObject.AboutSchool;

                if (schoolAbout == null) IsThereDataForSchoolInfo = false;
                else IsThereDataForSchoolInfo = true;
            }
            catch (Exception)
            {

            }
            RaisePropertyChanged("schoolAbout");
            #endregion

            #region Documents
            try
            {
                SchoolDocumentData = MasterObject.SchoolDocumentList;
                // If SchoolDocumentData is null, the foreach throws after this line, so the list
                // is empty and IsThereDataForFiles keeps its earlier value, because the flag is
                // set only after the loop.
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                foreach (SchoolDocument c in SchoolDocumentData)
                {
                    c.ItemTemplate = "Template1";
                    // The first substring match on the lowercased location wins, checked in the
                    // order ".pdf", ".doc", ".ppt", with a default icon otherwise. "Report.PDF"
                    // matches the first check, and ".docx" and ".pptx" match the second and third.
                    // A null FileLocation throws and ends the loop.
                    if (c.FileLocation.ToLower().Contains(".pdf"))
                        c.IconText = "\uF1C1";
                    else if (c.FileLocation.ToLower().Contains(".doc"))
                        c.IconText = "\uF1C2";
                    else if (c.FileLocation.ToLower().Contains(".ppt"))
                        c.IconText = "\uF1C4";
                    else
                        c.IconText = "\uF0F6";
                    if (!string.IsNullOrEmpty(c.Title))
                    {
                        // Titles over 40 characters are cut to their first 40, then back to the
                        // last space within them. Example: a 45-character title whose last space
                        // in those 40 is at index 33 becomes 33 characters. With no space the cut
                        // stays at 40, and a space only at index 0 gives an empty title. Titles of
                        // 40 characters or fewer are unchanged.
                        if (c.Title.Length > 40)
                        {
                            var i = c.Title.Substring(0, 40);
                            var cut = i.LastIndexOf(' ');
                            c.Title = cut >= 0 ? i.Substring(0, cut) : i;
                        }
                    }
                    SchoolDocumentList.Add(c);
                }

                if (SchoolDocumentList?.Count > 0) IsThereDataForFiles = true;
                else IsThereDataForFiles = false;
            }
            catch (Exception)
            {

            }
            RaisePropertyChanged("SchoolDocumentList");
            #endregion

            #region Wall
            try
            {
                // Replacing SchoolWallData makes LoadData's rebuild path use this data. Once the
                // list below is non-empty, LoadData also stops calling GetSchoolWall.
                SchoolWallData = MasterObject.SchoolWallList;
                SchoolWallList = new ObservableCollection<SchoolWall>();
                foreach (SchoolWall c in SchoolWallData)
                {
                    // Wall items are reset to Template1 here whatever ItemTemplate holds. After a
                    // refresh the wall shows Template1, while the next ChangeListDisplayCmd still
                    // advances from the stored ItemTemplate.
                    c.ItemTemplate = "Template1";

                    if (c.UserImage == null)
                        c.UserImage = null;
                    else
                        c.UserImage = c.UserImage;

                    if (c.Body?.Length > 50) c.ItemHeight = 100; else c.ItemHeight = 50;

                    SchoolWallList.Add(c);
                }

                if (SchoolWallList?.Count > 0) IsThereDataForWall = true;
                else IsThereDataForWall = false;
            }
            catch (Exception)
            {

            }
            RaisePropertyChanged("SchoolWallList");
            #endregion

            #region Moral
            try
            {
                MoralValuesData = MasterObject.MoralValues;
                MoralValueList = new ObservableCollection<MoralValues>();
                // A null MoralValuesData throws in this foreach, leaving MoralValueList empty and
                // IsThereDataForMoral unchanged.
                foreach (MoralValues c in MoralValuesData)
                {
                    c.ItemTemplate = "Template1";
                    // Same icon order as the documents: ".pdf", then ".doc", then ".ppt", then the
                    // default.
                    if (c.FileLocation.ToLower().Contains(".pdf"))
                        c.IconText = "\uF1C1";
                    else if (c.FileLocation.ToLower().Contains(".doc"))
                        c.IconText = "\uF1C2";
                    else if (c.FileLocation.ToLower().Contains(".ppt"))
                        c.IconText = "\uF1C4";
                    else
                        c.IconText = "\uF0F6";

                    if (!string.IsNullOrEmpty(c.Title))
                    {
                        // Same truncation rule as the document titles: cut to 40 characters, then
                        // back to the last space if there is one.
                        if (c.Title.Length > 40)
                        {
                            var i = c.Title.Substring(0, 40);
                            var cut = i.LastIndexOf(' ');
                            c.Title = cut >= 0 ? i.Substring(0, cut) : i;
                        }
                    }

                    MoralValueList.Add(c);
                }

                if (MoralValueList?.Count > 0) IsThereDataForMoral = true;
                else IsThereDataForMoral = false;
            }
            catch (Exception)
            {

            }
            RaisePropertyChanged("MoralValueList");
            #endregion
        }
        #endregion

        #region PullToRefresh
        /// <summary>
        /// Each of the four refreshing flags is true only while its refresh command runs, and each
        /// command clears it on both its success and its exception path.
        /// </summary>
        bool _IsInfoRefreshing;
        public bool IsInfoRefreshing
        {
            get
            {
                return _IsInfoRefreshing;
            }
            set
            {
                SetProperty(ref _IsInfoRefreshing, value);
            }
        }
        bool _IsMoralRefreshing;
        public bool IsMoralRefreshing
        {
            get
            {
                return _IsMoralRefreshing;
            }
            set
            {
                SetProperty(ref _IsMoralRefreshing, value);
            }
        }
        bool _IsWallRefreshing;
        public bool IsWallRefreshing
        {
            get
            {
                return _IsWallRefreshing;
            }
            set
            {
                SetProperty(ref _IsWallRefreshing, value);
            }
        }
        bool _IsFilesRefreshing;
        public bool IsFilesRefreshing
        {
            get
            {
                return _IsFilesRefreshing;
            }
            set
            {
                SetProperty(ref _IsFilesRefreshing, value);
            }
        }
        DelegateCommand _RefreshInfoCmd;
        public DelegateCommand RefreshInfoCmd =>
            _RefreshInfoCmd ?? (_RefreshInfoCmd = new DelegateCommand(ExecuteRefreshInfoCmd));

        /// <summary>
        /// Refetches the whole SchoolPageData, so a successful info refresh also rebuilds the
        /// documents, wall and moral lists. Offline, only the refreshing flag toggles and
        /// MasterObject keeps its old value. On an exception the cache entry is removed, but the
        /// data already shown stays on screen.
        /// </summary>
        async void ExecuteRefreshInfoCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsInfoRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    #region AppData
                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://school-api.example";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    // MasterObject is overwritten before the null check, so a null result leaves
                    // it null while the lists still show the earlier data; only the info flag is
                    // cleared in that case.
                    MasterObject = await ss.GetSchoolPageData();
                    #endregion

                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                        await cache.Flush();
                        #region HandleMasterObject
                        HandleMasterObject();
                        #endregion
                    }
                    else
                    {
                        IsThereDataForSchoolInfo = false;
                    }
                }
                IsInfoRefreshing = false;
            }
            catch (Exception ie)
            {
                // Removing the entry makes the next LoadAllData fetch from the service instead of
                // reading this student's cached object.
                await cache.RemoveObject("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsInfoRefreshing = false;
            }
        }

        DelegateCommand _RefreshMoralCmd;
        public DelegateCommand RefreshMoralCmd =>
            _RefreshMoralCmd ?? (_RefreshMoralCmd = new DelegateCommand(ExecuteRefreshMoralCmd));

        /// <summary>
        /// Works like ExecuteRefreshInfoCmd, but drives IsMoralRefreshing and, on a null result,
        /// clears only IsThereDataForMoral.
        /// </summary>
        async void ExecuteRefreshMoralCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsMoralRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    #region AppData
                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://school-api.example";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    MasterObject = await ss.GetSchoolPageData();
                    #endregion

                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                        await cache.Flush();
                        #region HandleMasterObject
                        HandleMasterObject();
                        #endregion
                    }
                    else
                    {
                        IsThereDataForMoral = false;
                    }
                }
                IsMoralRefreshing = false;
            }
            catch (Exception e)
            {
                await cache.RemoveObject("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsMoralRefreshing = false;
            }
        }
        DelegateCommand _RefreshWallCmd;
        public DelegateCommand RefreshWallCmd =>
            _RefreshWallCmd ?? (_RefreshWallCmd = new DelegateCommand(ExecuteRefreshWallCmd));

        /// <summary>
        /// Works like ExecuteRefreshInfoCmd, but drives IsWallRefreshing and clears only
        /// IsThereDataForWall on a null result. A successful refresh resets the wall items to
        /// Template1 through HandleMasterObject.
        /// </summary>
        async void ExecuteRefreshWallCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsWallRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    #region AppData
                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://school-api.example";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    MasterObject = await ss.GetSchoolPageData();
                    #endregion

                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                        await cache.Flush();
                        #region HandleMasterObject
                        HandleMasterObject();
                        #endregion
                    }
                    else
                    {
                        IsThereDataForWall = false;
                    }
                }
                IsWallRefreshing = false;
            }
            catch (Exception e)
            {
                await cache.RemoveObject("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsWallRefreshing = false;
            }
        }
        DelegateCommand _RefreshFilesCmd;
        public DelegateCommand RefreshFilesCmd =>
            _RefreshFilesCmd ?? (_RefreshFilesCmd = new DelegateCommand(ExecuteRefreshFilesCmd));

        /// <summary>
        /// Works like ExecuteRefreshInfoCmd, but drives IsFilesRefreshing and clears only
        /// IsThereDataForFiles when the service returns null.
        /// </summary>
        async void ExecuteRefreshFilesCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsFilesRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    #region AppData
                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://school-api.example";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    MasterObject = await ss.GetSchoolPageData();
                    #endregion

                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                        await cache.Flush();
                        #region HandleMasterObject
                        HandleMasterObject();
                        #endregion
                    }
                    else
                    {
                        IsThereDataForFiles = false;
                    }
                }
                IsFilesRefreshing = false;
            }
            catch (Exception e)
            {
                await cache.RemoveObject("SchoolWallInfoFilesMoral" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
                IsFilesRefreshing = false;
            }
        }
        #endregion
    }
}

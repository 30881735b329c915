/*
 * Backs a staff page with four sections fed by one SchoolPageData object: school info, wall posts,
 * documents and moral-values files. The constructor starts InitiatePage, which resets flags and
 * collections and calls LoadAllData. LoadAllData reads the object from a per-user cache under the
 * key TeacherSchoolWallInfoFilesMoral, or fetches it from the school service when online, and
 * HandleMasterObject turns it into the bound lists and flags. Each of the four refresh commands
 * refetches the whole object, writes it back to the cache and reruns HandleMasterObject. Posting
 * or deleting wall items and deleting documents call the service and rebuild lists from its
 * result. LoadData and LoadAllData share IsBusy as a reentry guard.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Plugin.FilePicker;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    /// <summary>
    /// The view model reads the logged-in user's credentials and settings from
    /// MasterVM.studentSetting, which the base class receives from the teacher master view model.
    /// The same user login name is used as the cache partition in every read and write.
    /// </summary>
    public class SchoolWallInfoFilesMoralPageViewModel : NonTeachingStaffViewModelBase
    {
        DelegateCommand _OpenAddToWallCmd;
        DelegateCommand _CloseAddToWallCmd;
        DelegateCommand<string> _DeleteSchoolWall;
        DelegateCommand<string> _DeleteSchoolDucoment;
        DelegateCommand _AddToWallCmd;
        bool _AddToWallIsBusy = false;
        string _AddToWallAlert = "";
        string _AddToWallText = "";
        bool _IsAddToWallPnlVisible = false;
        PageDto _SelectedPage = null;
        string _ItemTemplate = "";
        /// <summary>
        /// Holds the wall items as last received from the service or the cache. LoadData rebuilds
        /// SchoolWallList from this field, without a network call, whenever the list already has
        /// items.
        /// </summary>
        IEnumerable<SchoolWall> SchoolWallData;
        IEnumerable<SchoolDocument> SchoolDucomentData;
        DelegateCommand _ChangeListDisplayCmd;
        DelegateCommand<string> _OpenFileCmd;
        SchoolAbout _schoolAbout = null;
        /// <summary>
        /// Holds the raw document and moral-values sequences taken from MasterObject in
        /// HandleMasterObject. The bound ObservableCollections are built from these fields item by
        /// item.
        /// </summary>
        IEnumerable<SchoolDocument> SchoolDocumentData;
        IEnumerable<MoralValues> MoralValuesData;
        /// <summary>
        /// The four IsThereDataFor flags each drive one section's empty state. HandleMasterObject
        /// sets them from the resulting list counts, and the refresh and load paths clear them when
        /// no page data comes back.
        /// </summary>
        bool _IsThereDataForMoral = false;
        bool _IsThereDataForFiles = false;
        bool _IsThereDataForWall = false;
        bool _IsThereDataForSchoolInfo = false;
        /// <summary>
        /// Each refreshing flag drives one section's pull-to-refresh spinner. Only the matching
        /// refresh command sets the flag to true, and it is set back to false on both its success
        /// path and its exception path.
        /// </summary>
        bool _IsInfoRefreshing = false;
        bool _IsMoralRefreshing = false;
        bool _IsWallRefreshing = false;
        bool _IsFilesRefreshing = false;
        DelegateCommand _RefreshInfoCmd;
        DelegateCommand _RefreshMoralCmd;
        DelegateCommand _RefreshWallCmd;
        DelegateCommand _RefreshFilesCmd;


        /// <summary>
        /// InitiatePage is async void, so the constructor returns before any data is loaded. The
        /// lists start empty and fill in once LoadAllData completes.
        /// </summary>
        public SchoolWallInfoFilesMoralPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        async void InitiatePage()
        {
            // Every flag and collection is reset before loading, so bindings never see null
            // collections, even if LoadAllData later fails or is skipped.
            Title = "SchoolWallPageViewModel";
            IsThereData = false;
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


            IsAddToWallPnlVisible = false;
            AddToWallText = "";
            AddToWallAlert = "";
            AddToWallIsBusy = false;

            // LoadAllData does nothing if IsBusy is already true when it is reached.
            await LoadAllData();

        }
        public DelegateCommand OpenAddToWallCmd => _OpenAddToWallCmd ?? (_OpenAddToWallCmd = new DelegateCommand(ExecuteOpenAddToWallCmd));
        void ExecuteOpenAddToWallCmd()
        {
            IsAddToWallPnlVisible = true;
        }
        public DelegateCommand CloseAddToWallCmd => _CloseAddToWallCmd ?? (_CloseAddToWallCmd = new DelegateCommand(ExecuteCloseAddToWallCmd));
        void ExecuteCloseAddToWallCmd()
        {
            IsAddToWallPnlVisible = false;

        }
        public DelegateCommand<string> DeleteSchoolWall => _DeleteSchoolWall ?? (_DeleteSchoolWall = new DelegateCommand<string>(ExecuteDeleteSchoolWall));
        /// <summary>
        /// Runs when a wall item's delete button passes the item ID. An empty or null ID shows an
        /// alert and stops, and nothing is sent to the service.
        /// </summary>
        async void ExecuteDeleteSchoolWall(string ID)
        {
            if (String.IsNullOrEmpty(ID))
            {
                await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                IsBusy = false;
                return;
            }


            // The request carries the stored user credentials, site, civil ID and class, plus the
            // item ID, with the role fixed to staff.
            var WallObj = new SiteLinkObjectWall();
            WallObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
            WallObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
            WallObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
            WallObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
            WallObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
            WallObj.Class = MasterVM.studentSetting.userInfo.ClassName;
            WallObj.ID = ID;
            WallObj.Userrole = "staff";

            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The service returns the wall as it stands after the delete. LoadData then rebuilds
                // the list from SchoolWallData without refetching, provided the list is not empty.
                SchoolWallData = await ss.DeleteSchoolWall(WallObj);
                await LoadData();
                // MasterObject is null when the page never obtained page data. In that case only
                // the visible list is updated and nothing is written to the cache.
                if (MasterObject != null)
                {
                    // The wall in MasterObject is replaced with the post-delete result before the
                    // object is saved. This way the next cache-first load shows the item as
                    // already gone.
                    MasterObject.SchoolWallList = new ObservableCollection<SchoolWall>(SchoolWallData);
                    var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                    await cache.Flush();
                }
            }
            catch (Exception)
            {
                // IsBusy is reset here so that later LoadData and LoadAllData calls are not
                // skipped by their IsBusy guard after a failure.
                IsBusy = false;
            }
        }



        public DelegateCommand<string> DeleteSchoolDucoment => _DeleteSchoolDucoment ?? (_DeleteSchoolDucoment = new DelegateCommand<string>(ExecuteDeleteDocument));
        async void ExecuteDeleteDocument(string docTitle)
        {
            try
            {
                var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The document title reaches the service through UserInfobj.ClassName.
                // DeleteSchoolDocuments takes no arguments and reads the title from there, and its
                // result is the remaining document list.
                ss.UserInfobj.ClassName = docTitle;
                var SubjectDocumentsData = await ss.DeleteSchoolDocuments();
                // On a null result the document list is left empty. IsThereDataForFiles is updated,
                // then a full refresh reloads the page data and its cache.
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                if (SubjectDocumentsData != null)
                    foreach (var item in SubjectDocumentsData)
                    {
                        // The icon is chosen by a case-insensitive substring match on
                        // FileLocation, checked in the order pdf, doc, ppt, with a default for
                        // anything else. Because Contains is used, a .docx or .pptx location also
                        // matches. A null FileLocation throws, and the catch ends the whole loop.
                        var temp = new SchoolDocument();
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1";
                        else
                            if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2";
                        else
                                if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4";
                        else
                            temp.IconText = "\uF0F6";

                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        SchoolDocumentList.Add(temp);


                    }
                if (SchoolDocumentList == null)
                    SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                IsThereDataForFiles = SchoolDocumentList.Count > 0;
                // The refresh runs as async void, so this call returns at once. When online,
                // HandleMasterObject later replaces the list built above with the server's full
                // page data.
                RefreshFilesCmd.Execute();
            }
            catch (Exception)
            {
            }
        }

        public DelegateCommand AddToWallCmd => _AddToWallCmd ?? (_AddToWallCmd = new DelegateCommand(ExecuteAddToWallCmd));
        async void ExecuteAddToWallCmd()
        {
            // AddToWallIsBusy guards against a second tap while the post is in flight. It and the
            // panel are reset after the try block, so both are cleared on success and when the
            // device is offline; on failure the panel stays open and an alert is shown.
            if (!AddToWallIsBusy)
            {
                // The text to post travels to the service through UserInfobj.ClassName, the same
                // way the document delete passes its title.
                AddToWallIsBusy = true;
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {

                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        ss.UserInfobj.ClassName = AddToWallText;

                        SchoolWallData = new List<SchoolWall>();
                        // The service returns the whole wall after the post, not just the new
                        // item. The list is therefore rebuilt from scratch with the current
                        // ItemTemplate.
                        SchoolWallData = await ss.AddToSchoolWall();
                        SchoolWallList = new ObservableCollection<SchoolWall>();
                        foreach (var item in SchoolWallData)
                        {
                            // Each item has its own try block, so one item that throws is skipped
                            // while the rest are still listed.
                            try
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.UserImage = item.UserImage;
                                // The row height depends only on body length. For example, a
                                // 51-character body gets 100, while a 50-character, empty or null
                                // body gets 50, because a null Length compared with 50 is false.
                                if (item.Body?.Length > 50)
                                    item.ItemHeight = 100;
                                else
                                    item.ItemHeight = 50;
                                SchoolWallList.Add(item);
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // If MasterObject is null this throws. The catch below then shows the
                        // exception message and leaves the panel open.
                        MasterObject.SchoolWallList = SchoolWallList;
                        if (SchoolWallList?.Count > 0)
                            IsThereDataForWall = true;
                        else
                            IsThereDataForWall = false;

                        // The updated MasterObject is saved so that the cache-first LoadAllData
                        // shows the new post on the next visit.
                        var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();

                        // SchoolWallList is a plain auto-property, so replacing it raises no
                        // change event on its own. Without this call the view keeps showing the
                        // old collection.
                        RaisePropertyChanged("SchoolWallList");
                        RaisePropertyChanged("MasterObject");
                    }
                }
                catch (Exception ex)
                {
                    AddToWallIsBusy = false;
                    await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    return;
                }
                AddToWallIsBusy = false;
                IsAddToWallPnlVisible = false;
            }

        }
        /// <summary>
        /// Set while a post is in progress. ExecuteAddToWallCmd ignores taps while the flag is
        /// true.
        /// </summary>
        public bool AddToWallIsBusy { get { return _AddToWallIsBusy; } set { SetProperty(ref _AddToWallIsBusy, value); } }
        public string AddToWallAlert { get { return _AddToWallAlert; } set { SetProperty(ref _AddToWallAlert, value); } }
        public string AddToWallText { get { return _AddToWallText; } set { SetProperty(ref _AddToWallText, value); } }
        /// <summary>
        /// Shows the compose panel. The open and close commands toggle it, and it is cleared after
        /// a post finishes or is skipped for lack of internet.
        /// </summary>
        public bool IsAddToWallPnlVisible { get { return _IsAddToWallPnlVisible; } set { SetProperty(ref _IsAddToWallPnlVisible, value); } }



        public ObservableCollection<PageDto> Pages { get; set; }
        public PageDto SelectedPage { get { return _SelectedPage; } set { SetProperty(ref _SelectedPage, value); } }



        /// <summary>
        /// Holds one of Template1, Template2 or Template3. LoadData and the post path copy it onto
        /// each wall item, while HandleMasterObject always writes Template1.
        /// </summary>
        public string ItemTemplate { get { return _ItemTemplate; } set { SetProperty(ref _ItemTemplate, value); } }
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1. Any other value,
        /// including the empty string, is left unchanged. LoadData then reapplies the template to
        /// every wall item.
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

            await LoadData();
        }


        /// <summary>
        /// A plain auto-property, so every method that replaces it calls RaisePropertyChanged for
        /// SchoolWallList itself.
        /// </summary>
        public ObservableCollection<SchoolWall> SchoolWallList { get; set; }
        /// <summary>
        /// Rebuilds SchoolWallList from the service only when the list is empty, and otherwise from
        /// SchoolWallData already in memory. The whole method is skipped when IsBusy is true. It
        /// sets IsThereData, not IsThereDataForWall.
        /// </summary>
        async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;

                if (SchoolWallList.Count <= 0)
                {
                    try
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        // In this path a null UserImage on any item throws in the Replace call.
                        // The catch keeps only the items added before that point.
                        SchoolWallData = await ss.GetSchoolWall();
                        SchoolWallList = new ObservableCollection<SchoolWall>();
                        foreach (var item in SchoolWallData)
                        {
                            item.ItemTemplate = ItemTemplate;
                            item.UserImage = item.UserImage.Replace("??", "?");
                            if (item.Body?.Length > 50)
                                item.ItemHeight = 100;
                            else
                                item.ItemHeight = 50;
                            SchoolWallList.Add(item);
                        }

                    }
                    catch (Exception ex)
                    {

                    }

                }
                else
                {
                    // Reuses the in-memory items, so a template change or a post-delete refresh
                    // costs no network call. The items are the same objects, updated in place.
                    SchoolWallList = new ObservableCollection<SchoolWall>();
                    foreach (var item in SchoolWallData)
                    {
                        item.ItemTemplate = ItemTemplate;
                        item.UserImage = item.UserImage;
                        if (item.Body?.Length > 50)
                            item.ItemHeight = 100;
                        else
                            item.ItemHeight = 50;
                        SchoolWallList.Add(item);
                    }
                }
                // Only the general IsThereData flag is set here. The per-section wall flag keeps
                // whatever value HandleMasterObject or the post path gave it.
                if (SchoolWallList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;

                RaisePropertyChanged("SchoolWallList");

                IsBusy = false;
            }

        }

        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// Opens a document link. When the share plugin is unsupported on the device, the string
        /// goes straight to Device.OpenUri through a Uri constructor, and that step is outside the
        /// try block.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (!Plugin.Share.CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;
            }

            await Task.Delay(100);
            try
            {
                // Any exception from the browser call is swallowed, so a failed open shows no
                // message to the user.
                bool success = await Plugin.Share.CrossShare.Current.OpenBrowser(file);
            }
            catch (Exception)
            {
            }
        }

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

        private ObservableCollection<SchoolDocument> _SchoolDocumentList;
        /// <summary>
        /// This property uses SetProperty, so assigning a new collection notifies the view by
        /// itself.
        /// </summary>
        public ObservableCollection<SchoolDocument> SchoolDocumentList { get { return _SchoolDocumentList; } set { SetProperty(ref _SchoolDocumentList, value); } }

        /// <summary>
        /// A plain auto-property like SchoolWallList. HandleMasterObject raises its change event
        /// explicitly after rebuilding it.
        /// </summary>
        public ObservableCollection<MoralValues> MoralValueList { get; set; }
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
        /// <summary>
        /// Holds the whole page payload: about info, documents, wall and moral values. The same
        /// object is what gets written to the cache, so any change to it must be reinserted and
        /// flushed to survive a restart.
        /// </summary>
        public SchoolPageData MasterObject { get; set; }
        /// <summary>
        /// Cache first: when a cached object exists it is shown and the network is not used. Newer
        /// data only comes through the refresh commands or through the wall post and delete paths.
        /// </summary>
        async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                try
                {
                    var cacheItems = await cache.GetObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral");
                    if (cacheItems != null)
                    {
                        MasterObject = cacheItems.Clone();
                        HandleMasterObject();
                    }
                    else
                    {
                        // When there is no cache and no internet, nothing is fetched and the
                        // section flags keep the false values set by InitiatePage.
                        if (Utilities.DoIHaveInternet())
                        {
                            var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            MasterObject = await ss.GetSchoolPageData();

                            if (MasterObject != null)
                            {
                                await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                                await cache.Flush();
                                HandleMasterObject();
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
                    // MasterObject is null here after an offline start with no cache, or after the
                    // service returned null. In both cases the cache entry is removed and flushed.
                    if (MasterObject == null)
                    {
                        await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                        await cache.Flush();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while reading the cache, fetching or handling the data hides all
                    // four sections and drops the cache entry. The next load then starts from the
                    // service.
                    IsThereDataForSchoolInfo = false;
                    IsThereDataForWall = false;
                    IsThereDataForFiles = false;
                    IsThereDataForMoral = false;
                    await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                    await cache.Flush();
                }

                IsBusy = false;
            }

        }
        /// <summary>
        /// Projects MasterObject into the four bound sections. Each section sits in its own try
        /// block, so a null list or bad item in one section does not stop the others. A section
        /// that throws keeps its previous flag value, while its list holds whatever was added
        /// before the failure.
        /// </summary>
        void HandleMasterObject()
        {
            try
            {
                schoolAbout = MasterObject.AboutSchool;
                if (schoolAbout == null)
                    IsThereDataForSchoolInfo = false;
                else
                    IsThereDataForSchoolInfo = true;
            }
            catch (Exception ex)
            {
            }
            RaisePropertyChanged("schoolAbout");
            try
            {
                // If SchoolDocumentList in MasterObject is null, the foreach throws after the
                // bound list is already cleared. The files section then shows empty, but
                // IsThereDataForFiles is not updated.
                SchoolDocumentData = MasterObject.SchoolDocumentList;
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                foreach (var c in SchoolDocumentData)
                {
                    c.ItemTemplate = "Template1";
                    if (c.FileLocation.ToLower().Contains(".pdf"))
                        c.IconText = "\uF1C1";
                    else
                        if (c.FileLocation.ToLower().Contains(".doc"))
                        c.IconText = "\uF1C2";
                    else
                            if (c.FileLocation.ToLower().Contains(".ppt"))
                        c.IconText = "\uF1C4";
                    else
                        c.IconText = "\uF0F6";

                    if (!String.IsNullOrEmpty(c.Title))
                    {
                        // Long titles are cut to at most 40 characters at a word boundary. For
                        // example, if the last space in the first 40 characters is at index 33,
                        // the title becomes its first 33 characters. If there is no space, or it
                        // is at index 0, all 40 characters are kept.
                        if (c.Title.Length > 40)
                        {
                            var tempStr = c.Title.Substring(0, 40);
                            var cut = tempStr.LastIndexOf(' ');
                            c.Title = cut > 0 ? tempStr.Substring(0, cut) : tempStr;
                        }
                    }
                    SchoolDocumentList.Add(c);
                }
                if (SchoolDocumentList?.Count > 0)
                    IsThereDataForFiles = true;
                else
                    IsThereDataForFiles = false;
            }
            catch (Exception ex)
            {
            }
            RaisePropertyChanged("SchoolDocumentList");
            try
            {
                SchoolWallData = MasterObject.SchoolWallList;
                SchoolWallList = new ObservableCollection<SchoolWall>();
                foreach (var item in SchoolWallData)
                {
                    // Wall items loaded here always get Template1, whatever ItemTemplate currently
                    // holds. The display mode chosen earlier is reapplied only when LoadData runs
                    // again.
                    item.ItemTemplate = "Template1";
                    item.UserImage = item.UserImage == null ? null : item.UserImage;
                    if (item.Body?.Length > 50)
                        item.ItemHeight = 100;
                    else
                        item.ItemHeight = 50;

                    SchoolWallList.Add(item);
                }

                if (SchoolWallList?.Count > 0)
                    IsThereDataForWall = true;
                else
                    IsThereDataForWall = false;

            }
            catch (Exception ex)
            {
            }
            RaisePropertyChanged("SchoolWallList");
            try
            {
                // Moral-values files get the same icon selection and 40-character title cut as the
                // documents section. The title cut overwrites Title on the shared item objects.
                MoralValuesData = MasterObject.MoralValues;
                MoralValueList = new ObservableCollection<MoralValues>();
                foreach (var item in MoralValuesData)
                {
                    item.ItemTemplate = "Template1";
                    if (item.FileLocation.ToLower().Contains(".pdf"))
                        item.IconText = "\uF1C1";
                    else
                        if (item.FileLocation.ToLower().Contains(".doc"))
                        item.IconText = "\uF1C2";
                    else
                            if (item.FileLocation.ToLower().Contains(".ppt"))
                        item.IconText = "\uF1C4";
                    else
                        item.IconText = "\uF0F6";

                    if (!String.IsNullOrEmpty(item.Title))
                    {
                        if (item.Title.Length > 40)
                        {
                            var tempStr = item.Title.Substring(0, 40);
                            var cut = tempStr.LastIndexOf(' ');
                            item.Title = cut > 0 ? tempStr.Substring(0, cut) : tempStr;
                        }
                    }
                    MoralValueList.Add(item);
                }
                if (MoralValueList?.Count > 0)
                    IsThereDataForMoral = true;
                else
                    IsThereDataForMoral = false;
            }
            catch (Exception ex)
            {
            }
            RaisePropertyChanged("MoralValueList");
        }

        //Refresh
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



        /// <summary>
        /// Every refresh command fetches the whole page, not just its own section, and reruns
        /// HandleMasterObject for all four. A null result clears only that command's own flag, and
        /// an exception drops the cache entry. None of them checks IsBusy. When offline, the
        /// spinner is simply turned off.
        /// </summary>
        public DelegateCommand RefreshInfoCmd => _RefreshInfoCmd ?? (_RefreshInfoCmd = new DelegateCommand(ExecuteRefreshInfoCmd));
        async void ExecuteRefreshInfoCmd()
        {

            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsInfoRefreshing = true;
                // Offline refresh changes no data. The page keeps showing what was loaded from the
                // cache or from the last fetch.
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForSchoolInfo = false;
                    }
                }

                IsInfoRefreshing = false;
            }
            catch (Exception ex)
            {
                IsInfoRefreshing = false;
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }
        public DelegateCommand RefreshMoralCmd => _RefreshMoralCmd ?? (_RefreshMoralCmd = new DelegateCommand(ExecuteRefreshMoralCmd));
        /// <summary>
        /// Behaves like the info refresh, but a null page result hides only the moral-values
        /// section.
        /// </summary>
        async void ExecuteRefreshMoralCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsMoralRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForMoral = false;
                    }
                }

                IsMoralRefreshing = false;
            }
            catch (Exception ex)
            {
                IsMoralRefreshing = false;
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }
        public DelegateCommand RefreshWallCmd => _RefreshWallCmd ?? (_RefreshWallCmd = new DelegateCommand(ExecuteRefreshWallCmd));
        /// <summary>
        /// Behaves like the info refresh, but a null page result hides only the wall section. It
        /// also replaces SchoolWallList, which resets the display template to Template1.
        /// </summary>
        async void ExecuteRefreshWallCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsWallRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForWall = false;
                    }
                }

                IsWallRefreshing = false;
            }
            catch (Exception ex)
            {
                IsWallRefreshing = false;
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }
        public DelegateCommand RefreshFilesCmd => _RefreshFilesCmd ?? (_RefreshFilesCmd = new DelegateCommand(ExecuteRefreshFilesCmd));
        /// <summary>
        /// Behaves like the info refresh, but a null page result hides only the files section.
        /// ExecuteDeleteDocument calls this command after a delete to reload the document list.
        /// </summary>
        async void ExecuteRefreshFilesCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

            try
            {
                IsFilesRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForFiles = false;
                    }
                }

                IsFilesRefreshing = false;
            }
            catch (Exception ex)
            {
                IsFilesRefreshing = false;
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }
    }
}

/*
 * Backs a teacher screen with four tabs (school info, wall posts, school documents and moral-value
 * files), all fed from one SchoolPageData object held in MasterObject. On construction it reads
 * that object from a per-user cache under the key "TeacherSchoolWallInfoFilesMoral" or, when
 * nothing is cached and the device is online, from the school service. HandleMasterObject then
 * spreads it into the bound collections and the per-tab IsThereDataFor flags. Each tab's refresh
 * command refetches the whole object, rewrites the cache and reapplies it to all tabs, while wall
 * add and delete rebuild the wall list and write MasterObject back to the cache. IsBusy keeps
 * LoadAllData and LoadData from overlapping, and AddToWallIsBusy does the same for posting.
 */
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Views.Teacher.TeacherMaster;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using MELVILIN.InfraStructure;
using MELVILIN.Services;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Linq;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    /// <summary>
    /// Every service call goes through SchoolServiceFactory with MasterVM.studentSetting, and every
    /// cache instance is keyed by the user's login name from the same settings, so MasterVM must
    /// carry a logged-in user.
    /// </summary>
    public class SchoolWallInfoFilesMoralPageViewModel : MELVILIN.InfraStructure.V2.TeacherViewModelBase
    {
        #region Constructors
        /// <summary>
        /// InitiatePage is async void, so the constructor returns before any data arrives and the
        /// tabs show their empty state until LoadAllData finishes.
        /// </summary>
        public SchoolWallInfoFilesMoralPageViewModel(TeacherMasterPageViewModel masterVM)
        : base(masterVM)
        {
            InitiatePage();
        }



        #endregion Constructor

        /// <summary>
        /// Init variables and properties.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "SchoolWallPageViewModel";

            //-------Basic
            IsThereData = false;       // DataSwitcher
            // Starting template; ExecuteChangeListDispayCmd cycles from here through Template2 and
            // Template3.
            ItemTemplate = "Template1";

            // All four tab flags start false so each tab shows its no-data state until
            // HandleMasterObject sets them.
            IsThereDataForSchoolInfo = false;
            IsThereDataForMoral = false;
            IsThereDataForWall = false;
            IsThereDataForFiles = false;

            // Refresh indicators start cleared; each refresh command later sets and clears only
            // its own.
            IsInfoRefreshing = false;
            IsMoralRefreshing = false;
            IsWallRefreshing = false;
            IsFilesRefreshing = false;

            //----Tab 1 Data
            SchoolWallList = new ObservableCollection<SchoolWall>();
            // SchoolWallList must be non-null before LoadData runs, because LoadData reads its
            // Count without a null check.
            SchoolWallData = new List<SchoolWall>();

            //---Tab 2 Data
            SchoolDocumentList = new ObservableCollection<SchoolDocument>();
            SchoolDocumentData = new List<SchoolDocument>();
            MoralValueList = new ObservableCollection<MoralValues>();
            MoralValuesData = new List<MoralValues>();

           
            // The add-to-wall panel starts hidden with empty input.
            IsAddToWallPnlVisible = false;
            AddToWallText = "";
            AddToWallAlert = "";
            AddToWallIsBusy = false;
            //=============================
            await LoadAllData();

        }
        private DelegateCommand _OpenAddToWallCmd;
        /// <summary>
        /// Created on first read and reused afterwards; every command in this class follows the
        /// same lazy pattern.
        /// </summary>
        public DelegateCommand OpenAddToWallCmd => _OpenAddToWallCmd ?? (_OpenAddToWallCmd = new DelegateCommand(ExecuteOpenAddToWallCmd));

        private void ExecuteOpenAddToWallCmd()
        {
            // Only shows the panel; the entered text is sent later by AddToWallCmd.
            IsAddToWallPnlVisible = true;
        }



        private DelegateCommand _CloseAddToWallCmd;
        public DelegateCommand CloseAddToWallCmd => _CloseAddToWallCmd ?? (_CloseAddToWallCmd = new DelegateCommand(ExecuteCloseAddToWallCmd));

        private void ExecuteCloseAddToWallCmd()
        {
            // Hides the panel without clearing AddToWallText, so reopening it shows the previous
            // draft.
            IsAddToWallPnlVisible = false;
        }

        private DelegateCommand<string> _DeleteSchoolWall;
        public DelegateCommand<string> DeleteSchoolWall =>
            _DeleteSchoolWall ?? (_DeleteSchoolWall =
                new DelegateCommand<string>(ExecuteDeleteSchoolWall));

        /// <summary>
        /// Deletes the wall post with the given ID, then rebuilds the visible wall from the list
        /// the service returns and writes that list into MasterObject and the cache.
        /// </summary>
        async void ExecuteDeleteSchoolWall(string ID)
        {
            // A null or empty ID stops here after an alert, before any request is built or sent.
            if (string.IsNullOrEmpty(ID))
            {
                await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                IsBusy = false;
                return;
            }
            // The request carries the logged-in user's link, credentials, site, civil ID and class
            // taken from MasterVM, plus the post ID.
            SiteLinkObjectWall WallObj = new SiteLinkObjectWall();
            WallObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
            WallObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
            WallObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
            WallObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
            WallObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
            WallObj.Class = MasterVM.studentSetting.userInfo.ClassName;
            WallObj.ID = ID;
            // The role is fixed to "staff" for every delete made from this view.
            WallObj.Userrole = "staff";
            
            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The returned list replaces SchoolWallData, which LoadData uses as its source
                // whenever SchoolWallList already has items.
                SchoolWallData = await ss.DeleteSchoolWall(WallObj);
                // Not awaited. When SchoolWallList has items, LoadData takes its rebuild branch,
                // which contains no await and so finishes before this call returns. When the list
                // is empty, it refetches the wall from the service. While IsBusy is set, it does
                // nothing.
                LoadData();
                // Without MasterObject there is nothing to persist, so only the on-screen list
                // changes.
                if (MasterObject != null)
                {
                    // Built from SchoolWallData rather than SchoolWallList, so the cached page
                    // gets the service's list even if LoadData skipped or is still running.
                    MasterObject.SchoolWallList = new ObservableCollection<SchoolWall>(SchoolWallData);
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    // Overwrites the whole cached page object, so a later LoadAllData restores the
                    // updated wall without a network call; every cache write in this class is
                    // followed by Flush.
                    await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                    await cache.Flush();
                }
            }
            catch (Exception ex)
            {

            }
        }




        private DelegateCommand<string> _DeleteSchoolDucoment;
        public DelegateCommand<string> DeleteSchoolDucoment =>
            _DeleteSchoolDucoment ?? (_DeleteSchoolDucoment =
                new DelegateCommand<string>(ExecuteDeleteDocument));

        /// <summary>
        /// Deletes a school document and rebuilds SchoolDocumentList from the documents the service
        /// returns, then a full refresh reloads MasterObject and the cache.
        /// </summary>
        async void ExecuteDeleteDocument(string docTitle)
        {
            // Any failure is swallowed, including one thrown by a returned item with a null
            // FileLocation, and leaves SchoolDocumentList as far as it was built.
            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The document title travels to the service through UserInfobj.ClassName;
                // DeleteSchoolDocuments takes no argument, so this field is the only input set
                // before the call.
                ss.UserInfobj.ClassName = docTitle;
                IEnumerable<SchoolDocument> SubjectDocumentsData = await ss.DeleteSchoolDocuments();

                // A fresh collection replaces the old one, so SetProperty notifies the view of the
                // change.
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                if (SubjectDocumentsData != null)
                {
                    foreach (var item in SubjectDocumentsData)
                    {
                        SchoolDocument temp = new SchoolDocument();

                        // The icon glyph comes from the first lowercased substring match in
                        // FileLocation: ".pdf", then ".doc", then ".ppt", else a generic glyph.
                        // For example "Report.DOCX" matches ".doc", and "a.pdf.doc" matches ".pdf"
                        // because that test runs first.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4";
                        else
                            temp.IconText = "\uF0F6";

                        // Only title, location and icon are set on the new item; ItemTemplate is
                        // not set here, unlike in HandleMasterObject, and the title is not
                        // shortened.
                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        SchoolDocumentList.Add(temp);
                    }
                }

                if (SchoolDocumentList == null)
                    SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                // Zero documents hides the files tab content.
                IsThereDataForFiles = SchoolDocumentList.Count > 0;
                // Execute starts an async void handler and returns without waiting, so the list
                // built above stays on screen until that refetch completes.
                RefreshFilesCmd.Execute();
            }
            catch (Exception ex)
            {

            }
        }



        private DelegateCommand _AddToWallCmd;
        public DelegateCommand AddToWallCmd => _AddToWallCmd ?? (_AddToWallCmd = new DelegateCommand(ExecuteAddToWallCmd));

        /// <summary>
        /// Posts AddToWallText as a new wall entry and replaces the wall with the list the service
        /// returns.
        /// </summary>
        private async void ExecuteAddToWallCmd()
        {

            // A second tap while a post is in progress is ignored.
            if (!AddToWallIsBusy)
            {
                AddToWallIsBusy = true;
                try
                {
                    // When offline, nothing is sent, but the code after the try still clears the
                    // busy flag and closes the panel.
                    if (MELVILIN.InfraStructure.Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // The post text travels through UserInfobj.ClassName, since
                        // AddToSchoolWall takes no argument; empty text is sent as is because
                        // nothing validates it first.
                        ss.UserInfobj.ClassName = AddToWallText;
                        SchoolWallData = new List<SchoolWall>();
                        SchoolWallData = await ss.AddToSchoolWall();

                        SchoolWallList = new ObservableCollection<SchoolWall>();
                        foreach (SchoolWall item in SchoolWallData)
                        {
                            // Each item has its own try, so an item that throws is skipped and the
                            // rest are still added.
                            try
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.UserImage = item.UserImage;
                                // A body longer than 50 characters gets the taller row height of
                                // 100, while a null or shorter body gets 50. For example, a
                                // 51-character body gives 100 and a body of exactly 50 gives 50.
                                if (item.Body?.Length > 50)
                                    item.ItemHeight = 100;
                                else
                                    item.ItemHeight = 50;

                                SchoolWallList.Add(item);
                            }
                            catch (Exception ex)
                            {
                                int num = 1;
                            }
                        }

                        // MasterObject now holds the very collection instance the view shows, and
                        // that object is what gets written to the cache below.
                        MasterObject.SchoolWallList = SchoolWallList;
                        if (SchoolWallList?.Count > 0)
                            IsThereDataForWall = true;
                        else
                            IsThereDataForWall = false;


                        Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();

                        // SchoolWallList and MasterObject are plain auto-properties, so the view
                        // learns of the new values only through these explicit notifications.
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
                // The busy flag and the panel are reset after success. On failure the panel stays
                // open and an alert is shown.
                AddToWallIsBusy = false;
                IsAddToWallPnlVisible = false;
            }
        }




        /// <summary>
        /// Guards ExecuteAddToWallCmd against re-entry; it is cleared after both a failed and a
        /// completed attempt.
        /// </summary>
        private bool _AddToWallIsBusy;
        public bool AddToWallIsBusy
        {
            get { return _AddToWallIsBusy; }
            set { SetProperty(ref _AddToWallIsBusy, value); }
        }

        private string _AddToWallAlert;
        public string AddToWallAlert
        {
            get { return _AddToWallAlert; }
            set { SetProperty(ref _AddToWallAlert, value); }
        }

        /// <summary>
        /// Bound to the post input field; it is read only when AddToWallCmd runs.
        /// </summary>
        private string _AddToWallText;
        public string AddToWallText
        {
            get { return _AddToWallText; }
            set { SetProperty(ref _AddToWallText, value); }
        }

        /// <summary>
        /// Opened by OpenAddToWallCmd; closed by CloseAddToWallCmd or after any post attempt that
        /// did not throw.
        /// </summary>
        private bool _IsAddToWallPnlVisible;
        public bool IsAddToWallPnlVisible
        {
            get { return _IsAddToWallPnlVisible; }
            set { SetProperty(ref _IsAddToWallPnlVisible, value); }
        }

        public ObservableCollection<PageDto> Pages { get; set; }

        private PageDto _SelectedPage;
        public PageDto SelectedPage
        {
            get { return _SelectedPage; }
            set { SetProperty(ref _SelectedPage, value); }
        }

        /// <summary>
        /// Template name stamped onto wall items by LoadData and ExecuteAddToWallCmd;
        /// HandleMasterObject stamps "Template1" instead, whatever this value is.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }


        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles Template1, Template2, Template3 and back to Template1; any other value is left
        /// unchanged.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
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
            // SchoolWallList is normally non-empty by now, so LoadData rebuilds from
            // SchoolWallData with the new template instead of refetching.
            await LoadData();
        }


        /// <summary>
        /// Auto-property without change notification; each assignment outside InitiatePage is
        /// followed by RaisePropertyChanged("SchoolWallList").
        /// </summary>
        public ObservableCollection<SchoolWall> SchoolWallList { get; set; }
        /// <summary>
        /// Last wall items received or loaded; LoadData rebuilds the view from this whenever
        /// SchoolWallList is not empty.
        /// </summary>
        private IEnumerable<SchoolWall> SchoolWallData;
        private IEnumerable<SchoolDocument> SchoolDucomentData;
        /// <summary>
        /// Rebuilds the wall list, fetching from the service only when the list is empty, and sets
        /// IsThereData from the result. While IsBusy is set, it does nothing.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;


                // An empty list is taken to mean nothing has been loaded yet, so the wall is
                // fetched; otherwise the existing SchoolWallData is reused.
                if (SchoolWallList.Count <= 0)
                {
                    try
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        SchoolWallData = await ss.GetSchoolWall();
                        SchoolWallList = new ObservableCollection<SchoolWall>();
                        foreach (SchoolWall item in SchoolWallData)
                        {
                            item.ItemTemplate = ItemTemplate;
                            // Only this fetch path collapses a doubled question mark in the image
                            // address to a single one.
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
                    SchoolWallList = new ObservableCollection<SchoolWall>();
                    // The same item objects are reused, so the new template and heights are
                    // written onto them in place.
                    foreach (SchoolWall item in SchoolWallData)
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
                // This sets the general IsThereData flag, not IsThereDataForWall.
                if (SchoolWallList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;

                RaisePropertyChanged("SchoolWallList");
                IsBusy = false;
            }
        }

        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// Opens a document address with the Share plugin's browser when the plugin is supported,
        /// and with Device.OpenUri otherwise.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {
            if (!CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;
            }
            await Task.Delay(100);
            try
            {
                // The result is not inspected, and any exception from opening is caught and
                // ignored.
                var result = await CrossShare.Current.OpenBrowser(file);
            }
            catch (Exception ex)
            {
                var m = ex;
            }

        }


        /// <summary>
        /// School information for the info tab, taken from MasterObject.AboutSchool; a null value
        /// means the info tab shows no data.
        /// </summary>
        SchoolAbout _schoolAbout;
        public SchoolAbout schoolAbout
        {
            get { return _schoolAbout; }
            set { SetProperty(ref _schoolAbout, value); }
        }

        private ObservableCollection<SchoolDocument> _SchoolDocumentList;
        public ObservableCollection<SchoolDocument> SchoolDocumentList { get { return _SchoolDocumentList; } set { SetProperty(ref _SchoolDocumentList, value); } }

        /// <summary>
        /// Auto-property without notification; HandleMasterObject raises its change after
        /// rebuilding it.
        /// </summary>
        public ObservableCollection<MoralValues> MoralValueList { get; set; }

        /// <summary>
        /// Source lists as received in MasterObject, kept for the documents and moral tabs.
        /// </summary>
        IEnumerable<SchoolDocument> SchoolDocumentData;
        IEnumerable<MoralValues> MoralValuesData;

        /// <summary>
        /// Each IsThereDataFor flag drives one tab's empty state. HandleMasterObject sets all four,
        /// while each refresh command clears only its own when the service returns nothing.
        /// </summary>
        private bool _IsThereDataForMoral;
        public bool IsThereDataForMoral
        {
            get { return _IsThereDataForMoral; }
            set { SetProperty(ref _IsThereDataForMoral, value); }
        }

        private bool _IsThereDataForFiles;
        public bool IsThereDataForFiles
        {
            get { return _IsThereDataForFiles; }
            set { SetProperty(ref _IsThereDataForFiles, value); }
        }

        private bool _IsThereDataForWall;
        public bool IsThereDataForWall
        {
            get { return _IsThereDataForWall; }
            set { SetProperty(ref _IsThereDataForWall, value); }
        }

        private bool _IsThereDataForSchoolInfo;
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
        /// Whole page data shared by all four tabs. It is the object read from and written to the
        /// cache, and HandleMasterObject reads every tab from it.
        /// </summary>
        public SchoolPageData MasterObject { get; set; }

        /// <summary>
        /// Loads MasterObject once. A cached copy wins over the network, so the data stays as
        /// cached until a refresh command fetches it again.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // The cache is scoped by login name, so each user keeps a separate copy under the
                // same key.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    var cacheItems = await cache.GetObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral");
                    if (cacheItems != null)
                    {
                        // HandleMasterObject works on the result of Clone, not on the object the
                        // cache returned.
                        MasterObject = cacheItems.Clone();
                        HandleMasterObject();
                    }
                    else
                    {
                        // With no cached copy and no connection, nothing is loaded and the flags
                        // keep their initial false values.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            MasterObject = await ss.GetSchoolPageData();
                            if (MasterObject != null)
                            {
                                // This cache write happens before HandleMasterObject changes the
                                // items' templates, icons and titles.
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
                    // Drops the cache entry whenever no page data ended up loaded, for example
                    // when the service returned null.
                    if (MasterObject == null)
                    {
                        await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                        await cache.Flush();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure hides all four tabs' content and drops the cached entry, so the
                    // next load goes to the service.
                    IsThereDataForSchoolInfo = false;
                    IsThereDataForWall = false;
                    IsThereDataForFiles = false;
                    IsThereDataForMoral = false;
                    await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                    await cache.Flush();
                }

                // Reached on both paths, since the catch above does not rethrow.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Spreads MasterObject into the four tabs. Each section has its own try, so a failure in
        /// one, such as a null list or a null FileLocation, leaves the others intact, and each
        /// section raises its notification even after a failure.
        /// </summary>
        private void HandleMasterObject()
        {
            #region School Info
            try
            {
                // A null MasterObject throws here and is swallowed, leaving
                // IsThereDataForSchoolInfo at its previous value.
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
            #endregion

            #region Documents/Files

            try
            {
                SchoolDocumentData = MasterObject.SchoolDocumentList;
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                foreach (SchoolDocument item in SchoolDocumentData)
                {
                    // Items are edited in place, so MasterObject's own documents receive the same
                    // template, icon and shortened title.
                    item.ItemTemplate = "Template1";

                    if (item.FileLocation.ToLower().Contains(".pdf"))
                        item.IconText = "\uF1C1";
                    else if (item.FileLocation.ToLower().Contains(".doc"))
                        item.IconText = "\uF1C2";
                    else if (item.FileLocation.ToLower().Contains(".ppt"))
                        item.IconText = "\uF1C4";
                    else
                        item.IconText = "\uF0F6";

                    // Titles over 40 characters are cut to 40 and then back to the last space
                    // inside those 40, so no word is split. For example, a 60-character title
                    // whose first 40 characters have their last space at index 33 becomes 33
                    // characters. With no space after index 0, all 40 are kept.
                    if (!string.IsNullOrEmpty(item.Title))
                    {
                        if (item.Title.Length > 40)
                        {
                            var text = item.Title.Substring(0, 40);
                            var cut = text.LastIndexOf(' ');
                            item.Title = cut > 0 ? text.Substring(0, cut) : text;
                        }
                    }
                    SchoolDocumentList.Add(item);
                }
                // The collection is never null at this point, so the flag just reports whether any
                // document was added; an exception mid-loop skips this and keeps the previous
                // value.
                if (SchoolDocumentList?.Count > 0)
                    IsThereDataForFiles = true;
                else
                    IsThereDataForFiles = false;
            }
            catch (Exception ex)
            {

            }
            RaisePropertyChanged("SchoolDocumentList");
            #endregion

            #region Wall

            try
            {
                // Wall items ignore the current ItemTemplate and always start as "Template1" here.
                SchoolWallData = MasterObject.SchoolWallList;
                SchoolWallList = new ObservableCollection<SchoolWall>();
                foreach (SchoolWall item in SchoolWallData)
                {
                    item.ItemTemplate = "Template1";
                    item.UserImage = item.UserImage == null ? null : item.UserImage;

                    // Same height rule as in LoadData: a body over 50 characters gives 100,
                    // otherwise 50.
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

            #endregion



            #region Moral
            try
            {
                // Moral values follow the same template, icon and title-shortening rules as
                // documents, also applied in place.
                MoralValuesData = MasterObject.MoralValues;
                MoralValueList = new ObservableCollection<MoralValues>();
                foreach (MoralValues item in MoralValuesData)
                {
                    item.ItemTemplate = "Template1";
                    if (item.FileLocation.ToLower().Contains(".pdf"))
                        item.IconText = "\uF1C1";
                    else if (item.FileLocation.ToLower().Contains(".doc"))
                        item.IconText = "\uF1C2";
                    else if (item.FileLocation.ToLower().Contains(".ppt"))
                        item.IconText = "\uF1C4";
                    else
                        item.IconText = "\uF0F6";

                    if (!string.IsNullOrEmpty(item.Title))
                    {
                        if (item.Title.Length > 40)
                        {
                            var text = item.Title.Substring(0, 40);
                            var cut = text.LastIndexOf(' ');
                            item.Title = cut > 0 ? text.Substring(0, cut) : text;
                        }
                    }
                    MoralValueList.Add(item);
                }
                // Reports whether any moral value was added; an exception mid-loop skips this and
                // keeps the previous value.
                if (MoralValueList?.Count > 0)
                    IsThereDataForMoral = true;
                else
                    IsThereDataForMoral = false;
            }
            catch (Exception ex)
            {

            }
            RaisePropertyChanged("MoralValueList");
            #endregion
        }

        #region Refresh

        /// <summary>
        /// Each refresh flag is bound to one tab's pull-to-refresh indicator; the matching command
        /// sets it at the start and clears it at the end, including after a failure.
        /// </summary>
        private bool _IsInfoRefreshing;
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

        private bool _IsMoralRefreshing;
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

        private bool _IsWallRefreshing;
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

        private bool _IsFilesRefreshing;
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


        private DelegateCommand _RefreshInfoCmd;
        public DelegateCommand RefreshInfoCmd => _RefreshInfoCmd ?? (_RefreshInfoCmd = new DelegateCommand(ExecuteRefreshInfoCmd));

        /// <summary>
        /// Refetches the whole page for the info tab; on success HandleMasterObject refreshes all
        /// four tabs, not only this one.
        /// </summary>
        async void ExecuteRefreshInfoCmd()
        {

            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsInfoRefreshing = true;
                // When offline, only the indicator is cleared and the current data stays.
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // MasterObject is replaced before the null check, so a null result leaves
                    // MasterObject null until the next successful load.
                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();

                        HandleMasterObject();

                    }
                    else
                    {
                        // Only this tab's flag is cleared; the other tabs keep showing their
                        // previous lists.
                        IsThereDataForSchoolInfo = false;
                    }

                }

                IsInfoRefreshing = false;
            }
            catch (Exception ex)
            {
                // A failure also drops the cached page, so the next LoadAllData goes to the
                // service.
                IsInfoRefreshing = false;
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }




        private DelegateCommand _RefreshMoralCmd;
        public DelegateCommand RefreshMoralCmd => _RefreshMoralCmd ?? (_RefreshMoralCmd = new DelegateCommand(ExecuteRefreshMoralCmd));

        /// <summary>
        /// Same flow as ExecuteRefreshInfoCmd, differing only in its indicator and in clearing
        /// IsThereDataForMoral when the service returns null.
        /// </summary>
        async void ExecuteRefreshMoralCmd()
        {

            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsMoralRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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





        private DelegateCommand _RefreshWallCmd;
        public DelegateCommand RefreshWallCmd => _RefreshWallCmd ?? (_RefreshWallCmd = new DelegateCommand(ExecuteRefreshWallCmd));

        /// <summary>
        /// Same flow as ExecuteRefreshInfoCmd, differing only in its indicator and in clearing
        /// IsThereDataForWall when the service returns null; it replaces any wall changes made
        /// locally.
        /// </summary>
        async void ExecuteRefreshWallCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsWallRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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




        private DelegateCommand _RefreshFilesCmd;
        public DelegateCommand RefreshFilesCmd => _RefreshFilesCmd ?? (_RefreshFilesCmd = new DelegateCommand(ExecuteRefreshFilesCmd));

        /// <summary>
        /// Same flow as ExecuteRefreshInfoCmd, differing only in its indicator and in clearing
        /// IsThereDataForFiles when the service returns null; ExecuteDeleteDocument also triggers
        /// it after a delete.
        /// </summary>
        async void ExecuteRefreshFilesCmd()
        {

            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsFilesRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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
        #endregion
    }
}

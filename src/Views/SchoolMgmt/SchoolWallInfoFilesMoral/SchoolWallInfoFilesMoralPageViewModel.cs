/*
 * Backs a teacher's school page with four sections (school info, wall posts, school documents and
 * moral values), all filled from one SchoolPageData object held in MasterObject. On construction
 * the page reads that object from the cache under the key TeacherSchoolWallInfoFilesMoral and asks
 * the school service only when the cache is empty. HandleMasterObject then turns the object into
 * the bound lists and the IsThereDataFor flags. Refresh commands fetch the whole object again,
 * write it to the cache and rebuild every section, while the add and delete commands call the
 * service and rebuild the affected list from its reply. IsBusy works as a shared gate: LoadAllData
 * and LoadData return without work while it is set.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.Share;

namespace MELVILIN.Views.SchoolMgmt.SchoolWallInfoFilesMoral
{
    /// <summary>
    /// Takes the teacher master view model, whose studentSetting supplies the user info, the
    /// service factory input and the cache name that every command here uses.
    /// </summary>
    public class SchoolWallInfoFilesMoralPageViewModel : MELVILIN.InfraStructure.V2.SchoolMgmtViewModelBase
    {

        #region Add Wall

        /// <summary>
        /// These command fields are created lazily by the DelegateCommand properties in the Members
        /// region.
        /// </summary>
        private DelegateCommand _OpenAddToWallCmd;
        private DelegateCommand<string> _DeleteSchoolWall;



        private DelegateCommand _CloseAddToWallCmd;
        /// <summary>
        /// Only hides the add panel. AddToWallText is not cleared, so reopening the panel shows the
        /// unsent text.
        /// </summary>
        public DelegateCommand CloseAddToWallCmd => _CloseAddToWallCmd ?? (_CloseAddToWallCmd = new DelegateCommand(ExecuteCloseAddToWallCmd));
        void ExecuteCloseAddToWallCmd()
        {
            IsAddToWallPnlVisible = false;
        }

        private DelegateCommand _AddToWallCmd;
        /// <summary>
        /// Created on first read and reused afterwards, like every command in this class, so the
        /// view always binds to the same instance.
        /// </summary>
        public DelegateCommand AddToWallCmd => _AddToWallCmd ?? (_AddToWallCmd = new DelegateCommand(ExecuteAddToWallCmd));

        /// <summary>
        /// Guards ExecuteAddToWallCmd against a second post while the first is awaiting the
        /// service. It is separate from IsBusy, so a post in progress does not make LoadData or
        /// LoadAllData skip.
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
        /// Filled only by ExecuteDeleteDocument from the MyDocuments reply. It is a separate list
        /// from SchoolDocumentList, which comes from the page object.
        /// </summary>
        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }

        /// <summary>
        /// True only when FilesList holds at least one entry after a document delete. It is set
        /// false when that delete throws.
        /// </summary>
        private bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }

        /// <summary>
        /// Set while ExecuteDeleteDocument and LoadData run. Unlike IsBusy, no method checks it
        /// before doing work.
        /// </summary>
        private bool _IsFilesBusy;
        public bool IsFilesBusy
        {
            get { return _IsFilesBusy; }
            set { SetProperty(ref _IsFilesBusy, value); }
        }
        
        /// <summary>
        /// Text of the new wall post. ExecuteAddToWallCmd sends it to the service through
        /// UserInfobj.ClassName, not as a call argument.
        /// </summary>
        private string _AddToWallText;
        public string AddToWallText
        {
            get { return _AddToWallText; }
            set { SetProperty(ref _AddToWallText, value); }
        }

        /// <summary>
        /// Opened by OpenAddToWallCmd. Closed by CloseAddToWallCmd, after a successful post, or
        /// when offline. It stays open when posting throws.
        /// </summary>
        private bool _IsAddToWallPnlVisible;
        public bool IsAddToWallPnlVisible
        {
            get { return _IsAddToWallPnlVisible; }
            set { SetProperty(ref _IsAddToWallPnlVisible, value); }
        }
        #endregion

        #region Members

        public ObservableCollection<PageDto> Pages { get; set; }


        PageDto _SelectedPage;
        public PageDto SelectedPage
        {
            get { return _SelectedPage; }
            set { SetProperty(ref _SelectedPage, value); }
        }

        /// <summary>
        /// Name of the wall item template, starting as Template1. ChangeListDisplayCmd cycles it
        /// and LoadData stamps it onto each wall post.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        /// <summary>
        /// Raw wall posts from the last service reply or from MasterObject. LoadData rebuilds
        /// SchoolWallList from this when the list already has items.
        /// </summary>
        IEnumerable<SchoolWall> SchoolWallData;
        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        private DelegateCommand<string> _DeleteSchoolDocument;
        private DelegateCommand<string> _DeleteSchoolMoralValues;



        private DelegateCommand<string> _DeleteDocument;

        private DelegateCommand<string> _OpenFileCmd;

        private SchoolAbout _schoolAbout;
        private ObservableCollection<SchoolDocument> _SchoolDocumentList;
        /// <summary>
        /// Raw moral values taken from MasterObject. HandleMasterObject copies them into
        /// MoralValueList.
        /// </summary>
        IEnumerable<MoralValues> MoralValuesData;
        private bool _IsThereDataForMoral;
        private bool _IsThereDataForFiles;
        private bool _IsThereDataForWall;
        private bool _IsThereDataForSchoolInfo;
        /// <summary>
        /// Each of the four refreshing flags is set true by its own refresh command while that
        /// command runs. It is set false when the command ends, on the success path and in the
        /// catch.
        /// </summary>
        private bool _IsInfoRefreshing;
        private bool _IsMoralRefreshing;
        private bool _IsWallRefreshing;
        private bool _IsFilesRefreshing;
        public DelegateCommand<string> DeleteSchoolWall => _DeleteSchoolWall ?? (_DeleteSchoolWall = new DelegateCommand<string>(ExecuteDeleteSchoolWall));
        public DelegateCommand OpenAddToWallCmd => _OpenAddToWallCmd ?? (_OpenAddToWallCmd = new DelegateCommand(ExecuteOpenAddToWallCmd));
        public DelegateCommand<string> DeleteSchoolDocument => _DeleteSchoolDocument ?? (_DeleteSchoolDocument = new DelegateCommand<string>(ExecuteDeleteSchoolDocument));
        public DelegateCommand<string> DeleteSchoolMoralValues => _DeleteSchoolMoralValues ?? (_DeleteSchoolMoralValues = new DelegateCommand<string>(ExecuteDeleteSchoolMoralValues));
        public DelegateCommand<string> DeleteDocument => _DeleteDocument ?? (_DeleteDocument = new DelegateCommand<string>(ExecuteDeleteDocument));
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        #endregion

        #region Constructor
        /// <summary>
        /// InitiatePage is async void, so the constructor returns before the cache or service data
        /// arrives. Bindings first see the empty defaults set there.
        /// </summary>
        public SchoolWallInfoFilesMoralPageViewModel( TeacherMasterPageViewModel masterVM)
               : base(masterVM)
        {
            InitiatePage();
        }
        /// <summary>
        /// Every flag and list is reset before loading, so bindings get non-null collections from
        /// the start. LoadData relies on this, because it reads SchoolWallList.Count without a null
        /// check.
        /// </summary>
        async void InitiatePage()
        {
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
            // Load first time
            await LoadAllData();


        }
        #endregion

        #region Add Wall Methods


        private void ExecuteOpenAddToWallCmd()
        {
            IsAddToWallPnlVisible = true;
        }


        /// <summary>
        /// The server replies to a delete with the updated wall list, which replaces
        /// SchoolWallData. LoadData is awaited, and it only rebuilds from that data when the
        /// wall list is non-empty.
        /// </summary>
        private async void ExecuteDeleteSchoolWall(string ID)
        {
            // An empty ID shows an alert and returns before any service call, with IsBusy cleared
            // on this path.
            if (string.IsNullOrEmpty(ID))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                IsBusy = false;
                return;
            }
            // The request carries the signed-in user's link, login, password, site, civil ID and
            // class, plus the post ID. The role is fixed to staff.
            SiteLinkObjectWall WallObj = new SiteLinkObjectWall();
            WallObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
            WallObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName ;
            WallObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
            WallObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
            WallObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
            WallObj.Class = MasterVM.studentSetting.userInfo.ClassName;
            WallObj.ID = ID;
            WallObj.Userrole = "staff";

            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                SchoolWallData = await ss.DeleteSchoolWall(WallObj);
                // If IsBusy is already set, LoadData does nothing and the old list stays on
                // screen. If SchoolWallList is empty at this point, LoadData fetches the wall
                // through GetSchoolWall rather than using the reply.
                await LoadData();

                // The cached page object is updated only when one was loaded. Its wall list is
                // copied from SchoolWallData, so the cache matches the server reply even when
                // LoadData skipped.
                if (MasterObject != null)
                {
                    MasterObject.SchoolWallList = new ObservableCollection<SchoolWall>(SchoolWallData);
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                    await cache.Flush();
                }
            }
            catch (Exception mes)
            {
                // Failures from the service, LoadData or the cache end here without an alert.
                IsBusy = false;
            }

        }

        /// <summary>
        /// Runs only when no post is in progress, so a tap during a post does nothing.
        /// </summary>
        private async void ExecuteAddToWallCmd()
        {
            if (!AddToWallIsBusy)
            {
                AddToWallIsBusy = true;
                try
                {
                    // Without internet nothing is sent, yet the lines after the try still clear
                    // busy and close the panel. The typed text is kept.
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // AddToSchoolWall takes no argument, so the post text is placed in this
                        // service instance's UserInfobj.ClassName first. The order matters.
                        ss.UserInfobj.ClassName = AddToWallText;
                        SchoolWallData = new List<SchoolWall>();
                        SchoolWallData = await ss.AddToSchoolWall();

                        // A new collection replaces the old one. SchoolWallList raises no change
                        // notice itself, so RaisePropertyChanged is called below.
                        SchoolWallList = new ObservableCollection<SchoolWall>();

                        foreach (SchoolWall item in SchoolWallData)
                        {
                            try
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.UserImage = item.UserImage;
                                // Posts longer than 50 characters get a row height of 100 and all
                                // others get 50. For example, a 51-character body gives 100 and a
                                // 50-character body gives 50. A null Body makes the comparison
                                // false and gets 50.
                                if (item.Body?.Length > 50)
                                    item.ItemHeight = 100;
                                else
                                    item.ItemHeight = 50;

                                SchoolWallList.Add(item);
                            }
                            catch (Exception ex)
                            {
                                int a = 1;
                            }
                        }

                        // MasterObject must be non-null here. When it is null, the exception goes
                        // to the catch below and is shown as an alert, and the panel stays open.
                        // Otherwise the cached page object now shares this collection.
                        MasterObject.SchoolWallList = SchoolWallList;
                        if (SchoolWallList?.Count > 0)
                            IsThereDataForWall = true;
                        else
                            IsThereDataForWall = false;

                        // insert online data into cache
                        Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();

                        // Both names are raised by hand because SchoolWallList and MasterObject
                        // are auto-properties with no notification.
                        RaisePropertyChanged("SchoolWallList");
                        RaisePropertyChanged("MasterObject");
                    }
                }
                catch (Exception mes)
                {
                    // On failure the panel stays open, the wall keeps its posts and an alert is
                    // shown. Busy is cleared, so the command can be used again.
                    AddToWallIsBusy = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", mes.Message, "OK");
                    return;
                }
                // Reached after a successful post or when offline: busy is released and the panel
                // closes.
                AddToWallIsBusy = false;
                IsAddToWallPnlVisible = false;
            }
        }

        #endregion

        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1. Any other value is
        /// left as it is. LoadData then stamps the new name on every post, but it skips the whole
        /// rebuild while IsBusy is set.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
        {
            if (ItemTemplate == "Template1")
                ItemTemplate = "Template2";
            else if (ItemTemplate == "Template2")
                ItemTemplate = "Template3";
            else if (ItemTemplate == "Template3")
                ItemTemplate = "Template1";

            await LoadData();
        }

        /// <summary>
        /// Deletes one of the user's own documents by title and rebuilds FilesList from the reply.
        /// It uses IsFilesBusy rather than IsBusy, so the page loads are not blocked.
        /// </summary>
        private async void ExecuteDeleteDocument(string docTitle)
        {
            IsFilesBusy = true;
            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // As with posting, the title reaches the service through UserInfobj.ClassName, set
                // before the call.
                ss.UserInfobj.ClassName = docTitle;
                IEnumerable<MyDocuments> SubjectDocumentsData = await ss.DeleteMyDocument();
                FilesList = new ObservableCollection<FileDetail>();
                if (SubjectDocumentsData != null)
                {
                    foreach (MyDocuments item in SubjectDocumentsData)
                    {
                        FileDetail temp = new FileDetail();
                        // Icons are chosen by substring, tested in order: any location containing
                        // .pdf wins first, .docx matches .doc and .pptx matches .ppt. So
                        // notes.pdf.txt gets the pdf icon. A null FileLocation throws and ends the
                        // loop in the catch.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1"; // pdf
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2"; // doc
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4"; // ppt
                        else
                            temp.IconText = "\uF0F6"; //txt

                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        FilesList.Add(temp);
                    }
                }
               
                // FilesList was just assigned, so only the count check has effect here: one or
                // more entries sets IsThereFilesData.
                if (FilesList == null)
                    FilesList = new ObservableCollection<FileDetail>();
                if (FilesList?.Count > 0)
                    IsThereFilesData = true;
                else
                    IsThereFilesData = false;
            }
            catch (Exception mess)
            {
                // After an exception, FilesList keeps the entries added before it, but
                // IsThereFilesData is false.
                IsThereFilesData = false;
            }
            IsFilesBusy = false;

        }
        /// <summary>
        /// Deletes a school document by title and rebuilds SchoolDocumentList from the reply. It
        /// then starts RefreshFilesCmd to reload the whole page object.
        /// </summary>
        private async void ExecuteDeleteSchoolDocument(string docTitle)
        {
            IsBusy = true;
            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                ss.UserInfobj.ClassName = docTitle;
                IEnumerable<SchoolDocument> SubjectDocumentsData = await ss.DeleteSchoolDocuments();
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                if (SubjectDocumentsData != null)
                {
                    foreach (SchoolDocument item in SubjectDocumentsData)
                    {
                        // Each reply item is copied into a fresh SchoolDocument with only icon,
                        // title and location set. Other fields of the reply and the ItemTemplate
                        // are not carried over.
                        SchoolDocument temp = new SchoolDocument();
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1"; // pdf
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2"; // doc
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4"; // ppt
                        else
                            temp.IconText = "\uF0F6"; //txt

                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        SchoolDocumentList.Add(temp);
                    }
                }
                // SchoolDocumentList was just assigned, so it is never null here.
                // IsThereDataForFiles is updated, then a full refresh reloads the page data and cache.
                if (SchoolDocumentList == null)
                    SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                else
                    IsBusy = false;
                IsThereDataForFiles = SchoolDocumentList.Count > 0;
                RefreshFilesCmd.Execute();
            }
            catch (Exception mess)
            {
                IsBusy = false;
            }
            // ExecuteRefreshFilesCmd is async void, so Execute returns at its first await. IsBusy
            // can be cleared here while that refresh is still fetching.
            IsBusy = false;

        }
        /// <summary>
        /// Same flow as the document delete, applied to moral values: the title goes in ClassName,
        /// the list is rebuilt from the reply, and then RefreshMoralCmd reloads the page object.
        /// </summary>
        private async void ExecuteDeleteSchoolMoralValues(string docTitle)
        {
            IsBusy = true;
            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                ss.UserInfobj.ClassName = docTitle;
                IEnumerable<MoralValues> SubjectDocumentsMoralValues = await ss.DeleteSchoolMoralValues();
                MoralValueList = new ObservableCollection<MoralValues>();
                if (SubjectDocumentsMoralValues != null)
                {
                    foreach (MoralValues item in SubjectDocumentsMoralValues)
                    {
                        MoralValues temp = new MoralValues();
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uF1C1"; // pdf
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uF1C2"; // doc
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uF1C4"; // ppt
                        else
                            temp.IconText = "\uF0F6"; //txt

                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        MoralValueList.Add(temp);
                    }
                }
                // The refresh starts here and is not awaited. MoralValueList has no change notice,
                // so the view sees a new list only when HandleMasterObject, run by that refresh,
                // replaces it and raises MoralValueList.
                RefreshMoralCmd.Execute();
                if (MoralValueList == null)
                {
                    MoralValueList = new ObservableCollection<MoralValues>();
                }
            }
            catch (Exception mess)
            {
                IsBusy = false;
            }
            IsBusy = false;

        }
        /// <summary>
        /// Auto-property with no notification. The methods that rebuild it call
        /// RaisePropertyChanged for it themselves.
        /// </summary>
        public ObservableCollection<SchoolWall> SchoolWallList { get; set; }
        /// <summary>
        /// Rebuilds the wall list and stamps the current ItemTemplate and a row height on each
        /// post. It sets the base IsThereData flag rather than IsThereDataForWall.
        /// </summary>
        private async Task LoadData()
        {
            // Returns without work while another operation holds IsBusy. IsFilesBusy is set here
            // and cleared at the end of this method.
            if (IsBusy) return;

            IsFilesBusy = true;
            IsBusy = true;


            // With an empty list, the posts come from GetSchoolWall. With a non-empty list, they
            // come from the SchoolWallData already held.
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
                        // Each double question mark in the image address becomes one. For example,
                        // a.jpg??v=1 becomes a.jpg?v=1. A null UserImage throws here, and the
                        // empty catch leaves the list with the posts added so far.
                        item.UserImage = item.UserImage.Replace("??", "?");
                        if (item.Body?.Length > 50)
                            item.ItemHeight = 100;
                        else
                            item.ItemHeight = 50;

                        SchoolWallList.Add(item);
                    }
                }
                catch (Exception mess)
                {

                }
            }
            else
            {
                // This branch makes no service call, so it works offline and is what
                // ChangeListDisplayCmd uses to restamp the template.
                SchoolWallList = new ObservableCollection<SchoolWall>();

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

            if (SchoolWallList?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;

            RaisePropertyChanged("SchoolWallList");
            IsFilesBusy = false;
            IsBusy = false;
        }

        /// <summary>
        /// Opens a file location with the share plugin's browser call when the plugin is supported.
        /// Otherwise it uses Device.OpenUri, which needs an absolute URI string.
        /// </summary>
        private async void ExecuteOpenFileCmd(string file)
        {
            if (!CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
                return;
            }

            // Waits 100 ms before opening the browser. Exceptions from OpenBrowser are caught here
            // and not reported to the user.
            await Task.Delay(100);
            try
            {
                bool result = await CrossShare.Current.OpenBrowser(file, null);
            }
            catch (Exception ex)
            {
                var mess = ex;
            }
        }

        public SchoolAbout schoolAbout
        {
            get { return _schoolAbout; }
            set { SetProperty(ref _schoolAbout, value); }
        }
        /// <summary>
        /// Raw documents from MasterObject. HandleMasterObject copies them into SchoolDocumentList
        /// after setting icon, template and title.
        /// </summary>
        public IEnumerable<SchoolDocument> SchoolDocumentData { get; set; }

        public ObservableCollection<SchoolDocument> SchoolDocumentList
        {
            get { return _SchoolDocumentList; }
            set { SetProperty(ref _SchoolDocumentList, value); }
        }

        /// <summary>
        /// No change notification. Writers raise MoralValueList themselves, as HandleMasterObject
        /// does.
        /// </summary>
        public ObservableCollection<MoralValues> MoralValueList { get; set; }

        public bool IsThereDataForMoral
        {
            get { return _IsThereDataForMoral; }
            set { SetProperty(ref _IsThereDataForMoral, value); }
        }
        
        public bool IsThereDataForFiles
        {
            get { return _IsThereDataForFiles; }
            set { SetProperty(ref _IsThereDataForFiles, value); }
        }
        
        public bool IsThereDataForWall
        {
            get { return _IsThereDataForWall; }
            set { SetProperty(ref _IsThereDataForWall, value); }
        }
        
        public bool IsThereDataForSchoolInfo
        {
            get { return _IsThereDataForSchoolInfo; }
            set { SetProperty(ref _IsThereDataForSchoolInfo, value); }
        }
        /// <summary>
        /// The whole page payload, written to and read from the cache. Refresh commands replace it,
        /// and posting and wall deletion write their new wall list into it.
        /// </summary>
        public SchoolPageData MasterObject { get; set; }

        /// <summary>
        /// Loads the page from the cache first and the service second, and clears the flags when
        /// neither gives data. It does nothing while IsBusy is set.
        /// </summary>
        public async Task LoadAllData()
        {
            if (IsBusy) return;
            IsBusy = true;
            
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            
            try
            {
                SchoolPageData cacheItems = await cache.GetObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral");
                if (cacheItems != null)
                {
                    // A cache hit is used without any network call, even when online. Only the
                    // refresh commands pull fresh data.
                    MasterObject = cacheItems.Clone();
                    HandleMasterObject();
                }
                else
                {
                    // Offline with an empty cache, MasterObject stays null and the flags keep
                    // their values, while the cache entry is removed below.
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        MasterObject = await ss.GetSchoolPageData();

                        if (MasterObject != null)
                        {
                            // insert online data into cache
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
                
                // A null object removes the cache entry, so the next load asks the service again.
                if (MasterObject == null)
                {
                    await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                    await cache.Flush();
                }
            }
            catch (Exception mess)
            {
                // Any failure clears all four section flags and removes the cache entry, so the
                // next load does not read the same cached object.
                IsThereDataForSchoolInfo = false;
                IsThereDataForWall = false;
                IsThereDataForFiles = false;
                IsThereDataForMoral = false;

                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }

            // IsBusy is cleared after both the normal path and the catch, so later loads are not
            // blocked.
            IsBusy = false;
        }

        /// <summary>
        /// Turns MasterObject into the four bound sections. Each section has its own try, so a
        /// failure in one leaves that section where it stopped and the others still build. Each try
        /// is followed by that section's change notice.
        /// </summary>
        private void HandleMasterObject()
        {
            try
            {
                // With a null MasterObject this throws, and IsThereDataForSchoolInfo keeps its
                // previous value.
                schoolAbout = MasterObject.AboutSchool;
                if (schoolAbout == null)
                    IsThereDataForSchoolInfo = false;
                else
                    IsThereDataForSchoolInfo = true;
            }
            catch (Exception ex) { }
            RaisePropertyChanged("schoolAbout");
            
            try
            {
                // With a null MasterObject this throws before the list is replaced, so the old
                // list stays. With a null document list, the empty list is already in place when
                // the loop throws, and the flag keeps its old value.
                SchoolDocumentData = MasterObject.SchoolDocumentList;
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                foreach (SchoolDocument item in SchoolDocumentData)
                {
                    // Items are edited in place, so the icon, template and shortened title also
                    // land on the objects inside MasterObject.
                    item.ItemTemplate = "Template1";
                    if (item.FileLocation.ToLower().Contains(".pdf"))
                        item.IconText = "\uF1C1"; // pdf
                    else if (item.FileLocation.ToLower().Contains(".doc"))
                        item.IconText = "\uF1C2"; // doc
                    else if (item.FileLocation.ToLower().Contains(".ppt"))
                        item.IconText = "\uF1C4"; // ppt
                    else
                        item.IconText = "\uF0F6"; //txt
                    if (!string.IsNullOrEmpty(item.Title))
                    {
                        // Titles over 40 characters are cut to 40 and then back to the last space
                        // inside that cut. For example, a 55-character title whose last space in
                        // the first 40 characters is at index 33 keeps 33 characters. With no
                        // space, or one only at index 0, all 40 are kept. No ellipsis is added.
                        if (item.Title.Length > 40)
                        {
                            var temp1 = item.Title.Substring(0, 40);
                            int cut = temp1.LastIndexOf(' ');
                            item.Title = cut > 0 ? temp1.Substring(0, cut) : temp1;
                        }
                    }
                    SchoolDocumentList.Add(item);
                }
                if (SchoolDocumentList?.Count > 0)
                    IsThereDataForFiles = true;
                else
                    IsThereDataForFiles = false;
            }
            catch (Exception ex) { }
            RaisePropertyChanged("SchoolDocumentList");

            try
            {
                SchoolWallData = MasterObject.SchoolWallList;
                // Wall posts get Template1 here whatever ItemTemplate holds. Only LoadData applies
                // the template chosen with ChangeListDisplayCmd.
                SchoolWallList = new ObservableCollection<SchoolWall>();
                foreach (SchoolWall item in SchoolWallData)
                {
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
            catch (Exception ex) { }
            RaisePropertyChanged("SchoolWallList");

            try
            {
                MoralValuesData = MasterObject.MoralValues;
                MoralValueList = new ObservableCollection<MoralValues>();
                // Moral values are built the same way as documents: icon by substring, Template1,
                // and the 40-character cut at a word boundary.
                foreach (MoralValues item in MoralValuesData)
                {
                    item.ItemTemplate = "Template1";
                    if (item.FileLocation.ToLower().Contains(".pdf"))
                        item.IconText = "\uF1C1"; // pdf
                    else if (item.FileLocation.ToLower().Contains(".doc"))
                        item.IconText = "\uF1C2"; // doc
                    else if (item.FileLocation.ToLower().Contains(".ppt"))
                        item.IconText = "\uF1C4"; // ppt
                    else
                        item.IconText = "\uF0F6"; //txt
                    if (!string.IsNullOrEmpty(item.Title))
                    {
                        if (item.Title.Length > 40)
                        {
                            var temp1 = item.Title.Substring(0, 40);
                            int cut = temp1.LastIndexOf(' ');
                            item.Title = cut > 0 ? temp1.Substring(0, cut) : temp1;
                        }
                    }
                    MoralValueList.Add(item);
                }

                if (MoralValueList?.Count > 0)
                    IsThereDataForMoral = true;
                else
                    IsThereDataForMoral = false;
            }
            catch (Exception ex) { }
            RaisePropertyChanged("MoralValueList");
        }
        public bool IsInfoRefreshing
        {
            get { return _IsInfoRefreshing; }
            set
            {
                SetProperty(ref _IsInfoRefreshing, value);
            }
        }

        public bool IsMoralRefreshing
        {
            get { return _IsMoralRefreshing; }
            set
            {
                SetProperty(ref _IsMoralRefreshing, value);
            }
        }
        
        public bool IsWallRefreshing
        {
            get { return _IsWallRefreshing; }
            set
            {
                SetProperty(ref _IsWallRefreshing, value);
            }
        }
        
        public bool IsFilesRefreshing
        {
            get { return _IsFilesRefreshing; }
            set
            {
                SetProperty(ref _IsFilesRefreshing, value);
            }
        }

        private DelegateCommand _RefreshInfoCmd;
        public DelegateCommand RefreshInfoCmd => _RefreshInfoCmd ?? (_RefreshInfoCmd = new DelegateCommand(ExecuteRefreshInfoCmd));// DoRefresh

        /// <summary>
        /// Fetches the whole page object again and rebuilds every section when a reply arrives. A
        /// null reply clears only the info flag, and the other sections keep theirs.
        /// </summary>
        private async void ExecuteRefreshInfoCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsInfoRefreshing = true;

                // Offline, nothing is rebuilt and only the refreshing flag returns to false.
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        // insert online data into cache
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
            catch (Exception mess)
            {
                IsInfoRefreshing = false;

                // A failed refresh removes the cache entry, so the next LoadAllData goes to the
                // service instead of the cache.
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }


        private DelegateCommand _LoadAllDataMoral;
        public DelegateCommand LoadAllDataMoral => _LoadAllDataMoral ?? (_LoadAllDataMoral = new DelegateCommand(ExecuteLoadAllDataMoralCmd));// DoRefresh
        /// <summary>
        /// Works like ExecuteRefreshMoralCmd but holds IsBusy for its whole run, so LoadAllData and
        /// LoadData skip while it runs.
        /// </summary>
        private async void ExecuteLoadAllDataMoralCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            IsBusy = true;
            try
            {
                IsMoralRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        // insert online data into cache
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForMoral = false;

                    }
                }
                // Runs on every path that does not throw. When a reply arrived this is a second
                // rebuild, and offline it rebuilds the sections from the current MasterObject.
                HandleMasterObject();
                IsMoralRefreshing = false;
            }
            catch (Exception mess)
            {
                IsMoralRefreshing = false;

                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
            IsBusy = false;

        }

        private DelegateCommand _RefreshMoralCmd;
        public DelegateCommand RefreshMoralCmd => _RefreshMoralCmd ?? (_RefreshMoralCmd = new DelegateCommand(ExecuteRefreshMoralCmd));// DoRefresh
        
        /// <summary>
        /// Started by the moral delete handler. It does not touch IsBusy, so it runs while that
        /// handler still holds IsBusy.
        /// </summary>
        private async void ExecuteRefreshMoralCmd()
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
                        // insert online data into cache
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForMoral = false;

                    }
                }
                HandleMasterObject();
                IsMoralRefreshing = false;
            }
            catch (Exception mess)
            {
                IsMoralRefreshing = false;
               
                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }


        }


        private DelegateCommand _RefreshWallCmd;
        public DelegateCommand RefreshWallCmd => _RefreshWallCmd ?? (_RefreshWallCmd = new DelegateCommand(ExecuteRefreshWallCmd));// DoRefresh
        
        /// <summary>
        /// Calls HandleMasterObject only when a reply arrives, unlike the moral and files
        /// refreshes, so offline the wall stays as shown.
        /// </summary>
        private async void ExecuteRefreshWallCmd()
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
                        // insert online data into cache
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
            catch (Exception mess)
            {
                IsWallRefreshing = false;

                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }


        private DelegateCommand _LoadAllducomentCmd;
        public DelegateCommand LoadAllducomentCmd => _LoadAllducomentCmd ?? (_LoadAllducomentCmd = new DelegateCommand(ExecuteLoadAllducomentCmd));// DoRefresh

        /// <summary>
        /// Files counterpart of LoadAllDataMoral: it holds IsBusy throughout and rebuilds twice
        /// when a reply arrives.
        /// </summary>
        private async void ExecuteLoadAllducomentCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            IsBusy = true;
            try
            {
                IsFilesRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    MasterObject = await ss.GetSchoolPageData();

                    if (MasterObject != null)
                    {
                        // insert online data into cache
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForFiles = false;

                    }
                }
                HandleMasterObject();
                IsFilesRefreshing = false;
            }
            catch (Exception mess)
            {
                IsFilesRefreshing = false;

                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }

            IsBusy = false;

        }

        private DelegateCommand _RefreshFilesCmd;
        public DelegateCommand RefreshFilesCmd => _RefreshFilesCmd ?? (_RefreshFilesCmd = new DelegateCommand(ExecuteRefreshFilesCmd));// DoRefresh
        
        /// <summary>
        /// Started by ExecuteDeleteSchoolDocument after a delete. The rebuild here replaces the
        /// list that handler built with the documents in the page object, restyled by
        /// HandleMasterObject.
        /// </summary>
        private async void ExecuteRefreshFilesCmd()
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
                        // insert online data into cache
                        await cache.InsertObject<SchoolPageData>("TeacherSchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForFiles = false;

                    }
                }
                // Offline, this rebuild uses the existing MasterObject. That replaces the list the
                // delete handler built from its reply with the page object's document list.
                HandleMasterObject();
                IsFilesRefreshing = false;
            }
            catch (Exception mess)
            {
                IsFilesRefreshing = false;

                await cache.RemoveObject("TeacherSchoolWallInfoFilesMoral");
                await cache.Flush();
            }

        }
    }
}

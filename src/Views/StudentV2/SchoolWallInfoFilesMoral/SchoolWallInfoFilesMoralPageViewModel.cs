/*
 * Loads one school page data object and splits it into four bound sections: school info,
 * documents, wall posts and moral values. The object comes from a per-user cache under the key
 * "SchoolWallInfoFilesMoral", or, when that entry is missing and the device is online, from the
 * school service, which then refills the cache. The constructor starts InitiatePage, which resets
 * every flag and collection before LoadAllData runs. HandleMasterObject then turns MasterObject
 * into the bound collections and the per-section data flags. Each of the four refresh commands
 * refetches the whole object, rewrites the cache and rebinds every section, but toggles only its
 * own refreshing flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Prism.Navigation;
using System.Threading.Tasks;
using MELVILIN.InfraStructure.V2;
using Prism.Services;
using System.Linq;
using Prism.Commands;
using MELVILIN.Models;
using Xamarin.Forms;
using MELVILIN.Services;
using MELVILIN.Models.DTO;
using MELVILIN.InfraStructure;
using Plugin.Share;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral
{
    public class SchoolWallInfoFilesMoralPageViewModel : StudentViewModelBase
    {
        private PageDto _SelectedPage;
        public ObservableCollection<PageDto> Pages { get; set; }
        public PageDto SelectedPage
        {
            get { return _SelectedPage; }
            set { SetProperty(ref _SelectedPage, value); }
        }


        /// <summary>
        /// Name of the list layout for wall posts: "Template1", "Template2" or "Template3".
        /// InitiatePage starts it at "Template1", and LoadData copies it onto every wall item.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        /// <summary>
        /// The wall items from the last load. LoadData keeps them so it can rebuild SchoolWallList
        /// with a new template without calling the service again.
        /// </summary>
        private IEnumerable<SchoolWall> SchoolWallData;
        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles the template Template1 → Template2 → Template3 → Template1. Any other value is
        /// left unchanged. LoadData then reapplies the current template to every wall item.
        /// </summary>
        async void ExecuteChangeListDispayCmd()
        {
            //Change the Display of the List
            if (ItemTemplate == "Template1")
                ItemTemplate = "Template2";
            else if (ItemTemplate == "Template2")
                ItemTemplate = "Template3";
            else if (ItemTemplate == "Template3")
                ItemTemplate = "Template1";

            await LoadData();
        }
        public ObservableCollection<SchoolWall> SchoolWallList
        {
            get; set;
        }
        /// <summary>
        /// Rebuilds SchoolWallList. If the list is empty, it fetches wall posts through
        /// GetSchoolWall. Otherwise it reuses SchoolWallData from memory. If IsBusy is already set,
        /// the whole call does nothing, so a template change made during another load has no
        /// effect.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // An empty list means nothing has been loaded yet, so the service is called. A
                // filled list is only restyled in the else branch.
                if (!(SchoolWallList.Count > 0))
                {
                    try
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        SchoolWallData = await ss.GetSchoolWall();
                        // A new collection instance replaces the old one. The property is a plain
                        // auto-property and raises no change event of its own, so the explicit
                        // notification after the branches is what makes the view rebind.
                        SchoolWallList = new ObservableCollection<SchoolWall>();

                        foreach (var item in SchoolWallData)
                        {
                            item.ItemTemplate = ItemTemplate;
                            item.UserImage = item.UserImage.Replace("??", "?");
                            // A body longer than 50 characters gets a row height of 100; anything
                            // else gets 50. A null body counts as anything else, because the
                            // lifted comparison with a null length is false. For example, a
                            // 60-character body gives 100 and a 50-character body gives 50.
                            if (item.Body?.Length > 50)
                                item.ItemHeight = 100;
                            else
                                item.ItemHeight = 50;
                            SchoolWallList.Add(item);
                        }
                    }
                    catch (Exception ee)
                    {
                    }
                }
                else
                {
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
                // Raised by name because SchoolWallList is an auto-property and the collection was
                // replaced, not cleared.
                RaisePropertyChanged("SchoolWallList");
                // The general data flag follows the rebuilt list: true only when it holds at least
                // one item.
                if (SchoolWallList?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;

                IsBusy = false;
            }
        }

        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// Opens a file address. If the share plugin reports no support, the address goes to
        /// Device.OpenUri. Otherwise, after a 100 ms delay, it is opened through the plugin's
        /// browser, and any error there is ignored.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (!CrossShare.IsSupported)
            {
                Device.OpenUri(new Uri(file));
            }
            else
            {
                await Task.Delay(100);
                try
                {
                    var done = await CrossShare.Current.OpenBrowser(file, null);

                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// School information shown in the info section, taken from MasterObject.AboutSchool by
        /// HandleMasterObject.
        /// </summary>
        private SchoolAbout _schoolAbout;
        public SchoolAbout schoolAbout
        {
            get { return _schoolAbout; }
            set { SetProperty(ref _schoolAbout, value); }
        }


        /// <summary>
        /// Document list bound to the files section. HandleMasterObject replaces it as a whole, so
        /// change notification is raised by name there.
        /// </summary>
        public ObservableCollection<SchoolDocument> SchoolDocumentList
        {
            get; set;
        }
        /// <summary>
        /// The document items as delivered in MasterObject, before they are copied into the bound
        /// list.
        /// </summary>
        private IEnumerable<SchoolDocument> SchoolDocumentData;
        /// <summary>
        /// Moral value list bound to its section. Like the other lists, it is replaced rather than
        /// cleared and is announced by name.
        /// </summary>
        public ObservableCollection<MoralValues> MoralValueList
        {
            get; set;
        }
        private IEnumerable<MoralValues> MoralValuesData;

        /// <summary>
        /// Each of these four flags tells one section whether it has content to show.
        /// HandleMasterObject sets them from item counts or null checks, and failed loads reset
        /// them to false.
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
            get { return _IsThereDataForSchoolInfo; }
            set { SetProperty(ref _IsThereDataForSchoolInfo, value); }
        }


        /// <summary>
        /// The whole page payload. It is either a clone of the cached object or a fresh service
        /// result, and HandleMasterObject and every refresh command read and replace it.
        /// </summary>
        public SchoolPageData MasterObject { get; set; }
        /// <summary>
        /// The constructor does not await InitiatePage, which is async void, so it returns before
        /// any data is loaded.
        /// </summary>
        public SchoolWallInfoFilesMoralPageViewModel(MELVILIN.Views.StudentV2.Master.MasterPageViewModel masterVM) : base(masterVM)
        {
            //Loads the Data when the VM is Loaded
            InitiatePage();
        }
        /// <summary>
        /// Flags and empty collections are set before LoadAllData runs. This way the bindings start
        /// from a consistent empty state, and LoadData later finds a non-null SchoolWallList and
        /// SchoolWallData.
        /// </summary>
        async void InitiatePage()
        {
            //Gets all the needed to start the page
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
            await LoadAllData();
        }
        /// <summary>
        /// Tries the cache first. On a miss, it fetches only when Utilities reports internet. On a
        /// fetch, it stores the result and binds it. IsBusy keeps a second call from overlapping a
        /// running one.
        /// </summary>
        private async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                //Loads the cache of the school wall website data
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {
                    SchoolPageData cacheItems = await cache.GetObject<SchoolPageData>("SchoolWallInfoFilesMoral");
                    if (cacheItems != null)
                    {
                        //Clone object so new copy doesn't overwrite the values to the cache object
                        MasterObject = cacheItems.Clone();
                        HandleMasterObject();
                    }
                    else
                    {
                        // When offline with no cached entry, nothing is fetched. MasterObject
                        // stays null and the step below clears the entry.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            MasterObject = await ss.GetSchoolPageData();
                            if (MasterObject != null)
                            {
                                // Insert followed by Flush stores the fresh payload under the same
                                // key that was read above, so the next page load can bind from
                                // cache.
                                await cache.InsertObject("SchoolWallInfoFilesMoral", MasterObject);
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
                    // Reached with a null MasterObject after an offline cache miss or a null
                    // service result. In that case the key is removed and flushed.
                    if (MasterObject == null)
                    {
                        await cache.RemoveObject("SchoolWallInfoFilesMoral");
                        await cache.Flush();
                    }
                }
                catch (Exception ee)
                {
                    // On any exception, all four sections are marked empty and the cache entry is
                    // dropped, so the same stored object is not read again on the next load.
                    IsThereDataForSchoolInfo = false;
                    IsThereDataForWall = false;
                    IsThereDataForFiles = false;
                    IsThereDataForMoral = false;
                    await cache.RemoveObject("SchoolWallInfoFilesMoral");
                    await cache.Flush();
                }
                // Cleared outside the try, so both the success path and the caught-exception path
                // release the busy guard.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Binds each section from MasterObject in its own try block. An exception in one section,
        /// such as a null list, leaves that section as it was but does not stop the sections after
        /// it. Each block is followed by a named change notification because the properties are
        /// replaced, not mutated.
        /// </summary>
        private void HandleMasterObject()
        {
            //Binds School Info Object
            try
            {
                schoolAbout = MasterObject.AboutSchool;
                if (schoolAbout == null)
                    IsThereDataForSchoolInfo = false;
                else
                    IsThereDataForSchoolInfo = true;
            }
            catch (Exception ee)
            {
            }
            RaisePropertyChanged("schoolAbout");
            //Binds School Document Object
            try
            {
                SchoolDocumentData = MasterObject.SchoolDocumentList;
                SchoolDocumentList = new ObservableCollection<SchoolDocument>();
                foreach (var item in SchoolDocumentData)
                {
                    // Documents always get "Template1" here, whatever ItemTemplate currently
                    // holds.
                    item.ItemTemplate = "Template1";
                    // The icon is chosen by a case-insensitive substring test on the file
                    // location, and the first match wins in the order pdf, doc, ppt, then a
                    // default glyph. Because of the substring test, "report.DOCX" matches ".doc"
                    // and "slides.pptx" matches ".ppt".
                    if (item.FileLocation.ToLower().Contains(".pdf"))
                        item.IconText = "\uF1C1";
                    else if (item.FileLocation.ToLower().Contains(".doc"))
                        item.IconText = "\uF1C2";
                    else if (item.FileLocation.ToLower().Contains(".ppt"))
                        item.IconText = "\uF1C4";
                    else
                        item.IconText = "\uF0F6";
                    //Cut off the text at around 40char so adjustments don't have to be made
                    if (!String.IsNullOrEmpty(item.Title))
                    {
                        // Titles over 40 characters are cut to their first 40, then back to the
                        // last space inside those 40 if it is past index 0. For example, a
                        // 55-character title whose last space within the first 40 is at index 34
                        // becomes 34 characters. With no such space, it keeps all 40.
                        if (item.Title.Length > 40)
                        {
                            string title = item.Title.Substring(0, 40);
                            int lastSpace = title.LastIndexOf(' ');
                            item.Title = lastSpace > 0 ? title.Substring(0, lastSpace) : title;
                        }
                    }

                    SchoolDocumentList.Add(item);
                }
                // The files flag is true only when at least one document was added.
                if (SchoolDocumentList?.Count > 0)
                    IsThereDataForFiles = true;
                else
                    IsThereDataForFiles = false;
            }
            catch (Exception ee)
            {
            }
            RaisePropertyChanged("SchoolDocumentList");
            //Binds School Wall Object
            try
            {
                // Wall items are restyled with "Template1" and the same 50/100 height rule as
                // LoadData, so a template the user picked earlier is reset after each rebind.
                SchoolWallData = MasterObject.SchoolWallList;
                SchoolWallList = new ObservableCollection<SchoolWall>();
                foreach (var item in SchoolWallData)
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
            catch (Exception ee)
            {
            }
            RaisePropertyChanged("SchoolWallList");
            //Binds Moral Value Object
            try
            {
                // Moral value items get the same icon rule and the same 40-character title cut as
                // documents.
                MoralValuesData = MasterObject.MoralValues;
                MoralValueList = new ObservableCollection<MoralValues>();
                foreach (var item in MoralValuesData)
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

                    if (!String.IsNullOrEmpty(item.Title))
                    {
                        if (item.Title.Length > 40)
                        {
                            string title = item.Title.Substring(0, 40);
                            int lastSpace = title.LastIndexOf(' ');
                            item.Title = lastSpace > 0 ? title.Substring(0, lastSpace) : title;
                        }
                    }

                    MoralValueList.Add(item);
                }
                // The moral flag is true only when at least one item was added.
                if (MoralValueList?.Count > 0)
                    IsThereDataForMoral = true;
                else
                    IsThereDataForMoral = false;
            }
            catch (Exception ee)
            {
            }
            RaisePropertyChanged("MoralValueList");
        }

        /// <summary>
        /// These four flags drive the pull-to-refresh indicators, one per section. Each refresh
        /// command sets its own flag on entry and clears it on every path.
        /// </summary>
        private bool _IsInfoRefreshing;
        public bool IsInfoRefreshing
        {
            get { return _IsInfoRefreshing; }
            set { SetProperty(ref _IsInfoRefreshing, value); }
        }

        private bool _IsMoralRefreshing;
        public bool IsMoralRefreshing
        {
            get { return _IsMoralRefreshing; }
            set { SetProperty(ref _IsMoralRefreshing, value); }
        }

        private bool _IsWallRefreshing;
        public bool IsWallRefreshing
        {
            get { return _IsWallRefreshing; }
            set { SetProperty(ref _IsWallRefreshing, value); }
        }

        private bool _IsFilesRefreshing;
        public bool IsFilesRefreshing
        {
            get { return _IsFilesRefreshing; }
            set { SetProperty(ref _IsFilesRefreshing, value); }
        }

        private DelegateCommand _RefreshInfoCmd;
        public DelegateCommand RefreshInfoCmd => _RefreshInfoCmd ?? (_RefreshInfoCmd = new DelegateCommand(ExecuteRefreshInfoCmd));

        /// <summary>
        /// Refetches the whole page data, not just the info section, overwrites the cache and
        /// rebinds all four sections. Offline, it only clears the indicator and leaves the shown
        /// data in place. It does not check IsBusy, so it can run alongside LoadAllData.
        /// </summary>
        async void ExecuteRefreshInfoCmd()
        {
            //Refreshes the School Wall Pages
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsInfoRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetSchoolPageData();
                    if (MasterObject != null)
                    {
                        await cache.InsertObject("SchoolWallInfoFilesMoral", MasterObject);
                        await cache.Flush();
                        HandleMasterObject();
                    }
                    else
                    {
                        // A null result clears only the info flag. The other sections keep
                        // whatever they showed before.
                        IsThereDataForSchoolInfo = false;
                    }
                }
                IsInfoRefreshing = false;
            }
            catch (Exception ee)
            {
                // On failure, the indicator is cleared and the cached entry is removed, but the
                // sections already bound are left untouched.
                IsInfoRefreshing = false;
                await cache.RemoveObject("SchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }

        private DelegateCommand _RefreshMoralCmd;
        public DelegateCommand RefreshMoralCmd => _RefreshMoralCmd ?? (_RefreshMoralCmd = new DelegateCommand(ExecuteRefreshMoralCmd));

        /// <summary>
        /// Same flow as the info refresh, except that it toggles IsMoralRefreshing and, on a null
        /// result, clears only the moral flag.
        /// </summary>
        async void ExecuteRefreshMoralCmd()
        {
            //Refreshes the School Wall Pages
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
                        await cache.InsertObject("SchoolWallInfoFilesMoral", MasterObject);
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
            catch (Exception ee)
            {
                IsMoralRefreshing = false;
                await cache.RemoveObject("SchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }

        private DelegateCommand _RefreshWallCmd;
        public DelegateCommand RefreshWallCmd => _RefreshWallCmd ?? (_RefreshWallCmd = new DelegateCommand(ExecuteRefreshWallCmd));

        /// <summary>
        /// Same flow as the info refresh, except that it toggles IsWallRefreshing and, on a null
        /// result, clears only the wall flag. The rebind resets wall items to "Template1".
        /// </summary>
        async void ExecuteRefreshWallCmd()
        {
            //Refreshes the School Wall Pages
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
                        await cache.InsertObject("SchoolWallInfoFilesMoral", MasterObject);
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
            catch (Exception ee)
            {
                IsWallRefreshing = false;
                await cache.RemoveObject("SchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }

        private DelegateCommand _RefreshFilesCmd;
        public DelegateCommand RefreshFilesCmd => _RefreshFilesCmd ?? (_RefreshFilesCmd = new DelegateCommand(ExecuteRefreshFilesCmd));

        /// <summary>
        /// Same flow as the info refresh, except that it toggles IsFilesRefreshing and, on a null
        /// result, clears only the files flag.
        /// </summary>
        async void ExecuteRefreshFilesCmd()
        {
            //Refreshes the School Wall Pages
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
                        await cache.InsertObject("SchoolWallInfoFilesMoral", MasterObject);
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
            catch (Exception ee)
            {
                IsFilesRefreshing = false;
                await cache.RemoveObject("SchoolWallInfoFilesMoral");
                await cache.Flush();
            }
        }
    }
}

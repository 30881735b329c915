/*
 * Backs the teacher home page. It fills four news lists: an RSS feed shown as the ministry list,
 * plus school, department and staff announcements fetched through the school service. It also
 * fills a FeedItems list that LoadRssNews builds for whichever of the school or ministry tabs is
 * chosen. The constructor runs InitiatePage, which sets every flag and collection to its default
 * and then awaits LoadAllRssNews to load the four sections one after another. Raw results are kept
 * in SchoolItems, MinistryItems, DepartmentItems and StaffItems, and each bound
 * ObservableCollection is rebuilt from them as RSSFeedItem objects stamped with the current
 * ItemTemplate. Commands switch tabs, toggle the template, expand or collapse items by title,
 * reload single sections (three of them also writing to a per-user Cache), and add or delete
 * department announcements, passing their inputs by writing to the service's UserInfobj before the
 * call.
 */
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;
using MELVILIN.Models;
using MELVILIN.InfraStructure;
using Prism.Commands;
using System.Collections.Generic;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.Teacher.TeacherMaster;
using Akavache;
using System.Reactive.Linq;

namespace MELVILIN.Views.Teacher.Home
{
    /// <summary>
    /// MasterVM, handed to the base constructor, supplies studentSetting, which every service call
    /// and cache in this class is built from.
    /// </summary>
    public class HomePageViewModel : TeacherViewModelBase
    {
        /// <summary>
        /// InitiatePage is async void and is not awaited. All defaults are set before its first
        /// await, then the constructor returns and the lists fill in later as each load completes.
        /// </summary>
        public HomePageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        private string _Title;
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        /// <summary>
        /// Defaults must be in place before LoadAllRssNews runs, because it reads ItemTemplate when
        /// building items and uses IsBusyMinistry as its gate; setting that flag false here lets
        /// the first load proceed.
        /// </summary>
        private async void InitiatePage()
        {
            
            Title = "Main Page";
            // Template3 is the starting layout; ExecuteChangeListDispayCmd switches between it and
            // Template1.
            ItemTemplate = "Template3";
            FeedItems = new ObservableCollection<RSSFeedItem>();
            // The ministry tab starts visible and the school tab hidden; LoadRssNews swaps these
            // two flags when a tab is chosen.
            IsAdvMinistryVisible = true;
            IsAdvSchoolVisible = false;
            IsThereData = false;
            IsThereDataSchool = false;
            IsThereDataMinistry = false;
            IsBusySchool = false;
            IsBusyMinistry = false;
            IsLoadingMore = false;
            IsSchoolRefreshing = false;
            IsBusyDepartment = false;
            IsThereDataDepartment = false;
            IsDepartmentRefreshing = false;
            IsBusyStaff = false;
            IsThereDataStaff = false;
            IsStaffRefreshing = false;

            
            SchoolItems = new List<SchoolAnnouncement>();
            MinistryItems = new List<RSSFeedItem>();
            FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
            DepartmentItems = new List<SchoolAnnouncement>();
            FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
            StaffItems = new List<SchoolAnnouncement>();
            FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
            IsRefreshing = false;
            IsAddAnnouncmentVisible = false;
            AddAnnouncementTitle = "";
            IsShowDepartmentAddAnnouncementCmdVisible = true;
            // Only a user whose UserType is exactly DepartmentHead (ordinal, case-sensitive
            // comparison) keeps the button that opens the add-announcement panel; for every other
            // value, null included, it is hidden.
            if (MasterVM.studentSetting.userInfo.UserType != "DepartmentHead")
            {
                IsShowDepartmentAddAnnouncementCmdVisible = false;
            }
            AddAnnouncementBody = "";
            IsDepartmentAddAnnouncementBusy = false;
            DepartmentAddAnnouncementAlert = "";
            AddAnnouncmentPnlTitle = "";
            // Awaited last so the four sections load with the defaults above; each fetch inside
            // the loader has its own catch, so a failed request does not end the other sections.
            await LoadAllRssNews();

        }

        #region Notifications


        /// <summary>
        /// Created on first read and then reused; the bound parameter is the title of the
        /// announcement to delete.
        /// </summary>
        private DelegateCommand<string> _DeleteDepartmentAnnouncment;
        public DelegateCommand<string> DeleteDepartmentAnnouncment => _DeleteDepartmentAnnouncment ?? (_DeleteDepartmentAnnouncment = new DelegateCommand<string>(ExecuteDeleteDepartmentAnnouncment));

        /// <summary>
        /// Deletes the department announcement with the given title and rebuilds
        /// FeedItemsDepartment from the list the service returns. IsBusyDepartment works as a
        /// re-entry gate, so a tap while a delete or the initial department load is running does
        /// nothing. Without internet nothing is sent and only the busy flag is cleared.
        /// </summary>
        async void ExecuteDeleteDepartmentAnnouncment(string title)
        {
            
            if (!IsBusyDepartment)
            {
                IsBusyDepartment = true;
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // DeleteDeparmtmentAnnouncemnet takes no argument; the title reaches it
                        // through ss.UserInfobj.ClassName, so this assignment has to come before
                        // the call.
                        ss.UserInfobj.ClassName = title;
                        // The returned list replaces DepartmentItems, keeping the raw list and the
                        // shown collection in step.
                        DepartmentItems = await ss.DeleteDeparmtmentAnnouncemnet();
                        // A new collection is assigned rather than clearing the old one;
                        // SetProperty raises the change for the new reference, and each Add below
                        // raises a collection change.
                        FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in DepartmentItems)
                        {
                            // Each announcement becomes an RSSFeedItem: HTML is stripped from the
                            // description, Link is empty, and PublishDate is Modified with every
                            // occurrence of the year strings 2013 to 2020 removed, so a value such
                            // as 05/03/2019 11:20 becomes 05/03/ 11:20.
                            FeedItemsDepartment.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                        IsBusyDepartment = false;
                    // Raises the collection's property change once more after all items are added,
                    // so bindings re-read the finished list.
                    RaisePropertyChanged("FeedItemsDepartment");
                    }
                }
                catch (Exception ex)
                {
                    // The exception is kept in a local only; nothing is shown to the user, and the
                    // department list keeps whatever it held when the exception was thrown.
                    var x = ex;
                    IsBusyDepartment = false;
                }
                // Cleared on every path, including the offline case where the try body does
                // nothing.
                IsBusyDepartment = false;
                
            }
        }
        #endregion

 

        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Closes the add-announcement panel without touching its fields; they are cleared the next
        /// time the panel is opened by ExecuteShowDepartmentAddAnnouncementPnlCmd.
        /// </summary>
        void ExecuteGoBackCmd()
        {

            IsAddAnnouncmentVisible = false;
        }

       


        /// <summary>
        /// Heading text of the add-announcement panel, set when the panel is opened.
        /// </summary>
        private string _AddAnnouncmentPnlTitle;
        public string AddAnnouncmentPnlTitle
        {
            get { return _AddAnnouncmentPnlTitle; }
            set { SetProperty(ref _AddAnnouncmentPnlTitle, value); }
        }
        /// <summary>
        /// Result text shown in the panel: emptied when the panel opens, then set by
        /// ExecuteDepartmentAddAnnouncementCmd to one fixed string on success and to another on a
        /// caught error.
        /// </summary>
        private string _DepartmentAddAnnouncementAlert;
        public string DepartmentAddAnnouncementAlert
        {
            get { return _DepartmentAddAnnouncementAlert; }
            set { SetProperty(ref _DepartmentAddAnnouncementAlert, value); }
        }
        /// <summary>
        /// Re-entry gate for ExecuteDepartmentAddAnnouncementCmd, kept separate from
        /// IsBusyDepartment.
        /// </summary>
        private bool _IsDepartmentAddAnnouncementBusy;
        public bool IsDepartmentAddAnnouncementBusy
        {
            get { return _IsDepartmentAddAnnouncementBusy; }
            set { SetProperty(ref _IsDepartmentAddAnnouncementBusy, value); }
        }
        /// <summary>
        /// Body text entered in the panel; it must be non-empty before the add command sends
        /// anything.
        /// </summary>
        private string _AddAnnouncementBody;
        public string AddAnnouncementBody
        {
            get { return _AddAnnouncementBody; }
            set { SetProperty(ref _AddAnnouncementBody, value); }
        }
        /// <summary>
        /// Decided once in InitiatePage from the user's type.
        /// </summary>
        private bool _IsShowDepartmentAddAnnouncementCmdVisible;
        public bool IsShowDepartmentAddAnnouncementCmdVisible
        {
            get { return _IsShowDepartmentAddAnnouncementCmdVisible; }
            set { SetProperty(ref _IsShowDepartmentAddAnnouncementCmdVisible, value); }
        }

        /// <summary>
        /// Title entered in the panel; it is required and is checked before the body.
        /// </summary>
        private string _AddAnnouncementTitle;
        public string AddAnnouncementTitle
        {
            get { return _AddAnnouncementTitle; }
            set { SetProperty(ref _AddAnnouncementTitle, value); }
        }
        /// <summary>
        /// Whether the add-announcement panel is open: set by the show command, and cleared by
        /// GoBackCmd and by a successful add.
        /// </summary>
        private bool _IsAddAnnouncmentVisible;
        public bool IsAddAnnouncmentVisible
        {
            get { return _IsAddAnnouncmentVisible; }
            set { SetProperty(ref _IsAddAnnouncmentVisible, value); }
        }

        private DelegateCommand _DepartmentAddAnnouncementCmd;
        public DelegateCommand DepartmentAddAnnouncementCmd => _DepartmentAddAnnouncementCmd ?? (_DepartmentAddAnnouncementCmd = new DelegateCommand(ExecuteDepartmentAddAnnouncementCmd));

        /// <summary>
        /// Adds a department announcement from the panel fields and shows the updated list. The
        /// checks run title first, then body; each shows an alert and returns before the busy flag
        /// is touched, so an empty title is reported even when the body is also empty. Null and
        /// empty both count as missing, while a title of only spaces passes.
        /// </summary>
        private async void ExecuteDepartmentAddAnnouncementCmd()
        {
            if (string.IsNullOrEmpty(AddAnnouncementTitle))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "العنوان مطلوب", "OK");
                return;
            }
            if (string.IsNullOrEmpty(AddAnnouncementBody))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "المحتوى مطلوب", "OK");
                return;
            }
            // A tap while a submit is already in flight is ignored.
            if (!IsDepartmentAddAnnouncementBusy)
            {
                IsDepartmentAddAnnouncementBusy = true;
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // The add call takes no arguments, so the title is carried in ClassName
                        // and the body in userSID of the service's UserInfobj; both must be set
                        // before the call.
                        ss.UserInfobj.ClassName = AddAnnouncementTitle;
                        ss.UserInfobj.userSID = AddAnnouncementBody;
                        // The service returns the department list after the addition, and that
                        // list replaces DepartmentItems.
                        DepartmentItems = await ss.AddDeparmtmentAnnouncemnet();

                        FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in DepartmentItems)
                        {
                            FeedItemsDepartment.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                        // Success sets the result text and closes the panel. On a caught error
                        // below, the panel stays open with the title and body intact.
                        IsDepartmentAddAnnouncementBusy = false;
                        DepartmentAddAnnouncementAlert = "تم";
                        RaisePropertyChanged("FeedItemsDepartment");
                        IsAddAnnouncmentVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    var x = ex;
                    IsDepartmentAddAnnouncementBusy = false;
                    // Error path: the result text becomes the error string and the panel is left
                    // open.
                    DepartmentAddAnnouncementAlert = "خطأ";
                }
                // Reached on every path; offline, the command ends here with no message and the
                // panel still open.
                IsDepartmentAddAnnouncementBusy = false;
                
            }
        }

        private DelegateCommand _ShowDepartmentAddAnnouncementPnlCmd;
        public DelegateCommand ShowDepartmentAddAnnouncementPnlCmd => _ShowDepartmentAddAnnouncementPnlCmd ?? (_ShowDepartmentAddAnnouncementPnlCmd = new DelegateCommand(ExecuteShowDepartmentAddAnnouncementPnlCmd));

        /// <summary>
        /// Opens the panel with a fixed heading and clears the result text and both inputs, so
        /// nothing from an earlier attempt carries over.
        /// </summary>
        private void ExecuteShowDepartmentAddAnnouncementPnlCmd()
        {
            IsAddAnnouncmentVisible = true;
            AddAnnouncmentPnlTitle = "اضافة اعلانات القسم";
            DepartmentAddAnnouncementAlert = "";
            AddAnnouncementBody = "";
            AddAnnouncementTitle = "";
        }

        /// <summary>
        /// Pull-to-refresh indicator for the ministry list, driven by ExecuteRefreshCmd.
        /// </summary>
        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        /// <summary>
        /// Set while LoadAllRssNews loads the staff section.
        /// </summary>
        private bool _IsBusyStaff;
        public bool IsBusyStaff
        {
            get { return _IsBusyStaff; }
            set { SetProperty(ref _IsBusyStaff, value); }
        }
        /// <summary>
        /// True when FeedItemsStaff has at least one item after a load or refresh.
        /// </summary>
        private bool _IsThereDataStaff;
        public bool IsThereDataStaff
        {
            get { return _IsThereDataStaff; }
            set { SetProperty(ref _IsThereDataStaff, value); }
        }

        /// <summary>
        /// Indicator for Execute__RefreshStaffNewsCmd.
        /// </summary>
        private bool _IsStaffRefreshing;
        public bool IsStaffRefreshing
        {
            get { return _IsStaffRefreshing; }
            set { SetProperty(ref _IsStaffRefreshing, value); }
        }
        /// <summary>
        /// Set by LoadAllRssNews during the school section; the school refresh command uses
        /// IsSchoolRefreshing instead.
        /// </summary>
        private bool _IsBusySchool;
        public bool IsBusySchool
        {
            get { return _IsBusySchool; }
            set { SetProperty(ref _IsBusySchool, value); }
        }

        /// <summary>
        /// Shown while ExecuteLoadMoreItemsCommand fetches more ministry entries.
        /// </summary>
        private bool _IsLoadingMore;
        public bool IsLoadingMore
        {
            get { return _IsLoadingMore; }
            set { SetProperty(ref _IsLoadingMore, value); }
        }
        /// <summary>
        /// Gate shared by LoadAllRssNews and ExecuteRefreshCmd: whichever starts first runs, and
        /// the other does nothing while the flag is set. LoadAllRssNews checks only this flag,
        /// although it sets all four section flags.
        /// </summary>
        private bool _IsBusyMinistry;
        public bool IsBusyMinistry
        {
            get { return _IsBusyMinistry; }
            set { SetProperty(ref _IsBusyMinistry, value); }
        }
        /// <summary>
        /// The has-data flags are computed as count &gt; 0 after each section loads. A caught error
        /// sets them false, but the count check after the try sets them again.
        /// </summary>
        private bool _IsThereDataSchool;
        public bool IsThereDataSchool
        {
            get { return _IsThereDataSchool; }
            set { SetProperty(ref _IsThereDataSchool, value); }
        }

        private bool _IsThereDataMinistry;
        public bool IsThereDataMinistry
        {
            get { return _IsThereDataMinistry; }
            set { SetProperty(ref _IsThereDataMinistry, value); }
        }

        /// <summary>
        /// Set during the department section of LoadAllRssNews and by the delete command, which
        /// also refuses to start while it is set.
        /// </summary>
        private bool _IsBusyDepartment;
        public bool IsBusyDepartment
        {
            get { return _IsBusyDepartment; }
            set { SetProperty(ref _IsBusyDepartment, value); }
        }
        private bool _IsThereDataDepartment;
        public bool IsThereDataDepartment
        {
            get { return _IsThereDataDepartment; }
            set { SetProperty(ref _IsThereDataDepartment, value); }
        }

        /// <summary>
        /// Indicator for the department refresh command.
        /// </summary>
        private bool _IsDepartmentRefreshing;
        public bool IsDepartmentRefreshing
        {
            get { return _IsDepartmentRefreshing; }
            set { SetProperty(ref _IsDepartmentRefreshing, value); }
        }

        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Toggles ItemTemplate between Template1 and Template3, leaving any other value as it is,
        /// and then reloads the visible tab, because the template is applied only when a list is
        /// rebuilt. The tab is chosen from IsAdvSchoolVisible; when that is false, the ministry tab
        /// is reloaded. The section lists such as FeedItemsSchool are not rebuilt here.
        /// </summary>
        async void ExecuteChangeListDispayCmd()
        {
            if (ItemTemplate == "Template1")
            {
                ItemTemplate = "Template3";
            }
            else if (ItemTemplate == "Template3")
            {
                ItemTemplate = "Template1";
            }
            if (IsAdvSchoolVisible)
            {
                await LoadRssNews("school");
            }
            else
            {
                await LoadRssNews("ministry");
            }
        }

        private DelegateCommand<string> _CollapseNewsMinistryCommand;
        public DelegateCommand<string> CollapseNewsMinistryCommand =>
            _CollapseNewsMinistryCommand ?? (_CollapseNewsMinistryCommand = new DelegateCommand<string>(ExecuteCollapseNewsMinistryCommand));

        /// <summary>
        /// Sets the first ministry item whose title equals the argument to Template3 and stops.
        /// Titles are compared exactly, so with duplicate titles only the first is changed, and an
        /// unknown title changes nothing.
        /// </summary>
        void ExecuteCollapseNewsMinistryCommand(string title)
        {
            foreach (var item in FeedItemsMinistry)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }

        private DelegateCommand<string> _ExpandNewsMinistryCommand;
        public DelegateCommand<string> ExpandNewsMinistryCommand =>
            _ExpandNewsMinistryCommand ?? (_ExpandNewsMinistryCommand = new DelegateCommand<string>(ExecuteExpandNewsMinistryCommand));

        /// <summary>
        /// Rebuilds FeedItemsMinistry from every MinistryItems entry that has an image. It flips
        /// IsMoreDetailsVisible on the entry whose title matches and clears it on all others, so
        /// tapping an open item closes it and tapping another opens that one while closing the
        /// rest. Unlike the loads, this rebuild keeps every entry with an image, not only the first
        /// 20, and stamps each with the current ItemTemplate.
        /// </summary>
        void ExecuteExpandNewsMinistryCommand(string title)
        {
            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
            foreach (var item in MinistryItems)
            {
                if (!string.IsNullOrEmpty(item.Image))
                {
                    item.ItemTemplate = ItemTemplate;
                    if (item.Title == title)
                    {
                        item.IsMoreDetailsVisible = !item.IsMoreDetailsVisible;
                    }
                    else
                    {
                        item.IsMoreDetailsVisible = false;
                    }
                    FeedItemsMinistry.Add(item);
                }
            }
        }

        private DelegateCommand<string> _CollapseNewsSchoolCommand;
        public DelegateCommand<string> CollapseNewsSchoolCommand =>
            _CollapseNewsSchoolCommand ?? (_CollapseNewsSchoolCommand = new DelegateCommand<string>(ExecuteCollapseNewsSchoolCommand));

        /// <summary>
        /// Same first-match lookup as the ministry collapse, run over FeedItemsSchool.
        /// </summary>
        void ExecuteCollapseNewsSchoolCommand(string title)
        {
            foreach (var item in FeedItemsSchool)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }

        private DelegateCommand<string> _ExpandNewsSchoolCommand;
        public DelegateCommand<string> ExpandNewsSchoolCommand =>
            _ExpandNewsSchoolCommand ?? (_ExpandNewsSchoolCommand = new DelegateCommand<string>(ExecuteExpandNewsSchoolCommand));

        /// <summary>
        /// Switches the first school item with this title to Template1; the matching collapse
        /// command sets it back to Template3.
        /// </summary>
        void ExecuteExpandNewsSchoolCommand(string title)
        {
            foreach (var item in FeedItemsSchool)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template1";
                    break;
                }
            }
        }

        private DelegateCommand<string> _ExpandNewsCommand;
        public DelegateCommand<string> ExpandNewsCommand =>
            _ExpandNewsCommand ?? (_ExpandNewsCommand = new DelegateCommand<string>(ExecuteExpandNewsCommand));

        /// <summary>
        /// Works on FeedItems, the list LoadRssNews builds for the chosen tab; only the first item
        /// with a matching title changes.
        /// </summary>
        void ExecuteExpandNewsCommand(string title)
        {
            foreach (var item in FeedItems)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template1";
                    break;
                }
            }
        }

        private DelegateCommand<string> _CollapseNewsCommand;
        public DelegateCommand<string> CollapseNewsCommand =>
            _CollapseNewsCommand ?? (_CollapseNewsCommand = new DelegateCommand<string>(ExecuteCollapseNewsCommand));

        /// <summary>
        /// Counterpart of ExecuteExpandNewsCommand: puts the first item with a matching title back
        /// to Template3.
        /// </summary>
        void ExecuteCollapseNewsCommand(string title)
        {
            foreach (var item in FeedItems)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }

        private DelegateCommand<string> _OpenExternalLinkCmd;
        public DelegateCommand<string> OpenExternalLinkCmd =>
            _OpenExternalLinkCmd ?? (_OpenExternalLinkCmd = new DelegateCommand<string>(ExecuteOpenExternalLinkCmd));

        async void ExecuteOpenExternalLinkCmd(string link)
        {
            if (link.Length > 67)
            {
                // Keeps the link up to and including the first "2018" in it, or the whole link
                // when it has none. Links of 67 characters or fewer are never opened.
                var yearIndex = link.IndexOf("2018");
                // For example, a link with 2018 starting at index 30 is cut to its first 34
                // characters, ending with 2018.
                var nlink = yearIndex >= 0 ? link.Substring(0, yearIndex + 4) : link;
                // Device.OpenUri hands the address to the platform to open outside the app.
                Xamarin.Forms.Device.OpenUri(new Uri(nlink));
            }
        }

        private DelegateCommand _AdvSchoolCmd;
        public DelegateCommand AdvSchoolCmd =>
            _AdvSchoolCmd ?? (_AdvSchoolCmd = new DelegateCommand(ExecuteAdvSchoolCmd));

        /// <summary>
        /// Switches to the school tab; LoadRssNews reuses the kept SchoolItems when there are any
        /// and fetches otherwise.
        /// </summary>
        async void ExecuteAdvSchoolCmd()
        {
            await LoadRssNews("school");
        }

        private DelegateCommand _AdvMinistryCmd;
        public DelegateCommand AdvMinistryCmd =>
            _AdvMinistryCmd ?? (_AdvMinistryCmd = new DelegateCommand(ExecuteAdvMinistryCmd));

        /// <summary>
        /// Switches to the ministry tab, reusing MinistryItems when it is non-empty.
        /// </summary>
        async void ExecuteAdvMinistryCmd()
        {
            await LoadRssNews("ministry");
        }

        /// <summary>
        /// Which tab is active. LoadRssNews sets exactly one of these two flags true for school or
        /// ministry, and ExecuteChangeListDispayCmd reads IsAdvSchoolVisible to decide what to
        /// reload.
        /// </summary>
        private bool _IsAdvSchoolVisible;
        public bool IsAdvSchoolVisible
        {
            get { return _IsAdvSchoolVisible; }
            set { SetProperty(ref _IsAdvSchoolVisible, value); }
        }
        private bool _IsAdvMinistryVisible;
        public bool IsAdvMinistryVisible
        {
            get { return _IsAdvMinistryVisible; }
            set { SetProperty(ref _IsAdvMinistryVisible, value); }
        }

        /// <summary>
        /// Combined list for the chosen tab, rebuilt by LoadRssNews; only entries with a non-empty
        /// Image are included.
        /// </summary>
        private ObservableCollection<RSSFeedItem> _FeedItems;
        public ObservableCollection<RSSFeedItem> FeedItems
        {
            get { return _FeedItems; }
            set { SetProperty(ref _FeedItems, value); }
        }

        /// <summary>
        /// Bound department list, replaced by the initial load, the refresh command and the add and
        /// delete commands.
        /// </summary>
        private ObservableCollection<RSSFeedItem> _FeedItemsDepartment;
        public ObservableCollection<RSSFeedItem> FeedItemsDepartment
        {
            get { return _FeedItemsDepartment; }
            set { SetProperty(ref _FeedItemsDepartment, value); }
        }

        private ObservableCollection<RSSFeedItem> _FeedItemsStaff;
        public ObservableCollection<RSSFeedItem> FeedItemsStaff
        {
            get { return _FeedItemsStaff; }
            set { SetProperty(ref _FeedItemsStaff, value); }
        }

        /// <summary>
        /// Holds the same RSSFeedItem objects as MinistryItems, not copies, so setting an item's
        /// ItemTemplate or IsMoreDetailsVisible through either list changes the object that both
        /// hold.
        /// </summary>
        private ObservableCollection<RSSFeedItem> _FeedItemsMinistry;
        public ObservableCollection<RSSFeedItem> FeedItemsMinistry
        {
            get { return _FeedItemsMinistry; }
            set { SetProperty(ref _FeedItemsMinistry, value); }
        }

        private ObservableCollection<RSSFeedItem> _FeedItemsSchool;
        public ObservableCollection<RSSFeedItem> FeedItemsSchool
        {
            get { return _FeedItemsSchool; }
            set { SetProperty(ref _FeedItemsSchool, value); }
        }

        private RSSFeedItem _SelectedFeedItem;
        public RSSFeedItem SelectedFeedItem
        {
            get { return _SelectedFeedItem; }
            set { SetProperty(ref _SelectedFeedItem, value); }
        }

        /// <summary>
        /// Stamped onto each RSSFeedItem when a list is built, so changing it affects only lists
        /// rebuilt afterwards.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        /// <summary>
        /// Raw results kept between calls. LoadRssNews reuses SchoolItems and MinistryItems instead
        /// of fetching again when they are non-empty; DepartmentItems and StaffItems are read back
        /// only when their own section lists are rebuilt.
        /// </summary>
        List<SchoolAnnouncement> SchoolItems;
        List<RSSFeedItem> MinistryItems;
        IEnumerable<SchoolAnnouncement> DepartmentItems;
        IEnumerable<SchoolAnnouncement> StaffItems;
        
        /// <summary>
        /// Loads the four sections in a fixed order: ministry RSS, school, department, staff. Each
        /// has its own try, so a failure in one still lets the later ones run. Each ends by making
        /// its collection non-null, setting its has-data flag from the count and clearing its busy
        /// flag, so the indicators turn off section by section. Internet is checked before each
        /// fetch. If IsBusyMinistry is already set, for example by ExecuteRefreshCmd, the whole
        /// method is skipped.
        /// </summary>
        async Task LoadAllRssNews()
        {
            if (!IsBusyMinistry)
            {
                IsBusyMinistry = true;
                IsBusySchool = true;
                IsBusyDepartment = true;
                IsBusyStaff = true;

                if (Utilities.DoIHaveInternet())
                {
                    // A new HttpClient for each load, disposed in finally whether the fetch
                    // succeeds or throws.
                    var httpClient = new HttpClient();
                    try
                    {
                        string feed;
                        // The feed address goes through Utilities.ServerAddress before use.
                        feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");

                        var responseString = await httpClient.GetStringAsync(feed);
                        // ParseFeed turns the response into one RSSFeedItem per item element; a
                        // malformed response throws and is handled by the catch below.
                        MinistryItems = await ParseFeed(responseString);
                        FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in MinistryItems)
                        {
                            // Entries without an image are skipped, and collection stops at 20
                            // kept entries; for example, if the 5th of 30 parsed entries has no
                            // image, the list ends with the 21st entry.
                            if (!string.IsNullOrEmpty(item.Image) )
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.IsMoreDetailsVisible = false;
                                FeedItemsMinistry.Add(item);

                                if (FeedItemsMinistry.Count == 20)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var x = ex;
                        // The count check below recomputes this flag, so if FeedItemsMinistry
                        // still holds entries from before the error, they stay shown and the flag
                        // ends up true.
                        IsThereDataMinistry = false;
                    }
                    finally
                    {
                        httpClient.Dispose();
                    }
                }
                if (FeedItemsMinistry == null)
                {
                    FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                }
                // The null-conditional count gives null for a null collection, and null > 0 is
                // false; the guard above already makes the collection non-null.
                if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;
                // The ministry indicator turns off before the school fetch starts; the other three
                // flags stay set until their own sections finish.
                IsBusyMinistry = false;


                // Guard run before the fetch, so the school list is bound to a collection while
                // the request is in flight or when offline.
                if (FeedItemsSchool == null)
                {
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // School announcements are converted with the same mapping as the
                        // department and staff lists: stripped description, NewsImage as Image,
                        // empty Link, and the year strings 2013 to 2020 removed from Modified.
                        SchoolItems = await ss.GetSchoolAnnouncements();
                        FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in SchoolItems)
                        {
                            FeedItemsSchool.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    var x = ex;
                    // As in the ministry section, this flag is recomputed from the count right
                    // after.
                    IsThereDataSchool = false;
                }

                if (FeedItemsSchool == null)
                {
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }
                if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;
                IsBusySchool = false;

                if (FeedItemsDepartment == null)
                {
                    FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                }
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // GetSubjectAnnouncements supplies the department section.
                        DepartmentItems = await ss.GetSubjectAnnouncements();
                        FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in DepartmentItems)
                        {
                            FeedItemsDepartment.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    var x = ex;
                    IsThereDataDepartment = false;
                }

                if (FeedItemsDepartment == null)
                {
                    FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                }
                if (FeedItemsDepartment?.Count > 0) IsThereDataDepartment = true; else IsThereDataDepartment = false;
                IsBusyDepartment = false;


                if (FeedItemsStaff == null)
                {
                    FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                }
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // GetStaffAnnouncements supplies the staff section.
                        StaffItems = await ss.GetStaffAnnouncements();
                        FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in StaffItems)
                        {
                            FeedItemsStaff.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    var x = ex;
                    IsThereDataStaff = false;
                }

                if (FeedItemsStaff == null)
                {
                    FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                }
                if (FeedItemsStaff?.Count > 0) IsThereDataStaff = true; else IsThereDataStaff = false;
                IsBusyStaff = false;

            }
        }
        

        /// <summary>
        /// Builds FeedItems for the tab named by type, which must be exactly school or ministry;
        /// any other value leaves the tab flags alone and gives an empty list with IsThereData
        /// false. It is gated by the inherited IsBusy flag, not the per-section flags, which
        /// LoadAllRssNews does not set. Kept raw lists are reused when non-empty, so switching tabs
        /// does not refetch; a fetch happens only when the kept list is empty, for example after an
        /// earlier failure.
        /// </summary>
        private async Task LoadRssNews(string type)
        {
            if (!IsBusy)
            {
                IsBusy = true;
                List<RSSFeedItem> items = new List<RSSFeedItem>();
                var responseString = string.Empty;
                string feed = string.Empty;


                if (type == "school")
                {
                    IsAdvMinistryVisible = false;
                    IsAdvSchoolVisible = true;
                    if (SchoolItems == null)
                    {
                        SchoolItems = new List<SchoolAnnouncement>();
                    }

                    // A null list was replaced just above, so this is a plain emptiness test:
                    // empty means fetch, non-empty means rebuild from the kept announcements.
                    if (SchoolItems?.Count <= 0)
                    {
                        // Errors here are swallowed; items stays empty and the tab shows no data.
                        try
                        {

                            if (Utilities.DoIHaveInternet())
                            {
                                var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                SchoolItems = await ss.GetSchoolAnnouncements();
                                items = new List<RSSFeedItem>();
                                foreach (var item in SchoolItems)
                                {
                                    // This mapping removes only the year strings 2018 and 2017
                                    // from Modified, so a 2019 date keeps its year in FeedItems
                                    // while FeedItemsSchool drops it.
                                    items.Add(new RSSFeedItem
                                    {
                                        Description = Utilities.StripHTML(item.Description),
                                        Image = item.NewsImage,
                                        ItemTemplate = ItemTemplate,
                                        Link = "",
                                        PublishDate = item.Modified.Replace("2018", "").Replace("2017", ""),
                                        Title = item.Title,
                                        IsMoreDetailsVisible = false
                                    });
                                }
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        items = new List<RSSFeedItem>();
                        foreach (var item in SchoolItems)
                        {
                            items.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2018", "").Replace("2017", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                    }
                }


                if (type == "ministry")
                {
                    IsAdvMinistryVisible = true;
                    IsAdvSchoolVisible = false;
                    if (MinistryItems == null)
                    {
                        MinistryItems = new List<RSSFeedItem>();
                    }

                    if (MinistryItems?.Count <= 0)
                    {
                        var httpClient = new HttpClient();
                        try
                        {
                            feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");

                            responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);
                            // items becomes the same list object as MinistryItems, not a copy, so
                            // the template stamping below also changes the entries held by
                            // MinistryItems and FeedItemsMinistry.
                            items = MinistryItems;
                        }
                        
                        catch (Exception ex)
                        {

                        }
                        finally
                        {
                            httpClient.Dispose();
                        }
                    }
                    else
                    {
                        items = MinistryItems;
                    }

                
                }
                // Final step shared by both tabs: entries with a non-empty Image are kept and
                // stamped with the current ItemTemplate. School announcements without a NewsImage
                // therefore do not appear here, and ministry entries are not capped at 20 as they
                // are in FeedItemsMinistry.
                FeedItems = new ObservableCollection<RSSFeedItem>();
                foreach (var item in items)
                {
                    if (!string.IsNullOrEmpty(item.Image))
                    {
                        item.ItemTemplate = ItemTemplate;
                        FeedItems.Add(item);
                    }
                }

                if (FeedItems?.Count > 0) IsThereData = true; else IsThereData = false;
                IsBusy = false;
            }
        }


        /// <summary>
        /// Parses on a thread-pool thread through Task.Run and awaits the result. Every element
        /// named item anywhere in the document becomes one RSSFeedItem, and a missing child element
        /// casts to a null string. Image and Description are both cut from the description element
        /// by the helpers below. IsMoreDetailsVisible starts true here, and the ministry loads set
        /// it back to false before showing entries. An XML parse failure surfaces as an exception
        /// from the await.
        /// </summary>
        async Task<List<RSSFeedItem>> ParseFeed(string rss)
        {
            return await Task.Run(() =>
            {
                var content = XDocument.Parse(rss);
                return content.Descendants("item")
                    .Select(item =>
                    new RSSFeedItem
                    {
                        Title = (string)item.Element("title"),
                        Description = GetRssDescr((string)item.Element("description")),
                        Image = GetRssImage((string)item.Element("description")),
                        Link = (string)item.Element("link"),
                        PublishDate = GetFormatedDate((item.Element("pubDate"))),
                        ItemTemplate = ItemTemplate,
                        IsMoreDetailsVisible = true
                    })
                    .ToList();
            });
        }

        /// <summary>
        /// Takes the text before the first &lt;br/&gt;, drops everything up to and including the
        /// first single quote, then removes spaces and the closing '/&gt;. For example, &lt;img
        /// src='pic.jpg'/&gt;&lt;br/&gt;News text gives pic.jpg. With no quote, IndexOf returns -1,
        /// so the whole first part is kept. Input without &lt;br/&gt; gives an empty string, and a
        /// null input throws inside the try and also gives empty; callers drop entries whose Image
        /// is empty.
        /// </summary>
        string GetRssImage(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    var res = input.Split(new[] { "<br/>" }, StringSplitOptions.None);
                    return res[0].Substring(res[0].IndexOf("'") + 1).Replace(" ", string.Empty).Replace("'/>", string.Empty);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the text between the first and second &lt;br/&gt;, so &lt;img
        /// src='pic.jpg'/&gt;&lt;br/&gt;News text&lt;br/&gt;more gives News text. Input without
        /// &lt;br/&gt; is returned whole, and a null description throws inside the try and yields
        /// an empty string.
        /// </summary>
        string GetRssDescr(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    var res = input.Split(new[] { "<br/>" }, StringSplitOptions.None);
                    return res[1];
                }
                else
                {
                    return input;
                }
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Receives the pubDate XElement passed as an object.
        /// </summary>
        string GetFormatedDate(object input)
        {
            // XElement.ToString gives the element's markup, so removing the opening and closing
            // tags leaves its text; for example, <pubDate>Tue, 05 Mar 2019 00:00:00 GMT</pubDate>
            // becomes Tue, 05 Mar 2019 00:00:00 GMT.
            input = input.ToString().Replace("</pubDate>", string.Empty).Replace("<pubDate>", string.Empty);
            try
            {
                DateTime zulu = (DateTime)input;
                return zulu.ToString("dd-MM-yyyy");
            }
            catch (Exception ex)
            {
                // The fallback removes a year followed by a midnight GMT time, for 2018 or 2019
                // only, so the example above becomes Tue, 05 Mar with a trailing space; other
                // years and times are left unchanged.
                return ((string)input).Replace("2018 00:00:00 GMT", string.Empty).Replace("2019 00:00:00 GMT", string.Empty); ;
            }
        }

        private DelegateCommand<object> _LoadMoreItemsCommand;
        /// <summary>
        /// Built with CanExecuteLoadMoreItemsCommand as its can-execute check.
        /// </summary>
        public DelegateCommand<object> LoadMoreItemsCommand =>
            _LoadMoreItemsCommand ?? (_LoadMoreItemsCommand = new DelegateCommand<object>(ExecuteLoadMoreItemsCommand, CanExecuteLoadMoreItemsCommand));

        bool CanExecuteLoadMoreItemsCommand(object arg)
        {
            return false;
        }

        /// <summary>
        /// Fetches and parses the whole feed again and replaces MinistryItems with it. It then
        /// appends to FeedItemsMinistry the entries with an image at 1-based positions index+1
        /// through index+5 of the new list, where index is the current count of FeedItemsMinistry.
        /// For example, with 20 entries shown, positions 21 to 25 are examined, so at most five
        /// entries are appended. The inner catch and finally handle fetch errors and release the
        /// client; the outer catch clears IsLoadingMore for anything thrown outside them.
        /// </summary>
        async void ExecuteLoadMoreItemsCommand(object obj)
        {
            try
            {
                var httpClient = new HttpClient();
                try
                {
                    IsLoadingMore = true;
                    int index = FeedItemsMinistry.Count;
                    string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                    var responseString = await httpClient.GetStringAsync(feed);
                    MinistryItems = await ParseFeed(responseString);
                    int i = 0;
                    foreach (var item in MinistryItems)
                    {
                        i++;
                        // !(i > index + 5) means i <= index + 5; the loop still runs over the rest
                        // of the list but adds nothing past that position.
                        if (i > index && !(i > index + 5))
                        {
                            if (!string.IsNullOrEmpty(item.Image))
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.IsMoreDetailsVisible = false;
                                FeedItemsMinistry.Add(item);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    var x = ex;
                    IsLoadingMore = false;
                }
                finally
                {
                    httpClient.Dispose();
                }
                IsLoadingMore = false;
            }
            catch (Exception)
            {
                IsLoadingMore = false;
            }
        }

        private bool _IsSchoolRefreshing;
        public bool IsSchoolRefreshing
        {
            get { return _IsSchoolRefreshing; }
            set { SetProperty(ref _IsSchoolRefreshing, value); }
        }

        private DelegateCommand _RefreshSchoolNewsCmd;
        public DelegateCommand RefreshSchoolNewsCmd =>
            _RefreshSchoolNewsCmd ?? (_RefreshSchoolNewsCmd = new DelegateCommand(ExecuteRefreshSchoolNewsCmd));

        /// <summary>
        /// Reloads school announcements and rebuilds FeedItemsSchool with the same mapping as
        /// LoadAllRssNews. It then stores the collection under TeacherSchoolNews in a Cache created
        /// for the user's login name and flushes it. Only IsSchoolRefreshing is set; IsBusySchool
        /// is neither checked nor set. The has-data flag is recomputed after the try on every path,
        /// offline included.
        /// </summary>
        async void ExecuteRefreshSchoolNewsCmd()
        {
            try
            {
                IsSchoolRefreshing = true;
                // Created from the user's UserLoginName; it is written only after a successful
                // fetch and rebuild.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    SchoolItems = await ss.GetSchoolAnnouncements();
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                    foreach (var item in SchoolItems)
                    {
                        FeedItemsSchool.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                            Title = item.Title,
                            IsMoreDetailsVisible = false
                        });
                    }
                    // The collection is inserted under its key and the flush is awaited before the
                    // indicator is cleared; a failure in either is caught below.
                    await cache.InsertObject("TeacherSchoolNews", FeedItemsSchool);
                    await cache.Flush();

                }
                IsSchoolRefreshing = false;
            }
            catch (Exception ex)
            {
                IsSchoolRefreshing = false;
            }

            if (FeedItemsSchool == null)
            {
                FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;
        }

        private DelegateCommand _RefreshDepartmentNewsCmd;
        public DelegateCommand RefreshDepartmentNewsCmd =>
            _RefreshDepartmentNewsCmd ?? (_RefreshDepartmentNewsCmd = new DelegateCommand(Execute_RefreshDepartmentNewsCmd));

        /// <summary>
        /// Same flow as the school refresh, for the department list, which is stored under
        /// TeacherDepartmentNews. IsBusyDepartment is neither checked nor set here.
        /// </summary>
        async void Execute_RefreshDepartmentNewsCmd()
        {
            try
            {
                IsDepartmentRefreshing = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    DepartmentItems = await ss.GetSubjectAnnouncements();
                    FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                    foreach (var item in DepartmentItems)
                    {
                        FeedItemsDepartment.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                            Title = item.Title,
                            IsMoreDetailsVisible = false
                        });
                    }

                    // Stores the rebuilt department list and awaits the flush before the indicator
                    // is cleared.
                    await cache.InsertObject("TeacherDepartmentNews", FeedItemsDepartment);
                    await cache.Flush();

                }
                IsDepartmentRefreshing = false;
            }
            catch (Exception ex)
            {
                IsDepartmentRefreshing = false;
            }

            if (FeedItemsDepartment == null)
            {
                FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsDepartment?.Count > 0) IsThereDataDepartment = true; else IsThereDataDepartment = false;
        }

        private DelegateCommand _RefreshStaffNewsCmd;
        public DelegateCommand RefreshStaffNewsCmd =>
            _RefreshStaffNewsCmd ?? (_RefreshStaffNewsCmd = new DelegateCommand(Execute__RefreshStaffNewsCmd));

        /// <summary>
        /// Same flow as the school refresh, for the staff list, which is stored under
        /// TeacherStaffNews. IsBusyStaff is neither checked nor set here.
        /// </summary>
        async void Execute__RefreshStaffNewsCmd()
        {
            try
            {
                IsStaffRefreshing = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    StaffItems = await ss.GetStaffAnnouncements();
                    FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                    foreach (var item in StaffItems)
                    {
                        FeedItemsStaff.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.Replace("2013", "").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                            Title = item.Title,
                            IsMoreDetailsVisible = false
                        });
                    }
                    await cache.InsertObject("TeacherStaffNews", FeedItemsStaff);
                    await cache.Flush();
                }
               
                IsStaffRefreshing = false;
            }

            catch (Exception ex)
            {
                IsStaffRefreshing = false;
            }

            if (FeedItemsStaff == null)
            {
                FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsStaff?.Count > 0) IsThereDataStaff = true; else IsThereDataStaff = false;
        }

        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd =>
            _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefreshCmd));

        /// <summary>
        /// Reloads only the ministry list, using the same steps as the first section of
        /// LoadAllRssNews, including the 20-entry cap. It is skipped while IsBusyMinistry is set,
        /// for example during the initial load, but IsRefreshing is still cleared so the indicator
        /// stops. FeedItems for the chosen tab is not rebuilt here.
        /// </summary>
        async void ExecuteRefreshCmd() 
        {
            try
            {
                IsRefreshing = true;
                if (!IsBusyMinistry)
                {
                    IsBusyMinistry = true;
                    if (Utilities.DoIHaveInternet())
                    {
                        var httpClient = new HttpClient();
                        try
                        {
                            string feed;
                            feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");

                            var responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);
                            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                            foreach (var item in MinistryItems)
                            {
                                if (!string.IsNullOrEmpty(item.Image))
                                {
                                    item.ItemTemplate = ItemTemplate;
                                    item.IsMoreDetailsVisible = false;
                                    FeedItemsMinistry.Add(item);

                                    // Stops at the 20th kept entry, matching LoadAllRssNews.
                                    if (FeedItemsMinistry.Count == 20)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            var x = ex;
                            IsThereDataMinistry = false;
                        }
                        finally
                        {
                            httpClient.Dispose();
                        }
                    }
                    if (FeedItemsMinistry == null)
                    {
                        FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                    }
                    // Null counts as no data, as in the other sections.
                    if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;
                    IsBusyMinistry = false;
                }
                // Reached whether or not the ministry reload ran.
                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                var x = ex;
                IsRefreshing = false;
            }
        }
    }
}

/*
 * Backs a home screen that shows four announcement lists: items parsed from an RSS feed (the
 * "ministry" list) and three lists of school, department and staff announcements fetched through
 * SchoolServices. Building the object starts an async load that fills all four lists one after
 * another. Separate commands refresh one list each, switch a combined FeedItems list between the
 * ministry and school sources, and expand or collapse single items by title. Raw results are kept
 * in fields (MinistryItems, SchoolItems, DepartmentItems, StaffItems) and turned into RSSFeedItem
 * collections for binding. Busy flags guard each list against overlapping loads. For department
 * heads, the class also adds and deletes department announcements.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.Home
{
    /// <summary>
    /// Members such as MasterVM, IsBusy, SetProperty and RaisePropertyChanged are not declared
    /// here, so they come from the NonTeachingStaffViewModelBase chain.
    /// </summary>
    public class HomePageViewModel :NonTeachingStaffViewModelBase
    {
        /// <summary>
        /// InitiatePage is async void, so the constructor returns at its first await. Bindings
        /// first see the default values, then each loaded collection as its setter raises a change
        /// notice.
        /// </summary>
        public HomePageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        #region title

        private string _Title;

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }
        /// <summary>
        /// Puts every flag, text and collection into a known start state, then awaits the full
        /// load. The defaults must come first because the load reads ItemTemplate and the busy
        /// flags.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "Main Page";
            // Every RSSFeedItem built later copies ItemTemplate when it is created, so the start
            // layout has to be set before LoadAllRssNews runs.
            ItemTemplate = "Template3";
            FeedItems = new ObservableCollection<RSSFeedItem>();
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
            // The add-announcement entry stays visible only when UserType is exactly
            // "DepartmentHead". The comparison is ordinal and case-sensitive, so any other
            // spelling hides it.
            if (MasterVM.studentSetting.userInfo.UserType != "DepartmentHead")
            {
                IsShowDepartmentAddAnnouncementCmdVisible = false;
            }
            AddAnnouncementBody = "";
            IsDepartmentAddAnnouncementBusy = false;
            DepartmentAddAnnouncementAlert = "";
            AddAnnouncmentPnlTitle = "";
            // This await is the last step, so every field the load touches is already set.
            await LoadAllRssNews();
        }


        #endregion


        private DelegateCommand<string> _DeleteDepartmentAnnouncment;
        /// <summary>
        /// The command is created on first access and cached in the backing field. Later reads
        /// return the same instance, and the same pattern is used for every command below.
        /// </summary>
        public DelegateCommand<string> DeleteDepartmentAnnouncment => _DeleteDepartmentAnnouncment ?? (_DeleteDepartmentAnnouncment = new DelegateCommand<string>(ExecuteDeleteDepartmentAnnouncment));

        /// <summary>
        /// Deletes one department announcement, named by its title, and redraws the department list
        /// from what the service returns. It shares IsBusyDepartment with LoadAllRssNews, so a
        /// delete request made while the first load is still running is ignored.
        /// </summary>
        private async void ExecuteDeleteDepartmentAnnouncment(string title)
        {
            if (!IsBusyDepartment)
            {
                IsBusyDepartment = true;
                try
                {
                    // Without a connection nothing is sent and the list is left as it was; the
                    // flag is still cleared after the try block.
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        // The service call takes no arguments and reads its input from the
                        // service's UserInfobj. The title must be stored in ClassName before the
                        // call.
                        ss.UserInfobj.ClassName = title;

                        // The service's returned sequence replaces DepartmentItems and is the only
                        // source for the rebuilt list below.
                        DepartmentItems = await ss.DeleteDeparmtmentAnnouncemnet();

                        // A new collection is assigned instead of clearing the old one, so the
                        // view gets one property change and then an Add notice for each item.
                        FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();

                        foreach (SchoolAnnouncement item in DepartmentItems)
                        {
                            // Each announcement becomes an RSSFeedItem with an empty Link.
                            // PublishDate is Modified with every listed four-digit year text
                            // removed wherever it appears. Description has its HTML stripped by
                            // Utilities.StripHTML.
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
                        // Raises another notice for the department collection once it is filled.
                        // The setter's own notice fired while the collection was still empty.
                        RaisePropertyChanged("FeedItemsDepartment");
                    }
                }
                catch (Exception x)
                {
                    // If the service call or the conversion throws, DepartmentItems and the shown
                    // list keep whatever was last assigned.
                    IsBusyDepartment = false;
                }
                // Reached on every path through the try block, including the no-connection path,
                // so the busy flag never stays set.
                IsBusyDepartment = false;
            }
        }

        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Only hides the panel. The typed title and body stay in their properties until the panel
        /// is opened again, which clears them.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsAddAnnouncmentVisible = false;
        }

        private string _AddAnnouncmentPnlTitle;
        public string AddAnnouncmentPnlTitle
        {
            get { return _AddAnnouncmentPnlTitle; }
            set { SetProperty(ref _AddAnnouncmentPnlTitle, value); }
        }

        /// <summary>
        /// Status text shown in the add panel. The add command sets it to a success text or an
        /// error text, and opening the panel clears it.
        /// </summary>
        private string _DepartmentAddAnnouncementAlert;
        public string DepartmentAddAnnouncementAlert
        {
            get { return _DepartmentAddAnnouncementAlert; }
            set { SetProperty(ref _DepartmentAddAnnouncementAlert, value); }
        }

        /// <summary>
        /// Guards the add command against a second request while one is in progress. It is separate
        /// from IsBusyDepartment, so an add can overlap a delete or a load.
        /// </summary>
        private bool _IsDepartmentAddAnnouncementBusy; public bool IsDepartmentAddAnnouncementBusy
        {
            get { return _IsDepartmentAddAnnouncementBusy; }
            set { SetProperty(ref _IsDepartmentAddAnnouncementBusy, value); }
        }

        /// <summary>
        /// The add command sends this text to the service through the userSID field of UserInfobj.
        /// </summary>
        private string _AddAnnouncementBody;
        public string AddAnnouncementBody
        {
            get { return _AddAnnouncementBody; }
            set { SetProperty(ref _AddAnnouncementBody, value); }
        }

        /// <summary>
        /// Set once during InitiatePage from the user type, and not changed anywhere else in this
        /// class.
        /// </summary>
        private bool _IsShowDepartmentAddAnnouncementCmdVisible; public bool IsShowDepartmentAddAnnouncementCmdVisible
        {
            get { return _IsShowDepartmentAddAnnouncementCmdVisible; }
            set { SetProperty(ref _IsShowDepartmentAddAnnouncementCmdVisible, value); }
        }

        /// <summary>
        /// The add command sends this text to the service through the ClassName field of
        /// UserInfobj.
        /// </summary>
        private string _AddAnnouncementTitle;
        public string AddAnnouncementTitle
        {
            get { return _AddAnnouncementTitle; }
            set { SetProperty(ref _AddAnnouncementTitle, value); }
        }

        /// <summary>
        /// Shows or hides the add panel. Opening the panel, going back and a successful add all
        /// change it.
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
        /// Checks the input first, then sends a new department announcement and redraws the list
        /// from the service's reply. The checks run before the busy guard, so a missing field is
        /// reported even while an earlier request is running.
        /// </summary>
        private async void ExecuteDepartmentAddAnnouncementCmd()
        {
            // IsNullOrEmpty accepts whitespace, so a title of only spaces passes. Only the first
            // missing field is reported, because each check returns.
            if (string.IsNullOrEmpty(AddAnnouncementTitle))
            {
                await Application.Current.MainPage.DisplayAlert("خطأ", "العنوان مطلوب", "OK");
                return;
            }
            if (string.IsNullOrEmpty(AddAnnouncementBody))
            {
                await Application.Current.MainPage.DisplayAlert("خطأ", "المحتوى مطلوب", "OK");
                return;
            }
            if (!IsDepartmentAddAnnouncementBusy)
            {
                IsDepartmentAddAnnouncementBusy = true;
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        // Both values travel in UserInfobj fields, the title in ClassName and the
                        // body in userSID. They must be set before the no-argument call reads
                        // them.
                        ss.UserInfobj.ClassName = AddAnnouncementTitle;
                        ss.UserInfobj.userSID = AddAnnouncementBody;

                        // The reply is the full department list after the add, and it replaces
                        // DepartmentItems. The list is rebuilt from it below, as in the delete
                        // command.
                        DepartmentItems = await ss.AddDeparmtmentAnnouncemnet();

                        FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();

                        foreach (SchoolAnnouncement item in DepartmentItems)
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
                        // These lines run only on success: show the success text, notify the
                        // filled list and close the panel. On an exception the panel stays open
                        // with its text, and the alert shows the error text.
                        IsDepartmentAddAnnouncementBusy = false;
                        DepartmentAddAnnouncementAlert = "تم";
                        RaisePropertyChanged("FeedItemsDepartment");
                        IsAddAnnouncmentVisible = false;
                    }
                }
                catch (Exception x)
                {
                    IsDepartmentAddAnnouncementBusy = false;
                    DepartmentAddAnnouncementAlert = "خطأ";
                }
                IsDepartmentAddAnnouncementBusy = false;
            }
        }

        private DelegateCommand _ShowDepartmentAddAnnouncementPnlCmd;
        public DelegateCommand ShowDepartmentAddAnnouncementPnlCmd => _ShowDepartmentAddAnnouncementPnlCmd ?? (_ShowDepartmentAddAnnouncementPnlCmd = new DelegateCommand(ExecuteShowDepartmentAddAnnouncementPnlCmd));

        /// <summary>
        /// Opens the add panel blank. The title, body and alert are cleared, so nothing from an
        /// earlier attempt shows.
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
        /// Raised while RefreshCmd reloads the ministry list. It is cleared on every exit from that
        /// command.
        /// </summary>
        private bool _IsRefreshing;

        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        /// <summary>
        /// Only LoadAllRssNews sets this flag, raising it at the start and clearing it when the
        /// staff section ends. The staff refresh command uses IsStaffRefreshing instead.
        /// </summary>
        private bool _IsBusyStaff;
        public bool IsBusyStaff
        {
            get { return _IsBusyStaff; }
            set { SetProperty(ref _IsBusyStaff, value); }
        }

        /// <summary>
        /// Recomputed from the staff collection's count after each load or refresh. The count
        /// decides it, even after an exception.
        /// </summary>
        private bool _IsThereDataStaff;
        public bool IsThereDataStaff
        {
            get { return _IsThereDataStaff; }
            set { SetProperty(ref _IsThereDataStaff, value); }
        }

        private bool _IsStaffRefreshing;
        public bool IsStaffRefreshing
        {
            get { return _IsStaffRefreshing; }
            set { SetProperty(ref _IsStaffRefreshing, value); }
        }

        /// <summary>
        /// Set by LoadAllRssNews only. The school refresh command signals with IsSchoolRefreshing
        /// and does not check this flag.
        /// </summary>
        private bool _IsBusySchool;

        public bool IsBusySchool
        {
            get { return _IsBusySchool; }
            set { SetProperty(ref _IsBusySchool, value); }
        }

        /// <summary>
        /// Raised while the load-more command fetches the next items. Every exit from that command
        /// clears it.
        /// </summary>
        private bool _IsLoadingMore;

        public bool IsLoadingMore
        {
            get { return _IsLoadingMore; ; }
            set { SetProperty(ref _IsLoadingMore, value); ; }
        }

        /// <summary>
        /// Guards LoadAllRssNews and RefreshCmd. Each of them skips its ministry work while the
        /// other holds the flag, so the two never fill FeedItemsMinistry at the same time.
        /// </summary>
        private bool _IsBusyMinistry;

        public bool IsBusyMinistry
        {
            get { return _IsBusyMinistry; }
            set { SetProperty(ref _IsBusyMinistry, value); }
        }

        /// <summary>
        /// True when the school collection holds at least one item after the latest load or
        /// refresh.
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
        /// Shared by LoadAllRssNews and the delete command. Either one is skipped while the other
        /// holds the flag.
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

        private bool _IsDepartmentRefreshing;
        public bool IsDepartmentRefreshing
        {
            get { return _IsDepartmentRefreshing; }
            set { SetProperty(ref _IsDepartmentRefreshing, value); }
        }


        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Switches between Template1 and Template3. Any other value is left as it is. It then
        /// rebuilds FeedItems for the source shown. LoadRssNews reuses the stored lists when they
        /// are not empty, so this normally applies the new layout without a network call.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
        {
            if (ItemTemplate == "Template1")
            {
                ItemTemplate = "Template3";
            }
            else if (ItemTemplate == "Template3")
            {
                ItemTemplate = "Template1";
            }
            // Uses the school flag alone to pick the source. When it is false the ministry source
            // is loaded, which also makes the ministry tab the visible one.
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
        public DelegateCommand<string> CollapseNewsMinistryCommand => _CollapseNewsMinistryCommand ?? (_CollapseNewsMinistryCommand = new DelegateCommand<string>(ExecuteCollapseNewsMinistryCommand));

        /// <summary>
        /// Collapses only the first item whose title matches, because of the break. Items further
        /// down with the same title keep their layout.
        /// </summary>
        private void ExecuteCollapseNewsMinistryCommand(string title)
        {
            foreach (RSSFeedItem item in FeedItemsMinistry)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }

        private DelegateCommand<string> _ExpandNewsMinistryCommand;
        public DelegateCommand<string> ExpandNewsMinistryCommand => _ExpandNewsMinistryCommand ?? (_ExpandNewsMinistryCommand = new DelegateCommand<string>(ExecuteExpandNewsMinistryCommand));

        /// <summary>
        /// Rebuilds the ministry collection from MinistryItems, adding every item with an image and
        /// no count limit. Each added item gets the current layout. Matching titles flip their
        /// details flag, and all other items close theirs. Example: tapping a title opens it,
        /// tapping it again closes it, and tapping another title closes the first and opens the
        /// second.
        /// </summary>
        private void ExecuteExpandNewsMinistryCommand(string title)
        {
            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();

            foreach (RSSFeedItem item in MinistryItems)
            {
                if (!(String.IsNullOrEmpty(item.Image)))
                {
                    // These are the same objects held in MinistryItems, and possibly in FeedItems,
                    // so the new layout and flag show wherever those objects are bound.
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
        public DelegateCommand<string> CollapseNewsSchoolCommand => _CollapseNewsSchoolCommand ?? (_CollapseNewsSchoolCommand = new DelegateCommand<string>(ExecuteCollapseNewsSchoolCommand));

        /// <summary>
        /// Changes the first matching item in place and adds or removes nothing. Its row updates
        /// only through notices raised by the RSSFeedItem itself.
        /// </summary>
        private void ExecuteCollapseNewsSchoolCommand(string title)
        {
            foreach (RSSFeedItem item in FeedItemsSchool)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }

        private DelegateCommand<string> _ExpandNewsSchoolCommand;
        public DelegateCommand<string> ExpandNewsSchoolCommand => _ExpandNewsSchoolCommand ?? (_ExpandNewsSchoolCommand = new DelegateCommand<string>(ExecuteExpandNewsSchoolCommand));

        /// <summary>
        /// Sets the first school item with this title to the expanded layout. Later items with the
        /// same title are left unchanged.
        /// </summary>
        private void ExecuteExpandNewsSchoolCommand(string title)
        {
            foreach (RSSFeedItem item in FeedItemsSchool)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template1";
                    break;
                }
            }
        }


        private DelegateCommand<string> _ExpandNewsCommand;
        public DelegateCommand<string> ExpandNewsCommand => _ExpandNewsCommand ?? (_ExpandNewsCommand = new DelegateCommand<string>(ExecuteExpandNewsCommand));

        /// <summary>
        /// Works on the combined FeedItems list. For ministry items, these objects are the same
        /// ones held in MinistryItems, so the change also shows in the ministry list.
        /// </summary>
        private void ExecuteExpandNewsCommand(string title)
        {
            foreach (RSSFeedItem item in FeedItems)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template1";
                    break;
                }
            }
        }

        private DelegateCommand<string> _CollapseNewsCommand;
        public DelegateCommand<string> CollapseNewsCommand => _CollapseNewsCommand ?? (_CollapseNewsCommand = new DelegateCommand<string>(ExecuteCollapseNewsCommand));

        /// <summary>
        /// Resets the first matching item in the combined list to the collapsed layout.
        /// </summary>
        private void ExecuteCollapseNewsCommand(string title)
        {
            foreach (RSSFeedItem item in FeedItems)
            {
                if (item.Title == title)
                {
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }
        private DelegateCommand<string> _OpenExternalLinkCmd;
        public DelegateCommand<string> OpenExternalLinkCmd => _OpenExternalLinkCmd ?? (_OpenExternalLinkCmd = new DelegateCommand<string>(ExecuteOpenExternalLinkCmd));

        private async void ExecuteOpenExternalLinkCmd(string link)
        {
            // Links of 67 characters or less are ignored. Longer links are cut just after the
            // first "2018", or opened whole when they have none.
            if (link.Length > 67)
            {
                // Example: if the marker starts at index 50, the link is cut to its first 54
                // characters, ending with the four matched characters.
                int yearIndex = link.IndexOf("2018");
                string nlink = yearIndex >= 0 ? link.Substring(0, yearIndex + 4) : link;
                // Hands the address to the platform to open outside the app. A string that is not
                // a valid absolute URI makes the Uri constructor throw.
                Device.OpenUri(new Uri(nlink));
            }
        }


        private DelegateCommand _AdvSchoolCmd;
        public DelegateCommand AdvSchoolCmd => _AdvSchoolCmd ?? (_AdvSchoolCmd = new DelegateCommand(ExecuteAdvSchoolCmd));

        /// <summary>
        /// Makes the school tab visible and fills FeedItems from the school announcements.
        /// </summary>
        private async void ExecuteAdvSchoolCmd()
        {
            await LoadRssNews("school");
        }

        private DelegateCommand _AdvMinistryCmd;
        public DelegateCommand AdvMinistryCmd => _AdvMinistryCmd ?? (_AdvMinistryCmd = new DelegateCommand(ExecuteAdvMinistryCmd));

        /// <summary>
        /// Makes the ministry tab visible and fills FeedItems from the parsed feed.
        /// </summary>
        private async void ExecuteAdvMinistryCmd()
        {
            await LoadRssNews("ministry");
        }

        /// <summary>
        /// LoadRssNews sets these two flags as a pair, one true and one false, for the "school" and
        /// "ministry" types. A call with any other type leaves both unchanged.
        /// </summary>
        private bool _IsAdvSchoolVisible;
        private bool _IsAdvMinistryVisible;
        public bool IsAdvSchoolVisible
        {
            get { return _IsAdvSchoolVisible; }
            set { SetProperty(ref _IsAdvSchoolVisible, value); }
        }

        public bool IsAdvMinistryVisible
        {
            get { return _IsAdvMinistryVisible; }
            set { SetProperty(ref _IsAdvMinistryVisible, value); }
        }


        /// <summary>
        /// FeedItems is the combined list for whichever tab LoadRssNews last filled. The other four
        /// collections each hold one source and are filled by the load and refresh methods.
        /// </summary>
        private ObservableCollection<RSSFeedItem> _FeedItems;
        private ObservableCollection<RSSFeedItem> _FeedItemsDepartment;
        private ObservableCollection<RSSFeedItem> _FeedItemsStaff;

        private ObservableCollection<RSSFeedItem> _FeedItemsMinistry;

        private ObservableCollection<RSSFeedItem> _FeedItemsSchool;

        private RSSFeedItem _SelectedFeedItem;

        public ObservableCollection<RSSFeedItem> FeedItems
        {
            get { return _FeedItems; }
            set { SetProperty(ref _FeedItems, value); }
        }

        public ObservableCollection<RSSFeedItem> FeedItemsDepartment
        {
            get { return _FeedItemsDepartment; }
            set { SetProperty(ref _FeedItemsDepartment, value); }
        }

        public ObservableCollection<RSSFeedItem> FeedItemsStaff
        {
            get { return _FeedItemsStaff; }
            set { SetProperty(ref _FeedItemsStaff, value); }
        }

        public ObservableCollection<RSSFeedItem> FeedItemsMinistry
        {
            get { return _FeedItemsMinistry; }
            set { SetProperty(ref _FeedItemsMinistry, value); }
        }

        public ObservableCollection<RSSFeedItem> FeedItemsSchool
        {
            get { return _FeedItemsSchool; }
            set { SetProperty(ref _FeedItemsSchool, value); }
        }



        public RSSFeedItem SelectedFeedItem
        {
            get { return _SelectedFeedItem; }
            set { SetProperty(ref _SelectedFeedItem, value); }
        }

        /// <summary>
        /// Name of the layout copied into each RSSFeedItem when it is built or redrawn. Template1
        /// and Template3 are the values this class sets.
        /// </summary>
        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        /// <summary>
        /// Raw school announcements from the service. LoadRssNews rebuilds display items from these
        /// when the list is not empty instead of fetching again.
        /// </summary>
        List<MELVILIN.Models.SchoolAnnouncement> SchoolItems;

        /// <summary>
        /// Parsed feed items. The same objects are added to FeedItemsMinistry and FeedItems, so
        /// layout and details changes made through either list show in both.
        /// </summary>
        List<RSSFeedItem> MinistryItems;

        /// <summary>
        /// Raw department announcements. The first load, the department refresh, the add command
        /// and the delete command all replace it with the service's latest reply.
        /// </summary>
        IEnumerable<MELVILIN.Models.SchoolAnnouncement> DepartmentItems;

        /// <summary>
        /// Raw staff announcements. Only the first load and the staff refresh replace it.
        /// </summary>
        IEnumerable<MELVILIN.Models.SchoolAnnouncement> StaffItems;
        /// <summary>
        /// Fills the ministry, school, department and staff lists in that order, awaiting each
        /// before starting the next. All four busy flags are raised at the start, and each section
        /// clears its own flag when it ends, so later lists stay busy until their turn. The whole
        /// method is skipped while IsBusyMinistry is set.
        /// </summary>
        private async Task LoadAllRssNews()
        {
            #region Ministry

            if (!IsBusyMinistry)
            {
                IsBusyMinistry = true;

                IsBusySchool = true;

                IsBusyDepartment = true;

                IsBusyStaff = true;

                // Without a connection the feed is not fetched and the ministry collection keeps
                // its earlier contents, which is empty on the first load.
                if (Utilities.DoIHaveInternet())
                {


                    // A new client is made for this request and disposed in the finally block,
                    // whether the request succeeds or throws.
                    HttpClient httpClient = new HttpClient();
                    try
                    {
                        string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                        string responseString = await httpClient.GetStringAsync(feed);
                        // Parsing runs on a worker thread inside ParseFeed. Malformed XML throws
                        // there and lands in the catch below.
                        MinistryItems = await ParseFeed(responseString);
                        FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                        foreach (RSSFeedItem item in MinistryItems)
                        {
                            if (!(String.IsNullOrEmpty(item.Image)))
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.IsMoreDetailsVisible = false;
                                FeedItemsMinistry.Add(item);
                                // The count includes only items with an image, so more parsed
                                // items may be scanned. Example: if every other item lacks an
                                // image, about 40 items are read before the loop stops.
                                if (FeedItemsMinistry.Count == 20)//do not show more than 20 items
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Exception x = ex;
                        IsThereDataMinistry = false;
                    }
                    finally
                    {
                        httpClient.Dispose();
                    }
                }

                // Keeps the collection non-null so the count check and the bindings always have a
                // list to read.
                if (FeedItemsMinistry == null)
                {
                    FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                }

                // The final flag comes from the count, so it replaces whatever the catch set. A
                // null collection compares as false through the null-conditional operator.
                if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;


                IsBusyMinistry = false;

            #endregion


            #region School

                // Each section checks for null before and after its try block, so its count check
                // always reads a real collection.
                if (FeedItemsSchool == null)
                {
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }


                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // The service object is made from MasterVM.studentSetting. Each section
                        // makes its own instance instead of sharing one.
                        SchoolItems = await ss.GetSchoolAnnouncements();
                        FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                        foreach (MELVILIN.Models.SchoolAnnouncement item in SchoolItems)
                        {
                            // Every converted item starts collapsed and copies the current layout.
                            // Link is empty because service announcements carry no external link.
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
                    Exception x = ex;
                    IsThereDataSchool = false;
                }
                if (FeedItemsSchool == null)
                {
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }
                // If an item throws partway through the loop, the already added items stay. The
                // count check then reports data even though the catch cleared the flag.
                if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;
                IsBusySchool = false;
            #endregion

            #region Department

                if (FeedItemsDepartment == null)
                {
                    FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                }
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // GetSubjectAnnouncements supplies the department list. The delete and add
                        // commands later replace it with their own replies.
                        DepartmentItems = await ss.GetSubjectAnnouncements();
                        FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                        foreach (MELVILIN.Models.SchoolAnnouncement item in DepartmentItems)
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
                    Exception x = ex;
                    IsThereDataDepartment = false;
                }
                if (FeedItemsDepartment == null)
                {
                    FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                }
                if (FeedItemsDepartment?.Count > 0) IsThereDataDepartment = true; else IsThereDataDepartment = false;
                // Clearing this flag is what lets the delete command run again after the first
                // load.
                IsBusyDepartment = false;
            #endregion

            #region Staff

                if (FeedItemsStaff == null)
                {
                    FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                }
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // GetStaffAnnouncements supplies the staff list. Only this load and the
                        // staff refresh command call it.
                        StaffItems = await ss.GetStaffAnnouncements();
                        FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                        foreach (MELVILIN.Models.SchoolAnnouncement item in StaffItems)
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
                catch (Exception x)
                {
                    IsThereDataStaff = false;
                }
                if (FeedItemsStaff == null)
                {
                    FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                }
                if (FeedItemsStaff?.Count > 0) IsThereDataStaff = true; else IsThereDataStaff = false;
                // Last step of the load. Every busy flag raised at the top has now been cleared.
                IsBusyStaff = false;

            #endregion
            }

        }

        /// <summary>
        /// Fills FeedItems from the school or ministry source and marks that tab visible. It uses
        /// the inherited IsBusy flag, so a second call made while one is running returns without
        /// doing anything. For an unknown type, items stays empty, FeedItems is cleared and
        /// IsThereData becomes false.
        /// </summary>
        private async Task LoadRssNews(string type)
        {
            #region ministry/school

            if (!IsBusy)
            {
                IsBusy = true;

                List<RSSFeedItem> items = new List<RSSFeedItem>();

                string responseString = string.Empty;
                string feed = string.Empty;
                if (type == "school")
                {
                    IsAdvMinistryVisible = false;
                    IsAdvSchoolVisible = true;

                    // The list is made non-null here, so the count check below tests for an empty
                    // list rather than a missing one.
                    if (SchoolItems == null)
                    {
                        SchoolItems = new List<SchoolAnnouncement>();
                    }

                    // Fetches only when no school announcements are stored. After an empty or
                    // failed fetch, the next call tries again. After a successful one, only the
                    // refresh command fetches new data.
                    if (SchoolItems?.Count <= 0)
                    {
                        try
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                SchoolItems = await ss.GetSchoolAnnouncements();
                                items = new List<RSSFeedItem>();
                                foreach (MELVILIN.Models.SchoolAnnouncement item in SchoolItems)
                                {
                                    // Only the two listed year texts are removed from Modified on
                                    // this path.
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
                        catch (Exception x)
                        {

                        }
                    }
                    else
                    {
                        // New RSSFeedItem objects are made on each call. Layout or details changes
                        // made to earlier school items in FeedItems do not carry over.
                        items = new List<RSSFeedItem>();
                        foreach (MELVILIN.Models.SchoolAnnouncement item in SchoolItems)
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
                        // Only an empty ministry list leads to a network request. A failure leaves
                        // items empty, so FeedItems ends up empty and IsThereData false.
                        HttpClient httpClient = new HttpClient();
                        try
                        {
                            feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");

                            responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);
                            // items refers to the same list object as MinistryItems; nothing is
                            // copied. The loop below changes the layout on objects that
                            // FeedItemsMinistry may also hold.
                            items = MinistryItems;
                        }
                        catch (Exception)
                        {

                        }
                        finally
                        {
                            httpClient.Dispose();
                        }

                    }
                    else
                    {
                        // Reuses the stored feed items as they are, including their current
                        // details flags.
                        items = MinistryItems;
                    }
                }

                // Rebuilt from scratch on every call. Unlike the first ministry load, this has no
                // 20-item limit.
                FeedItems = new ObservableCollection<RSSFeedItem>();
                foreach (RSSFeedItem item in items)
                {
                    if (!(String.IsNullOrEmpty(item.Image))) // skip items with no image
                    {
                        item.ItemTemplate = ItemTemplate;

                        FeedItems.Add(item);
                    }
                }
                // IsThereData follows only the combined list. The per-source flags are set by the
                // other loaders.
                if (FeedItems?.Count > 0) IsThereData = true; else IsThereData = false;
                IsBusy = false;
            }
            #endregion
        }


        #region Parse RSS Feed

        /// <summary>
        /// Parses the feed text on a worker thread and returns one RSSFeedItem for each element
        /// named "item" at any depth without a namespace. ToList runs inside Task.Run, so the whole
        /// list is built off the calling thread. Items start with details shown; most callers reset
        /// that flag when they add the items.
        /// </summary>
        private async Task<List<RSSFeedItem>> ParseFeed(string rss)
        {
            return await Task.Run(() =>
           {
               XDocument xdoc = XDocument.Parse(rss);
               // The description element is read twice: GetRssImage takes the image address from
               // its first part, and GetRssDescr takes the text from its second part. A missing
               // element casts to null.
               return xdoc.Descendants("item").Select(item => new RSSFeedItem
               {
                   Title = (string)item.Element("title"),
                   Description = GetRssDescr((string)item.Element("description")),
                   Image = GetRssImage((string)item.Element("description")),
                   Link = (string)item.Element("link"),
                   PublishDate = GetFormatedDate(item.Element("pubDate")),
                   ItemTemplate = ItemTemplate,
                   IsMoreDetailsVisible = true
               }).ToList();
           });
        }


        /// <summary>
        /// Takes the part before the first "&lt;br/&gt;", keeps what follows its first apostrophe,
        /// then removes spaces and the closing "'/&gt;". Example: "&lt;img src='pic.jpg' /&gt;" has
        /// its apostrophe at index 9, so "pic.jpg' /&gt;" remains, which becomes "pic.jpg'/&gt;"
        /// and then "pic.jpg". Input with no break gives an empty string.
        /// </summary>
        private string GetRssImage(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    string[] x = input.Split(new[] { "<br/>" }, StringSplitOptions.None);
                    // With no apostrophe, IndexOf returns -1 and the substring starts at 0, so the
                    // whole first part is kept, with spaces removed.
                    return x[0].Substring(x[0].IndexOf("'") + 1)
                               .Replace(" ", string.Empty)
                               .Replace("'/>", string.Empty);
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the text between the first and second "&lt;br/&gt;". Example:
        /// "A&lt;br/&gt;B&lt;br/&gt;C" gives "B". Input with no break is returned whole. A null
        /// input throws inside the try and gives an empty string.
        /// </summary>
        private string GetRssDescr(string input)
        {

            try
            {
                if (input.Contains("<br/>"))
                {
                    string[] x = input.Split(new[] { "<br/>" }, StringSplitOptions.None);
                    return x[1];
                }
                else
                {
                    return input;
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }


        private string GetFormatedDate(object input)
        {
            // input is the pubDate element itself, whose ToString is its markup. Removing the
            // opening and closing tags leaves the inner text as a string.
            input = input.ToString().Replace("</pubDate>", string.Empty).Replace("<pubDate>", string.Empty);
            try
            {
                DateTime x = (DateTime)input;
                return x.ToString("dd-MM-yyyy");
            }
            catch (Exception)
            {
                // Removes either of two fixed year-and-midnight suffixes. Any other text is
                // returned unchanged.
                return ((string)input).Replace("2018 00:00:00 GMT", string.Empty).Replace("2019 00:00:00 GMT", string.Empty);
            }
        }

        #endregion


        private DelegateCommand<object> _LoadMoreItemsCommand;
        public DelegateCommand<object> LoadMoreItemsCommand => _LoadMoreItemsCommand ?? (_LoadMoreItemsCommand = new DelegateCommand<object>(ExecuteLoadMoreItemsCommand, CanExecuteLoadMoreItemsCommand));

        private bool CanExecuteLoadMoreItemsCommand(object arg)
        {
            return false;
        }


        /// <summary>
        /// Fetches the feed again and adds up to five more ministry items after the ones already
        /// shown. The index comes from the shown count, and positions are counted over every parsed
        /// item. Example: with 20 shown, parsed items 21 to 25 are checked, and those without an
        /// image are skipped, so fewer than five may be added.
        /// </summary>
        private async void ExecuteLoadMoreItemsCommand(object obj)
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                try
                {
                    IsLoadingMore = true;
                    int index = FeedItemsMinistry.Count;
                    string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");

                    string responseString = await httpClient.GetStringAsync(feed);
                    // The new parse replaces MinistryItems completely. The objects already in
                    // FeedItemsMinistry are no longer in that list.
                    MinistryItems = await ParseFeed(responseString);
                    int i = 0;
                    foreach (RSSFeedItem item in MinistryItems)
                    {
                        i++;
                        if (i > index && i <= index + 5)
                        {
                            if (!(String.IsNullOrEmpty(item.Image)))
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
                    Exception x = ex;
                    IsLoadingMore = false;
                }
                finally
                {
                    httpClient.Dispose();
                }
                // Cleared after the inner try on every normal path. The outer catch covers a
                // failure before the inner try starts.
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
        public DelegateCommand RefreshSchoolNewsCmd => _RefreshSchoolNewsCmd ?? (_RefreshSchoolNewsCmd = new DelegateCommand(ExecuteRefreshSchoolNewsCmd));

        /// <summary>
        /// Reloads only the school list, stores it in a per-user cache keyed by the login name, and
        /// flushes the cache. The refresh flag is cleared on every path. Without a connection the
        /// list stays unchanged, and the count check still runs.
        /// </summary>
        private async void ExecuteRefreshSchoolNewsCmd()
        {
            try
            {
                IsSchoolRefreshing = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // Replacing SchoolItems also changes what LoadRssNews("school") shows next
                    // time. FeedItems itself is not rebuilt here.
                    SchoolItems = await ss.GetSchoolAnnouncements();
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                    foreach (MELVILIN.Models.SchoolAnnouncement item in SchoolItems)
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
                    // Stores the filled display collection under its fixed key, then flushes. An
                    // exception from either call skips the rest of the try block but not the count
                    // check below.
                    await cache.InsertObject("TeacherSchoolNews", FeedItemsSchool);
                    await cache.Flush();
                }
                IsSchoolRefreshing = false;
            }
            catch (Exception)
            {
                IsSchoolRefreshing = false;
            }
            if (FeedItemsSchool == null)
            {
                FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            }
            // Runs after the try and catch, so the flag always matches what the collection holds,
            // even after a failure.
            if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;

        }

        private DelegateCommand _RefreshDepartmentNewsCmd;
        public DelegateCommand RefreshDepartmentNewsCmd => _RefreshDepartmentNewsCmd ?? (_RefreshDepartmentNewsCmd = new DelegateCommand(Execute_RefreshDepartmentNewsCmd));

        /// <summary>
        /// Same steps as the school refresh, but for the department list and its own cache key.
        /// DepartmentItems is replaced, which is the list the add and delete commands redraw from.
        /// </summary>
        private async void Execute_RefreshDepartmentNewsCmd()
        {
            try
            {
                IsDepartmentRefreshing = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    DepartmentItems = await ss.GetSubjectAnnouncements();
                    FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                    foreach (MELVILIN.Models.SchoolAnnouncement item in DepartmentItems)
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
                    await cache.InsertObject("TeacherDepartmentNews", FeedItemsDepartment);
                    await cache.Flush();
                }
                IsDepartmentRefreshing = false;
            }
            catch (Exception)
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
        public DelegateCommand RefreshStaffNewsCmd => _RefreshStaffNewsCmd ?? (_RefreshStaffNewsCmd = new DelegateCommand(Execute__RefreshStaffNewsCmd));

        /// <summary>
        /// Same steps as the school refresh, for the staff list and its cache key. It does not
        /// check or set IsBusyStaff.
        /// </summary>
        private async void Execute__RefreshStaffNewsCmd()
        {
            try
            {
                IsStaffRefreshing = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    StaffItems = await ss.GetStaffAnnouncements();
                    FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                    foreach (MELVILIN.Models.SchoolAnnouncement item in StaffItems)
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
            catch (Exception)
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
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefreshCmd));

        /// <summary>
        /// Reloads only the ministry list, repeating the ministry section of LoadAllRssNews. If
        /// IsBusyMinistry is already set, the reload is skipped, but IsRefreshing is still raised
        /// and cleared, so the refresh indicator stops.
        /// </summary>
        private async void ExecuteRefreshCmd()
        {
            try
            {

                IsRefreshing = true;

                #region Ministry

                if (!IsBusyMinistry)
                {
                    IsBusyMinistry = true;

                    if (Utilities.DoIHaveInternet())
                    {
                        HttpClient httpClient = new HttpClient();
                        try
                        {
                            string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                            string responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);
                            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                            foreach (RSSFeedItem item in MinistryItems)
                            {
                                if (!(String.IsNullOrEmpty(item.Image)))
                                {
                                    item.ItemTemplate = ItemTemplate;
                                    item.IsMoreDetailsVisible = false;
                                    FeedItemsMinistry.Add(item);
                                    // Same 20-item limit as the first load. Only items with an
                                    // image count toward it.
                                    if (FeedItemsMinistry.Count == 20)//do not show more than 20 items
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Exception x = ex;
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

                    // The count decides the final flag here too, so a failed fetch that left the
                    // old collection in place still reports its items.
                    if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;


                    IsBusyMinistry = false;
                }

                #endregion

                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                Exception x = ex;
                IsRefreshing = false;
            }
        }
    }
}

/*
 * Builds the teacher home screen's news feeds: one RSS feed read over HTTP and three announcement
 * lists (school, subject, staff) fetched through SchoolServices, each converted into RSSFeedItem
 * collections the view binds to. The constructor starts InitiatePage, which sets every flag and
 * collection and then awaits LoadAllRssNews to fill all four feeds in sequence. LoadRssNews fills
 * the separate FeedItems list for whichever of the "school" or "ministry" sources is selected,
 * reusing the raw SchoolItems and MinistryItems lists once they hold data. Delegate commands
 * expand or collapse items, toggle the list template, page in more feed items, pull-to-refresh
 * each feed into the Cache, and add or delete school announcements. Each feed has its own busy,
 * refreshing and has-data flags.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.Home
{
    /// <summary>
    /// Relies on the base view model for MasterVM, the shared IsBusy and IsThereData flags,
    /// SetProperty and RaisePropertyChanged; MasterVM.studentSetting feeds every SchoolServices and
    /// Cache instance created here.
    /// </summary>
    public class HomePageViewModel : SchoolMgmtViewModelBase
    {


        /// <summary>
        /// The master view model is handed to the base class before InitiatePage runs, because
        /// InitiatePage reads MasterVM.studentSetting.userInfo straight away.
        /// </summary>
        public HomePageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so its synchronous part (all the flag and collection
            // setup) finishes before the constructor returns, while the network loading in
            // LoadAllRssNews carries on after construction without being awaited here.
            this.InitiatePage();
        }



        #region Properties

        private string _Title;
        public string Title
        {
            get { return _Title; }
            // The inequality test skips SetProperty when the value is unchanged, so no
            // PropertyChanged event is raised for repeated assignments; every bindable property
            // below follows the same pattern.
            set { if (_Title != value) SetProperty(ref _Title, value); }
        }

        /// <summary>
        /// Sets every flag and collection to a known starting state before awaiting LoadAllRssNews,
        /// so bindings never see null collections while the feeds download;
        /// MasterVM.studentSetting.userInfo must already be non-null or the UserType check throws.
        /// </summary>
        private async void InitiatePage()
        {
           this.Title = "Main Page";
            // "Template3" is the default list template; the Collapse commands also set items back
            // to "Template3" and the Expand commands set "Template1".
            this.ItemTemplate = "Template3";
            this.FeedItems = new ObservableCollection<RSSFeedItem>();
            // The ministry source is shown first; LoadRssNews later flips this pair so that
            // exactly one of the two is true.
            this.IsAdvMinistryVisible = true;
            this.IsAdvSchoolVisible = false;

            this.IsThereData = false; ;
            this.IsThereDataSchool = false;
            this.IsThereDataMinistry = false;

            this.IsBusySchool = false;
            this.IsBusyMinistry = false;
            this.IsLoadingMore = false;
            this.IsSchoolRefreshing = false;

            this.IsBusyDepartment = false;
            this.IsThereDataDepartment = false;
            this.IsDepartmentRefreshing = false;

            this.IsBusyStaff = false;
            this.IsThereDataStaff = false;
            this.IsStaffRefreshing = false;

            // Empty, not null, lists let LoadRssNews see Count 0 and fetch from the network on its
            // first call, unless LoadAllRssNews has filled them by then.
            this.SchoolItems = new List<SchoolAnnouncement>();
            this.MinistryItems = new List<RSSFeedItem>();
            this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            this.FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();

            this.DepartmentItems = new List<SchoolAnnouncement>();
            this.FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();

            this.StaffItems = new List<SchoolAnnouncement>();
            this.FeedItemsStaff = new ObservableCollection<RSSFeedItem>();



            this.IsRefreshing = false;

            this.IsAddAnnouncmentVisible = false;
            this.AddAnnouncementTitle = "";
            this.IsShowDepartmentAddAnnouncementCmdVisible = true;
            // The add-announcement button stays visible only when the logged-in user's UserType is
            // exactly "DepartmentHead"; any other value, including a different letter case, hides
            // it.
            if (MasterVM.studentSetting.userInfo.UserType != "DepartmentHead")
            {
                this.IsShowDepartmentAddAnnouncementCmdVisible = false;
            }
            this.AddAnnouncementBody = "";
            this.IsDepartmentAddAnnouncementBusy = false;
            this.DepartmentAddAnnouncementAlert = "";
            this.AddAnnouncmentPnlTitle = "";

            //استدعاء اخبار وزارة التربية والمدرسة
            await this.LoadAllRssNews();
        }

        // اخبار القسم
        private DelegateCommand<string> _DeleteDepartmentAnnouncment;
        /// <summary>
        /// Created lazily on first read and then cached in the backing field, so the view always
        /// binds to the same command instance; the other command properties here do the same.
        /// </summary>
        public DelegateCommand<string> DeleteDepartmentAnnouncment => _DeleteDepartmentAnnouncment ?? (_DeleteDepartmentAnnouncment = new DelegateCommand<string>(ExecuteDeleteDepartmentAnnouncment));
        /// <summary>
        /// Deletes the announcement identified by its title and replaces FeedItemsSchool with the
        /// list the service returns; nothing happens while IsBusyDepartment is set or when there is
        /// no connection.
        /// </summary>
        private async void ExecuteDeleteDepartmentAnnouncment(string title)
        {
            // IsBusyDepartment doubles as a re-entry guard, so a second tap while a delete or the
            // department part of LoadAllRssNews is running is ignored.
            if (!this.IsBusyDepartment)
            {
                this.IsBusyDepartment = true;
                try
                {
                    //do service call
                    if (Utilities.DoIHaveInternet())
                    {
                        // A new service object is built per call from the current student
                        // settings.
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        // The title travels to DeleteSchoolAnnouncemnet through the
                        // UserInfobj.ClassName field of the service object rather than as a method
                        // argument.
                        ss.UserInfobj.ClassName = title;
                        //حذف الاعلان
                        var sItems = await ss.DeleteSchoolAnnouncemnet();

                        // A fresh collection is assigned first, so the setter raises one change
                        // for the new instance and each Add then notifies the bound list.
                        this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                        foreach (SchoolAnnouncement item in sItems)
                        {
                            // Each stripped announcement becomes a feed item; every occurrence of
                            // the years 2013 to 2020 is cut out of Modified, so "10/03/2019 09:15"
                            // becomes "10/03/ 09:15", while any other year is kept as is.
                            this.FeedItemsSchool.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = this.ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.
                                Replace("2013", "").
                                Replace("2014", "").
                                Replace("2015", "").
                                Replace("2016", "").
                                Replace("2018", "").
                                Replace("2017", "").
                                Replace("2019", "").
                                Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                        // The flag is cleared on every path: here after success, in the catch, and
                        // again after the try for the no-internet case.
                        this.IsBusyDepartment = false;
                        //نهاية تجديد مواضيع المدرسة
                        this.RaisePropertyChanged("FeedItemsSchool");

                    }
                }
                catch (Exception ex)
                {
                    // Any failure is swallowed; FeedItemsSchool keeps whatever it held before the
                    // call, or the fresh collection if the failure came during conversion.
                    var x = ex;
                    this.IsBusyDepartment = false;
                }
                this.IsBusyDepartment = false;
            }
        }

        //goback
        private DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        /// <summary>
        /// Only hides the add-announcement panel; the typed title and body stay in place until the
        /// panel is opened again.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            this.IsAddAnnouncmentVisible = false;
        }

        //submit add announcment
        private string _AddAnnouncmentPnlTitle;
        /// <summary>
        /// Heading text shown on the add-announcement panel, set when the panel opens.
        /// </summary>
        public string AddAnnouncmentPnlTitle
        {
            get { return _AddAnnouncmentPnlTitle; }
            set { if (_AddAnnouncmentPnlTitle != value) SetProperty(ref _AddAnnouncmentPnlTitle, value); }
        }

        private string _DepartmentAddAnnouncementAlert;
        /// <summary>
        /// Status text on the panel: set to a success string after a successful add, an error
        /// string after an exception, and cleared when the panel opens.
        /// </summary>
        public string DepartmentAddAnnouncementAlert
        {
            get { return _DepartmentAddAnnouncementAlert; }
            set { if (_DepartmentAddAnnouncementAlert != value) SetProperty(ref _DepartmentAddAnnouncementAlert, value); }
        }

        private bool _IsDepartmentAddAnnouncementBusy;
        /// <summary>
        /// Re-entry guard and busy indicator for ExecuteDepartmentAddAnnouncementCmd.
        /// </summary>
        public bool IsDepartmentAddAnnouncementBusy
        {
            get { return _IsDepartmentAddAnnouncementBusy; }
            set { if (_IsDepartmentAddAnnouncementBusy != value) SetProperty(ref _IsDepartmentAddAnnouncementBusy, value); }
        }

        private string _AddAnnouncementBody;
        /// <summary>
        /// Bound to the body input of the add panel; sent to the service through
        /// UserInfobj.userSID.
        /// </summary>
        public string AddAnnouncementBody
        {
            get { return _AddAnnouncementBody; }
            set { if (_AddAnnouncementBody != value) SetProperty(ref _AddAnnouncementBody, value); }
        }

        private bool _IsShowDepartmentAddAnnouncementCmdVisible;
        /// <summary>
        /// Set once in InitiatePage from the user type and not changed anywhere else in this class.
        /// </summary>
        public bool IsShowDepartmentAddAnnouncementCmdVisible
        {
            get { return _IsShowDepartmentAddAnnouncementCmdVisible; }
            set { if (_IsShowDepartmentAddAnnouncementCmdVisible != value) SetProperty(ref _IsShowDepartmentAddAnnouncementCmdVisible, value); }
        }

        private string _AddAnnouncementTitle;
        /// <summary>
        /// Bound to the title input of the add panel; sent to the service through
        /// UserInfobj.ClassName.
        /// </summary>
        public string AddAnnouncementTitle
        {
            get { return _AddAnnouncementTitle; }
            set { if (_AddAnnouncementTitle != value) SetProperty(ref _AddAnnouncementTitle, value); }
        }

        private bool _IsAddAnnouncmentVisible;
        /// <summary>
        /// Drives the add-announcement panel; opened by ShowDepartmentAddAnnouncementPnlCmd and
        /// closed by GoBackCmd or a successful add.
        /// </summary>
        public bool IsAddAnnouncmentVisible
        {
            get { return _IsAddAnnouncmentVisible; }
            set { if (_IsAddAnnouncmentVisible != value) SetProperty(ref _IsAddAnnouncmentVisible, value); }
        }

        private DelegateCommand _DepartmentAddAnnouncementCmd;
        public DelegateCommand DepartmentAddAnnouncementCmd => _DepartmentAddAnnouncementCmd ?? (_DepartmentAddAnnouncementCmd = new DelegateCommand(ExecuteDepartmentAddAnnouncementCmd));
        /// <summary>
        /// Validates the panel inputs, posts the new announcement, and rebuilds FeedItemsSchool
        /// from the list the service returns.
        /// </summary>
        private async void ExecuteDepartmentAddAnnouncementCmd()
        {
            //check if empty
            if (string.IsNullOrEmpty(this.AddAnnouncementTitle))
            {
                // A null or empty title stops here with an alert; the await keeps the method
                // paused until the alert is dismissed, and the busy flag is never set.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "العنوان مطلوب", "OK");
                return;
            }
            // The body is checked only after the title passes, so at most one alert appears per
            // tap.
            if (string.IsNullOrEmpty(this.AddAnnouncementBody))
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "المحتوى مطلوب", "OK");
                return;
            }

            // Ignores taps while an earlier add is still running.
            if (!this.IsDepartmentAddAnnouncementBusy)
            {
                this.IsDepartmentAddAnnouncementBusy = true;
                try
                {
                    //do service call
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        // Title and body are handed to AddSchoolAnnouncemnet through the ClassName
                        // and userSID fields of the service object.
                        ss.UserInfobj.ClassName = this.AddAnnouncementTitle;
                        ss.UserInfobj.userSID = this.AddAnnouncementBody;

                        // The service returns the school announcement list after the add, which
                        // replaces the displayed list in full.
                        var schoolItems = await ss.AddSchoolAnnouncemnet();

                        this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                        foreach (SchoolAnnouncement item in schoolItems)
                        {
                            this.FeedItemsSchool.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = this.ItemTemplate,
                                Link = "",
                                PublishDate =  item.Modified.
                                   Replace("2013", "").
                                   Replace("2014", "").
                                   Replace("2015", "").
                                   Replace("2016", "").
                                   Replace("2018", "").
                                   Replace("2017", "").
                                   Replace("2019", "").
                                   Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                        // Success path: clear busy, show the success text, re-announce the
                        // collection, and close the panel so the updated list is visible.
                        this.IsDepartmentAddAnnouncementBusy = false;
                        this.DepartmentAddAnnouncementAlert = "تم";
                        this.RaisePropertyChanged("FeedItemsSchool");
                        this.IsAddAnnouncmentVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    // On failure the panel stays open with the error text, so the user can retry
                    // without retyping; with no connection nothing changes at all.
                    var x = ex;
                    this.IsDepartmentAddAnnouncementBusy = false;
                    this.DepartmentAddAnnouncementAlert = "خطأ";
                }
                this.IsDepartmentAddAnnouncementBusy = false;
            }
        }

        private DelegateCommand _ShowDepartmentAddAnnouncementPnlCmd;
        public DelegateCommand ShowDepartmentAddAnnouncementPnlCmd => _ShowDepartmentAddAnnouncementPnlCmd ?? (_ShowDepartmentAddAnnouncementPnlCmd = new DelegateCommand(ExecuteShowDepartmentAddAnnouncementPnlCmd));
        /// <summary>
        /// Opens the panel with a fixed heading and clears the alert and both inputs so a previous
        /// entry never carries over.
        /// </summary>
        private void ExecuteShowDepartmentAddAnnouncementPnlCmd()
        {
            this.IsAddAnnouncmentVisible = true;
            this.AddAnnouncmentPnlTitle = "اضافة اعلانات المدرسة";
            this.DepartmentAddAnnouncementAlert = "";
            this.AddAnnouncementBody = "";
            this.AddAnnouncementTitle = "";
        }

        /// <summary>
        /// Pull-to-refresh indicator for ExecuteRefreshCmd, which reloads only the ministry feed.
        /// </summary>
        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { if (_IsRefreshing != value) { SetProperty(ref _IsRefreshing, value); } }
        }
        /// <summary>
        /// Busy indicator for the staff feed; set at the start of LoadAllRssNews and cleared only
        /// when its staff section ends.
        /// </summary>
        private bool _IsBusyStaff;
        public bool IsBusyStaff
        {
            get { return _IsBusyStaff; }
            set { if (_IsBusyStaff != value) { SetProperty(ref _IsBusyStaff, value); } }
        }
        /// <summary>
        /// True only when FeedItemsStaff has at least one item after a load or refresh.
        /// </summary>
        private bool _IsThereDataStaff;
        public bool IsThereDataStaff
        {
            get { return _IsThereDataStaff; }
            set { if (_IsThereDataStaff != value) { SetProperty(ref _IsThereDataStaff, value); } }
        }
        private bool _IsStaffRefreshing;
        /// <summary>
        /// Pull-to-refresh indicator for the staff feed, driven by Execute__RefreshStaffNewsCmd.
        /// </summary>
        public bool IsStaffRefreshing
        {
            get { return _IsStaffRefreshing; }
            set { if (_IsStaffRefreshing != value) { SetProperty(ref _IsStaffRefreshing, value); } }
        }
        //اخبار المدرسة
        private bool _IsBusySchool;
        /// <summary>
        /// Busy indicator for the school feed, set at the start of LoadAllRssNews and cleared after
        /// its school section.
        /// </summary>
        public bool IsBusySchool
        {
            get { return _IsBusySchool; }
            set { if (_IsBusySchool != value) { SetProperty(ref _IsBusySchool, value); } }
        }
        private bool _IsLoadingMore;
        /// <summary>
        /// Shown while ExecuteLoadMoreItemsCommand downloads and appends more feed items.
        /// </summary>
        public bool IsLoadingMore
        {
            get { return _IsLoadingMore; }
            set { if (_IsLoadingMore != value) { SetProperty(ref _IsLoadingMore, value); } }
        }
        //اخبار وزارة التربية
        private bool _IsBusyMinistry;
        /// <summary>
        /// Busy indicator for the RSS feed; LoadAllRssNews and ExecuteRefreshCmd both check it
        /// first, so they never run their feed download at the same time.
        /// </summary>
        public bool IsBusyMinistry
        {
            get { return _IsBusyMinistry; }
            set { if (_IsBusyMinistry != value) { SetProperty(ref _IsBusyMinistry, value); } }
        }
        private bool _IsThereDataSchool;
        /// <summary>
        /// True only when FeedItemsSchool has at least one item after a load or refresh.
        /// </summary>
        public bool IsThereDataSchool
        {
            get { return _IsThereDataSchool; }
            set { if (_IsThereDataSchool != value) { SetProperty(ref _IsThereDataSchool, value); } }
        }
        private bool _IsThereDataMinistry;
        /// <summary>
        /// True only when FeedItemsMinistry has at least one item after a load or refresh.
        /// </summary>
        public bool IsThereDataMinistry
        {
            get { return _IsThereDataMinistry; }
            set { if (_IsThereDataMinistry != value) { SetProperty(ref _IsThereDataMinistry, value); } }
        }
        //اخبار القسم
        private bool _IsBusyDepartment;
        /// <summary>
        /// Busy indicator for the department feed; also used as the re-entry guard of
        /// ExecuteDeleteDepartmentAnnouncment.
        /// </summary>
        public bool IsBusyDepartment
        {
            get { return _IsBusyDepartment; }
            set { if (_IsBusyDepartment != value) { SetProperty(ref _IsBusyDepartment, value); } }
        }
        private bool _IsThereDataDepartment;
        /// <summary>
        /// True only when FeedItemsDepartment has at least one item after a load or refresh.
        /// </summary>
        public bool IsThereDataDepartment
        {
            get { return _IsThereDataDepartment; }
            set { if (_IsThereDataDepartment != value) { SetProperty(ref _IsThereDataDepartment, value); } }
        }
        private bool _IsDepartmentRefreshing;
        /// <summary>
        /// Pull-to-refresh indicator for the department feed, driven by
        /// Execute_RefreshDepartmentNewsCmd.
        /// </summary>
        public bool IsDepartmentRefreshing
        {
            get { return _IsDepartmentRefreshing; }
            set { if (_IsDepartmentRefreshing != value) { SetProperty(ref _IsDepartmentRefreshing, value); } }
        }




        //CMD
        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Swaps the list template and then reloads FeedItems for the source currently shown, so
        /// every item picks up the new template.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
        {
            // Only the two known values toggle; any other template value is left unchanged and the
            // reload just re-applies it.
            if (this.ItemTemplate == "Template1")
            {
                this.ItemTemplate = "Template3";
            }
            else if (this.ItemTemplate == "Template3")
            {
                this.ItemTemplate = "Template1";
            }

            // IsAdvSchoolVisible decides which source to rebuild; when it is false the ministry
            // source is reloaded, which also sets the visibility pair.
            if (IsAdvSchoolVisible)
            {
                await this.LoadRssNews("school");
            }
            else
            {
                await this.LoadRssNews("ministry");
            }
        }

        private DelegateCommand<string> _CollapseNewsMinistryCommand;
        public DelegateCommand<string> CollapseNewsMinistryCommand => _CollapseNewsMinistryCommand ?? (_CollapseNewsMinistryCommand = new DelegateCommand<string>(ExecuteCollapseNewsMinistryCommand));
        /// <summary>
        /// Sets the first item in FeedItemsMinistry whose title matches back to "Template3"; later
        /// items with the same title are left alone, and an unknown title changes nothing.
        /// </summary>
        private void ExecuteCollapseNewsMinistryCommand(string title)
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
        public DelegateCommand<string> ExpandNewsMinistryCommand => _ExpandNewsMinistryCommand ?? (_ExpandNewsMinistryCommand = new DelegateCommand<string>(ExecuteExpandNewsMinistryCommand));
        /// <summary>
        /// Rebuilds FeedItemsMinistry from the full MinistryItems list, toggling the details flag
        /// of the item whose title matches and closing all others, so at most one title is expanded
        /// at a time.
        /// </summary>
        private void ExecuteExpandNewsMinistryCommand(string title)
        {
            //show more details

            this.FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
            // Reads the full parsed list, not the displayed one, so after this the display can
            // hold more than the 20 items LoadAllRssNews keeps, and any items added by paging are
            // rebuilt from the parsed list.
            foreach (var item in MinistryItems)
            {
                // Items without an image are skipped, the same filter used when the list was first
                // filled.
                if (!string.IsNullOrEmpty(item.Image))
                {
                    item.ItemTemplate = this.ItemTemplate;
                    // Every item with the matching title flips its flag, so a second tap on the
                    // same item closes it again.
                    if (item.Title == title)
                    {
                        item.IsMoreDetailsVisible = !item.IsMoreDetailsVisible;
                    }
                    else
                    {
                        item.IsMoreDetailsVisible = false;
                    }

                    this.FeedItemsMinistry.Add(item);
                }

            }
        }

        private DelegateCommand<string> _CollapseNewsSchoolCommand;
        public DelegateCommand<string> CollapseNewsSchoolCommand => _CollapseNewsSchoolCommand ?? (_CollapseNewsSchoolCommand = new DelegateCommand<string>(ExecuteCollapseNewsSchoolCommand));
        /// <summary>
        /// Collapses the first school item with the given title by setting its template to
        /// "Template3".
        /// </summary>
        private void ExecuteCollapseNewsSchoolCommand(string title)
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
        public DelegateCommand<string> ExpandNewsSchoolCommand => _ExpandNewsSchoolCommand ?? (_ExpandNewsSchoolCommand = new DelegateCommand<string>(ExecuteExpandNewsSchoolCommand));
        /// <summary>
        /// Expands the first school item with the given title by setting its template to
        /// "Template1"; item templates are independent of the page-wide ItemTemplate until the list
        /// is rebuilt.
        /// </summary>
        private void ExecuteExpandNewsSchoolCommand(string title)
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
        public DelegateCommand<string> ExpandNewsCommand => _ExpandNewsCommand ?? (_ExpandNewsCommand = new DelegateCommand<string>(ExecuteExpandNewsCommand));
        /// <summary>
        /// Expands the first item in FeedItems, the list built by LoadRssNews, whose title matches.
        /// </summary>
        private void ExecuteExpandNewsCommand(string title)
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
        public DelegateCommand<string> CollapseNewsCommand => _CollapseNewsCommand ?? (_CollapseNewsCommand = new DelegateCommand<string>(ExecuteCollapseNewsCommand));
        /// <summary>
        /// Collapses the first item in FeedItems whose title matches by setting "Template3".
        /// </summary>
        private void ExecuteCollapseNewsCommand(string title)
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
        public DelegateCommand<string> OpenExternalLinkCmd => _OpenExternalLinkCmd ?? (_OpenExternalLinkCmd = new DelegateCommand<string>(ExecuteOpenExternalLinkCmd));
        /// <summary>
        /// Opens the link in the system browser, but only for links longer than 67 characters;
        /// shorter links do nothing.
        /// </summary>
        private async void ExecuteOpenExternalLinkCmd(string link)
        {
            if (link.Length > 67)
            {
                // The link is cut right after the first "2018" it contains; for an 80-character
                // link with "2018" starting at index 40, Substring(0, 44) keeps everything up to
                // and including that year. Without "2018" the whole link is opened.
                int yearIndex = link.IndexOf("2018");
                string nlink = yearIndex >= 0 ? link.Substring(0, yearIndex + 4) : link;
                Device.OpenUri(new Uri(nlink));
            }
        }

        private DelegateCommand _AdvSchoolCmd;
        public DelegateCommand AdvSchoolCmd => _AdvSchoolCmd ?? (_AdvSchoolCmd = new DelegateCommand(ExecuteAdvSchoolCmd));
        /// <summary>
        /// Switches the view to the school source and fills FeedItems from it.
        /// </summary>
        private async void ExecuteAdvSchoolCmd()
        {
            await this.LoadRssNews("school");
        }

        private DelegateCommand _AdvMinistryCmd;
        public DelegateCommand AdvMinistryCmd => _AdvMinistryCmd ?? (_AdvMinistryCmd = new DelegateCommand(ExecuteAdvMinistryCmd));
        /// <summary>
        /// Switches the view to the RSS source and fills FeedItems from it.
        /// </summary>
        private async void ExecuteAdvMinistryCmd()
        {
            await this.LoadRssNews("ministry");
        }

        private bool _IsAdvSchoolVisible;

        /// <summary>
        /// True while FeedItems shows the school source; set together with IsAdvMinistryVisible in
        /// LoadRssNews.
        /// </summary>
        public bool IsAdvSchoolVisible
        {
            get { return _IsAdvSchoolVisible; }
            set { if (_IsAdvSchoolVisible != value) SetProperty(ref _IsAdvSchoolVisible, value); }
        }

        private bool _IsAdvMinistryVisible;

        /// <summary>
        /// True while FeedItems shows the RSS source; starts true in InitiatePage.
        /// </summary>
        public bool IsAdvMinistryVisible
        {
            get { return _IsAdvMinistryVisible; }
            set { if (_IsAdvMinistryVisible != value) SetProperty(ref _IsAdvMinistryVisible, value); }
        }




        private ObservableCollection<RSSFeedItem> _FeedItems;
        /// <summary>
        /// The list built by LoadRssNews for the selected source; only items with a non-empty Image
        /// are kept.
        /// </summary>
        public ObservableCollection<RSSFeedItem> FeedItems
        {
            get { return _FeedItems; }
            set { if (_FeedItems != value) SetProperty(ref _FeedItems, value); }
        }

        private ObservableCollection<RSSFeedItem> _FeedItemsDepartment;
        /// <summary>
        /// Display list for subject announcements, filled by LoadAllRssNews and the department
        /// refresh.
        /// </summary>
        public ObservableCollection<RSSFeedItem> FeedItemsDepartment
        {
            get { return _FeedItemsDepartment; }
            set { if (_FeedItemsDepartment != value) SetProperty(ref _FeedItemsDepartment, value); }
        }

        private ObservableCollection<RSSFeedItem> _FeedItemsStaff;
        /// <summary>
        /// Display list for staff announcements, filled by LoadAllRssNews and the staff refresh.
        /// </summary>
        public ObservableCollection<RSSFeedItem> FeedItemsStaff
        {
            get { return _FeedItemsStaff; }
            set { if (_FeedItemsStaff != value) SetProperty(ref _FeedItemsStaff, value); }
        }

        private ObservableCollection<RSSFeedItem> _FeedItemsMinistry;
        /// <summary>
        /// Display list for the RSS feed: at most 20 items with images after a load or refresh,
        /// growing through paging or ExpandNewsMinistryCommand.
        /// </summary>
        public ObservableCollection<RSSFeedItem> FeedItemsMinistry
        {
            get { return _FeedItemsMinistry; }
            set { if (_FeedItemsMinistry != value) SetProperty(ref _FeedItemsMinistry, value); }
        }

        private ObservableCollection<RSSFeedItem> _FeedItemsSchool;
        /// <summary>
        /// Display list for school announcements, replaced by loads, refreshes, adds and deletes.
        /// </summary>
        public ObservableCollection<RSSFeedItem> FeedItemsSchool
        {
            get { return _FeedItemsSchool; }
            set { if (_FeedItemsSchool != value) SetProperty(ref _FeedItemsSchool, value); }
        }

        private RSSFeedItem _SelectedFeedItem;
        public RSSFeedItem SelectedFeedItem
        {
            get { return _SelectedFeedItem; }
            set { if (_SelectedFeedItem != value) SetProperty(ref _SelectedFeedItem, value); }
        }

        private string _ItemTemplate;

        /// <summary>
        /// Page-wide template name stamped onto items whenever a list is built; changed only by
        /// InitiatePage and ExecuteChangeListDispayCmd.
        /// </summary>
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { if (_ItemTemplate != value) SetProperty(ref _ItemTemplate, value); }
        }
        /// <summary>
        /// Raw source lists kept between calls: LoadRssNews reuses SchoolItems and MinistryItems
        /// when they are not empty, and ExpandNewsMinistryCommand rebuilds from MinistryItems.
        /// </summary>
        private List<SchoolAnnouncement> SchoolItems;
        private List<RSSFeedItem> MinistryItems;
        private IEnumerable<SchoolAnnouncement> DepartmentItems;
        private IEnumerable<SchoolAnnouncement> StaffItems;
        /// <summary>
        /// Loads all four feeds one after another, RSS first, then school, department and staff;
        /// each section sets its own has-data flag from the resulting count and clears its own busy
        /// flag, so the indicators turn off in that order.
        /// </summary>
        private async Task LoadAllRssNews()
        {
            // The whole method, all four sections included, is skipped while IsBusyMinistry is
            // already set, for example during ExecuteRefreshCmd.
            if (!IsBusyMinistry)
            {
                //ministry
                IsBusyMinistry = true;

                //school
                IsBusySchool = true;

                //department
                IsBusyDepartment = true;

                // All four busy flags are raised together so every tab shows its loading state
                // until its section finishes.
                IsBusyStaff = true;

                if (Utilities.DoIHaveInternet())
                {
                    // Created per load and disposed in the finally block, whether the download
                    // succeeds or fails.
                    HttpClient httpClient = new HttpClient();
                    try
                    {
                        //1. ministry
                        string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                        // The hardcoded feed address goes through Utilities.ServerAddress before
                        // being requested; a network error lands in the catch below and leaves
                        // FeedItemsMinistry unchanged.
                        var responseString = await httpClient.GetStringAsync(feed);

                        // Parsing runs off the UI thread; a malformed document makes the awaited
                        // task throw into the same catch.
                        MinistryItems = await ParseFeed(responseString);

                        this.FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                        foreach (RSSFeedItem item in MinistryItems)
                        {
                            // Only items whose description yielded an image are shown; the parsed
                            // list still keeps the rest.
                            if (!string.IsNullOrEmpty(item.Image))
                            {
                                item.ItemTemplate = this.ItemTemplate;
                                item.IsMoreDetailsVisible = false;
                                this.FeedItemsMinistry.Add(item);
                                // The check runs after each Add, so the loop stops once exactly 20
                                // items with images are shown; fewer than 20 just ends the loop
                                // normally.
                                if (FeedItemsMinistry.Count == 20)
                                {
                                    break;
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is discarded and the has-data flag cleared; the count
                        // check below sets the final value anyway.
                        var x = ex;
                        this.IsThereDataMinistry = false;
                    }
                    finally
                    {
                        httpClient.Dispose();
                    }
                }
                // Guarantees a non-null collection before Count is read.
                if (FeedItemsMinistry == null)
                {
                    this.FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                }
                // With no connection or a failed download the flag reflects whatever
                // FeedItemsMinistry held before, such as the empty collection from InitiatePage.
                if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;
                IsBusyMinistry = false;

                ////2.school
                if (FeedItemsSchool == null)
                {
                    // Each announcement section checks its connection separately, so one section
                    // can still load when an earlier one found none.
                    this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }

                // Each section has its own try, so a failing school call does not stop the
                // department and staff sections.
                try
                {
                    //do service call
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // The raw list is stored in SchoolItems, so a later LoadRssNews("school")
                        // reuses it instead of calling the service again.
                        SchoolItems = await ss.GetSchoolAnnouncements();

                        this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                        foreach (SchoolAnnouncement item in SchoolItems)
                        {
                            this.FeedItemsSchool.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = this.ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified
                                             .Replace("2013", "")
                                             .Replace("2014", "")
                                             .Replace("2015", "")
                                             .Replace("2016", "")
                                             .Replace("2018", "")
                                             .Replace("2017", "")
                                             .Replace("2019", "")
                                             .Replace("2020", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }

                    }
                }
                catch (Exception ex)
                {
                    // On failure FeedItemsSchool keeps its earlier contents and the count check
                    // below sets the flag.
                    var x = ex;
                    IsThereDataSchool = false;
                }
                if (FeedItemsSchool == null)
                {
                    this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }

                // A count of zero, including after a failed call, clears the flag; the school busy
                // flag is released right after.
                if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;
                IsBusySchool = false;


                //اخبار القسم
                if (FeedItemsDepartment == null)
                {
                    this.FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                }
                try
                {
                    //do service call
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        // Subject announcements are stored in DepartmentItems and shown in the
                        // department list.
                        DepartmentItems = await ss.GetSubjectAnnouncements();

                        this.FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                        foreach (SchoolAnnouncement item in DepartmentItems)
                        {
                            this.FeedItemsDepartment.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = this.ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.
                                  Replace("2013", "").
                                  Replace("2014", "").
                                  Replace("2015", "").
                                  Replace("2016", "").
                                  Replace("2018", "").
                                  Replace("2017", "").
                                  Replace("2019", "").
                                  Replace("2020", ""),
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
                // Same null guard and count rule as the sections above, applied to the department
                // list.
                if (FeedItemsDepartment == null)
                {
                    this.FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                }

                if (FeedItemsDepartment?.Count > 0) IsThereDataDepartment = true; else IsThereDataDepartment = false;
                IsBusyDepartment = false;

                //Staff
            if (FeedItemsStaff == null)
            {
                // The staff section follows the same steps as the department section, using
                // GetStaffAnnouncements.
                this.FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
            }
            try
            {
                //do service call
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    // The raw staff list is kept in StaffItems, replacing the previous result.
                    StaffItems = await ss.GetStaffAnnouncements();

                    this.FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                    foreach (SchoolAnnouncement item in StaffItems)
                    {
                        this.FeedItemsStaff.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = this.ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.
                              Replace("2013", "").
                              Replace("2014", "").
                              Replace("2015", "").
                              Replace("2016", "").
                              Replace("2018", "").
                              Replace("2017", "").
                              Replace("2019", "").
                              Replace("2020", ""),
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
                this.FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
            }

            // The staff busy flag is the last one released, after which LoadAllRssNews returns.
            if (FeedItemsStaff?.Count > 0) IsThereDataStaff = true; else IsThereDataStaff = false;
            IsBusyStaff = false;
                //--------------------------Staff-------------------


            }
        }

        /// <summary>
        /// Fills FeedItems for the requested source, "school" or "ministry", reusing the stored raw
        /// list when it has items and fetching otherwise; any other value leaves items empty and so
        /// clears FeedItems.
        /// </summary>
        private async Task LoadRssNews(string type)
        {
            // Uses the base IsBusy flag, not the per-feed flags, so a call made while another
            // LoadRssNews runs is dropped.
            if (!IsBusy)
            {
                IsBusy = true;


                List<RSSFeedItem> items = new List<RSSFeedItem>();
                var responseString = string.Empty;
                string feed = string.Empty;

                // Showing the school source flips the visibility pair before any data arrives.
                if (type == "school")
                {
                    this.IsAdvMinistryVisible = false;
                    this.IsAdvSchoolVisible = true;

                    // A null SchoolItems is replaced by an empty list, which sends the code down
                    // the fetch path.
                    if (SchoolItems == null)
                    {
                        SchoolItems = new List<SchoolAnnouncement>();
                    }

                    // A fetch happens only when the stored list is empty; a filled list from
                    // LoadAllRssNews or a refresh is reused as it stands.
                    if (SchoolItems?.Count <= 0)
                    {
                        try
                        {
                            //do service call
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                SchoolItems = await ss.GetSchoolAnnouncements();
                                items = new List<RSSFeedItem>();
                                foreach (SchoolAnnouncement item in SchoolItems)
                                {
                                    // Unlike the other conversions in this class, this one strips
                                    // only "2018" and "2017" from Modified.
                                    items.Add(new RSSFeedItem
                                    {
                                        Description = Utilities.StripHTML(item.Description),
                                        Image = item.NewsImage,
                                        ItemTemplate = this.ItemTemplate,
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
                        // Reuse path: the stored announcements are converted again so they pick up
                        // the current ItemTemplate.
                        items = new List<RSSFeedItem>();
                        foreach (SchoolAnnouncement item in SchoolItems)
                        {
                            items.Add(new RSSFeedItem
                            {
                                Description = Utilities.StripHTML(item.Description),
                                Image = item.NewsImage,
                                ItemTemplate = this.ItemTemplate,
                                Link = "",
                                PublishDate = item.Modified.Replace("2018", "").Replace("2017", ""),
                                Title = item.Title,
                                IsMoreDetailsVisible = false
                            });
                        }
                    }
                }

                // The RSS branch mirrors the school branch, fetching only when MinistryItems is
                // empty.
                if (type == "ministry")
                {
                    this.IsAdvMinistryVisible = true;
                    this.IsAdvSchoolVisible = false;

                    if (MinistryItems == null)
                    {
                        MinistryItems = new List<RSSFeedItem>();
                    }

                    // The constructor sets MinistryItems to an empty list, so this downloads the
                    // feed if LoadAllRssNews has not yet filled it.
                    if (MinistryItems?.Count <= 0)
                    {
                        HttpClient httpClient = new HttpClient();
                        try
                        {
                            feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                            responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);
                            // items points at the same list as MinistryItems, so the template
                            // stamped below also changes the objects shown in FeedItemsMinistry.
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

                // A new collection is built on every call, so items appear in source order and
                // entries removed at the source disappear.
                this.FeedItems = new ObservableCollection<RSSFeedItem>();
                foreach (RSSFeedItem item in items)
                {
                    // Items with an empty Image are left out; for school announcements this
                    // depends on NewsImage being set.
                    if (!string.IsNullOrEmpty(item.Image))
                    {
                        item.ItemTemplate = this.ItemTemplate;
                        this.FeedItems.Add(item);
                    }
                }

                // The shared IsThereData flag follows whichever source was loaded last.
                if (FeedItems?.Count > 0) IsThereData = true; else IsThereData = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Parses RSS XML on a worker thread into one RSSFeedItem per item element, in document
        /// order.
        /// </summary>
        private async Task<List<RSSFeedItem>> ParseFeed(string rss)
        {
            // The parse runs through Task.Run so large feeds do not block the UI thread;
            // exceptions surface when the task is awaited.
            return await Task.Run(() =>
            {
                var feed = XDocument.Parse(rss);

                // Missing title or link elements become null through the explicit
                // XElement-to-string conversion; image and text both come from the same
                // description element, split by GetRssImage and GetRssDescr.
                return feed.Descendants("item").Select(item => new RSSFeedItem
                {
                    Title = (string)item.Element("title"),
                                             Description = GetRssDescr((string)item.Element("description")),
                                                                      Image = GetRssImage((string)item.Element("description")),
                                                                      Link = (string)item.Element("link"),
                                                                      PublishDate = GetFormatedDate(item.Element("pubDate")),
                                                                      ItemTemplate = this.ItemTemplate,
                                                                      IsMoreDetailsVisible = true,

                }).ToList(); ;
            });
        }
        /// <summary>
        /// Pulls an image address out of the part of the description before the first
        /// "&lt;br/&gt;"; returns an empty string when there is no "&lt;br/&gt;" or on any
        /// exception, including a null input.
        /// </summary>
        private string GetRssImage(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    var txt = input.Split(new string[] { "<br/>" }, StringSplitOptions.None);
                    // For "<img src='a.jpg'/><br/>Text" the first part is "<img src='a.jpg'/>",
                    // the first quote sits at index 9, the substring from 10 is "a.jpg'/>", and
                    // removing spaces and "'/>" leaves "a.jpg". With no quote, IndexOf gives -1
                    // and the whole first part is kept.
                    return txt[0].Substring(txt[0].IndexOf("'") + 1).Replace(" ", string.Empty).Replace("'/>", string.Empty);
                }
                else return string.Empty;
            }
            catch (Exception ex)
            {
                // Any failure means "no image", which the display filters then use to skip the
                // item.
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Returns the text between the first and second "&lt;br/&gt;" of the description, or the
        /// whole input when it has none; null input returns an empty string through the catch.
        /// </summary>
        private string GetRssDescr(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    var txt = input.Split(new string[] { "<br/>" }, StringSplitOptions.None);
                    // Index 1 always exists here because the input contains at least one
                    // separator; for "<img .../><br/>Text<br/>More" the result is "Text" and later
                    // parts are dropped.
                    return txt[1];
                }
                else return input;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }
        
        /// <summary>
        /// Receives the pubDate XElement as an object and turns it into display text.
        /// </summary>
        private string GetFormatedDate(object input)
        {
            // XElement.ToString returns the element markup, so removing both tags leaves the inner
            // text; a missing pubDate element makes input null, and since this call is outside the
            // try the exception reaches ParseFeed's awaited task.
            input = input.ToString().Replace("</pubDate>", string.Empty).Replace("<pubDate>", string.Empty);
            try
            {
                // When the cast succeeds the date is returned as day-month-year, for example
                // "05-03-2018".
                var dt = (DateTime)input;
                return dt.ToString("dd-MM-yyyy");
            }
            catch (Exception ex)
            {
                // Fallback when the cast throws: the year-and-midnight suffix for 2018 or 2019 is
                // cut, so "Mon, 05 Mar 2018 00:00:00 GMT" becomes "Mon, 05 Mar "; other years come
                // back unchanged.
                return ((string)input).Replace("2018 00:00:00 GMT", string.Empty).Replace("2019 00:00:00 GMT", string.Empty);
            }
        }

        //this procs when user pull up the rss news page
        private DelegateCommand<object> _LoadMoreItemsCommand;
        /// <summary>
        /// Registered with a CanExecute delegate, which Prism consults before running
        /// ExecuteLoadMoreItemsCommand.
        /// </summary>
        public DelegateCommand<object> LoadMoreItemsCommand => _LoadMoreItemsCommand ?? (_LoadMoreItemsCommand = new DelegateCommand<object>(ExecuteLoadMoreItemsCommand, CanExecuteLoadMoreItemsCommand));

        private bool CanExecuteLoadMoreItemsCommand(object arg)
        {
            bool uaa = false; return uaa;
        }
        /// <summary>
        /// Downloads the feed again and appends the next window of up to five positions after the
        /// current count to FeedItemsMinistry.
        /// </summary>
        private async void ExecuteLoadMoreItemsCommand(object obj)
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                try
                {
                    IsLoadingMore = true;
                    // The current display count is the paging offset; positions are counted over
                    // the full parsed list.
                    var index = this.FeedItemsMinistry.Count;

                    string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                    var responseString = await httpClient.GetStringAsync(feed);
                    // The parsed list replaces MinistryItems, so later expansions rebuild from
                    // this fresh copy.
                    MinistryItems = await ParseFeed(responseString);

                    int i = 0;
                    foreach (RSSFeedItem item in MinistryItems)
                    {
                        i++;
                        // i is one-based: with 20 shown items, positions 1 to 20 are skipped, 21
                        // to 25 are examined, and position 26 ends the loop.
                        if (i <= index)
                        {
                            continue;
                        }
                        if (i > index + 5)
                        {
                            break;
                        }
                        // Positions without an image are used up without adding anything, so one
                        // call adds between zero and five items.
                        if (!string.IsNullOrEmpty(item.Image))
                        {
                            item.ItemTemplate = this.ItemTemplate;
                            item.IsMoreDetailsVisible = false;
                            this.FeedItemsMinistry.Add(item);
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
                // The outer try also clears the flag when creating the HttpClient throws, before
                // the inner try starts.
                IsLoadingMore = false;
            }
            catch (Exception ex)
            {
                IsLoadingMore = false;
            }
        }

        private bool _IsSchoolRefreshing;
        public bool IsSchoolRefreshing
        {
            get { return _IsSchoolRefreshing; }
            set { if (_IsSchoolRefreshing != value) { SetProperty(ref _IsSchoolRefreshing, value); } }
        }
        private DelegateCommand _RefreshSchoolNewsCmd;
        public DelegateCommand RefreshSchoolNewsCmd => _RefreshSchoolNewsCmd ?? (_RefreshSchoolNewsCmd = new DelegateCommand(ExecuteRefreshSchoolNewsCmd));
        /// <summary>
        /// Pull-to-refresh for school announcements: fetches the list, rebuilds FeedItemsSchool,
        /// and stores it in the per-user cache.
        /// </summary>
        private async void ExecuteRefreshSchoolNewsCmd()
        {
            try
            {
                IsSchoolRefreshing = true;

                // The cache is opened per refresh for the logged-in user's login name.
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    SchoolItems = await ss.GetSchoolAnnouncements();

                    this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                    foreach (SchoolAnnouncement item in SchoolItems)
                    {
                        this.FeedItemsSchool.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = this.ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.Replace("2013", "").
                            Replace("2014", "").
                            Replace("2015", "").
                            Replace("2016", "").
                            Replace("2018", "").
                            Replace("2017", "").
                            Replace("2019", "").
                            Replace("2020", ""),
                            Title = item.Title,
                            IsMoreDetailsVisible = false
                        });
                    }
                    // The displayed collection is saved under its own key and flushed right away;
                    // with no connection nothing is written and the list is kept.
                    await cache.InsertObject("TeacherSchoolNews", FeedItemsSchool);
                    await cache.Flush();
                }
                IsSchoolRefreshing = false;
            }
            catch (Exception ex)
            {
                var x = ex;
                IsSchoolRefreshing = false;
            }
            // Runs after success or failure, so the has-data flag always matches the list as it
            // stands.
            if (FeedItemsSchool == null)
            {
                this.FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;
        }

        private DelegateCommand _RefreshDepartmentNewsCmd;
        public DelegateCommand RefreshDepartmentNewsCmd => _RefreshDepartmentNewsCmd ?? (_RefreshDepartmentNewsCmd = new DelegateCommand(Execute_RefreshDepartmentNewsCmd));
        /// <summary>
        /// Pull-to-refresh for subject announcements, following the same steps as the school
        /// refresh and saving under its own cache key.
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

                    this.FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
                    foreach (SchoolAnnouncement item in DepartmentItems)
                    {
                        this.FeedItemsDepartment.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = this.ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.
                            Replace("2013", "").
                            Replace("2014", "").
                            Replace("2015", "").
                            Replace("2016", "").
                            Replace("2018", "").
                            Replace("2017", "").
                            Replace("2019", "").
                            Replace("2020", ""),
                            Title = item.Title,
                            IsMoreDetailsVisible = false
                        });
                    }
                    // Cached under a key of its own so it does not overwrite the school or staff
                    // entries.
                    await cache.InsertObject("TeacherDepartmentNews", FeedItemsDepartment);
                    await cache.Flush();
                }
                IsDepartmentRefreshing = false;
            }
            catch (Exception ex)
            {
                var x = ex;
                IsDepartmentRefreshing = false;
            }
            if (FeedItemsDepartment == null)
            {
                this.FeedItemsDepartment = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsDepartment?.Count > 0) IsThereDataDepartment = true; else IsThereDataDepartment = false;
        }

        private DelegateCommand _RefreshStaffNewsCmd;
        public DelegateCommand RefreshStaffNewsCmd => _RefreshStaffNewsCmd ?? (_RefreshStaffNewsCmd = new DelegateCommand(Execute__RefreshStaffNewsCmd));
        /// <summary>
        /// Pull-to-refresh for staff announcements, following the same steps with
        /// GetStaffAnnouncements.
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

                    this.FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
                    foreach (SchoolAnnouncement item in StaffItems)
                    {
                        this.FeedItemsStaff.Add(new RSSFeedItem
                        {
                            Description = Utilities.StripHTML(item.Description),
                            Image = item.NewsImage,
                            ItemTemplate = this.ItemTemplate,
                            Link = "",
                            PublishDate = item.Modified.
                            Replace("2013", "").
                            Replace("2014", "").
                            Replace("2015", "").
                            Replace("2016", "").
                            Replace("2018", "").
                            Replace("2017", "").
                            Replace("2019", "").
                            Replace("2020", ""),
                            Title = item.Title,
                            IsMoreDetailsVisible = false
                        });
                    }
                    // The staff list gets its own cache key and is flushed straight after
                    // insertion.
                    await cache.InsertObject("TeacherStaffNews", FeedItemsStaff);
                    await cache.Flush();
                }
                IsStaffRefreshing = false;
            }
            catch (Exception ex)
            {
                var x = ex;
                IsStaffRefreshing = false;
            }
            if (FeedItemsStaff == null)
            {
                this.FeedItemsStaff = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsStaff?.Count > 0) IsThereDataStaff = true; else IsThereDataStaff = false;
        }

        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefreshCmd));
        /// <summary>
        /// Pull-to-refresh for the RSS feed only; it repeats the first section of LoadAllRssNews,
        /// keeping at most 20 items with images.
        /// </summary>
        private async void ExecuteRefreshCmd()
        {
            try
            {
                IsRefreshing = true;

                //ministry
                if (!IsBusyMinistry)
                {
                    // If LoadAllRssNews is still downloading the feed this block is skipped, but
                    // IsRefreshing is still cleared below so the spinner stops.
                    IsBusyMinistry = true;

                    if (Utilities.DoIHaveInternet())
                    {
                        HttpClient httpClient = new HttpClient();
                        try
                        {
                            string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                            var responseString = await httpClient.GetStringAsync(feed);

                            MinistryItems = await ParseFeed(responseString);

                            this.FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                            foreach (RSSFeedItem item in MinistryItems)
                            {
                                if (!string.IsNullOrEmpty(item.Image))
                                {
                                    item.ItemTemplate = this.ItemTemplate;
                                    item.IsMoreDetailsVisible = false;
                                    this.FeedItemsMinistry.Add(item);
                                    // Same 20-item cap as the initial load; paging added beyond it
                                    // is dropped by a refresh.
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
                            this.IsThereDataMinistry = false;
                        }
                        finally
                        {
                            httpClient.Dispose();
                        }
                    }
                    if (FeedItemsMinistry == null)
                    {
                        this.FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
                    }
                    if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;
                    IsBusyMinistry = false;
                }
                // Cleared after both the skipped and the completed refresh; the catch covers
                // anything thrown outside the inner try.
                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                var x = ex;
                IsRefreshing = false;
            }
        }




        #endregion


    }
}

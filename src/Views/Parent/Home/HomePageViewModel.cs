/*
 * Drives the parent home page's news tabs: a ministry feed fetched as RSS XML over HTTP, and
 * school announcements fetched through a school service and kept in a per-student cache. The
 * constructor starts LoadAllRssNews, which fills FeedItemsMinistry and FeedItemsSchool;
 * LoadRssNews fills the single FeedItems list for the chosen tab, reusing MinistryItems and
 * SchoolItems once they are filled. Each row's ItemTemplate string picks its layout through the
 * template selector, and the commands change that string or IsMoreDetailsVisible. Busy flags stop
 * a loader from re-entering, and the IsThereData flags are recomputed from list counts after each
 * load.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using MELVILIN.InfraStructure;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Linq;
using MELVILIN.Models;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using MELVILIN.Views.Parent.ParentMaster;

namespace MELVILIN.Views.Parent.Home
{
    public class HomePageViewModel : InfraStructure.V2.ParentViewModelBase
    {
        /// <summary>
        /// InitiatePage is async void, so the constructor returns as soon as the first await inside
        /// LoadAllRssNews yields; the collections exist by then but may still be empty.
        /// </summary>
        public HomePageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        string _Title;
        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private async void InitiatePage()
        {
            Title = "Main Page";
            // Rows are stamped with ItemTemplate as they are built, so this must be set before
            // LoadAllRssNews runs; "Template3" is also the value the collapse commands write.
            ItemTemplate = "Template3";
            FeedItems = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
            // Ministry starts as the visible tab; ExecuteChangeListDispayCmd reads
            // IsAdvSchoolVisible to decide which tab to reload.
            IsAdvMinistryVisible = true;
            IsAdvSchoolVisible = false;
            IsThereData = false;
            IsThereDataSchool = false;
            IsThereDataMinistry = false;
            IsBusySchool = false;
            IsBusyMinistry = false;
            IsLoadingMore = false; 
            IsSchoolRefreshing = false;
            // Empty lists make LoadRssNews treat both sources as not yet fetched, since it
            // downloads only when the stored list has no entries.
            SchoolItems = new List<Models.SchoolAnnouncement>();
            MinistryItems = new List<RSSFeedItem>();            
            FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
            FeedItemsMinistry = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
            await LoadAllRssNews();
        }

        bool _IsBusySchool;
        public bool IsBusySchool
        {
            get { return _IsBusySchool; }
            set { SetProperty(ref _IsBusySchool, value); }
        }

        bool _IsLoadingMore;
        public bool IsLoadingMore
        {
            get { return _IsLoadingMore; }
            set { SetProperty(ref _IsLoadingMore, value); }
        }

        bool _IsBusyMinistry;
        public bool IsBusyMinistry
        {
            get { return _IsBusyMinistry; }
            set { SetProperty(ref _IsBusyMinistry, value); }
        }
        bool _IsThereDataSchool;
        public bool IsThereDataSchool
        {
            get { return _IsThereDataSchool; }
            set { SetProperty(ref _IsThereDataSchool, value); }
        }

        bool _IsThereDataMinistry;
        public bool IsThereDataMinistry
        {
            get { return _IsThereDataMinistry; }
            set { SetProperty(ref _IsThereDataMinistry, value); }
        }

        DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Toggles between "Template1" and "Template3"; any other value is left as is. The reload
        /// then restamps every FeedItems row with the new value, but it returns at once when IsBusy
        /// is already set, leaving the property changed and the rows as they were.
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

        DelegateCommand<string> _CollapseNewsMinistryCommand;
        public DelegateCommand<string> CollapseNewsMinistryCommand =>
            _CollapseNewsMinistryCommand ?? (_CollapseNewsMinistryCommand = new DelegateCommand<string>(ExecuteCollapseNewsMinistryCommand));

        /// <summary>
        /// Only the first row whose Title equals the argument is changed; later rows with the same
        /// title keep their template.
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

        DelegateCommand<string> _ExpandNewsMinistryCommand;
        public DelegateCommand<string> ExpandNewsMinistryCommand =>
            _ExpandNewsMinistryCommand ?? (_ExpandNewsMinistryCommand = new DelegateCommand<string>(ExecuteExpandNewsMinistryCommand));

        /// <summary>
        /// Unlike the other expand and collapse commands, this rebuilds FeedItemsMinistry from
        /// every image-bearing entry in MinistryItems, so the list can hold more rows than
        /// LoadAllRssNews showed. Rows whose title matches flip IsMoreDetailsVisible and all others
        /// are closed, so a second tap on the same row hides its details again.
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

        DelegateCommand<string> _CollapseNewsSchoolCommand;
        public DelegateCommand<string> CollapseNewsSchoolCommand =>
            _CollapseNewsSchoolCommand ?? (_CollapseNewsSchoolCommand = new DelegateCommand<string>(ExecuteCollapseNewsSchoolCommand));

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

        DelegateCommand<string> _ExpandNewsSchoolCommand;
        public DelegateCommand<string> ExpandNewsSchoolCommand =>
            _ExpandNewsSchoolCommand ?? (_ExpandNewsSchoolCommand = new DelegateCommand<string>(ExecuteExpandNewsSchoolCommand));

        /// <summary>
        /// Marks the first school row with a matching title as "Template1", the same template the
        /// selector uses as its fallback.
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

        DelegateCommand<string> _ExpandNewsCommand;
        public DelegateCommand<string> ExpandNewsCommand =>
            _ExpandNewsCommand ?? (_ExpandNewsCommand = new DelegateCommand<string>(ExecuteExpandNewsCommand));

        /// <summary>
        /// This command and CollapseNewsCommand work on FeedItems, the list LoadRssNews builds, and
        /// change only the first row whose Title matches.
        /// </summary>
        void ExecuteExpandNewsCommand(string title)
        {
            foreach (var item in FeedItems)
            {
                if(item.Title == title)
                {
                   
                    item.ItemTemplate = "Template1";
                    break;
                }
            }
        }

        DelegateCommand<string> _CollapseNewsCommand;
        public DelegateCommand<string> CollapseNewsCommand =>
            _CollapseNewsCommand ?? (_CollapseNewsCommand = new DelegateCommand<string>(ExecuteCollapseNewsCommand));

        void ExecuteCollapseNewsCommand(string title)
        {
            foreach (var item in FeedItems)
            {
                if(item.Title == title)
                {
                    
                    item.ItemTemplate = "Template3";
                    break;
                }
            }
        }

        DelegateCommand<string> _OpenExternalLinkCmd;
        public DelegateCommand<string> OpenExternalLinkCmd =>
            _OpenExternalLinkCmd ?? (_OpenExternalLinkCmd = new DelegateCommand<string>(ExecuteOpenExternalLinkCmd));

        /// <summary>
        /// Links of 67 characters or fewer are ignored. Longer links are cut just after the first
        /// "2018". When "2018" is absent, the whole link is used.
        /// </summary>
        async void ExecuteOpenExternalLinkCmd(string link)
        {
            if (link.Length > 67)
            {
                int yearIndex = link.IndexOf("2018");
                string nlink = yearIndex >= 0 ? link.Substring(0, yearIndex + 4) : link;
                Device.OpenUri(new Uri(nlink));
            }
        }

        DelegateCommand _AdvSchoolCmd;
        public DelegateCommand AdvSchoolCmd =>
            _AdvSchoolCmd ?? (_AdvSchoolCmd = new DelegateCommand(ExecuteAdvSchoolCmd));

        async void ExecuteAdvSchoolCmd()
        {
            // Switching tabs goes through LoadRssNews, which first sets the tab visibility flags
            // and then rebuilds FeedItems from the stored lists or the network.
            await LoadRssNews("school");
        }

        DelegateCommand _AdvMinistryCmd;
        public DelegateCommand AdvMinistryCmd =>
            _AdvMinistryCmd ?? (_AdvMinistryCmd = new DelegateCommand(ExecuteAdvMinistryCmd));

        async void ExecuteAdvMinistryCmd()
        {
            await LoadRssNews("ministry");
        }

        bool _IsAdvSchoolVisible;
        public bool IsAdvSchoolVisible
        {
            get { return _IsAdvSchoolVisible; }
            set { SetProperty(ref _IsAdvSchoolVisible, value); }
        }

        bool _IsAdvMinistryVisible;
        public bool IsAdvMinistryVisible
        {
            get { return _IsAdvMinistryVisible; }
            set { SetProperty(ref _IsAdvMinistryVisible, value); }
        }


        /// <summary>
        /// Rows for the tab picked by LoadRssNews; it is replaced rather than cleared on each load,
        /// so bindings receive a new collection.
        /// </summary>
        ObservableCollection<RSSFeedItem> _FeedItems;
        public ObservableCollection<RSSFeedItem> FeedItems
        {
            get { return _FeedItems; }
            set { SetProperty(ref _FeedItems, value); }
        }

        /// <summary>
        /// Ministry rows filled by LoadAllRssNews, grown by the load-more command and rebuilt by
        /// ExecuteExpandNewsMinistryCommand.
        /// </summary>
        ObservableCollection<RSSFeedItem> _FeedItemsMinistry;
        public ObservableCollection<RSSFeedItem> FeedItemsMinistry
        {
            get { return _FeedItemsMinistry; }
            set { SetProperty(ref _FeedItemsMinistry, value); }
        }

        /// <summary>
        /// School rows, taken either from the cache or from the school service; unlike FeedItems,
        /// rows here are not filtered by image.
        /// </summary>
        ObservableCollection<RSSFeedItem> _FeedItemsSchool;
        public ObservableCollection<RSSFeedItem> FeedItemsSchool
        {
            get { return _FeedItemsSchool; }
            set { SetProperty(ref _FeedItemsSchool, value); }
        }

        RSSFeedItem _SelectedFeedItem;
        public RSSFeedItem SelectedFeedItem
        {
            get { return _SelectedFeedItem; }
            set { SetProperty(ref _SelectedFeedItem, value); }
        }

        /// <summary>
        /// Layout name copied onto every row as it is built; the selectors map "Template1",
        /// "Template2" and "Template3" and fall back to Template1 for anything else.
        /// </summary>
        string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        /// <summary>
        /// SchoolItems holds raw service announcements and is fetched again only when empty; it
        /// stays empty when LoadAllRssNews reads school rows from the cache, so the first switch to
        /// the school tab still calls the service.
        /// </summary>
        List<SchoolAnnouncement> SchoolItems;
        /// <summary>
        /// MinistryItems holds every parsed feed item, with or without an image; the load-more
        /// command replaces it with a fresh parse each time.
        /// </summary>
        List<RSSFeedItem> MinistryItems;

        /// <summary>
        /// Loads both tabs independently: the ministry block is skipped while IsBusyMinistry is set
        /// and the school block while IsBusySchool is set, and each block clears its own flag at
        /// its end.
        /// </summary>
        private async Task LoadAllRssNews()
        {
            if (!IsBusyMinistry)
            {
                IsBusyMinistry = true;
                // Offline, the ministry list keeps whatever it held before, which after
                // InitiatePage is an empty collection.
                if (Utilities.DoIHaveInternet())
                {
                    HttpClient httpClient = new HttpClient();
                    try
                    {
                        string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                        string responseString = await httpClient.GetStringAsync(feed);
                        // FeedItemsMinistry is replaced only after the download and parse succeed,
                        // so a failure in either keeps the previous rows.
                        MinistryItems = await ParseFeed(responseString);
                        FeedItemsMinistry = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
                        foreach (var item in MinistryItems)
                        {
                            if (!string.IsNullOrEmpty(item.Image))
                            {
                                item.ItemTemplate = ItemTemplate;
                                item.IsMoreDetailsVisible = false;
                                FeedItemsMinistry.Add(item);
                                // Stops after 20 rows with an image; items without an image do not
                                // count toward the limit, and the rest stay in MinistryItems for
                                // load-more and expand.
                                if (FeedItemsMinistry.Count == 20)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex) { IsThereDataMinistry = false; }
                    finally { httpClient.Dispose(); }
                }
                if (FeedItemsMinistry == null) { FeedItemsMinistry = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>(); }
                // The flag set in the catch is recomputed here from the count, so it reflects the
                // rows actually present.
                if (FeedItemsMinistry?.Count > 0) IsThereDataMinistry = true; else IsThereDataMinistry = false;
                IsBusyMinistry = false;
            }

            if (!IsBusySchool)
            {
                IsBusySchool = true;
                if (FeedItemsSchool == null) { FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>(); }

                try
                {
                    // The cache is built from the login name, and the entry key joins "SchoolNews"
                    // with the selected student's civil ID, so each student has a separate stored
                    // list.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    System.Collections.ObjectModel.ObservableCollection<RSSFeedItem> cacheItems = await cache.GetObject<System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>>("SchoolNews" + MasterVM.SelectedStudnet.Student_Civil_ID);
                    // When the cache returns a list it is used as is, without contacting the
                    // service and without filling SchoolItems; newer announcements then arrive
                    // only through ExecuteRefreshSchoolNewsCmd.
                    if (cacheItems != null)
                    {
                        FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
                        foreach (var item in cacheItems)
                        {
                            FeedItemsSchool.Add(item);
                        }
                    }
                    else
                    {
                        if (Utilities.DoIHaveInternet())
                        {
                            // Settings for the school service are rebuilt from the master view
                            // model's login data and the selected student's school link; class,
                            // subject and SID are left empty.
                            StudentSetting parentSettings = new StudentSetting();
                            parentSettings.userInfo = new UserInfoData();
                            parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                            parentSettings.userInfo.ClassName = "";
                            parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                            parentSettings.userInfo.SiteUrl = "https://Portal.ellatec.edu.kw";
                            parentSettings.userInfo.SubjectName = "";
                            parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                            parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                            parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                            parentSettings.userInfo.userSID = "";
                            parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;


                            Services.SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                            SchoolItems = await ss.GetSchoolAnnouncements();

                            FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
                            foreach (var item in SchoolItems)
                            {
                                {
                                    // Each announcement becomes one row with HTML stripped from
                                    // its description. PublishDate drops the years 2013 to 2020
                                    // wherever they appear, so "15/03/2019 08:00" becomes "15/03/
                                    // 08:00".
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
                            // The new list is stored and flushed right after it is built, so the
                            // next LoadAllRssNews call takes the cache path.
                            await cache.InsertObject("SchoolNews" + MasterVM.SelectedStudnet.Student_Civil_ID, FeedItemsSchool);
                            await cache.Flush();
                        }
                    }

                }
                catch (Exception ex) { IsThereDataSchool = false; }
                if (FeedItemsSchool == null) { FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>(); }
                // Recomputed from the count whether the rows came from the cache, the service or
                // nowhere, overriding any value the catch set.
                if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;
                IsBusySchool = false;
            }
        }

        /// <summary>
        /// Guarded by the base IsBusy flag, so a call made while another load runs returns at once
        /// with no change. For each tab, items comes from the stored raw list when it has entries
        /// or from the network when it is empty; if type is neither "school" nor "ministry", items
        /// stays empty and so does FeedItems.
        /// </summary>
        private async Task LoadRssNews(string type)
        {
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
                    if (SchoolItems == null) { SchoolItems = new List<Models.SchoolAnnouncement>(); }
                    // The line above replaced null, so this is true only for an empty list.
                    if (SchoolItems?.Count <= 0)
                    {
                        try
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                StudentSetting parentSettings = new StudentSetting();
                                parentSettings.userInfo = new UserInfoData();
                                parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                                parentSettings.userInfo.ClassName = "";
                                parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                                parentSettings.userInfo.SiteUrl = "https://Portal.ellatec.edu.kw";
                                parentSettings.userInfo.SubjectName = "";
                                parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                                parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                                parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                                parentSettings.userInfo.userSID = "";
                                parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;

                                Services.SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                                SchoolItems = await ss.GetSchoolAnnouncements();

                                items = new List<RSSFeedItem>();
                                foreach (var item in SchoolItems)
                                {
                                    // Unlike the LoadAllRssNews and refresh paths, only the years
                                    // 2018 and 2017 are removed from PublishDate here.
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
                        catch (Exception ex) { }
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
                    if (MinistryItems == null) { MinistryItems = new List<RSSFeedItem>(); }
                    if (MinistryItems?.Count <= 0)
                    {
                        HttpClient httpClient = new HttpClient();
                        try
                        {
                            feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                            responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);
                            items = MinistryItems;
                        }
                        catch (Exception ex) { }
                        finally { httpClient.Dispose(); }
                    }
                    else
                    {
                        // items is the same list as MinistryItems, so the ItemTemplate written
                        // below also lands on any of these objects already shown in
                        // FeedItemsMinistry.
                        items = MinistryItems;
                    }
                }

                // Rows without an image are left out for both sources; an empty result clears
                // IsThereData.
                FeedItems = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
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
        /// Parses on a pool thread via Task.Run and maps every item element anywhere in the
        /// document to a row. Missing child elements cast to null strings; ItemTemplate is read at
        /// parse time, and IsMoreDetailsVisible starts true, which LoadAllRssNews and the load-more
        /// command reset to false. Malformed XML throws out of the await into the caller's catch.
        /// </summary>
        private async Task<List<RSSFeedItem>> ParseFeed(string rss)
        {
            return await Task.Run(() =>
            {
                XDocument xdoc = XDocument.Parse(rss);

                return xdoc.Descendants("item").Select(item =>
                new RSSFeedItem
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
        /// Takes the text before the first "&lt;br/&gt;", drops everything up to and including the
        /// first single quote, then removes spaces and "'/&gt;". For "&lt;img src='a.jpg'
        /// /&gt;&lt;br/&gt;text" the result is "a.jpg". Without "&lt;br/&gt;", or with a null
        /// description whose Contains call throws into the catch, the image is empty, and such rows
        /// are later dropped by the image filters.
        /// </summary>
        private string GetRssImage(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    string[] arr = input.Split(new string[] { "<br/>" }, StringSplitOptions.None);
                    // With no quote, IndexOf gives -1 and the +1 makes the substring start at 0,
                    // keeping the whole segment.
                    return arr[0].Substring(arr[0].IndexOf("'") + 1).Replace(" ", String.Empty).Replace("'/>", String.Empty);
                }
                else
                    return String.Empty;
            }
            catch (Exception ex)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the segment between the first and second "&lt;br/&gt;", so any text after a
        /// second break is dropped; without a break the whole input is returned, and a null input
        /// yields an empty string through the catch.
        /// </summary>
        private string GetRssDescr(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    string[] arr = input.Split(new string[] { "<br/>" }, StringSplitOptions.None);
                    return arr[1];
                }
                else
                    return input;
            }
            catch (Exception ex)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Receives the pubDate XElement itself; its ToString includes the element tags, which this
        /// line strips to leave the date text.
        /// </summary>
        private string GetFormatedDate(object input)
        {
            input = input.ToString().Replace("</pubDate>", String.Empty).Replace("<pubDate>", String.Empty);
            try
            {
                DateTime dt = (DateTime)input;
                return dt.ToString("dd-MM-yyyy");
            }
            catch (Exception ex)
            {
                // Fallback removes a fixed midnight-GMT suffix for two years only, so "Mon, 05 Mar
                // 2018 00:00:00 GMT" becomes "Mon, 05 Mar "; other dates are returned unchanged.
                return ((string)input).Replace("2018 00:00:00 GMT", String.Empty).Replace("2019 00:00:00 GMT", String.Empty);
            }
        }


        DelegateCommand<object> _LoadMoreItemsCommand;
        public DelegateCommand<object> LoadMoreItemsCommand =>
            _LoadMoreItemsCommand ?? (_LoadMoreItemsCommand = new DelegateCommand<object>(ExecuteLoadMoreItemsCommand, CanExecuteLoadMoreItemsCommand));

        /// <summary>
        /// Returns false for every argument, so a bound control reports the command as not
        /// executable.
        /// </summary>
        private bool CanExecuteLoadMoreItemsCommand(object arg)
        {
            return false;
        }

        /// <summary>
        /// Downloads and parses the whole feed again, replaces MinistryItems, then appends items at
        /// positions index+1 to index+5. The counter i counts every parsed item, including ones
        /// without an image, while index is the number of rows already shown; with 20 rows shown,
        /// items 21 to 25 are checked and only those with an image are added.
        /// </summary>
        async void ExecuteLoadMoreItemsCommand(object obj)
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                try
                {
                    IsLoadingMore = true;
                    int index = FeedItemsMinistry.Count + 0;
                    string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                    string responseString = await httpClient.GetStringAsync(feed);
                    MinistryItems = await ParseFeed(responseString);

                    int i = 0;
                    foreach (var item in MinistryItems)
                    {
                        i++;
                        if (i > index && i <= index + 5)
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
                catch (Exception ex) { IsLoadingMore = false; }
                finally { httpClient.Dispose(); }
                IsLoadingMore = false;
            }
            catch (Exception ex) { IsLoadingMore = false; }
        }

        bool _IsSchoolRefreshing;
        public bool IsSchoolRefreshing
        {
            get { return _IsSchoolRefreshing; }
            set { SetProperty(ref _IsSchoolRefreshing, value); }
        }

        DelegateCommand _RefreshSchoolNewsCmd;
        public DelegateCommand RefreshSchoolNewsCmd =>
            _RefreshSchoolNewsCmd ?? (_RefreshSchoolNewsCmd = new DelegateCommand(ExecuteRefreshSchoolNewsCmd));

        /// <summary>
        /// Unlike LoadAllRssNews, this skips the cache read and always asks the school service when
        /// online, then overwrites the cache entry for the selected student. Offline,
        /// FeedItemsSchool keeps its current rows.
        /// </summary>
        async void ExecuteRefreshSchoolNewsCmd()
        {
            try
            {
                // IsSchoolRefreshing is cleared both after the normal path and in the catch, so a
                // failed fetch does not leave it set.
                IsSchoolRefreshing = true;
                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                if (Utilities.DoIHaveInternet())
                {
                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://Portal.ellatec.edu.kw";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;


                    Services.SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    SchoolItems = await ss.GetSchoolAnnouncements();

                    FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>();
                    foreach (var item in SchoolItems)
                    {
                        {
                            // Rows are built the same way as in LoadAllRssNews, with the years
                            // 2013 to 2020 stripped from PublishDate.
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

                    await cache.InsertObject("SchoolNews" + MasterVM.SelectedStudnet.Student_Civil_ID, FeedItemsSchool);
                    await cache.Flush();
                }
                IsSchoolRefreshing = false;
            }
            catch (Exception ex)
            {
                IsSchoolRefreshing = false;
            }
            // Runs after the try/catch, so IsThereDataSchool follows the row count even when the
            // refresh failed.
            if (FeedItemsSchool == null) { FeedItemsSchool = new System.Collections.ObjectModel.ObservableCollection<RSSFeedItem>(); }
            if (FeedItemsSchool?.Count > 0) IsThereDataSchool = true; else IsThereDataSchool = false;

        }

    }
}

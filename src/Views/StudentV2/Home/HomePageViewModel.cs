/*
 * Drives the student home page, which shows news from two sources: an RSS feed parsed from XML,
 * and school announcements fetched through a school service and cached per user. Construction
 * starts an asynchronous load that fills the ministry and school collections one after the other.
 * Each load has its own busy flag and then sets a has-data flag for the view. Every item becomes
 * an RSSFeedItem, whose ItemTemplate string lets a template selector switch each row between a
 * compact and an expanded layout. Tab, expand, collapse, refresh and link commands then rebuild
 * these collections or change them in place.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace MELVILIN.Views.StudentV2.Home
{
    /// <summary>
    /// Relies on the base class for MasterVM, which supplies the student settings used for the
    /// cache key and the school service. The base class also supplies the IsBusy and IsThereData
    /// flags that LoadRssNews uses.
    /// </summary>
    public class HomePageViewModel : StudentViewModelBase
    {


        #region ItemSource


        private string _Title;
        private bool _IsBusySchool;
        private bool _IsLoadingMore;
        private bool _IsBusyMinistry;
        private bool _IsThereDataSchool;
        private bool _IsThereDataMinistry;

        private DelegateCommand _ChangeListDisplayCmd;
        private DelegateCommand<string> _CollapseNewsMinistryCommand;
        private DelegateCommand<string> _ExpandNewsMinistryCommand;
        private DelegateCommand<string> _CollapseNewsSchoolCommand;
        private DelegateCommand<string> _ExpandNewsSchoolCommand;
        private DelegateCommand<string> _ExpandNewsCommand;
        private DelegateCommand<string> _CollapseNewsCommand;
        private DelegateCommand<string> _OpenExternalLinkCmd;
        private DelegateCommand _AdvSchoolCmd;
        private DelegateCommand _AdvMinistryCmd;

        private bool _IsAdvSchoolVisible;
        private bool _IsAdvMinistryVisible;
        private ObservableCollection<RSSFeedItem> _FeedItems;
        private ObservableCollection<RSSFeedItem> _FeedItemsMinistry;
        private ObservableCollection<RSSFeedItem> _FeedItemsSchool;

        private RSSFeedItem _SelectedFeedItem;
        /// <summary>
        /// Page-wide layout choice, Template1 or Template3. It is copied onto each item as the item
        /// is loaded, so new rows follow the current display mode.
        /// </summary>
        private string _ItemTemplate;

        /// <summary>
        /// Raw announcements from the last network fetch. This list stays empty when school news
        /// came from the cache, so the first school tab load after that fetches again.
        /// </summary>
        private List<SchoolAnnouncement> SchoolItems;
        /// <summary>
        /// The whole parsed feed, unfiltered. FeedItemsMinistry holds only the displayed subset of
        /// it that has images.
        /// </summary>
        private List<RSSFeedItem> MinistryItems;
        private DelegateCommand<object> _LoadMoreItemsCommand;

        #endregion

        public HomePageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns before any news arrives. The
            // view first sees empty collections and cleared flags, then the filled ones as
            // property changes are raised.
            InitiatePage();
        }

        public string Title
        {
            get { return _Title; }
            set { SetProperty(ref _Title, value); }
        }

        private async void InitiatePage()
        {
            Title = "Main Page";
            // The page starts in the compact layout, with the ministry section shown rather than
            // the school one.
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

            // These start as empty lists rather than null, so the Count checks in LoadRssNews see
            // zero and trigger a fetch.
            SchoolItems = new List<SchoolAnnouncement>();
            MinistryItems = new List<RSSFeedItem>();

            FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();

            await LoadAllRssNews();
        }

        public bool IsBusySchool
        {
            get { return _IsBusySchool; }
            set { SetProperty(ref _IsBusySchool, value); }
        }

        public bool IsLoadingMore
        {
            get { return _IsLoadingMore; }
            set { SetProperty(ref _IsLoadingMore, value); }
        }

        public bool IsBusyMinistry
        {
            get { return _IsBusyMinistry; }
            set { SetProperty(ref _IsBusyMinistry, value); }
        }

        public bool IsThereDataSchool
        {
            get { return _IsThereDataSchool; }
            set { SetProperty(ref _IsThereDataSchool, value); }
        }

        public bool IsThereDataMinistry
        {
            get { return _IsThereDataMinistry; }
            set { SetProperty(ref _IsThereDataMinistry, value); }
        }

        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Toggles only between Template1 and Template3; any other value, such as Template2, is
        /// left unchanged. The visible tab is then reloaded, because LoadRssNews stamps the current
        /// ItemTemplate onto every item it adds to FeedItems.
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

        public DelegateCommand<string> CollapseNewsMinistryCommand =>
            _CollapseNewsMinistryCommand ?? (_CollapseNewsMinistryCommand = new DelegateCommand<string>(ExecuteCollapseNewsMinistryCommand));

        /// <summary>
        /// Searches the displayed list, not MinistryItems, and stops at the first exact title
        /// match. Later items sharing that title keep their layout.
        /// </summary>
        void ExecuteCollapseNewsMinistryCommand(string title)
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

        public DelegateCommand<string> ExpandNewsMinistryCommand =>
            _ExpandNewsMinistryCommand ?? (_ExpandNewsMinistryCommand = new DelegateCommand<string>(ExecuteExpandNewsMinistryCommand));

        /// <summary>
        /// Rebuilds the displayed ministry list from the whole feed as an accordion: the tapped
        /// item's details flip, and every other item with an image is closed and given the page
        /// template. Example: with A open, tapping B leaves B open and A closed, and tapping B
        /// again closes it. Unlike the startup load, there is no 20-item cap here, so the list can
        /// grow to every image item in the feed.
        /// </summary>
        void ExecuteExpandNewsMinistryCommand(string title)
        {
            FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();
            foreach (RSSFeedItem item in MinistryItems)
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

        public DelegateCommand<string> CollapseNewsSchoolCommand =>
            _CollapseNewsSchoolCommand ?? (_CollapseNewsSchoolCommand = new DelegateCommand<string>(ExecuteCollapseNewsSchoolCommand));

        /// <summary>
        /// Uses the same first-match rule as the ministry collapse, applied to the school list.
        /// </summary>
        void ExecuteCollapseNewsSchoolCommand(string title)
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

        public DelegateCommand<string> ExpandNewsSchoolCommand =>
            _ExpandNewsSchoolCommand ?? (_ExpandNewsSchoolCommand = new DelegateCommand<string>(ExecuteExpandNewsSchoolCommand));

        /// <summary>
        /// Only swaps the matched row's layout to Template1. Unlike the ministry expand, it does
        /// not touch IsMoreDetailsVisible or rebuild the list.
        /// </summary>
        void ExecuteExpandNewsSchoolCommand(string title)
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


        public DelegateCommand<string> ExpandNewsCommand =>
            _ExpandNewsCommand ?? (_ExpandNewsCommand = new DelegateCommand<string>(ExecuteExpandNewsCommand));

        /// <summary>
        /// FeedItems is the list built by LoadRssNews. This command and CollapseNewsCommand switch
        /// a single row between Template1 and Template3 by the first exact title match.
        /// </summary>
        void ExecuteExpandNewsCommand(string title)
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

        public DelegateCommand<string> CollapseNewsCommand =>
            _CollapseNewsCommand ?? (_CollapseNewsCommand = new DelegateCommand<string>(ExecuteCollapseNewsCommand));

        void ExecuteCollapseNewsCommand(string title)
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

        public DelegateCommand<string> OpenExternalLinkCmd =>
            _OpenExternalLinkCmd ?? (_OpenExternalLinkCmd = new DelegateCommand<string>(ExecuteOpenExternalLinkCmd));

        /// <summary>
        /// Only links longer than 67 characters are opened. The link is cut just after the first
        /// "2018". If that text is absent, the whole link is opened.
        /// </summary>
        async void ExecuteOpenExternalLinkCmd(string link)
        {
            if (link.Length > 67)
            {
                int yearIndex = link.IndexOf("2018");
                // The index is increased by 4 to keep the four matched characters. Example: if the
                // match starts at index 50, Substring(0, 54) ends right after it.
                string nlink = yearIndex >= 0 ? link.Substring(0, yearIndex + 4) : link;
                Xamarin.Forms.Device.OpenUri(new Uri(nlink));
            }
            
        }

        public DelegateCommand AdvSchoolCmd =>
            _AdvSchoolCmd ?? (_AdvSchoolCmd = new DelegateCommand(ExecuteAdvSchoolCmd));

        /// <summary>
        /// Both tab commands go through LoadRssNews, which also sets IsAdvSchoolVisible and
        /// IsAdvMinistryVisible so only one tab is marked active.
        /// </summary>
        async void ExecuteAdvSchoolCmd()
        {
            await LoadRssNews("school");
        }

        public DelegateCommand AdvMinistryCmd =>
            _AdvMinistryCmd ?? (_AdvMinistryCmd = new DelegateCommand(ExecuteAdvMinistryCmd));

        async void ExecuteAdvMinistryCmd()
        {
            await LoadRssNews("ministry");
        }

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

        public ObservableCollection<RSSFeedItem> FeedItems
        {
            get { return _FeedItems; }
            set { SetProperty(ref _FeedItems, value); }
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

        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }


        /// <summary>
        /// Loads both sections at startup, ministry first, awaiting it before school. Each section
        /// checks and sets its own busy flag, so a call made while a section is loading skips that
        /// section instead of loading it twice. Errors are swallowed per section and show only
        /// through the has-data flags.
        /// </summary>
        private async Task LoadAllRssNews()
        {
            if (!IsBusyMinistry)
            {
                IsBusyMinistry = true;
                // When offline, the ministry list keeps its previous contents (empty at startup),
                // and only the has-data flag is recomputed.
                if (Utilities.DoIHaveInternet())
                {
                    var httpClient = new HttpClient();
                    try
                    {
                        string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                        string responseString = await httpClient.GetStringAsync(feed);
                        MinistryItems = await ParseFeed(responseString);

                        // The collection is replaced rather than cleared, so an exception in the
                        // loop below leaves whatever items were already added.
                        FeedItemsMinistry = new ObservableCollection<RSSFeedItem>();

                        foreach (RSSFeedItem item in MinistryItems)
                        {
                            // Items without an image are skipped, and the cap counts kept items,
                            // not feed entries. Example: if every third entry lacks an image, the
                            // 20th kept item is entry 29.
                            if(!string.IsNullOrEmpty(item.Image))
                            {
                                item.ItemTemplate = ItemTemplate;
                                // ParseFeed marks every item with details visible; this resets
                                // that, so each row starts closed.
                                item.IsMoreDetailsVisible = false;
                                FeedItemsMinistry.Add(item);
                                if (FeedItemsMinistry.Count == 20)
                                    break;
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
                // The flag follows the list contents, so a failed fetch that left some items in
                // place still reports data.
                if (FeedItemsMinistry?.Count > 0)
                    IsThereDataMinistry = true;
                else
                    IsThereDataMinistry = false;

                IsBusyMinistry = false;
            }

            if (!IsBusySchool)
            {
                IsBusySchool = true;

                if (FeedItemsSchool == null)
                {
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }

                try
                {
                    // The cache is keyed by the user's login name, so different students on one
                    // device keep separate school news.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                    // A cache hit skips the network entirely; the cached items stay until
                    // RefreshSchoolNewsCmd overwrites them. Cached items keep the ItemTemplate
                    // they had when stored, not the current page layout.
                    var cacheItems = await cache.GetObject<ObservableCollection<RSSFeedItem>>("SchoolNews");

                    if (cacheItems != null) { 
                        FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                        foreach (var item in cacheItems)
                        {
                            FeedItemsSchool.Add(item);
                        }
                    }
                    else
                    {
                        // With no cache entry and no connection, the school list stays empty and
                        // the has-data flag ends false.
                        if (Utilities.DoIHaveInternet())
                        {
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            SchoolItems = await ss.GetSchoolAnnouncements();
                            
                            FeedItemsSchool = new ObservableCollection<RSSFeedItem>();

                            foreach (SchoolAnnouncement item in SchoolItems)
                            {
                                // Each announcement becomes a feed item with HTML stripped from
                                // its text and an empty link. Every year literal in the chain is
                                // removed from the modified date wherever it appears, leaving the
                                // rest of the string, separators included.
                                FeedItemsSchool.Add(new RSSFeedItem()
                                {
                                    Description = Utilities.StripHTML(item.Description),
                                    Image = item.NewsImage,
                                    ItemTemplate = ItemTemplate,
                                    Link = "",
                                    PublishDate = item.Modified.Replace("2013","").Replace("2014", "").Replace("2015", "").Replace("2016", "").Replace("2018", "").Replace("2017", "").Replace("2019", "").Replace("2020", ""),
                                    Title = item.Title,
                                    IsMoreDetailsVisible = false
                                });
                            }

                            // The converted items are cached, not the raw announcements. Flush is
                            // awaited before the busy flag is cleared.
                            await cache.InsertObject("SchoolNews", FeedItemsSchool);
                            await cache.Flush();
                        }

                    }
                }
                catch (Exception ex)
                {
                    var x = ex;
                    IsThereDataSchool = false;
                }
                if (FeedItemsSchool == null)
                {
                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
                }
                if (FeedItemsSchool?.Count > 0)
                    IsThereDataSchool = true;
                else
                    IsThereDataSchool = false;

                IsBusySchool = false;
            }
        }


        /// <summary>
        /// Fills FeedItems for the chosen tab, "school" or "ministry". It reuses SchoolItems or
        /// MinistryItems when they hold anything and fetches only when they are empty. Any other
        /// type string leaves items empty, so FeedItems is cleared and IsThereData becomes false.
        /// The inherited IsBusy flag makes a tab tap during a load do nothing.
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

                    if (SchoolItems == null)
                    {
                        SchoolItems = new List<SchoolAnnouncement>();
                    }

                    // An empty list is the only case that fetches. Once filled, the list is reused
                    // until RefreshSchoolNewsCmd replaces it.
                    if (SchoolItems?.Count <= 0)
                    {
                        try
                        {
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                SchoolItems = await ss.GetSchoolAnnouncements();

                                items = new List<RSSFeedItem>();

                                foreach (SchoolAnnouncement item in SchoolItems)
                                {
                                    // This path removes only two of the year literals from the
                                    // date, so the same announcement can show a different date
                                    // string here than in FeedItemsSchool.
                                    items.Add(new RSSFeedItem()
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

                        foreach (SchoolAnnouncement item in SchoolItems)
                        {
                            items.Add(new RSSFeedItem()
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

                    // The feed is parsed in full here, with no image filter or 20-item cap.
                    // Filtering happens in the loop that fills FeedItems.
                    if (MinistryItems?.Count <= 0)
                    {
                        var httpClient = new HttpClient();
                        try
                        {
                            feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                            responseString = await httpClient.GetStringAsync(feed);
                            MinistryItems = await ParseFeed(responseString);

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

                // Only items with an image reach FeedItems, each given the current page template.
                // So school announcements without a NewsImage are dropped here, even though
                // FeedItemsSchool keeps them.
                FeedItems = new ObservableCollection<RSSFeedItem>();

                foreach (RSSFeedItem item in items)
                {
                    if (!string.IsNullOrEmpty(item.Image))
                    {
                        item.ItemTemplate = ItemTemplate;
                        FeedItems.Add(item);
                    }
                }

                if (FeedItems?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;

                IsBusy = false;
            }
        }

        /// <summary>
        /// Parses the RSS XML on a thread-pool thread and maps every item element to a feed item,
        /// splitting the description into image and text and formatting pubDate. Malformed XML
        /// makes XDocument.Parse throw, and the exception reaches the caller's catch. Missing title
        /// or link elements become null through the explicit string casts rather than throwing.
        /// </summary>
        private async Task<List<RSSFeedItem>> ParseFeed(string rss)
        {

            return await Task.Run(() =>
            {
                XDocument doc = XDocument.Parse(rss);

                return doc.Descendants("item").Select(item => new RSSFeedItem()
                {
                    Title = (string)item.Element("title"),
                    Description = GetRssDescr((string)item.Element("description")),
                    Image = GetRssImage((string)item.Element("description")),
                    Link = (string)item.Element("link"),
                    PublishDate = GetFormatedDate(item.Element("pubDate")),
                    ItemTemplate = ItemTemplate,
                    IsMoreDetailsVisible = true
                })
                .ToList();
            });
        }

        /// <summary>
        /// Takes the text before the first &lt;br/&gt;, drops everything up to and including its
        /// first single quote, then removes spaces and the closing quote-slash-bracket. Example:
        /// "&lt;img src='a.jpg' /&gt;&lt;br/&gt;News" gives "a.jpg' /&gt;", then "a.jpg'/&gt;",
        /// then "a.jpg". Without &lt;br/&gt;, or with null input through the catch, the result is
        /// empty, and the item is later left out of the displayed lists.
        /// </summary>
        private string GetRssImage(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    string[] temp = input.Split(new string[] { "<br/>" }, StringSplitOptions.None);
                    return temp[0].Substring(temp[0].IndexOf("'") + 1).Replace(" ", string.Empty).Replace("'/>", string.Empty);
                }
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns only the segment between the first and second &lt;br/&gt;; for example,
        /// "&lt;img/&gt;&lt;br/&gt;Body&lt;br/&gt;More" gives "Body". Without &lt;br/&gt; the whole
        /// description is returned, and null input returns an empty string through the catch.
        /// </summary>
        private string GetRssDescr(string input)
        {
            try
            {
                if (input.Contains("<br/>"))
                {
                    string[] temp = input.Split(new string[] { "<br/>" }, StringSplitOptions.None);
                    return temp[1];
                }
                else
                    return input;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// An XElement's ToString yields its markup, so the pubDate tags are stripped first. The
        /// rest is then tried as a date in dd-MM-yyyy form. When that conversion throws, the raw
        /// text is returned with the midnight GMT time and year removed, for two specific year
        /// literals.
        /// </summary>
        private string GetFormatedDate(object input)
        {
            input = input.ToString().Replace("</pubDate>", string.Empty).Replace("<pubDate>", string.Empty);
            try
            {
                DateTime dt = (DateTime)input;
                return dt.ToString("dd-MM-yyyy");
            }
            catch (Exception ex)
            {
                return ((string)input).Replace("2018 00:00:00 GMT", string.Empty).Replace("2019 00:00:00 GMT", string.Empty);
            }
        }

        public DelegateCommand<object> LoadMoreItemsCommand
        {
            get
            {
                return _LoadMoreItemsCommand ?? (_LoadMoreItemsCommand = new DelegateCommand<object>(ExecuteLoadMoreItemsCommand, CanExecuteLoadMoreItemsCommand));
            }
        }

        /// <summary>
        /// Returning false makes Prism report the command as not executable, so bound list controls
        /// do not invoke ExecuteLoadMoreItemsCommand.
        /// </summary>
        private bool CanExecuteLoadMoreItemsCommand(object arg)
        {
            // load more not available anymore for now
            return false;
        }

        /// <summary>
        /// Appends up to five more feed entries after those already shown, fetching and parsing the
        /// whole feed again each time. Positions are counted over all entries, including those
        /// without images, so fewer than five may be added. Example: with 20 shown, entries 21 to
        /// 25 are checked, and only those with an image are appended. IsLoadingMore is cleared on
        /// every path out.
        /// </summary>
        private async void ExecuteLoadMoreItemsCommand(object obj)
        {
            try
            {
                var httpClient = new HttpClient();
                try
                {

                    IsLoadingMore = true;
                    int index = FeedItemsMinistry.Count;
                    string feed = Utilities.ServerAddress("http://www.alanba.com.kw/rss/education/");
                    string responseString = await httpClient.GetStringAsync(feed);
                    MinistryItems = await ParseFeed(responseString);

                    int count = 0;
                    foreach (RSSFeedItem item in MinistryItems)
                    {
                        count++;

                        if (count > index && count <= (index + 5))
                        {
                            if(!string.IsNullOrEmpty(item.Image))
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
            catch (Exception ex)
            {
                IsLoadingMore = false;
            }
        }

        #region Refresh
        private bool _IsSchoolRefreshing;
        private DelegateCommand _RefreshSchoolNewsCmd;

        public bool IsSchoolRefreshing
        {
            get { return _IsSchoolRefreshing; }
            set { SetProperty(ref _IsSchoolRefreshing, value); }
        }

        public DelegateCommand RefreshSchoolNewsCmd =>
            _RefreshSchoolNewsCmd ?? (_RefreshSchoolNewsCmd = new DelegateCommand(ExecuteRefreshSchoolNewsCmd));

        /// <summary>
        /// Pull-to-refresh for school news: skips the cache, fetches announcements again, rebuilds
        /// FeedItemsSchool and overwrites the cached copy. When offline, the current list and cache
        /// are left as they are. IsSchoolRefreshing is cleared both on success and in the catch, so
        /// the indicator stops either way.
        /// </summary>
        async void ExecuteRefreshSchoolNewsCmd()
        {
            try
            {
                IsSchoolRefreshing = true;

                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    SchoolItems = await ss.GetSchoolAnnouncements();

                    FeedItemsSchool = new ObservableCollection<RSSFeedItem>();

                    foreach (SchoolAnnouncement item in SchoolItems)
                    {
                        FeedItemsSchool.Add(new RSSFeedItem()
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

                    await cache.InsertObject("SchoolNews", FeedItemsSchool);
                    await cache.Flush();
                }

                IsSchoolRefreshing = false;

            }
            catch
            {
                IsSchoolRefreshing = false;
            }

            // The has-data flag is recomputed after either outcome, so it reflects whatever list
            // is now in place, including one kept from before a failed refresh.
            if (FeedItemsSchool == null)
            {
                FeedItemsSchool = new ObservableCollection<RSSFeedItem>();
            }
            if (FeedItemsSchool?.Count > 0)
                IsThereDataSchool = true;
            else
                IsThereDataSchool = false;
        }

        #endregion
    }
}

/*
 * Backs a parent's notifications page. It loads the selected student's notifications from the
 * school service when online, or from a cache scoped to the user's login when offline, and exposes
 * them as a bindable collection. Both loading and pull-to-refresh give each item the current
 * template name and a background colour based on its read state, then store the list under a key
 * built from the student's civil ID. Tapping a notification of type "1" or "3" marks it read on
 * the server, updates the shared unread count and badge colour on the master view model, and
 * navigates to the matching page. The constructor starts the first load, which needs the
 * collections to exist first.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Refit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using MELVILIN.InfraStructure.V2;

namespace MELVILIN.Views.Parent.NotifacationsParent
{
    /// <summary>
    /// Shares state with the master view model passed to the constructor: the selected student, the
    /// student settings with login info, and the navigation command.
    /// </summary>
    public class NotificationsParentPageViewModel : ParentViewModelBase
    {
        #region Fields
        //pageItemType
        string _ItemTemplate;
        //pageItemData
        IEnumerable<Notificationslist> NotificationslistData;

        //Commands
        DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// Created lazily by NavigateCmdnotifications; the command parameter is the tapped
        /// notification.
        /// </summary>
        DelegateCommand<Notificationslist> _NavigateCmdnotification;
        bool _IsRefreshing;
        //var
        SiteLinkObjectNotification NotificationItemlinkObject = new SiteLinkObjectNotification();
        /// <summary>
        /// Public field. The tap handler replaces it with a new SchoolServices on each handled tap,
        /// while loading and refresh each use a local service from SchoolServiceFactory.
        /// </summary>
        public SchoolServices ss = new SchoolServices();
        #endregion
        #region ctor.
        public NotificationsParentPageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM) {
            // InitiatePage is async void, so the constructor returns before the first load
            // finishes. Until then the view sees an empty list with IsThereData false.
            InitiatePage();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Intiation method
        /// </summary>
        private async void InitiatePage() {
            Title = "NotificationsParentPageViewModel";
            IsThereData = false;
            IsRefreshing = false;
            ItemTemplate = "Template1"; //initial template
            // The collection must exist before LoadData runs, because LoadData reads its Count
            // first. Being empty also makes LoadData fetch.
            Notificationslist = new ObservableCollection<Notificationslist>();
            NotificationslistData = new List<Notificationslist>();
            await LoadData();
        }
        #endregion
        #region Properties
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        async void ExecuteChangeListDispayCmd()
        {

            // Cycles Template1, Template2, Template3, then back to Template1; any other value is
            // left as is. LoadData afterwards only refetches when the list is empty, so items
            // already shown keep the template they were given at load time.
            if (ItemTemplate == "Template1") { ItemTemplate = "Template2"; }
            else if (ItemTemplate == "Template2") { ItemTemplate = "Template3"; }
            else if (ItemTemplate == "Template3") { ItemTemplate = "Template1"; }
            //here I should reload list
            await LoadData();
        }
        /// <summary>
        /// Notification items shown on the page.
        /// </summary>
        ObservableCollection<Notificationslist> _Notificationslist;
        public ObservableCollection<Notificationslist> Notificationslist { get { return _Notificationslist; } set { SetProperty(ref _Notificationslist, value); } }

        /// <summary>
        /// To get items data 
        /// </summary>
        async System.Threading.Tasks.Task LoadData()
        {
            // IsBusy stops loads from overlapping. A call made while another load runs returns at
            // once without touching the list or IsThereData.
            if (!IsBusy)
            {
                IsBusy = true;
                // The cache is read and the service called only when the list is empty; otherwise
                // only IsThereData is recomputed below.
                if (!(Notificationslist.Count > 0))
                {
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        // Offline the cached list is shown; it is a separate key per student civil
                        // ID inside the per-login cache.
                        ObservableCollection<Notificationslist> cacheItems = await cache.GetObject<ObservableCollection<Notificationslist>>($"NotifacationsParent{MasterVM.SelectedStudnet.Student_Civil_ID}");
                        // The cached value is read before the connectivity check but is used only
                        // when offline and not null. Offline with nothing cached leaves the list
                        // empty.
                        if (Utilities.DoIHaveInternet())
                        {
                            // This local service shadows the public ss field for the rest of the
                            // block.
                            SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            NotificationslistData = await ss.GetStudentNotification(MasterVM.SelectedStudnet);

                            // A new collection is assigned rather than cleared; the property's
                            // change notification has the view pick it up.
                            Notificationslist = new ObservableCollection<Notificationslist>();
                            foreach (var item in NotificationslistData)
                            {
                                item.ItemTemplate = ItemTemplate; //item(s) data bind.
                                // Unread items are drawn darker than read ones; refresh colours
                                // them the same way.
                                if (!item.IsRead)
                                {
                                    item.color = "LightGray";
                                }
                                else
                                {
                                    item.color = "#f5f5f5";
                                }
                                Notificationslist.Add(item);
                            }
                        }
                        else if (cacheItems != null)
                            Notificationslist = cacheItems;
                        // A non-empty list is written back and flushed, whether it came from the
                        // service or from the cache while offline.
                        if (Notificationslist.Count > 0)
                        {
                            await cache.InsertObject($"NotifacationsParent{MasterVM.SelectedStudnet.Student_Civil_ID}", Notificationslist);
                            await cache.Flush();
                        }

                        // An empty result removes the student's entry, so an old list is not shown
                        // offline later.
                        if (!(Notificationslist.Count > 0))
                        {
                            await cache.RemoveObject($"NotifacationsParent{MasterVM.SelectedStudnet.Student_Civil_ID}");
                            await cache.Flush();
                        }
                    }
                    catch (System.Exception)
                    {
                        // Any failure while reading, fetching or writing drops the student's cache
                        // entry. The list keeps whatever was assigned before the failure, which
                        // may be a partly filled new collection.
                        await cache.RemoveObject($"NotifacationsParent{MasterVM.SelectedStudnet.Student_Civil_ID}");
                        await cache.Flush();
                    }
                }
                // Guards the bindable property so the Count checks here and in later calls never
                // meet null.
                if (Notificationslist == null)
                    Notificationslist = new ObservableCollection<Notificationslist>();

                // IsThereData is true only when at least one item is shown.
                if (Notificationslist?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;
                // IsBusy is cleared only at the end of the guarded block, so the next call can
                // load again.
                IsBusy = false;
            }
        }

        public DelegateCommand<Notificationslist> NavigateCmdnotifications => _NavigateCmdnotification ?? (_NavigateCmdnotification = new DelegateCommand<Notificationslist>(ExecuteNavigateCmdnotification));

        /// <summary>
        /// Only notification types "1" and "3" are handled; any other type does nothing. Both
        /// branches copy the item's date, title, type and ID, the trimmed student civil ID, and the
        /// user's site, link and login details into the link object sent to the server.
        /// </summary>
        async void ExecuteNavigateCmdnotification(Notificationslist notificationItem)
        {
            //here If it the notificaiton type is 1 thenthere is a post about behaviour 
            if (notificationItem.NotificationType == "1")
            {
                // A new SchoolServices is built here rather than taken from the factory used for
                // loading.
                ss = new SchoolServices();
                NotificationItemlinkObject = new SiteLinkObjectNotification();
                NotificationItemlinkObject.NoftificationDate = notificationItem.NoftificationDate;
                NotificationItemlinkObject.NotificationTitle = notificationItem.NotificationTitle;
                NotificationItemlinkObject.NotificationType = notificationItem.NotificationType;
                NotificationItemlinkObject.ID = notificationItem.ID;
                NotificationItemlinkObject.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString().Trim();
                NotificationItemlinkObject.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                NotificationItemlinkObject.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                NotificationItemlinkObject.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                NotificationItemlinkObject.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                NotificationItemlinkObject.Userrole = MasterVM.studentSetting.userInfo.UserRole;
                try
                {
                    await ss.SetParentNotificationRead(NotificationItemlinkObject);
                    // The server's new unread count replaces the shared count on the master's
                    // student settings.
                    MasterVM.studentSetting.NotificationCount = await ss.GetParentNotificationNewCount(MasterVM.SelectedStudnet);
                }
                catch (Exception ex)
                {
                    // On failure the exception message is shown in an alert and the method
                    // returns, so the badge colour and navigation stay as they were.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    return;
                }
                // The badge turns red whenever the count string is non-empty and not "0". For
                // example, "2" gives red, while null, "" or "0" give white.
                if (MasterVM.studentSetting.NotificationCount != null && MasterVM.studentSetting.NotificationCount!="" && MasterVM.studentSetting.NotificationCount != "0")
                {
                    MasterVM.studentSetting.NotificationColor = "red";
                  }
                else
                {
                    MasterVM.studentSetting.NotificationColor = "white";
                }
                // Navigation happens after the awaits, so a slow service delays the page change,
                // and a failing call shows the error and skips it.
                MasterVM.NavigateCmd.Execute("BehaviourReportPage");
            }
            //here if it the post type is 3 it is about certificates
            else if(notificationItem.NotificationType == "3")
            {
                // Same steps as type "1"; only the target page differs.
                ss = new SchoolServices();
                NotificationItemlinkObject = new SiteLinkObjectNotification();
                NotificationItemlinkObject.NoftificationDate = notificationItem.NoftificationDate;
                NotificationItemlinkObject.NotificationTitle = notificationItem.NotificationTitle;
                NotificationItemlinkObject.NotificationType = notificationItem.NotificationType;
                NotificationItemlinkObject.ID = notificationItem.ID;
                NotificationItemlinkObject.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString().Trim();
                NotificationItemlinkObject.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                NotificationItemlinkObject.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                NotificationItemlinkObject.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                NotificationItemlinkObject.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                NotificationItemlinkObject.Userrole = MasterVM.studentSetting.userInfo.UserRole;
                try
                {
                    await ss.SetParentNotificationRead(NotificationItemlinkObject);
                    MasterVM.studentSetting.NotificationCount = await ss.GetParentNotificationNewCount(MasterVM.SelectedStudnet);
                }
                catch (Exception ex)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    return;
                }
                if (MasterVM.studentSetting.NotificationCount != null && MasterVM.studentSetting.NotificationCount != "" && MasterVM.studentSetting.NotificationCount != "0")
                {
                    MasterVM.studentSetting.NotificationColor = "red";
                }
                else
                {
                    MasterVM.studentSetting.NotificationColor = "white";
                }
                // Navigates only after marking read and the count update succeed, as in the type
                // "1" branch.
                MasterVM.NavigateCmd.Execute("CertificatePage");
            }
        }
        /// <summary>
        /// Pulltorefresh element Defs.
        /// </summary>
        public bool IsRefreshing {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        /// <summary>
        /// Refrech Items List Via Dtabase Call.
        /// </summary>
        DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        /// <summary>
        /// ExecuteRefreshCmd keeps items upFtodate whenever is called.
        /// </summary>
        async void ExecuteRefresCmd() {

            // Unlike LoadData, refresh ignores IsBusy and refetches whenever online, replacing any
            // list already shown. Offline it leaves the list and cache untouched and only clears
            // the spinner.
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // The selected student's list, as in LoadData, cached under that student's key.
                    NotificationslistData = await ss.GetStudentNotification(MasterVM.SelectedStudnet);

                    Notificationslist = new ObservableCollection<Notificationslist>();
                    foreach (var item in NotificationslistData)
                    {
                        item.ItemTemplate = ItemTemplate; //item(s) data bind.
                        // Same colour rule as LoadData: unread items get LightGray, read items get
                        // #f5f5f5.
                        item.color = !item.IsRead ? "LightGray" : "#f5f5f5";
                        Notificationslist.Add(item);
                    }
                    // The result is cached even when empty, whereas LoadData removes the entry for
                    // an empty list.
                    await cache.InsertObject($"NotifacationsParent{MasterVM.SelectedStudnet.Student_Civil_ID}", Notificationslist);
                    await cache.Flush();
                }
                IsRefreshing = false;
            }
            catch (System.Exception)
            {
                // IsRefreshing is also reset here so the pull-to-refresh indicator stops after a
                // failure; the student's cached entry is then dropped.
                IsRefreshing = false;
                await cache.RemoveObject($"NotifacationsParent{MasterVM.SelectedStudnet.Student_Civil_ID}");
                await cache.Flush();
            }

            // Runs after both success and failure so IsThereData always matches the list being
            // shown.
            if (Notificationslist == null)
            {
                Notificationslist = new ObservableCollection<Notificationslist>();
            }
            if (Notificationslist?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }
        #endregion

    }
}

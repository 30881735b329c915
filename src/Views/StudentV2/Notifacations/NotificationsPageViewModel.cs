/*
 * Fetches a student's notifications from a school service, styles each item for display and keeps
 * a per-user cache of the list in step with what was fetched. The constructor starts a load
 * without awaiting it; LoadData fetches only when the bound collection is empty and no load is
 * running, while the refresh command refetches whenever the device is online. Both paths give each
 * item the current template and a background colour, then write the list to the cache or drop the
 * cache key on failure. Tapping a type "1" or "3" notification marks it read, updates the unread
 * count and badge colour in the master settings, then navigates.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading.Tasks;

namespace MELVILIN.Views.StudentV2.Notifacations
{
    public class NotificationsPageViewModel : StudentViewModelBase
    {
        string _ItemTemplate;
        /// <summary>
        /// Raw result of the last service fetch; the bound collection is rebuilt from it item by
        /// item.
        /// </summary>
        IEnumerable<Notificationslist> NotificationslistData;
        /// <summary>
        /// Replaced by the factory's instance on load and refresh, and by a plain new instance on
        /// each handled tap.
        /// </summary>
        public SchoolServices ss = new SchoolServices();
        DelegateCommand _ChangeListDisplayCmd;
        DelegateCommand<Notificationslist> _NavigateCmdnotification;
        /// <summary>
        /// Rebuilt on every handled tap and sent to the service to mark the notification read and
        /// to fetch the new count.
        /// </summary>
        SiteLinkObjectNotification NotificationItemlinkObject = new SiteLinkObjectNotification();
        bool _IsRefreshing;
        DelegateCommand _RefreshCmd;

        public NotificationsPageViewModel(MasterPageViewModel masterVM)
       : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Runs from the constructor without being awaited, so the page can show before the fetch
        /// ends.
        /// </summary>
        async void InitiatePage()
        {
            Title = "NotificationsPageViewModel";
            IsThereData = false;
            IsRefreshing = false;
            ItemTemplate = "Template1";
            // Must exist before LoadData runs, because LoadData reads its Count with no null
            // check.
            Notificationslist = new ObservableCollection<Notificationslist>();
            NotificationslistData = new List<Notificationslist>();
            await LoadData();
        }
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left as it is.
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
            // LoadData refetches only when the list is empty, so a non-empty list is not rebuilt
            // here.
            await LoadData();
        }
        ObservableCollection<Notificationslist> _Notificationslist;
        public ObservableCollection<Notificationslist> Notificationslist { get => _Notificationslist; set => SetProperty(ref _Notificationslist, value); }
        /// <summary>
        /// The IsBusy guard makes a call that overlaps a running load return at once without
        /// touching the list.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                if (Notificationslist.Count <= 0)
                {                    
                    // The cache is keyed by login name, so each user's saved notifications stay
                    // apart under the same entry key.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        // When offline the list stays empty, so the count check below removes the
                        // cached entry.
                        if (Utilities.DoIHaveInternet())
                        {
                            ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                            NotificationslistData = await ss.GetStudentNotification();
                            // The collection is replaced rather than cleared; the property's
                            // setter tells the list about the new instance.
                            Notificationslist = new ObservableCollection<Notificationslist>();
                            foreach (var item in NotificationslistData)
                            {
                                // Each item carries the template name, so the view can choose its
                                // layout per item.
                                item.ItemTemplate = ItemTemplate;
                                    // Unread items get the darker grey and read items the lighter
                                    // shade; the refresh path below colours them the same way.
                                    if (item.IsRead == false)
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
                        // These two checks cover every count, so exactly one runs: five fetched
                        // items are saved, zero items clear the key.
                        if (Notificationslist.Count > 0)
                        {
                            await cache.InsertObject<ObservableCollection<Notificationslist>>("Notifacations", Notificationslist);
                            await cache.Flush();
                        }
                        if (Notificationslist.Count <= 0)
                        {
                            await cache.RemoveObject("Notifacations");
                            await cache.Flush();
                        }
                    }
                    catch(Exception ex)
                    {
                        // Any failure in the fetch or cache write drops the cached entry; items
                        // already added stay in the list.
                        await cache.RemoveObject("Notifacations");
                        await cache.Flush();
                    }
                }
                if (Notificationslist == null)
                    Notificationslist = new ObservableCollection<Notificationslist>();
              
                // IsThereData follows the final count, whether the fetch succeeded, failed or was
                // skipped.
                if (Notificationslist?.Count > 0)
                    IsThereData = true;
                else
                    IsThereData = false;
                // Cleared only at the end, so a second call during the fetch is ignored.
                IsBusy = false;
            }
        }
        public DelegateCommand<Notificationslist> NavigateCmdnotifications => _NavigateCmdnotification ?? (_NavigateCmdnotification = new DelegateCommand<Notificationslist>(ExecuteNavigateCmdnotification));

        /// <summary>
        /// Only types "1" and "3" are handled; a tap on any other type does nothing.
        /// </summary>
        async void ExecuteNavigateCmdnotification(Notificationslist notificationItem)
        {
            if (notificationItem.NotificationType == "1")
            {

                ss = new SchoolServices();
                NotificationItemlinkObject = new SiteLinkObjectNotification();
                // The service receives the notification's identity together with the signed-in
                // user's credentials from the master settings.
                NotificationItemlinkObject.NoftificationDate = notificationItem.NoftificationDate;
                NotificationItemlinkObject.NotificationTitle = notificationItem.NotificationTitle;
                NotificationItemlinkObject.NotificationType = notificationItem.NotificationType;
                NotificationItemlinkObject.ID = notificationItem.ID;
                NotificationItemlinkObject.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                NotificationItemlinkObject.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                NotificationItemlinkObject.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                NotificationItemlinkObject.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                NotificationItemlinkObject.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                NotificationItemlinkObject.Userrole = MasterVM.studentSetting.userInfo.UserRole;
                try
                {
                    await ss.SetStudentNotificationRead(NotificationItemlinkObject);
                    // The unread count is requested only after the mark-read call returns.
                    MasterVM.studentSetting.NotificationCount = await ss.GetStudentNotificationNewCount(NotificationItemlinkObject);
                }
                catch (Exception ex)
                {
                    // On error the message is shown and the return leaves the badge colour and
                    // count as they were.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                    return;
                }
                // A count of "3" turns the badge red; "0", an empty string or null turns it white.
                if (MasterVM.studentSetting.NotificationCount != null && MasterVM.studentSetting.NotificationCount != "" && MasterVM.studentSetting.NotificationCount != "0")
                {
                    MasterVM.studentSetting.NotificationColor = "red";
                }
                else
                {
                    MasterVM.studentSetting.NotificationColor = "white";
                }

                // Navigation happens only after both service calls finish; if either throws, the
                // error is shown and no page opens.
                MasterVM.NavigateCmd.Execute("BehaviourReportPage");

               
            }
            else if (notificationItem.NotificationType == "3")
            {
               

                // Same steps as type "1"; only the page opened at the end differs.
                ss = new SchoolServices();
                NotificationItemlinkObject = new SiteLinkObjectNotification();
                NotificationItemlinkObject.NoftificationDate = notificationItem.NoftificationDate;
                NotificationItemlinkObject.NotificationTitle = notificationItem.NotificationTitle;
                NotificationItemlinkObject.NotificationType = notificationItem.NotificationType;
                NotificationItemlinkObject.ID = notificationItem.ID;
                NotificationItemlinkObject.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                NotificationItemlinkObject.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                NotificationItemlinkObject.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                NotificationItemlinkObject.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                NotificationItemlinkObject.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                NotificationItemlinkObject.Userrole = MasterVM.studentSetting.userInfo.UserRole;
                try
                {
                    await ss.SetStudentNotificationRead(NotificationItemlinkObject);
                    MasterVM.studentSetting.NotificationCount = await ss.GetStudentNotificationNewCount(NotificationItemlinkObject);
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

                // Reached only when both service calls above succeed.
                MasterVM.NavigateCmd.Execute("CertificatePage");
            }
        }

        /// <summary>
        /// True while a refresh fetch is running and reset on both success and failure.
        /// </summary>
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set
            {

                SetProperty(ref _IsRefreshing, value);
            }
        }
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, refresh has no IsBusy guard and refetches even when the list already
        /// has items.
        /// </summary>
        async void ExecuteRefresCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                // When offline the existing list and cache are left unchanged and only
                // IsRefreshing is reset.
                if (Utilities.DoIHaveInternet())
                {
                    ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    NotificationslistData = await ss.GetStudentNotification();
                    Notificationslist = new ObservableCollection<Notificationslist>();
                    foreach (var item in NotificationslistData)
                    {
                        item.ItemTemplate = ItemTemplate;
                        // Same colouring rule as LoadData: unread items LightGray, read items the
                        // lighter shade.
                        item.color = item.IsRead == false ? "LightGray" : "#f5f5f5";
                        Notificationslist.Add(item);
                    }
                    // The list is saved here even when the fetch returned no items, whereas
                    // LoadData removes the key in that case.
                    await cache.InsertObject<ObservableCollection<Notificationslist>>("Notifacations", Notificationslist);
                    await cache.Flush();
                }
                IsRefreshing = false;
            }
            catch (Exception ex)
            {
                // Reset in the failure path too, so the refreshing state does not stay on after an
                // error.
                IsRefreshing = false;
                await cache.RemoveObject("Notifacations");
                await cache.Flush();
            }
            // Keeps the collection non-null so the count check below and the bound view have a
            // list to read.
            if (Notificationslist == null)
            {
                Notificationslist = new ObservableCollection<Notificationslist>();
            }
            if (Notificationslist?.Count > 0)
                IsThereData = true;
            else
                IsThereData = false;
        }
    }
}

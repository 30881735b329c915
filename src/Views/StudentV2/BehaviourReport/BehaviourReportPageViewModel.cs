/*
 * View model for a student's behaviour report list. On construction it fills BehaviourList from a
 * per-user cache entry keyed "BehaviourReport", or, on a cache miss with a connection, from the
 * school service. The display command cycles ItemTemplate through three template names and reruns
 * the load. Pull-to-refresh always goes to the service when online and rewrites the cache.
 * IsThereData is recalculated after each load or refresh so the view can tell whether any records
 * exist.
 */
using MELVILIN.Views.StudentV2.Master;
using Prism.Navigation;
using MELVILIN.Models;
using MELVILIN.InfraStructure;
using System.Collections.ObjectModel;
using MELVILIN.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using Prism.Commands;

namespace MELVILIN.Views.StudentV2.BehaviourReport
{
    public class BehaviourReportPageViewModel : InfraStructure.V2.StudentViewModelBase
    {
        private string _ItemTemplate;
        /// <summary>
        /// Holds the raw service result; BehaviourList is rebuilt from it item by item.
        /// </summary>
        private IEnumerable<StudentBehavior> BehaviourData;
        private DelegateCommand _ChangeListDisplayCmd;
        private bool _IsRefreshing;
        private DelegateCommand _RefreshCmd;
        public BehaviourReportPageViewModel(MasterPageViewModel masterVM)
            : base(masterVM)
        {
            // InitiatePage is async void and is not awaited, so the constructor returns before any
            // data arrives.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "BehaviourReportPageViewModel";
            IsThereData = false;
            IsRefreshing = false;
            // Template2 is the starting point of the Template1 → Template2 → Template3 → Template1
            // cycle.
            ItemTemplate = "Template2";
            BehaviourList = new ObservableCollection<StudentBehavior>();
            BehaviourData = new List<StudentBehavior>();
            await LoadData();
        }

        #region ItemTemplate
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        #endregion

        #region ChangeListDisplayCmd

        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd =
                           new DelegateCommand(ExecuteChangeListDispayCmd));


        private async void ExecuteChangeListDispayCmd()
        {

            // Any value outside the three known names is left unchanged by this chain.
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

            // Once the list holds items, LoadData skips fetching, so this call only recalculates
            // IsThereData.
            await LoadData();
        }
        #endregion

        ObservableCollection<StudentBehavior> _BehaviourList;
        public ObservableCollection<StudentBehavior> BehaviourList { get => _BehaviourList; set => SetProperty(ref _BehaviourList, value); }

        private async Task LoadData()
        {
            // A call made while another load is running returns at once without touching the list
            // or IsThereData.
            if (IsBusy == false)
            {
                IsBusy = true;
                // A non-empty list is kept as is; only an empty list triggers a cache or service
                // read.
                if (BehaviourList.Count == 0)
                {
                    // The cache is scoped to the logged-in user's login name, so each user has
                    // their own "BehaviourReport" entry.
                    var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        var cacheItems = await cache.GetObject<ObservableCollection<StudentBehavior>>("BehaviourReport");
                        if (cacheItems != null)
                        {
                            BehaviourList = new ObservableCollection<StudentBehavior>();
                            foreach (var item in cacheItems)
                            {
                                BehaviourList.Add(item);
                            }
                            if (BehaviourList.Count > 0)
                            {
                                await cache.InsertObject("BehaviourReport", BehaviourList);
                                await cache.Flush();
                            }

                        }
                        else
                        {
                            // On a cache miss with no connection, the list stays empty.
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                BehaviourData = await ss.GetStudentBehavior();
                                BehaviourList = new ObservableCollection<StudentBehavior>();
                                foreach (var item in BehaviourData)
                                {
                                    BehaviourList.Add(item);
                                }
                            }

                        }
                        // An empty result deletes the cache entry, so an empty cached list cannot
                        // be read on the next load.
                        if (BehaviourList.Count <= 0)
                        {
                            await cache.RemoveObject("BehaviourReport");
                            await cache.Flush();
                        }

                    }
                    catch (Exception)
                    {
                        // Any failure in the cache read or service call drops the cache entry;
                        // BehaviourList keeps whatever it held before.
                        await cache.RemoveObject("BehaviourReport");
                        await cache.Flush();
                    }

                }

                // The null-conditional comparison treats a null list as having no data.
                if (BehaviourList?.Count > 0) IsThereData = true; else IsThereData = false;
                IsBusy = false;
            }
        }
        #region Pull To Refresh
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd =
                            new DelegateCommand(ExecuteRefresCmd));

        /// <summary>
        /// Unlike LoadData, this bypasses the IsBusy guard and the cache read, and replaces the
        /// list whenever a connection exists. When offline, the list is left unchanged and only the
        /// refresh indicator is reset.
        /// </summary>
        private async void ExecuteRefresCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    BehaviourData = await ss.GetStudentBehavior();
                    BehaviourList = new ObservableCollection<StudentBehavior>();
                    foreach (var item in BehaviourData)
                    {
                        BehaviourList.Add(item);
                    }
                    // The fresh list is written to the cache even when it is empty.
                    await cache.InsertObject("BehaviourReport", BehaviourList);
                    await cache.Flush();
                }
                IsRefreshing = false;
            }
            catch (Exception)
            {
                IsRefreshing = false;
                // On failure the cache entry is removed and the indicator is cleared, so the
                // spinner does not stay on.
                await cache.RemoveObject("BehaviourReport");
                await cache.Flush();
            }

            // Guarantees a non-null list for the view after a refresh.
            if (BehaviourList == null)
            {
                BehaviourList = new ObservableCollection<StudentBehavior>();
            }
            if (BehaviourList?.Count > 0) IsThereData = true; else IsThereData = false;
        }
        #endregion
    }
}

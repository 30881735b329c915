/*
 * View model for a student exam calendar page that fills ExamsList from a per-user cache entry
 * named "Exam" or, when that entry is missing and the device is online, from the school service,
 * then caches what it fetched. RefreshCmd skips the cache read and refetches whenever the device
 * is online. IsBusy keeps LoadData from running twice at once, and IsThereData is recomputed after
 * each load or refresh from whether ExamsList has any items. ChangeListDisplayCmd cycles
 * ItemTemplate and then calls LoadData again.
 */
using MELVILIN.Views.StudentV2.Master;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELVILIN.Services;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using Prism.Commands;
using MELVILIN.InfraStructure.V2;

namespace MELVILIN.Views.StudentV2.Exam
{
    public class ExamPageViewModel : StudentViewModelBase
    {
        public ExamPageViewModel(MasterPageViewModel masterVM)
            : base(masterVM)
        {
            // InitiatePage is async void and not awaited, so the constructor returns before
            // loading finishes.
            InitiatePage();
        }

        private async void InitiatePage()
        {

            Title = "ExamPageViewModel";
            IsThereData = false;
            IsBusy = false;
            IsRefreshing = false;
            ItemTemplate = "Template2";
            // ExamsList must exist before LoadData runs, because LoadData reads ExamsList.Count
            // without a null check.
            ExamsList = new ObservableCollection<AllExamCalendar>();
            ExamsData = new List<AllExamCalendar>();
            await LoadData();

        }

        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left unchanged.
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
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

            // LoadData fetches only when ExamsList is empty, so after a successful load this call
            // mostly just recomputes IsThereData.
            await LoadData();
        }

        ObservableCollection<AllExamCalendar> _ExamsList;
        public ObservableCollection<AllExamCalendar> ExamsList { get => _ExamsList; set => SetProperty(ref _ExamsList, value); }

        IEnumerable<AllExamCalendar> ExamsData;


        /// <summary>
        /// Returns at once if a load is already running; IsBusy is set here and cleared at the end.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // A list that already has items is kept as it is, with no cache or service access.
                if (ExamsList.Count <= 0)
                {
                    // The cache is keyed by the user's login name, so each user has their own
                    // "Exam" entry.
                    Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                    try
                    {
                        ObservableCollection<AllExamCalendar> cacheItems = await cache.GetObject<ObservableCollection<AllExamCalendar>>("Exam");
                        if (cacheItems != null)
                        {
                            // ExamsList is replaced by a new collection rather than cleared; its
                            // setter tells the list about the new instance.
                            ExamsList = new ObservableCollection<AllExamCalendar>();
                            foreach (var item in cacheItems)
                            {
                                ExamsList.Add(item);
                            }
                        }
                        else
                        {
                            // When offline with no cache entry, the list stays empty and the check
                            // below removes the entry.
                            if (Utilities.DoIHaveInternet())
                            {
                                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                                ExamsData = await ss.GetAllExamCalendar();
                                ExamsList = new ObservableCollection<AllExamCalendar>();
                                foreach (var item in ExamsData)
                                {
                                    item.ItemTemplate = this.ItemTemplate;
                                    ExamsList.Add(item);
                                }
                            }
                            // Only a non-empty result is written to the cache.
                            if (ExamsList.Count > 0)
                            {
                                await cache.InsertObject("Exam", ExamsList);
                                await cache.Flush();
                            }
                        }
                        // An empty list removes the "Exam" entry, so the next load asks the
                        // service again instead of reusing an empty entry.
                        if (ExamsList.Count <= 0)
                        {
                            await cache.RemoveObject("Exam");
                            await cache.Flush();
                        }
                    }
                    catch (Exception)
                    {
                        // On any error the cache entry is removed, and IsThereData is recomputed
                        // from whatever ExamsList holds at that point.
                        IsThereData = false;
                        await cache.RemoveObject("Exam");
                        await cache.Flush();
                    }
                }

                if (ExamsList == null) { ExamsList = new ObservableCollection<AllExamCalendar>(); }
                if (ExamsList?.Count > 0) IsThereData = true; else IsThereData = false;
                IsBusy = false;
            }
        }

        private bool _IsRefreshing;
        public bool IsRefreshing
        {
            get { return _IsRefreshing; }
            set { SetProperty(ref _IsRefreshing, value); }
        }

        private DelegateCommand _RefreshCmd;
        public DelegateCommand RefreshCmd => _RefreshCmd ?? (_RefreshCmd = new DelegateCommand(ExecuteRefresCmd));
        /// <summary>
        /// Unlike LoadData, refresh has no IsBusy guard and never reads the cache; when online it
        /// replaces the list and overwrites the entry even if the result is empty.
        /// </summary>
        async void ExecuteRefresCmd()
        {
            Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ExamsData = await ss.GetAllExamCalendar();
                    ExamsList = new ObservableCollection<AllExamCalendar>();
                    foreach (var item in ExamsData)
                    {
                        item.ItemTemplate = this.ItemTemplate;
                        ExamsList.Add(item);
                    }
                    await cache.InsertObject("Exam", ExamsList);
                    await cache.Flush();
                }
                // When offline the existing list is left untouched and only the refreshing
                // indicator is cleared.
                IsRefreshing = false;
            }
            catch (Exception)
            {
                IsRefreshing = false;
                // After a failed refresh the entry is removed, so a later LoadData on an empty
                // list goes to the service.
                await cache.RemoveObject("Exam");
                await cache.Flush();
            }
            if (ExamsList == null)
            {
                ExamsList = new ObservableCollection<AllExamCalendar>();
            }
            if (ExamsList?.Count > 0) IsThereData = true; else IsThereData = false;
        }

    }
}

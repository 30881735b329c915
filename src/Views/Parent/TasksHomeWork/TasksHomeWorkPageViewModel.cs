/*
 * Backs a parent's page that shows the selected child's to-do tasks and homework, grouped by
 * subject. The constructor starts InitiatePage, which resets the bindable collections and flags
 * and then runs LoadAllData. LoadAllData first shows any cached StudentTasksHomeWorkData for the
 * child, then fetches a fresh copy when online and stores it back in the per-user cache.
 * HandleMasterObject turns the shared MasterObject into the task list, the subject list and the
 * homework list for the selected subject, and both refresh commands reuse it. Other commands cycle
 * the list template name, toggle task options, open the edit page and delete tasks through the
 * school service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;
using Prism.Commands;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.TasksHomeWork
{
    public class TasksHomeWorkPageViewModel : ParentViewModelBase
    {
        #region FirstLoading
        /// <summary>
        /// These flags drive the empty-state views. They are true only when the matching list ended
        /// up with at least one item, and false after any load failure.
        /// </summary>
        bool _IsThereDataForMyHomeWork;
        bool _IsThereDataForTasks;


        /// <summary>
        /// Raw lists from the last MasterObject. MyHomeWorkData stays as the source that
        /// LoadHomeWorkData filters whenever the subject changes.
        /// </summary>
        private IEnumerable<MyToDoList> MyWorkListData;
        private IEnumerable<StudentHomeWork> MyHomeWorkData;
        ObservableCollection<SubjectItem> _SubjectList;
        SubjectItem _SelectedSubject;

        public TasksHomeWorkPageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage is async void, so the constructor returns as soon as the first await
            // inside LoadAllData yields, before any data has arrived.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            this.Title = "MyWorryPageViewModel";
            this.IsThereData = false;
            // Start of the Template1 → Template2 → Template3 cycle run by ChangeListDisplayCmd.
            // HandleMasterObject copies this name into each task item.
            this.ItemTemplate = "Template1";

            MyWorkListList = new ObservableCollection<MyToDoList>();
            MyWorkListData = new List<MyToDoList>();

            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
            MyHomeWorkData = new ObservableCollection<StudentHomeWork>();

            SubjectList = new ObservableCollection<SubjectItem>();

            IsThereDataForMyHomeWork = false;
            IsThereDataForTasks = false;
            IsMyHomeWorkRefreshing = false;
            IsTasksRefreshing = false;

            await LoadAllData();
        }

        public bool IsThereDataForMyHomeWork
        {
            get => _IsThereDataForMyHomeWork;
            set => SetProperty(ref _IsThereDataForMyHomeWork, value);
        }

        public bool IsThereDataForTasks
        {
            get => _IsThereDataForTasks;
            set => SetProperty(ref _IsThereDataForTasks, value);
        }

        public ObservableCollection<MyToDoList> MyWorkListList { get; set; }
        public ObservableCollection<HomeWorkItemsList> MyHomeWorkListList { get; set; }

        /// <summary>
        /// combobox ItemsSource
        /// </summary>
        public ObservableCollection<SubjectItem> SubjectList
        {
            get => _SubjectList;
            set => SetProperty(ref _SubjectList, value);
        }

        /// <summary>
        /// Shared by the load and both refresh paths. Each path replaces it, and HandleMasterObject
        /// reads it to rebuild every list.
        /// </summary>
        public StudentTasksHomeWorkData MasterObject { get; set; }

        /// <summary>
        /// to get the value that have been selected in combobox
        /// </summary>
        public SubjectItem SelectedSubject
        {
            get => _SelectedSubject;
            set
            {
                // Setting a non-null subject refilters the homework list immediately. Setting null
                // leaves the current list as it is.
                SetProperty(ref _SelectedSubject, value);
                if (SelectedSubject != null)
                {
                    LoadHomeWorkData();
                }
            }
        }
        private void LoadHomeWorkData()
        {
            // The flag is set to true before filtering, even if the chosen subject ends up with no
            // items.
            IsThereDataForMyHomeWork = true;

            // Builds a new collection instead of clearing the old one. MyHomeWorkListList is a
            // plain auto-property, so the RaisePropertyChanged call below is what makes the view
            // rebind. Every entry whose SubjectAr matches contributes all its items: two entries
            // for the same subject with 2 and 3 items give 5 rows.
            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
            foreach (var item in MyHomeWorkData)
            {
                if (item.SubjectAr == SelectedSubject.SubjectAr)
                {
                    foreach (var item2 in item.HomeWorkItemsListSub)
                    {
                        MyHomeWorkListList.Add(item2);
                    }
                }
            }
            RaisePropertyChanged("MyHomeWorkListList");

        }
        private async Task LoadAllData()
        {
            // IsBusy guards against overlapping loads. A second call while one is running returns
            // without doing anything.
            if (IsBusy == false)
            {
                IsBusy = true;
                // The cache is scoped to the signed-in user's login name, and the entry key adds
                // the child's civil ID, so each child of each user has its own cached copy.
                var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                try
                {



                    bool ShoulLoadFromInternet = true;
                    StudentTasksHomeWorkData cacheItems = await cache.GetObject<StudentTasksHomeWorkData>("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID);
                    if (cacheItems != null)
                    {
                        // A cached object with both lists null counts as no cache. Otherwise its
                        // clone is shown at once, so the page has content before the network call.
                        if (cacheItems?.MyToDoList == null && cacheItems?.StudentHomeWork == null)
                        {
                            ShoulLoadFromInternet = true;
                        }
                        else
                        {
                            MasterObject = cacheItems.Clone();
                            HandleMasterObject();
                            ShoulLoadFromInternet = false;

                        }
                    }

                    // Resets the flag unconditionally, so a network fetch follows whenever a
                    // connection is available and replaces the cached view. The cache only decides
                    // what appears while offline or until the fetch returns.
                    ShoulLoadFromInternet = true;
                    // Non-short-circuit &, so DoIHaveInternet runs every time regardless of the
                    // flag.
                    if (Utilities.DoIHaveInternet() & ShoulLoadFromInternet)
                    {
                        // The request settings pair the selected child's civil ID and school link
                        // with the signed-in user's credentials, so the service factory targets
                        // that child's data.
                        StudentSetting parentSettings = new StudentSetting();
                        parentSettings.userInfo = new UserInfoData();
                        parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                        parentSettings.userInfo.ClassName = "";
                        parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                        parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                        parentSettings.userInfo.SubjectName = "";
                        parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                        parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                        parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                        parentSettings.userInfo.userSID = "";
                        parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;

                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                        MasterObject = await ss.GetStudentTasksHomeWorkData();

                        if (MasterObject != null)
                        {
                            // Fresh data overwrites the cache entry and is flushed before the
                            // lists are rebuilt.
                            await cache.InsertObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                            await cache.Flush();

                            HandleMasterObject();
                        }
                        else
                        {
                            IsThereDataForMyHomeWork = false;
                            IsThereDataForTasks = false;
                        }
                    }

                    // MasterObject is still null here when there was no usable cache and no
                    // fetched data, or when a fetch returned null after a cached copy was shown.
                    // In both cases the entry is removed, although in the second case the lists
                    // still show the cached data. Offline with a valid cache, MasterObject holds
                    // the clone and the entry is kept.
                    if (MasterObject == null)
                    {
                        await cache.RemoveObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID);
                        await cache.Flush();
                    }


                }
                catch (Exception ex)
                {
                    // Any exception in cache access, the service call or list building clears both
                    // flags and drops the cache entry, so the next load goes to the network.
                    IsThereDataForMyHomeWork = false;
                    IsThereDataForTasks = false;

                    await cache.RemoveObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID);
                    await cache.Flush();
                }

                // Cleared after the try/catch so that a failed load does not block later calls.
                IsBusy = false;
            }
        }
        private void HandleMasterObject()
        {

            // MyTasks
            try
            {
                // Tasks and homework are built in separate try blocks, so a failure in one still
                // lets the other be built.
                MyWorkListData = MasterObject.MyToDoList;

                MyWorkListList = new ObservableCollection<MyToDoList>();
                if (MyWorkListData != null)
                {
                    foreach (MyToDoList item in MyWorkListData)
                    {
                        // Each task carries the page's current template name, the kind of key a
                        // DataTemplateSelector reads from ItemTemplate. It is coloured red when
                        // Finished contains the marker text and green otherwise. A null Finished
                        // throws here and is caught below, clearing IsThereDataForTasks.
                        item.ItemTemplate = this.ItemTemplate;


                        if (item.Finished.Contains("لا"))
                            item.TaskColor = Xamarin.Forms.Color.FromHex("#ff0000");
                        else
                            item.TaskColor = Xamarin.Forms.Color.FromHex("#00ff00");

                        this.MyWorkListList.Add(item);

                    }
                }
                // The null-conditional count compares as false when the collection is null, so the
                // flag falls to false.
                if (MyWorkListList?.Count > 0)
                    IsThereDataForTasks = true;
                else
                    IsThereDataForTasks = false;
            }
            catch (Exception ex)
            {
                IsThereDataForTasks = false;
            }
            RaisePropertyChanged("MyWorkListList");

            // MyHome work
            try
            {
                MyHomeWorkData = MasterObject.StudentHomeWork;
                // One SubjectItem is added per homework entry, in source order. Two entries with
                // the same subject produce two identical combobox items.
                SubjectList = new ObservableCollection<SubjectItem>();
                if (MyHomeWorkData != null)
                {
                    foreach (StudentHomeWork item in MyHomeWorkData)
                    {
                        SubjectList.Add(new SubjectItem()
                        {
                            SubjectAr = item.SubjectAr,
                            SubjectEn = item.SubjectEn
                        });
                    }
                }

                if (SubjectList != null && SubjectList.Count > 0)
                {
                    if (SubjectList.Count > 0)
                    {
                        // Defaults to the first subject, and assigning it already runs
                        // LoadHomeWorkData through the setter. The loop below builds the same
                        // filtered list directly. Entries Math (3 items) and Science (2 items)
                        // give SubjectList [Math, Science] and 3 rows for Math.
                        SelectedSubject = SubjectList[0];
                        IsThereDataForMyHomeWork = true;

                        MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
                        foreach (var item in MyHomeWorkData)
                        {
                            if (item.SubjectAr == SelectedSubject.SubjectAr)
                            {
                                foreach (var item2 in item.HomeWorkItemsListSub)
                                {
                                    MyHomeWorkListList.Add(item2);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no subjects, the homework list is replaced with an empty one and
                    // SelectedSubject keeps its old value.
                    IsThereDataForMyHomeWork = false;
                    MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
                }

            }
            catch (Exception ex)
            {
                IsThereDataForMyHomeWork = false;
            }
            // Raised after both try blocks, so bindings pick up the new collection instances even
            // when a section failed part-way.
            RaisePropertyChanged("SubjectList");
            RaisePropertyChanged("MyHomeWorkListList");
        }

        #endregion

        #region ChangeList

        string _ItemTemplate;
        /// <summary>
        /// this will determine how the selector will select the new item on change
        /// </summary>
        public string ItemTemplate
        {
            get => _ItemTemplate;
            set => SetProperty(ref _ItemTemplate, value);
        }

        DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        private async void ExecuteChangeListDispayCmd()
        {
            // Cycles Template1 → Template2 → Template3 → Template1, and any other value is left
            // unchanged. Only the page property changes here. Task items keep the name
            // HandleMasterObject copied in until that method runs again.
            if (this.ItemTemplate == "Template1")
            {
                this.ItemTemplate = "Template2";
            }
            else if (this.ItemTemplate == "Template2")
            {
                this.ItemTemplate = "Template3";
            }
            else if (this.ItemTemplate == "Template3")
            {
                this.ItemTemplate = "Template1";
            }

            // LoadData has an empty body, so awaiting it completes at once.
            await LoadData();
        }

        DelegateCommand<string> _ExpandCollapseCmd;
        public DelegateCommand<string> ExpandCollapseCmd => _ExpandCollapseCmd ?? (_ExpandCollapseCmd = new DelegateCommand<string>(ExecuteExpandCollapseCmd));
        private async void ExecuteExpandCollapseCmd(string ID)
        {
            // Toggles ISOptionsVisible on every task with the matching ID, not just the first one.
            foreach (var item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    item.ISOptionsVisible = !item.ISOptionsVisible;
                }
            }
        }

        DelegateCommand<string> _EditTaskCMD;
        public DelegateCommand<string> EditTaskCMD => _EditTaskCMD ?? (_EditTaskCMD = new DelegateCommand<string>(ExecuteEditTaskCMD));
        private void ExecuteEditTaskCMD(string ID)
        {
            foreach (var item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    // Passes a fresh copy of the first matching task's fields, so edits on the
                    // next page do not touch the displayed item. ItemTemplate, TaskColor and
                    // ISOptionsVisible are not copied.
                    MasterVM.NavParam = new MyToDoList()
                    {
                        Date = item.Date,
                        ID = item.ID,
                        Title = item.Title,
                        Finished = item.Finished,
                        FormattedDate = item.FormattedDate
                    };
                    break;
                }
            }


            // Navigation runs whether or not an ID matched. With no match, NavParam keeps its
            // previous value.
            MasterVM.NavigateCmd.Execute("EditToDoListPage");

        }


        DelegateCommand<string> _DeleteCMD;
        public DelegateCommand<string> DeleteCMD => _DeleteCMD ?? (_DeleteCMD = new DelegateCommand<string>(ExecuteDeleteCMD));
        private async void ExecuteDeleteCMD(string ID)
        {
            try
            {

                // Removes the task from the view before calling the server. FirstOrDefault yields
                // null for an unknown ID, and Remove(null) then just returns false.
                this.MyWorkListList.Remove(MyWorkListList.FirstOrDefault(x => x.ID == ID));
                StudentSetting parentSettings = new StudentSetting();
                parentSettings.userInfo = new UserInfoData();
                parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                parentSettings.userInfo.ClassName = "";
                parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                parentSettings.userInfo.SubjectName = "";
                parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                parentSettings.userInfo.userSID = "";
                parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;

                SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                // As in the load request, the civil ID and links come from the selected child and
                // the credentials from the signed-in user's settings.
                ob.CivilID = parentSettings.userInfo.CivilID;
                ob.LinkUrl = parentSettings.userInfo.LinkUrl;
                ob.SiteUrl = parentSettings.userInfo.SiteUrl;
                ob.Title = "";
                ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                ob.ID = ID;
                // The service reply is not inspected, and any exception is swallowed without
                // putting the item back. Neither MasterObject nor the cache entry changes here, so
                // a later load from cache shows the task again.
                string xa = await ss.DeleteTodoListItem(ob);
            }
            catch (Exception ex)
            {
            }
            
            
        }

        private async Task LoadData()
        {
        }

        #endregion

        #region Refresh HomeWork

        bool _IsMyHomeWorkRefreshing;

        public bool IsMyHomeWorkRefreshing
        {
            get => _IsMyHomeWorkRefreshing;
            set => SetProperty(ref _IsMyHomeWorkRefreshing, value);
        }
        DelegateCommand _RefreshHomeWorkCmd;
        public DelegateCommand RefreshHomeWorkCmd => _RefreshHomeWorkCmd ?? (_RefreshHomeWorkCmd = new DelegateCommand(ExecuteRefreshHomeWorkCmd));

        /// <summary>
        /// Pull-to-refresh for homework. It always fetches from the network when connected and
        /// skips the cache read and the IsBusy guard used by LoadAllData. Because it goes through
        /// HandleMasterObject, the task list is rebuilt as well. Offline, it only clears the
        /// refreshing flag.
        /// </summary>
        private async void ExecuteRefreshHomeWorkCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsMyHomeWorkRefreshing = true;



                if (Utilities.DoIHaveInternet())
                {

                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;

                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    MasterObject = await ss.GetStudentTasksHomeWorkData();


                    if (MasterObject != null)
                    {
                        await cache.InsertObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                        await cache.Flush();

                        HandleMasterObject();
                    }
                    else
                    {
                        // A null reply clears only the homework flag, and the lists keep their
                        // current content.
                        IsThereDataForMyHomeWork = false;
                    }
                }
                IsMyHomeWorkRefreshing = false;

            }
            catch (Exception ex)
            {
                IsMyHomeWorkRefreshing = false;

                // On failure the refresh indicator stops and the cached entry is dropped.
                await cache.RemoveObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
            }
        }

        #endregion

        #region Refresh Tasks


        bool _IsTasksRefreshing;

        public bool IsTasksRefreshing
        {
            get => _IsTasksRefreshing;
            set => SetProperty(ref _IsTasksRefreshing, value);
        }
        DelegateCommand _RefreshTasksCmd;
        public DelegateCommand RefreshTasksCmd => _RefreshTasksCmd ?? (_RefreshTasksCmd = new DelegateCommand(ExecuteRefreshTasksCmd));

        /// <summary>
        /// Mirrors the homework refresh with the task flags. A successful fetch still rebuilds both
        /// lists through HandleMasterObject, and a null reply clears only IsThereDataForTasks.
        /// </summary>
        private async void ExecuteRefreshTasksCmd()
        {
            var cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
            try
            {
                IsTasksRefreshing = true;



                if (Utilities.DoIHaveInternet())
                {

                    StudentSetting parentSettings = new StudentSetting();
                    parentSettings.userInfo = new UserInfoData();
                    parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                    parentSettings.userInfo.ClassName = "";
                    parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                    parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                    parentSettings.userInfo.SubjectName = "";
                    parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                    parentSettings.userInfo.userSID = "";
                    parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;

                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                    MasterObject = await ss.GetStudentTasksHomeWorkData();


                    if (MasterObject != null)
                    {
                        await cache.InsertObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID, MasterObject);
                        await cache.Flush();

                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForTasks = false;
                    }
                }
                IsTasksRefreshing = false;

            }
            catch (Exception ex)
            {
                IsTasksRefreshing = false;

                // As in the homework refresh, an exception drops the cache entry, so the next
                // LoadAllData finds no cached copy.
                await cache.RemoveObject("TasksHomeWork" + MasterVM.SelectedStudnet.Student_Civil_ID);
                await cache.Flush();
            }
        }

        #endregion
    }
}

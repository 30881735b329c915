/*
 * Backs a teacher page with three lists: documents from the school service, to-do tasks, and
 * homework items filtered by subject. The constructor starts LoadAllData without awaiting it; that
 * method fills the file list first and then, when online, fetches one combined tasks-and-homework
 * object that HandleMasterObject turns into the task list. Commands from the view delete documents
 * or tasks, refresh, toggle task options, cycle the list template, open files and navigate to task
 * editing through the master view model. Each service call builds its service from
 * MasterVM.studentSetting, and the IsThere... flags tell the view whether each list has content.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using Plugin.Share;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Syncfusion.SfGauge;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    /// <summary>
    /// Relies on the base class for IsBusy, Title, SetProperty and MasterVM, which supplies
    /// settings, navigation parameters and the navigate command.
    /// </summary>
    public class TasksAndFilesPageViewModel : InfraStructure.V2.TeacherViewModelBase
    {
        /// <summary>
        /// The constructor returns before any data arrives, because InitiatePage is async void and
        /// its load runs in the background.
        /// </summary>
        public TasksAndFilesPageViewModel(TeacherMaster.TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Sets every flag and collection to an empty state before loading, so bindings read empty
        /// lists and hidden placeholders rather than nulls while the first fetch is pending.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "MyWorryPageViewModel";
            IsThereData = false;
            // Template1 is the starting point of the three-step cycle in
            // ExecuteChangeListDispayCmd and is copied onto each task by HandleMasterObject.
            ItemTemplate = "Template1";

            MyWorkListList = new ObservableCollection<MyToDoList>();
            MyWorkListData = new List<MyToDoList>();
            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();

            MyHomeWorkData = new ObservableCollection<StudentHomeWork>();

            SubjectList = new ObservableCollection<SubjectItem>();

            IsFilesBusy = false;
            IsThereFilesData = false;
            DocumentsData = new List<ClassDocument>();
            FilesList = new ObservableCollection<FileDetail>();

            IsThereDataForMyHomeWork = false;
            IsThereDataForTasks = false;

            IsMyHomeWorkRefreshing = false;
            IsTasksRefreshing = false;

            // Any exception not caught inside LoadAllData would escape this async void method
            // rather than reach the constructor's caller.
            await LoadAllData();
        }

        /// <summary>
        /// Assigned an empty list at start-up and not read by any other shown member.
        /// </summary>
        public IEnumerable<ClassDocument> DocumentsData { get; set; }
        private ObservableCollection<FileDetail> _FilesList;
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }

        private bool _IsThereFilesData;
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }

        private bool _IsFilesBusy;
        public bool IsFilesBusy
        {
            get { return _IsFilesBusy; }
            set { SetProperty(ref _IsFilesBusy, value); }
        }

        private bool _IsThereDataForMyHomeWork;
        public bool IsThereDataForMyHomeWork
        {
            get { return _IsThereDataForMyHomeWork; }
            set { SetProperty(ref _IsThereDataForMyHomeWork, value); }
        }

        private bool _IsThereDataForTasks;
        public bool IsThereDataForTasks
        {
            get { return _IsThereDataForTasks; }
            set { SetProperty(ref _IsThereDataForTasks, value); }
        }

        public ObservableCollection<MyToDoList> MyWorkListList { get; set; }
        /// <summary>
        /// Raw task sequence taken from MasterObject; MyWorkListList holds the same items after
        /// colour and template are set.
        /// </summary>
        IEnumerable<MyToDoList> MyWorkListData;

        public ObservableCollection<HomeWorkItemsList> MyHomeWorkListList { get; set; }


        /// <summary>
        /// Source for the subject filter in LoadHomeWorkData; it starts empty, so filtering it
        /// yields no items until it holds data.
        /// </summary>
        IEnumerable<StudentHomeWork> MyHomeWorkData;


        private ObservableCollection<SubjectItem> _SubjectList;
        public ObservableCollection<SubjectItem> SubjectList
        {
            get { return _SubjectList; }
            set { SetProperty(ref _SubjectList, value); }
        }

        /// <summary>
        /// Last combined result of GetStudentTasksHomeWorkData, replaced by each load or refresh
        /// that finds internet.
        /// </summary>
        public StudentTasksHomeWorkData MasterObject { get; set; }

        private SubjectItem _SelectedSubject;
        public SubjectItem SelectedSubject
        {
            get { return _SelectedSubject; }
            // Choosing a subject rebuilds the homework list at once; setting null stores the value
            // but leaves the current list as it is.
            set
            {
                SetProperty(ref _SelectedSubject, value);
                if (SelectedSubject != null)
                {
                    LoadHomeWorkData();
                }

            }
        }


        /// <summary>
        /// Builds a fresh collection from every homework group whose SubjectAr equals the selected
        /// subject's, adding all of that group's items in order; two matching groups contribute
        /// their items one after the other.
        /// </summary>
        void LoadHomeWorkData()
        {
            // Raised before filtering and left true even when no group matches, so the flag shows
            // a subject was chosen rather than that items were found.
            IsThereDataForMyHomeWork = true;
            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
            foreach (StudentHomeWork item in MyHomeWorkData)
            {
                if (item.SubjectAr == SelectedSubject.SubjectAr)
                {
                    foreach (HomeWorkItemsList item3 in item.HomeWorkItemsListSub)
                    {
                        MyHomeWorkListList.Add(item3);
                    }
                }
            }
        }

        private DelegateCommand<string> _DeleteDocument;
        public DelegateCommand<string> DeleteDocument => _DeleteDocument ?? (_DeleteDocument = new DelegateCommand<string>(ExecuteDeleteDocument));

        /// <summary>
        /// Shows the file busy indicator for the whole call and rebuilds FilesList from the
        /// documents the delete call returns, so the view reflects the service's reply rather than
        /// a local removal.
        /// </summary>
        private async void ExecuteDeleteDocument(string docTitle)
        {
            IsFilesBusy = true;

            try
            {
                SchoolServices schoolServices = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The document title reaches the service through UserInfobj.ClassName, the field
                // DeleteMyDocument reads from this service instance.
                schoolServices.UserInfobj.ClassName = docTitle;
                IEnumerable<MyDocuments> SubjectDocumentsData = await schoolServices.DeleteMyDocument();
                // Replaced before the null check, so a null reply leaves an empty list and
                // IsThereFilesData false.
                FilesList = new ObservableCollection<FileDetail>();

                if (SubjectDocumentsData != null)
                {
                    foreach (var item in SubjectDocumentsData)
                    {
                        var temp = new FileDetail();
                        // Matching is by substring of the lower-cased location, checked in order:
                        // "Notes.DOCX" hits the ".doc" branch, and a path containing both ".pdf"
                        // and ".doc" gets the PDF icon since that branch comes first.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uf1c1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uf1c2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uf1c4";
                        else
                            temp.IconText = "\uf0f6";
                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        FilesList.Add(temp);
                    }
                }



                if (FilesList == null)
                    FilesList = new ObservableCollection<FileDetail>();
                // The flag drives the empty-state display: three returned documents give Count 3
                // and true, none gives false.
                if (FilesList?.Count > 0)
                    IsThereFilesData = true;
                else
                    IsThereFilesData = false;
            }
            catch (Exception e)
            {
                // Any failure in the service call or the mapping hides the file list, while the
                // busy flag is still cleared after the catch.
                IsThereFilesData = false;
            }

            IsFilesBusy = false;
        }

        public async Task LoadAllData()
        {
            // Guards against overlapping loads: a call made while IsBusy is true returns at once
            // without fetching anything.
            if (!IsBusy)
            {
                // IsFilesBusy covers only the document phase and is cleared before the tasks
                // fetch, while IsBusy stays set until both phases end.
                IsFilesBusy = true;
                IsBusy = true;

                try
                {
                    SchoolServices schoolServices = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // Unlike the delete path there is no null check here; a null result throws in
                    // the loop and lands in the catch, which hides the file list.
                    ObservableCollection<MyDocuments> SubjectDocumentsData = await schoolServices.GetMyDocuments();
                    FilesList = new ObservableCollection<FileDetail>();
                    foreach (var item in SubjectDocumentsData)
                    {
                        var temp = new FileDetail();
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\uf1c1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\uf1c2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\uf1c4";
                        else
                            temp.IconText = "\uf0f6";
                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        FilesList.Add(temp);
                    }
                    if (FilesList == null)
                        FilesList = new ObservableCollection<FileDetail>();
                    if (FilesList?.Count > 0)
                        IsThereFilesData = true;
                    else
                        IsThereFilesData = false;
                }
                catch (Exception ex)
                {
                    //No Offline Data
                    IsThereFilesData = false;
                }
                // Reached whether the document phase succeeded or failed, so the file spinner
                // always stops before the tasks phase starts.
                IsFilesBusy = false;

                try
                {
                    // With no connection this phase is skipped and the task and homework flags
                    // keep their earlier values, false after start-up.
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices schoolServices = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        // A single call returns both to-do and homework data; a null result clears
                        // both flags instead of keeping an old list.
                        MasterObject = await schoolServices.GetStudentTasksHomeWorkData();
                        if (MasterObject != null)
                        {
                            HandleMasterObject();
                        }
                        else
                        {
                            IsThereDataForMyHomeWork = false;
                            IsThereDataForTasks = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    IsThereDataForMyHomeWork = false;
                    IsThereDataForTasks = false;
                }

                // Released only after both phases, so a second LoadAllData is accepted only once
                // this one has fully finished.
                IsBusy = false;

            }
        }

        /// <summary>
        /// Rebuilds only the task list from MasterObject; the homework collections are not touched
        /// here.
        /// </summary>
        private void HandleMasterObject()
        {
            // Each MyToDoList object is changed in place, so the template and colour also appear
            // on items reachable through MasterObject.
            MyWorkListData = MasterObject.MyToDoList;
            MyWorkListList = new ObservableCollection<MyToDoList>();
            foreach (var item in MyWorkListData)
            {
                item.ItemTemplate = ItemTemplate;
                // A task whose Finished text contains the Arabic marker is shown red and every
                // other task green; a null Finished would throw here and end in the caller's
                // catch.
                if (item.Finished.Contains("لا"))
                    item.TaskColor = Color.FromHex("#ff0000");
                else
                    item.TaskColor = Color.FromHex("#00ff00");
                MyWorkListList.Add(item);
            }

            if (MyWorkListList?.Count > 0)
                IsThereDataForTasks = true;
            else
                IsThereDataForTasks = false;

            // MyWorkListList is an auto-property without change notification, so this raise is
            // what makes the view pick up the newly created collection.
            RaisePropertyChanged("MyWorkListList");
        }

        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles Template1, Template2, Template3 and back to Template1; any other value is left
        /// unchanged, then LoadData is awaited.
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
            await LoadData();
        }




        private DelegateCommand<string> _ExpandCollapseCmd;
        public DelegateCommand<string> ExpandCollapseCmd
            =>
                _ExpandCollapseCmd ??
                (_ExpandCollapseCmd = new DelegateCommand<string>(ExecuteExpandCollapseCmd));

        /// <summary>
        /// Toggles every task with a matching ID, not just the first; an ID with no match changes
        /// nothing.
        /// </summary>
        private async void ExecuteExpandCollapseCmd(string ID)
        {
            foreach (var item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    item.ISOptionsVisible = !item.ISOptionsVisible;
                }
            }
        }

        private DelegateCommand<string> _EditTaskCMD;
        public DelegateCommand<string> EditTaskCMD =>
               _EditTaskCMD ??
                (_EditTaskCMD = new DelegateCommand<string>(ExecuteEditTaskCMD));
        /// <summary>
        /// Copies the selected task's fields into a new MyToDoList on MasterVM.NavParam, which the
        /// edit page receives through the master view model.
        /// </summary>
        void ExecuteEditTaskCMD(string ID)
        {
            foreach (var item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    //Navigate and Send Data
                    MasterVM.NavParam = new MyToDoList
                    {
                        Date = item.Date,
                        ID = item.ID,
                        Title = item.Title,
                        Finished = item.Finished,
                        FormattedDate = item.FormattedDate
                    };
                    // Stops at the first match, so with duplicate IDs only the first task's values
                    // are sent.
                    break;
                }

            }
            // Runs even when no ID matched, in which case NavParam keeps whatever value it held
            // before.
            MasterVM.NavigateCmd.Execute("EditToDoListPage");

        }

        private DelegateCommand<string> _DeleteCMD;
        public DelegateCommand<string> DeleteCMD =>
            _DeleteCMD ??
                (_DeleteCMD = new DelegateCommand<string>(ExecuteDeleteCMD));

        /// <summary>
        /// Removes the task from the visible list before calling the service, so the row disappears
        /// at once; a failed server call leaves it removed locally and the exception is swallowed.
        /// </summary>
        async void ExecuteDeleteCMD(string ID)
        {
            try
            {
                // When no task matches, FirstOrDefault yields null and Remove returns false
                // without changing the list.
                MyWorkListList.Remove(MyWorkListList.FirstOrDefault(x => x.ID == ID));

                var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // Builds the request from the stored user credentials and site addresses, with the
                // task ID as the only item-specific value.
                var ob = new SiteLinkObjectTodo
                {
                    CivilID = MasterVM.studentSetting.userInfo.CivilID,
                    LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl,
                    SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl,
                    Title = "",
                    UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName,
                    UserPassword = MasterVM.studentSetting.userInfo.UserPassword,
                    ID = ID
                };

                var Message = await ss.DeleteTodoListItem(ob);
            }
            catch (Exception ex)
            {

            }
        }

        private async Task LoadData()
        {
        }



        #region Refresh Tasks and Home Work

        private bool _IsMyHomeWorkRefreshing;
        public bool IsMyHomeWorkRefreshing
        {
            get { return _IsMyHomeWorkRefreshing; }
            set { SetProperty(ref _IsMyHomeWorkRefreshing, value); }
        }

        private bool _IsTasksRefreshing;
        public bool IsTasksRefreshing
        {
            get { return _IsTasksRefreshing; }
            set { SetProperty(ref _IsTasksRefreshing, value); }
        }


        private DelegateCommand _RefreshHomeWorkCmd;
        public DelegateCommand RefreshHomeWorkCmd =>
            _RefreshHomeWorkCmd ?? (_RefreshHomeWorkCmd = new DelegateCommand(ExecuteRefreshHomeWorkCmd));

        /// <summary>
        /// Pull-to-refresh for homework; the flag is cleared on success, on no connection and on
        /// failure, so the spinner always stops.
        /// </summary>
        async void ExecuteRefreshHomeWorkCmd()
        {
            try
            {
                IsMyHomeWorkRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices schoolServices = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await schoolServices.GetStudentTasksHomeWorkData();
                    if (MasterObject != null)
                    {
                        // Refreshes through HandleMasterObject, which rebuilds the task list, so
                        // this command updates tasks as well.
                        HandleMasterObject();
                    }
                    else
                    {
                        // A null result clears only the homework flag; the task flag is left as
                        // before.
                        IsThereDataForMyHomeWork = false;
                    }
                }
                IsMyHomeWorkRefreshing = false;
            }
            catch (Exception ex)
            {
                IsMyHomeWorkRefreshing = false;
            }
        }



        private DelegateCommand _RefreshTasksCmd;
        public DelegateCommand RefreshTasksCmd =>
            _RefreshTasksCmd ?? (_RefreshTasksCmd = new DelegateCommand(ExecuteRefreshTasksCmd));

        /// <summary>
        /// Same fetch as the homework refresh but bound to its own spinner flag, so either list can
        /// refresh without showing the other's indicator.
        /// </summary>
        async void ExecuteRefreshTasksCmd()
        {
            try
            {
                IsTasksRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices schoolServices = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await schoolServices.GetStudentTasksHomeWorkData();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        // A null result here clears only the task flag, mirroring the homework
                        // refresh.
                        IsThereDataForTasks = false;
                    }
                }
                IsTasksRefreshing = false;
            }
            catch (Exception ex)
            {
                IsTasksRefreshing = false;
            }
        }

        #endregion


        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// Opens a document location, preferring the share plugin's browser when the platform
        /// supports it and falling back to the system URI handler.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            // An empty location does nothing, so rows without a file stay inert.
            if (file != "")
            {
                // The fallback returns right after handing the URI to the platform, so the delay
                // and browser call run only on supported platforms.
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                    return;
                }
                // Waits 100 milliseconds before opening the browser.
                await Task.Delay(100);
                try
                {
                    // Any exception from opening the browser is caught and its message kept in a
                    // local, so the command ends without surfacing the failure.
                    await CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception ex)
                {
                    string exception = ex.Message;
                }
            }

        }
    }
}

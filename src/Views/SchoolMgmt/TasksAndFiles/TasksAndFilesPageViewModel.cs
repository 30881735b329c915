/*
 * Backs a school page with three data areas: the user's files, a to-do task list and homework
 * grouped by subject. The constructor starts InitiatePage, which sets empty collections and flags
 * and then runs LoadAllData. LoadAllData fetches the document list first and then, when online,
 * one combined task/homework object that HandleMasterObject turns into the bound task list.
 * Commands handle deleting files and tasks, opening files, cycling the list template, expanding
 * items, navigating to the task editor and pull-to-refresh. The IsThere… and Is…Busy/Refreshing
 * flags tell the view whether to show content, empty states or spinners.
 */
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.InfraStructure;
using Xamarin.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using MELVILIN.InfraStructure.V2;
using System;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    public class TasksAndFilesPageViewModel : SchoolMgmtViewModelBase
    {

        #region Constructor
        /// <summary>
        /// InitiatePage is async void and is not awaited, so the constructor returns before any
        /// data has loaded, and the collections fill in later through property-change
        /// notifications.
        /// </summary>
        public TasksAndFilesPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Every collection is set to an empty instance before LoadAllData runs, so bindings and
        /// the loops in the commands see empty lists rather than null while the network calls are
        /// pending.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "MyWorryPageViewModel";
            IsThereData = false;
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
            await LoadAllData();
        }

        #endregion

        #region properties
        /// <summary>
        /// DocumentsData is set to an empty list here and is not read anywhere in this class.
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


        /// <summary>
        /// MyWorkListData holds the raw task sequence from the last fetched MasterObject, and
        /// MyWorkListList is the bound copy built from it. Both are plain fields or
        /// auto-properties, so replacing them raises no change notification unless it is raised by
        /// hand.
        /// </summary>
        IEnumerable<MyToDoList> MyWorkListData;
        public ObservableCollection<MyToDoList> MyWorkListList { get; set; }

        IEnumerable<StudentHomeWork> MyHomeWorkData;
        public ObservableCollection<HomeWorkItemsList> MyHomeWorkListList { get; set; }



        private ObservableCollection<SubjectItem> _SubjectList;
        public ObservableCollection<SubjectItem> SubjectList
        {
            get { return _SubjectList; }
            set { SetProperty(ref _SubjectList, value); }
        }


        /// <summary>
        /// MasterObject is replaced on each successful fetch in LoadAllData or either refresh
        /// command, and HandleMasterObject reads its MyToDoList.
        /// </summary>
        public StudentTasksHomeWorkData MasterObject { get; set; }

        /// <summary>
        /// Setting a non-null subject rebuilds the homework list at once. Setting null only stores
        /// the value and leaves the current list as it is.
        /// </summary>
        private SubjectItem _SelectedSubject;
        public SubjectItem SelectedSubject
        {
            get { return _SelectedSubject; }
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
        /// Builds a new list holding the homework items of each StudentHomeWork entry whose
        /// SubjectAr matches the selected subject's. For example, two entries with the same
        /// SubjectAr holding 2 and 3 items give 5 rows. IsThereDataForMyHomeWork is set to true
        /// even when no entry matches.
        /// </summary>
        void LoadHomeWorkData()
        {
            IsThereDataForMyHomeWork = true;
            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
            foreach (StudentHomeWork item in MyHomeWorkData)
            {
                if (item.SubjectAr == SelectedSubject.SubjectAr)
                {
                    foreach (HomeWorkItemsList item1 in item.HomeWorkItemsListSub)
                    {
                        MyHomeWorkListList.Add(item1);
                    }
                }
            }
        }

        DelegateCommand<string> _DeleteDocument;
        public DelegateCommand<string> DeleteDocument => _DeleteDocument ?? (_DeleteDocument = new DelegateCommand<string>(ExecuteDeleteDocument));

        /// <summary>
        /// The title of the document to delete is passed to the service through
        /// UserInfobj.ClassName, and DeleteMyDocument returns the remaining documents. The file
        /// list is rebuilt from that result, the same way LoadAllData builds it.
        /// </summary>
        async void ExecuteDeleteDocument(string docTitle)
        {
            IsFilesBusy = true;
            try
            {
                SchoolServices m2s2 = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                m2s2.UserInfobj.ClassName = docTitle;
                IEnumerable<MyDocuments> SubjectDocumentsData = await m2s2.DeleteMyDocument();

                FilesList = new ObservableCollection<FileDetail>();
                if (SubjectDocumentsData != null)
                {
                    foreach (MyDocuments item in SubjectDocumentsData)
                    {
                        FileDetail tempFile = new FileDetail();

                        // The extension checks run on the lowercased FileLocation in a fixed
                        // order, and the first match wins. "Report.PDF" matches the first test.
                        // "notes.docx" matches ".doc". A location with no listed extension gets
                        // the fallback icon text.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            tempFile.IconText = "\uf1c1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            tempFile.IconText = "\uf1c2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            tempFile.IconText = "\uf1c4";
                        else
                            tempFile.IconText = "\uf0f6";

                        tempFile.Title = item.Title;
                        tempFile.FileLocation = item.FileLocation;
                        FilesList.Add(tempFile);
                    }
                }

                if (FilesList == null)
                    FilesList = new ObservableCollection<FileDetail>();


                // The ?. comparison is false when the list is null, so an empty or missing list
                // shows the no-files state.
                if (FilesList?.Count > 0)
                    IsThereFilesData = true;
                else
                    IsThereFilesData = false;
            }
            catch (Exception ex)
            {
                IsThereFilesData = false;
            }

            IsFilesBusy = false;
        }

        /// <summary>
        /// The IsBusy check stops overlapping loads. A second call made while one is running
        /// returns at once and does nothing.
        /// </summary>
        public async Task LoadAllData()
        {
            if (IsBusy == false)
            {
                IsFilesBusy = true;
                IsBusy = true;
                try
                {
                    SchoolServices m2s2 = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ObservableCollection<MyDocuments> SubjectDocumentsData = await m2s2.GetMyDocuments();

                    FilesList = new ObservableCollection<FileDetail>();

                    // Unlike the delete path, this loop has no null check on the service result. A
                    // null result throws, and the catch below hides the file list.
                    foreach (MyDocuments item in SubjectDocumentsData)
                    {
                        FileDetail tempFile = new FileDetail();

                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            tempFile.IconText = "\uf1c1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            tempFile.IconText = "\uf1c2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            tempFile.IconText = "\uf1c4";
                        else
                            tempFile.IconText = "\uf0f6";

                        tempFile.Title = item.Title;
                        tempFile.FileLocation = item.FileLocation;
                        FilesList.Add(tempFile);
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
                    IsThereFilesData = false;
                }

                // The file spinner is cleared before the task and homework request starts, so
                // files can show while that second request is still running.
                IsFilesBusy = false;


                try
                {
                    // With no internet, neither the tasks nor the homework flags are changed, so
                    // the view keeps whatever state it already had.
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices m2s1 = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        MasterObject = await m2s1.GetStudentTasksHomeWorkData();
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

                IsBusy = false;
            }
        }

        /// <summary>
        /// Copies the fetched tasks into a new bound list. Each item takes the template name that
        /// is current at this moment and gets a red or green colour depending on whether its
        /// Finished text contains the marker string.
        /// </summary>
        private void HandleMasterObject()
        {
            MyWorkListData = MasterObject.MyToDoList;
            MyWorkListList = new ObservableCollection<MyToDoList>();


            foreach (MyToDoList item in MyWorkListData)
            {
                item.ItemTemplate = ItemTemplate;
                if (item.Finished.Contains("لا"))
                    item.TaskColor = Color.FromHex("#ff0000");  //color red
                else
                    item.TaskColor = Color.FromHex("#00ff00"); //color green
                MyWorkListList.Add(item);
            }



            if (MyWorkListList?.Count > 0)
                IsThereDataForTasks = true;
            else
                IsThereDataForTasks = false;

            // MyWorkListList is an auto-property, so the view only picks up the new collection
            // instance because of this explicit notification.
            RaisePropertyChanged("MyWorkListList");
        }



        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
        DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles the template Template1 → Template2 → Template3 → Template1. Any other value is
        /// left unchanged. Items already in MyWorkListList keep the template copied onto them in
        /// HandleMasterObject.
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

        DelegateCommand<string> _ExpandCollapseCmd;
        public DelegateCommand<string> ExpandCollapseCmd => _ExpandCollapseCmd ?? (_ExpandCollapseCmd = new DelegateCommand<string>(ExecuteExpandCollapseCmd));
        /// <summary>
        /// Toggles ISOptionsVisible on every task whose ID matches, not only the first one.
        /// </summary>
        async void ExecuteExpandCollapseCmd(string ID)
        {
            foreach (MyToDoList item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    item.ISOptionsVisible = !item.ISOptionsVisible;
                }
            }
        }

        DelegateCommand<string> _EditTaskCMD;
        public DelegateCommand<string> EditTaskCMD => _EditTaskCMD ?? (_EditTaskCMD = new DelegateCommand<string>(ExecuteEditTaskCMD));
        /// <summary>
        /// Copies only the date, ID, title, finished state and formatted date of the matching task
        /// into a new object, which it hands to the master view model as the navigation parameter.
        /// If no ID matches, NavParam keeps its previous value and the edit page opens anyway.
        /// </summary>
        void ExecuteEditTaskCMD(string ID)
        {

            foreach (MyToDoList item in MyWorkListList)
            {
                if (item.ID == ID)
                {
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
            MasterVM.NavigateCmd.Execute("EditToDoListPage");
        }


        DelegateCommand<string> _DeleteCMD;
        public DelegateCommand<string> DeleteCMD => _DeleteCMD ?? (_DeleteCMD = new DelegateCommand<string>(ExecuteDeleteCMD));
        /// <summary>
        /// The task is removed from the bound list before the server call, so it disappears from
        /// the view even if the delete request then fails. If no task has the ID, FirstOrDefault
        /// gives null and the Remove call removes nothing.
        /// </summary>
        async void ExecuteDeleteCMD(string ID)
        {
            try
            {
                MyWorkListList.Remove(MyWorkListList.FirstOrDefault(x => x.ID == ID));

                SchoolServices m2s2 = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The request object carries the user's identity, credentials and site links from
                // studentSetting.userInfo along with the task ID, and its title is sent empty.
                SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                ob.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                ob.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                ob.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                ob.Title = "";
                ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                ob.ID = ID;
                string response = await m2s2.DeleteTodoListItem(ob);
            }
            catch (Exception ex)
            {
                string x = ex.Message;
            }

            return;
        }


        async Task LoadData()
        {
        }

        #endregion

        #region refresh init data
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
        /// Fetches the whole combined object again, but HandleMasterObject only rebuilds the task
        /// list. The homework flag is changed only when the result is null.
        /// </summary>
        async void ExecuteRefreshHomeWorkCmd()
        {
            try
            {
                IsMyHomeWorkRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices m2s1 = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await m2s1.GetStudentTasksHomeWorkData();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForMyHomeWork = false;
                    }
                }

                // The spinner flag is reset on both the success path and the exception path, so
                // the refresh indicator does not stay stuck after a failure.
                IsMyHomeWorkRefreshing = false;
            }
            catch (Exception ex)
            {
                string x = ex.Message;
                IsMyHomeWorkRefreshing = false;
            }

        }


        private DelegateCommand _RefreshTasksCmd;
        public DelegateCommand RefreshTasksCmd =>
            _RefreshTasksCmd ?? (_RefreshTasksCmd = new DelegateCommand(ExecuteRefreshTasksCmd));

        /// <summary>
        /// Does the same fetch as the homework refresh but drives IsTasksRefreshing, and on a null
        /// result it clears the tasks flag instead of the homework flag.
        /// </summary>
        async void ExecuteRefreshTasksCmd()
        {
            try
            {
                IsTasksRefreshing = true;

                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices m2s1 = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await m2s1.GetStudentTasksHomeWorkData();
                    if (MasterObject != null)
                    {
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
                string x = ex.Message;
                IsTasksRefreshing = false;
            }

        }

        #endregion


        #region files commands
        private DelegateCommand<string> _OpenFileCmd;
        public DelegateCommand<string> OpenFileCmd => _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));

        /// <summary>
        /// An empty path does nothing. When the share plugin is not supported, the location goes
        /// straight to Device.OpenUri, which throws on a string that is not a valid URI. Otherwise,
        /// after a 100 ms delay, the plugin opens it in a browser, and any failure there is
        /// swallowed.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                if (!Plugin.Share.CrossShare.IsSupported)
                {
                    Device.OpenUri(new System.Uri(file));
                    return;
                }

                await Task.Delay(100);
                try
                {
                    bool browserResult = await Plugin.Share.CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception ex)
                {

                }
            }
        }


        #endregion


    }
}

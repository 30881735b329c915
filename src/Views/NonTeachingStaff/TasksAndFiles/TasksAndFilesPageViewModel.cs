/*
 * View model for a staff page with three areas: the user's documents, a to-do task list, and
 * homework filtered by subject. The constructor calls InitiatePage, which resets every collection
 * and flag and then runs LoadAllData. LoadAllData loads the documents first and then the
 * tasks/homework data, guarded by the shared IsBusy flag. The refresh commands reuse the same
 * fetch-and-HandleMasterObject path, and the task commands act on MyWorkListList by item ID.
 * Document and task lists are rebuilt as new collections rather than edited in place, except where
 * a delete removes a single task.
 */
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.InfraStructure;
using MELVILIN.Services;
using MELVILIN.ViewModels;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    public class TasksAndFilesPageViewModel : NonTeachingStaffViewModelBase
    {
        /// <summary>
        /// Holds the display rows for documents; it is replaced wholesale on each load or delete,
        /// and the setter raises change notification for the new instance.
        /// </summary>
        private ObservableCollection<FileDetail> _FilesList;
        private bool _IsThereFilesData;
        private bool _IsFilesBusy;
        private bool _IsThereDataForMyHomeWork;
        private bool _IsThereDataForTasks;
        /// <summary>
        /// Raw task data taken from MasterObject.MyToDoList; HandleMasterObject rebuilds
        /// MyWorkListList from it.
        /// </summary>
        IEnumerable<MyToDoList> MyWorkListData;
        /// <summary>
        /// Source for subject filtering in LoadHomeWorkData; it starts as an empty collection, so
        /// filtering yields nothing until it holds data.
        /// </summary>
        IEnumerable<StudentHomeWork> MyHomeWorkData;
        private ObservableCollection<SubjectItem> _SubjectList;
        private SubjectItem _SelectedSubject;
        private DelegateCommand<string> _DeleteDocument;
        private string _ItemTemplate;
        private DelegateCommand _ChangeListDisplayCmd;
        private DelegateCommand<string> _ExpandCollapseCmd;
        private DelegateCommand<string> _EditTaskCMD;
        private DelegateCommand<string> _DeleteCMD;
        private bool _IsMyHomeWorkRefreshing;
        private bool _IsTasksRefreshing;
        private DelegateCommand _RefreshHomeWorkCmd;
        private DelegateCommand _RefreshTasksCmd;
        private DelegateCommand<string> _OpenFileCmd;
        /// <summary>
        /// InitiatePage is async void, so the constructor returns before any data has loaded, and
        /// the empty collections and false flags show until the awaits complete.
        /// </summary>
        public TasksAndFilesPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Initializes every collection before the first await, so bindings and commands never see
        /// null lists, even if loading later fails.
        /// </summary>
        async void InitiatePage()
        {
            Title = "MyWorryPageViewModel";
            IsThereData = false;
            // Starts the display cycle at the first template; ExecuteChangeListDispayCmd rotates
            // it and HandleMasterObject stamps it onto each task.
            ItemTemplate = "Template1";
            MyWorkListList =  new ObservableCollection<MyToDoList>();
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
        public IEnumerable<ClassDocument> DocumentsData { get; set; }
       
        public ObservableCollection<FileDetail> FilesList
        {
            get { return _FilesList; }
            set { SetProperty(ref _FilesList, value); }
        }
        public bool IsThereFilesData
        {
            get { return _IsThereFilesData; }
            set { SetProperty(ref _IsThereFilesData, value); }
        }
        public bool IsFilesBusy
        {
            get { return _IsFilesBusy; }
            set { SetProperty(ref _IsFilesBusy, value); }
        }
        public bool IsThereDataForMyHomeWork
        {
            get { return _IsThereDataForMyHomeWork; }
            set { SetProperty(ref _IsThereDataForMyHomeWork, value); }
        }
        public bool IsThereDataForTasks
        {
            get { return _IsThereDataForTasks; }
            set { SetProperty(ref _IsThereDataForTasks, value); }
        }
        /// <summary>
        /// Plain auto-properties raise no change notice on assignment, which is why
        /// HandleMasterObject calls RaisePropertyChanged after rebuilding the list.
        /// </summary>
        public ObservableCollection<MyToDoList> MyWorkListList { get; set; }
        public ObservableCollection<HomeWorkItemsList> MyHomeWorkListList { get; set; }
        public ObservableCollection<SubjectItem> SubjectList
        {
            get { return _SubjectList; }
            set { SetProperty(ref _SubjectList, value); }
        }
        public StudentTasksHomeWorkData MasterObject { get; set; }
        /// <summary>
        /// Setting a non-null subject at once rebuilds the homework list for that subject; setting
        /// null only stores the value.
        /// </summary>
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
        /// Collects the items of every homework entry whose SubjectAr equals the selected subject's
        /// SubjectAr. If two entries share a subject, their items are merged in source order.
        /// IsThereDataForMyHomeWork is set to true even when no entry matches.
        /// </summary>
        void LoadHomeWorkData()
        {
            IsThereDataForMyHomeWork = true;
            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
            foreach(StudentHomeWork item in MyHomeWorkData)
            {
                if (item.SubjectAr == SelectedSubject.SubjectAr)
                {
                    foreach(HomeWorkItemsList temp in item.HomeWorkItemsListSub)
                    {
                        MyHomeWorkListList.Add(temp);
                    }
                }
            }
        }

        public DelegateCommand<string> DeleteDocument =>
       _DeleteDocument ?? (_DeleteDocument = new DelegateCommand<string>(ExecuteDeleteDocument));

        /// <summary>
        /// Sends a delete request and rebuilds FilesList from the document list the service
        /// returns. The title is handed over through the service's ClassName field, because
        /// DeleteMyDocument takes no arguments.
        /// </summary>
        async void ExecuteDeleteDocument(string docTitle)
        {
            IsFilesBusy = true;
            try
            {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                ss.UserInfobj.ClassName = docTitle;
                IEnumerable<MyDocuments> SubjectDocumentsData = await ss.DeleteMyDocument();
                FilesList = new ObservableCollection<FileDetail>();
                // A null result leaves FilesList empty, so the page shows the no-files state
                // rather than failing.
                if (SubjectDocumentsData != null)
                {
                    foreach (MyDocuments item in SubjectDocumentsData)
                    {
                        FileDetail temp = new FileDetail();
                        // Chooses an icon glyph by checking the lower-cased file location for a
                        // substring. For example, "Report.PDF" becomes "report.pdf" and matches
                        // the first branch. "notes.docx" matches ".doc", and "slides.pptx" matches
                        // ".ppt". Anything else gets the generic glyph.
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\xF1C1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\xF1C2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\xF1C4";
                        else
                            temp.IconText = "\xF0F6";
                        temp.Title = item.Title;
                        temp.FileLocation = item.FileLocation;
                        FilesList.Add(temp);
                    }
                }
                if (FilesList == null)
                    FilesList = new ObservableCollection<FileDetail>();
                if (FilesList?.Count > 0)
                    IsThereFilesData = true;
                else
                    IsThereFilesData = false;

            }
            catch (Exception)
            {
                IsThereFilesData = false;
            }
            IsFilesBusy = false;
        }

        /// <summary>
        /// Runs only when IsBusy is false, so overlapping calls return at once and do nothing. It
        /// runs two independent try blocks: a failure loading documents does not stop the task
        /// fetch, and IsBusy is always cleared at the end.
        /// </summary>
        public async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsFilesBusy = true;
                IsBusy = true;
                try
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ObservableCollection<MyDocuments> SubjectDocumentsData = await ss.GetMyDocuments();
                    FilesList = new ObservableCollection<FileDetail>();
                    // A null collection from GetMyDocuments throws here and falls into the catch,
                    // which shows the no-files state.
                    foreach (MyDocuments item in SubjectDocumentsData)
                    {
                        FileDetail temp = new FileDetail();
                        if (item.FileLocation.ToLower().Contains(".pdf"))
                            temp.IconText = "\xF1C1";
                        else if (item.FileLocation.ToLower().Contains(".doc"))
                            temp.IconText = "\xF1C2";
                        else if (item.FileLocation.ToLower().Contains(".ppt"))
                            temp.IconText = "\xF1C4";
                        else
                            temp.IconText = "\xF0F6";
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
                catch (System.Exception ex)
                {
                    IsThereFilesData = false;
                }
                // The files spinner is cleared before the tasks request starts, so the document
                // list is usable while tasks are still loading.
                IsFilesBusy = false;
                try
                {
                    // Without a connection, the task and homework flags keep whatever values they
                    // had before; on a first load that is false from InitiatePage.
                    if (Utilities.DoIHaveInternet())
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        MasterObject = await ss.GetStudentTasksHomeWorkData();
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
                catch(Exception ex)
                {
                    IsThereDataForMyHomeWork = false;
                    IsThereDataForTasks = false;
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Rebuilds MyWorkListList from MasterObject.MyToDoList and colors each task by its
        /// Finished text. Items get the current ItemTemplate only at this point, so they pick up a
        /// later template change only on the next reload.
        /// </summary>
        void HandleMasterObject()
        {
            MyWorkListData = MasterObject.MyToDoList;
            MyWorkListList = new ObservableCollection<MyToDoList>();
            foreach (MyToDoList item in MyWorkListData)
            {
                item.ItemTemplate = ItemTemplate;
                // Items whose Finished text contains the listed marker are colored red, and all
                // others green.
                if (item.Finished.Contains("لا"))
                    item.TaskColor = Color.FromHex("#ff0000");
                else
                    item.TaskColor = Color.FromHex("#00ff00"); ;
                MyWorkListList.Add(item);
            }
            // The null-conditional makes a null list count as empty, so IsThereDataForTasks ends
            // up false rather than throwing.
            if (MyWorkListList?.Count > 0)
                IsThereDataForTasks = true;
            else
                IsThereDataForTasks = false;
            RaisePropertyChanged("MyWorkListList");
        }
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        public DelegateCommand ChangeListDisplayCmd =>
         _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 → Template2 → Template3 → Template1. Any other value matches no branch
        /// and is left unchanged. LoadData is then awaited, and it does nothing.
        /// </summary>
        async void ExecuteChangeListDispayCmd()
        {
            if (ItemTemplate == "Template1")
            {
                ItemTemplate = "Template2";
            }
            else if(ItemTemplate == "Template2")
            {
                ItemTemplate = "Template3";
            }
            else if(ItemTemplate == "Template3")
            {
                ItemTemplate = "Template1";
            }
            await LoadData();
        }

        public DelegateCommand<string> ExpandCollapseCmd =>
        _ExpandCollapseCmd ?? (_ExpandCollapseCmd = new DelegateCommand<string>(ExecuteExpandCollapseCmd));
        /// <summary>
        /// Toggles ISOptionsVisible on every task whose ID matches, not just the first. An unknown
        /// ID changes nothing.
        /// </summary>
        async void ExecuteExpandCollapseCmd(string ID)
        {
            foreach(MyToDoList item in MyWorkListList)
            {
                if(item.ID == ID)
                {
                    item.ISOptionsVisible = !item.ISOptionsVisible;
                }
            }
        }

        public DelegateCommand<string> EditTaskCMD =>
       _EditTaskCMD ?? (_EditTaskCMD = new DelegateCommand<string>(ExecuteEditTaskCMD));
        /// <summary>
        /// Copies the matching task's fields into a fresh MyToDoList so the edit page gets its own
        /// object rather than the list item.
        /// </summary>
        void ExecuteEditTaskCMD(string ID)
        {
            foreach (MyToDoList item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    MasterVM.NavParam = new MyToDoList() { Date = item.Date, ID = item.ID, Title = item.Title,Finished = item.Finished,FormattedDate = item.FormattedDate};

                    // Stops at the first match, so a duplicate ID passes only the first item.
                    break;
                }
            }
            
            // Navigation runs whether or not an ID matched. With no match, NavParam keeps whatever
            // value it already held.
            MasterVM.NavigateCmd.Execute("EditToDoListPage");
        }


        public DelegateCommand<string> DeleteCMD =>
      _DeleteCMD ?? (_DeleteCMD = new DelegateCommand<string>(ExecuteDeleteCMD));
        /// <summary>
        /// Removes the task from the visible list first and then asks the server to delete it. The
        /// local removal stays even if the request fails, because every exception here is
        /// swallowed.
        /// </summary>
        async void ExecuteDeleteCMD(string ID)
        {
            try
            {
                // FirstOrDefault returns null for an unknown ID, and Collection.Remove(null) just
                // returns false, so nothing is removed and the server call still runs.
                MyWorkListList.Remove(MyWorkListList.FirstOrDefault(x => x.ID == ID));
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The request carries the signed-in user's credentials and site details taken from
                // the student settings, plus the task ID. Title is sent as an empty string.
                SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                ob.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                ob.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                ob.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                ob.Title = "";
                ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                ob.ID = ID;
                string xa = await  ss.DeleteTodoListItem(ob);
            }
            catch(Exception ex)
            {

            }
        }

        async Task LoadData()
        {
        }

        public bool IsMyHomeWorkRefreshing
        {
            get { return _IsMyHomeWorkRefreshing; }
            set { SetProperty(ref _IsMyHomeWorkRefreshing, value); }
        }
        public bool IsTasksRefreshing
        {
            get { return _IsTasksRefreshing; }
            set { SetProperty(ref _IsTasksRefreshing, value); }
        }
        public DelegateCommand RefreshHomeWorkCmd =>
            _RefreshHomeWorkCmd ?? (_RefreshHomeWorkCmd = new DelegateCommand(ExecuteRefreshHomeWorkCmd));

        /// <summary>
        /// Fetches the same combined data as LoadAllData and passes it through HandleMasterObject,
        /// which rebuilds the task list rather than homework. A null result clears only the
        /// homework flag.
        /// </summary>
        async void ExecuteRefreshHomeWorkCmd()
        {
            try
            {
                IsMyHomeWorkRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetStudentTasksHomeWorkData();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
                    }
                    else
                    {
                        IsThereDataForMyHomeWork = false;
                    }
                }
                // The refreshing flag is cleared on both the normal path and the exception path,
                // so the pull-to-refresh spinner cannot stay on.
                IsMyHomeWorkRefreshing = false;
            }
            catch (Exception ex)
            {
                IsMyHomeWorkRefreshing = false;
            }
        }

        public DelegateCommand RefreshTasksCmd =>
           _RefreshTasksCmd ?? (_RefreshTasksCmd = new DelegateCommand(ExecuteRefreshTasksCmd));

        /// <summary>
        /// Same fetch as the homework refresh; a null result clears only the tasks flag. Neither
        /// refresh checks IsBusy, so either can run while LoadAllData is running.
        /// </summary>
        async void ExecuteRefreshTasksCmd()
        {
            try
            {
                IsTasksRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = await ss.GetStudentTasksHomeWorkData();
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
                IsTasksRefreshing = false;
            }
        }

        public DelegateCommand<string> OpenFileCmd =>
            _OpenFileCmd ?? (_OpenFileCmd = new DelegateCommand<string>(ExecuteOpenFileCmd));
        /// <summary>
        /// An empty string skips opening, but null passes the check and reaches new Uri or
        /// OpenBrowser.
        /// </summary>
        async void ExecuteOpenFileCmd(string file)
        {
            if (file != "")
            {
                // Where the share plugin is unsupported, the platform opens the URI directly. A
                // malformed address throws from new Uri here, outside any try.
                if (!CrossShare.IsSupported)
                {
                    Device.OpenUri(new Uri(file));
                    return;
                }
                // Waits 100 ms before opening the browser. Any error from OpenBrowser is
                // swallowed, and its result is not used.
                await Task.Delay(100);
                try
                {
                    var bResult = await CrossShare.Current.OpenBrowser(file);
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}

/*
 * Backs a student page that shows two lists from one service response: to-do tasks, and homework
 * grouped by subject. Construction creates empty collections and then loads data. Both refresh
 * commands take the same path: fetch StudentTasksHomeWorkData from the school service, then let
 * HandleMasterObject turn it into bound collections. Tasks get a colour from their Finished text
 * and the current ItemTemplate; homework entries become SubjectList tabs, and choosing a subject
 * filters the stored homework data into MyHomeWorkListList. Task commands toggle options, pass a
 * copy to the edit page through MasterVM, or delete locally and then on the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Navigation;

using Prism.Commands;
using System.Diagnostics;
using MELVILIN.InfraStructure;
using MELVILIN.Services;
using System.Threading.Tasks;
using Prism.Services;
using Xamarin.Forms;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Views.StudentV2.Master;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace MELVILIN.Views.StudentV2.TasksHomeWork
{
    public class TasksHomeWorkPageViewModel : StudentViewModelBase
    {
        /// <summary>
        /// MasterVM, passed to the base, supplies the studentSetting and navigation used by every
        /// load and command below.
        /// </summary>
        public TasksHomeWorkPageViewModel(MasterPageViewModel masterVM) : base(masterVM) { InitiatePage(); }
        /// <summary>
        /// Runs from the constructor as async void, so the constructor returns before any data
        /// arrives. The collections are created before the await so the view binds to empty,
        /// non-null lists while loading.
        /// </summary>
        async void InitiatePage() {
            Title = "MyWorryPageViewModel";
            IsThereData = false;

            ItemTemplate = "Template1";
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

     
        #region ------------- Properties -------------
        bool _IsThereDataForMyHomeWork;
        public bool IsThereDataForMyHomeWork
        {
            get { return _IsThereDataForMyHomeWork; }
            set { SetProperty(ref _IsThereDataForMyHomeWork, value); }
        }

        bool _IsThereDataForTasks;
        public bool IsThereDataForTasks
        {
            get { return _IsThereDataForTasks; }
            set { SetProperty(ref _IsThereDataForTasks, value); }
        }
        /// <summary>
        /// Plain auto-property with no change notice on reassignment, so HandleMasterObject raises
        /// PropertyChanged by hand after replacing it.
        /// </summary>
        public ObservableCollection<MyToDoList> MyWorkListList { get; set; }
        /// <summary>
        /// Raw task list from the last response, kept as received before colouring and copying into
        /// MyWorkListList.
        /// </summary>
        IEnumerable<MyToDoList> MyWorkListData;

        ObservableCollection<HomeWorkItemsList> _MyHomeWorkListList;
        public ObservableCollection<HomeWorkItemsList> MyHomeWorkListList { get => _MyHomeWorkListList; set => SetProperty(ref _MyHomeWorkListList, value); }
        IEnumerable<StudentHomeWork> MyHomeWorkData;//Home work object response received from API and used to show items in the list
        ObservableCollection<SubjectItem> _SubjectList;
        public ObservableCollection<SubjectItem> SubjectList
        {
            get { return _SubjectList; }
            set { SetProperty(ref _SubjectList, value); }
        }

        /// <summary>
        /// Latest service response; each load or refresh overwrites it, and HandleMasterObject
        /// reads both of its lists.
        /// </summary>
        public StudentTasksHomeWorkData MasterObject { get; set; }

        SubjectItem _SelectedSubject;
        public SubjectItem SelectedSubject
        {
            get { return _SelectedSubject; }
            set
            {
                // The filter runs only for a non-null subject, so clearing the selection leaves
                // the current homework list in place.
                SetProperty(ref _SelectedSubject, value);
                if (SelectedSubject != null)
                {
                    LoadHomeWorkData();
                }
            }
        }
        #endregion

        #region ------------- Methods -------------
        private void LoadHomeWorkData()
        {//this function rearranges the data inside MyHomeWorkData variable and put the items belongs to the selected subject all within same list of HomeWorkItemsList used for UI binding
            // Set true even when no entry matches, so an empty list still counts as having data.
            // Example: entries Math with 2 items, Science with 1, Math with 3; selecting Math
            // yields 5 items in that order, because every entry with an equal SubjectAr is merged.
            IsThereDataForMyHomeWork = true;
            // Replaces the bound collection instead of clearing it; the property's setter tells
            // the list about the new instance.
            MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
            // MyHomeWorkData is reached here only through a non-null SelectedSubject, which
            // HandleMasterObject sets after it has built SubjectList from a non-null
            // MyHomeWorkData.
            foreach (var subjectHomeWork in MyHomeWorkData)
            {
                if (subjectHomeWork.SubjectAr == SelectedSubject.SubjectAr)
                {
                    foreach (var hmItem in subjectHomeWork.HomeWorkItemsListSub)
                    {

                        MyHomeWorkListList.Add(hmItem);
                    }
                }

            }
        }

        /// <summary>
        /// The IsBusy check drops a second call while one is in flight. Without internet nothing
        /// changes, so both flags keep their earlier values. A null response or any exception sets
        /// both flags false. IsBusy is cleared after the catch, so it is reset on every path.
        /// </summary>
        async Task LoadAllData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                    if (Utilities.DoIHaveInternet())
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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
                catch (Exception ex)
                {
                    Debug.WriteLine(ex);
                    IsThereDataForMyHomeWork = false;
                    IsThereDataForTasks = false;
                }
                IsBusy = false;
            }
        }
        /// <summary>
        /// Rebuilds both lists from MasterObject in two separate try blocks, so a failure in the
        /// tasks part does not stop the homework part.
        /// </summary>
        private void HandleMasterObject()
        {
            #region msater object tasks

            try
            {
                MyWorkListData = MasterObject.MyToDoList;

                // A new instance on each call; items added before an exception stay in it.
                MyWorkListList = new ObservableCollection<MyToDoList>();
                if (MyWorkListData != null)
                {
                    foreach (var item in MyWorkListData)
                    {

                        // Each item keeps the template name that is current at load time;
                        // ExecuteChangeListDispayCmd later changes only the page-level property.
                        item.ItemTemplate = ItemTemplate;
                        // A null Finished throws here, and the catch then sets IsThereDataForTasks
                        // false while leaving the list partly filled. Text containing the marker
                        // gives red, and any other text gives green.
                        if (item.Finished.Contains("لا"))
                            item.TaskColor = Color.FromHex("#FF0000");
                        else
                            item.TaskColor = Color.FromHex("#00FF00");
                        MyWorkListList.Add(item);

                    }
                }
                if (MyWorkListList?.Count > 0)
                    IsThereDataForTasks = true;
                else
                    IsThereDataForTasks = false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                IsThereDataForTasks = false;
            }
            // Needed because MyWorkListList has no notifying setter.
            RaisePropertyChanged("MyWorkListList");
            #endregion


            #region msater object home work
            try
            {
                MyHomeWorkData = MasterObject.StudentHomeWork;
                SubjectList = new ObservableCollection<SubjectItem>();//List of subjects to create tabs of these subjects
                if (MyHomeWorkData != null)
                {
                    foreach (var item in MyHomeWorkData)
                    {
                        // One tab per StudentHomeWork entry. Repeats are not merged, so two
                        // entries with the same SubjectAr give two tabs.
                        SubjectList.Add(new SubjectItem() { SubjectAr = item.SubjectAr, SubjectEn = item.SubjectEn });
                    }
                }
                if (SubjectList != null && SubjectList.Count > 0)
                {
                    if (SubjectList.Count > 0)
                    {
                        // This assignment already runs LoadHomeWorkData through the setter. The
                        // loop below then builds MyHomeWorkListList again with the same SubjectAr
                        // filter and replaces that result.
                        SelectedSubject = SubjectList[0];
                        IsThereDataForMyHomeWork = true;
                        MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();

                        foreach (var subjectHomeWork in MyHomeWorkData)
                        {
                            if (subjectHomeWork.SubjectAr == SelectedSubject.SubjectAr)
                            {
                                // A null HomeWorkItemsListSub throws here, and the catch sets
                                // IsThereDataForMyHomeWork false.
                                foreach (var hmItem in subjectHomeWork.HomeWorkItemsListSub)
                                {

                                    MyHomeWorkListList.Add(hmItem);
                                }
                            }
                            else
                            {
                                Debug.WriteLine("HomeWorkTasksPage: doesn't enter IF:  ");
                            }

                        }
                    }
                }
                else
                {
                    IsThereDataForMyHomeWork = false;
                    MyHomeWorkListList = new ObservableCollection<HomeWorkItemsList>();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                IsThereDataForMyHomeWork = false;
            }
            RaisePropertyChanged("SubjectList");
            // SubjectList and MyHomeWorkListList were replaced wholesale above.
            RaisePropertyChanged("MyHomeWorkListList");
            #endregion
        }
        #endregion


        string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }

        DelegateCommand _ChangeListDisplayCmd;
        /// <summary>
        /// Created on first access and then cached, so the binding always gets the same instance.
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd =>
            _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// Cycles Template1, Template2, Template3 and back to Template1; any other value is left
        /// unchanged. Only the page-level ItemTemplate changes here.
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
        public DelegateCommand<string> ExpandCollapseCmd =>
            _ExpandCollapseCmd ?? (_ExpandCollapseCmd = new DelegateCommand<string>(ExecuteExpandCollapseCmd));

        async void ExecuteExpandCollapseCmd(string ID)
        {

            // There is no break, so every item with a matching ID is toggled.
            foreach (var item in MyWorkListList)
            {
                if (item.ID == ID)
                {
                    item.ISOptionsVisible = !item.ISOptionsVisible;
                }
            }
        }

        #region ---------------Commands---------------
        private DelegateCommand<string> _EditTaskCMD;
        public DelegateCommand<string> EditTaskCMD =>
            _EditTaskCMD ?? (_EditTaskCMD = new DelegateCommand<string>(ExecuteEditTaskCMD));

        void ExecuteEditTaskCMD(string ID)
        {
            // Copies five fields into a new object rather than passing the bound item, and stops
            // at the first match.
            foreach (var item in MyWorkListList)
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

            // Navigation happens even when no ID matches; in that case NavParam keeps whatever it
            // held before.
            MasterVM.NavigateCmd.Execute("EditToDoListPage");
        }

        private DelegateCommand<string> _DeleteCMD;
        public DelegateCommand<string> DeleteCMD =>
            _DeleteCMD ?? (_DeleteCMD = new DelegateCommand<string>(ExecuteDeleteCMD));
        /// <summary>
        /// delete task item and remove it from DB
        /// </summary>
        /// <param name="ID">to recognize the selected item</param>
        async void ExecuteDeleteCMD(string ID)
        {
            try
            {
                // The item leaves the list before the server call, and the catch only logs, so the
                // removal stays if the call throws. With no match, FirstOrDefault gives null and
                // Remove finds nothing to remove.
                MyWorkListList.Remove(MyWorkListList.FirstOrDefault(x => x.ID == ID));
                var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                // Credentials and site data come from the current user settings. Title is sent
                // empty, and ID carries the selected item.
                ob.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                ob.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                ob.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                ob.Title = "";
                ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                ob.ID = ID;
                var res = await ss.DeleteTodoListItem(ob);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
        }
        #endregion
        async Task LoadData()
        {

        }

        #region ------------- Refreshing -------------
        /// <summary>
        /// Set true for the length of ExecuteRefreshHomeWorkCmd and cleared on every path out of
        /// it.
        /// </summary>
        bool _IsMyHomeWorkRefreshing;
        public bool IsMyHomeWorkRefreshing
        {
            get { return _IsMyHomeWorkRefreshing; }
            set { SetProperty(ref _IsMyHomeWorkRefreshing, value); }
        }

        bool _IsTasksRefreshing;
        public bool IsTasksRefreshing
        {
            get { return _IsTasksRefreshing; }
            set { SetProperty(ref _IsTasksRefreshing, value); }
        }

        DelegateCommand _RefreshHomeWorkCmd;
        public DelegateCommand RefreshHomeWorkCmd =>
            _RefreshHomeWorkCmd ?? (_RefreshHomeWorkCmd = new DelegateCommand(ExecuteRefreshHomeWorkCmd));

        /// <summary>
        /// Has no IsBusy guard, so it can overlap LoadAllData or the tasks refresh.
        /// HandleMasterObject rebuilds the tasks list as well as the homework list. Without
        /// internet, only the refreshing flag changes.
        /// </summary>
        async void ExecuteRefreshHomeWorkCmd()
        {
            try
            {
                IsMyHomeWorkRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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
                // Reset here on the normal path and again in the catch, so the refreshing state
                // ends either way.
                IsMyHomeWorkRefreshing = false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                IsMyHomeWorkRefreshing = false;
            }
        }

        DelegateCommand _RefreshTasksCmd;
        public DelegateCommand RefreshTasksCmd =>
            _RefreshTasksCmd ?? (_RefreshTasksCmd = new DelegateCommand(ExecuteRefreshTasksCmd));

        /// <summary>
        /// Follows the same steps as the homework refresh, but a null response clears only
        /// IsThereDataForTasks. IsTasksRefreshing is reset on both the normal and the exception
        /// path.
        /// </summary>
        async void ExecuteRefreshTasksCmd()
        {
            try
            {
                IsTasksRefreshing = true;
                if (Utilities.DoIHaveInternet())
                {
                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    MasterObject = new StudentTasksHomeWorkData() { MyToDoList = new System.Collections.Generic.List<MyToDoList>(), StudentHomeWork = new System.Collections.Generic.List<StudentHomeWork>() };
                    MasterObject = await ss.GetStudentTasksHomeWorkData();
                    if (MasterObject != null)
                    {
                        HandleMasterObject();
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
                Debug.WriteLine(ex);
                IsTasksRefreshing = false;
            }
        }
        #endregion

    }
}

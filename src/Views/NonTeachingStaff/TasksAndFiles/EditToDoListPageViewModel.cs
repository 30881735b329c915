/*
 * Backs a page that edits one existing to-do item. The constructor copies the navigated item's
 * title, ID, finished flag and date into bindable properties, and the click command saves the edit
 * by sending a new item built from those properties and then deleting the old item by its ID. Both
 * service calls carry the user's link, site, login, password and civil ID from the master view
 * model's settings. The save returns to the tasks-and-files page only after both calls finish.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Prism.Commands;
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    public class EditToDoListPageViewModel : MELVILIN.InfraStructure.V2.NonTeachingStaffViewModelBase
    {
        private string _ID; private DateTime _selecteddate;
        string _TaskTitle; string msg; bool done;

        public EditToDoListPageViewModel(TeacherMasterPageViewModel masterVM, object _NavParam) : base(masterVM)
        {
            InitiatePage(_NavParam);
        }
        /// <summary>
        /// Runs synchronously despite being async, since it awaits nothing; it expects the
        /// navigation parameter to be a MyToDoList.
        /// </summary>
        async void InitiatePage(object _NavParam)
        {
            Title = nameof(EditToDoListPageViewModel);
            // Earliest selectable date, so the picker cannot go before today.
            MinDateTime = DateTime.Today;
            MyToDoList NavParam = (MyToDoList)_NavParam;
            TaskTitle = NavParam.Title;
            ID = NavParam.ID;
            // Done is true when the item's Finished text contains the fixed marker; the save later
            // sends it as "1" or "0".
            Done = NavParam.Finished.Contains("نعم") ? true : false;
            try
            {
                // Dates arrive as eight digits, year then month then day; if parsing throws, the
                // current date and time is shown instead.
                SelectedDate = DateTime.ParseExact(NavParam.FormattedDate, "yyyyMMdd", null);
            }
            catch (Exception ex)
            {
                SelectedDate = DateTime.Now;
            }
        }
        public string ID { get { return _ID; } set { SetProperty(ref _ID, value); } }
        public DateTime MinDateTime { get; set; }
        public DateTime SelectedDate { get { return _selecteddate; } set { SetProperty(ref _selecteddate, value); } }
        public string TaskTitle { get { return _TaskTitle; } set { SetProperty(ref _TaskTitle, value); } }
        public string Msg { get { return msg; } set { SetProperty(ref msg, value); } }
        public bool Done { get { return done; } set { SetProperty(ref done, value); } }

        #region GoBack command
        DelegateCommand _GoBackCmd; public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
        }
        #endregion

        #region Click command
        DelegateCommand _ClickCmd; public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));
        async void ExecuteClickCmd()
        {
            // Records the stage for the error message: 1 until the add returns, then 2, so a Msg
            // starting "2 - " shows the new item was sent before the failure.
            int error = 1;
            try
            {
                // Clicks while a save is running do nothing.
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (string.IsNullOrEmpty(TaskTitle))
                    {
                        await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                        // Clears the busy flag before returning, otherwise every later click would
                        // be ignored.
                        IsBusy = false;
                        return;
                    }
                    SiteLinkObjectTodoStaff ToDoListObj = new SiteLinkObjectTodoStaff();
                    ToDoListObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ToDoListObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ToDoListObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ToDoListObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ToDoListObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;

                    ToDoListObj.Title = TaskTitle;
                    // Uses the same eight-digit format that InitiatePage parses.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    ToDoListObj.Finished = Done ? "1" : "0";

                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    string LL = await ss.AddTodoListbyStaff(ToDoListObj);
                    error = 2;
                    SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                    ob.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    ob.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ob.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ob.Title = "";
                    ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ob.ID = ID;
                    // The old item is deleted only after the new one is added, so an edit is a
                    // replace done by add then delete.
                    string xa = await ss.DeleteTodoListItem(ob);
                    MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // On failure the page stays open and shows the staged error instead of navigating.
                IsBusy = false;
                Msg = $"{error} - {ex.Message}";
            }
        }
        #endregion
    }
}

/*
 * Edits an existing to-do item for a staff user by recreating it rather than changing it in place.
 * The constructor fills the bindable fields from the navigation parameter. ClickCmd then sends a
 * new item built from those fields and deletes the original by its ID, through the school service
 * chosen for the master view model's settings. Both commands return to the tasks page through the
 * master view model, and IsBusy guards the save against being run twice at once.
 */
using System;
using Xamarin.Forms;
using Prism.Navigation;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.InfraStructure;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    public class EditToDoListPageViewModel : SchoolMgmtViewModelBase
    {
        public EditToDoListPageViewModel(TeacherMasterPageViewModel masterVM,
                object _NavParam) :
            base(masterVM)
        {
            InitiatePage(_NavParam);
        }

        /// <summary>
        /// Declared async void so the constructor can call it without waiting; it runs
        /// synchronously because it contains no await.
        /// </summary>
        private async void InitiatePage(object _NavParam)
        {


            Title = "EditToDoListPageViewModel";

            MinDateTime = DateTime.Today;

            // The parameter must be a MyToDoList, or the cast throws before any field is set.
            MyToDoList NavParam = ((MyToDoList)_NavParam);

            TaskTitle = NavParam.Title;
            ID = NavParam.ID;
            // Done is true when the item's Finished text contains the marker string; any other
            // text leaves the item not done.
            Done = (NavParam.Finished.Contains("نعم")) ? true : false ;
            try
            {
                // Expects an eight-digit year-month-day string such as the one ExecuteClickCmd
                // writes. A missing or malformed value falls back to the current date and time
                // instead of failing the page.
                SelectedDate = DateTime.ParseExact(NavParam.FormattedDate, "yyyyMMdd", null);
            }
            catch (Exception ex) 
            {
                SelectedDate = DateTime.Now;
            }
           

        }
       

        string _ID;
        public string ID
        {
            get { return _ID; }
            set { SetProperty(ref _ID, value); }
        }
        /// <summary>
        /// Plain property without change notification, so it is bound only at its constructor value
        /// of today's date.
        /// </summary>
        public DateTime MinDateTime { get; set; }
        DateTime _selecteddate;
        public DateTime SelectedDate
        {
            get { return _selecteddate; }
            set { SetProperty(ref _selecteddate, value); }
        }
        string _TaskTitle;
        public string TaskTitle
        {
            get { return _TaskTitle; }
            set { SetProperty(ref _TaskTitle, value); }
        }
        /// <summary>
        /// Shows the failure stage number and the exception message after a failed save.
        /// </summary>
        String msg;
        public String Msg
        {
            get { return msg; }
            set { SetProperty(ref msg, value); }
        }
        bool done;
        public bool Done
        {
            get { return done; }
            set { SetProperty(ref done, value); }
        }

        #region ---Go_Back---
        Prism.Commands.DelegateCommand _GoBackCmd;
        public Prism.Commands.DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd = new Prism.Commands.DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clears IsBusy before leaving so a save that is still running does not leave the flag
        /// set.
        /// </summary>
        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
        }
        #endregion


        #region ---Click---

        Prism.Commands.DelegateCommand _ClickCmd;
        public Prism.Commands.DelegateCommand ClickCmd =>
            _ClickCmd ?? (_ClickCmd = new Prism.Commands.DelegateCommand(ExecuteClickCmd));

        async void ExecuteClickCmd()
        {
            // Records how far the save got. It stays 1 if the add call fails and is 2 once the add
            // has returned, so Msg reads "2 - ..." for a failure during the delete.
            int error = 1;
            try
            {
                // Ignores taps while a save is running. Every exit below resets IsBusy, including
                // the empty-title return and the catch.
                if (IsBusy == false)
                {
                    IsBusy = true;
                    if (string.IsNullOrEmpty(TaskTitle))
                    {
                        await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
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
                    // Same "yyyyMMdd" format that InitiatePage parses, so an edited item can be
                    // reopened.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    // The service receives "1" or "0" for the completion flag.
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
                    // The old item is found only by the ID captured at page load. The title is
                    // sent empty.
                    ob.ID = ID;
                    string xa = await ss.DeleteTodoListItem(ob);

                    MasterVM.NavigateCmd.Execute("TasksAndFilesPage"); 
                    IsBusy = false;
                }
               
            }catch (Exception ex)
            {
                IsBusy = false;
                Msg = error + " - " + ex.Message;
            }
        }
        #endregion


    }
}

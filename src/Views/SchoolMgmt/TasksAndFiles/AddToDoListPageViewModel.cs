/*
 * View model for a page where a staff member adds a to-do item, with a title, a due date and a
 * done flag bound to its properties. ClickCmd checks the input and copies the stored user info
 * from the master view model into a request object. It sends that request through the school
 * service and then navigates to the tasks page. IsBusy blocks repeated submits while a save is
 * running, and GoBackCmd leaves the page without saving.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.TasksAndFiles
{
    /// <summary>
    /// Relies on masterVM both for navigation and for the studentSetting that holds the user info
    /// sent with each request.
    /// </summary>
    public class AddToDoListPageViewModel : SchoolMgmtViewModelBase
    {
        DateTime _selecteddate;
        string _TaskTitle;
        string msg;
        bool done;
        public AddToDoListPageViewModel(
            TeacherMasterPageViewModel masterVM            )
            : base(masterVM)
        {
            InitiatePage();

        }
        async void InitiatePage()
        {
            Title = nameof(AddToDoListPageViewModel);           
            // Captured once, when the view model is built, so it does not move forward while the
            // page stays open.
            MinDateTime = DateTime.Now;
          
        }

        public DateTime MinDateTime { get; set; }
        public DateTime SelectedDate
        {
            get { return _selecteddate; }
            set { SetProperty(ref _selecteddate, value); }
        }
        public string TaskTitle
        {
            get { return _TaskTitle; }
            set { SetProperty(ref _TaskTitle, value); }
        }
        public string Msg
        {
            get { return msg; }
            set { SetProperty(ref msg, value); }
        }
        public bool Done
        {
            get { return done; }
            set { SetProperty(ref done, value); }
        }
        #region Commands
        /// <summary>
        /// Commands are created on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd =>
            _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
        }
        DelegateCommand _ClickCmd;
        public DelegateCommand ClickCmd =>
            _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));
        async void ExecuteClickCmd()
        {
            try
            {
                // IsBusy works as a re-entry guard: taps are ignored while a save is in flight.
                // Each early return below resets it, or the button would stop responding.
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (string.IsNullOrEmpty(TaskTitle))
                    {
                        await App.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                        IsBusy = false;
                        return;
                    }
                    // DateTime.Today is midnight, so any time on today's date passes this check.
                    if (SelectedDate < DateTime.Today)
                    {
                        await App.Current.MainPage.DisplayAlert("خطأ", "يجب اختيار تاريخ اكبر من او يساوي تاريخ اليوم", "OK");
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
                    // Sent as eight digits: the year, then two-digit month and day, so March 5
                    // ends in 0305.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    ToDoListObj.Finished = Done ? "1" : "0";
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    // Navigation follows as soon as this call returns without throwing.
                    string LL = await ss.AddTodoListbyStaff(ToDoListObj);
                    IsBusy = false;

                    MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the alerts or the service call ends up here. The busy flag is
                // released and the message is shown through Msg, while the page stays open.
                IsBusy = false;
                Msg = ex.Message;
            }
        }
        #endregion
    }
}

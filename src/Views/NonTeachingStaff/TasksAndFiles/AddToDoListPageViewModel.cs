/*
 * Collects a task title, a due date and a finished flag, then submits them as a staff to-do item
 * through the school service built from the master view model's settings. The constructor sets the
 * earliest selectable date. ClickCmd checks the input, copies the signed-in user's link, login,
 * password, site and civil ID into the request, awaits the service and navigates back to the tasks
 * page. IsBusy blocks a second submit while one runs, and any exception's message ends up in Msg.
 */
using System;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;
using Prism.Commands;
using Xamarin.Forms;

namespace MELVILIN.Views.NonTeachingStaff.TasksAndFiles
{
    public class AddToDoListPageViewModel : InfraStructure.V2.NonTeachingStaffViewModelBase
    {
        #region Fields

        private DateTime _selecteddate;
        private string _TaskTitle;
        private string msg;
        private bool done;

        #endregion

        #region Constructors & Distructors
        public AddToDoListPageViewModel(TeacherMasterPageViewModel masterVM)
            : base(masterVM)
        {
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "AddToDoListPageViewModel";
            // Set once at construction and includes the current time; the submit handler
            // separately checks the date against today, so this bound alone does not decide
            // whether a date is accepted.
            MinDateTime = DateTime.Now;
        }
        #endregion
        #region Properties

        public DateTime MinDateTime { get; set; }
        public DateTime SelectedDate
        {
            get { return _selecteddate; }
            set {
                 SetProperty(ref _selecteddate , value);
                
            }
        }
        public string TaskTitle
        {
            get { return _TaskTitle; }
            set { SetProperty( ref _TaskTitle , value); }
        }

        public string Msg
        {
            get
            {
                return msg;
            }

            set
            {
                SetProperty(ref msg, value);
            }
        }

        public bool Done
        {
            get
            {
                return done;
            }

            set
            {
                SetProperty(ref done, value);
            }
        }

        #endregion
        #region CommandD
        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd
        {
            get => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        }
        /// <summary>
        /// Leaves without saving anything; IsBusy is cleared so the shared busy state does not stay
        /// set.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksAndFilesPage"); 
        }
        DelegateCommand _ClickCmd;
        public DelegateCommand ClickCmd
        {
            get => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));
        }

        private async void ExecuteClickCmd()
        {
            try {
                // Taps that arrive while a submit is still awaiting are ignored. Every exit path
                // below, whether a failed check, success or an exception, resets IsBusy so the
                // command can run again.
                if (!IsBusy) {
                    IsBusy = true;
                    if (string.IsNullOrEmpty(TaskTitle))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                        IsBusy = false;
                        return;
                    }
                    // Compares against today at midnight, so any time on today's date passes while
                    // yesterday fails. A SelectedDate that was never assigned keeps
                    // default(DateTime) and is rejected here.
                    if (SelectedDate < DateTime.Today)
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب اختيار تاريخ اكبر من او يساوي تاريخ اليوم", "OK");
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
                    // The date is sent as eight digits (year, two-digit month, two-digit day, no
                    // separators), and the finished flag as the text 1 or 0.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    ToDoListObj.Finished = Done ? "1" : "0";

                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // Navigation follows only if this call completes without throwing. A thrown
                    // exception is caught below and keeps the user on this page with its message
                    // in Msg.
                    var LL = await ss.AddTodoListbyStaff(ToDoListObj);
                    IsBusy = false;
                    MasterVM.NavigateCmd.Execute("TasksAndFilesPage");

                }
            }
            catch (Exception ex) {
                IsBusy = false;
                Msg = ex.Message;
            }
        }
        #endregion
    }
}

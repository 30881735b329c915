/*
 * Backs a page where a student enters a to-do item, with its title, date and done flag bound to
 * properties. On submit, it checks the title and date, then copies the login details from the
 * master view model's student settings into a request object. It sends that object through the
 * school service the factory picks for those settings. Both a successful submit and the back
 * command navigate the master view model to the tasks homework page, and exceptions land in Msg.
 * IsBusy blocks re-entry and is reset on each exit path.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.MyHomeWork
{
    public class AddToDoListPageViewModel : InfraStructure.V2.StudentViewModelBase
    {
        public AddToDoListPageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
          InitiatePage();
        }
        #region Methods
        private async void InitiatePage()
        {

            Title = "AddToDoListPageViewModel";
            // MinDateTime is captured once when the view model is built, including the time of
            // day, and it raises no change notification.
            MinDateTime = DateTime.Now;

        }
        #endregion
        #region properties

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

        string msg;
        public string Msg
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
        #endregion


        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksHomeWorkPage");
        }
        #region Command
        DelegateCommand _ClickCmd;
        public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));
        async void ExecuteClickCmd()
        {

            try
            {
                // Ignoring taps while IsBusy is true stops a second submission while an awaited
                // alert or service call is still running.
                if (!IsBusy)
                {
                    IsBusy = true;

                    if (string.IsNullOrEmpty(TaskTitle)){
                        await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                        IsBusy = false;
                        return;
                    }

                    // The check compares against the start of today, so any time today passes but
                    // any day before fails.
                    if (SelectedDate < DateTime.Today)
                    {
                        await Application.Current.MainPage.DisplayAlert("خطأ", "يجب اختيار تاريخ اكبر من او يساوي تاريخ اليوم", "OK");
                        IsBusy = false;
                        return;
                    }
                    SiteLinkObjectTodo ToDoListObj = new SiteLinkObjectTodo();

                    ToDoListObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ToDoListObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ToDoListObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ToDoListObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    ToDoListObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;


                    ToDoListObj.Title = TaskTitle;
                    // The date is sent as eight digits of year, month and day with no separators.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    // The done flag is sent as the text "1" or "0".
                    ToDoListObj.Finished = Done ? "1" : "0";

                    var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // The result is not read, so navigation follows as soon as the call returns
                    // without throwing.
                    var LL = await ss.AddTodoList(ToDoListObj);
                    IsBusy = false;
                    MasterVM.NavigateCmd.Execute("TasksHomeWorkPage");

                }
            }
            catch (Exception ex)
            {
                // Clearing IsBusy here lets the user submit again after a failure.
                IsBusy = false;
                Msg = ex.Message;
            }
        }

        #endregion


    }
}

/*
 * A teacher-side form model for adding a to-do item that binds a title, a date and a done flag.
 * When ClickCmd runs, it checks them, then copies the signed-in user's link, login, password, site
 * and civil ID from the master view model's settings into a SiteLinkObjectTodoStaff. It sends that
 * object through the school service picked for those same settings. After the call, or through
 * GoBackCmd, it asks the master view model to navigate to TasksAndFilesPage. IsBusy blocks a
 * second save while one is running and is cleared on every exit path.
 */
using Prism.Commands;
using System;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.InfraStructure;
using MELVILIN.Services;
using Xamarin.Forms;
using MELVILIN.Views.Teacher.TeacherMaster;
using MELVILIN.Views;

namespace MELVILIN.Views.Teacher.TasksAndFiles
{
    public class AddToDoListPageViewModel : TeacherViewModelBase
    {
        #region /// Properties /// 
        private DateTime _selecteddate;
        private string _TaskTitle;
        private string msg;
        private  bool done;
        /// <summary>
        /// Set once at construction; as a plain auto-property it raises no change notification.
        /// </summary>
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
        #endregion

        #region /// Constractor/// 
        public AddToDoListPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        #endregion
        #region /// Methods/// 
       async void InitiatePage()
        {
            Title = "AddToDoListPageViewModel";
            // Holds the construction time including clock time, while ClickCmd's check compares
            // against DateTime.Today instead.
            MinDateTime = DateTime.Now;
           
        }
        #endregion

        #region /// Commands/// 
        DelegateCommand _GoBackCmd;
        /// <summary>
        /// Created on first read and cached, so every binding gets the same command instance.
        /// </summary>
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
        }
        DelegateCommand _ClickCmd;
        public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));
        async void ExecuteClickCmd()
        {
            try
            {
                // A second tap while a save is still awaiting does nothing.
                if (!IsBusy)
                {
                    IsBusy = true;
                    // Null or empty titles are rejected; a whitespace-only title passes.
                    if (string.IsNullOrEmpty(TaskTitle))
                    {
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                        IsBusy = false;
                        return;
                    }
                    // Today's midnight is the bound, so any time today passes, while any date
                    // before today is rejected.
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
                    // The format gives eight digits, year then month then day, with no separators.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    // The flag is sent as the string "1" or "0".
                    ToDoListObj.Finished = Done ? "1" : "0";
                    
                    // The service is chosen from the same settings the credentials were copied
                    // from.
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    var LL =await ss.AddTodoListbyStaff(ToDoListObj);
                    // Reached only if the service call completes without throwing.
                    IsBusy = false;
                    MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
                }
               
            }
            catch(Exception ex)
            {
                // A failure from an alert or the service call clears the busy flag and shows the
                // exception text through Msg, leaving the page open.
                IsBusy = false;
                Msg = ex.Message;
            }
            
        }
        #endregion
    }

}

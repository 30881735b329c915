/*
 * Lets a teacher edit one to-do item passed in as a navigation parameter. The constructor copies
 * the item's title, ID, finished flag and date into bindable properties. ClickCmd saves the edit
 * as two service calls: it first adds a new item built from the current property values, then
 * deletes the original item by its ID, and finally navigates back to the tasks page. Both commands
 * use IsBusy as a shared guard and clear it on every exit path, and a failure is reported through
 * Msg rather than an alert.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.AppModel;
using Prism.Services;
using Refit;
using System;
using System.Linq;
using Xamarin.Forms;
using MELVILIN.Views.Teacher.TeacherMaster;
using MELVILIN.InfraStructure.V2;

namespace MELVILIN.Views.Teacher.TasksAndFiles 
{
	public class EditToDoListPageViewModel : TeacherViewModelBase
	{
        /// <summary>
        /// The parameter must be a MyToDoList; any other type makes the cast in InitiatePage throw,
        /// and null throws when its Title is read.
        /// </summary>
        public EditToDoListPageViewModel(TeacherMasterPageViewModel masterVM , object _NavParam)
			:base(masterVM)

		{
            
			InitiatePage(_NavParam);
		}



        async void InitiatePage(object _NavParam)
		{
			Title = "EditToDoListPageViewModel";

            MinDateTime = DateTime.Today;

            MyToDoList NavParam = (MyToDoList)_NavParam;
            TaskTitle = NavParam.Title;
            ID = NavParam.ID ;
            // The finished flag is true when the Finished text contains a fixed marker string,
            // while saving sends it back as "1" or "0" instead.
            Done = (NavParam.Finished.Contains("نعم") ? 1 : 0) == 1 ? true : false;
            try
            {
                // FormattedDate must be eight digits in year, month, day order; anything else,
                // including null, falls back to the current date and time.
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
            get{ return _ID;}
            set
            {
                SetProperty(ref _ID, value);
            }
        }

        public DateTime MinDateTime { get; set; }

        DateTime _selecteddate;
        public DateTime SelectedDate
        {
            get { return _selecteddate; }
            set
            {
                SetProperty(ref _selecteddate, value);
            }
        }

        string _TaskTitle;
        public string TaskTitle
        {
            get
            {
                return _TaskTitle;
            }
            set
            {
                SetProperty(ref _TaskTitle, value);
            }
        }

        string msg;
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

        bool done;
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


        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            // IsBusy is cleared first so a save left running does not keep the guard set after
            // leaving the page.
            MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
        }

		DelegateCommand _ClickCmd;
		public DelegateCommand ClickCmd =>
			_ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));

		async void ExecuteClickCmd()
		{
            int error=1;
            
                try
                {
                    // Ignores taps while a save is already running, so repeated clicks cannot send
                    // duplicate add and delete calls.
                    if (!IsBusy)
                    {

                        IsBusy = true;

                        // An empty or null title stops the save before any service call and clears
                        // IsBusy so the user can correct it and retry.
                        if (string.IsNullOrEmpty(TaskTitle))
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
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
                        // The date goes out in the same yyyyMMdd format that InitiatePage parses
                        // when loading.
                        ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                        ToDoListObj.Finished = Done ? "1" : "0";

                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        var LL = await ss.AddTodoListbyStaff(ToDoListObj);

                        // From here on, a thrown error means the new item was already added, so
                        // Msg starts with 2 instead of 1 and tells which call failed.
                        error =2;

                     
                        SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                        ob.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                        ob.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                        ob.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                        ob.Title = "";
                        ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                        ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                        // Only ID identifies the item to delete, which is why Title is sent empty.
                        ob.ID = ID;
                        var XA = await ss.DeleteTodoListItem(ob);

                        
                        // Navigation happens only after both calls return; on an exception the
                        // page stays open with Msg set and IsBusy cleared.
                        MasterVM.NavigateCmd.Execute("TasksAndFilesPage");
                        IsBusy = false;

                    }

                }

                catch (Exception ex)
                {
                    IsBusy = false;
                    Msg = error + " - " +ex.Message;
                }
            }

        
		
    }



}

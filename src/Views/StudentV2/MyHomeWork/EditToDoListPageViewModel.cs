/*
 * Loads an existing to-do item passed in as a navigation parameter into bindable properties, and
 * lets the page edit its title, date and finished flag. A save sends a new item with the edited
 * values to the school service, then deletes the old item by its ID. The constructor fills the
 * state through InitiatePage. ClickCmd reads that state and builds both request objects from the
 * user info held by the master view model. IsBusy blocks a second save while one is running, and
 * Msg reports a failure prefixed with the stage it reached.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using MELVILIN.Services;
using MELVILIN.InfraStructure;
using Prism.Services;
using Prism.Navigation;
using MELVILIN.Models;
using Prism.Commands;
using MELVILIN.InfraStructure.V2;
using Telerik.XamarinForms.DataControls.Calendar;

namespace MELVILIN.Views.StudentV2.MyHomeWork
{
    public class EditToDoListPageViewModel : StudentViewModelBase
    {
        #region Attribute
        private string _ID;
        private DateTime _selecteddate;
        private string _TaskTitle;
        /// <summary>
        /// Holds the last save failure as "stage - message" and stays empty until a save throws.
        /// </summary>
        private string msg;
        private bool done;

        private DelegateCommand _GoBackCmd;
        private DelegateCommand _ClickCmd;
        #endregion
        #region Constructor
        /// <summary>
        /// The navigation parameter must be a MyToDoList, because InitiatePage casts it directly
        /// and any other type makes the cast throw.
        /// </summary>
        public EditToDoListPageViewModel(Master.MasterPageViewModel masterVM, object _NavParam) : base(masterVM)
        {

            InitiatePage(_NavParam);

        }
        #endregion
        #region InitiatePage
        private async void InitiatePage(object _NavParam)
        {
            Title = "EditToDoListPageViewModel";

            // DateTime.Today carries no time of day, so a lower bound set from it still accepts
            // today itself.
            MinDateTime = DateTime.Today;
            MyToDoList NavParam = (MyToDoList)_NavParam;
            TaskTitle = NavParam.Title;
            ID = NavParam.ID;
            // Done is true when the Finished text contains the marker string anywhere; any other
            // text, including an empty one, leaves it false.
            Done = (NavParam.Finished.Contains("نعم")) ? true : false;
            try
            {
                // FormattedDate must be exactly eight digits in year, month, day order, the same
                // form ExecuteClickCmd writes back, so a load and save round trip keeps the day.
                SelectedDate = DateTime.ParseExact(NavParam.FormattedDate, "yyyyMMdd", null);

            }
            catch (Exception)
            {
                // Any parse failure, including a null or malformed string, falls back to the
                // current moment instead of the default DateTime.
                SelectedDate = DateTime.Now;
            }
            
        }
        #endregion
        #region Attribute in need of set and get
        public string ID
        {
            get
            {
                return _ID;
            }
            set
            {
                SetProperty(ref _ID, value);
            }
        }
        public DateTime MinDateTime { get; set; }
        public DateTime SelectedDate
        {
            get
            {
                return this._selecteddate;
            }
            set
            {
                SetProperty(ref _selecteddate, value);
            }
        }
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
        #region GoBack
        public DelegateCommand GoBackCmd
        {
            get => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));
        }
        private void ExecuteGoBackCmd()
        {
            // Resets IsBusy before leaving so the flag is not carried over from an interrupted
            // save.
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("TasksHomeWorkPage");

        }
        #endregion
        #region Save Task
        public DelegateCommand ClickCmd
        {
            get => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));
        }
        private async void ExecuteClickCmd()
        {
            // Records the stage reached for the error message: 1 means the failure came before or
            // during the add call, 2 means it came at the delete step or the navigation after it.
            int error = 1;
            try
            {
                // A second tap while a save is still running does nothing.
                if (!IsBusy)
                {


                    IsBusy = true;
                    //check user Add or Edit Task before save
                    if (string.IsNullOrEmpty(TaskTitle))
                    {
                        await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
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
                    // Written in the same yyyyMMdd form that InitiatePage parses.
                    ToDoListObj.Date = SelectedDate.ToString("yyyyMMdd");
                    // The service takes the finished flag as "1" or "0", unlike the text that
                    // InitiatePage reads it from.
                    ToDoListObj.Finished = Done ? "1" : "0";
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    // An edit is made by creating a new item with the edited values. The old item
                    // is removed only after this call returns, so a failure here leaves the
                    // original untouched.
                    var LL = await ss.AddTodoList(ToDoListObj);
                    error = 2;

                    SiteLinkObjectTodo ob = new SiteLinkObjectTodo();
                    ob.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    ob.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    ob.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    // Only ID selects the item to delete, so the title is sent empty.
                    ob.Title = "";
                    ob.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    ob.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    ob.ID = ID;
                    var xa = await ss.DeleteTodoListItem(ob);

                    MasterVM.NavigateCmd.Execute("TasksHomeWorkPage");
                    IsBusy = false;




                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                // For example, an exception thrown by the delete call shows "2 - " followed by the
                // exception message.
                Msg = error + " - " + ex.Message;
            }
        }
        #endregion
    }




}

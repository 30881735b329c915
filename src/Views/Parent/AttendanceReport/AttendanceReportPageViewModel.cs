/*
 * Loads and shows a selected student's attendance records, for a parent, over a date range picked
 * on the page. Setup gives the range defaults of the first day of the current month through now.
 * The absence command checks the range and builds the service input from the selected student held
 * by the master view model. It then hands that input to LoadData, which builds school settings
 * from the same master view model. LoadData fetches the records through the service factory and
 * sets AttendaceList, IsThereData and ErrorMessage for the view. A separate command cycles the
 * list's item template.
 */
#region

using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using MELVILIN.Views.Parent.ParentMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

#endregion

namespace MELVILIN.Views.Parent.AttendanceReport
{
    public class AttendanceReportPageViewModel :  ParentViewModelBase
    {
        #region constructor
        public AttendanceReportPageViewModel(ParentMasterPageViewModel masterVM) : base(masterVM)
        {
            // InitiatePage awaits nothing, so all of its assignments finish before the constructor
            // returns.
            InitiatePage();
        }

        private async void InitiatePage()
        {
            Title = "AttendanceReportPageViewModel";
            IsThereData = false;
            ItemTemplate = "Template2";
            AttendaceList = new ObservableCollection<StudentAttendance>();
            AttendanceData = new List<StudentAttendance>();
            // On the 15th of a month, for example, StartDate becomes the 1st of that month at
            // midnight, and EndDate becomes the 15th at the current time.
            StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            EndDate = DateTime.Now;
            ErrorMessage = "";
        }

        #endregion

        #region fields

        private string _ErrorMessage;
        private DateTime _StartDate;
        private DateTime _EndDate;
        private string _ItemTemplate;
        /// <summary>
        /// Keeps the raw result of the last successful service call, which AttendaceList is then
        /// copied from.
        /// </summary>
        private IEnumerable<StudentAttendance> AttendanceData;
        private DelegateCommand _ChangeListDisplayCmd;
        private DelegateCommand _AbsenseDaysCmd;
        #endregion


        #region Properties
        public string ErrorMessage {
            get { return _ErrorMessage; }
            set { SetProperty(ref _ErrorMessage, value); }
        }

        public DateTime StartDate
        {
            get { return _StartDate; }
            set { SetProperty(ref _StartDate, value); }
        }

        public DateTime EndDate
        {
            get { return _EndDate; }
            set { SetProperty(ref _EndDate, value); }
        }

        public string ItemTemplate {
            get { return _ItemTemplate; }
            set { SetProperty(ref _ItemTemplate, value); }
        }
       

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        private async void ExecuteChangeListDispayCmd()
        {
            // This cycles Template1 to Template2 to Template3 and back to Template1. Any other
            // value leaves ItemTemplate unchanged. Setup starts the cycle at Template2.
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
        }

        ObservableCollection<StudentAttendance> _AttendaceList;
        public ObservableCollection<StudentAttendance> AttendaceList { get { return _AttendaceList; } set { SetProperty(ref _AttendaceList, value); } }

        public DelegateCommand AbsenseDaysCmd => _AbsenseDaysCmd ?? (_AbsenseDaysCmd = new DelegateCommand(ExecuteAbsenseDaysCmd));

        private async void ExecuteAbsenseDaysCmd()
        {
            // Both checks compare full DateTime values, time of day included. A failing check
            // shows an alert and returns before any service call.
            if (EndDate < StartDate)
            {
                // Clearing the message keeps an earlier no-data text from showing behind the
                // alert.
                ErrorMessage = "";
                await Application.Current.MainPage.DisplayAlert("خطأ", "التاريخ من - لابد ان يكون اقل من التاريخ الى", "OK");
                return;
            }

            // The default EndDate, set to DateTime.Now during setup, is always earlier than this
            // later reading of Now, so the default range passes.
            if(EndDate > DateTime.Now)
            {
                ErrorMessage = "";
                await Application.Current.MainPage.DisplayAlert("خطأ", "التاريخ الى - لابد ان يكون اقل من اليوم", "OK");
                return;
            }

            // Only the date parts travel to the service, as yyyy-MM-dd strings, so the times on
            // StartDate and EndDate are dropped.
            AttendanceInput ServiceInput = new AttendanceInput
            {
                CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString(),
                FromDate = StartDate.ToString("yyyy-MM-dd"),
                ToDate = EndDate.ToString("yyyy-MM-dd")
            };

            await LoadData(ServiceInput);
        }
       
        private async Task LoadData(AttendanceInput ServiceInput)
        {
            // While a load is running, any further call returns at once and does nothing. IsBusy
            // is reset at the end of the method.
            if (!IsBusy)
            {
                IsBusy = true;
                IsThereData = false;
                // An existing list is cleared in place. Either way the list is empty afterwards,
                // so the fetch below runs on every load.
                if (AttendaceList == null)
                {
                    AttendaceList = new ObservableCollection<StudentAttendance>();
                }
                else
                {
                    AttendaceList.Clear();
                }


                if (AttendaceList.Count <= 0)
                {
                    try
                    {
                        // The civil ID and school link come from the selected student, while the
                        // login name, password, role and type are copied from the master view
                        // model's settings. The factory picks the service from these settings.
                        StudentSetting parentSettings = new StudentSetting();
                        parentSettings.userInfo = new UserInfoData();
                        parentSettings.userInfo.CivilID = MasterVM.SelectedStudnet.Student_Civil_ID.ToString();
                        parentSettings.userInfo.ClassName = "";
                        parentSettings.userInfo.LinkUrl = MasterVM.SelectedStudnet.student_SchoolUrl;
                        parentSettings.userInfo.SiteUrl = "https://portal.school.example";
                        parentSettings.userInfo.SubjectName = "";
                        parentSettings.userInfo.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                        parentSettings.userInfo.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                        parentSettings.userInfo.UserRole = MasterVM.studentSetting.userInfo.UserRole;
                        parentSettings.userInfo.userSID = "";
                        parentSettings.userInfo.UserType = MasterVM.studentSetting.userInfo.UserType;
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(parentSettings);
                        AttendanceData = await ss.GetStudentAttendance(ServiceInput);

                        // A fresh collection replaces the bound one and is then filled item by
                        // item.
                        AttendaceList = new ObservableCollection<StudentAttendance>();
                        foreach (var item in AttendanceData)
                        {
                            AttendaceList.Add(item);
                        }

                    }
                    catch (Exception)
                    {
                    }
                }
                // Replaces a null list with an empty one, so the view always has a collection to
                // bind to.
                if (AttendaceList == null) AttendaceList = new ObservableCollection<StudentAttendance>();

                // IsThereData becomes true only when at least one record came back. An empty
                // result or a failed fetch shows the no-data message instead.
                if (AttendaceList?.Count > 0)
                {
                    IsThereData = true;
                }
                else
                {
                    IsThereData = false;
                    ErrorMessage = "لا يوجد بيانات";
                }

                IsBusy = false;
            }
        }
        #endregion
    }
}

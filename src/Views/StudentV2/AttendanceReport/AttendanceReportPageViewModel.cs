/*
 * Backs a student attendance report with a date range, a list display template name and the list
 * of attendance records shown. The range starts on the first of the current month and ends at the
 * current time. The absence-days command checks the range and builds an AttendanceInput from the
 * student's CivilID and the two dates. It passes that input to LoadData, which fetches records
 * through the school service for the master view model's settings and removes repeated absence
 * dates. LoadData then sets IsThereData and ErrorMessage, and IsBusy keeps two loads from running
 * at once.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Services;
using Plugin.Connectivity;
using Prism.Commands;
using Prism.Mvvm;
using Syncfusion.SfListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.DataControls.RadialMenu;
using Telerik.XamarinForms.DataControls.RadialMenu.Triggers;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.AttendanceReport
{
    public  class AttendanceReportPageViewModel : InfraStructure.V2.StudentViewModelBase
    {
        #region " Private "
        string _ErrorMessage;
        DateTime _StartDate;
        DateTime _EndDate;
        string _ItemTemplate;

        /// <summary>
        /// Raw result of the last service call, kept before duplicate dates are removed.
        /// </summary>
        IEnumerable<StudentAttendance> AttendanceData;

        DelegateCommand _ChangeListDisplayCmd;
        DelegateCommand _AbsenseDaysCmd;

        #endregion

        #region " constructor "

        public AttendanceReportPageViewModel(Master.MasterPageViewModel masterVM)
            : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Sets the starting state only; no data is fetched until the absence-days command runs.
        /// </summary>
        async void InitiatePage()
        {

            Title = "AttendanceReportPageViewModel";
            IsThereData = false;
            // Template2 is the starting value, so the first display change moves to Template3.
            ItemTemplate = "Template2";
            AttendaceList = new System.Collections.ObjectModel.ObservableCollection<StudentAttendance>();
            AttendanceData = new List<StudentAttendance> { };
            // For example, on the 17th of a month the range runs from midnight on day 1 of that
            // month to the current moment.
            StartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            EndDate = DateTime.Now;
            ErrorMessage = "";

        }

        #endregion

        #region " properties "


        public string ErrorMessage
        {
            get { return _ErrorMessage; }
            set { this.SetProperty(ref _ErrorMessage, value); }
        }

        public DateTime StartDate
        {
            get { return _StartDate; }
            set { this.SetProperty(ref _StartDate, value); }
        }

        public DateTime EndDate
        {
            get { return _EndDate; }
            set { this.SetProperty(ref _EndDate, value); }
        }

        public String ItemTemplate
        {
            get { return _ItemTemplate; }
            set { this.SetProperty(ref _ItemTemplate, value); }
        }

        #endregion

        #region " Command "


        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Cycles Template1 to Template2 to Template3 and back to Template1; any other value is
        /// left unchanged.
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
        }

        ObservableCollection<StudentAttendance> _AttendaceList;
        public ObservableCollection<StudentAttendance> AttendaceList { get => _AttendaceList; set => SetProperty(ref _AttendaceList, value); }

        public DelegateCommand AbsenseDaysCmd => _AbsenseDaysCmd ?? (_AbsenseDaysCmd = new DelegateCommand(ExecuteAbsenseDaysCmd));
        async void ExecuteAbsenseDaysCmd()
        {
            // Each failed check clears ErrorMessage and shows an alert instead of loading; EndDate
            // is compared with the current moment, including the time of day.
            if (EndDate < StartDate)
            {
                ErrorMessage = "";
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "التاريخ من - لابد ان يكون اقل من التاريخ الى", "OK");
                return;
            }
            if (EndDate > DateTime.Now)
            {
                ErrorMessage = "";
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "التاريخ الى - لابد ان يكون اقل من اليوم", "OK");
                return;
            }

            // Only the date part is sent, so the times held in StartDate and EndDate do not change
            // the query.
            var ServiceInput = new AttendanceInput
            {
                CivilID = MasterVM.studentSetting.userInfo.CivilID,
                FromDate = StartDate.ToString("yyyy-MM-dd"),
                ToDate = EndDate.ToString("yyyy-MM-dd")
            };

            await LoadData(ServiceInput);
        }

        async Task LoadData(AttendanceInput ServiceInput)
        {
            // A call made while a load is running does nothing, so repeated taps cannot start
            // overlapping requests.
            if (!IsBusy)
            {
                IsBusy = true;
                IsThereData = false;
                if (AttendaceList == null)
                {
                    AttendaceList = new System.Collections.ObjectModel.ObservableCollection<StudentAttendance>();
                }
                else
                {
                    AttendaceList.Clear();
                }

                // The list was just cleared or created, so its count is zero here and the fetch
                // always runs.
                if (AttendaceList.Count <= 0)
                {

                    // Any exception from the service is swallowed, and the checks below then
                    // report whatever the list holds, showing the no-data message if it is empty.
                    try
                    {
                        var ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        this.AttendanceData = await ss.GetStudentAttendance(ServiceInput);
                        // Replacing the collection raises a property change for AttendaceList, so
                        // bound views pick up the new list.
                        AttendaceList = new System.Collections.ObjectModel.ObservableCollection<StudentAttendance>();
                        foreach (var item in this.AttendanceData)
                        {
                            // Keeps only the first record for each AbsentDate; for example,
                            // records dated 3, 3 and 5 give two rows.
                            var temp = AttendaceList.FirstOrDefault(x => x.AbsentDate == item.AbsentDate);
                            if (temp == null)
                            {
                                AttendaceList.Add(item);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (AttendaceList == null)
                    AttendaceList = new ObservableCollection<StudentAttendance>();
                // A non-empty result sets IsThereData but leaves ErrorMessage as it was; an empty
                // one sets the no-data message.
                if (AttendaceList?.Count > 0)
                {
                    IsThereData = true;
                }
                else
                {
                    IsThereData = false;
                    ErrorMessage = "لا يوجد بيانات";
                }

                // This line is reached on every path, because the catch stops service errors from
                // skipping it.
                IsBusy = false;
            }
        }


        #endregion
    }
}

/*
 * Backs the non-teaching-staff survey page by fetching the current survey items from the school
 * service, keeping them in SurveyData as a cache and copying them into the bound SurveyList.
 * ChangeListDisplayCmd cycles ItemTemplate through three display modes and rebuilds the list from
 * the cache. The three respond commands post answer 1, 2 or 3 for a question and then fetch the
 * list again. IsBusy guards loading and IsResponseBusy guards answering, so a call made while one
 * is running is dropped, not queued. After each response the page is reset through InitiatePage,
 * which clears the lists and reloads from the service.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using MELVILIN.Services;
using MELVILIN.Models;
using MELVILIN.InfraStructure;
using MELVILIN.Interfaces;
using MELVILIN.InfraStructure.V2;
using TeacherMaster = MELVILIN.Views.NonTeachingStaff.TeacherMaster;

namespace MELVILIN.Views.NonTeachingStaff.Survey
{
    public class SurveyPageViewModel : NonTeachingStaffViewModelBase
    {
        #region Constructor

        public SurveyPageViewModel(TeacherMaster.TeacherMasterPageViewModel masterVM
        ) : base(masterVM)
        {
            // InitiatePage is async void and is not awaited, so the constructor returns before the
            // first fetch finishes; the view starts with an empty list and IsThereData false.
            InitiatePage();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resets the page to its starting state: display mode Template2 and empty SurveyList and
        /// SurveyData. Because SurveyList is then empty, LoadData goes to the service instead of
        /// reusing the cache, unless IsBusy is already set, in which case nothing is loaded.
        /// </summary>
        private async void InitiatePage()
        {

            this.Title = "SurveyPageViewModel";
            IsThereData = false;
            IsResponseBusy = false;
            ItemTemplate = "Template2";

            // Both collections must exist before LoadData runs, because it reads SurveyList.Count
            // without a null check and may enumerate SurveyData.
            SurveyList = new ObservableCollection<NewSurveyItem>();
            SurveyData = new List<NewSurveyItem>();

            await LoadData();
        }
        #endregion

        #region Propreties

        private bool _IsResponseBusy;
        public bool IsResponseBusy
        {
            get { return _IsResponseBusy; }
            set { SetProperty(ref _IsResponseBusy, value); }
        }


        private string _ItemTemplate;
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Holds the last service result. LoadData's rebuild branch copies from it when only the
        /// display mode has changed.
        /// </summary>
        IEnumerable<NewSurveyItem> SurveyData;


        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Advances Template1 to Template2, Template2 to Template3 and Template3 back to Template1;
        /// an ItemTemplate outside those three stays as it is. The following LoadData normally
        /// takes its rebuild branch and reuses SurveyData without a network call, but if the list
        /// is empty it fetches again.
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

            await LoadData();

        }


        private DelegateCommand<string> _RespondToSurveyCmd1;
        public DelegateCommand<string> RespondToSurveyCmd1 => _RespondToSurveyCmd1 ?? (_RespondToSurveyCmd1 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd1));
        /// <summary>
        /// Posts answer "1" for the question whose ID arrives as the command parameter, then
        /// refreshes the list. While IsResponseBusy is true, a further tap on this command or
        /// either of the other two respond commands does nothing.
        /// </summary>
        async void ExecuteRespondToSurveyCmd1(string qID)
        {
            if (IsResponseBusy == false)
            {
                IsResponseBusy = true;
                try
                {
                    //student/parent user role modification
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserRole;


                    // The answer carries the logged-in user's identity, site links and credentials
                    // from MasterVM.studentSetting.userInfo, and OtherAnswer is always sent empty.
                    SiteLinkObjectNewSurveyAnswer SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
                    SurveyAnswerObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    SurveyAnswerObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    SurveyAnswerObj.OtherAnswer = "";
                    SurveyAnswerObj.QuestionID = qID;
                    SurveyAnswerObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    SurveyAnswerObj.SubmittedAnswer = "1";
                    SurveyAnswerObj.Submitted_By = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    SurveyAnswerObj.UserType = MasterVM.studentSetting.userInfo.UserRole;


                    string w =await ss.AddNewSuveryAnswer(SurveyAnswerObj);

                    // The refetch replaces both the cache and SurveyList, but no change
                    // notification is raised here. The view sees fresh data only through the
                    // reload that InitiatePage triggers below.
                    SurveyData = await ss.GetNewSurvey();
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (var item in SurveyData)
                    {
                        SurveyList.Add(item);
                    }

                }
                catch (Exception ex)
                {

                    // Failures from posting or fetching are swallowed. SurveyList keeps whatever
                    // collection it held when the failure occurred, so IsThereData below reflects
                    // that list.
                    Exception s = ex;

                }

                if (SurveyList?.Count > 0) IsThereData = true;
                else IsThereData = false;

                IsResponseBusy = false;

                // Resets the display mode to Template2, discards the list just fetched and reloads
                // from the service. InitiatePage is not awaited, so this handler ends before that
                // reload completes.
                InitiatePage();
            }


        }




        private DelegateCommand<string> _RespondToSurveyCmd2;
        public DelegateCommand<string> RespondToSurveyCmd2 => _RespondToSurveyCmd2 ?? (_RespondToSurveyCmd2 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd2));
        /// <summary>
        /// Same flow as RespondToSurveyCmd1, but it submits answer "2".
        /// </summary>
        async void ExecuteRespondToSurveyCmd2(string qID)
        {
            if (IsResponseBusy == false)
            {
                IsResponseBusy = true;
                try
                {
                    //student/parent user role modification
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserRole;


                    SiteLinkObjectNewSurveyAnswer SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
                    SurveyAnswerObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    SurveyAnswerObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    SurveyAnswerObj.OtherAnswer = "";
                    SurveyAnswerObj.QuestionID = qID;
                    SurveyAnswerObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    SurveyAnswerObj.SubmittedAnswer = "2";
                    SurveyAnswerObj.Submitted_By = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    SurveyAnswerObj.UserType = MasterVM.studentSetting.userInfo.UserRole;


                    string w = await ss.AddNewSuveryAnswer(SurveyAnswerObj);

                    SurveyData = await ss.GetNewSurvey();
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (var item in SurveyData)
                    {
                        SurveyList.Add(item);
                    }



                }
                catch (Exception)
                {

                }

                if (SurveyList?.Count > 0) IsThereData = true;
                else IsThereData = false;

                IsResponseBusy = false;

                InitiatePage();
            }


        }




        private DelegateCommand<string> _RespondToSurveyCmd3;
        public DelegateCommand<string> RespondToSurveyCmd3 => _RespondToSurveyCmd3 ?? (_RespondToSurveyCmd3 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd3));
        /// <summary>
        /// Same flow again, this time with answer "3"; any exception is caught and discarded.
        /// </summary>
        async void ExecuteRespondToSurveyCmd3(string qID)
        {
            if (IsResponseBusy == false)
            {
                IsResponseBusy = true;
                try
                {
                    //student/parent user role modification
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserRole;


                    SiteLinkObjectNewSurveyAnswer SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
                    SurveyAnswerObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    SurveyAnswerObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    SurveyAnswerObj.OtherAnswer = "";
                    SurveyAnswerObj.QuestionID = qID;
                    SurveyAnswerObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    SurveyAnswerObj.SubmittedAnswer = "3";
                    SurveyAnswerObj.Submitted_By = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    SurveyAnswerObj.UserType = MasterVM.studentSetting.userInfo.UserRole;


                    string w = await ss.AddNewSuveryAnswer(SurveyAnswerObj);

                    SurveyData = await ss.GetNewSurvey();
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (var item in SurveyData)
                    {
                        SurveyList.Add(item);
                    }



                }
                catch (Exception)
                {


                }

                if (SurveyList?.Count > 0) IsThereData = true;
                else IsThereData = false;

                IsResponseBusy = false;

                InitiatePage();
            }


        }





        #endregion

        #region CustomBindings

        public ObservableCollection<NewSurveyItem> SurveyList { get; set; }

        /// <summary>
        /// Refreshes SurveyList and IsThereData unless a load is already running. An empty list
        /// means the data must come from the service. A non-empty list is rebuilt from the cached
        /// SurveyData, which lets a display-mode change redraw the items without a network call.
        /// </summary>
        async Task LoadData()
        {
            if (IsBusy == false)
            {
                IsBusy = true;

                //student/parent user role modification
                if (SurveyList.Count <= 0)
                {
                    try
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                        ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserRole;

                        // If the service call throws, SurveyList remains the empty collection it
                        // already had, so IsThereData ends up false.
                        SurveyData = await ss.GetNewSurvey();
                        SurveyList = new ObservableCollection<NewSurveyItem>();
                        foreach (var item in SurveyData)
                        {
                            SurveyList.Add(item);
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                else
                {
                    // The view is told about this new collection instance through the notification
                    // raised below.
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (var item in SurveyData)
                    {
                        SurveyList.Add(item);
                    }
                }

                if (SurveyList?.Count > 0) IsThereData = true;
                else IsThereData = false;
                // SurveyList is a plain auto-property, so the bound list learns of the new
                // collection only through this notification.
                RaisePropertyChanged("SurveyList");

                // IsBusy is cleared outside the try, so a failed fetch still releases the guard
                // for the next call.
                IsBusy = false;
            }
        }

        #endregion
    }
}

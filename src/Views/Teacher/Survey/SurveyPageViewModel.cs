/*
 * Backs a teacher survey page: it loads survey items from the school service into a bound
 * collection and lets the user answer a question with one of three fixed answers. InitiatePage
 * resets state and calls LoadData. LoadData fetches from the service only when the list is empty;
 * otherwise it rebuilds the list from the cached SurveyData. Each response command posts an
 * answer, refetches the survey, then calls InitiatePage again, which empties the list so LoadData
 * fetches once more. IsResponseBusy gates the response commands, and IsBusy gates LoadData.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.Teacher.TeacherMaster;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace MELVILIN.Views.Teacher.Survey
{
    public class SurveyPageViewModel : TeacherViewModelBase
    {
        /// <summary>
        /// Set while a response command is running, so a second tap while one is in progress is
        /// ignored.
        /// </summary>
        bool _IsResponseBusy;
        public SurveyPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            this.InitiatePage();
        }

        string _ItemTemplate;
        /// <summary>
        /// Holds the last fetched survey items, so LoadData can rebuild SurveyList without calling
        /// the service.
        /// </summary>
        IEnumerable<NewSurveyItem> SurveyData;

        /// <summary>
        /// Runs from the constructor without being awaited, and again at the end of each response
        /// command, so it must leave SurveyList non-null and empty before LoadData reads its Count.
        /// </summary>
        private async void InitiatePage()
        {
            this.Title = nameof(SurveyPageViewModel);
            this.IsThereData = false;
            this.IsResponseBusy = false;
            // The starting display mode for the list; ChangeListDisplayCmd cycles it from here.
            this.ItemTemplate = "Template2";

            // An empty list makes LoadData take its fetch branch instead of reusing SurveyData.
            this.SurveyList = new ObservableCollection<NewSurveyItem>();
            SurveyData = new List<NewSurveyItem>();

            await LoadData();
        }

        public bool IsResponseBusy
        {
            get => _IsResponseBusy;
            set => SetProperty(ref _IsResponseBusy, value);
        }

        public string ItemTemplate
        {
            get => _ItemTemplate;
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }

        DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));
        /// <summary>
        /// Advances the display template and then reloads so the bound list is replaced.
        /// </summary>
        async void ExecuteChangeListDispayCmd()


        {
            // Cycles Template1 to Template2 to Template3 and back to Template1; starting from
            // Template2, one tap gives Template3 and a second gives Template1. Any other value is
            // left unchanged.
            if (ItemTemplate == "Template1") { ItemTemplate = "Template2"; }

            else if (ItemTemplate == "Template2") { ItemTemplate = "Template3"; }


            else if (ItemTemplate == "Template3") { ItemTemplate = "Template1"; }


            // SurveyList is non-empty here after a load, so LoadData rebuilds it from cached
            // SurveyData without a service call; the new collection instance raises a property
            // change for the view.
            await LoadData();
        }

        DelegateCommand<string> _RespondToSurveyCmd1;
        public DelegateCommand<string> RespondToSurveyCmd1 => _RespondToSurveyCmd1 ?? (_RespondToSurveyCmd1 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd1));
        /// <summary>
        /// Posts answer "1" for the question whose ID is passed as the command parameter. The other
        /// two response commands differ only in the submitted answer.
        /// </summary>
        async void ExecuteRespondToSurveyCmd1(string qID)
        {

            // A tap that arrives while a response is in progress does nothing.
            if (!IsResponseBusy)
            {
                IsResponseBusy = true;

                try
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    // The service's user type is set from the logged-in user's role before any
                    // call, as LoadData also does.
                    ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserRole;
                    SiteLinkObjectNewSurveyAnswer SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
                    SurveyAnswerObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                    SurveyAnswerObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                    SurveyAnswerObj.OtherAnswer = "";
                    SurveyAnswerObj.QuestionID = qID;
                    SurveyAnswerObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                    // Fixed answer value for this command; OtherAnswer stays empty because no
                    // free-text answer is sent.
                    SurveyAnswerObj.SubmittedAnswer = "1";
                    SurveyAnswerObj.Submitted_By = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                    SurveyAnswerObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                    SurveyAnswerObj.UserType = MasterVM.studentSetting.userInfo.UserRole;
                    string w =await  ss.AddNewSuveryAnswer(SurveyAnswerObj);
                    // Refetches the survey after submitting, so the list reflects the server state
                    // after the answer.
                    SurveyData = await ss.GetNewSurvey();
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (NewSurveyItem item in SurveyData) {
                        SurveyList.Add(item);
                    }
                 

                }
                catch (Exception ex)
                {
                    Exception s = ex;
                }

                // Runs after the try block whether or not the calls succeeded; the
                // null-conditional Count makes a null list count as no data.
                if (SurveyList?.Count > 0) IsThereData = true;
                else IsThereData = false;

                IsResponseBusy = false;
                // Not awaited; it clears SurveyList and starts LoadData, which fetches again
                // because the list is now empty.
                InitiatePage();
            }



        }

        DelegateCommand<string> _RespondToSurveyCmd2;
        public DelegateCommand<string> RespondToSurveyCmd2 => _RespondToSurveyCmd2 ?? (_RespondToSurveyCmd2 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd2));
        /// <summary>
        /// Same flow as RespondToSurveyCmd1 but submits answer "2".
        /// </summary>
        async void ExecuteRespondToSurveyCmd2(string qID)
        {

            if (!IsResponseBusy)
            {
                IsResponseBusy = true;


                try
                {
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
                    foreach (NewSurveyItem item in SurveyData)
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


        DelegateCommand<string> _RespondToSurveyCmd3;
        public DelegateCommand<string> RespondToSurveyCmd3 => _RespondToSurveyCmd3 ?? (_RespondToSurveyCmd3 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd3));
        /// <summary>
        /// Same flow as RespondToSurveyCmd1 but submits answer "3".
        /// </summary>
        async void ExecuteRespondToSurveyCmd3(string qID)
        {

            if (!IsResponseBusy)
            {
                IsResponseBusy = true;


                try
                {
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
                    foreach (NewSurveyItem item in SurveyData)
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


        private ObservableCollection<NewSurveyItem> _SurveyList;
        /// <summary>
        /// Every load replaces the whole collection instead of clearing it, so SetProperty raises a
        /// change and the view rebinds to the new instance.
        /// </summary>
        public ObservableCollection<NewSurveyItem> SurveyList { get { return _SurveyList; } set { SetProperty(ref _SurveyList, value); } }

        /// <summary>
        /// Fills SurveyList either from the service or from cached SurveyData, then sets
        /// IsThereData from the result.
        /// </summary>
        async System.Threading.Tasks.Task LoadData()
        {

            // A call made while another load holds IsBusy returns without changing the list.
            if (!IsBusy)
            {
                IsBusy = true;


                // Requires SurveyList to be non-null; InitiatePage sets it to an empty collection
                // before calling here.
                if (SurveyList.Count <= 0)
                {

                    try
                    {

                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                        ss.UserInfobj.UserType = MasterVM.studentSetting.userInfo.UserRole;

                        // The only service fetch in this method, taken when the list is empty,
                        // such as on first load or after InitiatePage.
                        SurveyData = await ss.GetNewSurvey();
                        SurveyList = new ObservableCollection<NewSurveyItem>();
                        foreach (NewSurveyItem item in SurveyData)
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
                    // Reuse path: copies the cached SurveyData into a fresh collection, for
                    // example after a template change.
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (NewSurveyItem item in SurveyData)
                    {
                        SurveyList.Add(item);
                    }
                }

                // For example, three items loaded gives IsThereData true, and zero items, or a
                // fetch that failed before filling the list, gives false.
                if (SurveyList?.Count > 0) IsThereData = true;
                else IsThereData = false;

                IsBusy = false;
            }

         
        }

    }


}

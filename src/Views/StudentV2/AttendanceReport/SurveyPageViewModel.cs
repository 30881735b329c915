/*
 * Shows a survey to a student and records the student's answers. The constructor resets the page
 * state and loads survey items from the school service, keeping the raw result in SurveyData and a
 * bound copy in SurveyList. Each of the three respond commands posts a fixed answer code ("1", "2"
 * or "3") for a question ID, fetches the survey again, and then resets the page through
 * InitiatePage, which fetches once more. The display command cycles the item template and rebuilds
 * the list from the cached data. IsBusy guards loading and IsResponseBusy guards submitting, so
 * taps made while that work is running are ignored.
 */
using Newtonsoft.Json;
using Plugin.Share;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Xamarin.Forms;

namespace MELVILIN.Views.StudentV2.AttendanceReport
{
    public class SurveyPageViewModel : StudentViewModelBase
    {
        /// <summary>
        /// Loading starts here, but InitiatePage is async void, so the constructor returns before
        /// the survey arrives.
        /// </summary>
        public SurveyPageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Puts every bindable value back to its starting state, including the template "Template2"
        /// and an empty SurveyList, and then loads. Because SurveyList is emptied first, LoadData
        /// takes its fetching branch unless a load is already running. Callers such as the
        /// constructor and the respond commands continue without waiting for this method.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "SurveyPageViewModel";
            IsThereData = false;

            ItemTemplate = "Template2";
            IsResponseBusy = false;
            SurveyList = new ObservableCollection<NewSurveyItem>();
            // SurveyData starts as an empty list, so the cached rebuild in LoadData has something
            // to enumerate before any fetch succeeds.
            SurveyData = new List<NewSurveyItem>();
            
            await LoadData();
        }

        #region bindable properties

        /// <summary>
        /// True while an answer is being submitted. The respond commands check it, so a second tap
        /// during a submission does nothing. It is separate from IsBusy, which only LoadData uses.
        /// </summary>
        public bool IsResponseBusy
        {
            get { return _IsResponseBusy; }
            set
            {
                SetProperty(ref _IsResponseBusy, value);
            }
        }

        /// <summary>
        /// Name of the list item template. ExecuteChangeListDispayCmd cycles it and InitiatePage
        /// resets it to "Template2".
        /// </summary>
        public string ItemTemplate
        {
            get { return _ItemTemplate; }
            set
            {
                SetProperty(ref _ItemTemplate, value);
            }
        }

        #endregion

        #region Commands

        private DelegateCommand _ChangeListDisplayCmd;
        public DelegateCommand ChangeListDisplayCmd => _ChangeListDisplayCmd ?? (_ChangeListDisplayCmd = new DelegateCommand(ExecuteChangeListDispayCmd));

        /// <summary>
        /// cycles the ListView view between template1, template2 and template3
        /// </summary>
        private async void ExecuteChangeListDispayCmd()
        {
            // Moves from Template1 to Template2 to Template3 and back to Template1. Any other
            // value is left unchanged.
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
            // When items are already shown, LoadData only rebuilds SurveyList from the cached
            // SurveyData without a service call, so the new template applies to a fresh
            // collection. When the list is empty, it fetches instead.
            await LoadData();
        }

        private DelegateCommand<string> _RespondToSurveyCmd1;

        public DelegateCommand<string> RespondToSurveyCmd1 => _RespondToSurveyCmd1 ?? (_RespondToSurveyCmd1 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd1));

        /// <summary>
        /// Records answer code "1" for question qID. The request carries the logged-in user's
        /// identity and site fields from MasterVM.studentSetting.userInfo, with an empty
        /// OtherAnswer.
        /// </summary>
        async void ExecuteRespondToSurveyCmd1(string qID)
        {
            if (!IsResponseBusy)
            {
                IsResponseBusy = true;
                try
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    var SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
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

                    string w = await ss.AddNewSuveryAnswer(SurveyAnswerObj);
                    // After the post, the survey is fetched again so the list reflects the server
                    // state that follows the answer.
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
                // Any exception from building, posting or fetching is swallowed. SurveyList then
                // keeps whatever it held, and IsThereData follows its count, with a null list
                // treated as empty through ?.
                if (SurveyList?.Count > 0) IsThereData = true; else IsThereData = false;
                IsResponseBusy = false;
                // InitiatePage clears SurveyList, resets the template to "Template2" and loads
                // again, so the list rebuilt above is replaced by another fetch. This call is not
                // awaited.
                InitiatePage();
            }

        }

        private DelegateCommand<string> _RespondToSurveyCmd2;

        public DelegateCommand<string> RespondToSurveyCmd2 => _RespondToSurveyCmd2 ?? (_RespondToSurveyCmd2 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd2));

        /// <summary>
        /// Same steps as ExecuteRespondToSurveyCmd1, but submits answer code "2".
        /// </summary>
        async void ExecuteRespondToSurveyCmd2(string qID)
        {
            if (!IsResponseBusy)
            {
                IsResponseBusy = true;
                try
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    var SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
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
                if (SurveyList?.Count > 0) IsThereData = true; else IsThereData = false;
                IsResponseBusy = false;
                InitiatePage();
            }

        }
        private DelegateCommand<string> _RespondToSurveyCmd3;

        public DelegateCommand<string> RespondToSurveyCmd3 => _RespondToSurveyCmd3 ?? (_RespondToSurveyCmd3 = new DelegateCommand<string>(ExecuteRespondToSurveyCmd3));

        /// <summary>
        /// Same steps as ExecuteRespondToSurveyCmd1, but submits answer code "3".
        /// </summary>
        async void ExecuteRespondToSurveyCmd3(string qID)
        {
            if (!IsResponseBusy)
            {
                IsResponseBusy = true;
                try
                {
                    SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                    var SurveyAnswerObj = new SiteLinkObjectNewSurveyAnswer();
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
                if (SurveyList?.Count > 0) IsThereData = true; else IsThereData = false;
                IsResponseBusy = false;
                InitiatePage();
            }

        }
        #endregion

        #region Properties
        private bool _IsResponseBusy;
        private string _ItemTemplate;
        /// <summary>
        /// Holds the last survey items received from the service. LoadData reuses it to rebuild
        /// SurveyList when only the template changes.
        /// </summary>
        IEnumerable<NewSurveyItem> SurveyData { get; set; }
        ObservableCollection<NewSurveyItem> _SurveyList;
        /// <summary>
        /// Each load assigns a new collection instead of clearing the old one, so SetProperty
        /// raises a change and the view binds to the new instance.
        /// </summary>
        public ObservableCollection<NewSurveyItem> SurveyList { get => _SurveyList; set => SetProperty(ref _SurveyList, value); }
        #endregion
        /// <summary>
        /// Fills SurveyList and does nothing while IsBusy is already set. It reads SurveyList.Count
        /// directly, so SurveyList must be non-null; InitiatePage sets it before the first call.
        /// </summary>
        private async Task LoadData()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // An empty list means nothing has been loaded, or the last load returned no items,
                // so the service is asked. Otherwise the cached SurveyData is copied. For example,
                // if the previous fetch returned zero items, every call fetches again.
                if (!(SurveyList.Count > 0))
                {
                    // If the service call throws, the exception is swallowed and SurveyList stays
                    // the empty collection it already was, so IsThereData ends false.
                    try
                    {
                        SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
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
                    SurveyList = new ObservableCollection<NewSurveyItem>();
                    foreach (NewSurveyItem item in SurveyData)
                    {
                        SurveyList.Add(item);
                    }
                }
                // IsThereData is true only when the list holds at least one item. Three fetched
                // items give true; a failed or empty fetch gives false.
                if (SurveyList?.Count > 0) IsThereData = true; else IsThereData = false;
                IsBusy = false;
            }
        }
    }
}

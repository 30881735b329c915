/*
 * Lets a student submit a new worry. Construction loads the worry categories and preselects the
 * first one. ClickCmd checks the title and body, then sends them to the school service together
 * with the stored user credentials, site and class. After sending, it reloads the worry list into
 * the per-user cache and navigates to MyWorryPage. IsBusy guards both loading and submitting, so a
 * request made while another is running is ignored.
 */
using System;
using System.Threading.Tasks;
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Services;
using MELVILIN.Views.StudentV2.Master;
using Prism.Commands;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using MELVILIN.Models;
using FFImageLoading.Forms;

namespace MELVILIN.Views.StudentV2.MyWorry
{
    public class AddWorryPageViewModel : StudentViewModelBase
    {
        #region Props

        #region Property Data

        /// <summary>
        /// Assigned once in InitiatePage and afterwards only added to, so bindings follow the items
        /// through the collection's own add notifications.
        /// </summary>
        public ObservableCollection<WorryCategory> WorryCatList { get; set; }

        private string msg;

        public string Msg
        {
            get { return msg; }
            set { SetProperty(ref msg, value); }
        }

        /// <summary>
        /// Defaults to the first loaded category; stays null if loading failed or returned nothing,
        /// and the submitted Userrole is then null.
        /// </summary>
        private WorryCategory _SelectedCategory;

        public WorryCategory SelectedCategory
        {
            get { return _SelectedCategory; }
            set { SetProperty(ref _SelectedCategory , value); }
        }
        /// <summary>
        /// Plain properties without change notification; the view writes them and ClickCmd reads
        /// them at submit time.
        /// </summary>
        public string WorryTitle { get; set; }
        public string WorryBody { get; set; }


        #endregion Property Data

        #region Property Commands

        #region GoBackCmd
        private DelegateCommand _GoBackCmd;

        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        /// <summary>
        /// Clears IsBusy and returns to the worry list without sending anything.
        /// </summary>
        private void ExecuteGoBackCmd()
        {
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("MyWorryPage");
        }
        #endregion
        #region ClickCmd
        private DelegateCommand _ClickCmd;

        public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));

        private async void ExecuteClickCmd()
        {
            // Ignores taps while a load or submit is running; every exit path below resets the
            // flag.
            if (IsBusy == false)
            {
                IsBusy = true;

                // IsNullOrEmpty lets whitespace-only text through; the title is checked before the
                // body, so only the first missing field is reported.
                if (string.IsNullOrEmpty(WorryTitle) == true)
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                    IsBusy = false;
                    return;
                }

                if (string.IsNullOrEmpty(WorryBody) == true)
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة الاقتراح", "OK");
                    IsBusy = false;
                    return;
                }

                // Login, password, site, civil ID and class come from the logged-in user's
                // settings; only title, body and category come from this page.
                SiteLinkObjectWorry WorryObj = new SiteLinkObjectWorry();
                WorryObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                WorryObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                WorryObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                WorryObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                WorryObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                WorryObj.Class = MasterVM.studentSetting.userInfo.ClassName;
                WorryObj.Title = WorryTitle;
                WorryObj.Body = WorryBody;
                WorryObj.Userrole = SelectedCategory?.id ;

                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                // The result of the add is not checked; the list is reloaded and the page leaves
                // whatever it says. A failed call shows an alert and stays on the page.
                try
                {
                var LL = await ss.AddWorryList(WorryObj);

                // The whole list is fetched again and copied into a new collection, which
                // overwrites the "MyWorry" cache entry for this login name; Flush is awaited
                // before navigating.
                var WorryListData = await ss.GetWorryList();
                ObservableCollection<WorryList> WorryList = new ObservableCollection<WorryList>();
                foreach (var item in WorryListData)
                {
                    WorryList.Add(item);
                }                 

                Cache cache = new Cache(MasterVM.studentSetting.userInfo.UserLoginName);
                await cache.InsertObject<ObservableCollection<WorryList>>("MyWorry", WorryList);
                await cache.Flush();

                MasterVM.NavigateCmd.Execute("MyWorryPage");
                }
                catch (Exception ex)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                }
                // Reached after both a successful submit and a failed one.
                IsBusy = false;
            }
        }
        #endregion

        #endregion  Property Commands


        #endregion Props

        #region Constructors


        public AddWorryPageViewModel(MasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }

        /// <summary>
        /// Called from the constructor without being awaited, so the constructor returns before the
        /// categories arrive.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "AddWorryPageViewModel";

            WorryCatList = new ObservableCollection<WorryCategory>();

            await LoadData();
        }


        #endregion Constructors

        #region helper Methodes

        private async Task LoadData()
        {
            // If IsBusy is already set, nothing is loaded and the category list stays empty.
            if (IsBusy == false)
            {
                IsBusy = true;

                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                try
                {
                // Any error while fetching categories is swallowed; the list keeps whatever items
                // were added before the failure.
                var WorryCat = await ss.GetWorryCategory();

                foreach (var item in WorryCat)
                {
                    WorryCatList.Add(item);
                }
                }
                catch (Exception)
                {
                }

                if (WorryCatList != null)
                {
                    if (WorryCatList.Count > 0)
                    {
                        SelectedCategory = WorryCatList[0];
                    }
                }

                IsBusy = false;
            }
        }

        #endregion helper Methodes
    }
}

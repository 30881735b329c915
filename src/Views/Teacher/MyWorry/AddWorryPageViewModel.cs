/*
 * Backs a form for submitting a worry entry. Construction starts an asynchronous load that fetches
 * categories from the school service, adds them to WorryCatList and preselects the first one.
 * Submitting checks the title and body. It then builds a SiteLinkObjectWorry from the master view
 * model's stored user info, the entered text and the selected category id, sends it, and returns
 * to MyWorryPage on success. The inherited IsBusy flag guards both loading and submitting, so a
 * call that arrives while either is running does nothing.
 */
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace MELVILIN.Views.Teacher.MyWorry
{
    public class AddWorryPageViewModel : MELVILIN.InfraStructure.V2.TeacherViewModelBase
    {
        string msg;
        public AddWorryPageViewModel(MELVILIN.Views.Teacher.TeacherMaster.TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
            InitiatePage();
        }
        /// <summary>
        /// This runs from the constructor as async void, so construction finishes before the
        /// categories arrive. The collection is created before the await so that bindings first see
        /// an empty list, which fills in later.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "AddWorryPageViewModel";
            WorryCatList = new System.Collections.ObjectModel.ObservableCollection<WorryCategory>();
            await LoadData();
        }
        public System.Collections.ObjectModel.ObservableCollection<WorryCategory> WorryCatList { get; set; }
        public string Msg
        {
            get { return msg; }
            set { SetProperty(ref msg, value); }
        }
        WorryCategory _SelectedCategory;
        public WorryCategory SelectedCategory
        {
            get { return _SelectedCategory; }
            set { SetProperty(ref _SelectedCategory, value); }
        }
        public string WorryTitle { get; set; } 
        public string WorryBody { get; set; }

        /// <summary>
        /// Categories are added one at a time into the existing collection, so anything observing
        /// WorryCatList gets an add notification for each item. With three fetched categories,
        /// index 0 becomes SelectedCategory.
        /// </summary>
        private async Task LoadData()
        {
            if(IsBusy == false)
            {
                IsBusy = true;
                try
                {
                Services.SchoolServices ss = InfraStructure.SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                System.Collections.ObjectModel.ObservableCollection<WorryCategory> WorryCat = await ss.GetWorryCategory();
                foreach (var item in WorryCat)
                {
                    WorryCatList.Add(item);
                }
                if(WorryCatList != null)
                {
                    if(WorryCatList.Count > 0)
                    {
                        SelectedCategory = WorryCatList[0];
                    }
                }
                }
                catch (Exception)
                {
                    // Leaves the category list as loaded so far.
                }
                finally
                {
                    // IsBusy is cleared whether the fetch succeeded or threw, so a later submit is
                    // not blocked.
                    IsBusy = false;
                }
            }
        }
         #region GoBackCmd Command
        DelegateCommand _GoBackCmd;
        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        void ExecuteGoBackCmd()
        {
            // Clearing IsBusy here keeps the flag from staying set if the user goes back while a
            // load or submit is still in flight.
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("MyWorryPage");
        }
        #endregion
        #region ClickCmd Command
        DelegateCommand _ClickCmd;
        public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));

        async void ExecuteClickCmd()
        {
            if(IsBusy == false)
            {
                IsBusy = true;

                // Each failed check shows an alert, releases IsBusy and returns before any service
                // call. The title is checked first, so when both fields are empty only the title
                // alert appears.
                if(string.IsNullOrEmpty(WorryTitle))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                    IsBusy = false;
                    return;
                }
                if (string.IsNullOrEmpty(WorryBody))
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة الاقتراح", "OK");
                    IsBusy = false;
                    return;
                }

                SiteLinkObjectWorry WorryObj = new SiteLinkObjectWorry();
                // The link, login credentials, site, civil ID and class are copied from the master
                // view model's stored user info for each submission.
                WorryObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                WorryObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                WorryObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                WorryObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                WorryObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                WorryObj.Class = MasterVM.studentSetting.userInfo.ClassName;
                WorryObj.Title = WorryTitle;
                WorryObj.Body = WorryBody;
                // If no category is selected, for example because the list loaded empty, Userrole
                // is set to null instead of throwing.
                WorryObj.Userrole = SelectedCategory?.id;
                Services.SchoolServices ss = InfraStructure.SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);

                try
                {
                string LL = await ss.AddWorryListForStaff(WorryObj);

                // Navigation happens only when the service call returns without throwing. On an
                // exception the message is shown and the form keeps its entered text.
                MasterVM.NavigateCmd.Execute("MyWorryPage");
                }
                catch (Exception ex)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                }

                // This line is reached after both the success path and the error alert, so the
                // guard is always released here.
                IsBusy = false;
            }

        }
        #endregion
    }
}

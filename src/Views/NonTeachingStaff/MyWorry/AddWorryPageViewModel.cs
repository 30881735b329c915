/*
 * Backs a screen for filing a new worry entry. The constructor starts an unawaited load that fills
 * WorryCatList from the school service picked by MasterVM.studentSetting and preselects the first
 * category. ClickCmd checks the title and body, builds a SiteLinkObjectWorry from the stored user
 * info plus the entered text and category id, posts it, then navigates to "MyWorryPage". IsBusy is
 * the shared guard between loading and submitting, so a second run is ignored while one is in
 * progress.
 */
using MELVILIN.InfraStructure.V2;
using MELVILIN.InfraStructure;
using MELVILIN.Models;
using MELVILIN.Services;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MELVILIN.Views.NonTeachingStaff.TeacherMaster;

namespace MELVILIN.Views.NonTeachingStaff.MyWorry
{
    public class AddWorryPageViewModel : NonTeachingStaffViewModelBase
    {
        private string msg;

        private WorryCategory _SelectedCategory;
        /// <summary>
        /// Raises change notification, so a bound picker shows the first category once LoadData
        /// preselects it.
        /// </summary>
        public WorryCategory SelectedCategory
        {
            get
            {
                return _SelectedCategory;
            }
            set
            {
                SetProperty(ref _SelectedCategory, value);
            }
        }


        /// <summary>
        /// Created once in InitiatePage and only appended to afterwards, so the view updates
        /// through the collection's own change events and not through this setter.
        /// </summary>
        public ObservableCollection<WorryCategory> WorryCatList { get; set; }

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

        /// <summary>
        /// WorryTitle and WorryBody raise no notification; they are only read when ClickCmd runs.
        /// </summary>
        public string WorryTitle { get; set; }

        public string WorryBody { get; set; }


        public AddWorryPageViewModel(TeacherMasterPageViewModel masterVM) :base(masterVM)
        {
            InitiatePage();

        }

        /// <summary>
        /// The constructor does not wait for this method, so the page is built with an empty
        /// category list that fills in later.
        /// </summary>
        private async void InitiatePage()
        {
            Title = "AddWorryPageViewModel";
            WorryCatList = new ObservableCollection<WorryCategory>();
            await LoadData();
        }

        private async Task LoadData()
        {
            // If a load or submit already holds IsBusy, the load is skipped and the list stays
            // empty.
            if (!IsBusy)
            {
                IsBusy = true;
                try
                {
                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                ObservableCollection<WorryCategory> WorryCat = await ss.GetWorryCategory();
                // Items are appended to the existing instance so that any binding to WorryCatList
                // keeps pointing at the same collection.
                foreach (WorryCategory item in WorryCat)
                {
                    WorryCatList.Add(item);
                }
                if (WorryCatList != null)
                {
                    if (WorryCatList.Count > 0)
                    {
                        // Preselecting means a submit made without touching the picker still sends
                        // an id; with zero categories SelectedCategory stays null.
                        SelectedCategory = WorryCatList[0];

                    }
                }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs even when the service call throws, so a failed load does not leave the
                    // page stuck busy.
                    IsBusy = false;
                }
            }
        }


        private DelegateCommand _GoBackCmd;

        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        void ExecuteGoBackCmd()
        {
            // Clears the flag even if a submit is still awaiting, before leaving the page.
            IsBusy = false;
            MasterVM.NavigateCmd.Execute("MyWorryPage");
        }

        private DelegateCommand _ClickCmd;

        public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));

        async void ExecuteClickCmd()
        {
            // Ignores taps while a previous submit or the load is running.
            if (!IsBusy)
            {
                IsBusy = true;
                // IsNullOrEmpty lets a whitespace-only title or body through.
                if (string.IsNullOrEmpty(WorryTitle))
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
                WorryObj.LinkUrl = MasterVM.studentSetting.userInfo.LinkUrl;
                WorryObj.UserLoginName = MasterVM.studentSetting.userInfo.UserLoginName;
                WorryObj.UserPassword = MasterVM.studentSetting.userInfo.UserPassword;
                WorryObj.SiteUrl = MasterVM.studentSetting.userInfo.SiteUrl;
                WorryObj.CivilID = MasterVM.studentSetting.userInfo.CivilID;
                WorryObj.Class = MasterVM.studentSetting.userInfo.ClassName;
                WorryObj.Title = WorryTitle;
                WorryObj.Body = WorryBody;
                // The selected category's id goes into Userrole; it is null when no category is
                // selected.
                WorryObj.Userrole = SelectedCategory?.id;

                SchoolServices ss = SchoolServiceFactory.GetSchoolService(MasterVM.studentSetting);
                // The reply is not checked, so the screen navigates back whatever it says; a failed
                // call shows an alert instead.
                try
                {
                    string LL = await ss.AddWorryListForStaff(WorryObj);
                    MasterVM.NavigateCmd.Execute("MyWorryPage");
                }
                catch (Exception ex)
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                }
                // Reached after both success and a caught failure, re-enabling the button.
                IsBusy = false;
            }
        }

    }
}

/*
 * Loads worry categories from the school service when the view model is built, preselects the
 * first one, and lets the user submit a concern with a title and body. Submission copies the
 * account details from the master view model's student setting into a SiteLinkObjectWorry, sends
 * it through AddWorryListForStaff, and then navigates back to "MyWorryPage". IsBusy guards both
 * loading and submitting against overlapping runs. A data template selector picks one of four
 * templates from each list item's ItemTemplate string.
 */
using MELVILIN.InfraStructure;
using MELVILIN.InfraStructure.V2;
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.Views.SchoolMgmt.TeacherMaster;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MELVILIN.Views.SchoolMgmt.MyWorry
{
    public class AddWorryPageViewModel : SchoolMgmtViewModelBase
    {
        public AddWorryPageViewModel(TeacherMasterPageViewModel masterVM) : base(masterVM)
        {
          
            // InitiatePage is async void and not awaited, so the constructor returns before
            // categories arrive. The collection is assigned before the first await, so bindings
            // start on an empty list that fills in later.
            InitiatePage();


        }
        private async void InitiatePage()
        {
            Title = "AddWorryPageViewModel";
            WorryCatList = new ObservableCollection<WorryCategory>();
            await LoadData();
        }



        public ObservableCollection<WorryCategory> WorryCatList { get; set; }


        string msg;
        public string Msg
        {
            get { return msg; }
            set
            {
                SetProperty(ref msg, value);
            }
        }

        WorryCategory _SelectedCategory;
        public WorryCategory SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                SetProperty(ref _SelectedCategory, value);
            }
        }
        public String WorryTitle { get; set; }
        public String WorryBody { get; set; }

        /// <summary>
        /// Does nothing if IsBusy is already set when it runs, so categories are not loaded in that
        /// case. Any service exception is swallowed, which leaves the list empty and no category
        /// selected.
        /// </summary>
        async Task LoadData()
        {

            if (!IsBusy)
            {
                IsBusy = true;
                var ss = SchoolServiceFactory.GetSchoolService(this.MasterVM.studentSetting);
                try
                {
                var WorryCat = await ss.GetWorryCategory();

                foreach (var item in WorryCat)
                {
                    WorryCatList.Add(item);
                }
                }
                catch (Exception)
                {
                }
                // The list is assigned before LoadData is called. The count check leaves
                // SelectedCategory null when nothing was loaded.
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


        DelegateCommand _GoBackCmd;
        public DelegateCommand GoBackCmd => _GoBackCmd ?? (_GoBackCmd = new DelegateCommand(ExecuteGoBackCmd));

        void ExecuteGoBackCmd()
        {
            IsBusy = false;
            this.MasterVM.NavigateCmd.Execute("MyWorryPage");
        }



        DelegateCommand _ClickCmd;
        public DelegateCommand ClickCmd => _ClickCmd ?? (_ClickCmd = new DelegateCommand(ExecuteClickCmd));

        /// <summary>
        /// The IsBusy check stops a second tap from submitting again while the first submit is
        /// still awaiting. Every early return clears IsBusy, so the user can correct the input and
        /// retry. IsNullOrEmpty lets a whitespace-only title or body pass.
        /// </summary>
        async void ExecuteClickCmd()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                if(string.IsNullOrEmpty(this.WorryTitle))
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة عنوان", "OK");
                    IsBusy = false;
                    return;
                }
                if (string.IsNullOrEmpty(this.WorryBody))
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", "يجب كتابة الاقتراح", "OK");
                    IsBusy = false;
                    return;
                }

                SiteLinkObjectWorry WorryObj = new SiteLinkObjectWorry();
                WorryObj.LinkUrl = this.MasterVM.studentSetting.userInfo.LinkUrl;
                WorryObj.UserLoginName = this.MasterVM.studentSetting.userInfo.UserLoginName;
                WorryObj.UserPassword = this.MasterVM.studentSetting.userInfo.UserPassword;
                WorryObj.SiteUrl = this.MasterVM.studentSetting.userInfo.SiteUrl;
                WorryObj.CivilID = this.MasterVM.studentSetting.userInfo.CivilID;
                WorryObj.Class = this.MasterVM.studentSetting.userInfo.ClassName;
                WorryObj.Title = this.WorryTitle;
                WorryObj.Body = this.WorryBody;
                // The null-conditional sends a null Userrole when no category is selected, for
                // example after a failed category load.
                WorryObj.Userrole = SelectedCategory?.id;


                var ss = SchoolServiceFactory.GetSchoolService(this.MasterVM.studentSetting);

                // The result is not inspected, so the page returns to the concerns list whatever it
                // says; a failed call shows an alert instead.
                try
                {
                var LL = await ss.AddWorryListForStaff(WorryObj);
                this.MasterVM.NavigateCmd.Execute("MyWorryPage");
                }
                catch (Exception ex)
                {
                    await Application.Current.MainPage.DisplayAlert("خطأ", ex.Message, "OK");
                }

                // Reached after success or failure, so the button works again. After a failure the
                // user stays on this page with the fields still filled in.
                IsBusy = false;
            }
        }



    }

    public class CustomWorryListTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Template1 { get; set; }
        public DataTemplate Template2 { get; set; }
        public DataTemplate Template3 { get; set; }
        public DataTemplate Template4 { get; set; }
        /// <summary>
        /// Compares the item's ItemTemplate string against four fixed names. Any other value falls
        /// back to Template1; for example, "Template5" or null yields Template1.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var worry = item as WorryList;

            if (worry.ItemTemplate == "Template1") return Template1;
            else if (worry.ItemTemplate == "Template2") return Template2;
            else if (worry.ItemTemplate == "Template3") return Template3;
            else if (worry.ItemTemplate == "Template4") return Template4;

            else return Template1;

        }
    }
}

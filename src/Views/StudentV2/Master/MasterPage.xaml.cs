/*
 * Builds the student's master shell. It fills a gauge with the student's percentage when one
 * exists, then creates the view model with the content area and navigation service. It seeds the
 * navigation stack with a home entry, shows HomePage and opens any pending deep link. Logging out
 * clears stored keys and returns to login, and the back button goes through the view model.
 */
using System;
using MELVILIN.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using MELVILIN.Models.DTO;
using Prism.Navigation;
using MELVILIN.Views.Login;
using MELVILIN.Views.StudentV2.Home;


namespace MELVILIN.Views.StudentV2.Master
{
    public partial class MasterPage : ContentPage
    {

        public StudentSetting studentSetting { get; set; }

        protected INavigationService NavigationService { get; private set; }

        public MasterPage(StudentSetting stdSettings, INavigationService navigationService)
        {
            InitializeComponent();
            NavigationService = navigationService;
            studentSetting = stdSettings;

            try
            {
                // Any exception while filling the gauge, such as a null setting, is swallowed so
                // the page still finishes building.
                if (studentSetting.IsTherePercentage) 
                {
                    gauge.Headers[0].Text = Convert.ToString(studentSetting.PercentageValue);
                    gaugeRange.EndValue = studentSetting.PercentageValue;
                }
            }
            catch (Exception e)
            {
            }
          
           


            // The view model gets MainContentView so it can swap the shown content itself.
            var vm = new MasterPageViewModel(studentSetting, MainContentView, NavigationService);

            BindingContext = vm;

            

            // Seeds the stack with the home entry so it matches HomePage, which is shown next.
            vm.CurrentPage = new NavigationItem() { Page = "MainPage" };
            vm.NavStack.Push(vm.CurrentPage);
            HomePage homePage = new HomePage(vm);
            MainContentView.Content = homePage;

            // Must run after BindingContext is set, because OpenDeepLink casts it to the view
            // model.
            OpenDeepLink();
        }

        /// <summary>
        /// Opens the page a deep link asked for (App keeps it in Properties["deeplink"]): when the
        /// master is built, and when a link arrives while it shows.
        /// </summary>
        public void OpenDeepLink()
        {
            try
            {
                var detail = Application.Current.Properties["deeplink"] as string;
                // A missing key or a null value throws and is caught. Only "certificate", after
                // trimming, navigates.
                if (detail.Trim() == "certificate")
                {

                    ((MasterPageViewModel)BindingContext).ExecuteNavigateCmd("CertificatePage");

                }
            }
            catch (Exception e)
            {

            }
        }

        async void LogOut(System.Object sender, System.EventArgs e)
        {
            // Each key is removed and saved only if present.
            if (Application.Current.Properties.ContainsKey("logout"))
            {
                Application.Current.Properties.Remove("logout");
                await Application.Current.SavePropertiesAsync();
            }
            if (Application.Current.Properties.ContainsKey("studentSetting"))
            {
                Application.Current.Properties.Remove("studentSetting");
                await Application.Current.SavePropertiesAsync();
            }
            Application.Current.MainPage = new LoginPage();
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                ((MasterPageViewModel)BindingContext).GoBack.Execute();
            });
            // Returning true suppresses the default back action. The view model's GoBack handles
            // navigation on the main thread instead.
            return true;
        }
    }
}

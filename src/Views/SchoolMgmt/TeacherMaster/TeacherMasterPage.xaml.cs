/*
 * Builds the teacher shell page by creating a view model from the student settings, the page's
 * MainContentView and the navigation service. It then seeds the view model's navigation stack with
 * a "MainPage" item and shows a HomePage that shares the view model. Logging out clears two saved
 * application properties and swaps the main page for the login page. Hardware back presses are
 * handed to the view model's GoBack command.
 */
using System;
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using Syncfusion.SfNavigationDrawer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CachedImage = FFImageLoading.Forms.CachedImage;

namespace MELVILIN.Views.SchoolMgmt.TeacherMaster
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherMasterPage : ContentPage
    {
      

        public StudentSetting studentSetting { get; set; }

        protected Prism.Navigation.INavigationService NavigationService { get; private set; }


        public TeacherMasterPage(StudentSetting stdSettings, Prism.Navigation.INavigationService navigationService)
        {
            InitializeComponent();
            NavigationService = navigationService;
            studentSetting = stdSettings;
            // The view model gets the same content view that the HomePage is placed into below.
            var viewModel = new TeacherMasterPageViewModel(studentSetting, MainContentView, NavigationService);

            this.BindingContext = viewModel;

            viewModel.CurrentPage = new NavigationItem { Page = "MainPage" };
            // The first stack entry matches the page shown next.
            viewModel.NavStack.Push(viewModel.CurrentPage);

            var mainPage = new Home.HomePage(viewModel);
            MainContentView.Content = mainPage;


        }

        private async void LogOut(object sender, EventArgs e)
        {
            // Each key is removed and saved only if present, so a missing key causes no save.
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

            Application.Current.MainPage = new Login.LoginPage();
        }

        protected override bool OnBackButtonPressed()
        {
            // GoBack runs on the main thread, and returning true cancels the platform's default
            // back handling.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var masterPageViewModel = BindingContext as TeacherMasterPageViewModel;

                masterPageViewModel.GoBack.Execute();
            });

            return true;

        }


    }
}

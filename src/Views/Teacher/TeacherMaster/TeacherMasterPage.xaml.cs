/*
 * Hosts the teacher area. A view model is built around the settings and the MainContentView slot,
 * its navigation stack starts with a "MainPage" entry, and a HomePage fills that slot. Logging out
 * clears stored keys and swaps the app's root page for a login page. The hardware back button is
 * passed to the view model's GoBack command.
 */
using MELVILIN.Models;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Models.DTO;
using Prism.Navigation;
using MELVILIN.Interfaces;
using System.Net.Http;
using MELVILIN.Views.Teacher.Home;
using MELVILIN.Views.Login;

namespace MELVILIN.Views.Teacher.TeacherMaster
{
    public partial class TeacherMasterPage : ContentPage
    {
        public StudentSetting studentSetting { get; set; }
        protected INavigationService NavigationService { get; private set; }
        public TeacherMasterPage(StudentSetting stdSettings, INavigationService navigationService)
        {
            InitializeComponent();
            NavigationService = navigationService;
            studentSetting = stdSettings;
            // The view model receives MainContentView, the same slot that gets HomePage below.
            var TeacherMasterPageViewModel = new TeacherMasterPageViewModel(studentSetting, MainContentView, NavigationService);
            BindingContext = TeacherMasterPageViewModel;

            TeacherMasterPageViewModel.CurrentPage = new NavigationItem
            {
                Page = "MainPage"
            };

            // This first entry goes on the stack before HomePage is shown, so the stack starts out
            // matching the first view.
            TeacherMasterPageViewModel.NavStack.Push(TeacherMasterPageViewModel.CurrentPage);
            HomePage hp = new HomePage(TeacherMasterPageViewModel);

            MainContentView.Content = hp;
        }


        async void LogOut(object sender, System.EventArgs e)
        {
            // Each key is removed and saved only if it is present; a missing key skips that save.
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("logout"))
            {
                Xamarin.Forms.Application.Current.Properties.Remove("logout");
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();
            }

            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("studentSetting"))
            {
                Xamarin.Forms.Application.Current.Properties.Remove("studentSetting");
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();
            }

            // This replaces the app's root page, leaving this master page.
            Xamarin.Forms.Application.Current.MainPage = new LoginPage();
        }

        protected override bool OnBackButtonPressed()
        {
            Device.BeginInvokeOnMainThread(async () =>
           {
               (BindingContext as TeacherMasterPageViewModel).GoBack.Execute();
           });
            // Returning true stops the default back handling; GoBack runs later on the main
            // thread.
            return true;
        }


    }
}

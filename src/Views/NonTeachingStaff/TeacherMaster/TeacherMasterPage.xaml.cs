/*
 * Hosts the non-teaching staff shell: it builds a view model around the MainContentView region,
 * seeds that view model's navigation stack with a "MainPage" entry, and shows a HomePage in the
 * region. Logging out removes two stored application properties and then replaces the root page
 * with a login page. The hardware back button is sent to the view model's GoBack command.
 */
using MELVILIN.Models;
using MELVILIN.Models.DTO;
using MELVILIN.Views.NonTeachingStaff.Home;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.TeacherMaster
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeacherMasterPage : ContentPage
    {
        public StudentSetting studentSetting { get; set; }

        protected INavigationService NavigationService { get; private set; }

        public TeacherMasterPage(StudentSetting stdSettings, INavigationService navigationService)
        {
            InitializeComponent();

            NavigationService = navigationService;

            studentSetting = stdSettings;

            // The view model gets MainContentView so it can change that region's content as it
            // navigates.
            var vm = new TeacherMasterPageViewModel(studentSetting, MainContentView, NavigationService);
            BindingContext = vm;
            vm.CurrentPage = new NavigationItem
            {
                Page = "MainPage",
            };
            // Pushing the starting entry gives GoBack a bottom item in the stack.
            vm.NavStack.Push(vm.CurrentPage);

            HomePage contentPageView = new HomePage(vm);
            MainContentView.Content = contentPageView;
        }

        private async void LogOut(object sender, System.EventArgs e)
        {
            // Each key is saved right after it is removed, so an absent key causes no save.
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
            Device.BeginInvokeOnMainThread(async () =>
            {
                (this.BindingContext as TeacherMasterPageViewModel).GoBack.Execute();
            });

            // Returning true stops the default back handling; GoBack runs later on the main
            // thread.
            return true;
        }
    }
}

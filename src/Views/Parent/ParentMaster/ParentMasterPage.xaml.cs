using System;
using System.Collections.Generic;
using System.Timers;
using MELVILIN.Models;
using MELVILIN.Views.Login;
using Prism.Navigation;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace MELVILIN.Views.Parent.ParentMaster
{

    public partial class ParentMasterPage : ContentPage
    {
        public StudentSetting studentSetting { get; set; }
        protected INavigationService NavigationService { get; private set; }
        public Timer Timer { get; set; }
        /// <summary>
        /// The same timer is handed on to the view model, so it is shared across the parent
        /// screens.
        /// </summary>
        public ParentMasterPage(StudentSetting stdSettings, INavigationService navigationService, Timer _timer)
        {
            studentSetting = stdSettings;
            studentSetting.NotificationColor = "white";
            InitializeComponent();

            // I used prism naviagtion service with prism initilization which
            //was difficult to access its methods that exist in the views.
            NavigationService = navigationService;
            // Supply the Timer for the Whole Parent Part
            Timer = _timer;


            // MainContentView comes from the XAML, so this must run after InitializeComponent or
            // the view model would get null.
            var context = new ParentMasterPageViewModel(studentSetting, MainContentView, NavigationService, Timer);
            BindingContext = context;

        }

        /// <summary>
        /// Steps run in order: the picked child is set, the panel closes, the home view loads for
        /// that child, and only then does the periodic refresh start.
        /// </summary>
        void listViewChilds_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {

            // Taps that carry no item are ignored.
            if (e.ItemData is null) return;
            var student = e.ItemData as Models.Parent.My_Parent_Student;
            (BindingContext as ParentMasterPageViewModel).SelectedStudnet = student;
            (BindingContext as ParentMasterPageViewModel).CloseSelectChildPanelCmd.Execute();
            (BindingContext as ParentMasterPageViewModel).NavigateCmd.Execute("MainPage");
            (BindingContext as ParentMasterPageViewModel).TimerInitiate.Execute();
        }

        async void LogOut(object sender, EventArgs e)
        {

            // Check whether the 'logout' key exists.
            if (Application.Current.Properties.ContainsKey("logout"))
            {
                // Remove action logout marker from the App's properties 
                Application.Current.Properties.Remove("logout");
                // Each removal is saved at once, so it stays persisted even if a later step does
                // not complete.
                await Application.Current.SavePropertiesAsync();
            }
            if (Application.Current.Properties.ContainsKey("studentSetting"))
            {
                // Remove the stored student settings from the App's properties 
                Application.Current.Properties.Remove("studentSetting");
                await Application.Current.SavePropertiesAsync();
            }
            // Replacing MainPage drops the whole parent page stack, so back cannot return here
            // after logout.
            Application.Current.MainPage = new LoginPage();

        }

        /// <summary>
        /// Returning true stops the platform's default back handling. The view model's own back
        /// step runs later on the main thread.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            /// <summary>  When the Back Button is pressed, do something here
            /// overrides the Xamarin.Forms.Page version, calls the platform class 
            /// which handles the hardware keys. You can override this method to perform
            /// some action when the back button is pressed.        
            /// </summary>
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Please Note that this Exist in the Parent
                (BindingContext as ParentMasterPageViewModel).GoBack.Execute();
            });

            // Always return true since we always want to do something on the event
            return true;


        }


    }
}

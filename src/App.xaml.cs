/*
 * Starts a Prism application on DryIoc: it registers a shared StudentSetting and timer as single
 * instances, starts OneSignal on Android or iOS, maps pages to view models, and then navigates to
 * "PreLogin". The container's timer is the same object this class stops on sleep and restarts on
 * resume. A deep link whose path ends with one of the listed items stores a "deeplink" flag in the
 * saved application properties and asks a MasterPage that is already shown to open it. Going to
 * sleep removes that flag again.
 */
using System;
using MELVILIN.Views.Login;
using MELVILIN.ViewModels.Login;
using Prism;
using Prism.Ioc;
using Prism.DryIoc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MELVILIN.Views.StudentV2.Master;
using MELVILIN.Views.Parent.ParentMaster;
using MELVILIN.Models;
using Com.OneSignal;
using System.Timers;
using System.Linq;

namespace MELVILIN
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Anything resolving a Timer from the container gets this exact object, so OnSleep and
        /// OnResume control the timer that the view models use.
        /// </summary>
        public System.Timers.Timer Timer = new System.Timers.Timer();
        public App() : this(null)
        {
        }


        public App(IPlatformInitializer initializer) : base(initializer) {

        }

        protected override async void OnInitialized()
        {
            // The XAML must be loaded before the first navigation.
            InitializeComponent();
            await NavigationService.NavigateAsync("PreLogin");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            StudentSetting ss = new StudentSetting();
            ss.PrimaryColor = Color.FromHex("#55bbd2");
            ss.MenuBgColor = Color.FromHex("#ffffff");
            ss.stdDetails = new StudentDetails();
            ss.userInfo = new UserInfoData();
            // RegisterInstance makes every resolution return this one object, so a change made
            // through one view model is seen by all the others.
            containerRegistry.RegisterInstance(typeof(StudentSetting), ss);
            containerRegistry.RegisterInstance(typeof(System.Timers.Timer), Timer);

            // Platforms other than Android and iOS skip OneSignal setup entirely.
            if (Device.RuntimePlatform == "Android")
            {
                OneSignal.Current.StartInit("ONESIGNAL_ANDROID_APP_ID")
                   .EndInit();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                OneSignal.Current.StartInit("ONESIGNAL_IOS_APP_ID")
                   .EndInit();
            }

            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<MasterPage,MasterPageViewModel>();
            containerRegistry.RegisterForNavigation<MELVILIN.Views.Teacher.TeacherMaster.TeacherMasterPage, MELVILIN.Views.Teacher.TeacherMaster.TeacherMasterPageViewModel>();
            // Two TeacherMasterPage classes exist in different namespaces, so navigation must use
            // the given names "SchoolMgmtMasterPage" and "SchoolNonteachingMasterPage".
            containerRegistry.RegisterForNavigation<MELVILIN.Views.SchoolMgmt.TeacherMaster.TeacherMasterPage, MELVILIN.Views.SchoolMgmt.TeacherMaster.TeacherMasterPageViewModel>("SchoolMgmtMasterPage");
            containerRegistry.RegisterForNavigation<MELVILIN.Views.NonTeachingStaff.TeacherMaster.TeacherMasterPage, MELVILIN.Views.NonTeachingStaff.TeacherMaster.TeacherMasterPageViewModel>("SchoolNonteachingMasterPage");
            containerRegistry.RegisterForNavigation<ParentMasterPage, ParentMasterPageViewModel>("ParentMasterPage");
            containerRegistry.RegisterForNavigation<PreLogin, PreLoginViewModel>();
        }




        /// <summary>
        /// Fires when app is minimized
        /// </summary>
        protected override async void OnSleep()
        {
            // Stopping here pairs with Start in OnResume, so the timer does not tick while the app
            // is in the background.
            Timer.Stop();


            //Remove deeplink referral
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("deeplink"))
                Xamarin.Forms.Application.Current.Properties.Remove("deeplink");
            // This save is not awaited, so base.OnSleep runs before it finishes.
            Xamarin.Forms.Application.Current.SavePropertiesAsync();

            base.OnSleep();

        }


        protected override void OnResume()
        {
            
            Timer.Start();
            base.OnResume();
        }



        internal const string AppLinkUri = "https://deeplink.school.example/items/{0}";

        /// <summary>
        /// Each entry is compared against the end of an incoming link path, ignoring case.
        /// </summary>
        internal static string[] Items = new string[] { "One/index.html", "Two/index.html", "Three/index.html" };

        /// <summary>
        /// Fires when deeplink opens app
        /// </summary>
        /// <param name="uri"></param>
        protected async override void OnAppLinkRequestReceived(Uri uri)
        {
            try
            {
                base.OnAppLinkRequestReceived(uri);
                // For example, the path "/items/Two/index.html" becomes "items/Two/index.html",
                // which ends with "Two/index.html" and matches. A path matching no entry leaves
                // matchedItem null, and the link does nothing.
                string query = uri.PathAndQuery.Trim('/');
                string matchedItem = Items.FirstOrDefault(x => query.EndsWith(x, StringComparison.OrdinalIgnoreCase));

                if (matchedItem != null)
                {
                    // The stored value is "certificate" whichever item matched. An existing key is
                    // overwritten, because Add would throw on a duplicate.
                    if (Xamarin.Forms.Application.Current.Properties.ContainsKey("deeplink"))
                        Xamarin.Forms.Application.Current.Properties["deeplink"] = "certificate";
                    else
                        Xamarin.Forms.Application.Current.Properties.Add("deeplink", "certificate");

                    await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                    // A student already logged in gets the page now.
                    (MainPage as MasterPage)?.OpenDeepLink();
                }
            }
            catch(Exception exxxx)
            {
                // The alert shows the inner exception's full text when there is one, and otherwise
                // the caught exception's.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("خطأ",(exxxx.InnerException ?? exxxx).ToString(), "OK");
            }
        }



    }
}

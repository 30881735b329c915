/*
 * Hosts a four-tab view whose tabs are switched by header taps and refreshed by pulling, with the
 * data held by a SchoolWallInfoFilesMoralPageViewModel taken from the binding context. Each time
 * the binding context changes, the view hands the view model a callback that turns the tab control
 * on or off, so the view model decides when the tabs can be used. Tap handlers only move the
 * selected index, and refresh handlers pass the work to the view model's commands.
 */
using MELVILIN.Models;
using MELVILIN.Services;
using MELVILIN.ViewModels;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.Parent.SchoolWallInfoFilesMoral
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SchoolWallInfoFilesMoralPage : ContentView
	{
		public SchoolWallInfoFilesMoralPage ()
		{
			// Builds the XAML elements, including the named tab control, which the handlers below
			// rely on.
			InitializeComponent ();                 
        }

       

        protected override void OnBindingContextChanged()
        {
            // The base call runs first so the normal binding context handling is kept.
            base.OnBindingContextChanged();

            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).displaTabofMoralNews = (display) =>
            {
                // The branch only copies the flag, so true enables the tab control and false
                // disables it.
                if (display == true)
                {
                    tab.IsEnabled = true;
                }
                else
                {
                    tab.IsEnabled = false;
                }

            };


        }

        /// <summary>
        /// Each tab header selects its own tab: TabTaped1 to TabTaped4 give indexes 0 to 3.
        /// </summary>
        void TabTaped1(object sender, System.EventArgs e)
        {
            tab.SelectedIndex = 0;
        }

        void TabTaped2(object sender, System.EventArgs e)
        {
            tab.SelectedIndex = 1;
        }

        void TabTaped3(object sender, System.EventArgs e)
        {
            tab.SelectedIndex = 2;
        }

        void TabTaped4(object sender, System.EventArgs e)
        {
            tab.SelectedIndex = 3;
        }

        /// <summary>
        /// Each pull runs its own tab's refresh command on the view model.
        /// </summary>
        async void pullToRefreshMoral_Refreshing(object sender, System.EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshMoralCmd.Execute();
        }

        async void pullToRefreshFiles_Refreshing(object sender, System.EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshFilesCmd.Execute();
        }

        async void pullToRefreshWall_Refreshing(object sender, System.EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshWallCmd.Execute();
        }

        async void pullToRefreshInfo_Refreshing(object sender, System.EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshInfoCmd.Execute();
        }
    }
}

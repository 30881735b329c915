/*
 * Code-behind for a four-tab Xamarin.Forms view: the tap handlers switch the `tab` control's
 * SelectedIndex directly, and the pull-to-refresh handlers forward each refresh to a matching
 * command on the view model held in BindingContext.
 */
using System;
using Xamarin.Forms;

namespace MELVILIN.Views.Teacher.SchoolWallInfoFilesMoral
{
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        public SchoolWallInfoFilesMoralPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates `tab`, so the view opens on the fourth
            // tab, index 3 of 0–3.
            tab.SelectedIndex = 3;
        }
        public void ScrollToPageMenuItem(int index)
        {

        }
        /// <summary>
        /// The four tap handlers map one-to-one onto indices 0 to 3.
        /// </summary>
        private void TabTaped1(object sender, EventArgs e)
        {
            tab.SelectedIndex = 0;
        }
        private void TabTaped2(object sender, EventArgs e)
        {
            tab.SelectedIndex = 1;
        }
        private void TabTaped3(object sender, EventArgs e)
        {
            tab.SelectedIndex = 2;
        }
        private void TabTaped4(object sender, EventArgs e)
        {
            tab.SelectedIndex = 3;
        }
        /// <summary>
        /// The cast throws if BindingContext is a different type, and a null BindingContext fails
        /// on the command access.
        /// </summary>
        private async void pullToRefreshMoral_Refreshing(object sender, EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshMoralCmd.Execute();
        }
        private async void pullToRefreshFiles_Refreshing(object sender, EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshFilesCmd.Execute();
        }
        private async void pullToRefreshWall_Refreshing(object sender, EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshWallCmd.Execute();
        }
        private async void pullToRefreshInfo_Refreshing(object sender, EventArgs args)
        {
            ((SchoolWallInfoFilesMoralPageViewModel)BindingContext).RefreshInfoCmd.Execute();
        }
    }
}

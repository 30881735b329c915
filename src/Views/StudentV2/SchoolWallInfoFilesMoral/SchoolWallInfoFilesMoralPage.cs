/*
 * Shows a tab view that opens on its fourth tab, lets four tap handlers jump to fixed tabs, and
 * passes four pull-to-refresh gestures to matching refresh commands on the bound view model. Only
 * the refresh handlers read BindingContext.
 */
using Prism.Navigation;
using System;
using Syncfusion.XForms.TabView;
using Telerik.XamarinForms.DataControls.ListView;
using Syncfusion.SfPullToRefresh.XForms;
using Xamarin.Forms;
using MELVILIN.Models;
using Com.OneSignal.Abstractions;
using Com.OneSignal;

namespace MELVILIN.Views.StudentV2.SchoolWallInfoFilesMoral {
    public partial class SchoolWallInfoFilesMoralPage : ContentView {

        public SchoolWallInfoFilesMoralPage() {
            InitializeComponent();                                        
            // Must follow InitializeComponent, which creates tab; index 3 is the same tab
            // TabTaped4 selects.
            tab.SelectedIndex = 3;       

        }

        public void ScrollToPageMenuItem(int index) {
         
        }

        /// <summary>
        /// Tab indexes are zero-based: TabTaped1 selects 0, up through TabTaped4 selecting 3.
        /// </summary>
        void TabTaped1(object sender, EventArgs e) {
            tab.SelectedIndex = 0;
        }

        void TabTaped2(object sender, EventArgs e) {
            tab.SelectedIndex = 1;
        }

        void TabTaped3(object sender, EventArgs e) {
            tab.SelectedIndex = 2;
        }

        void TabTaped4(object sender, EventArgs e) {
            tab.SelectedIndex = 3;
        }

        /// <summary>
        /// Each refresh handler needs BindingContext to be a SchoolWallInfoFilesMoralPageViewModel;
        /// for any other context the as-cast yields null before Execute is called.
        /// </summary>
        private async void pullToRefreshMoral_Refreshing(object sender, EventArgs args) {
            (BindingContext as SchoolWallInfoFilesMoralPageViewModel).RefreshMoralCmd.Execute();
        }

        private async void pullToRefreshFiles_Refreshing(object sender, EventArgs args) {
            (BindingContext as SchoolWallInfoFilesMoralPageViewModel).RefreshFilesCmd.Execute();
        }

        private async void pullToRefreshWall_Refreshing(object sender, EventArgs args) {
            (BindingContext as SchoolWallInfoFilesMoralPageViewModel).RefreshWallCmd.Execute();
        }

        private async void pullToRefreshInfo_Refreshing(object sender, EventArgs args) {
            (BindingContext as SchoolWallInfoFilesMoralPageViewModel).RefreshInfoCmd.Execute();
        }

    }
}

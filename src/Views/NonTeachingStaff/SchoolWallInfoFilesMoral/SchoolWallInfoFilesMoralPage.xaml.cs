/*
 * Presents a tabbed view whose tab control opens on its fourth tab and switches tabs through four
 * tap handlers. Four pull-to-refresh handlers hand refreshing to the view model by running the
 * matching refresh command for the moral, files, wall or info list.
 */
using MELVILIN.ViewModels;
using System;
using Telerik.XamarinForms.DataControls.ListView.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MELVILIN.Views.NonTeachingStaff.SchoolWallInfoFilesMoral
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SchoolWallInfoFilesMoralPage : ContentView
    {
        public SchoolWallInfoFilesMoralPage()
        {
            InitializeComponent();

            // Index 3 is the fourth tab, the same one TabTaped4 selects, so the view opens there.
            this.tab.SelectedIndex = 3;
        }

        public void ScrollToPageMenuItem(int index)
        {
            
        }

        /// <summary>
        /// Each TabTaped handler selects the zero-based index one below its number; for example,
        /// TabTaped2 selects index 1.
        /// </summary>
        private void TabTaped1(object sender, EventArgs e)
        {
            this.tab.SelectedIndex =0 ;
        }
        private void TabTaped2(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 1;
        }

        private void TabTaped3(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 2;
        }
        private void TabTaped4(object sender, EventArgs e)
        {
            this.tab.SelectedIndex = 3;
        }

        /// <summary>
        /// The cast needs BindingContext to be a SchoolWallInfoFilesMoralPageViewModel. Any other
        /// type throws InvalidCastException, and a null context throws NullReferenceException.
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

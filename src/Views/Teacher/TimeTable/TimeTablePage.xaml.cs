/*
 * Loads the XAML layout and hands each pull-to-refresh event on to the refresh command of the
 * bound view model.
 */
namespace MELVILIN.Views.Teacher.TimeTable {
    using System;
    using Prism.Mvvm;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml; 
    
    
    public partial class TimeTablePage : global::Xamarin.Forms.ContentView {

        public TimeTablePage() {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must be a TimeTablePageViewModel, since another type fails the cast and
        /// null fails the member access.
        /// </summary>
        private async void pullToRefreshTable_Refreshing(object sender, EventArgs args) {
            ((TimeTablePageViewModel)this.BindingContext).RefreshTableCmd.Execute();
        }
    }
}
